// Stand-in for the licence server: a tiny HTTP server on 127.0.0.1 that refuses every request.
// It grants, activates and signs nothing; the game's licence check stays in force against it.
using System;
using System.Net;
using System.Text;

namespace LicenceServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8765;
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Licence server stand-in refusing every request on http://127.0.0.1:" + port + "/");

            byte[] body = Encoding.UTF8.GetBytes("{\"error\":{\"code\":\"licence.refused\",\"message\":\"This licence server stand-in grants no licence\"}}");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                Console.WriteLine("Refused " + context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath);
                context.Response.StatusCode = 403;
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
