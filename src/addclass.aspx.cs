/*
 * Admin page that adds a category row to ca_class. Page_Load turns away requests whose dorvitra
 * cookie Conn.Adminuser cannot resolve, and fills the site list on first load only.
 * classid_SelectedIndexChanged runs BindDropdownList, which loads the chosen site's categories and
 * passes the table to BuildCategoryRelation. That method and its recursive helper
 * CreateCategoryItem turn the flat parent-id rows into an indented tree for the parent list.
 * Submit1_ServerClick reads both lists and the text fields, saves an optional upload under
 * ../data/, and inserts the row with SQL parameters.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

public partial class admin_addclass : System.Web.UI.Page
{
    Conn zenrilia = new Conn();
    List list = new List();

    Upfile post = new Upfile();
    protected System.Web.UI.HtmlControls.HtmlInputText classname;
    protected System.Web.UI.WebControls.DropDownList siteurl;
    protected System.Web.UI.WebControls.DropDownList classfather;
    protected System.Web.UI.HtmlControls.HtmlInputFile File1;
    protected System.Web.UI.HtmlControls.HtmlInputText classkeywords;
    protected System.Web.UI.HtmlControls.HtmlTextArea classdescription;
    protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit1;
    protected System.Web.UI.WebControls.Label message;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {

        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Jscript.Url("/index.aspx");
            // Response.End stops the page, so nothing below runs for a cookie that does not
            // resolve.
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            //绑定站点列表
            list.Listsite(siteurl, "位置");
        }


    }
    protected void Submit1_ServerClick(object sender, EventArgs e)
    {
        string filename = "";
        // An empty file input leaves filename as "", and that empty value is what gets stored in
        // fileurl.
        if (File1.Value == "")
        {
            filename = "";
        }
        else
        {
            // An empty name from post.Upload ends the handler before any file or row is written.
            // Otherwise the name from the next call is the one saved under ../data/ and stored.
            if (post.Upload(File1, message) == "")
            {
                return;
            }
            filename = post.Upload(File1, message);
            File1.PostedFile.SaveAs(HttpContext.Current.Server.MapPath("../data/" + filename));
        }
        string classname1 = Clean.Encode(classname.Value.ToString());
        // With no selection the row gets parent 0, the same value BuildCategoryRelation treats as
        // top level.
        int classfather1 = classfather.SelectedValue == "" ? 0 : Convert.ToInt32(classfather.SelectedValue.ToString());
        string classkeywords1 = Clean.Encode(classkeywords.Value.ToString());
        string classdescription1 = Clean.Encode(classdescription.Value.ToString());
        string siteurl1 = Clean.Encode(siteurl.SelectedValue.ToString());
        zenrilia.ConnOpen();
        zenrilia.comm = new SqlCommand("insert into ca_class(classname,classfather,classkeywords,classdescription,siteurl,fileurl) values(@classname,@classfather,@classkeywords,@classdescription,@siteurl,@fileurl)", zenrilia.conn);
        zenrilia.comm.Parameters.AddWithValue("@classname", classname1);
        zenrilia.comm.Parameters.AddWithValue("@classfather", classfather1);
        zenrilia.comm.Parameters.AddWithValue("@classkeywords", classkeywords1);
        zenrilia.comm.Parameters.AddWithValue("@classdescription", classdescription1);
        zenrilia.comm.Parameters.AddWithValue("@siteurl", siteurl1);
        zenrilia.comm.Parameters.AddWithValue("@fileurl", filename);
        zenrilia.comm.ExecuteNonQuery();
        zenrilia.ConnClose();
        Jscript.Alert("添加成功");
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    /// <summary>
    /// 绑定下拉列表
    /// </summary>
    protected void BindDropdownList()
    {
        zenrilia.ConnOpen();
        zenrilia.comm = new SqlCommand("select * from ca_class where siteurl=@siteurl order by id", zenrilia.conn);
        zenrilia.comm.Parameters.AddWithValue("@siteurl", siteurl.SelectedValue.ToString());
        DataSet ds = new DataSet();
        new SqlDataAdapter(zenrilia.comm).Fill(ds);
        zenrilia.ConnClose();
        // Clearing first keeps entries from a previously chosen site out of the list.
        classfather.Items.Clear();
        //绑定树形列表
        BuildCategoryRelation(classfather, ds.Tables[0]);
    }
    /// <summary>
    /// 绑定树形列表
    /// </summary>
    /// <param name="ddlType"></param>
    /// <param name="dtType"></param>
    private void BuildCategoryRelation(DropDownList ddlType, DataTable dtType)
    {
        // The placeholder carries value "0", so leaving it selected makes the new category top
        // level.
        ddlType.Items.Add(new ListItem("请选择父类别 ↓", "0"));
        ArrayList categoryItems = new ArrayList();
        DataRow[] rows = dtType.Select("classfather=0");
        foreach (DataRow dr in rows)
        {
            CreateCategoryItem(dtType, ref categoryItems, dr, string.Empty);
        }
        ListItem[] _categoryItems = new ListItem[categoryItems.Count];
        categoryItems.CopyTo(_categoryItems);
        ddlType.Items.AddRange(_categoryItems);
    }
    /// <summary>
    /// 遍历循环
    /// </summary>
    /// <param name="dtType"></param>
    /// <param name="categoryItems"></param>
    /// <param name="dr"></param>
    /// <param name="preNameSpace"></param>
    private void CreateCategoryItem(DataTable dtType, ref ArrayList categoryItems, DataRow dr, string preNameSpace)
    {
        ListItem categoryItem = new ListItem(preNameSpace + Convert.ToString(dr["classname"]), Convert.ToString(dr["id"]));
        categoryItems.Add(categoryItem);
        // Deleting marks the row, and DataTable.Select returns only current rows by default, so
        // this row is never returned again. Each row is therefore listed at most once, even if
        // parent ids form a loop. The table is changed in place.
        dr.Delete();
        // The child filter compares classfather with this row's id, taken as text from the
        // ListItem value.
        DataRow[] rows = dtType.Select("classfather='" + categoryItem.Value + "' ");
        for (int i = 0; i < rows.Length - 1; i++)
        {
            CreateCategoryItem(dtType, ref categoryItems, rows[i], preNameSpace.Replace("└", "　") + "└");
        }
        if (rows.Length > 0)
        {
            CreateCategoryItem(dtType, ref categoryItems, rows[rows.Length - 1], preNameSpace.Replace("└", "　") + "└");
        }
    }



    protected void classid_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindDropdownList();
    }
}
