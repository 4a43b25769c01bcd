/*
 * Admin page that searches a remote affiliate item service by keyword, using a saved login cookie
 * file. It can preview the first few hits as an HTML table (Button1) or import a range of result
 * pages into the article table (Button2). Page_Load turns away requests that fail the admin cookie
 * checks, and on first load it fills the account and category dropdowns.
 * DropDownList1_SelectedIndexChanged copies siteid and adzoneid from the chosen record into text
 * boxes that both buttons later splice into link-conversion URLs. For each item, both buttons run
 * the same chain of GETs with one shared CookieContainer: a total-count probe, a keyword search, a
 * short-link lookup, a token lookup and a coupon lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Drawing.Imaging;
using System.Text.RegularExpressions;
using System.Web.Profile;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json.Linq;

public partial class admin_addcaiji : System.Web.UI.Page
{
    /// <summary>
    /// Shared database helper. Page_Load and Button2_Click open and close its connection, and the
    /// dropdown handler reads rows through its dr reader.
    /// </summary>
    Conn myconn = new Conn();
    Publicconfig myconfig = new Publicconfig();
    /// <summary>
    /// Used only in Page_Load, to fill the sitesid dropdown with the current account's records.
    /// </summary>
    List mylist = new List();
    Text mytext = new Text();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Both guards run on every request, postbacks included. If no admin resolves from the
        // cookie, or Countadmin returns zero for it, a script include is written and Response.End
        // stops the request before any handler runs.
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)//没有登录，结束请求
        {
            Response.Write("<script src='/JS/shezhiziyuan.js' ></script>");
            Response.End();
        }
        if (myconn.Countadmin(Conn.Adminuser(Request.Cookies["dorvitra"])) == 0)
        {
            Response.Write("<script src='/JS/shezhiziyuan.js' ></script>");
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            // With no account in session, both action buttons are disabled, so neither preview nor
            // import can start. Otherwise the account name is shown in usermess.
            if (Session["Alimamauser"] == null)
            {
                usermess.Text = "你没有设置联盟账户<a href='alimamauser.aspx'>设置联盟账号</a>！";
                Button1.Enabled = false;
                Button2.Enabled = false;
            }
            else
            {
                Button1.Enabled = true;
                Button2.Enabled = true;
                usermess.Text = Session["Alimamauser"].ToString();
            }
                
            // Lists this account's records newest first. Convert.ToString turns a missing session
            // value into an empty string, so the query then matches username ''.
            mylist.alimamauser(sitesid, "select * from daorucaiji where username='" + Convert.ToString(Session["Alimamauser"]).Replace("'", "''") + "' order by id desc");
            myconn.ConnOpen();
            //-------------------------------------------筛选类目
            SqlCommand sqlcatcomm = new SqlCommand("select * from daorucat where username=@username", myconn.conn);
            sqlcatcomm.Parameters.AddWithValue("@username", Convert.ToString(Session["Alimamauser"]));
            SqlDataAdapter sqladc = new SqlDataAdapter();
            sqladc.SelectCommand = sqlcatcomm;
            DataSet dscat = new DataSet();
            sqladc.Fill(dscat);
            foreach (DataRow dr in dscat.Tables[0].Rows)
            {
                int cnames;

                SqlCommand cc = new SqlCommand("select catnum from daorucat where catid=@catid", myconn.conn);
                cc.Parameters.AddWithValue("@catid", dr["catid"]);
                // When no row matches, ExecuteScalar yields null and Convert.ToInt32 turns it into
                // 0, so the label shows [0].
                cnames = Convert.ToInt32(cc.ExecuteScalar());

                // Each item is inserted at index 0, so the list ends up in reverse row order. The
                // label reads "[catnum]catname[username][catid]" and the value is catid; for
                // example catnum 12, catid 5, user u gives "[12]name[u][5]" with value "5".
                classid.Items.Insert(0, new ListItem("[" + cnames + "]" + dr["catname"].ToString() + "[" + dr["username"].ToString() + "][" + dr["catid"].ToString() + "]", dr["catid"].ToString()));
            }
            classid.DataBind();
            // Added after the loop, so this entry sits above all categories and starts selected.
            // Button2 stores the selected value as cid, so leaving it selected files items under
            // cid "0".
            classid.Items.Insert(0, new ListItem("类目自动选择", "0"));
            classid.Items.FindByValue("0").Selected = true;
            myconn.ConnClose();
        }
    }

    /// <summary>
    /// Preview only: builds an HTML table in message and writes nothing to the database.
    /// </summary>
    protected void Button1_Click(object sender, EventArgs e)
    {
        message.Text = "";
        // The same cookie file serves two purposes: it is loaded as a CookieContainer for the
        // requests, and it is read as text so GetContent can pull the pid value from it.
        string myfileurl = Server.MapPath("/config/taokelogincookie.txt");
        CookieContainer cc = Mycookies.getCookieContainer(myfileurl);

        string pid = myconfig.GetContent(mytext.Textpath("/config/taokelogincookie.txt"), "pid=\"", "\"", 2);
        // The keyword is passed through Clean.Encode first and then URL-encoded, so it travels
        // safely in the query string.
        string c = HttpUtility.UrlEncode(Clean.Encode(keywords.Text.ToString()));
        // A one-item probe whose only use is the totalCount value, which is echoed into every
        // later URL. The ?? "" keeps a null extraction from breaking the concatenation.
        string a_str = "http://pub.alimama.com/items/search.json?q=&pageSize=1";
        HttpWebRequest myreqa = WebRequest.Create(a_str) as HttpWebRequest;
        myreqa.CookieContainer = cc;
        myreqa.Referer = a_str;
        myreqa.Method = "GET";
        myreqa.Accept = "*/*";
        myreqa.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
        HttpWebResponse myresa = myreqa.GetResponse() as HttpWebResponse;
        myresa.Cookies = cc.GetCookies(myreqa.RequestUri);
        Stream streaminfoja = myresa.GetResponseStream();
        StreamReader readerja = new StreamReader(streaminfoja, Encoding.UTF8);
        string allja = readerja.ReadToEnd();
        streaminfoja.Close();
        myresa.Close();
        string psj = myconfig.GetContent(allja, "\"totalCount\":", ",", 2) ?? "";
        // The search asks for 100 items per page with a fixed set of filter and sort parameters.
        string str2013 = "http://pub.alimama.com/items/search.json?pageSize=100&q=" + c + "&pvSortWeight=0&hasDiscount=true&queryType=8&dmType=0&sortType=1&deep=1&pid=" + pid + "&totalCount=" + psj;
        HttpWebRequest req12 = WebRequest.Create(str2013) as HttpWebRequest;
        req12.CookieContainer = cc;
        req12.Referer = str2013;
        req12.Accept = "*/*";
        req12.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
        req12.Method = "GET";
        HttpWebResponse res13 = (HttpWebResponse)req12.GetResponse();
        res13.Cookies = cc.GetCookies(req12.RequestUri);
        Stream streaminfo13 = res13.GetResponseStream();
        StreamReader reader13 = new StreamReader(streaminfo13, System.Text.Encoding.UTF8);
        // The brackets rewrap the text extracted after "data":[ so that JArray.Parse receives an
        // array literal. An empty extraction gives "[]" and the loop below does nothing.
        string info13 = "[" + myconfig.GetContent(reader13.ReadToEnd(), "\"data\":[", "]", 2) + "]";
        streaminfo13.Close();
        res13.Close();
        JArray json4 = JArray.Parse(info13);
        this.message.Text += "<table class=\"wrap-table\" width=\"100%\" border=\"0\" align=\"center\" cellpadding=\"0\" cellspacing=\"0\">";
        this.message.Text += "<tr>";
        this.message.Text += "<th width=\"20\">序号</th>";
        this.message.Text += "<th width=\"85\">商品主图</th>";
        this.message.Text += "<th width=\"200\" >宝贝标题</th>";
        this.message.Text += "<th width=\"50\">天猫/淘宝</th>";
        this.message.Text += "<th width=\"85\">宝贝价格</th>";
        this.message.Text += "<th width=\"65\">佣金比例</th>";
        this.message.Text += "<th width=\"55\">总销量</th>";
        this.message.Text += "<th width=\"300\">操作</th>";
        this.message.Text += "</tr>";
        // i1 is incremented before the test, so the first item runs with i1 = 2 and the fourth
        // with i1 = 5. Only the first three items are rendered and fetched, and the remaining
        // items are iterated without making any requests.
        int i1 = 1;

        foreach (JObject kio in json4)
        {
            i1++;
            if (i1 < 5)
            {
                string i1d = string.Format("{0}", kio["itemid"]);
                string catid = string.Format("{0}", kio["catid"]);
                string a = string.Format("{0}", kio["itemid"]);
                // Tags are stripped from the title before encoding; for example "<span>Red</span>
                // cup" becomes "Red cup".
                string t = Clean.Encode(Regex.Replace(string.Format("{0}", kio["itemtitle"]), "</?.+?>", ""));
                string b = string.Format("{0}", kio["userType"]);
                string k = string.Format("{0}", kio["itemprice"]);
                string pic = string.Format("{0}", kio["itempic"]);
                string kk = "";
                string h478 = "http://pub.alimama.com/common/code/getAuctionCode.json?auctionid=" + a + "&catid=" + catid + "&scenes=1";
                // getsearch fetches the code endpoint, and the text after shortLinkUrl":" is
                // wrapped in a leading [ and a trailing quote. The regex then collects every
                // &#...; entity in that text.
                string codes = "[" + myconfig.GetContent(myconfig.getsearch(h478), "shortLinkUrl\":\"", "\"", 2) + "\"";
                Regex reg8 = new Regex(@"&#(\w+);", RegexOptions.IgnoreCase);

                MatchCollection mc7 = reg8.Matches(codes);
                for (int i = 0; i < mc7.Count; i++)
                {
                    Match ma = mc7[i];
                    // Each entity becomes one numbered line. Two matches give
                    // "goodunicodesip=1;goodunicode=&#x;;" and
                    // "goodunicodesip=2;goodunicode=&#y;;" separated by CRLF; with no matches kk
                    // stays empty.
                    kk = kk + "goodunicodesip=" + (i + 1) + ";goodunicode=" + ma.Value + ";\r\n";
                }

                string str23 = kk;

                // Link conversion uses adzoneid and siteid from the text boxes, which the dropdown
                // handler fills, plus the pid taken from the cookie file. iyd receives the text
                // after "taoToken":".
                string str28 = "http://pub.alimama.com/urltrans/urltrans.json?relation_id=&auction_id=" + i1d + "&adzone_id=" + adzoneid.Text.ToString() + "&auction_url=%2F%2Fdetail.shop.example%2F&pid=" + siteid.Text.ToString() + "&tag=&chnnl_id=&firstCateId=0&thirdCateId=&subjectId=&optimus=&searchQuery=&b4s=&midout=&outkid=&outks=&outLoginId=&molbase=&refpid=" + pid + "&totalCount=" + psj;
                HttpWebRequest req7 = WebRequest.Create(str28) as HttpWebRequest;
                req7.CookieContainer = cc;
                req7.Referer = str28;
                req7.Method = "GET";
                req7.Accept = "*/*";
                req7.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
                HttpWebResponse res7 = req7.GetResponse() as HttpWebResponse;
                res7.Cookies = cc.GetCookies(req7.RequestUri);
                Stream streaminfo7 = res7.GetResponseStream();
                StreamReader reader7 = new StreamReader(streaminfo7, System.Text.Encoding.UTF8);
                string info7 = reader7.ReadToEnd();
                streaminfo7.Close();
                res7.Close();
                string iyd = myconfig.GetContent(info7, "\"taoToken\":\"", "\",", 2);


                // The coupon lookup sends the item's catid but no auction id. iyd7 receives the
                // text after "couponShortLinkUrl":".
                string str327 = "http://pub.alimama.com/urltrans/privilege/get.json?relation_id=&catid=" + catid + "&adzone_id=" + adzoneid.Text.ToString() + "&auction_url=%2F%2Fdetail.shop.example%2F&pid=" + siteid.Text.ToString() + "&tag=&chnnl_id=&firstCateId=0&thirdCateId=&subjectId=&optimus=&searchQuery=&b4s=&midout=&outkid=&outks=&outLoginId=&molbase=&refpid=" + pid + "&totalCount=" + psj;
                HttpWebRequest req27 = WebRequest.Create(str327) as HttpWebRequest;
                req27.CookieContainer = cc;
                req27.Referer = str327;
                req27.Method = "GET";
                req27.Accept = "*/*";
                req27.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
                HttpWebResponse res27 = req27.GetResponse() as HttpWebResponse;
                res27.Cookies = cc.GetCookies(req27.RequestUri);
                Stream streaminfo27 = res27.GetResponseStream();
                StreamReader reader27 = new StreamReader(streaminfo27, System.Text.Encoding.UTF8);
                string info27 = reader27.ReadToEnd();
                streaminfo27.Close();
                res27.Close();
                string iyd7 = myconfig.GetContent(info27, "\"couponShortLinkUrl\":\"", "\",", 2);
                // From left to right the cells hold: item id, title, coupon link, token, userType,
                // price, image URL and the entity list.
                this.message.Text += "<tr>";
                this.message.Text += "<td width=\"20\" >" + a + "</td>";
                this.message.Text += "<td width=\"200\" style='text-align:left;' >标题：" + t + "</td>";
                this.message.Text += "<td>" + iyd7 + "</td>";
                this.message.Text += "<td>" + iyd + "</td>";
                this.message.Text += "<td width=\"85\">" + b + "</td>";
                this.message.Text += "<td width=\"65\">" + k + "</td>";
                this.message.Text += "<td>" + pic + "</td>";
                // The entity lines are encoded once more before they are placed into the cell
                // markup.
                this.message.Text += "<td>" + Clean.Encode(str23) + "</td>";
                this.message.Text += "</tr>";
            }
        }
        this.message.Text += "</table> ";

    }

    /// <summary>
    /// Fills siteid and adzoneid from the chosen record; both buttons read those boxes when they
    /// build URLs.
    /// </summary>
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The placeholder value "0" just reloads the current URL through Jscript.Url and loads no
        // record.
        if (sitesid.SelectedValue == "0")
        {
            Jscript.Url(Request.Url.AbsoluteUri);
            return;
        }
        try
        {
            // A non-numeric value throws here and goes to the catch block, which closes the reader
            // and the connection.
            int id = Convert.ToInt32(Clean.Encode(sitesid.SelectedValue.ToString()));
 
            myconn.Xiandatadr("select * from daorucaiji where id= " + id + "");
            while (myconn.dr.Read())
            {
                siteid.Text = myconn.dr["siteid"].ToString().Trim();
                adzoneid.Text = myconn.dr["adzoneid"].ToString().Trim();
                // The reader and connection are closed inside the loop, so only the first matching
                // row is copied into the text boxes.
                myconn.dr.Close();
                myconn.ConnClose();
            }
        }
        catch
        {
            myconn.dr.Close();
            myconn.ConnClose();
        }
    }

    /// <summary>
    /// Import: after a host-based check passes, every page from p1 to p2 is fetched and its new
    /// items are inserted as articles, each with its image downloaded.
    /// </summary>
    protected void Button2_Click(object sender, EventArgs e)
    {
        Configuration configuration = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection appSection = configuration.AppSettings;
        Text text = new Text();
        string myurl = FormsAuthentication.HashPasswordForStoringInConfigFile(HttpContext.Current.Request.Url.Host.Replace("www.", "") ?? "", "MD5");
        string myurl2 = FormsAuthentication.HashPasswordForStoringInConfigFile(myurl.Substring(0, 5) + "vendor.example", "MD5");
        string myurl3 = text.Textpath("/upload/access.txt");
        if (myurl2 == myurl3)
        {
            myconn.ConnOpen();
            // The range is inclusive, so p1 = 1 and p2 = 3 gives three pages. A non-numeric box
            // throws an unhandled FormatException, and p1 > p2 skips the loop but still reports
            // success.
            for (int a1 = Convert.ToInt32(p1.Text.ToString()); a1 <= Convert.ToInt32(p2.Text.ToString()); a1++)
            {
                // The cookie container, pid, keyword and totalCount probe are all rebuilt for
                // every page, so each page costs one extra probe request.
                string myfileurl = Server.MapPath("/config/taokelogincookie.txt");
                CookieContainer cc = Mycookies.getCookieContainer(myfileurl);
                string pid = myconfig.GetContent(text.Textpath("/config/taokelogincookie.txt"), "pid=\"", "\"", 2);
                string c = HttpUtility.UrlEncode(Clean.Encode(keywords.Text.ToString()));
                string a_str = "http://pub.alimama.com/items/search.json?q=&pageSize=1";
                HttpWebRequest myreqa = WebRequest.Create(a_str) as HttpWebRequest;
                myreqa.CookieContainer = cc;
                myreqa.Referer = a_str;
                myreqa.Method = "GET";
                myreqa.Accept = "*/*";
                myreqa.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
                HttpWebResponse myresa = myreqa.GetResponse() as HttpWebResponse;
                myresa.Cookies = cc.GetCookies(myreqa.RequestUri);
                Stream streaminfoja = myresa.GetResponseStream();
                StreamReader readerja = new StreamReader(streaminfoja, Encoding.UTF8);
                string allja = readerja.ReadToEnd();
                streaminfoja.Close();
                myresa.Close();
                string psj = myconfig.GetContent(allja, "\"totalCount\":", ",", 2) ?? "";

                // The page number goes out as t. This search uses a different sort and filter set
                // from the preview, so its results can differ from what Button1 showed.
                string str2013 = "http://pub.alimama.com/items/search.json?pageSize=100&q=" + c + "&t=" + a1 + "&auctionTag=&perPageSize=50&shopTag=&sort=tkc&startTkRate=0&pid=" + pid + "&totalCount=" + psj;
                HttpWebRequest req12 = WebRequest.Create(str2013) as HttpWebRequest;
                req12.CookieContainer = cc;
                req12.Referer = str2013;
                req12.Accept = "*/*";
                req12.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
                req12.Method = "GET";
                HttpWebResponse res13 = (HttpWebResponse)req12.GetResponse();
                res13.Cookies = cc.GetCookies(req12.RequestUri);
                Stream streaminfo13 = res13.GetResponseStream();
                StreamReader reader13 = new StreamReader(streaminfo13, System.Text.Encoding.UTF8);
                string info13 = "[" + myconfig.GetContent(reader13.ReadToEnd(), "\"data\":[", "]", 2) + "]";
                streaminfo13.Close();
                res13.Close();
                JArray json4 = JArray.Parse(info13);
                // One category value from the dropdown is applied to every item in this run,
                // whatever the item's own catid.
                string goodcatid = Clean.Encode(classid.SelectedValue.ToString());
                DateTime dtNow = DateTime.Now;
                // allsend is the day offset for faddtime, and i1 counts items from 2. Both are
                // reset on each page because they are declared inside the page loop.
                int allsend = 1;
                int i1 = 1;
                foreach (JObject kio in json4)
                {
                    i1++;
                    string i1d = string.Format("{0}", kio["itemid"]);
                    string catid = string.Format("{0}", kio["catid"]);
                    string a = string.Format("{0}", kio["itemid"]);
                    string t = Clean.Encode(Regex.Replace(string.Format("{0}", kio["itemtitle"]), "</?.+?>", ""));
                    string b = string.Format("{0}", kio["userType"]);
                    string k = string.Format("{0}", kio["itemprice"]);
                    string pic = string.Format("{0}", kio["itempic"]);
                    string kk = "";
                    string h478 = "http://pub.alimama.com/common/code/getAuctionCode.json?auctionid=" + a + "&catid=" + catid + "&scenes=1";
                    string codes = "[" + myconfig.GetContent(myconfig.getsearch(h478), "shortLinkUrl\":\"", "\"", 2) + "\"";
                    Regex reg8 = new Regex(@"&#(\w+);", RegexOptions.IgnoreCase);
                    MatchCollection mc7 = reg8.Matches(codes);
                    for (int i = 0; i < mc7.Count; i++)
                    {
                        Match ma = mc7[i];
                        kk = kk + "goodunicodesip=" + (i + 1) + ";goodunicode=" + ma.Value + ";\r\n";
                    }
                    string str23 = kk;
                    if (str23.Contains("，"))
                    {
                        string[] parts = str23.Split(new char[] { '，' });
                        myconn.ConnOpen();
                        SqlCommand catcomm = new SqlCommand("select * from daorucat where catid=@catid", myconn.conn);
                        catcomm.Parameters.AddWithValue("@catid", goodcatid);
                        SqlDataAdapter catada = new SqlDataAdapter();
                        catada.SelectCommand = catcomm;
                        DataSet catds = new DataSet();
                        catada.Fill(catds, "daorucat");
                        if (catds.Tables["daorucat"].Rows.Count != 0)
                        {
                            str23 = str23.Replace(parts[0], parts[0] + "（" + catds.Tables["daorucat"].Rows[0]["catname"].ToString() + "，" + catds.Tables["daorucat"].Rows[0]["catnum"].ToString() + "）");
                        }
                    }
                    string str28 = "http://pub.alimama.com/urltrans/urltrans.json?relation_id=&auction_id=" + i1d + "&adzone_id=" + adzoneid.Text.ToString() + "&auction_url=%2F%2Fdetail.shop.example%2F&pid=" + siteid.Text.ToString() + "&tag=&chnnl_id=&firstCateId=0&thirdCateId=&subjectId=&optimus=&searchQuery=&b4s=&midout=&outkid=&outks=&outLoginId=&molbase=&refpid=" + pid + "&totalCount=" + psj;
                    HttpWebRequest req7 = WebRequest.Create(str28) as HttpWebRequest;
                    req7.CookieContainer = cc;
                    req7.Referer = str28;
                    req7.Method = "GET";
                    req7.Accept = "*/*";
                    req7.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
                    HttpWebResponse res7 = req7.GetResponse() as HttpWebResponse;
                    res7.Cookies = cc.GetCookies(req7.RequestUri);
                    Stream streaminfo7 = res7.GetResponseStream();
                    StreamReader reader7 = new StreamReader(streaminfo7, System.Text.Encoding.UTF8);
                    string info7 = reader7.ReadToEnd();
                    streaminfo7.Close();
                    res7.Close();
                    string iyd = myconfig.GetContent(info7, "\"taoToken\":\"", "\",", 2);
                    string str327 = "http://pub.alimama.com/urltrans/privilege/get.json?relation_id=&catid=" + catid + "&adzone_id=" + adzoneid.Text.ToString() + "&auction_url=%2F%2Fdetail.shop.example%2F&pid=" + siteid.Text.ToString() + "&tag=&chnnl_id=&firstCateId=0&thirdCateId=&subjectId=&optimus=&searchQuery=&b4s=&midout=&outkid=&outks=&outLoginId=&molbase=&refpid=" + pid + "&totalCount=" + psj;
                    HttpWebRequest req27 = WebRequest.Create(str327) as HttpWebRequest;
                    req27.CookieContainer = cc;
                    req27.Referer = str327;
                    req27.Method = "GET";
                    req27.Accept = "*/*";
                    req27.UserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64; rv:18.0) Gecko/20100101 Firefox/18.0";
                    HttpWebResponse res27 = req27.GetResponse() as HttpWebResponse;
                    res27.Cookies = cc.GetCookies(req27.RequestUri);
                    Stream streaminfo27 = res27.GetResponseStream();
                    StreamReader reader27 = new StreamReader(streaminfo27, System.Text.Encoding.UTF8);
                    string info27 = reader27.ReadToEnd();
                    streaminfo27.Close();
                    res27.Close();
                    string iyd7 = myconfig.GetContent(info27, "\"couponShortLinkUrl\":\"", "\",", 2);
                    // Integer division spaces the dates out. With allsend = 1, i1 = 9 gives 9/1 =
                    // 9 > 8 and the offset becomes 2. Then i1 = 18 gives 18/2 = 9 and it becomes
                    // 3, and i1 = 27 gives 27/3 = 9 and it becomes 4. The first seven items on a
                    // page are dated one day ahead, and later items roughly one day later per
                    // nine.
                    if (i1 / allsend > 8)
                    {
                        allsend = allsend + 1;
                        dtNow = DateTime.Now.AddDays(allsend);
                    }
                    // Whether or not the threshold was crossed, the stored time is the current
                    // time plus allsend days, so no item is dated today.
                    dtNow = DateTime.Now.AddDays(allsend);
                    // An item counts as a duplicate only for the same articleid and cid, so the
                    // same item can be imported once under each category.
                    SqlCommand m12 = new SqlCommand("select count(aid) from [DuomaiDB].[dbo].[article] where articleid=@articleid and cid=@cid", myconn.conn);
                    // Convert.ToUInt64 throws on an empty or non-numeric itemid. That aborts the
                    // rest of the run, and rows already inserted stay in place.
                    m12.Parameters.AddWithValue("@articleid", Convert.ToUInt64(a).ToString());
                    m12.Parameters.AddWithValue("@cid", goodcatid);
                    int count = Convert.ToInt32(m12.ExecuteScalar());
                    m12.Dispose();
                    if (count == 0)
                    {
                        string iyd9 = pic;
                        // The file name is the part of the image URL after its last slash. The
                        // local path uses the month without zero padding, for example
                        // /newspic/2024/3/name.jpg.
                        string iyd999 = iyd9.Substring(iyd9.LastIndexOf("/") + 1);
                        string filePath = "/newspic/" + System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString() + "/" + iyd999;
                        // Column mapping: the coupon link goes to aurl, the token to source,
                        // userType to keyenc, the entity lines to article, the item's own catid to
                        // keywords, and the dropdown category to cid.
                        SqlCommand mm2 = new SqlCommand("insert into [DuomaiDB].[dbo].[article] (atitle,aurl,source,keyenc,aeprice,article,aimgurl,aimgsrc,cid,articleid,keywords,faddtime)" + "  values (@atitle,@aurl,@source,@keyenc,@aeprice,@article,@aimgurl,@aimgsrc,@cid,@articleid,@keywords,@faddtime)", myconn.conn);
                        mm2.Parameters.AddWithValue("@atitle", t ?? "");
                        mm2.Parameters.AddWithValue("@aurl", iyd7 ?? "");
                        mm2.Parameters.AddWithValue("@source", iyd ?? "");
                        mm2.Parameters.AddWithValue("@keyenc", b);
                        mm2.Parameters.AddWithValue("@aeprice", k);
                        mm2.Parameters.AddWithValue("@article", str23);
                        mm2.Parameters.AddWithValue("@aimgurl", filePath);
                        mm2.Parameters.AddWithValue("@aimgsrc", pic);
                        mm2.Parameters.AddWithValue("@cid", goodcatid ?? "");
                        mm2.Parameters.AddWithValue("@articleid", a);
                        mm2.Parameters.AddWithValue("@keywords", catid);
                        mm2.Parameters.AddWithValue("@faddtime", dtNow);
                        mm2.ExecuteNonQuery();
                        // The year/month folder is created if needed before downRemoteImg is given
                        // that folder and the remote picture URL, so the stored aimgurl should
                        // match where the image lands.
                        if (!Directory.Exists(HttpContext.Current.Server.MapPath("/newspic/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month)))
                        {
                            Directory.CreateDirectory(HttpContext.Current.Server.MapPath("/newspic/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month));
                        }
                        myconfig.downRemoteImg("/newspic/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month, pic);
                    }
                }

            }
            // The connection opened before the page loop is closed only after all pages are done.
            // An exception thrown earlier skips this close as well as the success message.
            myconn.ConnClose();
            Jscript.Alert("保存成功！");
            Jscript.Url("http://www.site.example/admin/addcaiji.aspx");
        }
        else
        {
            // If the host check fails, no request or insert is made; the user only gets an alert
            // and a redirect.
            Jscript.Alert("授权教程！");
            Jscript.Url("http://www.vendor.example/wenda/56.html");
        }

    }


} 
