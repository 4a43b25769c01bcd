/*
 * Lists the [Tags] table in a paged Repeater, optionally filtered by a Tagname substring, and lets
 * an admin delete tags. Only a null Adminuser result redirects here. The search button puts the
 * keyword into the query string. Page_Load then reads it back into the keywords box and into a
 * @keyword parameter passed to Rdata.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
public partial class login_admintags : System.Web.UI.Page
{
    Conn Conn = new Conn();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Jscript.Url("/");
            Response.End();
        }
        if (!this.Page.IsPostBack)
        {
            string key = "";
            string keyw = "";
            if (Request.QueryString["Keyword"] == null)
            {
                key = "where 1=1";
                keyw = "&Keyword=''";
            }
            else
            {
                keywords.Value = Server.UrlDecode(Clean.Encode(Request.QueryString["Keyword"].ToString()));
                // The keyword goes in as the @keyword parameter and matches anywhere in Tagname;
                // keyw re-encodes it so it can be carried in the query-string fragment.
                key = "where 1=1 and Tagname like '%' + @keyword + '%' ";
                keyw = "&Keyword=" + Server.UrlEncode(Server.UrlDecode(Clean.Encode(Request.QueryString["Keyword"].ToString()))) + "";
            }
            Conn.Rdata(Repeater1, fenye, "[Tags]", key, keyw, new SqlParameter("@keyword", keywords.Value));
		}
    }

    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView rowv = (DataRowView)e.Item.DataItem;
            Button surebtu = (Button)e.Item.FindControl("btndel");
            surebtu.Attributes.Add("onclick", "return confirm('你确定要删除该标签吗？')");
        }
    }
    protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // CommandArgument is parsed before the command name is checked, so every command needs a
        // numeric argument, and every command reloads the page.
        int id = Convert.ToInt32(e.CommandArgument.ToString());
        if (e.CommandName == "del")
        {
            Conn.Cmd("delete from [Tags] where ID=" + id + "");
        }
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        Jscript.Url("/admintags.aspx?Keyword=" + Server.UrlEncode(Clean.Encode(keywords.Value.ToString())) + "");
    }
}
