/*
 * Admin page that shows and edits six appSettings values in the application's web.config.
 * Page_Load applies the same cookie check as the other admin pages, fills the form only on the
 * first request, and adds a confirmation to the save button. Button1_Click writes the form values
 * back, saves the file, and reloads the page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.Configuration;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;

public partial class admin_editconfig : System.Web.UI.Page
{
    Conn conn = new Conn();
    Xmlpath xmlpath = new Xmlpath();
    List list = new List();

    protected void Page_Load(object sender, EventArgs e)
    {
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
        if (!Page.IsPostBack)
        {
            // If any of these keys is missing, Settings returns null and reading .Value throws
            // NullReferenceException.
            System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
            AppSettingsSection app = config.AppSettings;
            defaultproductcount.Text = app.Settings["defaultproductcount"].Value;
            orderor.Value = app.Settings["orderor"].Value;
            baiduor.Value = app.Settings["baiduor"].Value;
            backup.Text = app.Settings["backup"].Value;
            listproductcount.Text = app.Settings["listproductcount"].Value;
            searchproductcount.Text = app.Settings["searchproductcount"].Value;
        }
        // The attribute is added on every request. When the inline handler returns false, the
        // browser cancels the click, so no postback happens.
        Button1.Attributes.Add("onclick", "return submitcheck(1,'确认要修改设置？')");
    }
    protected void Button1_Click(object sender, EventArgs e)
    {

        // The values are stored exactly as typed, with no numeric checks.
        System.Configuration.Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);

        AppSettingsSection app = config.AppSettings;

        //修改节点的属性
        app.Settings["defaultproductcount"].Value = defaultproductcount.Text;
        app.Settings["orderor"].Value = orderor.Value;
        app.Settings["baiduor"].Value = baiduor.Value;
        app.Settings["backup"].Value = backup.Text;
        app.Settings["listproductcount"].Value = listproductcount.Text;
        app.Settings["searchproductcount"].Value = searchproductcount.Text;
        // Saving writes web.config to disk, which makes ASP.NET restart the application, so
        // in-process session state is lost.
        config.Save();

        Jscript.Url(Request.Url.AbsoluteUri == null ? "" : Request.Url.AbsoluteUri);
    }
}
