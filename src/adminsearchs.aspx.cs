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
        if (Conn.Adminuser(Request.Cookies[ByTool.v("0")]) == null)
        {
            Jscript.Url(ByTool.v("240"));
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            string where = "";            
            string page = "";
            if (Request.QueryString[ByTool.v("1742")] == null)
            {
                where = ByTool.v("15968");
                page = ByTool.v("16060");
            }
            else
            {
                keywords.Value = Server.UrlDecode(Clean.Encode(Request.QueryString[ByTool.v("1742")].ToString()));
                where=ByTool.v("16100") +Server.UrlDecode(Clean.Encode(Request.QueryString[ByTool.v("1742")].ToString())) +ByTool.v("16196");
                page = ByTool.v("16250") + Server.UrlEncode(Server.UrlDecode(Clean.Encode(Request.QueryString[ByTool.v("1742")].ToString()))) + ByTool.v("594");
            }
            conn.Rdata(Repeater1, fenye, ByTool.v("14986"), where, page);
            
        }
    }
    
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView drv = (DataRowView)e.Item.DataItem;
            Button btndelete = (Button)e.Item.FindControl(ByTool.v("782"));
            btndelete.Attributes.Add(ByTool.v("698"), ByTool.v("14994"));
        }
    }

    protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        int id = Convert.ToInt32(e.CommandArgument.ToString());
        if (e.CommandName == ByTool.v("978"))
        {
            conn.Cmd(ByTool.v("16308") + id);
        }
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        Jscript.Url(ByTool.v("16250") + Server.UrlEncode(Clean.Encode(keywords.Value.ToString())));
    }
}
