/*
 * On a first load, writes an empty string to the response whatever the type query value is;
 * postbacks write nothing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class message : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Matches are exact and case-sensitive. A missing type is null, matches none of these
            // checks and reaches the final write.
            if (Request.QueryString["type"] == "notfind")
            {
                Response.Write("");
                return;
            }
            if (Request.QueryString["type"] == "userlogin")
            {
                Response.Write("");
                return;
            }
            if (Request.QueryString["type"] == "notistation")
            {
                Response.Write("");
                return;
            }
            Response.Write("");
        }
    }
}
