/*
 * Installs the site. Button1_Click writes a connection string built from four textboxes into an
 * appSettings entry of the application's web.config. It then passes the text returned by Textpath
 * to Conn.Cmd and sends the admin user name and password hash as a further command. Page_Load
 * blocks the page once Installed finds an admin row and the cookie yields no administrator. Any
 * exception in these steps shows one alert and redirects.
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


public partial class install_default : System.Web.UI.Page
{
    Text t = new Text();
    string _website;
    Conn conn = new Conn();

    public string website
    {
        get { return _website; }
        set { _website = value; }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        //已经安装后，只有登录的管理员才能再用安装页
        if (Installed() && Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Jscript.Alert("网站已经安装，请先登录后台");
            Jscript.Url("/admin/login.aspx");
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            website = Powered.website;
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        #region 写入数据库名到web.Config
        try
        {
            System.Configuration.Configuration cfa = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
            AppSettingsSection appSettings = cfa.AppSettings;
            // The indexer returns null when the key is absent, so the entry must already exist;
            // the resulting exception lands in the catch.
            KeyValueConfigurationElement add = appSettings.Settings[StringTable.Get(17204)];
           
            add.Value = StringTable.Get(17216) + sqlip.Text.ToString() + StringTable.Get(17234) + sqldata.Text.ToString()+StringTable.Get(17258) + sqlsa.Text.ToString()+StringTable.Get(17280) + sqlpass.Text.ToString();
             
            // The config is saved before the script runs, so a failing script still leaves the new
            // connection string in place.
            cfa.Save();
            #endregion
            #region 建表
            string tb = t.Textpath(StringTable.Get(17304));
           
            conn.Cmd(tb);
          
            #endregion 
            #region 管理员账号密码
            string un = Clean.Encode(adminuser.Text.ToString());
            // The hash is taken of the Clean.Encode output, not of the raw input.
            string pw = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(Clean.Encode(adminpass.Text), StringTable.Get(6596));
            conn.Cmd(StringTable.Get(6606) + un + StringTable.Get(3990) + pw + StringTable.Get(4018));
            #endregion
            Jscript.Alert(StringTable.Get(17342));
            Jscript.Url(StringTable.Get(17362));
        }
        catch { Jscript.Alert(StringTable.Get(17384)); Jscript.Url(StringTable.Get(17362)); }
    }

    /// <summary>
    /// 库连得上并且已有管理员账号，就是已经安装过
    /// </summary>
    bool Installed()
    {
        try
        {
            // Any failure, such as an unreachable database or a missing table, counts as not
            // installed, so the install page stays open.
            return conn.Count("select count(*) from dorvitra_admin") > 0;
        }
        catch
        {
            return false;
        }
    }
}
