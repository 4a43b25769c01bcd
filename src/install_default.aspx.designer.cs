public partial class install_default
{
    protected global::System.Web.UI.WebControls.TextBox sqlip;

    protected global::System.Web.UI.WebControls.TextBox sqldata;

    protected global::System.Web.UI.WebControls.TextBox sqlsa;

    protected global::System.Web.UI.WebControls.TextBox sqlpass;

    protected global::System.Web.UI.WebControls.TextBox adminuser;

    protected global::System.Web.UI.WebControls.TextBox adminpass;
}
