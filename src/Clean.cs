/*
 * Provides static string helpers for a web site: HTML entity and tag rewriting for API output,
 * summary truncation, SQL keyword stripping, inserting keyword links into HTML, checking a URL
 * against a path list, and DES encryption of strings as hex. Most methods are independent one-pass
 * transforms. Decode adds a second semicolon after &ldquo; and &rdquo;, and ApiTitle, ApiText and
 * Encode remove it again. ApiTitle reads its synonym rules from an XML file through the current
 * HTTP request on every call. Encodeurl and Decodeurl are a pair and only round-trip when both get
 * the same key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Security.Cryptography;


/// <summary>
/// Every member except the constructor and Role is static, so most callers use the class without an
/// instance.
/// </summary>
public class Clean
{
    /// <summary>
    /// 没有指定Did时链接列表显示的站点
    /// </summary>
    public static int Upnews;

    public Clean()
	{
	}

        #region 自定义过滤器(手机API/非API)
        /// <summary>
        /// API过滤
        /// </summary>
        public static string ApiTitle(string str)
        {
            // The regex strips anything from a "<" to the next ">", so "a<b>c" becomes "ac". A
            // lone "<" with no closing ">" survives and is escaped at the replacements below.
            str = str.Trim();
            str = Regex.Replace(str, "<[^>]+>", "");
            str = str.Replace("&#39;", "&rsquo;");
            // Decode turns &ldquo; into "&ldquo;;", and these two lines fold that doubled
            // semicolon back to a single entity.
            str = str.Replace("&ldquo;;", "&ldquo;");
            str = str.Replace("&rdquo;;", "&rdquo;");
            str = str.Replace("<", "&lt;");
            str = str.Replace(">", "&gt;");

            //实现自定义笑话字符转译
            System.Xml.XmlDocument XmlDoc = new System.Xml.XmlDocument();
            // The config file is loaded from disk on every call through HttpContext.Current, so
            // the method only works while a web request is being served.
            XmlDoc.Load(System.Web.HttpContext.Current.Server.MapPath("/website/xml/webset.xml"));
            System.Xml.XmlNodeList XmlNodelist = XmlDoc.SelectNodes("/Webset");
            // The stored rules are run through Decode first, so entities in the config text become
            // plain characters before they are used as search and replacement strings.
            string con = Decode(XmlNodelist[0].SelectSingleNode("CustomSynonym").InnerText);
            string[] something;
            // Rules are separated by '\n' only, so with CRLF line endings a trailing '\r' stays in
            // each replacement text.
            something = con.Split('\n');
            for (int i = 0; i <= something.Length - 1; i++)
            {
                string[] somethings;
                somethings = something[i].Split('→');
                // Each rule is "from→to". Lines without an arrow or with an empty source are
                // skipped, and only the first two parts count, so "a→b→c" replaces a with b. Rules
                // run in file order, so later rules see the output of earlier ones.
                if (somethings.Length > 1 && somethings[0].Length > 0)
                    str = str.Replace(somethings[0], somethings[1]);
            }
            return (str);
        }

        /// <summary>
        /// Does the same tag stripping and entity folding as the first part of ApiTitle, without
        /// the synonym rules.
        /// </summary>
        public static string ApiText(string str)
        {
            str = str.Trim();
            str = Regex.Replace(str, "<[^>]+>", "");
            str = str.Replace("&#39;", "&rsquo;");
            str = str.Replace("&ldquo;;", "&ldquo;");
            str = str.Replace("&rdquo;;", "&rdquo;");
            str = str.Replace("<", "&lt;");
            str = str.Replace(">", "&gt;");
            return (str);
        }

        /// <summary>
        /// url
        /// </summary>
        public static string ImgText(string str, string productid)
        {
            // First undoes some escapes, as Decode does, then rewrites the picture links.
            str = str.Replace("&rdquo;", "&rdquo;;");
            str = str.Replace("&lt;", "<");
            str = str.Replace("&gt;", ">");
            str = str.Replace("&rsquo;", "&#39;");
            str = str.Replace("&hellip;", "...");

            // The match runs from the site prefix to the next comma or apostrophe, or to the end
            // of the string. All matches are collected once from the string as it is at this
            // point.
            Regex r = new Regex(@"http:\/\/www.picsite.example+[^,']*", RegexOptions.IgnoreCase);
            MatchCollection ms = r.Matches(str);
            for (int i = 0; i < ms.Count; i++)
            {
                // The i-th match becomes productid_i.jpg. With product "P" and two different
                // links, the links become P_0.jpg and P_1.jpg. Replace rewrites every copy of that
                // value, so a repeated link takes the index of its first match.
                string MatchString = str;
                string value = @"" + ms[i].Value;
                str = MatchString.Replace(value, "http://img.picsite.example/http_img/" + productid + "_" + i + ".jpg");

            }

            return str;
        }

        /// <summary>
        /// 火车头编码
        /// </summary>
        public static string Encodebaidu(string str)
        {

            // The angle brackets are escaped and then every &lt; and &gt; is deleted, so tags lose
            // their brackets. For example "<b>x</b>" becomes "&lt;b&gt;x&lt;/b&gt;" and then
            // "bx/b".
            str = str.Replace("&ldquo;;", "&ldquo;");
            str = str.Replace("&rdquo;;", "&rdquo;");
            str = str.Replace("<p>", "");
            str = str.Replace("</p>", "");
            str = str.Replace("<", "&lt;");
            str = str.Replace(">", "&gt;");

            str = str.Replace("&lt;", "");
            str = str.Replace("&gt;", "");
            // &amp;nbsp; must go before &amp;, otherwise it would be left as a stray "nbsp;".
            str = str.Replace("&amp;nbsp;", "");
            str = str.Replace("&#160;", "");
            str = str.Replace("&amp;", "");
            str = str.Replace("&nbsp;", "");
            str = str.Replace("&hellip;", "");
            return str;
        }

        /// <summary>
        /// Does the same as Encodebaidu, but first turns &amp;#39; into &amp;rsquo;, and that
        /// &amp;rsquo; is kept in the result.
        /// </summary>
        public static string Encode(string str)
        {

            str = str.Replace("&#39;", "&rsquo;");
            str = str.Replace("&ldquo;;", "&ldquo;");
            str = str.Replace("&rdquo;;", "&rdquo;");
            str = str.Replace("<p>", "");
            str = str.Replace("</p>", "");
            str = str.Replace("<", "&lt;");
            str = str.Replace(">", "&gt;");

            str = str.Replace("&lt;", "");
            str = str.Replace("&gt;", "");
            str = str.Replace("&amp;nbsp;", "");
            str = str.Replace("&#160;", "");
            str = str.Replace("&amp;", "");
            str = str.Replace("&nbsp;", "");
            str = str.Replace("&hellip;", "");
            return str;
        }

        /// <summary>
        /// sql编码 
        /// </summary>
        public static string Encodesql(string sql)
        {
            // A null or empty string comes back unchanged.
            if (!string.IsNullOrEmpty(sql))
            {
                // Each pass deletes case-insensitive whole words only, because of the \b anchors.
                // A standalone "or" is removed, but "for" and "color" are not, since there is no
                // word boundary before their "or". "Select name" becomes " name".
                var patterns = @"(\b)(exec|execute|insert|delete|update|truncate|char|declare)(\b)";
                var patterns1 = @"(\b)(select|delete|update|union|insert|create|rename|alter|grant|truncate|drop|delete|chr|mid|master|truncate|char|declare|order|exec|declare|or|and)(\b)";

                // Removes "and" or "or" followed by an optional sign and "=", together with the
                // spaces around them.
                var patterns2 = @"(\b)(and|or)(\s)*(\+|-|\b)(=)(\s*)(\+|\b|-)";
                sql = Regex.Replace(sql, patterns, string.Empty, RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, patterns1, string.Empty, RegexOptions.IgnoreCase);
                sql = Regex.Replace(sql, patterns2, string.Empty, RegexOptions.IgnoreCase);

            }
            return sql;
        }

        /// <summary>
        /// Only partly reverses the encoders. &amp;hellip; becomes "...", and the quote entities
        /// gain a second semicolon that ApiTitle and Encode remove again.
        /// </summary>
        public static string Decode(string str)
        {
            str = str.Replace("&rsquo;", "&#39;");
            str = str.Replace("&rdquo;", "&rdquo;;");
            str = str.Replace("&lt;", "<");
            str = str.Replace("&gt;", ">");
            str = str.Replace("&hellip;", "...");
            str = str.Replace("&ldquo;", "&ldquo;;");
            return str;
        }

        /// <summary>
        /// 截取摘要显示
        /// </summary>
        public static string GetContentSummary(string content, int length, bool StripHTML)
        {
            // Picture links are removed before anything else, so they never count toward the
            // length.
            content = Regex.Replace(content, @"http:\/\/www.picsite.example+[^,']*", "", RegexOptions.IgnoreCase);
            // A length of 0 always gives an empty summary.
            if (string.IsNullOrEmpty(content) || length == 0)
            {
                return "";
            }
            if (StripHTML)
            {
                // Plain-text mode removes tags, &nbsp; and "...", then cuts to length characters
                // and adds a space. For example "<p>Hello world</p>" with length 5 gives "Hello ".
                Regex RegObj = new Regex(@"<[^>]+>");
                content = RegObj.Replace(content, "");
                content = content.Replace("&nbsp;", "").Replace("...", "");
                if (content.Length <= length)
                    return content;
                else
                    return content.Substring(0, length) + " ";
            }
            // In markup mode the limit is compared with the raw length, tags included, so short
            // HTML comes back unchanged.
            if (content.Length <= length)
                return content;
            // displaylenth counts visible characters written so far. chinese makes sure the space
            // after the cut is written only once. blockquote and norminal let one closing tag
            // through after the limit.
            int index = 0;
            int tagEnd = 0;
            int displaylenth = 0;
            bool chinese = false;
            bool norminal = false;
            bool blockquote = false;
            StringBuilder sb = new StringBuilder();
            while (index < content.Length)
            {
                string character = content.Substring(index, 1);
                // A "<" counts as a tag only if a ">" follows somewhere. The branch is chosen from
                // the first three characters after it, in lower case.
                if (character == "<" && content.IndexOf(">", index) > -1)
                {
                    string sHTMLLabel = content.Substring(index + 1, Math.Min(3, content.Length - index - 1)).ToLower();
                    // br tags are dropped from the output. img and hr tags become the placeholder
                    // text while the limit has not been reached, and the placeholder does not
                    // count toward the length.
                    if (sHTMLLabel.IndexOf("br") == 0 && sHTMLLabel.IndexOf("img") != 0)
                        tagEnd = content.IndexOf(">", index) + 1;
                    else if (sHTMLLabel.IndexOf("img") == 0 && sHTMLLabel.IndexOf("/img") != 0)
                    {
                        tagEnd = content.IndexOf(">", index) + 1;
                        if (displaylenth < length)
                            sb.Append("[图片]");
                    }
                    else if (sHTMLLabel.IndexOf("hr") == 0)
                    {
                        tagEnd = content.IndexOf(">", index) + 1;
                        if (displaylenth < length)
                            sb.Append("[图片]");
                    }
                    else if (sHTMLLabel.IndexOf("wfk") == 0)
                    {
                        // These tags are kept verbatim, and their length plus one is counted
                        // toward the limit.
                        tagEnd = content.IndexOf(">", index) + 1;
                        if (displaylenth < length)
                        {
                            sb.Append(content.Substring(index, tagEnd - index));
                            displaylenth = displaylenth + (tagEnd - index) + 1;
                        }

                    }
                    else if (sHTMLLabel.IndexOf("blockquote") == 0 || sHTMLLabel.IndexOf("/blockquote") == 0)
                    {
                        tagEnd = content.IndexOf(">", index) + 1;
                        if (displaylenth < length)
                        {
                            sb.Append(content.Substring(index, tagEnd - index));
                        }
                        else if (!blockquote && sHTMLLabel.IndexOf("/blockquote") == 0)
                        {
                            sb.Append(content.Substring(index, tagEnd - index));
                            blockquote = true;
                        }
                    }
                    else if (sHTMLLabel.IndexOf("pre") == 0 || sHTMLLabel.IndexOf("/pre") == 0)
                    {
                        tagEnd = content.IndexOf(">", index) + 1;
                        if (displaylenth < length)
                        {
                            sb.Append(content.Substring(index, tagEnd - index));
                        }
                        else if (!norminal && sHTMLLabel.IndexOf("/pre") == 0)
                        {
                            sb.Append(content.Substring(index, tagEnd - index));
                            norminal = true;
                        }
                    }
                    else if ((sHTMLLabel.IndexOf("table") == 0) || (sHTMLLabel.IndexOf("/table") == 0))
                    {
                        tagEnd = content.IndexOf(">", index) + 1;
                        if (displaylenth < length)
                        {
                            sb.Append(content.Substring(index, tagEnd - index));
                        }
                        else if (!norminal)
                        {
                            sb.Append(content.Substring(index, tagEnd - index));
                        }
                    }
                    else
                    {
                        // Any other tag is copied even after the cut, so closing tags such as </p>
                        // still appear. For example "<p>abcdef</p>" with length 3 gives "<p>abc
                        // </p>".
                        tagEnd = content.IndexOf(">", index) + 1;
                        sb.Append(content.Substring(index, tagEnd - index));
                    }
                    // If no ">" was found, this still moves index forward, so the loop always
                    // makes progress.
                    if (tagEnd <= index)
                        tagEnd = index + 1;
                    index = tagEnd;
                }
                else
                {
                    // After the limit a single space is written once, and the rest of the text is
                    // dropped while tags keep flowing.
                    if (displaylenth < length)
                    {
                        sb.Append(character);
                        displaylenth = displaylenth + 1;
                    }
                    else if (!chinese)
                    {
                        sb.Append(" ");
                        chinese = true;
                    }
                    index = index + 1;
                }
            }
            return sb.ToString();

        }
        
        /// <summary>
        /// Runs the same steps as Decode.
        /// </summary>
        public static string Decodehtml(string str)
        {
            str = str.Replace("&rsquo;", "&#39;");
            str = str.Replace("&rdquo;", "&rdquo;;");
            str = str.Replace("&lt;", "<");
            str = str.Replace("&gt;", ">");
            str = str.Replace("&hellip;", "...");
            str = str.Replace("&ldquo;", "&ldquo;;");
            return str;
        }

        /// <summary>
        /// 读取配置中分析状态
        /// </summary>
        public bool Role(string strthis)
        {
            Publicconfig ctrl = new Publicconfig();
            // Returns true only when the setting is exactly "1". Any other value gives false.
            if (ctrl.getsearch(strthis) == "1")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static string GetCookid(string str)
        {
            
            // The percent-escaped bytes are read as GB2312 text rather than UTF-8.
            Encoding myEncoding = Encoding.GetEncoding("GB2312");
            return System.Web.HttpUtility.UrlDecode(str, myEncoding);
        }

        //DES解密
        public static string Decodeurl(string str, string key)
        {
            DESCryptoServiceProvider tdes = new DESCryptoServiceProvider();//创建加密对象
            // The first 8 ASCII characters of key are used as both the DES key and the IV, so a
            // key shorter than 8 characters makes Substring throw.
            tdes.Key = System.Text.Encoding.ASCII.GetBytes(key.Substring(0, 8));
            tdes.IV = System.Text.Encoding.ASCII.GetBytes(key.Substring(0, 8));
            // The input is read as hex pairs, so "4A" becomes the byte 0x4A. With an odd length
            // the last character is ignored because of the integer division.
            byte[] inputByteArray = new byte[str.Length / 2];
            int x, i;
            for (x = 0; x < str.Length / 2; x++)
            {
                i = (Convert.ToInt32(str.Substring(x * 2, 2), 16));
                inputByteArray[x] = (byte)i;
            }
            //建立stream
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, tdes.CreateDecryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            // FlushFinalBlock handles the last block and its padding. Input that was not made by
            // Encodeurl with the same key throws here.
            cs.FlushFinalBlock();
            ms.Close();
            // ToArray still returns the buffer after Close. The plain bytes are read as UTF-8, to
            // match Encodeurl.
            return Encoding.GetEncoding("UTF-8").GetString(ms.ToArray());
        }

        /// <summary>
        /// 根据产品产生内链
        /// </summary>
        /// <param name="htmlcode">html代码</param>
        /// <param name="keyword">关键字组</param>
        /// <param name="title">标题组</param>
        /// <param name="url">链接组</param>
        /// <param name="target">打开方式</param>
        /// <param name="num">替换个数</param>
        /// <returns>结果</returns>
        public static string GetInnertLink(string htmlcode, string keyword, string title, string url, string target, int num)
        {
            // The search runs on a lowercased copy, and the positions it finds are applied to
            // htmlcode, so the wrapped text keeps its original case. url, title and target are
            // inserted verbatim between "<A " and ">", and title and target have no space between
            // them.
            string str_source = htmlcode;
            string str_Out = str_source.ToLower();
            string c = "";//name3对象中包含的字符串
            int t = 0;//1次查询开始位置
            int i = 0;//替换次数
            int poss_Now;//循环时的当前起始搜索位置
            int last_Start;//搜索<(开始标签位置
            int last_Go;//搜索>(结束标签位置
            // A num of 0 means no practical limit, since there can be no more matches than
            // characters.
            if (num == 0) num = htmlcode.Length;
            while (t <= str_Out.Length && i < num)
            {
                if (str_Out.IndexOf(keyword.ToLower(), t) > -1)
                {
                    poss_Now = str_Out.IndexOf(keyword.ToLower(), t);
                    last_Start = poss_Now;

                    // Walks back from the match to the nearest "<" after t that does not start a
                    // closing tag. Any "</" found on the way is skipped.
                    do
                    {
                        last_Start = last_Start > t ? str_Out.LastIndexOf("<", last_Start - 1, last_Start - t) : -1;
                    } while (last_Start != -1 && str_Out.Substring(last_Start + 1, 1) == "/");

                    last_Go = poss_Now > t ? str_Out.LastIndexOf(">", poss_Now - 1, poss_Now - t) : -1;
                    // If that "<" lies at or before the last ">" in front of the match, the
                    // keyword sits outside tag brackets. When both are -1 they are equal, so this
                    // also counts as outside.
                    if (last_Start <= last_Go) //在标签外找到要替换的字符
                    {
                        last_Start = poss_Now > t ? str_Out.LastIndexOf("<", poss_Now - 1, poss_Now - t) : -1;
                        if (last_Start != -1 && str_Out.Substring(last_Start + 1, 1) != "/")
                        {
                            // The keyword is not wrapped when the nearest tag is an a tag, or when
                            // the three characters starting three past its "<" read img. This
                            // keeps links from being nested.
                            if ((str_Out.Substring(last_Start + 1, 1) == "a" || str_Out.Substring(last_Start + 3, 3) == "img")) //这里的字符串是增长的
                            {
                                t = poss_Now + keyword.Length;
                            }
                            else
                            {
                                c = htmlcode.Substring(poss_Now, keyword.Length);
                                htmlcode = htmlcode.Remove(poss_Now, keyword.Length);
                                // For example "<p>apple pie</p>" with keyword "apple" becomes
                                // "<p><A url titletarget>apple</A> pie</p>".
                                htmlcode = htmlcode.Insert(poss_Now, @"<A " + url + " " + title + target + @">" + c + "</A>");
                                str_Out = htmlcode.ToLower();
                                // t moves past the new </A>, so the inserted link is never scanned
                                // again. i counts the links made so far.
                                t = htmlcode.IndexOf("</A>", poss_Now) + 4;
                                i++;
                            }
                        }
                        else
                        {
                            last_Go = poss_Now > t ? str_Out.LastIndexOf(">", poss_Now - 1, poss_Now - t) : -1;
                            if (last_Go != -1)
                            {
                                // This checks the first tag after t, not the tag next to the
                                // match. A match whose first tag starts with h3 is left unwrapped.
                                if (str_Out.Substring((str_Out.IndexOf('<', t) + 1), 2) == "h3")
                                {
                                    t = poss_Now + keyword.Length;
                                }
                                else
                                {
                                    c = htmlcode.Substring(poss_Now, keyword.Length);
                                    htmlcode = htmlcode.Remove(poss_Now, keyword.Length);
                                    htmlcode = htmlcode.Insert(poss_Now, @"<A " + url + " " + title + target + @">" + c + "</A>");
                                    str_Out = htmlcode.ToLower();
                                    t = htmlcode.IndexOf("</A>", poss_Now) + 4;
                                    i++;
                                }
                            }
                            else //字符串没找到
                            {
                                c = htmlcode.Substring(poss_Now, keyword.Length);
                                htmlcode = htmlcode.Remove(poss_Now, keyword.Length);
                                // When there is no tag at all between t and the match, "
                                // target=_blank " is added to the anchor as well.
                                htmlcode = htmlcode.Insert(poss_Now, @"<A " + url + " target=_blank " + title + target + @">" + c + "</A>");
                                str_Out = htmlcode.ToLower();
                                t = htmlcode.IndexOf("</A>", poss_Now) + 4;
                                i++;
                            }
                        }
                    }
                    else//找的N个关键字在A标签中间需要替换的当前关键字
                    {
                        // The keyword is inside a tag's brackets, so the search skips past it.
                        t = poss_Now + keyword.Length;
                    }
                }
                else
                {
                    // Setting t past the end stops the loop once there are no more matches.
                    t = str_Out.Length + 1;
                }
            }//number循环
            return htmlcode;
        }

        /// <summary>
        /// 能否输出淘口令
        /// </summary>
        public static bool CheckURltmall(string output)
        {
            // The result is false if output contains any of these fragments. Entries ending in "/"
            // only need a word boundary in front, so "/news/1" matches "news/". An empty output
            // matches nothing and gives true.
            string listRoomNumber = @"play.html|vod/|v/|tv/|videoid/|program/|tv/|show/|live/|dv/|video/|my/|cuiju/|my/|jiaoyu/|izt/|tv/|novel/|tv/|newt/|jilupian/|dongman/|alilog/|ch/|v/|wen/|games/|news/|auto/|chanpin/|videoid/|play/|x/|caipiao/|program/|v/|wire/|vplay/|zxf/|tv_schedule|lifestyle|word/|channel|tv|detail|sports|news|dgtv|catalog|program_menu|game|general|rcpbk|gov|book|m|vserv|ku/|html/|vodplay/|asp/|special/|ku/|jiaodian/|cover/|intro/|about|ent/|tech/|wenhua/|comic/|shengtai/|index.html";
            string[] arrList = listRoomNumber.Split('|');
            for (int i = 0; i < arrList.Length; i++)
            {
                // 整词匹配：没有 / 的 m、tv 等不匹配 .com 这样的一部分
                if (Regex.IsMatch(output, @"\b" + Regex.Escape(arrList[i]) + (arrList[i].EndsWith("/") ? "" : @"\b")))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 链接加密
        /// </summary>
        public static string Encodeurl(string str, string key)
        {
            DESCryptoServiceProvider tdes = new DESCryptoServiceProvider();//创建加密对象
            // Uses the same 8-character key and IV scheme as Decodeurl.
            tdes.Key = System.Text.Encoding.ASCII.GetBytes(key.Substring(0, 8));
            tdes.IV = System.Text.Encoding.ASCII.GetBytes(key.Substring(0, 8));
            byte[] inputByteArray = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(str);
            //建立stream
            MemoryStream ms = new MemoryStream();
            CryptoStream cs = new CryptoStream(ms, tdes.CreateEncryptor(), CryptoStreamMode.Write);
            cs.Write(inputByteArray, 0, inputByteArray.Length);
            cs.FlushFinalBlock();
            StringBuilder ret = new StringBuilder();
            foreach (byte b in ms.ToArray())
            {
                // Each ciphertext byte is written as two uppercase hex digits. DES pads to 8-byte
                // blocks, so "abc" (3 bytes) gives 8 bytes, which is 16 hex characters.
                ret.AppendFormat("{0:X2}", b);
            }
            ms.Close();
            return ret.ToString();
        }

        #endregion
}
