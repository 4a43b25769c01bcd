/// <summary>
/// Page that, on first load, reads an id, a width and a height from the query string, reads the
/// picture name stored for that id, and passes the size and the picture's path to
/// Publicconfig.CreateThumbnail. Without the id key it calls Jscript.Url and stops. A name
/// containing a certain marker text is passed as it stands; any other is first mapped to a server
/// path under a fixed prefix.
/// </summary>
public class web_spic : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {
    private Conn conn;
    private Publicconfig pc;
    
    protected void Page_Load(object sender, System.EventArgs e)
    {        if (!this.Page.IsPostBack)
        {
            // Only the id key is checked; a missing width or height key fails at ToString below.
            if (Request.QueryString[StringTable.Get(16954)] == null) { Jscript.Url(StringTable.Get(37120)); return; }
            
            int pid = System.Convert.ToInt32(Clean.Encode(Request.QueryString[StringTable.Get(16954)].ToString()));
            int W = System.Convert.ToInt32(Clean.Encode(Request.QueryString[StringTable.Get(37172)].ToString()));
            int H = System.Convert.ToInt32(Clean.Encode(Request.QueryString[StringTable.Get(37178)].ToString()));            
            string picname = "";
            conn.Xiandatadr(StringTable.Get(37184) + pid);
            try
            {
                // When no row matches, picname stays empty and the thumbnail call below still
                // runs.
                if (conn.dr.Read())
                {
                    picname = conn.dr[StringTable.Get(16976)].ToString();
                    conn.dr.Close();
                    conn.ConnClose();
                }
            }
            catch
            {
                conn.dr.Close();
                conn.ConnClose();
            }

            if (picname.Contains(StringTable.Get(20922)))
            { pc.CreateThumbnail(W, H, picname, StringTable.Get(20954)); }
            else
            {  pc.CreateThumbnail(W, H, Server.MapPath(StringTable.Get(11688) + picname), StringTable.Get(20954)); }
        }
    }
protected System.Web.Profile.DefaultProfile Profile {
            get {
                return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected System.Web.HttpApplication ApplicationInstance {
            get {
                return this.Context.ApplicationInstance;
            }
        }

    public web_spic() {
        yP6NLqZUxhKcyfpkPa.y4eT1HarLxkdD5mlmv.rj9yk5lzDhi9Q();
        conn = new Conn();
pc=new Publicconfig();}
}
