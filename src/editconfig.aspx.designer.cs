public partial class admin_editconfig
{
    protected global::System.Web.UI.WebControls.TextBox defaultproductcount;

    protected global::System.Web.UI.HtmlControls.HtmlInputText orderor;

    protected global::System.Web.UI.HtmlControls.HtmlInputText baiduor;

    protected global::System.Web.UI.WebControls.TextBox backup;

    protected global::System.Web.UI.WebControls.TextBox listproductcount;

    protected global::System.Web.UI.WebControls.TextBox searchproductcount;

    protected global::System.Web.UI.WebControls.Button Button1;
}
