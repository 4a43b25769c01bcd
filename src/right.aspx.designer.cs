public partial class admin_right
{
    protected global::System.Web.UI.WebControls.Label productcount;

    protected global::System.Web.UI.WebControls.Label todayproduct;

    protected global::System.Web.UI.WebControls.Label sitecount;

    protected global::System.Web.UI.WebControls.Label todaysite;

    protected global::System.Web.UI.WebControls.Label keycount;

    protected global::System.Web.UI.WebControls.Label todaykey;

    protected global::System.Web.UI.WebControls.Label searchcount;

    protected global::System.Web.UI.WebControls.Label todaysearch;

    protected global::System.Web.UI.WebControls.Label message;
}
