/*
 * Reads one appSettings value by key from the web.config at the current request's application
 * path, so it needs a live request.
 */
using System.Web;
using System.Configuration;
using System.Web.Configuration;

/// <summary>
/// 读取web.config中appSettings的配置
/// </summary>
public class ConfigHelper
{
    public static string GetConfigString(string key)
    {
        Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        return config.AppSettings.Settings[key].Value;
    }
}
