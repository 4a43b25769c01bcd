/*
 * Lists the cookies in a CookieContainer by reading its non-public fields through reflection,
 * writes them to a text file one cookie per line, and rebuilds a CookieContainer from such a file.
 * saveCookieContainer calls GetAllCookies and puts marker strings between each cookie's fields.
 * getCookieContainer splits each line on the same markers, so the two methods must keep the same
 * line format.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// 序列化和反序列化Cookie。
/// </summary>
public class Mycookies
{
    /// <summary>
    /// 取出CookieContainer中的所有Cookie。
    /// </summary>
    /// <param name="cc"></param>
    /// <returns></returns>
    public static List<System.Net.Cookie> GetAllCookies(System.Net.CookieContainer cc)
    {
        List<System.Net.Cookie> lstCookies = new List<System.Net.Cookie>();

        // Reads the container's private m_domainTable Hashtable; on a runtime whose
        // CookieContainer has no such field, InvokeMember throws MissingFieldException.
        Hashtable table = (Hashtable)cc.GetType().InvokeMember("m_domainTable",
                                System.Reflection.BindingFlags.NonPublic |
                                System.Reflection.BindingFlags.GetField |
                                System.Reflection.BindingFlags.Instance,
                                null,
                                cc,
                                new object[] { });

        foreach (object pathList in table.Values)
        {
            // Each domain entry holds a private SortedList m_list whose values are
            // CookieCollections, one per path; every cookie in them is flattened into the result.
            SortedList lstCookieCol = (SortedList)pathList.GetType().InvokeMember("m_list",
                                      System.Reflection.BindingFlags.NonPublic |
                                      System.Reflection.BindingFlags.GetField
                                      | System.Reflection.BindingFlags.Instance,
                                      null,
                                      pathList,
                                      new object[] { });
            foreach (System.Net.CookieCollection colCookies in lstCookieCol.Values)
                foreach (System.Net.Cookie c in colCookies) lstCookies.Add(c);
        }

        return lstCookies;
    }
    /// <summary>
    /// 保存本地文件Cookie文件。
    /// </summary>
    /// <param name="Cookies">Cookie</param>
    /// <param name="cookieFile">保存的路劲。</param>
    /// <remarks>保存本地的Cookie。</remarks>
    public static void saveCookieContainer(System.Net.CookieContainer Cookies,string cookieFile)
    {
         StringBuilder strb = new StringBuilder();
        // A null or empty container returns before the file is touched, so an existing file keeps
        // its old contents.
        if (Cookies==null || Cookies.Count==0)return ;
        if (!File.Exists(cookieFile))
        {
            var file = new FileInfo(cookieFile);
            if (!file.Directory.Exists) file.Directory.Create();
        }
        List<System.Net.Cookie> lstCookies = GetAllCookies(Cookies);
        foreach (System.Net.Cookie cookie in lstCookies)
        {
             // One line per cookie. Name sid, Value 42, a session cookie (Expires is
             // DateTime.MinValue, 0 ticks), Domain d and Path / give
             // sid=42#CookieTime#=0#CookiesDomain#=d#CookiePath#=/.
             strb.AppendFormat("{0}={1}#CookieTime#={2}#CookiesDomain#={3}#CookiePath#={4}\r\n",
                 cookie.Name,cookie.Value,cookie.Expires.Ticks,cookie.Domain,cookie.Path
                 );

        }
        // Overwrites the whole file with the lines built above.
        System.IO.File.WriteAllText(cookieFile, strb.ToString());

    }

    /// <summary>
    /// 读取本地Cookie文件。
    /// </summary>
    /// <param name="cookieFile">Cookie的文件路劲。</param>
    /// <returns>返回一个CookieContainer对象。</returns>
    public static System.Net.CookieContainer getCookieContainer(string cookieFile)
    {
        System.Net.CookieContainer cook = new System.Net.CookieContainer();
        if (!File.Exists(cookieFile)) return cook;
        var strCookies=File.ReadAllLines(cookieFile);
        foreach (var strCookie in strCookies)
        {
            // Splitting that sample line on the markers and on '=', with empty pieces removed,
            // gives sid, 42, 0, d and / in that order, which the indexes below depend on.
            var splCookies = strCookie.Split(new string[] { "#CookieTime#=", "#CookiesDomain#=", "#CookiePath#=", "=" }, StringSplitOptions.RemoveEmptyEntries);
            // Lines that split into fewer than five pieces, such as blank lines, are skipped.
            if (splCookies.Length>=5)
            {
                System.Net.Cookie cookie = new System.Net.Cookie();
                cookie.Name = splCookies[0];
                cookie.Value = splCookies[1];
                cookie.Expires = new DateTime(Convert.ToInt64(splCookies[2]));
                cookie.Domain = splCookies[3];
                cookie.Path = splCookies[4];
                cook.Add(cookie);
            }
        }
        return cook;
    }
}
