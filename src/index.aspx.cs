/*
 * Builds a product page on the first GET of a request: mobile browsers are redirected to /m/, the
 * site row for the request host is loaded, and then the chosen product plus up to eight products
 * from the same host and site are rendered as HTML into the productinfo label. The site query runs
 * first because its siteid and skin feed the later query, the markup and the title control loaded
 * into Ph2. All three queries share the one connection held by db, which is opened before them and
 * closed on both the normal and the exception path. Any exception inside the try block stops the
 * build, and the page renders with whatever HTML productinfo already holds.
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
using System.Data.Sql;
using System.Web.Configuration;
using System.Text.RegularExpressions;

public partial class web_products : System.Web.UI.Page
{
    /// <summary>
    /// All work happens only when the page is not a postback, so a postback does not re-query or
    /// rebuild the content.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.Page.IsPostBack)
        {
            // A request without keyid, or with a value that is not an int, leaves keyid at 0, so no
            // product is found and the page shows only the site's parts.
            int keyid;
            int.TryParse(Clean.Encode(Request.QueryString["keyid"] ?? ""), out keyid);
            string userAgent = Request.ServerVariables["HTTP_USER_AGENT"];
            string userAgentHeader = Request.Headers["User-Agent"];
            // Matches mobile tokens anywhere in the user agent, ignoring case. For example, a
            // string containing "(iPhone;" matches ip(hone|od).
            Regex userAgentReg = new Regex("(android|bb\\d+|meego).+mobile|avantgo|bada\\/|blackberry|blazer|compal|elaine|fennec|hiptop|iemobile|ip(hone|od)|iris|kindle|lge |maemo|midp|mmp|mobile.+firefox|netfront|opera m(ob|in)i|palm( os)?|phone|p(ixi|re)\\/|plucker|pocket|psp|series(4|6)0|symbian|treo|up\\.(browser|link)|vodafone|wap|windows ce|xda|xiino", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // Applied only to the first four characters of the user agent (see the next line),
            // ignoring case. For example, a user agent starting "Noki" matches nok(6|i).
            Regex userAgentPrefixReg = new Regex("1207|6310|6590|3gso|4thp|50[1-6]i|770s|802s|a wa|abac|ac(er|oo|s\\-)|ai(ko|rn)|al(av|ca|co)|amoi|an(ex|ny|yw)|aptu|ar(ch|go)|as(te|us)|attw|au(di|\\-m|r |s )|avan|be(ck|ll|nq)|bi(lb|rd)|bl(ac|az)|br(e|v)w|bumb|bw\\-(n|u)|c55\\/|capi|ccwa|cdm\\-|cell|chtm|cldc|cmd\\-|co(mp|nd)|craw|da(it|ll|ng)|dbte|dc\\-s|devi|dica|dmob|do(c|p)o|ds(12|\\-d)|el(49|ai)|em(l2|ul)|er(ic|k0)|esl8|ez([4-7]0|os|wa|ze)|fetc|fly(\\-|_)|g1 u|g560|gene|gf\\-5|g\\-mo|go(\\.w|od)|gr(ad|un)|haie|hcit|hd\\-(m|p|t)|hei\\-|hi(pt|ta)|hp( i|ip)|hs\\-c|ht(c(\\-| |_|a|g|p|s|t)|tp)|hu(aw|tc)|i\\-(20|go|ma)|i230|iac( |\\-|\\/)|ibro|idea|ig01|ikom|im1k|inno|ipaq|iris|ja(t|v)a|jbro|jemu|jigs|kddi|keji|kgt( |\\/)|klon|kpt |kwc\\-|kyo(c|k)|le(no|xi)|lg( g|\\/(k|l|u)|50|54|e\\-|e\\/|\\-[a-w])|libw|lynx|m1\\-w|m3ga|m50\\/|ma(te|ui|xo)|mc(01|21|ca)|m\\-cr|me(rc|ri)|mi(o8|oa|ts)|mmef|mo(01|02|bi|de|do|t(\\-| |o|v)|zz)|mt(50|p1|v )|mwbp|mywa|n10[0-2]|n20[2-3]|n30(0|2)|n50(0|2|5)|n7(0(0|1)|10)|ne((c|m)\\-|on|tf|wf|wg|wt)|nok(6|i)|nzph|o2im|op(ti|wv)|oran|owg1|p800|pan(a|d|t)|pdxg|pg(13|\\-([1-8]|c))|phil|pire|pl(ay|uc)|pn\\-2|po(ck|rt|se)|prox|psio|pt\\-g|qa\\-a|qc(07|12|21|32|60|\\-[2-7]|i\\-)|qtek|r380|r600|raks|rim9|ro(ve|zo)|s55\\/|sa(ge|ma|mm|ms|ny|va)|sc(01|h\\-|oo|p\\-)|sdk\\/|se(c(\\-|0|1)|47|mc|nd|ri)|sgh\\-|shar|sie(\\-|m)|sk\\-0|sl(45|id)|sm(al|ar|b3|it|t5)|so(ft|ny)|sp(01|h\\-|v\\-|v )|sy(01|mb)|t2(18|50)|t6(00|10|18)|ta(gt|lk)|tcl\\-|tdg\\-|tel(i|m)|tim\\-|t\\-mo|to(pl|sh)|ts(70|m\\-|m3|m5)|tx\\-9|up(\\.b|g1|si)|utst|v400|v750|veri|vi(rg|te)|vk(40|5[0-3]|\\-v)|vm40|voda|vulc|vx(52|53|60|61|70|80|81|83|85|98)|w3c(\\-| )|webc|whit|wi(g |nc|nw)|wmlb|wonu|x700|xda(\\-|2|g)|yas\\-|your|zeto|zte\\-", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            // A null or empty user agent skips both tests and is treated as desktop. The length
            // check keeps Substring(0, 4) from throwing on strings shorter than four characters.
            if (!string.IsNullOrEmpty(userAgent) && (userAgentReg.IsMatch(userAgent) || (userAgent.Length >= 4 && userAgentPrefixReg.IsMatch(userAgent.Substring(0, 4)))))
            {
                // Response.Redirect with one argument ends the response, so a mobile request never
                // reaches the database code. This call sits before the try block, so the catch
                // below does not take part in it.
                Response.Redirect("/m/");
            }
            // Opened outside the try, so a failure here is not caught by the catch below.
            this.db.ConnOpen();
            try
            {
                // The site row is looked up by the exact request host name, passed as a parameter.
                SqlCommand siteCommand = new SqlCommand("select * from [dorvitra_taoke_Site] where siteurl=@host", this.db.conn);
                siteCommand.Parameters.AddWithValue("@host", Request.Url.Host);
                SqlDataReader sqlDataReader = siteCommand.ExecuteReader();
                // If several rows match, the last row's values are kept. If none match, every site
                // field stays null, so @siteid becomes DBNull below and the skin paths become
                // "/skin//...".
                while (sqlDataReader.Read())
                {
                    this.siteid = sqlDataReader["SiteID"].ToString();
                    this.pid = sqlDataReader["Pid"].ToString();
                    this.appkey = sqlDataReader["AppKey"].ToString();
                    this.siteurl = sqlDataReader["SiteUrl"].ToString();
                    this.website = sqlDataReader["WebSite"].ToString();
                    this.skin = sqlDataReader["Skin"].ToString();
                }
                // The reader must be closed before the next command runs, because a SqlConnection
                // by default allows only one open data reader at a time.
                sqlDataReader.Close();
                sqlDataReader.Dispose();
                // keyid is an int, so only its digits and sign enter the SQL text. The product is the
                // one with this keyid on the request host.
                SqlCommand selectCommand = new SqlCommand(string.Concat(new object[]
                {
                        "select * from [dorvitra_taoke_Product] where keyid=",
                        keyid,
                        " and sitedomain=@host"
                }), this.db.conn);
                selectCommand.Parameters.AddWithValue("@host", Request.Url.Host);
                // The using block disposes this reader before the adapter below runs
                // selectCommand2 on the same connection.
                using (SqlDataReader reader = selectCommand.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Keeps the name of the matched row. If several rows share the keyid and
                        // host, the last row's name remains.
                        this.productname = reader["ProductName"].ToString();
                        // Marketplace item URLs get a linked image and the linked name. Every other
                        // row gets the image, a go.aspx link keyed by KeyID, the price and two buy
                        // links.
                        if (reader["ProductUrl"].ToString().Contains("item.taobao.com"))
                        {
                            this.productinfo.Text += "<div class=\"row\">";
                            this.productinfo.Text = string.Concat(new object[]
                            {
                                    this.productinfo.Text,
                                    "<div class=\"span10 offset1\"><a href=\"",
                                    reader["ProductUrl"],
                                    "\" target=\"_blank\"><img src=\"",
                                    reader["ProductPic"].ToString(),
                                    "\" alt=\"",
                                    reader["ProductPic"].ToString(),
                                    "\" /></a></div>"
                            });
                            this.productinfo.Text = string.Concat(new object[]
                            {
                                    this.productinfo.Text,
                                    "<div class=\"span9 productname\"><a href=\"",
                                    reader["ProductUrl"],
                                    "\" target=\"_blank\">",
                                    Clean.ApiTitle(reader["ProductName"].ToString()),
                                    "</a></div></div>"
                            });
                            this.productinfo.Text += "</div>";
                        }
                        else
                        {
                            this.productinfo.Text += "<div class=\"row\">";
                            this.productinfo.Text = string.Concat(new object[]
                            {
                                    this.productinfo.Text,
                                    "<div class=\"span10 offset1\"><a href=\"http://",
                                    reader["ProductPic"],
                                    "\" target=\"_blank\"><img src=\"http://",
                                    reader["ProductPic"].ToString(),
                                    "\" /></a></div>"
                            });
                            this.productinfo.Text = string.Concat(new string[]
                            {
                                    this.productinfo.Text,
                                    "<div class=\"span9 productname\"><a href=\"http://",
                                    Request.Url.Host,
                                    "/go.aspx?pid=",
                                    reader["KeyID"].ToString(),
                                    "\" target=\"_blank\">",
                                    Clean.ApiTitle(reader["ProductName"].ToString()),
                                    "</a></div>"
                            });
                            this.productinfo.Text = this.productinfo.Text + "<div class=\"span9 text-center font24\">￥" + Convert.ToDouble(reader["ProductPrice"].ToString()) + "</div>";
                            this.productinfo.Text = this.productinfo.Text + "<div class=\"span9 text-center font18\"><a href=\"" + reader["ProductUrl"].ToString() + "\" target=\"_blank\">点击进入淘宝原网站下单购买<i class=\"fa fa-shopping-cart\"></i></a></div>";
                            this.productinfo.Text += "</div>";
                            // The buy button image comes from the skin folder read from the site
                            // row.
                            this.productinfo.Text = this.productinfo.Text + "<div class=\"span9 text-center font18\" style=\"padding-top: 12px; padding-bottom: 6px;\"><a href=\"" + reader["ProductUrl"].ToString() + "\" target=\"_blank\" id=\"buylink1\"><img src=\"/skin/" + this.skin + "/images/taobao_goumai.png\" /></a></div>";
                            this.productinfo.Text += "</div>";
                        }
                    }
                }
                // This picks the eight highest keyids for this host and the site's SiteID. The
                // current product is not excluded, so it can appear again here.
                SqlCommand selectCommand2 = new SqlCommand("select top 8 * from [dorvitra_taoke_Product] where sitedomain=@host and siteid=@siteid order by keyid desc", this.db.conn);
                selectCommand2.Parameters.AddWithValue("@host", Request.Url.Host);
                // AddWithValue with a null value would leave the parameter without a value, so
                // null is sent as DBNull instead. Under default ANSI_NULLS, siteid=NULL matches no
                // rows, so a host with no site row gets no related list.
                selectCommand2.Parameters.AddWithValue("@siteid", (object)this.siteid ?? DBNull.Value);
                DataSet dataSet = new DataSet();
                // The connection is already open, so Fill leaves it open after filling, and the
                // later ConnClose still applies.
                new SqlDataAdapter
                {
                    SelectCommand = selectCommand2
                }.Fill(dataSet, "dorvitra_taoke_Product");
                DataTable table = dataSet.Tables["dorvitra_taoke_Product"];
                // With zero rows, no jumbotron wrapper is written at all.
                if (table.Rows.Count != 0)
                {
                    this.productinfo.Text += "<div class=\"jumbotron productbg\"><div class=\"row\">";
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        DataRow row = table.Rows[i];
                        // Marketplace rows get only a linked image in their column. Every other
                        // row gets the image, a go.aspx name link, the price and a buy button.
                        if (row["ProductUrl"].ToString().Contains("item.taobao.com"))
                        {
                            this.productinfo.Text += "<div class=\"col-md-4\">";
                            this.productinfo.Text = string.Concat(new string[]
                            {
                                    this.productinfo.Text,
                                    "<a href=\"",
                                    row["ProductUrl"].ToString(),
                                    "\" target=\"_blank\"><img src=\"",
                                    row["ProductPic"].ToString(),
                                    "\" alt=\"",
                                    row["ProductPic"].ToString(),
                                    "\" /></a>"
                            });
                            this.productinfo.Text += "</div>";
                        }
                        else
                        {
                            this.productinfo.Text += "<div class=\"col-md-4\">";
                            this.productinfo.Text = string.Concat(new string[]
                            {
                                    this.productinfo.Text,
                                    "<a href=\"http://",
                                    row["ProductPic"].ToString(),
                                    "\" target=\"_blank\"><img src=\"http://",
                                    row["ProductPic"].ToString(),
                                    "\" /></a>"
                            });
                            this.productinfo.Text = string.Concat(new string[]
                            {
                                    this.productinfo.Text,
                                    "<h3><a href=\"http://",
                                    Request.Url.Host,
                                    "/go.aspx?pid=",
                                    row["KeyID"].ToString(),
                                    "\" target=\"_blank\">",
                                    Clean.ApiTitle(row["ProductName"].ToString()),
                                    "</a></h3>"
                            });
                            // Same culture-dependent parse as the main product price. A bad value
                            // here also aborts the build through the catch.
                            this.productinfo.Text = this.productinfo.Text + "<h4>￥" + Convert.ToDouble(row["ProductPrice"].ToString()) + "</h4>";
                            this.productinfo.Text = this.productinfo.Text + "<p><a href=\"" + row["ProductUrl"].ToString() + "\" class=\"btn btn-primary\" role=\"button\">马上购买</a></p>";
                            this.productinfo.Text += "</div>";
                        }
                    }
                    this.productinfo.Text += "</div></div>";
                }
                // The title control is loaded only after all product markup is built. Its path
                // depends on the skin from the site row.
                this.Ph2.Controls.Add(this.TemplateControl.LoadControl("/skin/" + this.skin + "/webtitle.ascx"));
                this.db.ConnClose();
                return;
            }
            catch
            {
                // Every exception is swallowed here, including those from price parsing and
                // LoadControl. The connection is closed, and Ph2 stays empty if the failure came
                // before the control was added.
                this.db.ConnClose();
                return;
            }
        }
    }

    /// <summary>
    /// Each page instance creates its own Conn. Since a request gets a new page object, connections
    /// are not shared across requests through this field.
    /// </summary>
    public web_products()
    {
        this.db = new Conn();
    }

    /// <summary>
    /// All generated product HTML accumulates here through repeated appends to Text, in the order
    /// the queries run.
    /// </summary>
    protected Label productinfo;

    /// <summary>
    /// Receives the skin's webtitle.ascx control at the end of a successful build.
    /// </summary>
    protected PlaceHolder Ph2;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    private string _skin;

    private string _productname;

    private string _siteurl;

    private string _website;

    private string _siteid;

    private string _pid;

    private string _appkey;

    private string _productprice;

    private string _productsum;

    private string _producturl;

    private string _productpic;

    /// <summary>
    /// The connection wrapper; its conn member is passed to every SqlCommand, and
    /// ConnOpen/ConnClose bracket their use.
    /// </summary>
    private Conn db;

    protected string _siteor;

    protected string _outurl;

    /// <summary>
    /// Set from the Skin column of the site row. It is used in the buy-button image path and the
    /// webtitle.ascx path, so a missing site row leaves both paths with an empty segment.
    /// </summary>
    public string skin
    {
        get
        {
            return this._skin;
        }
        set
        {
            this._skin = value;
        }
    }

    /// <summary>
    /// Holds the last matched product's name after Page_Load, or null if no product row matched.
    /// </summary>
    public string productname
    {
        get
        {
            return this._productname;
        }
        set
        {
            this._productname = value;
        }
    }

    public string siteurl
    {
        get
        {
            return this._siteurl;
        }
        set
        {
            this._siteurl = value;
        }
    }

    public string website
    {
        get
        {
            return this._website;
        }
        set
        {
            this._website = value;
        }
    }

    public string siteid
    {
        get
        {
            return this._siteid;
        }
        set
        {
            this._siteid = value;
        }
    }

    /// <summary>
    /// Read from the Pid column of the site row. It is not otherwise used within Page_Load.
    /// </summary>
    public string pid
    {
        get
        {
            return this._pid;
        }
        set
        {
            this._pid = value;
        }
    }

    public string productprice
    {
        get
        {
            return this._productprice;
        }
        set
        {
            this._productprice = value;
        }
    }

    public string productsum
    {
        get
        {
            return this._productsum;
        }
        set
        {
            this._productsum = value;
        }
    }

    public string producturl
    {
        get
        {
            return this._producturl;
        }
        set
        {
            this._producturl = value;
        }
    }

    public string productpic
    {
        get
        {
            return this._productpic;
        }
        set
        {
            this._productpic = value;
        }
    }

    /// <summary>
    /// Read from the AppKey column of the site row alongside the other site fields.
    /// </summary>
    public string appkey
    {
        get
        {
            return this._appkey;
        }
        set
        {
            this._appkey = value;
        }
    }
}
