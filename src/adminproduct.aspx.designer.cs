public partial class admin_adminproduct
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    protected global::System.Web.UI.WebControls.Label fenye;

    protected global::System.Web.UI.WebControls.TextBox keywords;

    protected global::System.Web.UI.HtmlControls.HtmlInputButton Submit2;
}
