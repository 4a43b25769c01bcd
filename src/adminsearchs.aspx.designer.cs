public partial class login_adminsearchs
{
    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    protected global::System.Web.UI.WebControls.Label fenye;

    protected global::System.Web.UI.HtmlControls.HtmlInputText keywords;
}
