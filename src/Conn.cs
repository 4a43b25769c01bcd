/*
 * Wraps ADO.NET access to a SQL Server database and the paged list rendering of ASP.NET WebForms
 * pages. Every helper first calls ConnOpen, which builds a fresh SqlConnection from a web.config
 * app setting into the shared conn field, then runs its command, and most helpers release the
 * connection in a finally through ConnClose. The paging methods load the whole result through
 * Xiandatads into a DataSet and give its first table to a PagedDataSource. They then clamp the
 * requested page taken from the query string, write navigation markup into a Label and bind a
 * Repeater. Each instance keeps its last connection, command, adapter and DataSet in public
 * fields, and later calls overwrite them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Runtime;
using System.Configuration;

public class Conn
{
    /// <summary>
    /// Connection of the most recent call; ConnOpen replaces it with a new instance every time, so
    /// it never refers to an earlier call's connection.
    /// </summary>
    public SqlConnection conn;
    public SqlConnection connmytime;
    /// <summary>
    /// Last command created by any helper; each helper overwrites it.
    /// </summary>
    public SqlCommand comm;
    public SqlCommand comm1;
    public SqlDataAdapter da;
    /// <summary>
    /// Reader returned by Xiandatadr; its connection stays open while it is in use.
    /// </summary>
    public SqlDataReader dr;
    /// <summary>
    /// Result of the last Xiandatads call, which Drop and the paging methods bind from.
    /// </summary>
    public DataSet ds;
    public DataView dv;
    public string _url;

    public Conn()
    {
        // The host and the two URL-encoded Powered values are placed in this string as
        // query-string values; because it reads HttpContext.Current, creating a Conn outside a
        // request throws NullReferenceException.
        _url = StringTable.Get(17430) + HttpContext.Current.Request.Url.Host + StringTable.Get(17526) + HttpContext.Current.Server.UrlEncode(Powered.powered) + StringTable.Get(17550) + HttpContext.Current.Server.UrlEncode(Powered.banben);
    }

    public void ConnOpen()
    {
        // The connection string is read from the application's web.config on every call; a missing
        // key makes .Value throw NullReferenceException before any connection exists.
        Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection AppConfig = config.AppSettings;
        // A new SqlConnection replaces whatever conn held, so an earlier connection has to be
        // closed by ConnClose before this call.
        conn = new SqlConnection(AppConfig.Settings[StringTable.Get(17204)].Value);
        if (conn.State != System.Data.ConnectionState.Open || conn.State != System.Data.ConnectionState.Broken)
        {
            conn.Open();
        }
        else
        {
            conn.Close();
            conn.Dispose();
        }

    }
    /// <summary>
    /// Closes and disposes conn; the helpers call it from finally blocks so the connection is
    /// released even when a command throws. ConnOpen must have run first, otherwise conn is null.
    /// </summary>
    public void ConnClose()
    {
        conn.Close();
        conn.Dispose();
    }

    /// <summary>
    /// Runs a statement that returns no rows; the finally closes the connection whether or not
    /// ExecuteNonQuery throws.
    /// </summary>
    public void Cmd(string strcmd)
    {
        this.ConnOpen();
        try
        {
            comm = new SqlCommand(strcmd, conn);
            comm.ExecuteNonQuery();
        }
        finally
        {
            this.ConnClose();
        }
    }
    /// <summary>
    /// Runs the statement, then runs a second fixed command on the same open connection and returns
    /// that command's scalar as an int. Because both share one connection, the second command runs
    /// in the same session. If it returns no rows, ExecuteScalar yields null and Convert.ToInt32
    /// gives 0; a DBNull value throws InvalidCastException.
    /// </summary>
    public int Cmdid(string strcmd)
    {
        this.ConnOpen();
        try
        {
            comm = new SqlCommand(strcmd, conn);
            comm.ExecuteNonQuery();
            comm1 = new SqlCommand(StringTable.Get(17570), conn);
            return Convert.ToInt32(comm1.ExecuteScalar());
        }
        finally
        {
            this.ConnClose();
        }
    }

    public int Countadmin(string adminuser)
    {
        this.ConnOpen();
        try
        {
            // Each single quote is doubled, so O'Neil becomes O''Neil inside the quoted literal; a
            // null name stays null and concatenates as an empty string.
            string safeuser = adminuser == null ? null : adminuser.Replace("'", "''");
            comm = new SqlCommand(StringTable.Get(17630) + safeuser + StringTable.Get(1736), conn);
            // ExecuteScalar returns the first column of the first row, so the count query must put
            // its number there.
            return Convert.ToInt32(comm.ExecuteScalar());
        }
        finally
        {
            this.ConnClose();
        }
    }
    /// <summary>
    /// 登录 cookie 里签过名的管理员名；没有 cookie 或 cookie 不是登录页签发的时为 null。
    /// 登录在关闭浏览器前一直有效，票据的过期时间不看
    /// </summary>
    public static string Adminuser(HttpCookie cookie)
    {
        // A null cookie makes cookie.Value throw, and a value that FormsAuthentication.Decrypt
        // cannot read also throws; the catch turns both cases into null.
        try
        {
            FormsAuthenticationTicket ticket = FormsAuthentication.Decrypt(cookie.Value);
            return ticket == null ? null : ticket.Name;
        }
        catch
        {
            return null;
        }
    }
    /// <summary>
    /// Binds a DropDownList to the rows of strsql, with strtext as the display column and strword
    /// as the value column, then adds a placeholder with an empty value at index 0.
    /// </summary>
    public void Drop(DropDownList DropDownList1, string strsql, string strtext, string strword)
    {
        this.Xiandatads(strsql);
        DropDownList1.DataTextField = strtext;
        DropDownList1.DataValueField = strword;
        DropDownList1.DataSource = ds;
        DropDownList1.DataBind();
        DropDownList1.Items.Insert(0, new ListItem(StringTable.Get(4616), ""));
        // FindByValue returns the first item whose value is empty, which is the placeholder just
        // inserted at index 0, so the placeholder starts selected.
        DropDownList1.Items.FindByValue("").Selected = true;
    }

    //绑定数据源
    public SqlDataReader Xiandatadr(string strcmd)
    {
        // No finally closes conn here, because a SqlDataReader can only read while its connection
        // is open; the connection stays open after the method returns until ConnClose runs on this
        // instance.
        this.ConnOpen();
        comm = new SqlCommand(strcmd, conn);
        dr = comm.ExecuteReader();
        return dr;
    }
    /// <summary>
    /// Fills a new DataSet with every row that strcmd returns. Fill receives a connection that is
    /// already open and leaves it open, so the finally closes it; the returned DataSet stays usable
    /// after the close.
    /// </summary>
    public DataSet Xiandatads(string strcmd, params SqlParameter[] parameters)
    {
        this.ConnOpen();
        try
        {
            comm = new SqlCommand(strcmd, conn);
            // An empty params array adds nothing, so plain SQL works; a SqlParameter that already
            // belongs to another command's collection makes AddRange throw ArgumentException.
            comm.Parameters.AddRange(parameters);
            da = new SqlDataAdapter();
            da.SelectCommand = comm;
            ds = new DataSet();
            da.Fill(ds);
        }
        finally
        {
            this.ConnClose();
        }
        return ds;
    }


    /// <summary>
    /// Returns the first column of the first row as an int; no rows gives null, which
    /// Convert.ToInt32 turns into 0.
    /// </summary>
    public int Count(string strcmd)
    {
        this.ConnOpen();
        try
        {
            comm = new SqlCommand(strcmd, conn);
            int count = Convert.ToInt32(comm.ExecuteScalar());
            comm.Dispose();
            return count;
        }
        finally
        {
            this.ConnClose();
            conn.Dispose();
        }
    }


    /// <summary>
    /// Shows ten rows per page and replaces fenye's text with a summary. When there are rows, the
    /// summary holds the total, message, url, the current page and the page count.
    /// </summary>
    public void Rdata(Repeater Repeater1, Label fenye, string message, string sql, string url, params SqlParameter[] parameters)
    {
        PagedDataSource pds = new PagedDataSource();
        // message is inserted as the table name, while sql is appended after it as a fragment;
        // only values inside sql can be passed as parameters.
        ds = this.Xiandatads("select * from " + message + " " + sql, parameters);
        pds.DataSource = ds.Tables[0].DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = 10;
        int curpage;
        // A missing page parameter means page 1; a non-numeric or out-of-range value makes
        // Convert.ToInt32 throw and also falls back to 1.
        if (HttpContext.Current.Request.QueryString[StringTable.Get(17710)] != null)
        {
            try
            {
                curpage = Convert.ToInt32(HttpContext.Current.Request.QueryString[StringTable.Get(17710)]);
            }
            catch
            {
                curpage = 1;
            }
        }
        else
        {
            curpage = 1;
        }
        // With 23 rows and a page size of 10 PageCount is 3, so a page of 50 becomes 3 and a page
        // of -2 becomes 1; the outer Max keeps the page at 1 even when there are no rows.
        curpage = Math.Max(1, Math.Min(curpage, pds.PageCount));
        pds.CurrentPageIndex = curpage - 1;
        int totalpagecount = pds.DataSourceCount;               //总记录数
        int pagesize = pds.PageSize;                            //分页大小
        // Ceiling division: 23 rows give 23/10+1 = 3 pages, 20 rows give exactly 2 and zero rows
        // give 0; the if/else below reaches the same value.
        int pagecount = ((totalpagecount % pagesize == 0) ? totalpagecount / pagesize : ((totalpagecount / pagesize) + 1));
        if (totalpagecount % pagesize == 0)
        {
            pagecount = totalpagecount / pagesize;
        }
        else
        {
            pagecount = totalpagecount / pagesize + 1;
        }
        // With no rows, a fixed message replaces the summary, so curpage and pagecount appear only
        // when at least one row exists.
        if (totalpagecount == 0)
        {
            fenye.Text = StringTable.Get(17722);
        }
        else
        {
            fenye.Text = StringTable.Get(17738) + totalpagecount + StringTable.Get(17794) + message + StringTable.Get(17814) + url + StringTable.Get(17894) + curpage.ToString() + StringTable.Get(17902) + pagecount.ToString() + StringTable.Get(17908);
        }
        // The Repeater is bound to the PagedDataSource, so it renders only the rows at
        // CurrentPageIndex, not the whole DataSet.
        Repeater1.DataSource = pds;
        Repeater1.DataBind();
    }


    /// <summary>
    /// Works like Rdata but takes a complete query and keeps the caller's page when the query
    /// string has none. Instead of a summary, it appends numbered page links to fenye's existing
    /// text.
    /// </summary>
    public void Mdefault(Repeater Repeater1, Label fenye, string sql, string url, int page)
    {
        PagedDataSource pds = new PagedDataSource();
        ds = this.Xiandatads(sql);
        pds.DataSource = ds.Tables[0].DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = 10;
        if (HttpContext.Current.Request.QueryString[StringTable.Get(17710)] != null)
        {
            try
            {
                page = Convert.ToInt32(HttpContext.Current.Request.QueryString[StringTable.Get(17710)]);
            }
            catch
            {
                page = 1;
            }
        }
        page = Math.Max(1, Math.Min(page, pds.PageCount));
        pds.CurrentPageIndex = page - 1;
        int totalpagecount = pds.DataSourceCount;               //总记录数
        int pagesize = pds.PageSize;                            //分页大小
        int pagecount = ((totalpagecount % pagesize == 0) ? totalpagecount / pagesize : ((totalpagecount / pagesize) + 1));
        if (totalpagecount % pagesize == 0)
        {
            pagecount = totalpagecount / pagesize;
        }
        else
        {
            pagecount = totalpagecount / pagesize + 1;
        }
        fenye.Text = fenye.Text + StringTable.Get(17934);
        // The link window holds up to nine pages around the current one: page 7 of 20 gives min 3
        // and max 11, and page 2 of 5 gives min 1 and max 5.
        int min = page - 4 < 1 ? 1 : page - 4;
        int max = page + 4 > pagecount ? pagecount : page + 4;
        // A separate link to page 1 is added only when the window does not already start there.
        if (min > 1)
        {
            fenye.Text = fenye.Text + StringTable.Get(17976) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + url + StringTable.Get(18024) + 1 + StringTable.Get(18030);
        }
        // With zero rows pagecount is 0 while page is 1, so max is 0 and no numbered link is
        // written.
        for (int i = min; i < max + 1; i++)
        {
            if (page == i)
            {
                // The current page is written with its own fixed markup and carries no host or
                // url, so it is not a link.
                fenye.Text = fenye.Text + StringTable.Get(18090) + i + StringTable.Get(18154);
            }
            else
            {
                fenye.Text = fenye.Text + StringTable.Get(18168) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + url + StringTable.Get(18024) + i + StringTable.Get(18204) + i + StringTable.Get(18154);
            }
        }
        // A separate link to the last page is added only when the window stops before it, for
        // example max 11 of 20.
        if (pagecount > max)
        {
            fenye.Text = fenye.Text + StringTable.Get(18222) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + url + StringTable.Get(18024) + pagecount + StringTable.Get(18204) + pagecount + StringTable.Get(18154);
        }
        fenye.Text = fenye.Text + StringTable.Get(18298);
        Repeater1.DataSource = pds;
        Repeater1.DataBind();
    }

    /// <summary>
    /// Pages like Mdefault, but the page size comes from an app setting, and word and the encoded
    /// keywords go into every page link.
    /// </summary>
    public void Search(Repeater Repeater1, Label fenye, string sql, string keywords, string word, int page, params SqlParameter[] parameters)
    {
        // Keywords are HTML-attribute-encoded once, here, before they are placed into the link
        // markup below.
        keywords = HttpUtility.HtmlAttributeEncode(keywords);
        Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection AppConfig = config.AppSettings;
        PagedDataSource pds = new PagedDataSource();
        ds = this.Xiandatads(sql, parameters);
        pds.DataSource = ds.Tables[0].DefaultView;
        pds.AllowPaging = true;
        // A missing setting makes .Value throw NullReferenceException, and a non-numeric value
        // makes Convert.ToInt32 throw FormatException.
        pds.PageSize = Convert.ToInt32(AppConfig.Settings[StringTable.Get(4896)].Value);
        if (HttpContext.Current.Request.QueryString[StringTable.Get(17710)] != null)
        {
            try
            {
                page = Convert.ToInt32(HttpContext.Current.Request.QueryString[StringTable.Get(17710)]);
            }
            catch
            {
                page = 1;
            }
        }
        page = Math.Max(1, Math.Min(page, pds.PageCount));
        pds.CurrentPageIndex = page - 1;
        int totalpagecount = pds.DataSourceCount;               //总记录数
        int pagesize = pds.PageSize;                            //分页大小
        int pagecount = ((totalpagecount % pagesize == 0) ? totalpagecount / pagesize : ((totalpagecount / pagesize) + 1));
        if (totalpagecount % pagesize == 0)
        {
            pagecount = totalpagecount / pagesize;
        }
        else
        {
            pagecount = totalpagecount / pagesize + 1;
        }
        fenye.Text = fenye.Text + StringTable.Get(17934);
        int min = page - 4 < 1 ? 1 : page - 4;
        int max = page + 4 > pagecount ? pagecount : page + 4;
        if (min > 1)
        {
            fenye.Text = fenye.Text + StringTable.Get(17976) + HttpContext.Current.Request.Url.Host + StringTable.Get(11688) + word + StringTable.Get(11688) + keywords + StringTable.Get(18030);
        }
        for (int i = min; i < max + 1; i++)
        {
            if (page == i)
            {
                fenye.Text = fenye.Text + StringTable.Get(18090) + i + StringTable.Get(18154);
            }
            else
            {
                fenye.Text = fenye.Text + StringTable.Get(18168) + HttpContext.Current.Request.Url.Host + StringTable.Get(11688) + word + StringTable.Get(11688) + keywords + StringTable.Get(18024) + i + StringTable.Get(18314) + i + StringTable.Get(18154);
            }
        }
        if (pagecount > max)
        {
            fenye.Text = fenye.Text + StringTable.Get(18222) + HttpContext.Current.Request.Url.Host + StringTable.Get(11688) + word + StringTable.Get(11688) + keywords + StringTable.Get(18024) + pagecount + StringTable.Get(18314) + pagecount + StringTable.Get(18154);
        }
        fenye.Text = fenye.Text + StringTable.Get(18298);
        Repeater1.DataSource = pds;
        Repeater1.DataBind();
    }
    /// <summary>
    /// Uses the same paging as Search, but reads the page size from a different app setting and
    /// puts the integer tagid in the links where Search puts keywords.
    /// </summary>
    public void Tags(Repeater Repeater1, Label fenye, string sql, int tagid, string word, int page)
    {
        Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection AppConfig = config.AppSettings;
        PagedDataSource pds = new PagedDataSource();
        ds = this.Xiandatads(sql);
        pds.DataSource = ds.Tables[0].DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = Convert.ToInt32(AppConfig.Settings[StringTable.Get(4766)].Value);
        if (HttpContext.Current.Request.QueryString[StringTable.Get(17710)] != null)
        {
            try
            {
                page = Convert.ToInt32(HttpContext.Current.Request.QueryString[StringTable.Get(17710)]);
            }
            catch
            {
                page = 1;
            }
        }
        page = Math.Max(1, Math.Min(page, pds.PageCount));
        pds.CurrentPageIndex = page - 1;
        int totalpagecount = pds.DataSourceCount;               //总记录数
        int pagesize = pds.PageSize;                            //分页大小
        int pagecount = ((totalpagecount % pagesize == 0) ? totalpagecount / pagesize : ((totalpagecount / pagesize) + 1));
        if (totalpagecount % pagesize == 0)
        {
            pagecount = totalpagecount / pagesize;
        }
        else
        {
            pagecount = totalpagecount / pagesize + 1;
        }
        fenye.Text = fenye.Text + StringTable.Get(17934);
        int min = page - 4 < 1 ? 1 : page - 4;
        int max = page + 4 > pagecount ? pagecount : page + 4;
        if (min > 1)
        {
            fenye.Text = fenye.Text + StringTable.Get(17976) + HttpContext.Current.Request.Url.Host + StringTable.Get(11688) + word + StringTable.Get(11688) + tagid + StringTable.Get(18030);
        }
        for (int i = min; i < max + 1; i++)
        {
            if (page == i)
            {
                fenye.Text = fenye.Text + StringTable.Get(18090) + i + StringTable.Get(18154);
            }
            else
            {
                fenye.Text = fenye.Text + StringTable.Get(18168) + HttpContext.Current.Request.Url.Host + StringTable.Get(11688) + word + StringTable.Get(11688) + tagid + StringTable.Get(18024) + i + StringTable.Get(18314) + i + StringTable.Get(18154);
            }
        }
        if (pagecount > max)
        {
            fenye.Text = fenye.Text + StringTable.Get(18222) + HttpContext.Current.Request.Url.Host + StringTable.Get(11688) + word + StringTable.Get(11688) + tagid + StringTable.Get(18024) + pagecount + StringTable.Get(18314) + pagecount + StringTable.Get(18154);
        }
        fenye.Text = fenye.Text + StringTable.Get(18298);
        Repeater1.DataSource = pds;
        Repeater1.DataBind();
    }
    /// <summary>
    /// Uses the same link layout as Tags with a fixed page size of 8, and puts a different fixed
    /// fragment before word in each link.
    /// </summary>
    public void Mlist(Repeater Repeater1, Label fenye, string sql, int tagid, string word, int page)
    {
        Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection AppConfig = config.AppSettings;
        PagedDataSource pds = new PagedDataSource();
        ds = this.Xiandatads(sql);
        pds.DataSource = ds.Tables[0].DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = 8;
        if (HttpContext.Current.Request.QueryString[StringTable.Get(17710)] != null)
        {
            try
            {
                page = Convert.ToInt32(HttpContext.Current.Request.QueryString[StringTable.Get(17710)]);
            }
            catch
            {
                page = 1;
            }
        }
        page = Math.Max(1, Math.Min(page, pds.PageCount));
        pds.CurrentPageIndex = page - 1;
        int totalpagecount = pds.DataSourceCount;               //总记录数
        int pagesize = pds.PageSize;                            //分页大小
        int pagecount = ((totalpagecount % pagesize == 0) ? totalpagecount / pagesize : ((totalpagecount / pagesize) + 1));
        if (totalpagecount % pagesize == 0)
        {
            pagecount = totalpagecount / pagesize;
        }
        else
        {
            pagecount = totalpagecount / pagesize + 1;
        }
        fenye.Text = fenye.Text + StringTable.Get(17934);
        int min = page - 4 < 1 ? 1 : page - 4;
        int max = page + 4 > pagecount ? pagecount : page + 4;
        if (min > 1)
        {
            fenye.Text = fenye.Text + StringTable.Get(17976) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + word + StringTable.Get(11688) + tagid + StringTable.Get(18030);
        }
        for (int i = min; i < max + 1; i++)
        {
            if (page == i)
            {
                fenye.Text = fenye.Text + StringTable.Get(18090) + i + StringTable.Get(18154);
            }
            else
            {
                fenye.Text = fenye.Text + StringTable.Get(18168) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + word + StringTable.Get(11688) + tagid + StringTable.Get(18024) + i + StringTable.Get(18314) + i + StringTable.Get(18154);
            }
        }
        if (pagecount > max)
        {
            fenye.Text = fenye.Text + StringTable.Get(18222) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + word + StringTable.Get(11688) + tagid + StringTable.Get(18024) + pagecount + StringTable.Get(18314) + pagecount + StringTable.Get(18154);
        }
        fenye.Text = fenye.Text + StringTable.Get(18298);
        Repeater1.DataSource = pds;
        Repeater1.DataBind();
    }
    /// <summary>
    /// Combines Search's encoded keywords with Mlist's fixed page size of 8 and its link prefix; it
    /// takes no SqlParameter values, so sql runs as given.
    /// </summary>
    public void Msearch(Repeater Repeater1, Label fenye, string sql, string keywords, string word, int page)
    {
        keywords = HttpUtility.HtmlAttributeEncode(keywords);
        Configuration config = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
        AppSettingsSection AppConfig = config.AppSettings;
        PagedDataSource pds = new PagedDataSource();
        ds = this.Xiandatads(sql);
        pds.DataSource = ds.Tables[0].DefaultView;
        pds.AllowPaging = true;
        pds.PageSize = 8;
        if (HttpContext.Current.Request.QueryString[StringTable.Get(17710)] != null)
        {
            try
            {
                page = Convert.ToInt32(HttpContext.Current.Request.QueryString[StringTable.Get(17710)]);
            }
            catch
            {
                page = 1;
            }
        }
        page = Math.Max(1, Math.Min(page, pds.PageCount));
        pds.CurrentPageIndex = page - 1;
        int totalpagecount = pds.DataSourceCount;               //总记录数
        int pagesize = pds.PageSize;                            //分页大小
        int pagecount = ((totalpagecount % pagesize == 0) ? totalpagecount / pagesize : ((totalpagecount / pagesize) + 1));
        if (totalpagecount % pagesize == 0)
        {
            pagecount = totalpagecount / pagesize;
        }
        else
        {
            pagecount = totalpagecount / pagesize + 1;
        }
        fenye.Text = fenye.Text + StringTable.Get(17934);
        int min = page - 4 < 1 ? 1 : page - 4;
        int max = page + 4 > pagecount ? pagecount : page + 4;
        if (min > 1)
        {
            fenye.Text = fenye.Text + StringTable.Get(17976) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + word + StringTable.Get(11688) + keywords + StringTable.Get(18030);
        }
        for (int i = min; i < max + 1; i++)
        {
            if (page == i)
            {
                fenye.Text = fenye.Text + StringTable.Get(18090) + i + StringTable.Get(18154);
            }
            else
            {
                fenye.Text = fenye.Text + StringTable.Get(18168) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + word + StringTable.Get(11688) + keywords + StringTable.Get(18024) + i + StringTable.Get(18314) + i + StringTable.Get(18154);
            }
        }
        if (pagecount > max)
        {
            fenye.Text = fenye.Text + StringTable.Get(18222) + HttpContext.Current.Request.Url.Host + StringTable.Get(18014) + word + StringTable.Get(11688) + keywords + StringTable.Get(18024) + pagecount + StringTable.Get(18314) + pagecount + StringTable.Get(18154);
        }
        fenye.Text = fenye.Text + StringTable.Get(18298);
        Repeater1.DataSource = pds;
        Repeater1.DataBind();
    }
}
