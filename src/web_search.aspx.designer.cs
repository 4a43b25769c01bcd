public partial class web_search
{
    protected global::System.Web.UI.WebControls.Label tags;

    protected global::System.Web.UI.WebControls.PlaceHolder Ph1;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
}
