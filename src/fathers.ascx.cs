/*
 * Renders a paged tag listing for the fatherid in the query string. On first load it reads the
 * page number and builds a host-prefixed link base whose ending follows the htmlurl app setting,
 * then passes both, with Repeater1 and fenye, to conn.Tags. As each repeater item is created,
 * Repeater1_ItemCreated writes its row into that item's text2 label as either a text link or a
 * product card.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using System.Web.Configuration;

public partial class skin_default_fathers : System.Web.UI.UserControl
{
		protected Repeater Repeater1;
		protected Label fenye;
		Conn conn = new Conn();
		private string showtag;
    public string tagname
    {
        get { return showtag; }
        set { showtag = value; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
       if (!Page.IsPostBack)
       {
		Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection appSettings = config.AppSettings;
        //获取当前页数的参数值
		int pageindex = 1;
		// A missing page parameter leaves 1, and a non-numeric one such as "abc" makes
		// Convert.ToInt32 throw and falls back to 1. Values such as "0" or "-3" pass through
		// unchanged.
		if (System.Web.HttpContext.Current.Request.QueryString["page"] !=null)
		{
			try
			{
				pageindex = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["page"]);
			}
			catch
			{
				pageindex=1;
			}
		}
        // fatherid must be present, and after Clean.Encode it must parse as an integer, because
        // tagID feeds both the link and the Tags call.
        int tagID = Convert.ToInt32(Clean.Encode(Request.QueryString["fatherid"].ToString()));
        //选择数据库生成链接
        string sql = "";
        // Settings 1 and 4 end the link in .html, 2 ends it in a slash, and 3 or any other value
        // ends it in .aspx; for example, host a.test, tagID 7 and setting 2 give
        // /a.test/label/tag/7/3621212020/.
        if (appSettings.Settings["htmlurl"].Value=="1")
        {
            sql = "/" +  Request.Url.Host + "/label/tag/" + tagID + "/3621212020.html";
        }
        else if (appSettings.Settings["htmlurl"].Value == "2")
        {
            sql = "/" +  Request.Url.Host + "/label/tag/" + tagID + "/3621212020/";
        }
        else if (appSettings.Settings["htmlurl"].Value == "3")
        {
            sql = "/" +  Request.Url.Host + "/label/tag/" + tagID + "/3621212020.aspx";
        }
        else if (appSettings.Settings["htmlurl"].Value == "4")
        {
            sql = "/" +  Request.Url.Host + "/label/tag/" + tagID + "/3621212020.html";
        }
        else
        {
            sql = "/" +  Request.Url.Host + "/label/tag/" + tagID + "/3621212020.aspx";
        }

			// Despite its name, sql holds the link base, not a query; it goes to Tags together
			// with tagID, the name taoke_tags_fathers and pageindex.
			conn.Tags(Repeater1, fenye, sql, tagID, "taoke_tags_fathers", pageindex);
       }
   }

   protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
   {
       if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
       {
           DataRowView drv = (DataRowView)e.Item.DataItem;
           Label text2 = (Label)e.Item.FindControl("text2");
            // Only Item and AlternatingItem rows carry data, and DataItem is set only while the
            // repeater is being data-bound, so other items stay empty.
            if (drv != null)
            {
                Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                AppSettingsSection appSettings = config.AppSettings;
                //选择数据库生成链接

                if (drv["img1"].ToString().Contains("http"))
                {
                    text2.Text += "<li>";
                    text2.Text += "<a href=\"" + HttpUtility.HtmlAttributeEncode(drv["link"].ToString()) + "\" target=\"_blank\" title=\"" + HttpUtility.HtmlAttributeEncode(drv["itemid"].ToString()) + "\"><strong>" + HttpUtility.HtmlEncode(drv["itemid"].ToString()) + "</strong></a>";
                    text2.Text += "</li>";
                }
                else
                {
                    text2.Text += "<li>";
                    text2.Text += "<a href=\"detail.aspx?itemid=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(drv["itemid"].ToString())) + "\"><img src=\"http://img1.taoke.example/pic/" + HttpUtility.HtmlAttributeEncode(drv["img1"].ToString()) + "!woli200\"></a>";
                    text2.Text += "<a href=\"/" + Request.Url.Host + "/product/" + HttpUtility.HtmlAttributeEncode(drv["id"].ToString()) + "\" target=\"_blank\"><strong>" + Clean.ApiTitle(drv["title"].ToString()) + "</strong></a>";
                    // zkprice is parsed and reprinted as a number, so "19.90" shows as ¥19.9 under
                    // a culture that uses a dot as the decimal separator.
                    text2.Text += "<em>¥" + Convert.ToDouble(drv["zkprice"].ToString()) + "</em>";
                    text2.Text += "<i class=\"os\">优惠券" + HttpUtility.HtmlEncode(drv["coupon_amount"].ToString()) + "元</i>";
                    text2.Text += "</li>";
                }
            }
       }
   }
}
