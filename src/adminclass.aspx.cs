/*
 * Lists rows of the class table for an admin, deletes them, and saves inline edits. On the first
 * request Page_Load fills the classid0 drop-down through list.Listsite. It then binds Repeater1
 * and the pager label fenye through cn.Rdata, filtered by the cid query string when one is given.
 * Row commands either delete a class, which is refused while site rows still use it, or pass the
 * row id to adminclassedit.aspx. Submit1 writes each row's inputs back to the class table over the
 * shared cn connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class admin_adminclass : System.Web.UI.Page
{
    protected DropDownList classid0;
    protected Repeater Repeater1;
    protected Label fenye;
    protected HtmlInputSubmit Submit1;
    protected HtmlForm form1;

    /// <summary>
    /// cn is shared by every handler; Submit1_ServerClick also sets its comm field and runs it on
    /// its conn between ConnOpen and ConnClose.
    /// </summary>
    Conn cn = new Conn();
    List list = new List();
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 防止非法登录
        // When Conn.Adminuser returns null for the dorvitra cookie, login.aspx goes to Jscript.Url
        // and Response.End stops the request, so nothing below runs.
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Jscript.Url("login.aspx");
            Response.End();
        }
        #endregion
        // Lists are bound only on the first request; postbacks keep the rendered rows so the
        // handlers can read their inputs and command arguments.
        if (!Page.IsPostBack)
        {
            string url1 = "";
            string url2 = "";

            // Without cid the whole table is sorted by displayorder and then id, both descending.
            // With cid the rows are filtered by a classname substring and sorted by id alone.
            if (Request.QueryString["cid"] == null)
            {
                url1 = " Order By displayorder desc,id Desc";
                url2 = "adminclass.aspx?";
            }
            else
            {
                // The value passes through Clean.Encode first. EscapeLiteral is applied only for
                // the SQL literal, while the pager prefix gets the encoded value as is.
                string keywords = Clean.Encode(Request.QueryString["cid"].ToString());
                url1 = " where classname like '%" + EscapeLiteral(keywords) + "%'  Order By id Desc";
                // The prefix ends in & (or ? above) so the pager can append its own parameter.
                url2 = "adminclass.aspx?cid=" + keywords + "&";
            }

            list.Listsite(classid0, "Order By sort desc,id Desc");
            cn.Rdata(Repeater1, fenye, "class", url1, url2);
            // The confirm returns false on cancel, which stops the form submit before it reaches
            // the server.
            Submit1.Attributes.Add("onclick", "return confirm('确定提交?');");
        }
    }

    /// <summary>
    /// DataItem is set only while binding, so the dr null check skips rows rebuilt on postback.
    /// Every data row still gets the delete confirmation. A non-empty classimg becomes a 30x30 img
    /// whose path is prefixed with ../, and an empty one leaves the label empty.
    /// </summary>
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item | e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView dr = (DataRowView)e.Item.DataItem;
            Button bu = (Button)e.Item.FindControl("bu");
            Label classimg = (Label)e.Item.FindControl("classimg");

            bu.Attributes.Add("onclick", "return confirm('确定删除?');");
            if (dr != null)
            {
                if (dr["classimg"].ToString()== "")
                {
                    classimg.Text = "";
                }
                else
                {
                    classimg.Text = "<img src='../" + dr["classimg"].ToString() + "' style='width:30px;height:30px;border:1px solid #fff;' >";
                }
            }
        }
    }

    protected void Repeater1_ItemCommand(object source, RepeaterCommandEventArgs e)
    {
        // CommandArgument carries the row id; Convert.ToInt32 throws if it is not numeric.
        int cid = Convert.ToInt32(e.CommandArgument.ToString());
        if (e.CommandName == "bu")
        {
            HtmlInputHidden pic = (HtmlInputHidden)e.Item.FindControl("pic");
            // Deletion goes ahead only when cn.Count reports no site row whose cid equals this
            // class id.
            string sql = "SELECT cid FROM site WHERE cid=" + cid;
            int i = cn.Count(sql);
            if (i>0)
            {
                Jscript.Alert("改分类已被使用，请删除分类下的所有内容再删除分类！");
                Jscript.Url(Request.Url.AbsoluteUri);
            }
            else {
                // 分类没有被使用、确实删除时才删它的图片
                if (pic.Value != "")
                {
                    Upfile.Delete("~/", pic.Value);
                }
                // id is parsed from the same argument, so it equals cid.
                int id = Convert.ToInt32(e.CommandArgument.ToString());
            cn.Cmd("Delete From class Where id = " + id);
            Jscript.Url(Request.Url.AbsoluteUri);
            }
        }
        else {
            // Any command name other than bu sends this row's id to the edit page.
            Jscript.Url("adminclassedit.aspx?id=" + cid);
        }
    }
    /// <summary>
    /// Opens cn once, builds a new command for each row and closes it after the loop. Text fields
    /// are bound as parameters, while ts, cid and id are parsed integers joined into the SQL text.
    /// A non-numeric tid, classs or tlayer throws in Convert.ToInt32 before that row is updated.
    /// </summary>
    protected void Submit1_ServerClick(object sender, EventArgs e)
    {
        cn.ConnOpen();
        foreach (RepeaterItem ri in Repeater1.Items)
        {
            HtmlInputHidden tid = (HtmlInputHidden)ri.FindControl("tid");
            HtmlInputText displayorder = (HtmlInputText)ri.FindControl("displayorder");
            HtmlInputText tname = (HtmlInputText)ri.FindControl("tname");
            HtmlInputText tlayer = (HtmlInputText)ri.FindControl("tlayer");
            HtmlInputText utitle = (HtmlInputText)ri.FindControl("utitle");
            HtmlTextArea keywordstext = (HtmlTextArea)ri.FindControl("keywordstext");
            HtmlInputText classs = (HtmlInputText)ri.FindControl("classs");

            int userid = Convert.ToInt32(Clean.Encode(tid.Value.ToString()));
            string username = Clean.Encode(displayorder.Value.ToString());
            string xingming = Clean.Encode(tname.Value.ToString());
            string utitles = Clean.Encode(utitle.Value.ToString());
            string keywordstexts = Clean.Encode(keywordstext.Value.ToString());
            int classsView = Convert.ToInt32(Clean.Encode(classs.Value.ToString()));
            int chan = Convert.ToInt32(Clean.Encode(tlayer.Value.ToString()));
            // Each row replaces cn.comm, so the parameters added below belong only to this row's
            // statement.
            cn.comm = new SqlCommand("update class Set displayorder=@displayorder,classname=@classname,ts="+chan+",Utitle=@utitle,Ukeywords=@ukeywords,cid="+classsView+" where id="+ userid.ToString(), cn.conn);
            cn.comm.Parameters.AddWithValue("@displayorder", username);
            cn.comm.Parameters.AddWithValue("@classname", xingming);
            cn.comm.Parameters.AddWithValue("@utitle", utitles);
            cn.comm.Parameters.AddWithValue("@ukeywords", keywordstexts);
            cn.comm.ExecuteNonQuery();
        }
        cn.ConnClose();
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    /// <summary>
    /// Rebinds Repeater1 filtered by the selected value, then passes adminclass.aspx?cid=value to
    /// Jscript.Url. That request is handled by Page_Load's cid branch.
    /// </summary>
    protected void classid0_SelectedIndexChanged(object sender, EventArgs e)
    {
        string classid = Clean.Encode(classid0.SelectedValue.ToString());
        string classidLiteral = EscapeLiteral(classid);
        cn.Xiandatads("select * from class where classname like '%" + classidLiteral + "%'  Order By id Desc");
        cn.Rdata(Repeater1, fenye, "class", " where classname like '%" + classidLiteral + "%'  Order By id Desc", "adminclass.aspx?");
        Jscript.Url("adminclass.aspx?cid=" + classid);
    }

    /// <summary>
    /// Doubles each single quote so the value fits inside a quoted SQL literal, and turns null into
    /// an empty string. For example, O'Neil becomes O''Neil.
    /// </summary>
    private static string EscapeLiteral(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }
}
