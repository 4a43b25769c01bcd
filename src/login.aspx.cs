/*
 * Admin login page. ImageButton1_Click encodes the entered name, MD5-hashes the encoded password
 * with FormsAuthentication, and looks for a dorvitra_admin row matching both values. On a match it
 * sets the dorvitra cookie that other admin pages read through Conn.Adminuser and redirects to
 * /admin/index.aspx; otherwise it alerts and reloads. ImageButton2_Click writes a script that
 * closes the window.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class admin_login : System.Web.UI.Page
{
    protected System.Web.UI.WebControls.TextBox adminuser;
    protected System.Web.UI.WebControls.TextBox adminpass;
    protected System.Web.UI.WebControls.ImageButton ImageButton1;
    protected System.Web.UI.WebControls.ImageButton ImageButton2;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    Conn zenrilia = new Conn();

    protected string _website;
    Clean ClassImages = new Clean();
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void ImageButton1_Click(object sender, ImageClickEventArgs e)
    {
        Text md5 = new Text();

        FormsAuthentication.HashPasswordForStoringInConfigFile(HttpContext.Current.Request.Url.Host, "MD5");


        ClassImages.Role(zenrilia._url);


        // 用户名和密码作参数进语句，不经 Encodesql 删词：添加管理员时存的是 Clean.Encode 后的原样
        string zhanghao = Clean.Encode(adminuser.Text).ToString();

        // The stored hash must come from the same Clean.Encode-then-MD5 steps, or no row will
        // match.
        string mim = FormsAuthentication.HashPasswordForStoringInConfigFile(Clean.Encode(adminpass.Text).ToString(), "MD5");

        zenrilia.ConnOpen();
        zenrilia.comm = new SqlCommand("select * from dorvitra_admin where adminuser=@adminuser and adminpass=@adminpass", zenrilia.conn);
        zenrilia.comm.Parameters.AddWithValue("@adminuser", zhanghao);
        zenrilia.comm.Parameters.AddWithValue("@adminpass", mim);
        zenrilia.dr = zenrilia.comm.ExecuteReader();
        // Any one matching row is enough to log in.
        if (zenrilia.dr.Read() == true)
        {
            // The connection is closed on both branches before the response is set up.
            zenrilia.ConnClose();
            HttpCookie cookie = new HttpCookie("dorvitra");
            // 存签过名的票据而不是用户名本身，各后台页用 Conn.Adminuser 验证并读出用户名
            cookie.Value = FormsAuthentication.Encrypt(new FormsAuthenticationTicket(zhanghao, false, (int)FormsAuthentication.Timeout.TotalMinutes));
            Response.Cookies.Add(cookie);

            Jscript.Url("/admin/index.aspx");
        }
        else
        {
            zenrilia.ConnClose();
            Jscript.Alert("用户密码或是超级密码错误");
            Jscript.Url(Request.Url.AbsoluteUri);
        }
    }
    protected void ImageButton2_Click(object sender, ImageClickEventArgs e)
    {
        Response.Write("<script type='text/javascript'>window.self.close();</script>");//关闭网页
    }
}
