/*
 * Loads and saves the header and footer templates in a skin's User/skin/skin-name/skin.xml through
 * a TextBox. The header lives in the first skina element and the footer in the second. header and
 * footer copy that text into the box, while editheader and editfooter write the box's text back
 * and overwrite skin.xml.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;


public class Xmlpath
{
    public Xmlpath()
    {

    }
    public void header(TextBox txt, string skin)
    {
        XmlDocument myDoc = new XmlDocument();
        myDoc.Load(HttpContext.Current.Server.MapPath("User/skin/" + skin + "/skin.xml"));
        XmlNodeList LinkList = myDoc.SelectNodes("/skin/skina");//取得指向所有skina元素的节点列表
        // The text passes through Clean.Decode. A missing skina or header node makes this line
        // dereference null and throw.
        txt.Text = Clean.Decode(LinkList[0].SelectSingleNode("header").InnerText);
    }
    public void footer(TextBox txt, string skin)
    {
        XmlDocument myDoc = new XmlDocument();
        myDoc.Load(HttpContext.Current.Server.MapPath("User/skin/" + skin + "/skin.xml"));
        XmlNodeList LinkList = myDoc.SelectNodes("/skin/skina");//取得指向所有skina元素的节点列表
        txt.Text = Clean.Decode(LinkList[1].SelectSingleNode("footer").InnerText);
    }




    public void editheader(TextBox txt, string skin)
    {
        XmlDocument myDoc = new XmlDocument();
        myDoc.Load(HttpContext.Current.Server.MapPath("User/skin/" + skin + "/skin.xml"));
        XmlNodeList LinkList = myDoc.SelectNodes("/skin/skina");//取得指向所有skina元素的节点列表
        // The box's text is passed through Clean.Decode before it is stored, and Save rewrites the
        // whole file.
        LinkList[0].SelectSingleNode("header").InnerText = Clean.Decode(txt.Text);
        myDoc.Save(HttpContext.Current.Server.MapPath("User/skin/" + skin + "/skin.xml"));
    }


    public void editfooter(TextBox txt, string skin)
    {
        XmlDocument myDoc = new XmlDocument();
        myDoc.Load(HttpContext.Current.Server.MapPath("User/skin/" + skin + "/skin.xml"));
        XmlNodeList LinkList = myDoc.SelectNodes("/skin/skina");//取得指向所有skina元素的节点列表

        LinkList[1].SelectSingleNode("footer").InnerText = Clean.Decode(txt.Text);
        myDoc.Save(HttpContext.Current.Server.MapPath("User/skin/" + skin + "/skin.xml"));
    }
}
