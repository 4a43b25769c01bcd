/*
 * Edits the one [DomainName] row selected by the Did query-string value. On first load it
 * remembers the referrer for the back button, fills the skin list and copies the row into the
 * form, passing the IP, statistics and ICP fields through Clean.Decode. Saving can replace the
 * logo file under /UploadFiles/ and normalizes the URL field. It then runs one batch that updates
 * the row by Did and sets Durl on every row whose Dname matches the hidden domain value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
public partial class admin_editsite : System.Web.UI.Page
{
	Conn Conn = new Conn();
	List List = new List();
	Upfile Upfile = new Upfile();
    protected void Page_Load(object sender, EventArgs e)
    {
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
			// 直接打开（没有来源页）时返回站点管理
			ViewState["url"]=Request.UrlReferrer == null ? "adminsite.aspx" : Request.UrlReferrer.ToString();
			List.Listskin(skin, "无");
            // A missing Did throws on ToString and a non-numeric one in Convert.ToInt32, both
            // outside the try block.
            int id = Convert.ToInt32(Clean.Encode(Request.QueryString["Did"].ToString()));
            try
            {
                Conn.Xiandatadr("select * from [DomainName] where Did=" + id);
                // Because the reader and connection are closed inside the loop, only the first
                // matching row fills the form; if any step throws, the catch block closes them.
                while (Conn.dr.Read())
                {
                    sitename.Text = Conn.dr["Dname"].ToString();
                    sitetitle.Text = Conn.dr["Dtitle"].ToString();
                    siteurl.Text = Conn.dr["Dname"].ToString();
                    sitelogo.Value = Conn.dr["Dlogo"].ToString();
                    // An empty logo path shows no preview; otherwise a 300-pixel-wide img tag is
                    // built from the stored path.
                    if (Conn.dr["Dlogo"].ToString() == "")
                    {
                        sitelogo1.Text = "";
                    }
                    else
                    {
                        sitelogo1.Text = "<img width='300' src='" + Conn.dr["Dlogo"].ToString() + "'>";

                    }
                    sitekeywords.Text = Conn.dr["Dkeywords"].ToString();
                    sitedescription.Text = Conn.dr["Ddescription"].ToString();
                    appkey.Text = Conn.dr["appkey"].ToString();
					pid.Text = Conn.dr["pid"].ToString();
                    appsecret.Text = Conn.dr["appsecret"].ToString();
                    domain.Value = Conn.dr["Dname"].ToString();
                    siteip.Text = Clean.Decode(Conn.dr["Dip"].ToString());
                    sitetongji.Text = Clean.Decode(Conn.dr["Dtongji"].ToString());
                    skin.SelectedValue = Conn.dr["Dskin"].ToString();
                    beian.Text = Clean.Decode(Conn.dr["Dicp"].ToString());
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
    protected void Button1_Click(object sender, EventArgs e)
    {
        int D_id = Convert.ToInt32(Clean.Encode(Request.QueryString["Did"].ToString()));
 
        string sitelo="";
        // With no file chosen, the hidden sitelogo value keeps the current logo path.
        if (File1.Value == "")
        {
            sitelo = Clean.Encode(sitelogo.Value);
        }
        else
        {
            // Upload is called twice: an empty result from the first call aborts the save, and the
            // second call supplies the file name used to save under /UploadFiles/. The old logo is
            // deleted only after the first check passes.
            if (Upfile.Upload(File1, message) == "")
            {
                return;
            }
			if (sitelogo.Value!="")
			{
				Upfile.Delete("/UploadFiles/", sitelogo.Value);
			}
            sitelo = Upfile.Upload(File1, message);
            File1.PostedFile.SaveAs(HttpContext.Current.Server.MapPath("/UploadFiles/" + sitelo));
        }
        string sitena = Clean.Encode(sitename.Text.ToString());
        string sitetit = Clean.Encode(sitetitle.Text.ToString());
        string siteu = Clean.Encode(siteurl.Text.ToString()).Replace("http://","");
        if (siteu != "" && siteu[siteu.Length - 1] == '/')
        {
            siteu = siteu.Remove(siteu.LastIndexOf("/"), 1);
        }
        string siteIP = Clean.Encode(siteip.Text.ToString());
        string sitekey = Clean.Encode(sitekeywords.Text.ToString());
        string sitedesc = Clean.Encode(sitedescription.Text.ToString());
        string sitepid = Clean.Encode(pid.Text.ToString());
        string sappkey = Clean.Encode(appkey.Text.ToString());
        string sappsecret = Clean.Encode(appsecret.Text.ToString());
        string sbeian = Clean.Encode(beian.Text.ToString());
        string sskin = Clean.Encode(skin.SelectedValue.ToString());
        string stongji = Clean.Encode(sitetongji.Text.ToString());
        string dname = Clean.Encode(domain.Value.ToString());
        // The second statement copies the new Durl to every row whose Dname equals the hidden
        // domain value filled on first load, which is the Dname before this edit.
        Conn.Cmd("update [DomainName] set Dname='" + sitena + "',Dtitle='" + sitetit + "',Durl='" + siteu + "',pid='" + sitepid + "',appkey='" + sappkey + "',appSecret='" + sappsecret + "',Dip='" + siteIP + "',Dskin='" + sskin + "',Dkeywords='" + sitekey + "',Ddescription='" + sitedesc + "',Dtongji='" + stongji + "',Dlogo='" + sitelo + "',Dicp='" + sbeian + "' where Did=" + D_id + ";update [DomainName] set Durl='" + siteu + "' where Dname='" + dname + "'");
        Jscript.Alert("修改成功");
        Jscript.Url(Request.Url.AbsoluteUri);

    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        // Goes back to the referrer captured on first load, or to adminsite.aspx when there was
        // none.
        Response.Redirect(this.ViewState["url"].ToString());
    }
}
