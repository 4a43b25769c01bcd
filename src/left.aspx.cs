/*
 * Blocks the page when the dorvitra cookie does not resolve to an admin user through
 * Conn.Adminuser, by writing a notice and ending the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_left : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Response.Write("对不起，您没有登录");
            Response.End();
        }
    }
}
