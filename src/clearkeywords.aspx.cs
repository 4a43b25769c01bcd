/*
 * Edits text entries in a server-side XML file for an administrator. Page_Load ends the response
 * unless Conn.Adminuser yields a user and Conn.Countadmin for that user is nonzero. Choosing an
 * entry in DropDownList1 loads the file, takes the first node matched by a string-table XPath, and
 * shows the decoded text of the child named by the selected value. Button1 writes the encoded
 * textbox text back into that same child, saves the file and reloads the page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;

public partial class admin_clearkeywords : System.Web.UI.Page
{
    Conn conn = new Conn();
    Xmlpath xml = new Xmlpath();

    protected void Page_Load(object sender, EventArgs e)
    {
        #region 管理员权限判断
        if (Conn.Adminuser(Request.Cookies[StringTable.Get(0)]) == null)
        {
            Response.Write(StringTable.Get(22));
            Response.End();
        }
        else if (conn.Countadmin(Conn.Adminuser(Request.Cookies[StringTable.Get(0)])) == 0)
        {
            Response.Write(StringTable.Get(22));
            Response.End();
        } 
        #endregion 
        if (!Page.IsPostBack)
        {
            // The attribute is added only on first load; it persists through view state.
            Button1.Attributes.Add(StringTable.Get(698), StringTable.Get(17078));
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        XmlDocument xmlDoc = new XmlDocument();
        xmlDoc.Load(System.Web.HttpContext.Current.Server.MapPath(StringTable.Get(17140)));
        XmlNodeList xnl = xmlDoc.SelectNodes(StringTable.Get(17180));
        // If no node matches, or the selected child is missing, xnl[0] or the lookup yields null
        // and the assignment throws NullReferenceException.
        xnl[0].SelectSingleNode(DropDownList1.SelectedValue.ToString()).InnerText = Clean.Encode(codetext.Text);
        xmlDoc.Save(System.Web.HttpContext.Current.Server.MapPath(StringTable.Get(17140)));
        Jscript.Url(Request.Url.AbsoluteUri);
    }
  
    protected void DropDownList1_SelectedIndexChanged(object sender, EventArgs e)
    {
    // An empty selection leaves the textbox unchanged.
    if (DropDownList1.SelectedValue != "")
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(System.Web.HttpContext.Current.Server.MapPath(StringTable.Get(17140)));
                XmlNodeList xnl = xmlDoc.SelectNodes(StringTable.Get(17180));              
                // Decode mirrors the Encode applied on save.
                codetext.Text = Clean.Decode(xnl[0].SelectSingleNode(DropDownList1.SelectedValue.ToString()).InnerText);
                
            }
    }
   
}
