/*
 * Drives the admin pages of the running site over HTTP through the Site helper. Each logged-in
 * case first inserts its own admin straight into the database, with an MD5 hash of the password,
 * and then signs in through the login page's form. The cookies from that login carry the session,
 * while anonymous visitors and hand-made cookies are used to check that the menu, the tags page
 * and the admin forms refuse them. Names get a random suffix, so tests that share the database in
 * the "site" collection only count their own rows. Other cases check that connections are released
 * after failing queries and that the backup page writes a database copy and a zip under src/data.
 */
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
        // Ten hex digits of a fresh GUID keep the rows of different tests and runs apart in the
        // shared database.
        return prefix + Guid.NewGuid().ToString("N").Substring(0, 10);
    }

    /// <summary>
    /// 写入测试自己的管理员（密码 stored），用 password 从登录页登录
    /// </summary>
    static string Login(CookieContainer cookies, string password, out string user, string stored = "right888")
    {
        user = Unique("u");
        // The admin row holds the uppercase hex MD5 of the stored password's UTF-8 bytes (32
        // characters, dashes removed), so a login with any other typed password is expected to
        // fail.
        string hash = BitConverter.ToString(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(stored))).Replace("-", "");
        Site.Sql("insert into dorvitra_admin (adminuser, adminpass) values (@u, @p)", "@u", user, "@p", hash);
        // ASP.NET WebForms raises an image button's click from the posted name.x and name.y
        // fields, so these two values stand for a click on ImageButton1 at (5, 5).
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
        // Looks up the admin cookie under the site's local address; null means the login page set
        // no such cookie.
        return cookies.GetCookies(new Uri("http://127.0.0.1:8080/"))["dorvitra"];
    }

    [Fact]
    public void LoginWithTheRightPasswordSetsTheCookieAndSendsToTheDesktop()
    {
        CookieContainer cookies = new CookieContainer();
        string page = Login(cookies, "right888", out string user);
        Assert.Contains("window.location.href='/admin/index.aspx'", page);
        Assert.NotNull(AdminCookie(cookies));
        // The cookie must not just hold the user name; the next test shows that a hand-made cookie
        // with only a name is refused.
        Assert.DoesNotContain(user, AdminCookie(cookies).Value);
        Assert.Contains("/admintags.aspx", Site.Get(Host, "/admin/left.aspx", cookies));
        // 密码里有 or 这样的普通词也照原样比较
        cookies = new CookieContainer();
        Assert.Contains("window.location.href='/admin/index.aspx'", Login(cookies, "right or wrong", out _, "right or wrong"));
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
        string anonymous = Site.Get(Host, "/admin/left.aspx");
        Assert.Contains("对不起，您没有登录", anonymous);
        Assert.DoesNotContain("/admintags.aspx", anonymous);
        // 不是登录页签发的 cookie（比如只有用户名）不算登录
        CookieContainer plain = new CookieContainer();
        plain.Add(new Cookie("dorvitra", "admin", "/", "127.0.0.1"));
        Assert.Contains("对不起，您没有登录", Site.Get(Host, "/admin/left.aspx", plain));
        string page = Site.Get(Host, "/admin/left.aspx", LoggedIn());
        Assert.DoesNotContain("对不起，您没有登录", page);
        Assert.Contains("/admintags.aspx", page);
    }

    static void AddTags(params string[] names)
    {
        foreach (string name in names)
        {
            // Tags are written straight to the table, bypassing the admin pages, so the listing
            // and delete checks start from known names.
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
        // 关键词里的引号只是文字
        AddTags(p + "'丙");
        // The apostrophe goes out URL-encoded in the query, and the stored name is expected back
        // HTML-encoded as &#39;.
        Assert.Contains(p + "&#39;丙", Site.Get(Host, "/admintags.aspx?Keyword=" + Uri.EscapeDataString(p + "'丙"), LoggedIn()));
    }

    [Fact]
    public void AdmintagsDeletesATag()
    {
        string p = Unique("tg");
        AddTags(p + "甲", p + "乙");
        // 页面打开后退出了登录（cookie 没了），再点删除不删
        string form = Site.Form(Site.Get(Host, "/admintags.aspx?Keyword=" + p, LoggedIn()), "Repeater1$ctl00$btndel", "删除");
        Site.Read(Site.Send(Host, "/admintags.aspx?Keyword=" + p, null, form));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("select count(*) from [Tags] where Tagname=@n", "@n", p + "甲")));
        string page = Site.PostBack(Host, "/admintags.aspx?Keyword=" + p, LoggedIn(), "Repeater1$ctl00$btndel", "删除");
        // A delete that goes through answers with a script redirect rather than a rendered list.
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

    /// <summary>
    /// 查询出错的后台页面也关闭连接：这里 addsite 的管理员查询、addclass 的站点列表查询都出错
    /// </summary>
    [Fact]
    public void AdminPagesCloseTheirConnectionsWhenAQueryFails()
    {
        CookieContainer cookies = LoggedIn();
        // The count taken before the requests is the ceiling: three rounds of the two failing
        // pages must not leave more connections open.
        int before = Site.OpenSqlConnections();
        for (int i = 0; i < 3; i++)
        {
            Site.Get(Host, "/admin/addsite.aspx", cookies);
            Site.Get(Host, "/admin/addclass.aspx", cookies);
        }
        Assert.True(Site.OpenSqlConnections() <= before, "open connections grew from " + before + " to " + Site.OpenSqlConnections());
    }

    static string SiteFile(string path)
    {
        // The site's files lie in src/, five folders up from the test binaries, and the tests read
        // and write data/ and web.config there directly.
        return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src/" + path));
    }

    [Fact]
    public void BackupWritesTheDatabaseCopyAndZipsTheProgramFiles()
    {
        string bak = SiteFile("data/bak.bak"), zip = SiteFile("data/web.zip");
        // Removing the old backup first makes the size check below prove that this run wrote it.
        File.Delete(bak);
        string page = Site.PostBack(Host, "/admin/backup.aspx", LoggedIn(), "Submit2", "备份数据库");
        Assert.Contains("alert('数据库已经备份到/data/bak.bak,", page);
        Assert.Contains("alert('备份程序已经成功,压缩包：web.zip')", page);
        Assert.True(new FileInfo(bak).Length > 0);
        // zip 在后台运行：等它把网站目录写完
        for (int i = 0; i < 120 && !(File.Exists(zip) && new FileInfo(zip).Length > 100000); i++) System.Threading.Thread.Sleep(500);
        Assert.True(new FileInfo(zip).Length > 100000);
    }

    /// <summary>
    /// 没有登录的访客回发后台表单：什么都不写。每项是页面、回发的字段和检查结果的 SQL（应为 0）
    /// </summary>
    [Fact]
    public void AdminFormsChangeNothingForVisitorsWhoAreNotLoggedIn()
    {
        string name = Unique("anon");
        // One batch inserts a domain row with Dtitle 'old' and reads its id back through
        // @@identity, so the editsite case posts against a real Did.
        int did = Convert.ToInt32(Site.Scalar("insert into [DomainName] (Dname, Dtitle) values (@n, 'old'); select @@identity", "@n", name));
        string[][] cases =
        {
            new[] { "/admin/addclass.aspx", "select count(*) from [ca_class] where classname=@n", "classname", name, "Submit1", "添加" },
            new[] { "/admin/addsite.aspx", "select count(*) from [ca_sitelist] where sitename=@n", "sitename", name, "Button1", "添加" },
            new[] { "/admin_addlink.aspx", "select count(*) from [TaokeSearch] where title=@n", "linkcode", name + "|k", "Button1", "添加" },
            new[] { "/admin/editsite.aspx?Did=" + did, "select count(*) from [DomainName] where Dname=@n and Dtitle<>'old'", "sitename", name, "sitetitle", "new", "Button1", "修改" },
        };
        foreach (string[] c in cases)
        {
            // Each case is the page, the check query, then name/value pairs; copying from index 2
            // passes only the pairs, and the null cookies make the post anonymous.
            string[] fields = new string[c.Length - 2];
            Array.Copy(c, 2, fields, 0, fields.Length);
            Site.PostBack(Host, c[0], null, fields);
            // The page path is the failure message, so it shows which form wrote a row.
            Assert.True(0 == Convert.ToInt32(Site.Scalar(c[1], "@n", name)), c[0]);
        }
        string bak = SiteFile("data/bak.bak");
        File.Delete(bak);
        Site.PostBack(Host, "/admin/backup.aspx", null, "Submit2", "备份数据库");
        Assert.False(File.Exists(bak));
        // 网站设置和已经装好的安装页写的是 web.config
        string config = SiteFile("web.config"), before = File.ReadAllText(config);
        try
        {
            Site.PostBack(Host, "/admin/editconfig.aspx", null, "defaultproductcount", "99", "Button1", "保存设置");
            Site.PostBack(Host, "/install/default.aspx", null, "sqlip", "127.0.0.1", "sqldata", "x", "adminuser", name, "adminpass", "p", "Button1", "安装");
            Assert.Equal(before, File.ReadAllText(config));
        }
        finally
        {
            // Puts the original web.config back if either post changed it, so a failing run does
            // not leave altered settings for the other tests.
            if (File.ReadAllText(config) != before) File.WriteAllText(config, before);
        }
    }
}
