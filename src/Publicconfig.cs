/*
 * Helpers for scraping and images: they cut text between markers, fetch page bodies over HTTP,
 * collect img src values from HTML, load remote or site images, stream a JPEG thumbnail as the
 * response, and copy a remote image into a site folder. The methods keep no shared state, but
 * those that touch HttpContext.Current only work inside a web request.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web;
/// <summary>
/// Publicconfig 公共操作类
/// </summary>
public class Publicconfig
{  
   /// <summary>
   /// 截取字符串中的旨定内容
   /// </summary>
   /// <param name="str">原字符串</param>
   /// <param name="start">开始字符</param>
   /// <param name="last">结束字符</param>
   /// <param name="n">截取方法</param>
   /// <returns></returns>
   public string GetContent(string str, string start, string last, int n)
   {
       // Markers are found by comparing lowercased copies, but the cut is taken from the original
       // string, so its case is kept. An empty start marker counts as found at index 0. Modes 1 to
       // 6 apply only when both markers occur, and modes 7 to 14 only when the start marker occurs
       // without the end marker. Any other n returns str unchanged.
       if (str.ToLower().IndexOf(start.ToLower()) >= 0)
       {
           if (str.ToLower().IndexOf(last.ToLower()) >= 0)
           {
               switch (n)
               {
                   case 1://截取最前面结尾，带截取字符
                       // Example with str "xx<b>hi</b>yy", start "<b>", last "</b>": mode 1 first
                       // trims to "<b>hi</b>yy", then cuts at index 5 plus 4, giving "<b>hi</b>".
                       // The end marker is searched only in the trimmed text.
                       str = str.Substring(str.ToLower().IndexOf(start.ToLower()), str.Length - str.ToLower().IndexOf(start.ToLower()));
                       str = str.Substring(0, str.ToLower().IndexOf(last.ToLower()) + last.Length);
                       break;
               }

               switch (n)
               {
                   case 2://截取最前面结尾，不带截取字符
                       // Same example in mode 2: Substring(5, 8) gives "hi</b>yy", then it cuts
                       // before the "</b>" at index 2, giving "hi".
                       str = str.Substring(str.ToLower().IndexOf(start.ToLower()) + start.Length, str.Length - str.ToLower().IndexOf(start.ToLower()) - start.Length);
                       str = str.Substring(0, str.ToLower().IndexOf(last.ToLower()));
                       break;
               }
               switch (n)
               {
                   case 3://截取最后面结尾,带截取字符
                       // Modes 3 and 4 start at the last start marker and end at the last end
                       // marker after it.
                       str = str.Substring(str.ToLower().LastIndexOf(start.ToLower()), str.Length - str.ToLower().LastIndexOf(start.ToLower()));
                       str = str.Substring(0, str.ToLower().LastIndexOf(last.ToLower()) + last.Length);
                       break;
               }
               switch (n)
               {
                   case 4://截取最后面结尾,不带截取字符
                       str = str.Substring(str.ToLower().LastIndexOf(start.ToLower()) + start.Length, str.Length - str.ToLower().LastIndexOf(start.ToLower()) - start.Length);
                       str = str.Substring(0, str.ToLower().LastIndexOf(last.ToLower()));
                       break;
               }
               switch (n)
               {
                   case 5://截取最前面开始到最后一个结尾,带截取字符
                       // Modes 5 and 6 span from the first start marker to the last end marker.
                       // For "<b>a</b><b>c</b>", mode 5 returns the whole string and mode 6
                       // returns "a</b><b>c".
                       str = str.Substring(str.ToLower().IndexOf(start.ToLower()), str.Length - str.ToLower().IndexOf(start.ToLower()));
                       str = str.Substring(0, str.ToLower().LastIndexOf(last.ToLower()) + last.Length);
                       break;
               }
               switch (n)
               {
                   case 6://截取最前面开始到最后一个结尾,不带截取字符
                       str = str.Substring(str.ToLower().IndexOf(start.ToLower()) + start.Length, str.Length - str.ToLower().IndexOf(start.ToLower()) - start.Length);
                       str = str.Substring(0, str.ToLower().LastIndexOf(last.ToLower()));
                       break;

               }
           }
           else
           {
               switch (n)
               {
                   case 7://删除开始前面的字符。带最后字符
                       // Modes 7 to 10 keep the text before the start marker: 7 keeps the marker
                       // and 8 drops it, and 9 and 10 do the same at the last occurrence. For
                       // "ab#cd#ef" with "#", mode 7 gives "ab#" and mode 10 gives "ab#cd".
                       str = str.Substring(0, str.ToLower().IndexOf(start.ToLower()) + start.Length);
                       break;
               }
               switch (n)
               {
                   case 8://删除开始前面的字符,不带截取字符
                       str = str.Substring(0, str.ToLower().IndexOf(start.ToLower()));
                       break;
               }
               switch (n)
               {
                   case 9://删除开始前面的最后一个字符
                       str = str.Substring(0, str.ToLower().LastIndexOf(start.ToLower()) + start.Length);
                       break;
               }
               switch (n)
               {
                   case 10://删除开始前面的最后一个字符,不带截取字符
                       str = str.Substring(0, str.ToLower().LastIndexOf(start.ToLower()));
                       break;
               }
               switch (n)
               {
                   case 11://删除最后面的字符,带截取字符
                       // Modes 11 to 14 keep the text from the start marker to the end: 11 keeps
                       // the marker and 12 drops it, and 13 and 14 work from the last occurrence.
                       // For "ab#cd#ef", mode 12 gives "cd#ef" and mode 14 gives "ef".
                       str = str.Substring(str.ToLower().IndexOf(start.ToLower()), str.Length - str.ToLower().IndexOf(start.ToLower()));
                       break;
               }
               switch (n)
               {
                   case 12://删除最后面的字符,不带截取字符
                       str = str.Substring(str.ToLower().IndexOf(start.ToLower()) + start.Length, str.Length - str.ToLower().IndexOf(start.ToLower()) - start.Length);
                       break;
               }
               switch (n)
               {
                   case 13://删除开始前面的字符到最后一个,带截取字符
                       str = str.Substring(str.ToLower().LastIndexOf(start.ToLower()), str.Length - str.ToLower().LastIndexOf(start.ToLower()));
                       break;
               }
               switch (n)
               {
                   case 14://删除开始前面的字符到最后一个,不带截取字符
                       str = str.Substring(str.ToLower().LastIndexOf(start.ToLower()) + start.Length, str.Length - str.ToLower().LastIndexOf(start.ToLower()) - start.Length);
                       break;
               }
           }
       }
       else
       {
           // When the start marker is absent, n is ignored and only two fixed error phrases are
           // stripped from the text.
           str = str.Replace("错误：请确定已经登陆.", "").Replace("错误：指定的股票游戏帐号不存在.", "");
       }
     
            return str;
       }

    /// <summary>
    /// 分析内页
    /// </summary>
    /// <param name="strUrl"></param>
    /// <returns></returns>
    public string getsearch(string strUrl)
    {
        try
        {
            // The whole body is decoded with Encoding.Default, the system code page on .NET
            // Framework. GetResponse throws on HTTP error statuses, so those cases fall into the
            // catch as well.
            WebRequest webrequest = WebRequest.Create(strUrl);

            WebResponse webresponse = webrequest.GetResponse();

            Stream mystream = webresponse.GetResponseStream();

            StreamReader myreader = new StreamReader(mystream, Encoding.Default);

            string str = myreader.ReadToEnd();

            return str;

        }
        catch
        {
            // Every failure returns this fixed placeholder text instead of an exception, so a
            // caller can only spot an error by comparing against it.
            return "暂时没有数据!";
        }
    }
    /// <summary>
    /// 分析内页
    /// </summary>
    /// <param name="strUrl"></param>
    /// <returns></returns>
    public string getlink(string strUrl)
    {
        try
        {
            // Same fetch, decoding and placeholder fallback as getsearch.
            WebRequest webrequest = WebRequest.Create(strUrl);

            WebResponse webresponse = webrequest.GetResponse();

            Stream mystream = webresponse.GetResponseStream();

            StreamReader myreader = new StreamReader(mystream, Encoding.Default);

            string str = myreader.ReadToEnd();

            return str;

        }
        catch
        {
            return "暂时没有数据!";
        }
    }
    /// <summary>
    /// 分析内页
    /// </summary>
    /// <param name="strUrl"></param>
    /// <returns></returns>
    public string getsearchweb(string strUrl)
    {
        try
        {
            // Same fetch, decoding and placeholder fallback as getsearch.
            WebRequest webrequest = WebRequest.Create(strUrl);

            WebResponse webresponse = webrequest.GetResponse();

            Stream mystream = webresponse.GetResponseStream();

            StreamReader myreader = new StreamReader(mystream, Encoding.Default);

            string str = myreader.ReadToEnd();

            return str;

        }
        catch
        {
            return "暂时没有数据!";
        }
    }

    /// <summary>
    /// 提取HTML代码中图片
    /// </summary>
    /// <param name="htmlText"></param>
    /// <returns></returns>
    public string[] GetHtmlImageUrlList(string htmlText)
    {
        // The src value may be wrapped in single quotes, double quotes or none, and \1 requires
        // the same closing quote. An unquoted value stops at whitespace or '>'. For <img class=a
        // src="/p/1.jpg">, this captures /p/1.jpg.
        Regex regImg = new Regex(@"(?is)<img[^>]*?src=(['""]?)(?<src>[^'""\s>]+)\1[^>]*>", RegexOptions.IgnoreCase);
        MatchCollection matches = regImg.Matches(htmlText);
        int i = 0;
        // There is one entry per matching img tag, in document order. Tags without a src attribute
        // produce no entry.
        string[] sUrlList = new string[matches.Count];

        foreach (Match match in matches)
            sUrlList[i++] = match.Groups["src"].Value;
        return sUrlList;
    }
    /// <summary>
    /// 获取图片图象对象
    /// </summary>
    /// <param name="path"> Url或物理路径</param>
    /// <returns>Image对象</returns>
    public Image GetImage(string path)
    {
        if (path.StartsWith("http://") || path.StartsWith("https://"))
        {
            WebRequest myre = WebRequest.Create(path);

            // The request is limited to 10 seconds.
            myre.Timeout = 10000;
    
            HttpWebResponse repon = (HttpWebResponse)myre.GetResponse();
            Stream stram = repon.GetResponseStream();
            // GDI+ needs the source stream to stay open for the image's lifetime, so the response
            // stream is not closed here.
            return Image.FromStream(stram);
        }
        return Image.FromFile(HttpContext.Current.Server.MapPath(path));
    }

    private bool CheckValidOfFileName()
    {
        return false;
      
    }

    /// <summary>
    /// 生成缩略图
    /// </summary>
    /// <param name="intThumbWidth">缩略图宽度</param>
    /// <param name="intThumbHeight">缩略图高度</param>
    /// <param name="sSavePath">图片地址</param>
    /// <param name="mode">生成缩略图的方式</param>
    public void CreateThumbnail(int intThumbWidth, int intThumbHeight, string sSavePath, string mode)
    {        
        // sSavePath is fetched as a URL, and the downloaded image is the thumbnail source.
        WebRequest webrequest = WebRequest.Create(sSavePath);
        WebResponse webresponse = webrequest.GetResponse();
        Stream mystream = webresponse.GetResponseStream();
       
        Image img = Image.FromStream(mystream);
        mystream.Close();
        int intThumbWidth_1 = intThumbWidth;
        int intThumbHeight_1 = intThumbHeight;
        // X, Y, Width and Height form the source rectangle, which is the full image unless cut
        // mode crops it.
        int X = 0; int Y = 0;
        int Width = img.Width;
        int Height = img.Height;
        // mode_a keeps the width and derives the height (800x600 at width 200 gives 200x150).
        // mode_b keeps the height and derives the width. Any other mode stretches the whole image
        // to the exact size. Integer division truncates.
        switch (mode)
        {
            case "mode_a":
                intThumbHeight_1 = img.Height * intThumbWidth / img.Width;
                break;

            case "mode_b":
                intThumbWidth_1 = img.Width * intThumbHeight / img.Height;

                break;
            case "cut":
                // Cut keeps the requested size and takes a centered source region with the target
                // aspect. For 800x600 into 100x100, the ratio 1.33 exceeds 1, so the source is
                // 600x600 with X = 100 and Y = 0.
                if ((double)img.Width / (double)img.Height > (double)intThumbWidth_1 / (double)intThumbHeight_1)
                {
                    Height = img.Height;
                    Width = img.Height * intThumbWidth_1 / intThumbHeight_1;
                    Y = 0;
                    X = (img.Width - Width) / 2;
                }
                else
                {
                    Width = img.Width;
                    Height = img.Width * intThumbHeight / intThumbWidth_1;
                    X = 0;
                    Y = (img.Height - Height) / 2;
                }

                break;

        }

        Image createimg = new Bitmap(intThumbWidth_1, intThumbHeight_1);
        Graphics gs = Graphics.FromImage(createimg);

        gs.InterpolationMode = InterpolationMode.High;
        gs.SmoothingMode = SmoothingMode.HighQuality;
        // The bitmap is filled white first, so transparent source areas come out white in the
        // JPEG.
        gs.Clear(Color.White);

        gs.DrawImage(img, new Rectangle(0, 0, intThumbWidth_1, intThumbHeight_1), new Rectangle(X, Y, Width, Height), GraphicsUnit.Pixel);
        MemoryStream ms = new MemoryStream();
        createimg.Save(ms, ImageFormat.Jpeg);
        // Content already buffered is discarded, so the response carries only the JPEG bytes.
        HttpContext.Current.Response.ClearContent();
        byte[] Content = ms.ToArray();
        // An attachment disposition with no file name makes browsers download the image rather
        // than show it.
        HttpContext.Current.Response.AddHeader("Content-Disposition", "attachment;");
        HttpContext.Current.Response.BinaryWrite(Content);
        gs.Dispose();
        // Response.End stops the request by throwing ThreadAbortException, so no caller code after
        // this method runs.
        HttpContext.Current.Response.End();
        
    }

    /// <summary>
    /// 远程采集图片
    /// </summary>
    /// <param name="savedir"></param>
    /// <param name="imgpath"></param>
    /// <returns></returns>
         
    public string downRemoteImg(string savedir, string imgpath)
    {
        // A null or empty path returns an empty string without any network access.
        if (String.IsNullOrEmpty(imgpath))
        {
            return String.Empty;
        }
        string p_url = String.Empty, extension = String.Empty, p_dir = String.Empty;
        p_url = imgpath.Substring(imgpath.LastIndexOf("/"), imgpath.Length - imgpath.LastIndexOf("/"));
        extension = imgpath.Substring(imgpath.LastIndexOf("."), imgpath.Length - imgpath.LastIndexOf("."));
        // savedir is resolved under the site root, and the folder is created if it is missing.
        p_dir = HttpContext.Current.Server.MapPath("~/" + savedir);

        if (!Directory.Exists(p_dir))
        {
            Directory.CreateDirectory(p_dir);
        }

        try
        {
            WebRequest webRequest = WebRequest.Create(imgpath);
            // The timeout is 3600000 ms, which is one hour.
            webRequest.Timeout = 3600000;
            HttpWebResponse res = (HttpWebResponse)webRequest.GetResponse();
            Stream Stream = res.GetResponseStream();
            Image img = Image.FromStream(Stream);
            // The format comes from the lowercased extension, while the saved name keeps its
            // original case. .dib saves as BMP and .exif saves as JPEG.
            switch (extension.ToLower())
            {
                case ".bmp":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Bmp);
                    break;

                case ".dib":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Bmp);
                    break;

                case ".exif":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;

                case ".gif":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Gif);
                    break;

                case ".ico":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Icon);
                    break;

                case ".jpeg":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;

                case ".jpg":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;

                case ".png":
                    img.Save(p_dir + p_url, System.Drawing.Imaging.ImageFormat.Png);
                    break;

                default:
                    // 不认识的扩展名没有保存，和下载失败一样返回原地址
                    p_url = imgpath;
                    break;
            }
            img.Dispose();
            Stream.Dispose();
            // On success, the return value is just the file name with its leading slash, without
            // savedir, so callers must add the folder themselves.
            return p_url;
        }
        catch
        {
            // Any download, decode or save failure returns the original remote address.
            return imgpath;
        }
    }
}
