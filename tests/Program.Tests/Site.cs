using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

/// <summary>
/// 用 start.sh 启动整个网站（SQL Server 替身、fastcgi-mono-server4、nginx），库是测试自己的，所有测试共用一次
/// </summary>
public class SiteFixture : IDisposable
{
    Process process;

    public SiteFixture()
    {
        // 网站已经在运行（比如用 README 的命令启动的）就直接用它：测试的数据都在自己的主机名下
        if (Answers()) return;
        // Five levels up from the test output directory is where start.sh is run from.
        string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        ProcessStartInfo info = new ProcessStartInfo("bash", "start.sh --no-build");
        info.WorkingDirectory = root;
        info.UseShellExecute = false;
        // A GUID in the file name gives each started site a fresh database.
        info.EnvironmentVariables["DB"] = Path.Combine(Path.GetTempPath(), "taoke-test-" + Guid.NewGuid().ToString("N") + ".db");
        process = Process.Start(info);
        // Up to 240 polls 500 ms apart, about two minutes, and the loop stops early if the script
        // exits.
        for (int i = 0; i < 240 && !process.HasExited; i++)
        {
            if (Answers()) return;
            Thread.Sleep(500);
        }
        // The started script is stopped before the failure is thrown.
        Dispose();
        throw new Exception("网站没有启动");
    }

    /// <summary>
    /// 网站是否已能应答：nginx 先起来时，fastcgi-mono-server4 还没监听的那段时间它答 502，这时网站还没起来
    /// </summary>
    static bool Answers()
    {
        try
        {
            using (HttpWebResponse response = Site.Send("localhost", "/404.aspx"))
            {
                // Any status other than 502 counts as up, including the 404 expected for this
                // path.
                return response.StatusCode != HttpStatusCode.BadGateway;
            }
        }
        catch (WebException)
        {
            // Send already turns WebExceptions that carry a response into responses, so only
            // failures without a response, such as a refused connection, reach this catch.
            return false;
        }
    }

    public void Dispose()
    {
        // When an already running site was reused, no process was started and there is nothing to
        // stop.
        if (process == null) return;
        // The script is sent SIGTERM, then given up to 20 seconds to exit.
        Process.Start("kill", "-TERM " + process.Id).WaitForExit();
        process.WaitForExit(20000);
    }
}

/// <summary>
/// xUnit creates SiteFixture once for every class marked [Collection("site")] and runs those
/// classes one at a time.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<SiteFixture>
{
}

/// <summary>
/// 对运行中的网站发 HTTP 请求（Host 头指定站点），用 SqlClient 写测试自己的数据
/// </summary>
public static class Site
{
    /// <summary>
    /// With pooling off, disposing a connection closes its socket, so OpenSqlConnections does not
    /// count idle pooled connections.
    /// </summary>
    public const string ConnectionString = "Data Source=127.0.0.1,1433;Initial Catalog=taoke;User ID=sa;Password=sa;Pooling=false";

    public static int Sql(string sql, params object[] nameValues)
    {
        return Run(sql, nameValues, cmd => cmd.ExecuteNonQuery());
    }

    public static object Scalar(string sql, params object[] nameValues)
    {
        return Run(sql, nameValues, cmd => cmd.ExecuteScalar());
    }

    /// <summary>
    /// nameValues alternates parameter names and values. The result is produced before the
    /// connection is disposed, so Scalar returns a value that has already been read.
    /// </summary>
    static T Run<T>(string sql, object[] nameValues, Func<SqlCommand, T> execute)
    {
        using (SqlConnection conn = new SqlConnection(ConnectionString))
        {
            conn.Open();
            SqlCommand cmd = new SqlCommand(sql, conn);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                cmd.Parameters.AddWithValue((string)nameValues[i], nameValues[i + 1]);
            }
            return execute(cmd);
        }
    }

    public static HttpWebResponse Send(string host, string path, CookieContainer cookies = null, string form = null, string userAgent = null)
    {
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8080" + path);
        request.Host = host;
        request.AllowAutoRedirect = false;
        // Without a container from the caller, each request starts with no cookies.
        request.CookieContainer = cookies ?? new CookieContainer();
        request.Timeout = 120000;
        if (userAgent != null) request.UserAgent = userAgent;
        if (form != null)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] body = Encoding.UTF8.GetBytes(form);
            using (Stream s = request.GetRequestStream()) s.Write(body, 0, body.Length);
        }
        try
        {
            return (HttpWebResponse)request.GetResponse();
        }
        catch (WebException e) when (e.Response != null)
        {
            return (HttpWebResponse)e.Response;
        }
    }

    public static string Read(HttpWebResponse response)
    {
        using (response)
        using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
        {
            return reader.ReadToEnd();
        }
    }

    public static string Get(string host, string path, CookieContainer cookies = null)
    {
        return Read(Send(host, path, cookies));
    }

    /// <summary>
    /// 先打开页面取得它的隐藏字段，再带上这些字段和 fields 回发，返回回发的结果
    /// </summary>
    public static string PostBack(string host, string path, CookieContainer cookies, params string[] fields)
    {
        return Read(Send(host, path, cookies, Form(Get(host, path, cookies), fields)));
    }

    /// <summary>
    /// 回发 page 这个页面的表单：它的隐藏字段加上 fields
    /// </summary>
    public static string Form(string page, params string[] fields)
    {
        StringBuilder form = new StringBuilder();
        // The regex expects the attributes in the order type, name, id, value. Values are
        // HTML-decoded, then percent-escaped, and the form string keeps a trailing '&'.
        foreach (Match m in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
        {
            form.Append(Uri.EscapeDataString(m.Groups[1].Value)).Append('=').Append(Uri.EscapeDataString(WebUtility.HtmlDecode(m.Groups[2].Value))).Append('&');
        }
        for (int i = 0; i < fields.Length; i += 2)
        {
            form.Append(Uri.EscapeDataString(fields[i])).Append('=').Append(Uri.EscapeDataString(fields[i + 1])).Append('&');
        }
        return form.ToString();
    }

    /// <summary>
    /// 这台机器上连到 SQL Server 替身（1433 端口）且还开着的 TCP 连接数：网站没关的连接留在这里
    /// </summary>
    public static int OpenSqlConnections()
    {
        int count = 0;
        foreach (string line in File.ReadAllLines("/proc/net/tcp"))
        {
            string[] f = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // f[2] is the remote address with its port at the end, and f[3] is the state, where 01
            // means established. The header line does not match either test.
            if (f.Length > 3 && f[2].EndsWith(":0599") && f[3] == "01") count++;
        }
        return count;
    }
}
