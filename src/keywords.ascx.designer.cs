public partial class skin_default_keywords
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    protected global::System.Web.UI.WebControls.Label fenye;
}
