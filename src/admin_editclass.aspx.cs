/*
 * Admin page that edits one category row in the webequipment table, picked by the query-string id.
 * On first load it checks the admin cookie, fills the site list, and loads the row into the form.
 * The parent list is built from that site's rows as an indented tree. Saving can replace the
 * picture, deleting the old file, then writes every field back with one update. The cancel button
 * returns to the page stored in ViewState on first load.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class admin_editclass : System.Web.UI.Page
{
    Conn Conn = new Conn();
    List oList = new List();
    Upfile oFile = new Upfile();

    protected HtmlInputText classname;
    protected DropDownList siteurl;
    protected DropDownList classfather;
    protected HtmlInputFile File1;
    protected HiddenField classpic;
    protected Label classpic1;
    protected HtmlInputText classkeywords;
    protected HtmlTextArea classdescription;
    protected Button Button1;
    protected Button Button2;
    protected Label message;
    protected HtmlForm form1;

    #region 页面加载
    protected void Page_Load(object sender, EventArgs e)
    {
        // A null result from the dorvitra cookie check means no admin login, so the request is
        // redirected to login.aspx and ended before any data is read.
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Jscript.Url("login.aspx");
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            // 直接打开（没有来源页）时返回分类管理
            ViewState["ref"] = Request.UrlReferrer == null ? "adminclass.aspx" : Request.UrlReferrer.ToString();
            oList.Listsite(siteurl, "admin_editclass.aspx?");

            int classid = System.Convert.ToInt32(Clean.Encode(Request.QueryString["id"].ToString()));
            try
            {
                Conn.Xiandatadr("select * from webequipment where id=" + classid);
                while (Conn.dr.Read())
                {
                    classname.Value = Conn.dr["name"].ToString();
                    siteurl.SelectedValue = Conn.dr["siteurl"].ToString();
                    // The site list must be set first, because BindDropdownList reads
                    // siteurl.SelectedValue to pick which rows become parent choices; only then
                    // can the stored fathertreeid be selected.
                    BindDropdownList();
                    classfather.SelectedValue = Conn.dr["fathertreeid"].ToString();
                    classpic.Value = Conn.dr["pic"].ToString();
                    if (Conn.dr["pic"].ToString() == "")
                    { classpic1.Text = ""; }
                    else
                    {
                        // Only the file name is stored in pic; the link points at it under
                        // /upfile/image/.
                        classpic1.Text = "<a target='_blank' href=/upfile/image/" + Conn.dr["pic"].ToString() + ">查看图片</a>";
                    }
                    classkeywords.Value = Conn.dr["keywords"].ToString();
                    classdescription.Value = Conn.dr["description"].ToString();
                    Conn.dr.Close();
                    Conn.ConnClose();
                }
            }
            catch
            {
                Conn.dr.Close();
                Conn.ConnClose();
            }

        }
    }
    #endregion

    protected void classid_SelectedIndexChanged(object sender, EventArgs e)
    {
        BindDropdownList();
    }
    protected void BindDropdownList()
    {
        // Each single quote in the site value is doubled before it goes into the quoted SQL
        // literal.
        Conn.Xiandatads("select * from webequipment where siteurl='" + siteurl.SelectedValue.ToString().Replace("'", "''") + "' order by orderindex");
        FillTreeToDropdown(classfather, Conn.ds.Tables[0]);
    }
    private void FillTreeToDropdown(DropDownList ddl, DataTable dt)
    {
        // Value "0" matches the fathertreeid of top-level rows, so picking it makes the row a main
        // category.
        ddl.Items.Add(new ListItem("作为主栏目(最上级)", "0"));
        ArrayList al = new ArrayList();
        DataRow[] drs = dt.Select("fathertreeid=" + 0);
        foreach (DataRow dr in drs)
            FillTree(dt, ref al, dr, string.Empty);
        ListItem[] lia = new ListItem[al.Count];
        al.CopyTo(lia);
        ddl.Items.AddRange(lia);
    }

    private void FillTree(System.Data.DataTable dt, ref System.Collections.ArrayList list, System.Data.DataRow drCurrent, string nbsp)
    {
        ListItem li = new ListItem(nbsp + drCurrent["name"].ToString(), drCurrent["id"].ToString());
        list.Add(li);
        // Marking the row deleted hides it from later dt.Select calls, which by default return
        // only current rows, so no row is listed twice.
        drCurrent.Delete();
        DataRow[] drs = dt.Select("fathertreeid=" + li.Value + "");
        for (int i = 0; i < drs.Length - 1; i++)
            FillTree(dt, ref list, drs[i], nbsp.Replace("└", "├") + "└");
        if (drs.Length > 0)
            FillTree(dt, ref list, drs[drs.Length - 1], nbsp.Replace("└", "├") + "└");
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        Response.Redirect(this.ViewState["ref"].ToString());
    }
    #region 编辑
    protected void Button1_Click(object sender, EventArgs e)
    {
        int classid = System.Convert.ToInt32(Clean.Encode(Request.QueryString["id"].ToString()));
        string path = "";
        // With no new file chosen, the existing picture name from the hidden field is kept.
        if (File1.Value == "")
        { path = Clean.Encode(classpic.Value); }
        else
        {
            // An empty result from Upload means the upload was refused, so the save stops with
            // nothing changed.
            if (oFile.Upload(File1, this.message)=="")
            {
                    return;
            }
            if (classpic.Value != "")
            {
                string imageDir = System.IO.Path.GetFullPath(Server.MapPath("~/upfile/image/"));
                if (!imageDir.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                {
                    imageDir += System.IO.Path.DirectorySeparatorChar;
                }
                string oldPic = System.IO.Path.GetFullPath(System.IO.Path.Combine(imageDir, classpic.Value));
                // The old picture is removed only if its resolved full path still lies inside the
                // image folder; a name containing ".." that resolves elsewhere is left alone.
                if (oldPic.StartsWith(imageDir, StringComparison.OrdinalIgnoreCase))
                {
                    System.IO.File.Delete(oldPic);
                }
            }
            path = oFile.Upload(File1, this.message);
            File1.PostedFile.SaveAs(System.Web.HttpContext.Current.Server.MapPath("~/upfile/image/" + path + ""));
        }

        string classname1 = Clean.Encode(classname.Value.ToString());
        int classid1 = System.Convert.ToInt32(classfather.SelectedValue.ToString());
        string classkeywords1 = Clean.Encode(classkeywords.Value.ToString());
        string classdescription1 = Clean.Encode(classdescription.Value.ToString());
        string siteurl1 = Clean.Encode(siteurl.SelectedValue.ToString());

        // Text fields go through Clean.Encode before being joined into the SQL; the parent id is
        // parsed to int, so a non-numeric value throws here.
        Conn.Cmd("update webequipment set name='" + classname1 + "',fathertreeid=" + classid1 + ",keywords='" + classkeywords1 + "',description='" + classdescription1 + "',siteurl='" + siteurl1 + "',pic='" + path + "' where id=" + classid + "");
        Jscript.Alert("SUCCESS었");
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    #endregion
}
