/*
 * On first load, reads the keywordrule app setting from the application's web.config and appends
 * each entry to the message label as a link to the current host's root.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;
using System.Web.Configuration;
public class _500 : System.Web.UI.Page
{
    protected Label message;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            System.Configuration.Configuration rootWebConfig = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
            System.Configuration.AppSettingsSection rootWebConfigAppConfig = rootWebConfig.AppSettings;



             // Pipes become ampersands, and the split is on the full-width comma '，', not the
             // ASCII one, so "a|b，c" gives "a&b" and "c". A missing keywordrule key makes Settings
             // return null, and reading Value then throws.
             string[] keywordlist = rootWebConfigAppConfig.Settings["keywordrule"].Value.Replace("|", "&").Split('，');
            foreach (var li in keywordlist)
            {
                // The label keeps growing through +=, so links follow any text the label already
                // holds.
                message.Text += " <a href=\"http://" + HttpContext.Current.Request.Url.Host + "\" target=\"_blank\">" + li + "</a>";

            }

            
        }
    }
}
