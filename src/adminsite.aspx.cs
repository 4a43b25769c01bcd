/*
 * Lists rows of the site table for an admin, with search and delete. Page_Load first checks the
 * login in two steps, then binds Repeater1 and pager fenye through cn.Rdata. The list is
 * unfiltered, or filtered by the keywords query string across title, keywords and description.
 * Button2 puts the search text into that query string, so each search is a new request that
 * Page_Load handles. A row can be deleted together with its picture and its bc, tag and pic rows,
 * or its id can be passed to siteyulan.aspx.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class admin_adminsite : System.Web.UI.Page
{
    protected TextBox keywords;
    protected Button Button2;
    protected Repeater Repeater1;
    protected Label fenye;
    protected HtmlForm form1;

    Conn cn = new Conn();

    /// <summary>
    /// Overwritten for each bound row in Repeater1_ItemCreated, so after binding it holds the text
    /// for the last row's cid.
    /// </summary>
    public string sitecount
    {
        get;
        set;
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        #region 防止非法登录
        // Either a null Conn.Adminuser result or a zero cn.Countadmin for that user writes an
        // alert script and ends the response. Conn.Adminuser is called again for the count.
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
        if (!Page.IsPostBack)
        {

                if (Request.QueryString["keywords"] == null)
                {
                    cn.Rdata(Repeater1, fenye, "site", "Order By sort desc,id Desc", "adminsite.aspx?");
                }
                else
                {
                    // Clean.Encode runs before Server.UrlDecode. The decoded text refills the
                    // search box, is quote-doubled for the three LIKE clauses, and is URL-encoded
                    // again for the pager prefix.
                    string searchword = Server.UrlDecode(Clean.Encode(Request.QueryString["keywords"].ToString()));
                    keywords.Text = searchword;
                    string searchLiteral = EscapeLiteral(searchword);
                    cn.Rdata(Repeater1, fenye, "site", "where title like '%" + searchLiteral + "%' or keywords like '%" + searchLiteral + "%' or description like '%" + searchLiteral + "%' Order By sort desc,id Desc", "adminsite.aspx?keywords=" + Server.UrlEncode(searchword) + "&");
                }
        }

    }

    protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        
        if (e.CommandName == "bu")
        {
            // The argument is joined into the SQL as a string, unparsed.
            string id = e.CommandArgument.ToString();
            HtmlInputHidden pi = (HtmlInputHidden)e.Item.FindControl("picurl");
            if (pi.Value != "")
            {
                // The stored picture is removed before the SQL runs.
                Upfile.Delete("~/", pi.Value);
            }
            // Four DELETE statements are joined with spaces and sent in one cn.Cmd call: first the
            // site row by id, then the bc, tag and pic rows by sid.
            string sqlupdate = "Delete  From site Where id = " + id + "";
            sqlupdate += " DELETE FROM bc WHERE sid=" + id + "";
            sqlupdate += " DELETE FROM tag WHERE sid=" + id + "";
            sqlupdate += " DELETE FROM pic WHERE sid=" + id + "";
            cn.Cmd(sqlupdate);
            Jscript.Url(Request.Url.AbsoluteUri);
        }
        else { 
        // Other commands parse the argument as an int and send it to siteyulan.aspx.
        int cart = Convert.ToInt32(e.CommandArgument.ToString());
        Jscript.Url("siteyulan.aspx?id=" + cart);
        }
    }
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        // dr is null on rows rebuilt from view state, so the count query runs only while binding.
        // If cn.Count returns 3 for the row's cid, sitecount becomes 发布数目：3.
        DataRowView dr = (DataRowView)e.Item.DataItem;
        if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)
        {
            Button bu = (Button)e.Item.FindControl("bu");
            HtmlInputCheckBox istj = (HtmlInputCheckBox)e.Item.FindControl("istj");
            Label sortview = (Label)e.Item.FindControl("sortview");
            bu.Attributes.Add("onclick", "return confirm('确定删除?');");
            
            if (dr != null)
            {
                sitecount = "发布数目："+cn.Count("SELECT id FROM site WHERE cid="+ dr["cid"].ToString() + "") +"";
            }
        }
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        // The box text is trimmed and encoded, then URL-encoded into the keywords parameter that
        // Page_Load reads.
        Jscript.Url("adminsite.aspx?keywords=" + Server.UrlEncode(Clean.Encode(keywords.Text.ToString().Trim())));
    }

    /// <summary>
    /// Same quote doubling as the class page: null gives an empty string, and O'Neil gives O''Neil.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
}
