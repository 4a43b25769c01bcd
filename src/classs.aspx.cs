/*
 * Builds a category page for the site whose row matches the request host. On first load it reads a
 * required type id, may redirect based on the user agent, then runs three queries in order over
 * one shared connection. The first fills the site settings, including skin. The second fills the
 * category name, keywords and description. The third appends links to the tags label. After the
 * connection closes, skin picks the two user controls added to Ph1 and Ph2, so they load even if a
 * query failed, with skin left null.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Caching;
using System.Web.SessionState;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

/// <summary>
/// The public string properties start null and are set only by the query loops in Page_Load.
/// </summary>
public class web_classs : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
public string skin{ get { return _skin; }
    set { _skin = value; }}        
    
    private string _skin;
    public string classname{ get { return _classname; }
    set { _classname = value; }}        
    
private string _classname;
    public string classkeywords{ get { return _classkeywords; }
    set { _classkeywords = value; }}        
    
private string _classkeywords;
    public string classdescription{ get { return _classdescription; }
    set { _classdescription = value; }}        
    
private string _classdescription;
    public string siteurl{ get { return _siteurl; }
    set { _siteurl = value; }}        
    
public string website{ get { return _website; }
    set { _website = value; }}        
    
public string siteid{ get { return _siteid; }
    set { _siteid = value; }}        
    
public string pid{ get { return _pid; }
    set { _pid = value; }}        
    
public string appkey{ get { return _appkey; }
    set { _appkey = value; }}        
    protected System.Web.UI.WebControls.Label tags;
    protected System.Web.UI.WebControls.PlaceHolder Ph1;
    protected System.Web.UI.WebControls.PlaceHolder Ph2;
    
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    
        
    
    
    protected void Page_Load(object sender, System.EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            // The parameter is required: when it is absent, ToString on null throws, and this line
            // sits outside the try block below, so the page fails before any query runs.
            int typeid = System.Convert.ToInt32(Clean.Encode(Request.QueryString[StringTable.Get(1278)].ToString()));

            string userAgent = Request.ServerVariables[StringTable.Get(23902)];
            string refererSite = Request.Headers[StringTable.Get(23936)];
            System.Text.RegularExpressions.Regex userAgentReg = new System.Text.RegularExpressions.Regex(StringTable.Get(23960), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            System.Text.RegularExpressions.Regex userAgentPrefixReg = new System.Text.RegularExpressions.Regex(StringTable.Get(24516), System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Multiline);
            // The prefix pattern sees only the first four characters, and the length check keeps
            // Substring from throwing; a three-character agent is tested against the full pattern
            // alone.
            if (!string.IsNullOrEmpty(userAgent) && (userAgentReg.IsMatch(userAgent) || (userAgent.Length >= 4 && userAgentPrefixReg.IsMatch(userAgent.Substring(0, 4)))))
            {
                // Response.Redirect with one argument ends the response, so none of the database
                // work below runs for a matching agent.
                Response.Redirect(StringTable.Get(27738)); 
            }



            conn.ConnOpen();
            // Stays 1 when the page parameter is missing or not an integer, for example "abc"
            // gives 1 and "3" gives 3; zero or negative values are kept as parsed.
            int nowpageno = 1;
            if (System.Web.HttpContext.Current.Request.QueryString[StringTable.Get(17710)] != null)
            {
                try
                {                    
                    nowpageno = System.Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString[StringTable.Get(17710)]);
                }
                catch
                {
                    nowpageno = 1;
                }
            }
            try
            {
                System.Data.SqlClient.SqlCommand cmdsite = new System.Data.SqlClient.SqlCommand(StringTable.Get(4362) + Request.Url.Host + StringTable.Get(1736), conn.conn);
                System.Data.SqlClient.SqlDataReader dr1 = cmdsite.ExecuteReader();
                // With several matching rows the last one wins; with none, every site field stays
                // null.
                while (dr1.Read())
                {
                    siteid = dr1[StringTable.Get(13850)].ToString();
                    pid = dr1[StringTable.Get(14094)].ToString();
                    appkey = dr1[StringTable.Get(4436)].ToString();
                    siteurl = dr1[StringTable.Get(270)].ToString();
                    website = dr1[StringTable.Get(7170)].ToString();
                    skin = dr1[StringTable.Get(14144)].ToString(); 
                }
                dr1.Close();
                dr1.Dispose();
                 
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand(StringTable.Get(36284) + typeid + StringTable.Get(11656) + Request.Url.Host + StringTable.Get(1736), conn.conn);
                System.Data.SqlClient.SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // The page number is appended only when the parameter is present, so a value
                    // of "abc" still yields a title carrying page 1.
                    if (Request.QueryString[StringTable.Get(17710)] != null)
                    { classname = dr[StringTable.Get(2826)].ToString() + StringTable.Get(34718)+ nowpageno + StringTable.Get(34726); }
                    else
                    { classname = dr[StringTable.Get(2826)].ToString(); }
                    // Keywords and description come from the same row as the name, so they share
                    // the last-row-wins rule.
                    classkeywords =  dr[StringTable.Get(2848)].ToString();
                    classdescription = dr[StringTable.Get(2878)].ToString();
                }
                dr.Close();
                dr.Dispose();

                System.Data.SqlClient.SqlCommand cmd22 = new System.Data.SqlClient.SqlCommand(StringTable.Get(36898) + Request.Url.Host + StringTable.Get(37020) + typeid + StringTable.Get(23384), conn.conn);
                System.Data.SqlClient.SqlDataAdapter da22 = new System.Data.SqlClient.SqlDataAdapter();
                da22.SelectCommand = cmd22;
                System.Data.DataSet ds22 = new System.Data.DataSet();
                da22.Fill(ds22, StringTable.Get(23432));
                // The tags label is touched only when links exist, and the opening and closing
                // pieces wrap the per-row links.
                if (ds22.Tables[StringTable.Get(23432)].Rows.Count > 0)
                {
                    this.tags.Text+=StringTable.Get(30880);
                    for (int i = 0; i < ds22.Tables[StringTable.Get(23432)].Rows.Count; i++)
                    {
                        // Each link combines the current host, the row's id column (the same
                        // column name as the type id parameter) and the row's name column.
                        this.tags.Text += StringTable.Get(18168) + System.Web.HttpContext.Current.Request.Url.Host + StringTable.Get(23446) + ds22.Tables[StringTable.Get(23432)].Rows[i][StringTable.Get(1278)].ToString() + StringTable.Get(30066) + ds22.Tables[StringTable.Get(23432)].Rows[i][StringTable.Get(2826)].ToString() + StringTable.Get(30714);
                    }
                    this.tags.Text += StringTable.Get(18298);
                }
            }

            catch
            {
            }
            finally
            {
                // Runs whether or not the queries succeeded, so the connection is released before
                // the skin controls load.
                conn.ConnClose();
            }  
           // The control path is built from the skin value of the first query; when that query
           // found no row, skin is null and concatenates as empty.
           Ph1.Controls.Add(this.TemplateControl.LoadControl(StringTable.Get(19190) + skin + StringTable.Get(37092)));
           Ph2.Controls.Add(this.TemplateControl.LoadControl(StringTable.Get(19190) + skin + StringTable.Get(28142)));
         }
    }
/// <summary>
/// Exposes the request's profile cast to DefaultProfile; the cast throws if the configured profile
/// is another type.
/// </summary>
protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

    /// <summary>
    /// Each page instance creates its own Conn, which Page_Load opens and closes within one
    /// request.
    /// </summary>
    public web_classs() {
        yP6NLqZUxhKcyfpkPa.y4eT1HarLxkdD5mlmv.rj9yk5lzDhi9Q();
        conn = new Conn();
    }

    private string _siteurl;
    private string _website;
    private string _siteid;
    private string _pid;
    private string _appkey;
    
    private Conn conn;
    
    protected string _siteor;
    protected string _outurl;
}
