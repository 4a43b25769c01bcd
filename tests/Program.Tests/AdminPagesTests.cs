using System;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Xunit;

/// <summary>
/// 后台：登录页，以及不停在隐藏字符串上的后台页面（左侧菜单、标签管理、数据备份）
/// </summary>
[Collection("site")]
public class AdminPagesTests
{
    const string Host = "admintests";

    static string Unique(string prefix)
    {
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    /// <summary>
    /// 写入测试自己的管理员（密码 right888），用 password 从登录页登录
    /// </summary>
    static string Login(CookieContainer cookies, string password, out string user)
    {
        user = Unique("u");
        string hash = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("right888"))).Replace("-", "");
        Site.Sql("insert into dorvitra_admin (adminuser, adminpass) values (@u, @p)", "@u", user, "@p", hash);
        return Site.PostBack(Host, "/admin/login.aspx", cookies, "adminuser", user, "adminpass", password, "ImageButton1.x", "5", "ImageButton1.y", "5");
    }

    static CookieContainer LoggedIn()
    {
        CookieContainer cookies = new CookieContainer();
        Login(cookies, "right888", out _);
        return cookies;
    }

    static Cookie AdminCookie(CookieContainer cookies)
    {
        return cookies.GetCookies(new Uri("http://127.0.0.1:8080/"))["dorvitra"];
    }

    [Fact]
    public void LoginWithTheRightPasswordSetsTheCookieAndSendsToTheDesktop()
    {
        CookieContainer cookies = new CookieContainer();
        string page = Login(cookies, "right888", out string user);
        Assert.Contains("window.location.href='/admin/index.aspx'", page);
        Assert.Equal(user, AdminCookie(cookies)?.Value);
    }

    [Fact]
    public void LoginWithAWrongPasswordShowsTheAlert()
    {
        CookieContainer cookies = new CookieContainer();
        string page = Login(cookies, "wrong888", out _);
        Assert.Contains("alert('用户密码或是超级密码错误')", page);
        Assert.Null(AdminCookie(cookies));
    }

    [Fact]
    public void LeftMenuAsksForLoginOnlyWithoutTheCookie()
    {
        Assert.Contains("对不起，您没有登录", Site.Get(Host, "/admin/left.aspx"));
        string page = Site.Get(Host, "/admin/left.aspx", LoggedIn());
        Assert.DoesNotContain("对不起，您没有登录", page);
        Assert.Contains("/admintags.aspx", page);
    }

    static void AddTags(params string[] names)
    {
        foreach (string name in names)
        {
            Site.Sql("insert into [Tags] (Tagname) values (@n)", "@n", name);
        }
    }

    [Fact]
    public void AdmintagsListsTheTags()
    {
        string p = Unique("tg");
        AddTags(p + "甲", p + "乙");
        string page = Site.Get(Host, "/admintags.aspx?Keyword=" + p, LoggedIn());
        Assert.Contains(p + "甲", page);
        Assert.Contains(p + "乙", page);
    }

    [Fact]
    public void AdmintagsDeletesATag()
    {
        string p = Unique("tg");
        AddTags(p + "甲", p + "乙");
        string page = Site.PostBack(Host, "/admintags.aspx?Keyword=" + p, LoggedIn(), "Repeater1$ctl00$btndel", "删除");
        Assert.Contains("window.location.href=", page);
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("select count(*) from [Tags] where Tagname=@n", "@n", p + "甲")));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("select count(*) from [Tags] where Tagname=@n", "@n", p + "乙")));
    }

    [Fact]
    public void AdmintagsSearchButtonSendsToTheKeyword()
    {
        string p = Unique("tg");
        AddTags(p + "甲");
        string page = Site.PostBack(Host, "/admintags.aspx", LoggedIn(), "keywords", p, "Button1", "搜索");
        Assert.Contains("window.location.href='/admintags.aspx?Keyword=" + p + "'", page);
    }

    [Fact]
    public void BackupWritesTheDatabaseCopyAndAlerts()
    {
        string bak = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src/data/bak.bak"));
        File.Delete(bak);
        string page = Site.PostBack(Host, "/admin/backup.aspx", LoggedIn(), "Submit2", "备份数据库");
        Assert.Contains("alert('数据库已经备份到/data/bak.bak,", page);
        Assert.Contains("alert('管理员可以关闭速度种子", page);
        Assert.True(new FileInfo(bak).Length > 0);
    }
}
