/*
 * Lists products for an administrator and removes the checked ones. Page_Load writes a message and
 * ends the response unless Conn.Adminuser yields a user from the cookie and Conn.Countadmin for
 * that user is nonzero. On first load it binds Repeater1 and the fenye pager through Conn.Rdata,
 * filtered by a numeric page query value or, when a keyword query value is present, by that
 * keyword. Submit2_ServerClick walks the repeater rows on one open connection and then reloads the
 * current URL. Button2_Click redirects with the typed keyword.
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
using System.IO;

public partial class admin_adminproduct : System.Web.UI.Page
{
    Conn conn = new Conn();
    protected bool IsChecked;
    protected string _producturl;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies[StringTable.Get(0)]) == null)
        {
            Response.Write(StringTable.Get(22));
            // Response.End stops processing here, so nothing is bound for a request without a
            // user.
            Response.End();
        }
        // Adminuser is called again rather than reused; a zero count ends the response the same
        // way a missing user does.
        if (conn.Countadmin(Conn.Adminuser(Request.Cookies[StringTable.Get(0)])) == 0)
        {
            Response.Write(StringTable.Get(22));
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            if (Request.QueryString[StringTable.Get(1742)] == null)
            {
                // Without a keyword, the page query value must be present, or ToString throws on
                // null; the encoded text must also be an integer, or Convert.ToInt32 throws.
                int page = Convert.ToInt32(Clean.Encode(Request.QueryString[StringTable.Get(16382)].ToString()));
                conn.Rdata(Repeater1, fenye, StringTable.Get(16404), StringTable.Get(16414) + page + StringTable.Get(16498), StringTable.Get(16570) + page + StringTable.Get(594));

            }
            else
            {
                keywords.Text = Server.UrlDecode(Clean.Encode(Request.QueryString[StringTable.Get(1742)].ToString()));
                // The keyword is URL-decoded for the textbox and the filter, then re-encoded for
                // the pager links; for example, a space becomes a plus sign in those links.
                conn.Rdata(Repeater1, fenye, StringTable.Get(16404), StringTable.Get(16630) + Server.UrlDecode(Clean.Encode(Request.QueryString[StringTable.Get(1742)].ToString())) + StringTable.Get(1944) + Server.UrlDecode(Clean.Encode(Request.QueryString[StringTable.Get(1742)].ToString())) + StringTable.Get(16734), StringTable.Get(16812) + Server.UrlEncode(Server.UrlDecode(Clean.Encode(Request.QueryString[StringTable.Get(1742)].ToString()))) + StringTable.Get(594));
                
            }
            Submit2.Attributes.Add(StringTable.Get(698), StringTable.Get(16870));
        }
    }
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView drv = (DataRowView)e.Item.DataItem;
            HtmlInputCheckBox ck = (HtmlInputCheckBox)e.Item.FindControl(StringTable.Get(2470));
        }
    }
    protected void Submit2_ServerClick(object sender, EventArgs e)
    {
        conn.ConnOpen();
        foreach (RepeaterItem Item in Repeater1.Items)
        {

            // Results of FindControl are cast directly, so every row template must contain the
            // checkbox and both hidden inputs.
            IsChecked = ((HtmlInputCheckBox)Item.FindControl(StringTable.Get(2470))).Checked;
            HtmlInputHidden prid = (HtmlInputHidden)Item.FindControl(StringTable.Get(16954));
            HtmlInputHidden img = (HtmlInputHidden)Item.FindControl(StringTable.Get(16976));
            // The id is parsed for every row, checked or not, so an empty hidden value throws
            // FormatException.
            int _prid = Convert.ToInt32(prid.Value.ToString());
            if (IsChecked)
            {
                //删除图片
                if (img.Value != "" && !img.Value.Contains(StringTable.Get(12926)))
                {
                    File.Delete(Server.MapPath(StringTable.Get(1016) + img.Value));
                }

                // The id is appended as a parsed integer, so only digits and a sign reach the
                // command text.
                conn.comm = new SqlCommand(StringTable.Get(17000) + _prid.ToString() + "", conn.conn);
                conn.comm.ExecuteNonQuery();
            }
        }
        conn.ConnClose();
        // Redirecting to the same absolute URL reloads the list with its current page or keyword
        // query.
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        // The keyword is trimmed and encoded before it goes into the URL, which Page_Load reads
        // back on the next request.
        Jscript.Url(StringTable.Get(16812) + Server.UrlEncode(Clean.Encode(keywords.Text.ToString().Trim())));
    }
}
