// Stand-in for the vendor's update server that the Update program (039) downloads update.ini and
// the setup file from. It answers GET requests on 127.0.0.1 and sends the file of the requested
// name from one folder (the path before the name, e.g. /Update/Update7/, is not looked at), with
// its length so that the download can show progress. Unknown names get 404.
//   mono UpdateServer.exe <folder> [port]      (port default 8039)
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace UpdateServer
{
    public class UpdateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string folder;

        /// <summary>serves the files of folder on http://127.0.0.1:port/</summary>
        public UpdateServer(string folder, int port)
        {
            this.folder = Path.GetFullPath(folder);
            Url = "http://127.0.0.1:" + port + "/Update/Update7/";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>address for the Update program's setting UpdateUrl</summary>
        public string Url { get; }

        public void Start()
        {
            listener.Start();
            new Thread(Loop) { IsBackground = true, Name = "UpdateServer" }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            try
            {
                var file = Path.Combine(folder, Path.GetFileName(Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath)));
                if (ctx.Request.HttpMethod != "GET" || !File.Exists(file))
                {
                    ctx.Response.StatusCode = 404;
                }
                else
                {
                    ctx.Response.ContentType = "application/octet-stream";
                    using (var fs = File.OpenRead(file))
                    {
                        ctx.Response.ContentLength64 = fs.Length;
                        fs.CopyTo(ctx.Response.OutputStream);
                    }
                }
            }
            catch (Exception)
            {
                ctx.Response.StatusCode = 500;
            }
            finally
            {
                try { ctx.Response.Close(); } catch (Exception) { }
            }
        }

        private static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("UpdateServer.exe <Ordner mit update.ini und Setup> [Port]");
                return;
            }
            var server = new UpdateServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 8039);
            server.Start();
            Console.WriteLine("Update-Server (Stand-in): " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
