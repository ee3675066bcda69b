// Stand-in for the maker's support server, which cannot be had. It listens on 127.0.0.1, keeps
// every error report and feedback that the program sends (prints them and appends them to
// support-server.log) and answers the latest-version call with the version it was started with.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace SupportServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string version = args.Length > 0 ? args[0] : "1.0.0.0";
            string address = args.Length > 1 ? args[1] : "http://127.0.0.1:8931/";
            var listener = new HttpListener();
            listener.Prefixes.Add(address);
            listener.Start();
            Console.WriteLine("Support server stand-in on " + address + ", latest version " + version);

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = context.Request.Url.AbsolutePath.Trim('/');
                string answer = string.Empty;

                if (context.Request.HttpMethod == "POST" && (path == "errors" || path == "feedback"))
                {
                    string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    string line = DateTime.Now.ToString("s") + " " + path + " " + body;
                    Console.WriteLine(line);
                    File.AppendAllText("support-server.log", line + Environment.NewLine);
                }
                else if (path == "version")
                {
                    answer = version;
                }
                else
                {
                    // The download and purchase pages that the program's settings point at.
                    answer = "The maker's " + path + " page stands here.";
                }

                byte[] data = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }
    }
}
