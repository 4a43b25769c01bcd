/*
 * Manages the search-keyword rows of [TaokeSearch] for one site, identified by Did. Page_Load
 * turns away visitors whose admin cookie yields no user or a zero admin count. On first load it
 * fills the classid site list and binds the paged Repeater1 to the rows of the Did from the query
 * string, or of Clean.Upnews when there is none. Button1_Click bulk-inserts pasted "title|skey"
 * lines, and the repeater commands delete or update one row. Every write and every site change
 * ends by reloading a URL, so the list is always rebuilt by Page_Load.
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

public partial class admin_addlink : System.Web.UI.Page
{
	Conn Conn = new Conn();
	List List = new List();
    protected void Page_Load(object sender, EventArgs e)
    {
        // Each check writes a top-frame redirect script and ends the response, so nothing below
        // runs for a rejected visitor; the second check runs only once Adminuser has returned a
        // value.
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Response.Write("<script language='javascript'>top.location='/';</script>");
            Response.End();
        }
        if (Conn.Countadmin(Conn.Adminuser(Request.Cookies["dorvitra"])) == 0)
        {
            Response.Write("<script language='javascript'>top.location='/';</script>");
            Response.End();
        }
        if (!this.Page.IsPostBack)
        {

			List.Listsite1(classid, "归属站点");
            string key = "";
            string keyw = "";
            // key is the WHERE clause and keyw the matching query-string fragment, and Rdata
            // receives both together with the fenye pager control.
            if (Request.QueryString["Did"] == null)
            {
                key = "where Did="+Clean.Upnews+"";
                keyw = "&Did="+Clean.Upnews+"";
            }
            else
            {
                // Convert.ToInt32 throws on a non-numeric Did, so only an integer reaches the SQL
                // text; e.g. "?Did=7" selects 7 in the dropdown and filters "where Did=7 ".
                string DIDD = Convert.ToInt32(Clean.Encode(Request.QueryString["Did"].ToString())).ToString();
				classid.SelectedValue = DIDD;
                key = "where Did=" + DIDD + " ";
                keyw = "&Did=" + DIDD + "";
            }
            Conn.Rdata(Repeater1, fenye, "[TaokeSearch]", key, keyw);
        }
    }
    protected void Button1_Click(object sender, EventArgs e)
    {
        string keyword = Clean.Encode(linkcode.Text.ToString());
        // Each pasted line is one entry of the form "title|skey"; e.g. "Shoes|running shoes"
        // stores title "Shoes" and skey "running shoes". Lines without a '|' are skipped, and text
        // after a second '|' is ignored.
        string[] str = keyword.Split('\n');
        string classids = Clean.Encode(classid.SelectedValue.ToString());
        Conn.ConnOpen();
        for (int i = 0; i <= str.Length - 1; i++)
        {
            string[] str1 = null;
            string keyz1 = str[i].ToString();
            str1 = keyz1.Split('|');
            if (str1.Length < 2)
            {
                continue;
            }
            // An skey already stored for this Did is not inserted again; earlier lines are
            // inserted before later ones are checked, so a repeat within the same paste is also
            // skipped.
            SqlCommand sqlcomm = new SqlCommand("select Count(*) from [TaokeSearch] where Did=@Did and skey=@skey", Conn.conn);
            sqlcomm.Parameters.AddWithValue("@Did", classids);
            sqlcomm.Parameters.AddWithValue("@skey", str1[1]);
            int count = Convert.ToInt32(sqlcomm.ExecuteScalar());
            if (count==0)
            {	
					SqlCommand sqlcommand = new SqlCommand("insert into [TaokeSearch](title,skey,Did) values(@title,@skey,@Did)", Conn.conn);
					sqlcommand.Parameters.AddWithValue("@title", str1[0]);
					sqlcommand.Parameters.AddWithValue("@skey", str1[1]);
					sqlcommand.Parameters.AddWithValue("@Did", classids);
					sqlcommand.ExecuteNonQuery();
            }
        }
        Conn.ConnClose();
        // The alert and reload happen even when every line was skipped.
        Jscript.Alert("添加成功");
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        // Only data rows have a btndel button; cancelling the confirm dialog stops the delete
        // postback.
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView rowv = (DataRowView)e.Item.DataItem;
            Button surebtu = (Button)e.Item.FindControl("btndel");
            surebtu.Attributes.Add("onclick", "return confirm('你确定要删除该链接吗？')");
        }
    }
    protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // Any command other than "del" saves the row's edited title and Kstr0 (skey) boxes;
        // CommandArgument holds the row ID in both cases.
        if (e.CommandName == "del")
        {
            int id = Convert.ToInt32(e.CommandArgument.ToString());
            Conn.Cmd("delete from [TaokeSearch] where ID=" + id + "");
            Jscript.Url(Request.Url.AbsoluteUri);
            return;
        }
        int edid = Convert.ToInt32(e.CommandArgument.ToString());
        TextBox tit = (TextBox)e.Item.FindControl("title");
        TextBox kCO = (TextBox)e.Item.FindControl("Kstr0");
        string t = Clean.Encode(tit.Text.ToString());
        string kco = Clean.Encode(kCO.Text.ToString());
        Conn.Cmd("update [TaokeSearch] set title='" + t + "',skey='" + kco + "' where ID=" + edid + "");

        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void classid_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The reload with the chosen Did goes through the query-string branch of Page_Load, which
        // rebinds the list.
        Jscript.Url("/admin_addlink.aspx?Did=" + classid.SelectedValue.ToString() + "");
    }
}
