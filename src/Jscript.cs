/*
 * Writes small inline script blocks straight into the current HTTP response, one showing a browser
 * alert and one redirecting the browser, so both need a live request context.
 */
using System.Web;
using System.Data.SqlClient;
using System.Data.OleDb;
 
 
     
public class   Jscript 
{
    /// <summary>  
    /// 用于弹出警告框  
    /// </summary>  
    /// <param name="message"></param>  
    public static void Alert(string message)  
    {
        string script;
        // JavaScriptStringEncode escapes quotes and backslashes, so the message cannot close the
        // single-quoted literal early.
        script = "<script language=JavaScript>alert('" + HttpUtility.JavaScriptStringEncode(message) + "');</script>";
        HttpContext.Current.Response.Write(script);
    }

    public static void Url(string strurl)
    {
        string script;
        script = "<script language=javascript>window.location.href='" + HttpUtility.JavaScriptStringEncode(strurl) + "';</script>";
        HttpContext.Current.Response.Write(script);
    }

}
