public partial class admin_top
{
    protected global::System.Web.UI.WebControls.Label username;
}
