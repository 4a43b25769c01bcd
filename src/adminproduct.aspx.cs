using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using System.IO;

public partial class admin_adminproduct : System.Web.UI.Page
{
    Conn conn = new Conn();
    protected bool IsChecked;
    protected string _producturl;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Conn.Adminuser(Request.Cookies[ByTool.v("0")]) == null)
        {
            Response.Write(ByTool.v("22"));
            Response.End();
        }
        if (Convert.ToInt32(conn.Countadmin(Conn.Adminuser(Request.Cookies[ByTool.v("0")]))) == 0)
        {
            Response.Write(ByTool.v("22"));
            Response.End();
        }
        if (!Page.IsPostBack)
        {
            if (Request.QueryString[ByTool.v("1742")] == null)
            {
                int page = Convert.ToInt32(Clean.Encode(Request.QueryString[ByTool.v("16382")].ToString()));
                conn.Rdata(Repeater1, fenye, ByTool.v("16404"), ByTool.v("16414") + page + ByTool.v("16498"), ByTool.v("16570") + page + ByTool.v("594"));

            }
            else
            {
                keywords.Text = Server.UrlDecode(Clean.Encode(Request.QueryString[ByTool.v("1742")].ToString()));
                conn.Rdata(Repeater1, fenye, ByTool.v("16404"), ByTool.v("16630") + Server.UrlDecode(Clean.Encode(Request.QueryString[ByTool.v("1742")].ToString())) + ByTool.v("1944") + Server.UrlDecode(Clean.Encode(Request.QueryString[ByTool.v("1742")].ToString())) + ByTool.v("16734"), ByTool.v("16812") + Server.UrlEncode(Server.UrlDecode(Clean.Encode(Request.QueryString[ByTool.v("1742")].ToString()))) + ByTool.v("594"));
                
            }
            Submit2.Attributes.Add(ByTool.v("698"), ByTool.v("16870"));
        }
    }
    protected void Repeater1_ItemCreated(object sender, RepeaterItemEventArgs e)
    {
        if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
        {
            DataRowView drv = (DataRowView)e.Item.DataItem;
            HtmlInputCheckBox ck = (HtmlInputCheckBox)e.Item.FindControl(ByTool.v("2470"));
        }
    }
    protected void Submit2_ServerClick(object sender, EventArgs e)
    {
        conn.ConnOpen();
        foreach (RepeaterItem Item in Repeater1.Items)
        {

            IsChecked = ((HtmlInputCheckBox)Item.FindControl(ByTool.v("2470"))).Checked;
            HtmlInputHidden prid = (HtmlInputHidden)Item.FindControl(ByTool.v("16954"));
            HtmlInputHidden img = (HtmlInputHidden)Item.FindControl(ByTool.v("16976"));
            int _prid = Convert.ToInt32(prid.Value.ToString());
            if (IsChecked)
            {
                //删除图片
                if (img.Value != "" && !img.Value.Contains(ByTool.v("12926")))
                {
                    File.Delete(Server.MapPath(ByTool.v("1016") + img.Value));
                }

                conn.comm = new SqlCommand(ByTool.v("17000") + _prid.ToString() + "", conn.conn);
                conn.comm.ExecuteNonQuery();
            }
        }
        conn.ConnClose();
        Jscript.Url(Request.Url.AbsoluteUri);
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        Jscript.Url(ByTool.v("16812") + Server.UrlEncode(Clean.Encode(keywords.Text.ToString().Trim())));
    }
}
