/*
 * Serves an admin page that lists administrator accounts and lets the signed-in user add or delete
 * them. Page_Load checks the admin cookie on every request and fills ListBox1 on the first load
 * only. Submit1 inserts a new account with a hashed password, and Submit2 deletes the account
 * whose ID is selected in ListBox1; both write through the Conn made in the constructor.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.Collections.Generic;

public partial class admin_addadmin : System.Web.UI.Page
{
    #region	//实例化Conn类  
    Conn ConnObj;
    #endregion
    #region	//实例化列表类   
    List ListObj;
    #endregion
    #region	//构造函数   
    public admin_addadmin()
    {
        // ASP.NET builds a new page object for each request, so these helpers are not shared
        // between requests.
        ConnObj = new Conn();//实例化Conn类   
        ListObj = new List();//实例化列表类   
    }
    #endregion
    //=========================================
    //页面加载 Start
    //=========================================                                
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies[StringTable.Get(0)]) == null)
        {
            Response.Write(StringTable.Get(22));
            Response.End();
        }
        // A zero count from Countadmin stops the page just like a missing cookie, so both checks
        // must pass before either button handler runs.
        if (ConnObj.Countadmin(Conn.Adminuser(Request.Cookies[StringTable.Get(0)])) == 0)
        {
            Response.Write(StringTable.Get(22));
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            // Filling the list only on the first load lets view state keep it across postbacks, so
            // the selection is still there when Submit2 reads it.
            ListObj.Listadmin(ListBox1, StringTable.Get(6502), StringTable.Get(0), StringTable.Get(6578));//列出管理员列表 
        }
    }

    //=========================================
    //添加管理员 Start
    //=========================================
    protected void Submit1_ServerClick(object sender, EventArgs e)
    {
        string adminuserv = Clean.Encode(adminuser.Value.ToString());//获得填写的用户名
        // The stored hash is of the Clean.Encode output, not the raw field text.
        string adminpassv = FormsAuthentication.HashPasswordForStoringInConfigFile(Clean.Encode(adminpass.Value).ToString(), StringTable.Get(6596));//获得填写的密码

        ConnObj.Cmd(StringTable.Get(6606) + adminuserv + StringTable.Get(3990) + adminpassv + StringTable.Get(4018));//并添加到数据库

        Jscript.Alert(StringTable.Get(6710));//弹出确认提示框  
        Jscript.Url(Request.Url.AbsoluteUri);//提示确认完成后跳转到当前页面
    }
    //=========================================
    //添加管理员 End 
    //=========================================


    //=========================================
    //删除管理员 Start
    //=========================================                                
    protected void Submit2_ServerClick(object sender, EventArgs e)
    {
        // SelectedIndex is -1 when nothing is chosen, so the click does nothing instead of failing
        // in Convert.ToInt32.
        if (ListBox1.SelectedIndex < 0)
        {
            return;
        }
        int ListBoxID = Convert.ToInt32(ListBox1.SelectedValue.ToString());//实例化ListBoxID整数变量
        ConnObj.Cmd(StringTable.Get(6730) + ListBoxID);//删除指定ID记录

        Jscript.Alert(StringTable.Get(6804));//弹出确认提示框  
        Jscript.Url(Request.Url.AbsoluteUri);//提示确认完成后跳转到当前页面
    }
    //=========================================
    //删除管理员 End
    //=========================================
}
