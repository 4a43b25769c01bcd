/*
 * On the first load only, writes a string-table message to the response when Conn.Adminuser
 * returns null for the request cookie; postbacks skip this check, and the page renders either way.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;


public partial class admin_default : System.Web.UI.Page
{
    #region web桌面页面
    protected string _website;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Conn.Adminuser(Request.Cookies[StringTable.Get(0)]) == null)
            {
                Response.Write(StringTable.Get(22));
            }
            
          
        }
    }

    #endregion 

}
