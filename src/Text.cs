/*
 * Returns the whole text of a file whose virtual path is mapped through Server.MapPath, read with
 * Encoding.Default; null is mapped as an empty path.
 */
using System.Text;
using System.IO;
using System.Data.SqlClient;
using System.Web;


public class Text
{
    public Text()
    {

    }

    public string Textpath(string strpath)
    {
        string path = HttpContext.Current.Server.MapPath(strpath ?? "");
        StreamReader sr = new StreamReader(path, Encoding.Default);
        string line = sr.ReadToEnd();
        sr.Close();
        return line;
    }
}
