/*
 * Checks an uploaded image and builds a dated name for it, and deletes a file inside a site
 * folder. Upload reports errors through the given Label and returns an empty string on failure. On
 * success it creates the /upload/year/month folder and returns a virtual path in it, but it does
 * not write the posted bytes.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Drawing;
using System.Data.SqlClient;


public class Upfile
{
    public Upfile()
    {

    }
    public string Upload(HtmlInputFile File1, Label message)
    {
        HttpServerUtility Server = HttpContext.Current.Server;


        if (!Directory.Exists(Server.MapPath("/upload/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString())))
        {
            Directory.CreateDirectory(Server.MapPath("/upload/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString()));
        }
        Random a = new Random();
        // Name stem: the time to the second as 14 digits, followed by a random number from 1 to
        // 199, since Next excludes 200.
        string RZM = DateTime.Now.ToString("yyyyMMddHHmmss") + a.Next(1, 200).ToString();

        string sFileName = File1.PostedFile.FileName;
        string ee = sFileName.Substring(sFileName.LastIndexOf("\\") + 1);
        string fileExtension = ee.Substring(ee.LastIndexOf("."));
        string fileTypes = ".jpeg|.jpg|.png|.gif|.mp4";
        Stream inStream;
        System.Drawing.Image image;
        try
        {
            inStream = File1.PostedFile.InputStream;
            // The stream must decode as an image before the extension is checked, so a .mp4 file
            // is rejected unless it also decodes as an image.
            image = System.Drawing.Image.FromStream(inStream);
            if (image.Width * image.Height < 1)
            {
                message.Text = "不是图片格式";
                image.Dispose();
                return "";
            }
        }
        catch
        {
            message.Text = "不是图片格式";
            return "";
        }

        // A case-sensitive substring test against the list, so .JPG is rejected.
        if (fileTypes.IndexOf(fileExtension.ToString()) < 0)
        {
            message.Text = "错误：因为这种文件类型不被允许上传: " + fileTypes + "类型的文件才可以上传" + ".";
            return "";
        }

        // 512000 bytes is 500 KiB.
        if (File1.PostedFile.ContentLength > 512000)
        {
            message.Text = "错误：文件限制512K";
            return "";
        }
        string str_image = "/upload/" + DateTime.Now.Year.ToString() + "/" + DateTime.Now.Month.ToString() + "/" + RZM.ToString() + fileExtension;
        return str_image;
    }

    /// <summary>
    /// 删除站内文件夹 folder 下的文件 name；name 指到 folder 外面时不删
    /// </summary>
    public static void Delete(string folder, string name)
    {
        string dir = Path.GetFullPath(HttpContext.Current.Server.MapPath(folder));
        // The trailing separator stops a sibling folder whose name begins with the same text from
        // passing the prefix test.
        if (!dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
        {
            dir += Path.DirectorySeparatorChar;
        }
        // Leading slashes are trimmed so Path.Combine does not treat name as rooted, and
        // GetFullPath resolves .. segments before the check.
        string file = Path.GetFullPath(Path.Combine(dir, name.TrimStart('/', '\\')));
        if (file.StartsWith(dir, StringComparison.Ordinal))
        {
            File.Delete(file);
        }
    }

}
