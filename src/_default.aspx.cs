/*
 * On first load, redirects user agents that look mobile to /mb/ and builds the link label. The
 * label gets a strip of popular-keyword links from Thotsy for the request host, then the start of
 * the footer markup. It then reads the host's Tsites row into the public properties. The skin
 * property chooses which search and content user controls are loaded into Ph1 and Ph2.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;
using System.Web.Configuration;
using System.Text.RegularExpressions;
public class _default : System.Web.UI.Page
{
    protected PlaceHolder Ph1;
    protected PlaceHolder Ph2;
    protected Label link;
    protected HtmlForm form1;

    public string skin { get; set; }
    public string defaulttitle { get; set; }
    public string defaultkeywords { get; set; }
    public string defaultdescription { get; set; }
    public string siteurl { get; set; }
    public string website { get; set; }
    public string siteid { get; set; }
    //以下参数为站长商站创建的pid
    public string pid { get; set; }
    public string appkey { get; set; }

    Conn conn = new Conn();
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!Page.IsPostBack)
        {

            string UserAgent = Request.ServerVariables["HTTP_USER_AGENT"];
            
            
            string UserAccept= Request.Headers["Accept"];

            // Tested against the whole user agent.
            Regex reg1 = new Regex("mobile|nokia|iphone|ipad|android|samsung|htc|blackberry", RegexOptions.IgnoreCase | RegexOptions.Multiline);

            // Applied only to the first four characters, so only alternatives of four characters
            // or fewer can match there, such as m., mob., Wap, Pad, LG, sony, dell, hp and Pda.
            // "Mozilla/5.0" gives "Mozi" and no match.
            Regex reg2 = new Regex("mobile|m\\.|mob\\.|Wap|Pad|phone|iPod|nokia|samsung|LG|android|motorola|blackberry|sony|dell|hp|cisco|Pda|ucweb|lenova|thinkpad", RegexOptions.IgnoreCase | RegexOptions.Multiline);


            //显示手机网页
            if (UserAgent != null && (reg1.IsMatch(UserAgent) || reg2.IsMatch(UserAgent.Substring(0, Math.Min(4, UserAgent.Length)))))
            {
                // Response.Redirect with one argument ends the response, so the rest of the page
                // does not run for mobile agents.
                Response.Redirect("/mb/");
            }



              // Closes divs that were opened before this method wrote anything, then opens the
              // toplinks container that the later "</div>" closes.
              link.Text += "<div class=\"clearfloat\"></div></div>";
               link.Text += "<div class=\"toplinks\">";
        Conn conHot=new Conn();
        conHot.ConnOpen();
        // Host-filtered and sorted by Popnotes descending, so the most popular keywords come
        // first. No rows leaves an empty toplinks div.
        SqlCommand comHot = new SqlCommand("Select * from Thotsy Where webhost=@webhost order by Popnotes Desc", conHot.conn);
        comHot.Parameters.AddWithValue("@webhost", HttpContext.Current.Request.Url.Host);
        SqlDataAdapter daHot = new SqlDataAdapter();
        daHot.SelectCommand = comHot;
        DataSet dsHot = new DataSet();
        daHot.Fill(dsHot, "Thotsy");
        conHot.ConnClose();
        if (dsHot.Tables["Thotsy"].Rows.Count != 0)
        {
            for (int j = 0; j < dsHot.Tables["Thotsy"].Rows.Count; j++)
            {
                // Each row becomes a link to /supper-{handles}.html with the row's keywords as its
                // text.
                link.Text += " <a href=\"/supper-"+dsHot.Tables["Thotsy"].Rows[j]["handles"].ToString() + ".html\" target=\"_blank\">"+dsHot.Tables["Thotsy"].Rows[j]["keywords"].ToString()+"</a>";

            }
        }

        link.Text += "</div>";


            try
            {
                // The host is placed inside a quoted SQL literal with single quotes doubled, so a
                // host containing O'x is sent as O''x. The rows are then read through conHot.dr.
                conHot.Xiandatadr("Select * from Tsites Where webhost='" + Request.Url.Host.Replace("'", "''") + "'");
                // The reader and connection are closed inside the loop body, so only the first
                // matching row sets the properties.
                while (conHot.dr.Read())
                {
                    siteid = conHot.dr["id"].ToString();
                    defaulttitle = conHot.dr["titles"].ToString();

                    defaultkeywords = conHot.dr["keywords"].ToString();
                    pid = conHot.dr["pid"].ToString();
                    appkey = conHot.dr["appkey"].ToString();
                    defaultdescription = conHot.dr["homecontent"].ToString();
                    siteurl = conHot.dr["siteurl"].ToString();
                    website = conHot.dr["webhost"].ToString();
                    skin = conHot.dr["skin"].ToString();//调用皮肤名称├Tsites
                    conHot.dr.Close();
                    conHot.ConnClose();
                }
                // No Tsites row for this host: the loop never ran.
                conHot.dr.Close();
                conHot.ConnClose();
            }
            catch
            {
                // Any exception is swallowed, and the page goes on with whatever properties were
                // set before the failure.
                conHot.dr.Close();
                conHot.ConnClose();

            }

         

                // skin comes from the Tsites row. If none was read, skin stays null and the
                // concatenated path becomes "skin//index_search.ascx".
                link.Text += "<div class=\"footall\"><div class=\"footer\">";

            ////调用搜索框模块
            Ph1.Controls.Add(Page.TemplateControl.LoadControl("skin/" + skin + "/index_search.ascx"));




            ////调用最新推荐
            Ph2.Controls.Add(Page.TemplateControl.LoadControl("skin/" + skin + "/index_content.ascx"));





        }
    }
}
