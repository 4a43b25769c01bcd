/*
 * On the first request only, queries three tables filtered by the request's host name and builds
 * HTML strings into three labels: slide groups with their active links go into classname, active
 * tags into tags, and hot search words into ad. One Conn instance is opened before the first query
 * and closed after the last, and every query runs on its conn.conn. For each slide row a second
 * query fetches that slide's links, so the number of queries grows with the number of slides.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public class skin_default_default : System.Web.UI.UserControl  {
    /// <summary>
    /// Shared by all the queries in Page_Load, so it must be opened before the first SqlCommand
    /// runs and closed only after the last.
    /// </summary>
    Conn conn = new Conn();
    protected Label tags;
    protected Label classname;
    protected Label ad;
	protected void Page_Load(object sender, EventArgs e)
    {		

        // On postbacks none of the queries run and the labels are not rebuilt by this method.
        if (!this.Page.IsPostBack)
        {
            conn.ConnOpen();
            SqlCommand cmd1 = new SqlCommand("select * from ET_indexslides where site=@site order by aid", conn.conn);
            // Request.Url.Host is the filter value, so each host name gets its own slides, tags
            // and search words.
            cmd1.Parameters.AddWithValue("@site", Request.Url.Host);
            SqlDataAdapter adp1 = new SqlDataAdapter();
            adp1.SelectCommand = cmd1;
            DataSet ds1 = new DataSet();
            adp1.Fill(ds1, "sd");

            // The header span and the closing clear div depend only on slide rows existing, so a
            // site whose slides have no active links still gets both around an empty area.
            if (ds1.Tables["sd"].Rows.Count != 0)
            {
                classname.Text = "<span class=\"hotspot\"></span>";
                for (int i = 0; i < ds1.Tables["sd"].Rows.Count; i++)
                {

                    SqlCommand cmd2 = new SqlCommand("select ET_indexslide_url.aid,ET_indexslide_url.title,ET_indexslide_url.url,ET_indexslide_url.img,ET_indexslide_url.fenqunid,ET_fenquns.fenqunname  from ET_indexslide_url inner join ET_fenquns on ET_indexslide_url.fenqunid=ET_fenquns.fenqunid where ET_indexslide_url.slideid=@slideid and ET_indexslide_url.isuse=1", conn.conn);
                    // The inner join drops links whose fenqunid has no ET_fenquns row, and the
                    // isuse=1 test drops inactive links.
                    cmd2.Parameters.AddWithValue("@slideid", ds1.Tables["sd"].Rows[i]["aid"]);
                    SqlDataAdapter adp2 = new SqlDataAdapter();
                    adp2.SelectCommand = cmd2;
                    DataSet ds2 = new DataSet();
                    adp2.Fill(ds2, "sd2");
                    // Slides with no matching links are skipped entirely, with no dl block.
                    if (ds2.Tables["sd2"].Rows.Count != 0)
                    {
                        classname.Text = classname.Text + "<dl class=\"hot_asucode\">";
                        classname.Text = classname.Text + "<dt><img src=\"/skin/default/images/jt2.jpg\" width=\"20\" height=\"20\" style=\"margin-left:5px;float:left;margin-top:15px;\" /><li><a href=\"" + ds1.Tables["sd"].Rows[i]["img"].ToString() + "\" target=\"_blank\"><img src=\"http://" + System.Web.HttpContext.Current.Request.Url.Host + "/kezi/" + ds1.Tables["sd"].Rows[i]["aid"].ToString() + "\" width=\"20\" /></a></li><li class=\"smallfont\" style=\"font-weight:bolder;\">" + ds1.Tables["sd"].Rows[i]["title"].ToString() + "</li></dt>";                        
                        for (int j = 0; j < ds2.Tables["sd2"].Rows.Count; j++)
                        {                            
                            classname.Text = classname.Text + "<dd><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host + "/json/" + ds2.Tables["sd2"].Rows[j]["aid"].ToString() + ".html\" target=\"_blank\">" + ds2.Tables["sd2"].Rows[j]["title"].ToString() + "</a></dd>";
                        }
                        classname.Text = classname.Text + "</dl>";
                    }
                }
                classname.Text = classname.Text + "<div class=\"clear\"></div>";
            }
            //模块专题数据读取

            SqlCommand cmdy1 = new SqlCommand("select * from ET_indextags where site=@site AND isuse=1", conn.conn);
            cmdy1.Parameters.AddWithValue("@site", Request.Url.Host);
            SqlDataAdapter adpy1 = new SqlDataAdapter();
            adpy1.SelectCommand = cmdy1;
            DataSet dsy1 = new DataSet();
            adpy1.Fill(dsy1, "yd");

            if (dsy1.Tables["yd"].Rows.Count != 0)
            {

                // Appends to whatever text the label already holds instead of replacing it.
                tags.Text = tags.Text+"<ul class=\"iconGraphycsCate\" id=\"sorter\">";
                for (int i = 0; i < dsy1.Tables["yd"].Rows.Count; i++)
                {
                    // Each tag links to /json/jingxuan/{aid}/ on the current host, in the order
                    // the rows come back, because the query has no ORDER BY.
                    tags.Text = tags.Text + "<li><a href=\"http://" + System.Web.HttpContext.Current.Request.Url.Host + "/json/jingxuan/" + dsy1.Tables["yd"].Rows[i]["aid"].ToString() + "/\" target=\"_blank\">" + dsy1.Tables["yd"].Rows[i]["title"].ToString() + "</a></li>";
                    
                }
                tags.Text = tags.Text + "</ul>";
            }


        //搜索热词
            SqlCommand cmdc1 = new SqlCommand("select * from ET_tagwords where site=@site order by num DESC", conn.conn);
            cmdc1.Parameters.AddWithValue("@site", Request.Url.Host);
            SqlDataAdapter adpc1 = new SqlDataAdapter();
            adpc1.SelectCommand = cmdc1;
            DataSet dsc1 = new DataSet();
            adpc1.Fill(dsc1, "cd");

            if (dsc1.Tables["cd"].Rows.Count != 0)
            {
                ad.Text = ad.Text + "<a class=\"sp\">热搜：</a>";
                for (int i = 0; i < dsc1.Tables["cd"].Rows.Count; i++)
                {

                    // A nid containing "searchActivity" is used as the page to open, with the
                    // keyword as a query string; for example, nid "/searchActivity" and keyword "a
                    // b" give window.open('/searchActivity?keyword=a+b'), because UrlEncode turns
                    // the space into a plus sign.
                    if (dsc1.Tables["cd"].Rows[i]["nid"].ToString().Contains("searchActivity"))
                    {
                        ad.Text = ad.Text + "<a>";
                        ad.Text = ad.Text + "<span class=\"searchword\" onclick=\"window.open('" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(dsc1.Tables["cd"].Rows[i]["nid"].ToString())) + "?keyword=" + HttpUtility.UrlEncode(dsc1.Tables["cd"].Rows[i]["keyword"].ToString()) + "')\">" + HttpUtility.HtmlEncode(dsc1.Tables["cd"].Rows[i]["keyword"].ToString()) + "</span>";
                        ad.Text = ad.Text + "</a>";
                    }
                    else
                    {
                        ad.Text = ad.Text + "<a>";
                        ad.Text = ad.Text + "<span class=\"searchword\" title=\"" + HttpUtility.HtmlAttributeEncode(dsc1.Tables["cd"].Rows[i]["keyword"].ToString()) + "\" rel=\"" + HttpUtility.HtmlAttributeEncode(dsc1.Tables["cd"].Rows[i]["nid"].ToString()) + "\">";
                        ad.Text = ad.Text + "<em onclick=\"window.open('http://" + Request.Url.Host + "/tags-" + dsc1.Tables["cd"].Rows[i]["classid"].ToString() + "-0-hot/')\">" + Clean.ApiTitle(dsc1.Tables["cd"].Rows[i]["nid"].ToString()) + "</em>";
                        // num goes through its string form into a double, so an empty or
                        // non-numeric value throws FormatException, and the printed number follows
                        // the current culture's formatting.
                        ad.Text = ad.Text + "<i>" + Convert.ToDouble(dsc1.Tables["cd"].Rows[i]["num"].ToString()) + "</i>";
                        ad.Text = ad.Text + "<b>" + HttpUtility.HtmlEncode(dsc1.Tables["cd"].Rows[i]["title"].ToString()) + "</b></span>";
                        ad.Text = ad.Text + "</a>";
                    }
                }
                ad.Text = ad.Text + "<div class=\"cl\"></div>";
            }
            // The connection closes only after the slide, tag and search-word queries have all
            // run.
            conn.ConnClose();
        }

    }

} 
