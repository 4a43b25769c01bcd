/*
 * Shows one page of NewsTable rows for a category given by the id query value. On first load only,
 * Page_Load looks that id up in newstype and takes its Nbeizhu column as tagname. It then matches
 * NewsTable.NClass against a URL built from the host, tagname and the url_name app setting, and
 * passes that query to Conn1.Tags with the Repeater, the fenye label and the page number.
 * Repeater1_ItemCreated appends each bound row's HTML to its Label1 in one of two layouts.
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

public class skin_default_lproduct : System.Web.UI.UserControl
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

    /// <summary>
    /// Page_Load sets this from newstype.Nbeizhu; if no row matches, any value already assigned,
    /// for instance from the control's markup, is kept and used in the query.
    /// </summary>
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
                try
                {
                    // Unparsable values such as "abc" leave page at 1, while "3" gives 3; zero and
                    // negatives are not rejected.
                    page = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["page"]);
                }
                catch
                {
                    page = 1;
                }
            }

            // A request without id throws here; the int is later placed unquoted in the newstype
            // query.
            int id = Convert.ToInt32(Clean.Encode(Request.QueryString["id"].ToString()));//获得传递过来的参数则为产品ID

            try
            {
                Conn1.Xiandatadr("select * from newstype where NClass=" + id + "");
                while (Conn1.dr.Read())
                {
                    // The reader and connection are closed right after the first row, so tagname
                    // comes from at most that row.
                    tagname = Conn1.dr["Nbeizhu"].ToString();
                    Conn1.dr.Close();
                    Conn1.ConnClose();
                }
                // No matching row: the loop never ran.
                Conn1.dr.Close();
                Conn1.ConnClose();

            }
            catch
            {
                // When the lookup throws, the same closes are repeated and tagname keeps its
                // earlier value, so the list is still built.
                Conn1.dr.Close();
                Conn1.ConnClose();
            }

            string app1 = "";
            string host = Request.Url.Host.Replace("'", "''");
            string tag = (tagname ?? "").Replace("'", "''");

            if (app.Settings["url_name"].Value == "0")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + tag + "/'";
            else if (app.Settings["url_name"].Value == "1")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + tag + ".aspx'";
            else if (app.Settings["url_name"].Value == "2")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + tag + ".html'";
            else if (app.Settings["url_name"].Value == "3")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + tag + ".shtml'";
            else if (app.Settings["url_name"].Value == "4")
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + tag + ".jsp'";
            else
                app1 = "select * from NewsTable where NClass='http://" + host + "/" + tag + ".html'";

            // Here id is the newstype category id, and the string passed to Tags is "newstable".
            Conn1.Tags(Repeater1, fenye, app1, id, "newstable", page);
        }
    }

    protected void Repeater1_ItemCreated(Object sender, RepeaterItemEventArgs e)
    {
        if ((e.Item.ItemType == ListItemType.Item) || (e.Item.ItemType == ListItemType.AlternatingItem))
        {
            DataRowView roww = (DataRowView)e.Item.DataItem;        //获得当前行
            Label Label1 = (Label)e.Item.FindControl("Label1");

            // DataItem is null outside data binding, for example when items are rebuilt on a
            // postback, so nothing is appended then.
            if (roww != null)
            {
                //动态配制文件
                System.Configuration.Configuration configuration = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
                AppSettingsSection app = configuration.AppSettings;

                // A dot in NImgurl picks the 210x230 image layout, which takes link, source and
                // alt from Nurl; otherwise the product layout is built.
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
                    // The image path is /images/upfile/ plus NTitle on the request host, and the
                    // alt text is Clean.ApiTitle applied to NTitle.
                    Label1.Text += "<img src=\"" + HttpUtility.HtmlAttributeEncode("http://" + Request.Url.Host + "/images/upfile/" + roww["NTitle"].ToString()) + "\" alt=\"" + HttpUtility.HtmlAttributeEncode(Clean.ApiTitle(roww["NTitle"].ToString())) + "\" /></a><br/>";

                    Label1.Text += "<span style=\"display:block; height:25px; text-align:center;\"><a style=\"color: #D21E26; font-size:15px;\">￥" + Convert.ToDouble(roww["Ncontent"].ToString()) + "</span>";
                    Label1.Text += "<span style=\"display:block; height:25px; text-align:center;\">&nbsp;&nbsp;<a style=\"text-decoration:line-through; color: #999; font-size:13px;\">市场价:" + HttpUtility.HtmlEncode(roww["NUrl"].ToString()) + "</a></span>";
                    Label1.Text += "</li>";

                } // end if
            }       //判断当前行不为空
        }
    }
}
