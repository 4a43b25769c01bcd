/*
 * Fills a search results list and a keyword list for a user control. On a first load, Page_Load
 * reads the page number and keyword from the query string and passes a host-filtered title search
 * to s.Search with Repeater1 and fenye. It then builds one random keyword phrase, appends it as a
 * link to keywords, and inserts it into the kw table unless a matching title exists.
 * Repeater1_ItemCreated renders each bound goods row as HTML into that item's ntitle label.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using System.Web.Configuration;

public partial class skin_default_keywords : System.Web.UI.UserControl
{
    Conn s = new Conn();
    /// <summary>
    /// HTML list items built by Page_Load. It starts null, and concatenating onto null acts as an
    /// empty string, so each first load appends one item.
    /// </summary>
    public string keywords { get; set; }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Configuration cfa = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
            AppSettingsSection setsa = cfa.AppSettings;
            // Defaults to 1. A non-numeric or out-of-range value such as "abc" makes
            // Convert.ToInt32 throw and is caught back to 1, while "0" or "-3" pass through
            // unchanged.
            int page = 1;
            //取当前的页码
            if (HttpContext.Current.Request.QueryString["page"] != null)
            {
                try
                {
                    page = Convert.ToInt32(HttpContext.Current.Request.QueryString["page"]);
                }
                catch
                {
                    page = 1;
                }
            }
            // A missing key searches for the empty keyword.
            string title = Server.UrlDecode(Clean.Encode(Request.QueryString["key"] ?? ""));
            string logic = "";
            // Every setting value, including unrecognised ones, gives the same query: this host's
            // products whose ntitle contains the keyword.
            switch (setsa.Settings["xinxi_cunchufangshi"].Value)
            {
                case "ntitle":
                    logic = "select * from [goods] where ntitle like '%' + @key + '%' and host=@host";
                    break;
                case "index":
                    logic = "select * from [goods] where ntitle like '%' + @key + '%' and host=@host";
                    break;
                case "title":
                    logic = "select * from [goods] where ntitle like '%' + @key + '%' and host=@host";
                    break;
                case "Baidutitle":
                    logic = "select * from [goods] where ntitle like '%' + @key + '%' and host=@host";
                    break;
                case "Shorttitle":
                    logic = "select * from [goods] where ntitle like '%' + @key + '%' and host=@host";
                    break;
                default:
                    logic = "select * from [goods] where ntitle like '%' + @key + '%' and host=@host";
                    break;
            }
            // The keyword is bound as @key and wrapped in % inside SQL, so any % or _ in the
            // keyword still acts as a LIKE wildcard.
            s.Search(Repeater1, fenye, logic, title, "", page, new SqlParameter("@key", title), new SqlParameter("@host", Request.Url.Host));

            SqlConnection con;
            con = new SqlConnection(ConfigHelper.GetConfigString("ConnectionString"));
            con.Open();
            int c = 0;
            // c is set to 1 at the end of the first pass, so this block runs exactly once.
            while (c == 0)
            {
                // num is 110 to 199 because Next excludes its upper bound; the same number appears
                // twice in the phrase.
                int num = new Random().Next(110, 200);
                // The href carries the phrase after Clean.ApiTitle and URL encoding, while the
                // link text shows the phrase unchanged.
                keywords = keywords + "<li><a href=\"/sousuo.aspx?key=" + System.Web.HttpUtility.UrlEncode(Clean.ApiTitle("优惠" + num + "元的通用幼教平台" + num)) + "\" target=\"_blank\">" + "优惠" + num + "元的通用幼教平台" + num + "</a></li>\r\n";
                SqlCommand sqlcom = con.CreateCommand();
                sqlcom.CommandText = @"SELECT * FROM [kw] WHERE Title LIKE @title";
                // With % on both sides, any stored title that contains the phrase counts as
                // already present.
                sqlcom.Parameters.AddWithValue("@title", "%" + "优惠" + num + "元的通用幼教平台" + num + "%");

                SqlDataReader objsdr3;
                objsdr3 = sqlcom.ExecuteReader();
                if (objsdr3.Read())
                {

                }
                else
                {
                    // The reader from con is still open here, so the insert runs on a separate
                    // connection.
                    SqlConnection con0;
                    string connectionString = ConfigHelper.GetConfigString("ConnectionString");
                    con0 = new SqlConnection(connectionString);
                    con0.Open();
                    SqlCommand cmd0 = new SqlCommand(@"INSERT INTO  kw(Title,Clicks)Values(@title,@clicks)", con0);
                    cmd0.Parameters.AddWithValue("@title", "优惠" + num + "元的通用幼教平台" + num);
                    // Next(1, 60) / 100 is integer division of 1 to 59 by 100 and always gives 0,
                    // so clicks is a whole thousand from 1000 to 23000; a first draw of 7 stores
                    // "7000".
                    cmd0.Parameters.AddWithValue("@clicks", ((new Random().Next(1, 24) + (new Random().Next(1, 60) / 100)) * 1000).ToString());
                    cmd0.ExecuteNonQuery();
                    con0.Close();
                    con0.Dispose();
                }
                c = 1;
            }
            con.Close();
            con.Dispose();
        }
    }

    /// <summary>
    /// Runs for every repeater item, but only data items and alternating items are rendered, with
    /// their HTML appended to the item's ntitle label.
    /// </summary>
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView dr = (DataRowView)e.Item.DataItem;
            Label lb = (Label)e.Item.FindControl("ntitle");
            // DataItem is null when items are recreated from view state on a postback, so those
            // items are left as they are.
            if (dr != null)
            {
                Configuration cfa = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                AppSettingsSection setsa = cfa.AppSettings;

                // Rows whose Cover contains the marker substring get the spbor-a layout with a
                // coupon link; all others get the spbor layout with a computed price.
                if (dr["Cover"].ToString().Contains("26ymd"))
                {
                    lb.Text = lb.Text + "<li class=\"line4 spbor-a\">";
                    lb.Text = lb.Text + "<a class=\"ent\" href=\"redirect.aspx?UrlType=Detail&GoodsID=" + dr["ProductId"].ToString() + "\" target=\"_blank\"><img original=\"" + dr["Cover"].ToString() + "\"  alt=\"" + dr["ntitle"].ToString() + "\"></a>";
                    lb.Text = lb.Text + "<a class=\"js conp\" href=\"redirect.aspx?UrlType=Detail&GoodsID=" + dr["ProductId"].ToString() + "\" target=\"_blank\">" + dr["ntitle"].ToString() + "</a>";
                    lb.Text = lb.Text + "<div class=\"btn_1 js-coup-"+ dr["ProductId"].ToString() + "\" ><a href=\"redirect.aspx?UrlType=Detail&GoodsID=" + dr["ProductId"].ToString() + "\" target=\"_blank\" class=\"amount btn-quan\">领<span>" + System.Convert.ToDouble(dr["CouponAmount"].ToString()) * System.Convert.ToDouble(dr["Commission"].ToString()) / 100 + "元</span></a><a href=\"redirect.aspx?UrlType=Detail&GoodsID=" + dr["ProductId"].ToString() + "\" target=\"_blank\" class=\"buy\">下单赚返</a></div>";
                    lb.Text += "</li>";
                }
                else
                {
                    lb.Text = lb.Text + "<li class=\"line4 spbor\">";
                    lb.Text = lb.Text + "<a class=\"ent\" href=\"redirect.aspx?UrlType=Detail&GoodsID=" + dr["ProductId"].ToString() + "\" target=\"_blank\"><img original=\"" + dr["Cover"].ToString() + "\"  alt=\"" + dr["ntitle"].ToString() + "\"></a>";
                    // Only this layout passes the title through Clean.ApiTitle; the image alt text
                    // still uses the raw ntitle.
                    lb.Text = lb.Text + "<a class=\"fo\" href=\"redirect.aspx?UrlType=Detail&GoodsID=" + dr["ProductId"].ToString() + "\" target=\"_blank\">" + Clean.ApiTitle(dr["ntitle"].ToString()) + "</a>";
                    // Price is Money minus CouponAmount minus SubsidyAmount to one decimal, e.g.
                    // 99.9 - 20 - 5 gives "74.9".
                    lb.Text = lb.Text + "<span class=\"conp btn-quan\">到手价¥<font>" + (System.Convert.ToDouble(dr["Money"].ToString()) - System.Convert.ToDouble(dr["CouponAmount"].ToString()) - System.Convert.ToDouble(dr["SubsidyAmount"].ToString())).ToString("0.0") + "</font></span>";
                    lb.Text = lb.Text + "<a style=\"display:none\" class=\"amou\" href=\"redirect.aspx?UrlType=Detail&GoodsID=" + dr["ProductId"].ToString() + "\" target=\"_blank\">领<font>" + System.Convert.ToDouble(dr["CouponAmount"].ToString()) * System.Convert.ToDouble(dr["Commission"].ToString()) / 100 + "元</font></a>";
                    lb.Text = lb.Text + "<em class=\"sy\"><i class=\"sj\">" + dr["SupplyCost"].ToString() + "</i><span class=\"couppy\"> ¥<span>" + System.Convert.ToDouble(dr["CouponAmount"].ToString()) * System.Convert.ToDouble(dr["Commission"].ToString()) / 100 + "</span></span></em>";
                    lb.Text += "</li>";
                }
            }
        }
    }
}
