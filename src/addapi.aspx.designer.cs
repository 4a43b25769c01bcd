public partial class admin_addapi
{
    protected global::System.Web.UI.WebControls.DropDownList siteurl;

    protected global::System.Web.UI.WebControls.DropDownList classfather1;

    protected global::System.Web.UI.WebControls.DropDownList classid1;

    protected global::System.Web.UI.WebControls.TextBox tagname;

    protected global::System.Web.UI.HtmlControls.HtmlInputText keywords;

    protected global::System.Web.UI.HtmlControls.HtmlInputText appkey;

    protected global::System.Web.UI.HtmlControls.HtmlInputText appsecret;

    protected global::System.Web.UI.WebControls.DropDownList sort;

    protected global::System.Web.UI.WebControls.DropDownList is_tmall;

    protected global::System.Web.UI.WebControls.TextBox start_tk_rate;

    protected global::System.Web.UI.WebControls.TextBox end_tk_rate;

    protected global::System.Web.UI.WebControls.TextBox p1;

    protected global::System.Web.UI.WebControls.TextBox p2;
}
