/*
 * Writes an XML sitemap for the request host straight to the response: two fixed entries, then
 * entries built from Thotsy, Ttopwl and Tcat rows for that host. One connection from the Conn
 * field is opened once and shared by every adapter fill. It is closed before the final category
 * loop, which reads only the DataSet filled at the start. Every generated entry uses changefreq
 * daily and priority 0.8. Zero rows from any query simply adds no entries for it.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using System.Data.SqlClient;
using System.Text;
using System.Web.Configuration;
public class sitemap : System.Web.UI.Page
{
        Conn conn = new Conn();

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                System.Configuration.Configuration rootWebConfig = System.Web.Configuration.WebConfigurationManager.OpenWebConfiguration(System.Web.HttpContext.Current.Request.ApplicationPath);
                System.Configuration.AppSettingsSection rootWebConfigAppConfig = rootWebConfig.AppSettings;

                StringBuilder str = new StringBuilder();
                //网站地图的根元素，结尾写的 </urlset> 与它成对
                Response.Write("<?xml version=\"1.0\" encoding=\"UTF-8\"?><urlset xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\">");
                // Fixed entries with priority 1.0, written exactly as given.
                Response.Write("<url><loc>http://</loc><changefreq>daily</changefreq><priority>1.0</priority></url>");

                Response.Write("<url><loc>http:///</loc><changefreq>daily</changefreq><priority>1.0</priority></url>");

                // SqlDataAdapter.Fill leaves an already open connection open, so every query below
                // runs on this same connection until it is closed explicitly.
                conn.ConnOpen();
                // Only categories with listShow=1 for this host are kept. They are written last,
                // after the connection is closed.
                SqlCommand come1 = new SqlCommand("Select id,Anewn from Tcat Where listShow=1 and webhost=@webhost", conn.conn);
                come1.Parameters.AddWithValue("@webhost", HttpContext.Current.Request.Url.Host);
                SqlDataAdapter da1 = new SqlDataAdapter();
                da1.SelectCommand = come1;
                DataSet ds1 = new DataSet();
                da1.Fill(ds1, "Tcat");
  
                // Rows come newest first by ids.
                SqlCommand come2 = new SqlCommand("Select handles from Thotsy Where webhost=@webhost order by ids Desc", conn.conn);
                come2.Parameters.AddWithValue("@webhost", Request.Url.Host);
                SqlDataAdapter da2 = new SqlDataAdapter();
                da2.SelectCommand = come2;
                DataSet ds2 = new DataSet();
                da2.Fill(ds2, "Thotsy");

                if (ds2.Tables["Thotsy"].Rows.Count != 0)
                {
                    // For each host handle, writes /t-{handles}.html, then writes /supper- entries
                    // for the Thotsy rows whose catname equals that handle. With handle abc, the
                    // output is /t-abc.html followed by /supper-{h}.html for each row with catname
                    // abc.
                    for (int i = 0; i < ds2.Tables["Thotsy"].Rows.Count; i++)
                    {
                        Response.Write("<url>");
                        Response.Write("<loc>http://" + HttpContext.Current.Request.Url.Host + "/t-" + ds2.Tables["Thotsy"].Rows[i]["handles"].ToString() + ".html</loc><changefreq>daily</changefreq><priority>0.8</priority>");
                        Response.Write("</url>");

                        // A new query runs for every host row, so n host rows cost n extra round
                        // trips on the shared connection.
                        SqlCommand come1_1 = new SqlCommand("Select handles from Thotsy Where catname=@catname order by ids Desc", conn.conn);
                        come1_1.Parameters.AddWithValue("@catname", ds2.Tables["Thotsy"].Rows[i]["handles"].ToString());
                        SqlDataAdapter da1_1 = new SqlDataAdapter();
                        da1_1.SelectCommand = come1_1;
                        DataSet ds1_1 = new DataSet();
                        da1_1.Fill(ds1_1, "Thotsy");


                        if (ds1_1.Tables["Thotsy"].Rows.Count != 0)
                        {
                            for (int i1 = 0; i1 < ds1_1.Tables["Thotsy"].Rows.Count; i1++)
                            {
                                Response.Write("<url>");
                                Response.Write("<loc>http://" + HttpContext.Current.Request.Url.Host + "/supper-" + ds1_1.Tables["Thotsy"].Rows[i1]["handles"].ToString() + ".html</loc><changefreq>daily</changefreq><priority>0.8</priority>");
                                Response.Write("</url>");
                            }

                        }


                     }
                    }

       // Same query as before, so every host handle also gets its own /supper-{handles}.html entry
       // after the nested pass.
       SqlCommand come1_2 = new SqlCommand("Select handles from Thotsy Where webhost=@webhost order by ids Desc", conn.conn);
       come1_2.Parameters.AddWithValue("@webhost", Request.Url.Host);
       SqlDataAdapter da1_2 = new SqlDataAdapter();
       da1_2.SelectCommand = come1_2;
       DataSet ds1_2 = new DataSet();
       da1_2.Fill(ds1_2, "Thotsy");


       if (ds1_2.Tables["Thotsy"].Rows.Count != 0)
       {
           for (int i1_2 = 0; i1_2 < ds1_2.Tables["Thotsy"].Rows.Count; i1_2++)
           {
               Response.Write("<url>");
               Response.Write("<loc>http://" + HttpContext.Current.Request.Url.Host + "/supper-" + ds1_2.Tables["Thotsy"].Rows[i1_2]["handles"].ToString() + ".html</loc><changefreq>daily</changefreq><priority>0.8</priority>");
               Response.Write("</url>");
           }

       }

       // Ttopwl rows for the host become /tuan-{handles}.html entries, newest first.
       SqlCommand come3 = new SqlCommand("Select handles from Ttopwl Where webhost=@webhost order by ids Desc", conn.conn);
       come3.Parameters.AddWithValue("@webhost", Request.Url.Host);
       SqlDataAdapter da3 = new SqlDataAdapter();
       da3.SelectCommand = come3;
       DataSet ds3 = new DataSet();
       da3.Fill(ds3, "Ttopwl");

       if (ds3.Tables["Ttopwl"].Rows.Count != 0)
       {
           for (int j = 0; j < ds3.Tables["Ttopwl"].Rows.Count; j++)
           {
               Response.Write("<url>");
               Response.Write("<loc>http://" + HttpContext.Current.Request.Url.Host + "/tuan-" + ds3.Tables["Ttopwl"].Rows[j]["handles"].ToString() + ".html</loc><changefreq>daily</changefreq><priority>0.8</priority>");
               Response.Write("</url>");
           }

       }


       // No query follows, so closing here is safe for the loop below, which reads in-memory rows
       // only.
       conn.conn.Close();
       // Tables[0] is the Tcat table, the only one filled into ds1. Each category id gives
       // /sear-{id}.html.
       foreach ( DataRow dr in ds1.Tables[0].Rows)
       {
           Response.Write("<url>");
           Response.Write("<loc>http://" + HttpContext.Current.Request.Url.Host + "/sear-" + dr["id"].ToString() + ".html</loc><changefreq>daily</changefreq><priority>0.8</priority>");
           Response.Write("</url>");
       }



       // Matches the urlset element opened at the start.
       Response.Write("</urlset>");
            }
        }
    }
