/*
 * Renders a category listing page for the site that the request host maps to. On the first load it
 * sends mobile browsers to a fixed external address. It then uses one shared connection to read
 * the site's settings, the category's title, keywords and description, and the category's items.
 * From those items it builds a block of links into the tags label. The skin read from the site row
 * chooses the folder from which two user controls are loaded into the placeholders, so the site
 * query has to run before those loads.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Windows.Forms;
using Newtonsoft.Json;
using System.Web.SessionState;
using System.Web.Profile;

public class web_father : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    protected System.Web.UI.WebControls.Label tags;
    protected System.Web.UI.WebControls.PlaceHolder Ph1;
    protected System.Web.UI.WebControls.PlaceHolder Ph2;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    /// <summary>
    /// Backing fields are filled from database rows during Page_Load; they stay null when no
    /// matching row is found.
    /// </summary>
    private string _skin, _classname, _classkeywords, _classdescription, _siteurl, _website, _siteid, _pid, _appkey;
    public string skin { get { return _skin; } set { _skin = value; } }
    public string classname { get { return _classname; } set { _classname = value; } }
    public string classkeywords { get { return _classkeywords; } set { _classkeywords = value; } }
    public string classdescription { get { return _classdescription; } set { _classdescription = value; } }
    public string siteurl { get { return _siteurl; } set { _siteurl = value; } }
    public string website { get { return _website; } set { _website = value; } }
    public string siteid { get { return _siteid; } set { _siteid = value; } }
    public string pid { get { return _pid; } set { _pid = value; } }
    public string appkey { get { return _appkey; } set { _appkey = value; } }
    protected DefaultProfile Profile
    {
        get
        {
            return (DefaultProfile)Context.Profile;
        }
    }
    protected HttpApplication ApplicationInstance
    {
        get
        {
            return Context.ApplicationInstance;
        }
    }
    /// <summary>
    /// This connection wrapper is opened and closed once per first-load request, and all three
    /// queries share its conn.
    /// </summary>
    Conn sqlconn = new Conn();
    protected String _siteor;
    protected String _outurl;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            // The id query value is required and must be numeric after Clean.Encode. It is parsed
            // before the connection opens and outside the try block, so a missing or non-numeric
            // value throws here instead of being discarded below.
            int classid = Convert.ToInt32(Clean.Encode(Request.QueryString["id"].ToString()));
            string userAgents = Request.ServerVariables["HTTP_USER_AGENT"] ?? "";
            string userAgent = Request.Headers["User-Agent"];
            Regex regexAndroid = new Regex(@"Android", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            Regex regex = new Regex(@"Android|webOS|iPhone|iPod|iPad|BlackBerry", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Android is matched anywhere in the agent, but the other device names only within its
            // first four characters. An agent starting with "iPad" is redirected, while
            // "Mozilla/5.0 (iPhone" is not, because its prefix is "Mozi". An empty agent matches
            // neither test.
            if (regexAndroid.IsMatch(userAgents) || regex.IsMatch(userAgents.Substring(0, Math.Min(4, userAgents.Length))))
            {
                // Response.Redirect with only a URL ends the current request, so nothing after it
                // runs for redirected browsers.
                Response.Redirect("https://tb.taolion.com/free/");
            }
            sqlconn.ConnOpen();
            int page = 1;
            if (System.Web.HttpContext.Current.Request.QueryString["page"] != null)
            {
                // A non-numeric or out-of-range page value falls back to 1.
                try { page = Convert.ToInt32(System.Web.HttpContext.Current.Request.QueryString["page"]); }
                catch { page = 1; }
            }
            try
            {
                SqlCommand cmd2 = new SqlCommand("select * from ao_site where siteurl=@host", sqlconn.conn);
                cmd2.Parameters.AddWithValue("@host", Request.Url.Host);
                SqlDataReader sdr2 = cmd2.ExecuteReader();
                // If several site rows share the host, the last one read wins.
                while (sdr2.Read())
                {
                    siteid = sdr2["id"].ToString();
                    pid = sdr2["pid"].ToString();
                    appkey = sdr2["appkey"].ToString();
                    siteurl = sdr2["siteurl"].ToString();
                    website = sdr2["website"].ToString();
                    skin = sdr2["skin"].ToString();
                }
                sdr2.Close();
                sdr2.Dispose();
                SqlCommand cmd = new SqlCommand("select *from ao_tag where siteid=@classid and tkname=@host", sqlconn.conn);
                cmd.Parameters.AddWithValue("@classid", classid);
                cmd.Parameters.AddWithValue("@host", Request.Url.Host);
                SqlDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    // The suffix depends on whether page is present, not on its parsed value.
                    // "?page=3" gives "name-第3页", and "?page=abc" still gives "name-第1页".
                    if (Request.QueryString["page"] != null)
                    {
                        classname = sdr["tagname"].ToString() + "-第" + page + "页";
                    }
                    else
                    {
                        classname = sdr["tagname"].ToString();
                    }
                    classkeywords = sdr["keywords"].ToString();
                    classdescription = sdr["description"].ToString();
                }
                sdr.Close();
                sdr.Dispose();
                // Selects items of this host whose type equals the id and whose IsLt20 and IsLt25
                // are both 0, ordered by fid and then xid, both descending. The left join adds the
                // type's itmegs as stypes, and the loop below reads the item's own itmegs and
                // tagname.
                SqlCommand cmd3 = new SqlCommand("select w.*,s.itmegs as stypes  from [dbo].[ao_item] as w  left join [dbo].[ao_type] as s on w.type=s.id where w.tkname=@host and w.IsLt20=0 and w.IsLt25=0 and w.type=@classid order by fid desc,xid desc", sqlconn.conn);
                cmd3.Parameters.AddWithValue("@host", Request.Url.Host);
                cmd3.Parameters.AddWithValue("@classid", classid);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd3;
                DataSet ds = new DataSet();
                sda.Fill(ds, "ao_item");
                // The wrapper div is emitted only when at least one item exists, so an empty
                // category leaves the label unchanged.
                if (ds.Tables["ao_item"].Rows.Count != 0)
                {
                    tags.Text += "<div class=\"moretags\">";
                    for (int i = 0; i < ds.Tables["ao_item"].Rows.Count; i++)
                    {
                        // Links use the request host, so they stay on whichever site served the
                        // page. The stored values are encoded for the attribute and the link text.
                        tags.Text += "<i class=\"iconfont icon-icontubiao259\"></i> <a href=\"http://" + HttpContext.Current.Request.Url.Host + "/freelist/?tag=" + HttpUtility.HtmlAttributeEncode(ds.Tables["ao_item"].Rows[i]["itmegs"].ToString()) + "\">" + HttpUtility.HtmlEncode(ds.Tables["ao_item"].Rows[i]["tagname"].ToString()) + "</a>";
                    }
                    tags.Text += "</div>";
                }
            }
            catch
            {
            }
            finally
            {
                // Any exception from the queries is discarded. This finally still closes the
                // connection, and the page goes on to load the controls with whatever fields were
                // already set.
                sqlconn.ConnClose();
            }

            // The skin folder taken from the site row decides which index.ascx and tbk.ascx are
            // loaded, so these loads must follow the site query.
            Ph1.Controls.Add(this.TemplateControl.LoadControl("/" + skin + "/index.ascx"));
            Ph2.Controls.Add(this.TemplateControl.LoadControl("/" + skin + "/tbk.ascx"));
        }
    }
}
