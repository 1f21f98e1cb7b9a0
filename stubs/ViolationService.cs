// Stand-in for the violation service, which can't be had here: answers
// GET /api/auth/getViolationByWorkNumber?workNumber=N from violations.txt
// (a work number, a space, its bizdata), and 404 for an unknown work number.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace solnora
{
    public static class ViolationService
    {
        public static void Main(string[] args)
        {
            var violations = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "violations.txt"))
                .Select(line => line.Split(' ', 2)).ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args.Length > 0 ? args[0] : "http://127.0.0.1:9500/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string workNumber = context.Request.QueryString["workNumber"] ?? "";
                string bizdata;
                if (context.Request.Url.AbsolutePath == "/api/auth/getViolationByWorkNumber"
                    && violations.TryGetValue(workNumber, out bizdata))
                {
                    byte[] body = Encoding.UTF8.GetBytes("{\"bizdata\":\"" + bizdata + "\",\"workNumber\":\"" + workNumber + "\"}");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }
    }
}
