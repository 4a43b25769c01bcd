/*
 * Drives the running site over HTTP and checks the HTML it renders for the home, product,
 * category, tag, search and sitemap pages, plus the redirects it sends to mobile agents. Each test
 * seeds rows under its own host name and deletes that host's old rows first with Clear, because
 * the site picks its data by the Host header and the database may keep rows from earlier runs. The
 * tests share the one site started by the "site" collection fixture, so they are kept apart only
 * by their distinct host names. One test counts open database TCP connections before and after
 * repeated page loads.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

/// <summary>
/// 前台页面：首页、商品页、分类页、标签页、搜索记录、网站地图、同义词替换、手机跳转
/// </summary>
[Collection("site")]
public class PublicPagesTests
{
    /// <summary>
    /// The last test shows this agent gets no Location header, so pages fetched with it are
    /// rendered rather than redirected.
    /// </summary>
    const string Desktop = "Mozilla/5.0 (X11; Linux x86_64) Chrome/120.0";

    static string Page(string host, string path)
    {
        // With no cookies and no form, Send makes a plain GET, and Read disposes the response
        // after reading it.
        return Site.Read(Site.Send(host, path, null, null, Desktop));
    }

    /// <summary>
    /// 清掉 host 在这些表里的旧行（同一个库可能已跑过测试），column 是各表的主机名列
    /// </summary>
    static void Clear(string host, params string[] tableColumns)
    {
        // tableColumns is read in (table, column) pairs. For example, ("Tsites", "webhost")
        // deletes from Tsites where webhost equals host.
        for (int i = 0; i < tableColumns.Length; i += 2)
        {
            // Table and column names go into the SQL text, and only the host value is bound as @h.
            Site.Sql("delete from " + tableColumns[i] + " where " + tableColumns[i + 1] + "=@h", "@h", host);
        }
    }

    [Fact]
    public void HomePageShowsHotKeywordsSiteTitleContentAndSkinHeader()
    {
        const string h = "home.test";
        // Different tables keep the host in different columns: webconm uses webewm and
        // ET_indextags uses site.
        Clear(h, "Tsites", "webhost", "Thotsy", "webhost", "webconm", "webewm", "ET_indextags", "site");
        Site.Sql("insert into Tsites (webhost, titles, skin) values (@h, '首页测试标题', 'default')", "@h", h);
        Site.Sql("insert into Thotsy (webhost, handles, keywords, Popnotes) values (@h, 'hothome', '首页热词', 5)", "@h", h);
        Site.Sql("insert into webconm (webewm, skin) values (@h, 'default')", "@h", h);
        Site.Sql("insert into ET_indextags (site, title, isuse) values (@h, '首页专题', 1)", "@h", h);
        string page = Page(h, "/");
        Assert.Contains("<title>首页测试标题</title>", page);
        // The hot keyword's handles value becomes the link path supper-hothome.html, and its
        // keywords value becomes the link text.
        Assert.Contains("<a href=\"/supper-hothome.html\" target=\"_blank\">首页热词</a>", page);
        // The topic link carries the generated row id, which is not known in advance, so it is
        // matched with \d+.
        Assert.Matches("/json/jingxuan/\\d+/\" target=\"_blank\">首页专题</a>", page);
        // The skin value 'default' is expected under User/skin/ in the header's data-skin
        // attribute.
        Assert.Contains("<div class=\"header\" data-skin=\"User/skin/default\">", page);
    }

    [Fact]
    public void SkinHeaderShowsPhotoElseTouxianAndFooterShowsIcp()
    {
        // Each row holds the host, photo, touxian and expected image. The first host has a photo,
        // so the photo is shown; the second has an empty photo, so /touxian2.jpg is shown.
        string[,] hosts = { { "skinphoto.test", "/photo.jpg", "/touxian1.jpg", "/photo.jpg" }, { "skintouxian.test", "", "/touxian2.jpg", "/touxian2.jpg" } };
        for (int i = 0; i < 2; i++)
        {
            string h = hosts[i, 0];
            Clear(h, "Tsites", "webhost", "webconm", "webewm");
            Site.Sql("insert into Tsites (webhost, titles, skin) values (@h, '皮肤测试', 'default')", "@h", h);
            Site.Sql("insert into webconm (webewm, skin, photo, touxian, icp) values (@h, 'default', @p, @t, @i)", "@h", h, "@p", hosts[i, 1], "@t", hosts[i, 2], "@i", "备案" + h);
            string page = Page(h, "/");
            Assert.Contains("<img src=\"" + hosts[i, 3] + "\" alt=\"\" />", page);
            Assert.Contains("<p>备案" + h + "</p>", page);
            // No template placeholder beginning with {$ may remain unreplaced in either page.
            Assert.DoesNotContain("{$", page);
        }
    }

    /// <summary>
    /// 商品页按 keyid 和主机（sitedomain）找商品，最新商品取站点 SiteID 下的；siteapi 不是主机名
    /// </summary>
    static int Product(string host, string name, string url, double price, int siteid)
    {
        // The host goes in sitedomain, and siteapi gets a fixed non-host value, so the page has to
        // find the product by sitedomain.
        Site.Sql("insert into dorvitra_taoke_Product (siteid, sitedomain, siteapi, ProductName, ProductUrl, ProductPic, ProductPrice) values (@s, @h, 'api.example', @n, @u, 'img.example/p.jpg', @p)",
            "@s", siteid, "@h", host, "@n", name, "@u", url, "@p", price);
        // max(KeyID) for the host is the row just inserted, because Clear left only this test's
        // rows and they are inserted one after another.
        return Convert.ToInt32(Site.Scalar("select max(KeyID) from dorvitra_taoke_Product where sitedomain=@h", "@h", host));
    }

    const string Tmall = "https://detail.tmall.example/item.htm";

    static string ProductPage(string host, string name, string url, double price, out int key, out int other)
    {
        // Clearing the host's products too leaves only these two in its list of latest products.
        Clear(host, "dorvitra_taoke_Site", "SiteUrl", "dorvitra_taoke_Product", "sitedomain");
        // select @@identity in the same batch returns the new site's id, which both products use
        // as siteid.
        int site = Convert.ToInt32(Site.Scalar("insert into dorvitra_taoke_Site (SiteUrl, Skin) values (@h, 'default'); select @@identity", "@h", host));
        key = Product(host, name, url, price, site);
        // The second product is inserted last, so it is the newest product in the host's list.
        other = Product(host, "同站另一件商品", Tmall, 10, site);
        return Page(host, "/index.aspx?keyid=" + key);
    }

    [Fact]
    public void ProductPageShowsTheProductAndTheHostsLatestProducts()
    {
        string page = ProductPage("product.test", "测试商品甲", Tmall, 89.9, out int key, out int other);
        Assert.Contains("<title>测试商品甲</title>", page);
        Assert.Contains("/go.aspx?pid=" + key + "\" target=\"_blank\">测试商品甲</a></div>", page);
        // The price 89.9 is printed after ￥ as stored.
        Assert.Contains("￥89.9</div>", page);
        Assert.Contains("<div class=\"jumbotron productbg\">", page);
        // The other product appears in the latest-products block with its price of 10 shown as
        // ￥10.
        Assert.Contains("/go.aspx?pid=" + other + "\" target=\"_blank\">同站另一件商品</a></h3><h4>￥10</h4>", page);
        // 淘宝商品页的商品：标题链接的文字是商品名
        page = ProductPage("product.test", "淘宝商品乙", "https://item.taobao.com/item.htm?id=9", 5, out _, out _);
        // For this URL, the product name links straight to ProductUrl instead of to /go.aspx.
        Assert.Contains("<div class=\"span9 productname\"><a href=\"https://item.taobao.com/item.htm?id=9\" target=\"_blank\">淘宝商品乙</a></div></div>", page);
        // 没有或不是数字的 keyid：没有商品，页面照常
        using (HttpWebResponse response = Site.Send("product.test", "/index.aspx?keyid=x", null, null, Desktop))
        {
            // Send returns error responses rather than throwing, so a server error for a
            // non-numeric keyid fails this status check.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        }
    }

    [Fact]
    public void ProductNamesGetTheSynonymsOfWebset()
    {
        string page = ProductPage("synonym.test", "包邮正品T恤", Tmall, 20, out _, out _);
        Assert.Contains("<title>包邮正品T恤</title>", page);
        // The title keeps the stored name, but the link text has the replacements applied: 包邮
        // becomes 免运费 and 正品 becomes 品牌正品.
        Assert.Contains("target=\"_blank\">免运费品牌正品T恤</a></div>", page);
    }

    static void ListSite(string host, string kindTitle)
    {
        // ao_tag, ao_tags and ao_item keep the host in tkname, and taoke_kind keeps it in host.
        Clear(host, "ao_site", "siteurl", "ao_tag", "tkname", "ao_tags", "tkname", "ao_item", "tkname", "taoke_kind", "host");
        Site.Sql("insert into ao_site (siteurl, skin) values (@h, 'skin/default')", "@h", host);
        // The kind row's zkprice of 12.5 is expected inside <em> on the category page.
        Site.Sql("insert into taoke_kind (host, fatherid, px, itemid, title, link, img1, zkprice, coupon_amount) values (@h, 7, 1, 'k1', @t, '', 'k1.jpg', 12.5, '3')", "@h", host, "@t", kindTitle);
    }

    [Fact]
    public void CategoryPageShowsItsTitleItemLinksAndKinds()
    {
        const string h = "father.test";
        ListSite(h, "分类下的商品");
        Site.Sql("insert into ao_tag (siteid, tkname, tagname, keywords, description) values (7, @h, '测试分类<新>', '分类词', '分类说明')", "@h", h);
        Site.Sql("insert into ao_item (tkname, type, itmegs, tagname) values (@h, 7, 'fitem', '分类<标签>')", "@h", h);
        string page = Page(h, "/father.aspx?id=7");
        // The angle brackets stored in tagname must come out HTML-encoded in the title.
        Assert.Contains("<title>测试分类&lt;新&gt;</title>", page);
        Assert.Contains("<meta name=\"description\" content=\"分类说明\" />", page);
        // The item's tagname is encoded in the link text as well, and itmegs becomes the tag=
        // query value.
        Assert.Contains("/freelist/?tag=fitem\">分类&lt;标签&gt;</a>", page);
        Assert.Contains("<strong>分类下的商品</strong></a><span><em>12.5</em></span>", page);
    }

    [Fact]
    public void TagPageShowsItsTitleItemLinksAndKinds()
    {
        const string h = "tag.test";
        ListSite(h, "标签下的商品");
        Site.Sql("insert into ao_tags (siteid, tkname, name, tagname, keywords) values (5, @h, '测试标签', 'tagitem', '标签词')", "@h", h);
        // The item's tag and itmegs equal the tagname 'tagitem' stored in ao_tags, and isview is
        // 1.
        Site.Sql("insert into ao_item (tkname, itmegs, tag, name, isview) values (@h, 'tagitem', 'tagitem', '标签<项目>', 1)", "@h", h);
        string page = Page(h, "/tag.aspx?tag=5");
        Assert.Contains("<title>测试标签</title>", page);
        Assert.Contains("/freelist/?tag=tagitem\">标签&lt;项目&gt;</a>", page);
        Assert.Contains("<strong>标签下的商品</strong>", page);
    }

    [Fact]
    public void SearchPageLogsTheKeywordByWhetherItNamesAListedSite()
    {
        const string h = "search.test";
        // Logged searches keep the host in outwebid or in outwebname, so both columns are cleared.
        Clear(h, "tb_taoquan_searchkey", "outwebid", "tb_taoquan_searchkey", "outwebname", "tb_taoquan_webrights", "webname");
        Site.Sql("insert into tb_taoquan_webrights (webname, skinname) values (@h, 'default')", "@h", h);
        // tb_taoquan_web is not keyed by host, so the listed row is removed by its weburl before
        // it is inserted again.
        Site.Sql("delete from tb_taoquan_web where weburl='listed-site.example'");
        Site.Sql("insert into tb_taoquan_web (webname, weburl) values ('收录站', 'listed-site.example')");
        Page(h, "/sousuo.aspx?key=listed-site.example");
        Page(h, "/sousuo.aspx?key=" + WebUtility.UrlEncode("普通搜索词"));
        // A key equal to a listed weburl is logged with the host in outwebid and with outwebname
        // null.
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("select count(*) from tb_taoquan_searchkey where webname='listed-site.example' and outwebid=@h and outwebname is null", "@h", h)));
        // Any other key is logged with the host in outwebname, inwebid '0' and outwebid null.
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("select count(*) from tb_taoquan_searchkey where webname='普通搜索词' and outwebname=@h and inwebid='0' and outwebid is null", "@h", h)));
    }

    [Fact]
    public void SearchPageListsTheHostsMatchingGoodsInTheirLayouts()
    {
        const string h = "goods.test";
        Clear(h, "tb_taoquan_webrights", "webname", "goods", "host");
        // The other host's goods are cleared as well, so g4 is the only row for that host.
        Clear("goods-other.test", "goods", "host");
        Site.Sql("insert into tb_taoquan_webrights (webname, skinname) values (@h, 'default')", "@h", h);
        // g1 and g2 match 搜索裙 and have the same amounts. g3 does not match, and g4 matches but
        // belongs to another host.
        Site.Sql("insert into goods (host, ProductId, Cover, ntitle, Money, CouponAmount, SubsidyAmount, Commission, SupplyCost) values " +
            "(@h, 'g1', 'c/26ymd/g1.jpg', '领券搜索裙', 99, 20, 5, 30, 60), (@h, 'g2', 'c/g2.jpg', '到手搜索裙', 99, 20, 5, 30, 60), " +
            "(@h, 'g3', 'c/g3.jpg', '不相干的鞋', 10, 1, 1, 10, 5), ('goods-other.test', 'g4', 'c/g4.jpg', '别站搜索裙', 10, 1, 1, 10, 5)", "@h", h);
        string page = Page(h, "/sousuo.aspx?key=" + WebUtility.UrlEncode("搜索裙"));
        // g1 and g2 differ only in cover path and title, yet they are expected in different
        // layouts.
        Assert.Contains("GoodsID=g1\" target=\"_blank\" class=\"amount btn-quan\">领<span>6元</span>", page);
        // 74.0 equals Money 99 minus CouponAmount 20 minus SubsidyAmount 5.
        Assert.Contains("GoodsID=g2\" target=\"_blank\">到手搜索裙</a><span class=\"conp btn-quan\">到手价¥<font>74.0</font>", page);
        Assert.DoesNotContain("GoodsID=g3", page);
        Assert.DoesNotContain("GoodsID=g4", page);
        // The backreference \1 requires the same number to appear twice in the keyword link text.
        Assert.Matches("<ul class=\"keywords\"><li><a href=\"/sousuo.aspx\\?key=[^\"]+\" target=\"_blank\">优惠(\\d+)元的通用幼教平台\\1</a></li>", page);
    }

    [Fact]
    public void SitemapHasOneUrlPerRowOfEachSource()
    {
        const string h = "map.test";
        Clear(h, "Tcat", "webhost", "Thotsy", "webhost", "Ttopwl", "webhost");
        Site.Sql("insert into Tcat (webhost, Anewn, listShow) values (@h, 'a', 1), (@h, 'b', 1), (@h, 'c', 0)", "@h", h);
        Site.Sql("insert into Thotsy (webhost, handles, catname) values (@h, 'maphot1', ''), (@h, 'maphot2', '')", "@h", h);
        Site.Sql("insert into Ttopwl (webhost, handles) values (@h, 'maptuan')", "@h", h);
        // loc elements are matched by LocalName, so the sitemap's XML namespace does not matter.
        string[] locs = XDocument.Parse(Page(h, "/sitemap.aspx")).Descendants().Where(e => e.Name.LocalName == "loc").Select(e => e.Value).ToArray();
        Func<string, int> count = prefix => locs.Count(l => l.StartsWith("http://" + h + "/" + prefix));
        // Only the two Tcat rows with listShow 1 give sear- URLs, and the row with listShow 0 is
        // left out.
        Assert.Equal(2, count("sear-"));
        Assert.Equal(2, count("t-maphot"));
        // Each Thotsy handle yields two URLs, one under t- and one under supper-.
        Assert.Equal(2, count("supper-maphot"));
        Assert.Equal(1, count("tuan-maptuan.html"));
    }

    /// <summary>
    /// 页面用完数据库连接都关闭：有数据的分类、标签、搜索页，以及没有 Tsites、webconm 行的主机的首页和商品页
    /// </summary>
    [Fact]
    public void PublicPagesCloseTheirDatabaseConnections()
    {
        const string h = "conn.test";
        ListSite(h, "连接测试商品");
        // ListSite does not touch tb_taoquan_webrights, so the host's old row is removed here.
        Clear(h, "tb_taoquan_webrights", "webname");
        Site.Sql("insert into ao_tag (siteid, tkname, tagname) values (7, @h, '连接分类')", "@h", h);
        Site.Sql("insert into ao_tags (siteid, tkname, name, tagname) values (5, @h, '连接标签', 't')", "@h", h);
        Site.Sql("insert into tb_taoquan_webrights (webname, skinname) values (@h, 'default')", "@h", h);
        // The baseline is taken after seeding, and the test's own SQL connections are already
        // closed by then.
        int before = Site.OpenSqlConnections();
        for (int i = 0; i < 3; i++)
        {
            Page(h, "/father.aspx?id=7");
            Page(h, "/tag.aspx?tag=5");
            Page(h, "/sousuo.aspx?key=x");
            // No Tsites or webconm rows are seeded for noskin.test, so these loads go down the
            // path where the host has no such rows.
            Page("noskin.test", "/");
            Page("noskin.test", "/index.aspx?keyid=1");
        }
        // The count may fall below the baseline, so only growth fails the test.
        Assert.True(Site.OpenSqlConnections() <= before, "open connections grew from " + before + " to " + Site.OpenSqlConnections());
    }

    static string Location(string path, string userAgent)
    {
        // Send does not follow redirects, so a 3xx response keeps its Location header, and the
        // result is null when there is no redirect.
        using (HttpWebResponse response = Site.Send("mobile.test", path, null, null, userAgent))
        {
            return response.Headers["Location"];
        }
    }

    [Fact]
    public void MobileAgentsAreRedirectedAsTheCodeSays()
    {
        const string iphone = "Mozilla/5.0 (iPhone; CPU iPhone OS 17_0 like Mac OS X) Mobile/15E148";
        const string android = "Mozilla/5.0 (Linux; Android 14; Pixel 8) Mobile";
        Assert.Equal("/mb/", Location("/default.aspx", iphone));
        Assert.Equal("/m/", Location("/index.aspx?keyid=1", android));
        // On the category page, an Android agent is sent to an absolute off-site address.
        Assert.Equal("https://tb.taolion.com/free/", Location("/father.aspx?id=1", android));
        Assert.Null(Location("/default.aspx", Desktop));
    }
}
