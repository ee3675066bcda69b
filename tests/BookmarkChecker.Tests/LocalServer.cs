using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

// The tests that stand in for the support server share its address.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BookmarkChecker.Tests
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 for the tests: each request's path and body go to the handler,
    /// whose answer gives the status and the text sent back.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public LocalServer(Func<string, string, Tuple<int, string>> handler, int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            this.Address = "http://127.0.0.1:" + port + "/";
            this.listener.Prefixes.Add(this.Address);
            this.listener.Start();
            Task.Run(() => this.Serve(handler));
        }

        /// <summary>
        /// The port of the support server in the program's settings.
        /// </summary>
        public const int SupportPort = 8931;

        public string Address { get; private set; }

        private void Serve(Func<string, string, Tuple<int, string>> handler)
        {
            while (this.listener.IsListening)
            {
                HttpListenerContext context;
                try { context = this.listener.GetContext(); }
                catch (Exception) { return; }

                string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                var answer = handler(context.Request.Url.AbsolutePath, body);
                context.Response.StatusCode = answer.Item1;
                byte[] data = Encoding.UTF8.GetBytes(answer.Item2 ?? string.Empty);
                context.Response.OutputStream.Write(data, 0, data.Length);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            this.listener.Close();
        }
    }
}
