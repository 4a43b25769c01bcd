/*
 * Renders one page of NewsTable rows whose NClass equals a URL built from the request host, the
 * sid query value and a URL style chosen by the url_name app setting. Page_Load works only on the
 * first request, not on postbacks: it builds the SQL text and hands it to Conn1.Tags together with
 * the Repeater, the fenye label and the page number. Repeater1_ItemCreated then appends an HTML
 * list item to each row's Label1, choosing one of two layouts by whether NImgurl contains a dot.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;
using System.Web.SessionState;
using System.Web.Profile;

public class skin_classs : System.Web.UI.UserControl
{
    protected Repeater Repeater1;
    protected Label fenye;
    private Conn Conn1 = new Conn();

    protected DefaultProfile Profile
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get { return ((DefaultProfile)(base.Context.Profile)); }
    }

    protected HttpApplication ApplicationInstance
    {
        [System.Diagnostics.DebuggerNonUserCode()]
        get { return base.Context.ApplicationInstance; }
    }

    public string tagname { get; set; }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            //动态配制文件
            System.Configuration.Configuration configuration = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
            AppSettingsSection app = configuration.AppSettings;

            int page = 1;

            //获取url中传过来的page
            if (System.Web.HttpContext.Current.Request.QueryString["page"] != null)
            {
                // A page value that Convert.ToInt32 cannot parse, such as "abc" or a number beyond
                // Int32, falls back to page 1; zero and negative numbers pass through unchanged.
                try
                {
                    page = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["page"]);
                }
                catch
                {
                    page = 1;
                }
            }

            // A request without sid throws here, because the null query value is dereferenced
            // before any query is built.
            int id = Convert.ToInt32(Clean.Encode(Request.QueryString["sid"].ToString()));      //获得传递过来的参数则为产品ID
            string app1 = "";
            // Single quotes in the host are doubled so it can sit inside the quoted SQL literal;
            // id needs no such step because it is already an int.
            string host = Request.Url.Host.Replace("'", "''");

            if (app.Settings["url_name"].Value == "0")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + id + "/'";
            else if (app.Settings["url_name"].Value == "1")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + id + ".aspx'";
            else if (app.Settings["url_name"].Value == "2")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + id + ".html'";
            else if (app.Settings["url_name"].Value == "3")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + id + ".shtml'";
            else if (app.Settings["url_name"].Value == "4")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + id + ".jsp'";
            else
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + id + ".html'";

            Conn1.Tags(Repeater1, fenye, app1, id, "tongyong", page);
        }
    }

    protected void Repeater1_ItemCreated(Object sender, RepeaterItemEventArgs e)
    {
        // Header, footer and separator items carry no row and are skipped.
        if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
        {
            DataRowView roww = (DataRowView)e.Item.DataItem;        //获得当前行
            Label Label1 = (Label)e.Item.FindControl("Label1");

            // DataItem is set only while the Repeater is being data-bound; when items are rebuilt
            // on a postback it is null and nothing is appended.
            if (roww != null)
            {
                //动态配制文件
                System.Configuration.Configuration configuration = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
                AppSettingsSection app = configuration.AppSettings;

                // A dot in NImgurl selects the compact layout, a 210x230 image whose link, source
                // and alt all come from Nurl; otherwise the product layout with prices is built.
                if (roww["NImgurl"].ToString().Contains("."))
                {
                    Label1.Text += "<li>";
                    Label1.Text += "<a href=\"" + HttpUtility.HtmlAttributeEncode(roww["Nurl"].ToString()) + "\" target=\"_blank\"><img src=\"" + HttpUtility.HtmlAttributeEncode(roww["Nurl"].ToString()) + "\" width=\"210\" height=\"230\" alt=\"" + HttpUtility.HtmlAttributeEncode(roww["Nurl"].ToString()) + "\" /></a><br/>";
                    Label1.Text += "</li>";
                }
                else
                {
                    Label1.Text += "<li>";
                    Label1.Text += "<a href=\"" + HttpUtility.HtmlAttributeEncode(roww["Nurl"].ToString()) + "\" title=\"" + HttpUtility.HtmlAttributeEncode(roww["NImgurl"].ToString()) + "\"> ";
                    // The image file name comes from NTitle and sits under /images/upfile/ on the
                    // current host; the alt text is NTitle passed through Clean.ApiTitle.
                    Label1.Text += "<img src=\"" + HttpUtility.HtmlAttributeEncode("http://" + Request.Url.Host + "/images/upfile/" + roww["NTitle"].ToString()) + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(Clean.ApiTitle(roww["NTitle"].ToString())) + "\" /></a><br/>";

                    Label1.Text += "<span style=\"display:block; height:25px; text-align:center;\"><a style=\"color: #D21E26; font-size:15px;\">￥" + Convert.ToDouble(roww["Ncontent"].ToString()) + "</span>";
                    // The struck-through market price line prints the NUrl column, HTML-encoded.
                    Label1.Text += "<span style=\"display:block; height:25px; text-align:center;\">&nbsp;&nbsp;<a style=\"text-decoration:line-through; color: #999; font-size:13px;\">市场价:" + HttpUtility.HtmlEncode(roww["NUrl"].ToString()) + "</a></span>";
                    Label1.Text += "</li>";

                } // end if
            }       //判断当前行不为空
        }
    }
}
