/*
 * Asks an HTTP service about a work number, reads one field of the reply as either a status code
 * or a web address, and starts a browser on that address. It is exposed to COM callers. Return
 * values are -3 for a failed request, an empty reply or an unusable address; -1, -2 or 0 when the
 * service sends them; and 1 once the browser has been started.
 */
using System;
using System.Text;
using System.Net;
using System.Runtime.InteropServices;

namespace solnora
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("0D288B13-850D-4957-9429-417B5844F474")]
    public class MICommon:IMICommon
    {
       public int openBrowser(string workNumber, string browerPath = null)
        {
            string reply = "";
            try
            {
                 // The server base comes from SOLNORA_SERVER when that variable is set. A null
                 // work number is sent as an empty value, and the value is escaped so it stays one
                 // query parameter.
                 reply = getRequest((Environment.GetEnvironmentVariable("SOLNORA_SERVER") ?? "http://192.168.0.44:9500") + "/api/auth/getViolationByWorkNumber?workNumber=" + Uri.EscapeDataString(workNumber ?? ""));
            }
            catch (Exception)
            {
                // Any failure from the request, whether network, HTTP status or reading, ends up
                // here.
                return -3;
            }
            
            if(reply == null || string.IsNullOrEmpty(reply))
            {
                return -3;
            }
            else
            {
                // This reads the reply as text, not JSON. For example, {"bizdata":"0","x":1}
                // splits to {"bizdata":"0", and the two replaces reduce it to 0.
                string[] parts= reply.Split(',');
                string bizdata = parts[0].Replace("{\"bizdata\":","");
                bizdata = bizdata.Replace("\"", "");
                if (bizdata == "-1" || bizdata == "-2" || bizdata == "0")
                {
                    return Convert.ToInt32(bizdata);
                }
                else
                {
                    Uri address;
                    // Only absolute http or https addresses reach the browser.
                    if (!Uri.TryCreate(bizdata.Trim(), UriKind.Absolute, out address)
                        || (address.Scheme != Uri.UriSchemeHttp && address.Scheme != Uri.UriSchemeHttps))
                    {
                        return -3;
                    }
                    if (string.IsNullOrEmpty(browerPath))
                    {
                        browerPath = "IExplore.exe";
                    }
                    System.Diagnostics.ProcessStartInfo Info = new System.Diagnostics.ProcessStartInfo(browerPath);//需要打开的程序（此处是IE浏览器）  

                    Info.Arguments = address.AbsoluteUri; //程序参数  
                    System.Diagnostics.Process Proc = new System.Diagnostics.Process();
                    Proc.StartInfo = Info;
                    Proc.Start();
                    // Returns as soon as the process starts and does not wait for it.
                    return 1;
                }
            }

            
           

        }

        private string getRequest(string url)
        {
            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (System.IO.StreamReader myStreamReader = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // The body is decoded as UTF-8 whatever charset the response declares.
                return myStreamReader.ReadToEnd();
            }
        }



    }
    [Guid("B206652B-0BC4-42FA-8ED3-6B2EF28E31E0")]
    public interface IMICommon
    {
        /// <summary>
        /// The fixed DispId keeps late-bound COM callers bound to this method.
        /// </summary>
        [DispId(1)]
        int openBrowser(string workNumber, string browerPath = null);
    }
}
