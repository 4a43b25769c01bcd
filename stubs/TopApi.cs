// 淘宝开放平台客户端 Top.Api 的替身（stand-in），没有任何包源提供它。
// 只有 addapi.aspx.cs 调用的成员：DefaultTopClient.Execute 把请求参数和 appKey 通过 HTTP 发给服务地址，
// 服务器返回的原文放在响应的 Body 里。
using System.Collections.Generic;
using System.Net;
using System.Text;
using Top.Api.Request;
using Top.Api.Response;

namespace Top.Api
{
    public interface ITopClient
    {
        TbkItemGetResponse Execute(TbkItemGetRequest request);
    }

    public class DefaultTopClient : ITopClient
    {
        private string serverUrl;
        private string appKey;
        private string appSecret;

        public DefaultTopClient(string serverUrl, string appKey, string appSecret)
        {
            this.serverUrl = serverUrl;
            this.appKey = appKey;
            this.appSecret = appSecret;
        }

        public TbkItemGetResponse Execute(TbkItemGetRequest request)
        {
            // Unlike the Top.Api client, the request carries no timestamp, API version or sign,
            // and appSecret is never used; the reply comes back unparsed in Body, with no check
            // for an error answer from the API.
            IDictionary<string, string> p = request.GetParameters();
            p["method"] = request.GetApiName();
            p["app_key"] = appKey;
            p["format"] = "xml";
            StringBuilder body = new StringBuilder();
            foreach (KeyValuePair<string, string> kv in p)
            {
                if (kv.Value == null) continue;
                if (body.Length > 0) body.Append('&');
                body.Append(WebUtility.UrlEncode(kv.Key)).Append('=').Append(WebUtility.UrlEncode(kv.Value));
            }
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded;charset=utf-8";
                TbkItemGetResponse response = new TbkItemGetResponse();
                response.Body = client.UploadString(serverUrl, body.ToString());
                return response;
            }
        }
    }
}

namespace Top.Api.Request
{
    public class TbkItemGetRequest
    {
        public string Fields { get; set; }
        public string Q { get; set; }
        public string Sort { get; set; }
        public bool? IsTmall { get; set; }
        public long? StartTkRate { get; set; }
        public long? EndTkRate { get; set; }
        public long? PageNo { get; set; }
        public long? PageSize { get; set; }

        public string GetApiName()
        {
            return "taobao.tbk.item.get";
        }

        public IDictionary<string, string> GetParameters()
        {
            Dictionary<string, string> p = new Dictionary<string, string>();
            p["fields"] = Fields;
            p["q"] = Q;
            p["sort"] = Sort;
            p["is_tmall"] = IsTmall == null ? null : IsTmall.ToString().ToLower();
            p["start_tk_rate"] = StartTkRate == null ? null : StartTkRate.ToString();
            p["end_tk_rate"] = EndTkRate == null ? null : EndTkRate.ToString();
            p["page_no"] = PageNo == null ? null : PageNo.ToString();
            p["page_size"] = PageSize == null ? null : PageSize.ToString();
            return p;
        }
    }
}

namespace Top.Api.Response
{
    public class TbkItemGetResponse
    {
        public string Body { get; set; }
    }
}
