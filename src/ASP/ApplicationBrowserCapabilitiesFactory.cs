/*
 * Browser capabilities factory for the application whose default processing ignores request
 * headers and only assigns SimplePageAdapter as the adapter for Page.
 */
using System.Web.Configuration;


namespace ASP
{
    public class ApplicationBrowserCapabilitiesFactory : BrowserCapabilitiesFactory
    {
        public override void ConfigureCustomCapabilities(System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps)
        {
        }

        /// <summary>
        /// The headers and the ignoreApplicationBrowsers flag play no part, so every call sets the
        /// same result.
        /// </summary>
        protected override void DefaultProcessBrowsers(bool ignoreApplicationBrowsers, System.Collections.Specialized.NameValueCollection headers, System.Web.HttpBrowserCapabilities browserCaps)
        {
            {
                System.Collections.IDictionary capabilities = browserCaps.Capabilities;

                // The adapter is named by type string, and the early return ends processing with
                // only this capability set.
                browserCaps.Adapters["System.Web.UI.Page"] = "System.Web.UI.Adapters.SimplePageAdapter";
                return;
            }
        }

        protected override void PopulateMatchedHeaders(System.Collections.IDictionary dictionary)
        {
            base.PopulateMatchedHeaders(dictionary);
        }
    }
}
