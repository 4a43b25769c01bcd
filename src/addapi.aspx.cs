/*
 * Admin page that pulls pages of items from a remote item-search API and stores new items and
 * their tag text in the database. Page_Load checks the "dorvitra" cookie and fills the site list.
 * Choosing a site loads that site's app key and secret and its top-level categories, and choosing
 * a category loads its subcategories. Button1_Click then uses those credentials and selections to
 * request each page in the chosen range, inserts every item whose title is not already stored, and
 * records the tag text in ec_tags. The shared conn field carries the connection and data reader
 * through all these handlers.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Net.Security;
using System.Net.Sockets;
using System.Xml;
using System.Net.Cache;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Top.Api;
using Top.Api.Request;
using Top.Api.Response;

public partial class admin_addapi : System.Web.UI.Page
{
    /// <summary>
    /// These are created again with each request's page instance. conn holds the connection and
    /// reader that the handlers below use.
    /// </summary>
    Conn conn = new Conn();
    List list = new List();
    Upfile upfile = new Upfile();

    protected void Page_Load(object sender, EventArgs e)
    {
        // There are two gates: no admin user resolved from the cookie, or a user for whom
        // Countadmin returns 0. Either one writes an alert script and ends the response, so no
        // handler runs.
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Response.Write("<script>alert('请先登录！');</script>");
            Response.End();
        }
        else if (conn.Countadmin(Conn.Adminuser(Request.Cookies["dorvitra"])) == 0)
        {
            Response.Write("<script>alert('请先登录！');</script>");
            Response.End();
        }
        // The site list is filled only on the first GET. On postbacks, view state keeps the
        // selection that the handlers read.
        if (!Page.IsPostBack)
        {
            list.Listsite(siteurl, "cn");
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        conn.ConnOpen();
        // All form inputs are read once, before the page loop. The category lists start with an
        // empty-value placeholder item, so Convert.ToInt32 throws FormatException if a placeholder
        // is still selected.
        string tagname1 = Clean.Encode(tagname.Text.ToString());
        string classfathername = Clean.Encode(classfather1.SelectedItem.Text.ToString());
        int classfatherid = Convert.ToInt32(classfather1.SelectedValue.ToString());
        string classname = Clean.Encode(classid1.SelectedItem.Text.ToString());
        int classid =Convert.ToInt32(classid1.SelectedValue.ToString());
        string siteurl1 = Clean.Encode(siteurl.SelectedValue.ToString());
        // The page bounds are inclusive. For example, p1=1 and p2=3 makes three API calls of up to
        // 100 items each. If p1 is greater than p2, no call is made, but the tag stage below still
        // runs.
        for (int i = Convert.ToInt32(p1.Text); i <= Convert.ToInt32(p2.Text); i++)
        {
            string serverUrlPath = "http://gw.api.taobao.com/router/rest";
            //生产环境appKey/secret
            ITopClient client = new DefaultTopClient(serverUrlPath, appkey.Value,appsecret.Value);
            TbkItemGetRequest req = new TbkItemGetRequest();
            req.Fields = "num_iid,title,pict_url,small_images,reserve_price,zk_final_price,user_type,collect_num,volume,tk_rate,click_url,nick,seller_id,shop_title,url,commission_rate,coupon_total_count,coupon_remain_count,end_time";
            req.Q = keywords.Value;
            req.Sort = sort.SelectedValue;
            req.IsTmall = bool.Parse(is_tmall.SelectedValue.ToString());
            // Rates are typed as whole percentages and multiplied by 100 for the request, so 20 is
            // sent as 2000.
            req.StartTkRate =Convert.ToInt64(start_tk_rate.Text.ToString())*100;
            req.EndTkRate = Convert.ToInt64(end_tk_rate.Text.ToString()) * 100;
            req.PageNo = Convert.ToInt64(i);
            req.PageSize = 100L;
            TbkItemGetResponse response = client.Execute(req);
            // The XML body is loaded into a DataSet, where each repeated element becomes a table,
            // so item rows end up in the tbk_item table. Because XmlResolver is null, no external
            // resources are fetched while reading.
            XmlTextReader XmlTextReader1 = new XmlTextReader(new System.IO.StringReader(response.Body));
            XmlTextReader1.XmlResolver = null;
            XmlTextReader1.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
            DataSet stu = new DataSet();
            stu.ReadXml(XmlTextReader1);
            XmlTextReader1.Close();
            stu.Dispose();
            // If a page returns no items, there is no tbk_item table and the indexer returns null,
            // so Rows throws NullReferenceException.
            for (int i1 = 0; i1 < stu.Tables["tbk_item"].Rows.Count; i1++)
            {
                string title = Clean.Encode(stu.Tables["tbk_item"].Rows[i1]["title"].ToString());
                string cuntao = Clean.Encode(stu.Tables["tbk_item"].Rows[i1]["click_url"].ToString());
                string pictop = Clean.Encode(stu.Tables["tbk_item"].Rows[i1]["pict_url"].ToString());
                string content = Clean.Encode(stu.Tables["tbk_item"].Rows[i1]["url"].ToString());
                int coupon_total_count = Convert.ToInt32(Clean.Encode(stu.Tables["tbk_item"].Rows[i1]["coupon_total_count"].ToString()));
                // The remaining-coupon count is stored as a fixed 100. The item's end_time goes
                // into the linkaddress column.
                int coupon_remain_count = 100;
                string linkaddress = Clean.Encode(stu.Tables["tbk_item"].Rows[i1]["end_time"].ToString());
                // Items are deduplicated by exact encoded title. An item is inserted only when no
                // row has the same title, so two different items that share a title keep only the
                // first.
                SqlCommand cmd1 = new SqlCommand("select Count(title) from ec_taokeitem where title=@title", conn.conn);
                cmd1.Parameters.AddWithValue("@title", title);
                int result = Convert.ToInt32(cmd1.ExecuteScalar());
                if (result == 0)
                {
                    SqlCommand cmd = new SqlCommand("insert into [ec_taokeitem](title,pictop,siteurl,content,coupon_remain_count,cuntao,coupon_total_count,linkaddress,tagname,classid,classname,classfathername,classfatherid)values(@title,@pictop,@siteurl,@content,@coupon_remain_count,@cuntao,@coupon_total_count,@linkaddress,@tagname,@classid,@classname,@classfathername,@classfatherid)", conn.conn);
                    cmd.Parameters.AddWithValue("@title", title);
                    cmd.Parameters.AddWithValue("@pictop", pictop);
                    cmd.Parameters.AddWithValue("@siteurl", siteurl1);
                    cmd.Parameters.AddWithValue("@content", content);
                    cmd.Parameters.AddWithValue("@coupon_remain_count", coupon_remain_count);
                    cmd.Parameters.AddWithValue("@cuntao", cuntao);
                    cmd.Parameters.AddWithValue("@coupon_total_count", coupon_total_count);
                    cmd.Parameters.AddWithValue("@linkaddress", linkaddress);
                    cmd.Parameters.AddWithValue("@tagname", tagname1);
                    cmd.Parameters.AddWithValue("@classid", classid);
                    cmd.Parameters.AddWithValue("@classname", classname);
                    cmd.Parameters.AddWithValue("@classfathername", classfathername);
                    cmd.Parameters.AddWithValue("@classfatherid", classfatherid);
                    cmd.ExecuteNonQuery();
                }
            }
        }
 
        // The tag text is split on '|'. For "a|b", ec_tags gets rows "a" and "b", each with
        // webtitle "a、b". Text with no pipe becomes a single tag whose webtitle is the same text.
        if (tagname1.Contains("|"))
        {
            foreach (string xx in tagname1.Split('|'))
            {
                SqlCommand cmd1 = new SqlCommand("select Count(id) from ec_tags where webtags=@webtags", conn.conn);
                cmd1.Parameters.AddWithValue("@webtags", xx);
                // A tag is inserted only if no row has that webtags value. "a||b" splits into "a",
                // "" and "b", so an empty tag row can also be added.
                if (Convert.ToInt32(cmd1.ExecuteScalar()) <= 0)
                {

                    SqlCommand cmd = new SqlCommand("insert into ec_tags (webtags,classid,classname,classfathername,classfatherid,siteurl,webtitle)values(@webtags,@classid,@classname,@classfathername,@classfatherid,@siteurl,@webtitle)", conn.conn);
                    cmd.Parameters.AddWithValue("@webtags", xx);
                    cmd.Parameters.AddWithValue("@classid", classid);
                    cmd.Parameters.AddWithValue("@classname", classname);
                    cmd.Parameters.AddWithValue("@classfathername", classfathername);
                    cmd.Parameters.AddWithValue("@classfatherid", classfatherid);
                    cmd.Parameters.AddWithValue("@siteurl", siteurl1);
                    cmd.Parameters.AddWithValue("@webtitle", tagname1.Replace("|", "、"));
                    cmd.ExecuteNonQuery();
                }
            }
        }
        else
        {
            SqlCommand cmd1 = new SqlCommand("select Count(id) from ec_tags where webtags=@webtags", conn.conn);
            cmd1.Parameters.AddWithValue("@webtags", tagname1);
            if (Convert.ToInt32(cmd1.ExecuteScalar()) <= 0)
            {

                SqlCommand cmd = new SqlCommand("insert into ec_tags (webtags,classid,classname,classfathername,classfatherid,siteurl,webtitle)values(@webtags,@classid,@classname,@classfathername,@classfatherid,@siteurl,@webtitle)", conn.conn);
                cmd.Parameters.AddWithValue("@webtags", tagname1);
                cmd.Parameters.AddWithValue("@classid", classid);
                cmd.Parameters.AddWithValue("@classname", classname);
                cmd.Parameters.AddWithValue("@classfathername", classfathername);
                cmd.Parameters.AddWithValue("@classfatherid", classfatherid);
                cmd.Parameters.AddWithValue("@siteurl", siteurl1);
                cmd.Parameters.AddWithValue("@webtitle", tagname1.Replace("|", "、"));
                cmd.ExecuteNonQuery();
            }
        }
        // The connection opened at the start is closed only here, after both the item and tag
        // stages. The page then shows a completion alert and reloads its own URL.
        conn.ConnClose();
        Jscript.Alert("采集完成！");
        Jscript.Url(Request.Url.AbsoluteUri == null ? "" : Request.Url.AbsoluteUri);
    }
    /// <summary>
    /// Runs when the site selection changes. It copies appkey and appsecret from the site's
    /// ec_apilist row into the fields that Button1_Click later sends, and on any error it closes
    /// the reader and the connection.
    /// </summary>
    protected void classid_SelectedIndexChanged(object sender, EventArgs e)
    {
        string siteurl1 = Clean.Encode(siteurl.SelectedValue.ToString());
        try
        {
            conn.Xiandatadr("select * from [ec_apilist] where siteurl='" + siteurl1 + "'");
            while (conn.dr.Read())
            {
                appkey.Value = conn.dr["appkey"].ToString();
                appsecret.Value = conn.dr["appsecret"].ToString();
                conn.dr.Close();
                conn.ConnClose();
            }
        }
        catch
        {
            conn.dr.Close();
            conn.ConnClose();
        }
        // Loads the top-level categories whose siteurl contains the selected site, or is empty.
        // The subcategory list gets a placeholder, which is selected so that a top category must
        // be chosen next.
        conn.Drop(classfather1, "select * from bigclass where (PATINDEX('%" + siteurl1 + "%', siteurl)>=1 or siteurl='') order by ordernumber desc,id asc", "bigclass", "id");
        classid1.Items.Insert(0, new ListItem("--有关联区域--", ""));
        classid1.Items.FindByValue("").Selected = true;
    }
    /// <summary>
    /// Choosing the empty entry resets the subcategories to a placeholder. Otherwise, smallclass
    /// rows load when bigorderid contains the id as a substring or is empty, so id 1 also matches a
    /// bigorderid of "12".
    /// </summary>
    protected void classfather_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (classfather1.SelectedValue == "")
        {
            classid1.Items.Clear();
            classid1.Items.Insert(0, new ListItem("--无关联栏目--", ""));
        }
        else
        {
            int classfather = Convert.ToInt32(Clean.Encode(classfather1.SelectedValue.ToString()));
            conn.Drop(classid1, "select * from smallclass where (PATINDEX('%" + classfather + "%', bigorderid)>=1 or bigorderid='') order by ordernumber desc,id asc", "smallclass", "id");
        }
    }
}
