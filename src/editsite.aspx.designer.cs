public partial class admin_editsite
{
    protected global::System.Web.UI.WebControls.TextBox sitename;

    protected global::System.Web.UI.WebControls.TextBox sitetitle;

    protected global::System.Web.UI.WebControls.TextBox siteurl;

    protected global::System.Web.UI.HtmlControls.HtmlInputHidden sitelogo;

    protected global::System.Web.UI.WebControls.Label sitelogo1;

    protected global::System.Web.UI.HtmlControls.HtmlInputFile File1;

    protected global::System.Web.UI.WebControls.TextBox sitekeywords;

    protected global::System.Web.UI.WebControls.TextBox sitedescription;

    protected global::System.Web.UI.WebControls.TextBox appkey;

    protected global::System.Web.UI.WebControls.TextBox pid;

    protected global::System.Web.UI.WebControls.TextBox appsecret;

    protected global::System.Web.UI.HtmlControls.HtmlInputHidden domain;

    protected global::System.Web.UI.WebControls.TextBox siteip;

    protected global::System.Web.UI.WebControls.TextBox sitetongji;

    protected global::System.Web.UI.WebControls.DropDownList skin;

    protected global::System.Web.UI.WebControls.TextBox beian;

    protected global::System.Web.UI.WebControls.Label message;
}
