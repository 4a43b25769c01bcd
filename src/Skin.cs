/*
 * Builds the header and footer HTML for the requesting site from skin templates, filling
 * placeholders with values from the webconm row whose webewm equals the request host. head and
 * foot load the skin's skin.xml, while mhead and mfoot read fixed HTML files under WapUser/skin.
 * head also appends a navigation list from webdhlei, cached for three seconds. Each builder opens
 * its own Conn through ReadSkin and closes it itself, and an exception in the skin step is
 * swallowed so the method returns whatever text it had. GetUTF8String rewrites pairs of
 * percent-escaped bytes as GB18030 text.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Text;
using System.Security.Cryptography;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Formatters.Binary;
using Yunjin;
using System.Xml.Serialization;
using TaoApi;
using System.Data;
using System.Web.Caching;


public class Skin
{
    public Skin()
    {
    }
    /// <summary>
    /// Opens the connection and returns a live reader over skin, photo, touxian and icp; the caller
    /// must close both the reader and the connection.
    /// </summary>
    private static SqlDataReader ReadSkin(Conn conn)
    {
        conn.ConnOpen();
        SqlCommand cmd = new SqlCommand("select skin,photo,touxian,icp from webconm where webewm=@webewm", conn.conn);
        cmd.Parameters.AddWithValue("@webewm", HttpContext.Current.Request.Url.Host);
        return cmd.ExecuteReader();
    }
    public static string head()
    {
        Conn conn = new Conn();
        string mm = "";
        SqlDataReader dr = null;
        try
        {
            dr = ReadSkin(conn);
            while (dr.Read())
            {
                XmlDocument myDoc = new XmlDocument();
                myDoc.Load(HttpContext.Current.Server.MapPath("User/skin/" + dr["skin"].ToString() + "/skin.xml"));
                XmlNodeList LinkList = myDoc.SelectNodes("/skin/skina");//取得指向所有skina元素的节点列表
                // The header text comes from the first skina element and is passed through
                // Clean.Decode before the placeholders are filled.
                mm = Clean.Decode(LinkList[0].SelectSingleNode("header").InnerText);
                mm = mm.Replace("{$动态}", "User/skin/" + dr["skin"].ToString());
                // An empty photo column falls back to touxian for the avatar placeholder.
                if (dr["photo"].ToString() == "")
                { mm = mm.Replace("{$个人头像}", dr["touxian"].ToString() ?? ""); }
                else
                {
                    mm = mm.Replace("{$个人头像}", "" + dr["photo"].ToString() + "");
                }
                dr.Close();
                conn.ConnClose();
            }
            // 主机没有皮肤行时循环一次也不执行
            dr.Close();
            conn.ConnClose();
        }
        catch
        {
            // Errors are swallowed; mm keeps whatever was built before the failure, or stays
            // empty.
            if (dr != null) dr.Close();
            conn.ConnClose();
        }
        // The navigation query opens a new connection even when the cached DataSet is used; the
        // connection is closed after the list is built.
        conn.ConnOpen();
        string dhfs = "";
        DataSet ds = null;
        if (HttpRuntime.Cache["dhfs"] != null)
        {
            // 把返回的DataSet赋值给Dataset
            ds = (DataSet)HttpRuntime.Cache["dhfs"];
        }
        else
        {
            //建立一个SqlCommand对象
            SqlCommand cmd = new SqlCommand("select * from webdhlei where isnull(fuid,0)=0 order by xuhao asc", conn.conn);
            // 建立一个SqlDataAdapter对象来操作数据
            SqlDataAdapter da = new SqlDataAdapter();
            //SqlDataAdapter引用SqlCommand对象
            da.SelectCommand = cmd;
            // 建立一个DataSet来准备填充数据
            ds = new DataSet();
            // 把da的数据填入ds
            da.Fill(ds, "sj");
           
            // Expires three seconds from now, with TimeSpan.Zero as the sliding time, so requests
            // within those three seconds reuse the cached rows.
            HttpRuntime.Cache.Add("dhfs", ds, null, System.DateTime.Now.AddSeconds(3), TimeSpan.Zero, System.Web.Caching.CacheItemPriority.High, null); 
        }
        if (ds.Tables["sj"].Rows.Count != 0)
        {

            for (int i = 0; i < ds.Tables["sj"].Rows.Count; i++)
            {
                dhfs += "<li><a href=\"http://" + HttpContext.Current.Request.Url.Host + "/" + ds.Tables["sj"].Rows[i]["url"].ToString() + "\">" + ds.Tables["sj"].Rows[i]["url"].ToString() + "</a></li>";


            }
        }
        conn.ConnClose();
        mm = mm.Replace("{$动态代码}", dhfs ?? "");
        return mm;
    }


    public static string foot()
    {
        Conn conn = new Conn();
        string mm = "";
        SqlDataReader dr = null;
        try
        {
            dr = ReadSkin(conn);
            while (dr.Read())
            {
                XmlDocument myDoc = new XmlDocument();
                myDoc.Load(HttpContext.Current.Server.MapPath("User/skin/" + dr["skin"].ToString() + "/skin.xml"));
                XmlNodeList LinkList = myDoc.SelectNodes("/skin/skina");//取得指向所有skina元素的节点列表
                // The footer comes from the second skina element, so skin.xml needs at least two
                // of them.
                mm = Clean.Decode(LinkList[1].SelectSingleNode("footer").InnerText);
                // The replacement ends with a single quote: skin blue gives User/skin/blue'.
                mm = mm.Replace("{$清理缓存}", "User/skin/" + dr["skin"].ToString() + "'");
                mm = mm.Replace("{$动态}", "User/skin/" + dr["skin"].ToString());
                mm = mm.Replace("{$个人头像}", dr["touxian"].ToString() ?? "");
                mm = mm.Replace("{$备案中文}", Clean.Decode(dr["icp"].ToString()) ?? "");
                dr.Close();
                conn.ConnClose();
            }
            // 主机没有皮肤行时循环一次也不执行
            dr.Close();
            conn.ConnClose();
        }
        catch
        {
            if (dr != null) dr.Close();
            conn.ConnClose();
        }
        return mm;
    }

    public static string GetUTF8String(string myString)
    {
        // Matches exactly two consecutive %XX escapes; a longer run is taken two escapes at a
        // time.
        Regex reg = new Regex(@"(?<v>(%[0-9a-zA-Z]{2}){2})", RegexOptions.IgnoreCase);
        MatchCollection list = reg.Matches(myString);
        for (int i = 0, size = list.Count; i < size; i++)
        {
            string v = list[i].Groups["v"].Value.ToString();
            // For x%41%42y the match %41%42 is replaced by AB, giving xABy; Replace also rewrites
            // any later copies of the same pair at once.
            myString = myString.Replace(v, GB2312ToUTF8(v));
        }
        return myString;
    }


    public static string GB2312ToUTF8(string myString)
    {
        // Splitting %41%42 on '%' gives an empty first piece, then 41 and 42, which are read as
        // hex bytes; any further pieces are ignored.
        string[] keys = myString.Split('%');
        byte[] bytes = new byte[2];

        bytes[0] = Convert.ToByte(keys[1], 16);
        bytes[1] = Convert.ToByte(keys[2], 16);

        // The two bytes are read as GB18030, re-encoded to UTF-8, then decoded back into a .NET
        // string.
        bytes = Encoding.Convert(Encoding.GetEncoding("GB18030"), Encoding.UTF8, bytes);
        char[] chars = new char[Encoding.UTF8.GetCharCount(bytes, 0, bytes.Length)];
        Encoding.UTF8.GetChars(bytes, 0, bytes.Length, chars, 0);

        return new string(chars);

    }
    public static string mhead()
    {
        Conn conn = new Conn();
        string mm = "";
        SqlDataReader dr = null;
        try
        {
            dr = ReadSkin(conn);
            while (dr.Read())
            {
                // Every skin shares this one mobile header file; the row only supplies the values
                // for its placeholders.
                string path = HttpContext.Current.Server.MapPath("WapUser/skin/head.html");
                // Encoding.Default is the system ANSI code page, so the file must be saved in that
                // encoding.
                StreamReader sr = new StreamReader(path, Encoding.Default);
                mm = sr.ReadToEnd();
                sr.Close();
                mm = mm.Replace("{$动态}", "User/skin/" + dr["skin"].ToString());
                mm = mm.Replace("{$个人头像}", dr["touxian"].ToString() ?? "");
                dr.Close();
                conn.ConnClose();
            }
            // 主机没有皮肤行时循环一次也不执行
            dr.Close();
            conn.ConnClose();
        }
        catch
        {
            if (dr != null) dr.Close();
            conn.ConnClose();
        }
        return mm;
    }

    public static string mfoot()
    {
        Conn conn = new Conn();
        string mm = "";
        SqlDataReader dr = null;
        try
        {
            dr = ReadSkin(conn);
            while (dr.Read())
            {
                string path = HttpContext.Current.Server.MapPath("WapUser/skin/foot.html");
                StreamReader sr = new StreamReader(path, Encoding.Default);
                mm = sr.ReadToEnd();
                sr.Close();
                mm = mm.Replace("{$清理缓存}", "User/skin/" + dr["skin"].ToString() + "'");
                mm = mm.Replace("{$动态}", "User/skin/" + dr["skin"].ToString());
                mm = mm.Replace("{$个人头像}", dr["touxian"].ToString() ?? "");
                mm = mm.Replace("{$备案中文}", Clean.Decode(dr["icp"].ToString()) ?? "");
                dr.Close();
                conn.ConnClose();
            }
            // 主机没有皮肤行时循环一次也不执行
            dr.Close();
            conn.ConnClose();
        }
        catch
        {
            if (dr != null) dr.Close();
            conn.ConnClose();
        }
        return mm;
    }

}
