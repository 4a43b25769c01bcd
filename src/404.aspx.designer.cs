public partial class _404
{
    protected global::System.Web.UI.WebControls.Label message;
}
