/*
 * Admin page that adds a site record to ca_sitelist. Page_Load requires that the dorvitra cookie
 * resolves to a user through Conn.Adminuser and that Countadmin returns a nonzero count for that
 * user. It also fills the skin list on first load. Button1_Click optionally saves an uploaded logo
 * under ../data/, encodes each text field with Clean.Encode, normalises the site URL, and inserts
 * all values as SQL parameters.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

public partial class admin_addsite : System.Web.UI.Page
{
    Conn zenrilia = new Conn();
    List list = new List();
    Upfile post = new Upfile();
    protected System.Web.UI.WebControls.TextBox sitename;
    protected System.Web.UI.WebControls.TextBox siteurl;
    protected System.Web.UI.WebControls.TextBox siteip;
    protected System.Web.UI.WebControls.TextBox pid;
    protected System.Web.UI.WebControls.TextBox appkey;
    protected System.Web.UI.WebControls.TextBox appsecret;
    protected System.Web.UI.WebControls.TextBox sitetitle;
    protected System.Web.UI.WebControls.TextBox sitekeywords;
    protected System.Web.UI.WebControls.TextBox sitedescription;
    protected System.Web.UI.HtmlControls.HtmlInputFile File1;
    protected System.Web.UI.WebControls.DropDownList skin;
    protected System.Web.UI.WebControls.TextBox sitetongji;
    protected System.Web.UI.WebControls.TextBox beian;
    protected System.Web.UI.WebControls.Button Button1;
    protected System.Web.UI.WebControls.Label message;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Response.Write("对不起，您没有登录");
            // Response.End stops the page here, so the second check never runs with a null user.
            Response.End();
        }
        // A resolved name is not enough on its own; Countadmin must also report a nonzero count
        // for it.
        if (zenrilia.Countadmin(Conn.Adminuser(Request.Cookies["dorvitra"])) == 0)
        {
            Response.Write("对不起，您没有登录");
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            // The skin list is bound only on first load, so a postback keeps the chosen skin.
            list.Listskin(skin, "config");
        }
    }
    /// <summary>
    /// 添加站点
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected void Button1_Click(object sender, EventArgs e)
    {
        string filename = "";
        if (File1.Value == "")
        {
            filename = "";
        }
        else
        {
            // An empty name from post.Upload ends the handler before anything is saved. Otherwise
            // the name from the next call is the stored logo file.
            if (post.Upload(File1, message) == "")
            {
                return;
            }
            filename = post.Upload(File1, message);
            File1.PostedFile.SaveAs(HttpContext.Current.Server.MapPath("../data/" + filename));
        }
        string sitename1 = Clean.Encode(sitename.Text.ToString());
        string sitetitle1 = Clean.Encode(sitetitle.Text.ToString());

        string siteurl1 = Clean.Encode(siteurl.Text.ToString()).Replace("http://", "");

        if (siteurl1 != "http://" && siteurl1.Length > 0 && siteurl1[siteurl1.Length - 1] == '/')
        {
            // Because the last character is a slash, LastIndexOf finds that same position.
            siteurl1 = siteurl1.Remove(siteurl1.LastIndexOf("/"), 1);
        }
        string siteip1 = Clean.Encode(siteip.Text.ToString());
        string sitekeywords1 = Clean.Encode(sitekeywords.Text.ToString());
        string skin1 = Clean.Encode(skin.SelectedValue.ToString());
        string sitedescription1 = Clean.Encode(sitedescription.Text.ToString());


        string taopid1 = Clean.Encode(pid.Text.ToString());
        string appkey1 = Clean.Encode(appkey.Text.ToString());
        string appsecret1 = Clean.Encode(appsecret.Text.ToString());
        string beian1 = Clean.Encode(beian.Text.ToString());
        string sitetongji1 = Clean.Encode(sitetongji.Text.ToString());
        zenrilia.ConnOpen();
        zenrilia.comm = new SqlCommand("insert into ca_sitelist(sitename,sitetitle,siteurl,pid,appkey,appsecret,siteip,skin,sitekeywords,sitedescription,sitetongji,siteLOGO,beian) values(@sitename,@sitetitle,@siteurl,@pid,@appkey,@appsecret,@siteip,@skin,@sitekeywords,@sitedescription,@sitetongji,@siteLOGO,@beian)", zenrilia.conn);
        zenrilia.comm.Parameters.AddWithValue("@sitename", sitename1);
        zenrilia.comm.Parameters.AddWithValue("@sitetitle", sitetitle1);
        zenrilia.comm.Parameters.AddWithValue("@siteurl", siteurl1);
        zenrilia.comm.Parameters.AddWithValue("@pid", taopid1);
        zenrilia.comm.Parameters.AddWithValue("@appkey", appkey1);
        zenrilia.comm.Parameters.AddWithValue("@appsecret", appsecret1);
        zenrilia.comm.Parameters.AddWithValue("@siteip", siteip1);
        zenrilia.comm.Parameters.AddWithValue("@skin", skin1);
        zenrilia.comm.Parameters.AddWithValue("@sitekeywords", sitekeywords1);
        zenrilia.comm.Parameters.AddWithValue("@sitedescription", sitedescription1);
        zenrilia.comm.Parameters.AddWithValue("@sitetongji", sitetongji1);
        // The logo file name, or "" when no file was sent.
        zenrilia.comm.Parameters.AddWithValue("@siteLOGO", filename);
        zenrilia.comm.Parameters.AddWithValue("@beian", beian1);
        zenrilia.comm.ExecuteNonQuery();
        zenrilia.ConnClose();
        Jscript.Alert("添加成功");
        Jscript.Url(Request.Url.AbsoluteUri);
    }
}
