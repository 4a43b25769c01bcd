/*
 * On a first load, reads the wangziku_baocuo app setting, replaces its placeholder token with a
 * fixed host name, and writes one search link per list entry into the message control.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.Configuration;

public partial class _404 : System.Web.UI.Page
{
    public _404()
    {
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            //读取配置文件
            Configuration cfa = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
            AppSettingsSection setsa = cfa.AppSettings;
            string baocuo = setsa.Settings["wangziku_baocuo"].Value;
            baocuo = baocuo.Replace("{域名}", "site.example");
            // Splits only on the full-width comma, so an empty setting still yields one link with
            // an empty key.
            foreach (string div1 in baocuo.Split(Convert.ToChar("，")))
            {
                message.Text += "<a href='http://" + HttpContext.Current.Request.Url.Host + "/sousuo.aspx?key=" + div1 + "'>" + div1 + "</a>";
            }
        }
    }
}
