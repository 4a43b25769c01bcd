/*
 * Checks the 404 and 500 pages against keyword lists read from appSettings in the site's
 * web.config, so the expected links follow the config rather than fixed text.
 */
using System;
using System.IO;
using System.Xml;
using Xunit;

[Collection("site")]
public class ErrorPagesTests
{
    static string Setting(string key)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../src/web.config"));
        return doc.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']").Attributes["value"].Value;
    }

    [Fact]
    public void NotFoundPageLinksEveryKeywordToSearchOnTheHost()
    {
        string html = Site.Get("e404.test", "/404.aspx");
        // Keywords are split on the full-width comma '，', after {域名} is filled with site.example,
        // and the list must hold at least two of them.
        string[] keywords = Setting("wangziku_baocuo").Replace("{域名}", "site.example").Split('，');
        Assert.True(keywords.Length > 1);
        foreach (string k in keywords)
        {
            Assert.Contains("<a href='http://e404.test/sousuo.aspx?key=" + k + "'>" + k + "</a>", html);
        }
    }

    [Fact]
    public void ErrorPageSplitsKeywordRuleAndJoinsWithAmpersand()
    {
        string html = Site.Get("e500.test", "/500.aspx");
        string[] keywords = Setting("keywordrule").Split('，');
        Assert.Contains("|", keywords[0]);
        foreach (string k in keywords)
        {
            // Each '|' in a keyword is expected as '&' in the link text, and every link points at
            // the requested host.
            Assert.Contains("<a href=\"http://e500.test\" target=\"_blank\">" + k.Replace("|", "&") + "</a>", html);
        }
    }
}
