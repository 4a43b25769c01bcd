/*
 * On first load, puts the encoded administrator name from Conn.Adminuser in the username label;
 * without a user, it writes a string-table message instead. LinkButton1 writes that same message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_top : System.Web.UI.Page
{
    Text t = new Text();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!Page.IsPostBack)
        {
            if (Conn.Adminuser(Request.Cookies[StringTable.Get(0)]) == null)
            {
                Response.Write(StringTable.Get(22));
                // The return leaves only Page_Load; the rest of the page lifecycle still runs and
                // renders.
                return;
            }
            username.Text = Clean.Encode(Conn.Adminuser(Request.Cookies[StringTable.Get(0)]));

        }
    }
    protected void LinkButton1_Click(object sender, EventArgs e)
    {
        Response.Write(StringTable.Get(22));
    }
}
