/*
 * Fills ASP.NET list controls from two kinds of source: the names of files or subfolders under a
 * server-mapped path, and rows from SQL run through the shared Conn field. Each database method
 * reads its rows from dbconn.ds. Each then puts a placeholder item with value 0 at the top and
 * selects it. Listsite and Listsite1 also call dbconn.Count once per row to build each item's
 * text. Listuserhot needs no data and adds fixed entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.IO;
using System.Data;
using System.Web.UI.WebControls;

public class List
{
    /// <summary>
    /// Shared by all methods of this instance; the database methods read their results from its ds
    /// after each query.
    /// </summary>
    Conn dbconn = new Conn();
	public List()
	{
	}
    /// <summary>
    /// 清单--文件
    /// </summary>
    /// <param name="ListBox1">清单名称</param>
    /// <param name="strfilepath">清单指向的对象</param>
    public void Listfile(ListBox ListBox1, string strfilepath)
    {
        //调用数据表
        DataTable objdt = new DataTable();//定义表的对象
        //给datatable添加一个datacolumn列
        objdt.Columns.Add(new DataColumn("FileName", typeof(string)));
        // MapPath turns the virtual path into a physical folder; GetFiles with no arguments lists
        // only the files directly in it, not those in subfolders.
        DirectoryInfo d = new DirectoryInfo(HttpContext.Current.Server.MapPath(strfilepath));
        DataRowCollection drc = objdt.Rows;
        // The blank row goes in before the files, so the first item of the list box is an empty
        // entry ahead of the file names.
        drc.Add(new Object[] { "" });//给drc添加一行空数据
        foreach (FileInfo FileName in d.GetFiles())//增加每个文件
        {
            DataRow dr = objdt.NewRow();
            dr[0] = FileName;
            objdt.Rows.Add(dr);
        }

        // Text and value both come from the one column, so each item's value equals its shown
        // text.
        ListBox1.DataSource = objdt;
        ListBox1.DataTextField = ("FileName");
        ListBox1.DataValueField = ("FileName");
        ListBox1.DataBind();
    }
    /// <summary>
    /// 清单--文件夹
    /// </summary>
    /// <param name="ListBox1">清单名称</param>
    /// <param name="strfilepath">清单指向的对象</param>
    public void Listskin(DropDownList ListBox1, string strfilepath)
    {
        //调用数据表
        DataTable objdt = new DataTable();//定义表的对象
        //给datatable添加一个datacolumn列
        objdt.Columns.Add(new DataColumn("FileName", typeof(string)));
        DirectoryInfo dirParent = new DirectoryInfo(HttpContext.Current.Server.MapPath(strfilepath));
        // Only direct subfolders are listed, and unlike Listfile no blank first row is added, so
        // the first folder is the drop-down's default choice.
        DirectoryInfo[] subDir = dirParent.GetDirectories();// 获取子目录。GetDirectories得到目录下的所有文件夹名称
        foreach (DirectoryInfo dir in subDir)
        {
            DataRow dr = objdt.NewRow();
            dr[0] = dir;
            objdt.Rows.Add(dr);
        }


        ListBox1.DataSource = objdt;
        ListBox1.DataTextField = ("FileName");
        ListBox1.DataValueField = ("FileName");
        ListBox1.DataBind();
    }
    /// <summary>
    /// 清单--用户
    /// </summary>
    /// <param name="DropDownList1"></param>
    /// <param name="sql"></param>
    public void alimamauser(DropDownList DropDownList1, string sql)
    {
        dbconn.Xiandatads(sql);
        DropDownList1.DataTextField = ("nickname");
        DropDownList1.DataValueField = ("userid");
        DropDownList1.DataSource = dbconn.ds;
        DropDownList1.DataBind();
        // The placeholder is inserted after DataBind, which would otherwise clear it. FindByValue
        // returns the first match, so the placeholder at index 0 is selected even if a bound row
        // also has value 0.
        DropDownList1.Items.Insert(0, new ListItem("請選擇", "0"));
        DropDownList1.Items.FindByValue("0").Selected = true;
    }
    /// <summary>
    /// 清单--分类
    /// </summary>
    /// <param name="DropDownList1"></param>
    /// <param name="sql"></param>
    public void Listclass(DropDownList DropDownList1, string sql)
    {
        dbconn.Xiandatads(sql);
        DropDownList1.DataTextField = ("typename");
        DropDownList1.DataValueField = ("typeid");
        DropDownList1.DataSource = dbconn.ds;
        DropDownList1.DataBind();
        // Same placeholder rule as alimamauser: inserted after binding and selected by its value
        // 0.
        DropDownList1.Items.Insert(0, new ListItem("請選擇", "0"));
        DropDownList1.Items.FindByValue("0").Selected = true;
    }
    /// <summary>
    /// 清单--分类
    /// </summary>
    /// <param name="DropDownList1"></param>
    /// <param name="sql"></param>
    public void Listsite(DropDownList DropDownList1, string sql)
    {
        // Opened outside the try, so if opening fails the finally block is never reached.
        dbconn.ConnOpen();
        try
        {
            dbconn.comm = new SqlCommand(sql, dbconn.conn);
            dbconn.da = new SqlDataAdapter();
            dbconn.da.SelectCommand = dbconn.comm;
            dbconn.ds = new DataSet();
            // The rows are kept under the table name newsdata. The loop below reads them after the
            // connection is closed, which works because a filled DataSet needs no open connection.
            dbconn.da.Fill(dbconn.ds, "newsdata");
        }
        finally
        {
            // 查询完就关闭：下面每行的 Count 各自打开、关闭连接，会换掉 dbconn.conn
            dbconn.ConnClose();
        }
        // Each item is inserted at index i, which appends in row order when the list starts empty;
        // any items already present end up after them.
        for (int i = 0; i < dbconn.ds.Tables["newsdata"].Rows.Count; i++)
        {
            string strcount = "" + dbconn.Count("" + dbconn.ds.Tables["newsdata"].Rows[i]["typeid"].ToString() + "") + "";
            // The text joins the count, the typeid and the typename with no separator, while the
            // value is the typeid alone: for typeid 3, typename News and a count of 12, the text
            // is 123News and the value 3.
            DropDownList1.Items.Insert(i, new ListItem(strcount + "" + dbconn.ds.Tables["newsdata"].Rows[i]["typeid"].ToString() + "" + dbconn.ds.Tables["newsdata"].Rows[i]["typename"].ToString(), dbconn.ds.Tables["newsdata"].Rows[i]["typeid"].ToString()));
        }
        // Inserted after the loop so it lands above every row item.
        DropDownList1.Items.Insert(0, new ListItem("請選擇", "0"));
        DropDownList1.Items.FindByValue("0").Selected = true;
    }
    /// <summary>
    /// 清单--分类
    /// </summary>
    /// <param name="DropDownList1"></param>
    /// <param name="sql"></param>
    public void Listsite1(DropDownList DropDownList1, string sql)
    {
        // Listsite1 repeats Listsite step for step, including the newsdata table name and the
        // per-row Count call.
        dbconn.ConnOpen();
        try
        {
            dbconn.comm = new SqlCommand(sql, dbconn.conn);
            dbconn.da = new SqlDataAdapter();
            dbconn.da.SelectCommand = dbconn.comm;
            dbconn.ds = new DataSet();
            dbconn.da.Fill(dbconn.ds, "newsdata");
        }
        finally
        {
            // 查询完就关闭：下面每行的 Count 各自打开、关闭连接，会换掉 dbconn.conn
            dbconn.ConnClose();
        }
        for (int i = 0; i < dbconn.ds.Tables["newsdata"].Rows.Count; i++)
        {
            string strcount = "" + dbconn.Count("" + dbconn.ds.Tables["newsdata"].Rows[i]["typeid"].ToString() + "") + "";
            DropDownList1.Items.Insert(i, new ListItem(strcount + "" + dbconn.ds.Tables["newsdata"].Rows[i]["typeid"].ToString() + "" + dbconn.ds.Tables["newsdata"].Rows[i]["typename"].ToString(), dbconn.ds.Tables["newsdata"].Rows[i]["typeid"].ToString()));
        }
        DropDownList1.Items.Insert(0, new ListItem("請選擇", "0"));
        DropDownList1.Items.FindByValue("0").Selected = true;
    }
    /// <summary>
    /// 清单--管理
    /// </summary>
    /// <param name="ListBox1"></param>
    /// <param name="strsql"></param>
    /// <param name="strtext"></param>
    /// <param name="strword"></param>
    public void Listadmin(ListBox ListBox1, string strsql, string strtext, string strword)
    {
        // Unlike the other database lists, the caller names the text and value columns, and the
        // placeholder reads 已有 instead of 請選擇.
        dbconn.Xiandatads(strsql);
        ListBox1.DataTextField = strtext;
        ListBox1.DataValueField = strword;
        ListBox1.DataSource = dbconn.ds;
        ListBox1.DataBind();
        ListBox1.Items.Insert(0, new ListItem("已有", "0"));
        ListBox1.Items.FindByValue("0").Selected = true;
    }
    /// <summary>
    /// 清单--用户等级
    /// </summary>
    /// <param name="DropDownList1"></param>
    public void Listuserhot(DropDownList DropDownList1)
    {
        // Values run from 0 to 20, and each is inserted at the index equal to its value, so index
        // and value match when the list starts empty. Several labels appear twice with different
        // values, so entries must be told apart by value, not by text.
        DropDownList1.Items.Insert(0, new ListItem("申請", "0"));
        DropDownList1.Items.Insert(1, new ListItem("初级会员", "1"));
        DropDownList1.Items.Insert(2, new ListItem("推广会员", "2"));
        DropDownList1.Items.Insert(3, new ListItem("分销员", "3"));
        DropDownList1.Items.Insert(4, new ListItem("执行总监", "4"));
        DropDownList1.Items.Insert(5, new ListItem("事业部", "5"));
        DropDownList1.Items.Insert(6, new ListItem("实习区域代理", "6"));
        DropDownList1.Items.Insert(7, new ListItem("区域代理", "7"));
        DropDownList1.Items.Insert(8, new ListItem("总代理", "8"));
        DropDownList1.Items.Insert(9, new ListItem("申请", "9"));
        DropDownList1.Items.Insert(10, new ListItem("初级会员", "10"));
        DropDownList1.Items.Insert(11, new ListItem("推广会员", "11"));
        DropDownList1.Items.Insert(12, new ListItem("分销员", "12"));
        DropDownList1.Items.Insert(13, new ListItem("执行总监", "13"));
        DropDownList1.Items.Insert(14, new ListItem("首席执行官", "14"));
        DropDownList1.Items.Insert(15, new ListItem("事业部", "15"));
        DropDownList1.Items.Insert(16, new ListItem("实习区域代理", "16"));
        DropDownList1.Items.Insert(17, new ListItem("区域代理", "17"));
        DropDownList1.Items.Insert(18, new ListItem("高级代理", "18"));
        DropDownList1.Items.Insert(19, new ListItem("总代理", "19"));
        DropDownList1.Items.Insert(20, new ListItem("创始人", "20"));
        // Selects the entry with value 0, the first one inserted.
        DropDownList1.Items.FindByValue("0").Selected = true;
    }
}
