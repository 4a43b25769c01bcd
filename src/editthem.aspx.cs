/*
 * Edits the header or footer text of a skin. After the same two-step login check, the first
 * request fills the skin list through list.Listskin. Changing DropDownList1 loads that part of the
 * selected skin into skintext through xpath.header or xpath.footer. Button1 sends skintext back
 * through xpath.editheader or xpath.editfooter.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class admin_editthem : System.Web.UI.Page
{
    Xmlpath xpath = new Xmlpath();
    Conn cn = new Conn();
    List list = new List();

    protected DropDownList skin;
    protected DropDownList DropDownList1;
    protected TextBox skintext;
    protected Button Button1;
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        #region 防止非法登录
        if(Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Response.Write("<script type='text/javascript'>alert('非法登录!');history.go(-1);</script>");
            Response.End();
        }
        else
        {
            if (cn.Countadmin(Conn.Adminuser(Request.Cookies["dorvitra"]))==0)
            {
                Response.Write("<script type='text/javascript'>alert('非法登录!');history.go(-1);</script>");
                Response.End();
            }
        }
        #endregion
        // Skins are listed only on the first request, so the chosen skin survives postbacks.
        if (!Page.IsPostBack)
        {
            list.Listskin(skin, "skin");
        }
    }

    protected void Button1_Click(object sender, EventArgs e)
    {
        // Only header and footer trigger an edit; any other value skips both, but the alert and
        // the Jscript.Url call still run.
        if(DropDownList1.SelectedValue == "header")
        {
            xpath.editheader(skintext, skin.SelectedValue);
        }
        else if(DropDownList1.SelectedValue == "footer")
        {
            xpath.editfooter(skintext, skin.SelectedValue);
        }
        Jscript.Alert("读取数据成功");
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
        // skintext is filled only for header or footer and is left as it was for any other value.
        if(DropDownList1.SelectedValue == "header")
        {
            xpath.header(skintext, skin.SelectedValue);
        }
        else if(DropDownList1.SelectedValue == "footer")
        {
            xpath.footer(skintext, skin.SelectedValue);
        }
    }
}
