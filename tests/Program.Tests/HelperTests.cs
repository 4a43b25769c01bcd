/*
 * Unit tests for the site's static helpers that run without the site: text cleaning and URL coding
 * in Clean, marker cutting and image lists in Publicconfig, cookie files in Mycookies and GB
 * escape decoding in Skin. Each fact passes fixed inputs and compares exact outputs, so the
 * expected strings pin down the helpers' present behaviour down to spaces and entity forms.
 */
using System;
using System.IO;
using System.Net;
using Xunit;

public class HelperTests
{
    [Fact]
    public void CleanEncodeStripsTagsAndDecodeRestoresThem()
    {
        Assert.Equal("ab&rsquo;c", Clean.Encode("<p>a</p>b&#39;c&nbsp;"));
        Assert.Equal("ab&#39;c", Clean.Encodebaidu("<p>a</p>b&#39;c&nbsp;"));
        Assert.Equal("<b>&#39;", Clean.Decode("&lt;b&gt;&rsquo;"));
        // Encodesql drops the words select and or but keeps the spaces around them, so "x or y"
        // becomes "x  y" with two spaces.
        Assert.Equal(" 1", Clean.Encodesql("select 1"));
        Assert.Equal("x  y", Clean.Encodesql("x or y"));
    }

    [Fact]
    public void GetContentSummaryCutsTextAndKeepsTags()
    {
        // The length counts text only: the cut adds one space, tags after the cut stay when the
        // third argument is false, and an unclosed '<' counts as text ("a<b c" cut at 3 gives "a<b
        // ").
        Assert.Equal("abc ", Clean.GetContentSummary("<b>abc</b>def", 3, true));
        Assert.Equal("<b>ab </b>", Clean.GetContentSummary("<b>abcdef</b>", 2, false));
        Assert.Equal("", Clean.GetContentSummary("abc", 0, true));
        Assert.Equal("ab <b>", Clean.GetContentSummary("abcdef<b>", 2, false));
        Assert.Equal("a<b ", Clean.GetContentSummary("a<b c", 3, false));
    }

    [Fact]
    public void GetInnertLinkLinksKeywordsOutsideTags()
    {
        string html = Clean.GetInnertLink("买鞋子<a href='x'>鞋子</a>鞋子", "鞋子", "title='鞋'", "href='/s'", "", 0);
        // Only the first link gets target=_blank; a keyword inside an existing <a> element is left
        // alone, and one at the very start of the text is linked too.
        Assert.Equal("买<A href='/s' target=_blank title='鞋'>鞋子</A><a href='x'>鞋子</a><A href='/s' title='鞋'>鞋子</A>", html);
        Assert.Equal("<A href='/s' target=_blank title='鞋'>鞋子</A>在前", Clean.GetInnertLink("鞋子在前", "鞋子", "title='鞋'", "href='/s'", "", 0));
    }

    [Fact]
    public void CheckURltmallRejectsListedPaths()
    {
        Assert.False(Clean.CheckURltmall("http://v.example/play.html"));
        Assert.True(Clean.CheckURltmall("https://s.click.tb.cn/t?e=1"));
        Assert.True(Clean.CheckURltmall("https://shop.example.com/item?id=1"));
    }

    [Fact]
    public void EncodeurlRoundTripsThroughDecodeurl()
    {
        string code = Clean.Encodeurl("https://s.example/?q=鞋子", "12345678key");
        // The code is uppercase hex only, and with the same key it decodes back to the URL,
        // non-ASCII characters included.
        Assert.Matches("^[0-9A-F]+$", code);
        Assert.Equal("https://s.example/?q=鞋子", Clean.Decodeurl(code, "12345678key"));
    }

    [Fact]
    public void GetContentCutsBetweenMarkers()
    {
        Publicconfig pc = new Publicconfig();
        string s = "x<T>a</T>y<T>b</T>z";
        // Mode 1 keeps the markers and matches them regardless of case; mode 2 gives the text of
        // the first pair, 4 that of the last pair, and 6 everything from the first start to the
        // last end.
        Assert.Equal("<t>a</t>".Length, pc.GetContent(s, "<t>", "</t>", 1).Length);
        Assert.Equal("a", pc.GetContent(s, "<T>", "</T>", 2));
        Assert.Equal("b", pc.GetContent(s, "<T>", "</T>", 4));
        Assert.Equal("a</T>y<T>b", pc.GetContent(s, "<T>", "</T>", 6));
        Assert.Equal("无", pc.GetContent("错误：请确定已经登陆.无", "<T>", "</T>", 2));
    }

    [Fact]
    public void GetHtmlImageUrlListFindsEverySrc()
    {
        string[] urls = new Publicconfig().GetHtmlImageUrlList("<p><IMG src=\"/a.jpg\" alt=1><img class=x src='b.png'/><img src=c.gif></p>");
        Assert.Equal(new[] { "/a.jpg", "b.png", "c.gif" }, urls);
    }

    [Fact]
    public void MycookiesSavesAndReadsBack()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "cookie.txt");
        CookieContainer cc = new CookieContainer();
        // A fixed expiry in the future lets Expires be compared exactly and keeps the cookie from
        // being dropped as expired.
        DateTime expires = new DateTime(2030, 1, 2, 3, 4, 5);
        cc.Add(new Cookie("sid", "v1", "/shop", "a.example") { Expires = expires });
        Mycookies.saveCookieContainer(cc, file);
        Cookie back = Mycookies.getCookieContainer(file).GetCookies(new Uri("http://a.example/shop/x"))["sid"];
        Assert.NotNull(back);
        Assert.Equal("v1", back.Value);
        Assert.Equal(expires, back.Expires);
        Assert.Equal("/shop", back.Path);
    }

    [Fact]
    public void GetUTF8StringTurnsGbEscapesIntoText()
    {
        // Percent-escaped GB bytes become characters, while the plain text around them stays as it
        // is.
        Assert.Equal("搜你好x", Skin.GetUTF8String("搜%C4%E3%BA%C3x"));
    }
}
