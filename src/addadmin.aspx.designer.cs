public partial class admin_addadmin
{
    protected global::System.Web.UI.WebControls.ListBox ListBox1;

    protected global::System.Web.UI.HtmlControls.HtmlInputText adminuser;

    protected global::System.Web.UI.HtmlControls.HtmlInputPassword adminpass;
}
