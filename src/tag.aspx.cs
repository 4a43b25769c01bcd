/*
 * Renders a tag listing page for the site that the request host maps to, following the category
 * page's flow but without the mobile redirect. On the first load it uses one shared connection to
 * read the site's settings, the tag's name and keywords, and the items whose tag belongs to the
 * requested group. From those items it builds a block of links into the tags label. The skin from
 * the site row then picks the folder for the two user controls loaded into the placeholders.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Data;
using System.Linq;
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Web.SessionState;
using System.Web.Profile;

public class web_tag : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    private string _skin, _tagname, _tagkeywords, _siteurl, _website, _siteid, _pid, _appkey;
    public string skin { get { return _skin; } set { _skin = value; } }
    public string tagname { get { return _tagname; } set { _tagname = value; } }
    public string tagkeywords { get { return _tagkeywords; } set { _tagkeywords = value; } }
    public string siteurl { get { return _siteurl; } set { _siteurl = value; } }
    public string website { get { return _website; } set { _website = value; } }
    public string siteid { get { return _siteid; } set { _siteid = value; } }
    public string pid { get { return _pid; } set { _pid = value; } }
    public string appkey { get { return _appkey; } set { _appkey = value; } }
    /// <summary>
    /// This connection wrapper is opened and closed once per first-load request and is shared by
    /// the three queries.
    /// </summary>
    Conn sqlconn = new Conn();
    protected String _siteor;
    protected String _outurl;
    protected System.Web.UI.WebControls.Label tags;
    protected System.Web.UI.WebControls.PlaceHolder Ph1;
    protected System.Web.UI.WebControls.PlaceHolder Ph2;
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            // The tag query value is required and must be numeric after Clean.Encode. It is parsed
            // before the try block, so a missing or non-numeric value throws here.
            int classid = Convert.ToInt32(Clean.Encode(Request.QueryString["tag"].ToString()));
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
                // With several site rows for the host, the last one read wins; with none, the
                // fields stay null.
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
                // AND binds tighter than OR, so a row matches when it is on this host and either
                // its siteid equals the number or its name equals its text. For tag=12, rows with
                // siteid 12 and rows named "12" both match, and the last one read sets the fields.
                SqlCommand cmd = new SqlCommand("select *from ao_tags where siteid=@classid and tkname=@host or name=@name and tkname=@host", sqlconn.conn);
                cmd.Parameters.AddWithValue("@classid", classid);
                cmd.Parameters.AddWithValue("@host", Request.Url.Host);
                cmd.Parameters.AddWithValue("@name", classid.ToString());
                SqlDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    // The suffix follows the presence of page, not its value, so "?page=abc"
                    // yields "name-第1页".
                    if (Request.QueryString["page"] != null)
                    {
                        tagname = sdr["name"].ToString() + "-第" + page + "页";
                    }
                    else
                    {
                        tagname = sdr["name"].ToString();
                    }
                    tagkeywords = sdr["keywords"].ToString();
                }
                sdr.Close();
                sdr.Dispose();
                // Selects items of this host with isview 1 whose itmegs value appears among the
                // tagname values of ao_tags rows with siteid equal to the number, ordered by
                // codeid descending. The inner select filters only by siteid.
                SqlCommand cmd3 = new SqlCommand("select *from ao_item where tkname=@host and(itmegs  in(select tagname from ao_tags where siteid=@classid)) and isview=1 order by codeid desc", sqlconn.conn);
                cmd3.Parameters.AddWithValue("@host", Request.Url.Host);
                cmd3.Parameters.AddWithValue("@classid", classid);
                SqlDataAdapter sda = new SqlDataAdapter();
                sda.SelectCommand = cmd3;
                DataSet ds = new DataSet();
                sda.Fill(ds, "ao_item");
                // The wrapper div is written only when there is at least one item.
                if (ds.Tables["ao_item"].Rows.Count != 0)
                {
                    tags.Text += "<div class=\"moretags\">";
                    for (int i = 0; i < ds.Tables["ao_item"].Rows.Count; i++)
                    {
                        // Each link takes its query value from the item's tag column and its text
                        // from the item's name column, both encoded.
                        tags.Text += "<i class=\"iconfont icon-icontubiao259\"></i> <a href=\"http://" + HttpContext.Current.Request.Url.Host + "/freelist/?tag=" + HttpUtility.HtmlAttributeEncode(ds.Tables["ao_item"].Rows[i]["tag"].ToString()) + "\">" + HttpUtility.HtmlEncode(ds.Tables["ao_item"].Rows[i]["name"].ToString()) + "</a>";
                    }
                    tags.Text += "</div>";
                }
            }
            catch
            {
            }
            finally
            {
                // Exceptions from the queries are discarded. This finally still closes the
                // connection, and the controls below load with whatever fields were set.
                sqlconn.ConnClose();
            }

            // The skin read in the site query picks the control folder, so these loads must come
            // after that query.
            Ph1.Controls.Add(this.TemplateControl.LoadControl("/" + skin + "/index.ascx"));
            Ph2.Controls.Add(this.TemplateControl.LoadControl("/" + skin + "/tbk.ascx"));
        }
    }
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
}
