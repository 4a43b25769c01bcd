/*
 * Builds the category navigation for the current host on first load. It selects taoke_kind rows
 * that match the three app setting's condition, optionally narrowed by the id query parameter,
 * orders them by px and writes them into listtitle as one ul.
 */
using System;
using System.Data;
using System.Configuration;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class skin_default_list : System.Web.UI.UserControl
{
    protected Label listtitle;
    Conn conn = new Conn();
    protected void Page_Load(object sender, EventArgs e)
    {
    
       if (!Page.IsPostBack)
       {
			Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
			AppSettingsSection appSettings = config.AppSettings;
			//绑定导航列表
			string sql ="";
            // Without id, every matching kind for the host is listed; with id, the value must
            // parse as an integer after Clean.Encode, so id=12 adds fatherid=12.
            if (Request.QueryString["id"]==null)
            {
                // The three setting must hold a complete SQL condition, because it is inserted
                // between where and and.
                sql = "select * from [taoke_kind] where "+ appSettings.Settings["three"].Value + " and host=@host order by px asc";
            }
            else
            {
				int tagID = Convert.ToInt32(Clean.Encode(Request.QueryString["id"].ToString()));
				sql = "select * from [taoke_kind] where "+ appSettings.Settings["three"].Value + " and host=@host and fatherid=" + tagID + "  order by px asc";
			}
		conn.ConnOpen();
		SqlCommand command = new SqlCommand(sql, conn.conn);
		// The host is bound as a parameter, so only rows whose host equals the requested host name
		// are returned.
		command.Parameters.AddWithValue("@host", Request.Url.Host);
        SqlDataAdapter adapter = new SqlDataAdapter();
        adapter.SelectCommand = command;
        DataSet dt = new DataSet();
        adapter.Fill(dt, "ds");
        // When there are no rows, the label is left untouched and no empty ul is written.
        if (dt.Tables["ds"].Rows.Count != 0)
        {
			listtitle.Text += "<ul class=\"cbg sif\">";
            for (int i=0;i<dt.Tables["ds"].Rows.Count;i++)
			{
				// As in the tag listing, an img1 containing http gives a bare text link; otherwise
				// the item shows an image from /pic/ on this site, a title, a price and a coupon.
				if (dt.Tables["ds"].Rows[i]["img1"].ToString().Contains("http"))
				{
					listtitle.Text += "<li><a href=\"" + HttpUtility.HtmlAttributeEncode(dt.Tables["ds"].Rows[i]["link"].ToString()) + "\" target=\"_blank\" title=\"" + HttpUtility.HtmlAttributeEncode(dt.Tables["ds"].Rows[i]["itemid"].ToString()) + "\"><strong>" + HttpUtility.HtmlEncode(dt.Tables["ds"].Rows[i]["itemid"].ToString()) + "</strong></a></li>";
				}
				else
				{
					listtitle.Text += "<li>";
					listtitle.Text += "<a href=\"detail.aspx?itemid=" + HttpUtility.HtmlAttributeEncode(HttpUtility.UrlEncode(dt.Tables["ds"].Rows[i]["itemid"].ToString())) + "\"><img src=\"/pic/" + HttpUtility.HtmlAttributeEncode(dt.Tables["ds"].Rows[i]["img1"].ToString()) + "\"></a>";
					listtitle.Text += "<a href=\"/" + Request.Url.Host + "/product/" + HttpUtility.HtmlAttributeEncode(dt.Tables["ds"].Rows[i]["id"].ToString()) + "\" target=\"_blank\"><strong>" + Clean.ApiTitle(dt.Tables["ds"].Rows[i]["title"].ToString()) + "</strong></a>";
					listtitle.Text += "<span><em>" + Convert.ToDouble(dt.Tables["ds"].Rows[i]["zkprice"].ToString()) + "</em></span>";
					listtitle.Text += "<i class=\"os\">优惠券" + HttpUtility.HtmlEncode(dt.Tables["ds"].Rows[i]["coupon_amount"].ToString()) + "元</i>";
					listtitle.Text += "</li> ";
				}
			}
        listtitle.Text += "</ul>  ";
        }
         // Closes the connection opened by ConnOpen once the list has been built.
         conn.ConnClose();

       }
   }
}
