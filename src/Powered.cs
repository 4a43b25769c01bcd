/*
 * Holds three public static text values, set once by the static constructor.
 */
using System.Web;

public class Powered
{
    public static  string  banben;
    public  static string powered;
    public static string website;
	public Powered()
	{
	}
    static Powered()
    {
        banben = "v20231227";
        powered="杉芝秋淘宝客免费版";
        website = "杉芝秋网络工作室";
    }
}
