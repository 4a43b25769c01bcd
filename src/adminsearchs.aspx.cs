/*
 * Lists records for an administrator and removes single entries. Page_Load sends a request that
 * has no user from Conn.Adminuser elsewhere through Jscript.Url and ends it. On first load it
 * builds a filter and a pager suffix, either fixed strings without a keyword or strings wrapping
 * the keyword, and passes them to Conn.Rdata with Repeater1 and fenye. Each row's delete button
 * gets a client attribute, and each row command reloads the page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class login_adminsearchs : System.Web.UI.Page
{
    Conn conn = new Conn();
    
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies[StringTable.Get(0)]) == null)
        {
            Jscript.Url(StringTable.Get(240));
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            string where = "";            
            string page = "";
            // Both values stay empty only until one branch below fills them; Rdata always receives
            // the strings from one branch.
            if (Request.QueryString[StringTable.Get(1742)] == null)
            {
                where = StringTable.Get(15968);
                page = StringTable.Get(16060);
            }
            else
            {
                keywords.Value = Server.UrlDecode(Clean.Encode(Request.QueryString[StringTable.Get(1742)].ToString()));
                where=StringTable.Get(16100) +Server.UrlDecode(Clean.Encode(Request.QueryString[StringTable.Get(1742)].ToString())) +StringTable.Get(16196);
                // The pager suffix re-encodes the decoded keyword so it survives in the page
                // links.
                page = StringTable.Get(16250) + Server.UrlEncode(Server.UrlDecode(Clean.Encode(Request.QueryString[StringTable.Get(1742)].ToString()))) + StringTable.Get(594);
            }
            conn.Rdata(Repeater1, fenye, StringTable.Get(14986), where, page);
            
        }
    }
    
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView drv = (DataRowView)e.Item.DataItem;
            Button btndelete = (Button)e.Item.FindControl(StringTable.Get(782));
            btndelete.Attributes.Add(StringTable.Get(698), StringTable.Get(14994));
        }
    }

    protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // The argument is parsed before the command name is checked, so every command needs an
        // integer CommandArgument or it throws.
        int id = Convert.ToInt32(e.CommandArgument.ToString());
        if (e.CommandName == StringTable.Get(978))
        {
            // The integer id is appended to the string-table command text.
            conn.Cmd(StringTable.Get(16308) + id);
        }
        // The reload runs for every command name, not only the one matched above.
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        // The keyword is encoded but not trimmed here, unlike the product page.
        Jscript.Url(StringTable.Get(16250) + Server.UrlEncode(Clean.Encode(keywords.Value.ToString())));
    }
}
