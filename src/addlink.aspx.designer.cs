public partial class admin_addlink
{
    protected global::System.Web.UI.WebControls.DropDownList classid;

    protected global::System.Web.UI.WebControls.TextBox linkcode;

    protected global::System.Web.UI.WebControls.Repeater Repeater1;

    protected global::System.Web.UI.WebControls.Label fenye;
}
