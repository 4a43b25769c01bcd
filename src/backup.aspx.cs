/*
 * Admin page that backs up the site. Submit2_ServerClick first removes earlier web.bak and web.zip
 * files in ../data/. It then reads DatabaseName from the application's appSettings and runs a
 * T-SQL BACKUP DATABASE to bak.bak in that folder. Next it starts an external zip process that
 * packs the whole site directory into web.zip. Submit3_ServerClick sends web.zip to the browser as
 * a download.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.IO;

public partial class admin_backup : System.Web.UI.Page
{
    Conn zenrilia = new Conn();
    protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit2;
    protected System.Web.UI.HtmlControls.HtmlInputSubmit Submit3;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies["dorvitra"]) == null)
        {
            Jscript.Url("/index.aspx");
            Response.End();
        }
    }
    protected void Submit2_ServerClick(object sender, EventArgs e)
    {
        //备份自动备份数据文件
        if (File.Exists(HttpContext.Current.Server.MapPath("../data/web.bak")))
            File.Delete(Server.MapPath("../data/web.bak"));
        if (File.Exists(HttpContext.Current.Server.MapPath("../data/web.zip")))
            File.Delete(Server.MapPath("../data/web.zip"));
        // The database server writes this file, so the path must be reachable from that server's
        // file system.
        string downpath = Server.MapPath("../data/") + "/bak.bak";//bak文件下载全路径
        Configuration rootWebConfig1 = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection appSettings = rootWebConfig1.AppSettings;
        // The database name passes through Clean.Encode before it is bound as a parameter.
        string databasename = Clean.Encode(appSettings.Settings["DatabaseName"].Value).ToString();//读取数据库名称名

        // Any exception during the database backup shows the file-in-use message instead of the
        // success alert.
        try
        {
            //包括原数据库
            zenrilia.ConnOpen();
            string exesql = "backup database @databasename to disk=@bak";
            zenrilia.comm = new SqlCommand(exesql, zenrilia.conn);
            zenrilia.comm.Parameters.Add("@databasename", SqlDbType.VarChar).Value = databasename;   //加载数据库与名称
            zenrilia.comm.Parameters.Add("@bak", SqlDbType.VarChar).Value = downpath;   //保存数据备份
            zenrilia.comm.ExecuteNonQuery();
            zenrilia.ConnClose();
            Jscript.Alert("数据库已经备份到" + "/" + "data" + "/" + "bak.bak," + "压缩后赋值到data文件夹，自动覆盖web.zip压缩包！");
            Jscript.Url(Request.Url.AbsoluteUri);
        }
        catch
        {
            Jscript.Alert("文件不能同时被多个程序使用，请关闭站点运行速度种子程序，然后在尝试备份！");
            Jscript.Url(Request.Url.AbsoluteUri);
        }

        //备份程序文件

        if (File.Exists(HttpContext.Current.Server.MapPath("../data/down.rar")))
            File.Delete(Server.MapPath("../data/down.rar"));
        try
        {
            string file = "zip.exe";
            // Drops the last four characters, so "zip.exe" (7 characters) becomes "zip", the name
            // handed to Process.
            file = file.Substring(0, file.Length - 4);
            //把网站目录（程序文件）递归压缩到 data/web.zip
            string arguments = "-r \"" + Server.MapPath("../data/web.zip") + "\" \"" + Server.MapPath("../") + "\"";
            System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
            startInfo.FileName = file;
            startInfo.Arguments = arguments;
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            startInfo.WorkingDirectory = Server.MapPath("../data/") + "/";//启动程序的目录        

            System.Diagnostics.Process files = new System.Diagnostics.Process();
            files.StartInfo = startInfo;
            // Start returns without waiting, so the success alert can appear before web.zip is
            // complete.
            files.Start();
            Jscript.Alert("备份程序已经成功,压缩包：web.zip");
            Jscript.Url(Request.Url.AbsoluteUri);
        }
        catch
        {
            Jscript.Alert("管理员可以关闭速度种子，rar压缩文件可能被占用");
            Jscript.Url(Request.Url.AbsoluteUri);
        }

    }
    protected void Submit3_ServerClick(object sender, EventArgs e)
    {
        Response.ContentType = "application/octet-stream";
        // The download name is the server's short date string in its current culture, followed by
        // web.zip.
        Response.AddHeader("Content-Disposition", "attachment;filename=" + Convert.ToDateTime(DateTime.Now.ToString()).ToShortDateString() + "web.zip");
        {
            string filename = Server.MapPath("../data/web.zip");
            // TransmitFile streams the file to the client without buffering it in memory.
            Response.TransmitFile(filename);
        }
    }
}
