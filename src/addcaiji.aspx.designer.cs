public partial class admin_addcaiji
{
    protected global::System.Web.UI.WebControls.Label usermess;

    protected global::System.Web.UI.WebControls.Button Button1;

    protected global::System.Web.UI.WebControls.Button Button2;

    protected global::System.Web.UI.WebControls.DropDownList sitesid;

    protected global::System.Web.UI.WebControls.DropDownList classid;

    protected global::System.Web.UI.WebControls.TextBox keywords;

    protected global::System.Web.UI.WebControls.TextBox adzoneid;

    protected global::System.Web.UI.WebControls.TextBox siteid;

    protected global::System.Web.UI.WebControls.TextBox p1;

    protected global::System.Web.UI.WebControls.TextBox p2;

    protected global::System.Web.UI.WebControls.Label message;
}
