/*
 * On the first load, checks the admin cookie, then fills eight count labels and a banner. The
 * eight scalar queries run in turn on the one connection that ConnObj opens, and the connection is
 * closed once all of them have run.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;



public partial class admin_right : System.Web.UI.Page
{
    Conn ConnObj;
    public admin_right()
    {
        ConnObj = new Conn();//实例化Conn类
    }
    //=========================================
    //页面加载 Start
    //=========================================                                
    protected void Page_Load(object sender, EventArgs e)
    {

        // Postbacks skip both the cookie check and the queries, and the labels keep their text
        // through view state.
        if (!Page.IsPostBack)
        {

            if (Conn.Adminuser(Request.Cookies[StringTable.Get(0)]) == null)
            {
                Response.Write(StringTable.Get(22));
                // return only leaves Page_Load, so the rest of the page lifecycle still runs and
                // renders the page after this text.
                return;
            }
            else
            {
                // The connection must be open before the first ExecuteScalar, because these
                // commands are only bound to ConnObj.conn and do not open it.
                ConnObj.ConnOpen();

                SqlCommand cmdproductcount = new SqlCommand(StringTable.Get(5002), ConnObj.conn);//产品统计
                SqlCommand cmdproducttoday = new SqlCommand(StringTable.Get(5080), ConnObj.conn);//产品今日
                SqlCommand cmdsitecount = new SqlCommand(StringTable.Get(5246), ConnObj.conn);//网站统计
                SqlCommand cmdsitetoday = new SqlCommand(StringTable.Get(5312), ConnObj.conn);//网站今日
                SqlCommand cmdtbkeycount = new SqlCommand(StringTable.Get(5460), ConnObj.conn);//关键词统计
                SqlCommand cmdtbkeytoday = new SqlCommand(StringTable.Get(5522), ConnObj.conn);//关键词今日                
                SqlCommand cmdsearchcount = new SqlCommand(StringTable.Get(5664), ConnObj.conn);//搜索统计
                SqlCommand cmdsearchtoday = new SqlCommand(StringTable.Get(5738), ConnObj.conn);//搜索今日

                // Convert.ToInt32 turns a null scalar into 0 but throws on DBNull. A count of 12
                // gives the prefix, then "12", then the suffix from StringTable.Get(6030).
                productcount.Text = StringTable.Get(5898) + Convert.ToInt32(cmdproductcount.ExecuteScalar()) + StringTable.Get(6030);
                todayproduct.Text = StringTable.Get(5898) + Convert.ToInt32(cmdproducttoday.ExecuteScalar()) + StringTable.Get(6030);
                sitecount.Text = StringTable.Get(6056) + Convert.ToInt32(cmdsitecount.ExecuteScalar()) + StringTable.Get(6030);
                todaysite.Text = StringTable.Get(6056) + Convert.ToInt32(cmdsitetoday.ExecuteScalar()) + StringTable.Get(6030);
                keycount.Text = StringTable.Get(6158) + Convert.ToInt32(cmdtbkeycount.ExecuteScalar()) + StringTable.Get(6030);
                todaykey.Text = StringTable.Get(6158) + Convert.ToInt32(cmdtbkeytoday.ExecuteScalar()) + StringTable.Get(6030);
                searchcount.Text = StringTable.Get(6260) + Convert.ToInt32(cmdsearchcount.ExecuteScalar()) + StringTable.Get(6030);
                todaysearch.Text = StringTable.Get(6260) + Convert.ToInt32(cmdsearchtoday.ExecuteScalar()) + StringTable.Get(6030);

                ConnObj.conn.Close(); //关闭数据库连接
                // Placed after the close because it runs no query.
                message.Text = StringTable.Get(6368) + Powered.powered + StringTable.Get(6424) + Powered.banben + StringTable.Get(2724);//输出技术版权                                           
            }
        }
    }
}
