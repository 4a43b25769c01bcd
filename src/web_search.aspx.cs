/*
 * Handles a search request on its first load. It takes the "key" query value and logs it in
 * tb_taoquan_searchkey, using one of two column layouts depending on where the keyword was found.
 * It then copies the requesting host's account row from tb_taoquan_webrights into the public
 * properties, builds the keywords text, and loads the skin's Web_Search.ascx into Ph1. The account
 * lookup must run before the control is loaded, because the control path is built from the skin
 * value.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

using System.Data.SqlClient;


public partial class web_search : System.Web.UI.Page
{
    #region -----------配置属性--------
    private string _skin;
    /// <summary>
    /// Holds the skinname column of the host's account row and becomes the folder part of the user
    /// control path; if no row matches, it stays null and the path becomes "skin//Web_Search.ascx".
    /// </summary>
    public string skin
    {
        get { return _skin; }
        set { _skin = value; }
    }
    private string _keywords;
    public string keywords
    {
        get { return _keywords; }
        set { _keywords = value; }
    }
    private string _siteurl;

    public string siteurl
    {
        get { return _siteurl; }
        set { _siteurl = value; }
    }
    private string _website;

    public string website
    {
        get { return _website; }
        set { _website = value; }
    }

    private string _siteid;

    public string siteid
    {
        get { return _siteid; }
        set { _siteid = value; }
    }
    private string _pid;

    public string pid
    {
        get { return _pid; }
        set { _pid = value; }
    }
    private string _appkey;

    public string appkey
    {
        get { return _appkey; }
        set { _appkey = value; }
    }
    #endregion

    Conn conn = new Conn();
    protected string _siteor;
    protected string _outurl;
    protected void Page_Load(object sender, EventArgs e)
    {
        // All the work runs only on the first request, so a postback leaves Ph1 without the skin
        // control.
        if (!this.Page.IsPostBack)
        {
            #region -----------------全网搜索--------------
            //获取页面传值
            string keyword = Server.UrlDecode(Clean.Encode(Request.QueryString["key"] ?? ""));
            //插入搜索db
            conn.ConnOpen();
            DateTime tsnow = System.DateTime.Now;
            string tstimenow = tsnow.ToString();
            SqlCommand cmd11 = new SqlCommand("select count(*) from tb_taoquan_webrights where webname=@webname", conn.conn);
            cmd11.Parameters.AddWithValue("@webname", keyword);
            int userckkey = Convert.ToInt32(cmd11.ExecuteScalar());
            SqlCommand cmd21 = new SqlCommand("select count(*) from tb_taoquan_web where webname=@webname or weburl like '%' + @weburl", conn.conn);
            cmd21.Parameters.AddWithValue("@webname", keyword);
            cmd21.Parameters.AddWithValue("@weburl", keyword);
            int useckkey2 = Convert.ToInt32(cmd21.ExecuteScalar());
            // This branch is taken when the keyword is not a registered account name but names or
            // ends a listed site's URL. Both inserts skip an empty keyword.
            if (userckkey == 0 && useckkey2 != 0)
            {
                if (keyword != "")
                {
                    SqlCommand cmdjl1 = new SqlCommand("insert into tb_taoquan_searchkey(webname,outwebid) values(@webname,@outwebid)", conn.conn);
                    cmdjl1.Parameters.AddWithValue("@webname", keyword);
                    cmdjl1.Parameters.AddWithValue("@outwebid", Request.Url.Host);
                    cmdjl1.ExecuteNonQuery();
                }
            }
            else {
                if (keyword != "")
                {
                    // This layout stores the timestamp as text in the server's culture format and
                    // writes a fixed '0' into inwebid.
                    SqlCommand cmdjl2 = new SqlCommand("insert into tb_taoquan_searchkey(datetimes,outwebname,inwebid,webname) values(@datetimes,@outwebname,'0',@webname)", conn.conn);
                    cmdjl2.Parameters.AddWithValue("@datetimes", tstimenow);
                    cmdjl2.Parameters.AddWithValue("@outwebname", Request.Url.Host);
                    cmdjl2.Parameters.AddWithValue("@webname", keyword);
                    cmdjl2.ExecuteNonQuery();
                }
            }

            //默认页数
            int page = 1;
            if (System.Web.HttpContext.Current.Request.QueryString["page"] != null)
            {
                // A value that fails to convert falls back to page 1, and the page value is used
                // only in the keywords text.
                try
                {
                    //请求页数
                    page = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["page"]);
                }
                catch
                {
                    page = 1;
                }
            }
            //获取会员账户配置
            try
            {
                SqlCommand cmd = new SqlCommand("select * from  tb_taoquan_webrights where webname=@webname", conn.conn);
                cmd.Parameters.AddWithValue("@webname", Request.Url.Host);
                SqlDataReader dr = cmd.ExecuteReader();
                // If several rows share the host name, the last row read sets every property.
                while (dr.Read())
                {
                    siteid = dr["inwebid"].ToString();
                    pid = dr["pid"].ToString();
                    appkey = dr["appkey"].ToString();
                    siteurl = dr["weburl"].ToString();
                    website = dr["webname"].ToString();
                    skin = dr["skinname"].ToString();

                }
                dr.Close();
                dr.Dispose();
            }
            catch
            {
                conn.dr.Close(); conn.ConnClose();
            }
            finally
            {
                // The finally block closes the connection after the last query, so nothing below
                // may use conn.
                conn.ConnClose();
            }

            
            if (Request.QueryString["page"] != null)
            {
                // With key=abc and page=2, this produces "abc-全网搜索2_". A page parameter that
                // cannot be parsed still takes this branch, with page 1.
                keywords = keyword + "-" + "全网搜索" + page + "_";
            }
            else
            {
                keywords = keyword;
            }
            #endregion

            Ph1.Controls.Add(this.TemplateControl.LoadControl("skin/" + skin + "/Web_Search.ascx"));
        }
    }
}
