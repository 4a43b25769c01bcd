/*
 * Shows a notice at most once per process. It tries a Windows Forms message box first and, if that
 * throws, writes text to the current web response. A separate static dictionary maps URL strings
 * to integers.
 */
using System.Web;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web.Script.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.XPath;
using System.Net.Sockets;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace Protection
{
    class ProtectionNotice
    {
        /// <summary>
        /// This is set before any display is attempted, so later calls do nothing even if both ways
        /// of showing the notice fail.
        /// </summary>
        static bool shown;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ShowOnce()
        {
            if (!shown)
            {
                shown = true;
                try
                {
                    System.Windows.Forms.MessageBox.Show(StringTable.Get(37292));
                }
                catch
                {
                    try
                    {
                        // Outside an HTTP request there is no current context, so the notice is
                        // silently dropped.
                        if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Response != null)
                        {
                            System.Web.HttpContext.Current.Response.Write(StringTable.Get(37458));
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }
    }
}

class LinkState
{
    /// <summary>
    /// This has no initializer, so it stays null until some code assigns it.
    /// </summary>
    internal static Dictionary<string, int> ProgressByUrl;
}
