namespace System.Web.UI.Adapters
{
    /// <summary>
    /// ApplicationBrowserCapabilitiesFactory 给每个 Page 指定的适配器，不改变任何行为
    /// </summary>
    public class SimplePageAdapter : PageAdapter
    {
    }
}
