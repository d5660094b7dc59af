// Stand-in for xsp4, the ASP.NET web server of Mono: Debian's mono-xsp4 fails to load on Mono 6.8, whose
// Mono.Security no longer has the TLS types it was built against. This serves one ASP.NET application
// from a folder over HTTP with System.Net.HttpListener and System.Web's own runtime.
// Usage: mono WebHost.exe --root <site folder> [--address 127.0.0.1] [--port 8080]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    public class Program
    {
        public static void Main(string[] args)
        {
            string root = ".", address = "127.0.0.1", port = "8080";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--root": root = args[i + 1]; break;
                    case "--address": address = args[i + 1]; break;
                    case "--port": port = args[i + 1]; break;
                }
            }
            root = Path.GetFullPath(root).TrimEnd(Path.DirectorySeparatorChar);
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/", root);
            string prefix = "http://" + address + ":" + port + "/";
            host.Listen(prefix, root);
            Console.WriteLine("Listening on " + prefix + " (root " + root + ")");
            // Runs until the process is killed, unlike xsp4, which stops when Return is pressed
            // unless it is started with --nonstop.
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }

    /// <summary>
    /// Lives in the application's domain and hands every request to HttpRuntime.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Listen(string prefix, string root)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    System.Threading.ThreadPool.QueueUserWorkItem(c => HttpRuntime.ProcessRequest(new Request((HttpListenerContext)c, root)), context);
                }
            }) { IsBackground = true }.Start();
        }
    }

    public class Request : HttpWorkerRequest
    {
        private readonly HttpListenerContext _context;
        private readonly string _root;
        private readonly byte[] _body;

        public Request(HttpListenerContext context, string root)
        {
            _context = context;
            _root = root;
            using (MemoryStream ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                _body = ms.ToArray();
            }
        }

        public override string GetUriPath() { return Uri.UnescapeDataString(_context.Request.Url.AbsolutePath); }
        public override string GetQueryString() { return _context.Request.Url.Query.TrimStart('?'); }
        public override string GetRawUrl() { return _context.Request.RawUrl; }
        public override string GetHttpVerbName() { return _context.Request.HttpMethod; }
        public override string GetHttpVersion() { return "HTTP/" + _context.Request.ProtocolVersion; }
        public override string GetRemoteAddress() { return _context.Request.RemoteEndPoint.Address.ToString(); }
        public override int GetRemotePort() { return _context.Request.RemoteEndPoint.Port; }
        public override string GetLocalAddress() { return _context.Request.LocalEndPoint.Address.ToString(); }
        public override int GetLocalPort() { return _context.Request.LocalEndPoint.Port; }
        public override string GetServerName() { return _context.Request.Url.Host; }
        public override string GetAppPath() { return "/"; }
        public override string GetAppPathTranslated() { return _root; }
        public override string GetFilePath() { return GetUriPath(); }
        public override string GetFilePathTranslated() { return MapPath(GetFilePath()); }
        public override string GetPathInfo() { return ""; }

        public override string MapPath(string virtualPath)
        {
            string relative = virtualPath.TrimStart('~').Trim('/');
            return relative.Length == 0 ? _root : Path.Combine(_root, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        public override string GetKnownRequestHeader(int index)
        {
            return _context.Request.Headers[GetKnownRequestHeaderName(index)];
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return _context.Request.Headers[name];
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> headers = new List<string[]>();
            foreach (string name in _context.Request.Headers.AllKeys)
            {
                if (GetKnownRequestHeaderIndex(name) < 0)
                {
                    headers.Add(new[] { name, _context.Request.Headers[name] });
                }
            }
            return headers.ToArray();
        }

        public override byte[] GetPreloadedEntityBody() { return _body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int GetTotalEntityBodyLength() { return _body.Length; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            _context.Response.StatusCode = statusCode;
            _context.Response.StatusDescription = statusDescription;
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            SendUnknownResponseHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            if (string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase))
            {
                _context.Response.ContentLength64 = long.Parse(value);
            }
            else if (!string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase) && !string.Equals(name, "Keep-Alive", StringComparison.OrdinalIgnoreCase))
            {
                _context.Response.Headers.Add(name, value);
            }
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            _context.Response.OutputStream.Write(data, 0, length);
        }

        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream fs = File.OpenRead(filename))
            {
                fs.Seek(offset, SeekOrigin.Begin);
                byte[] buffer = new byte[length < 0 ? fs.Length - offset : length];
                int read = fs.Read(buffer, 0, buffer.Length);
                _context.Response.OutputStream.Write(buffer, 0, read);
            }
        }

        public override void SendResponseFromFile(IntPtr handle, long offset, long length)
        {
            throw new NotSupportedException();
        }

        public override void FlushResponse(bool finalFlush)
        {
            _context.Response.OutputStream.Flush();
        }

        public override void EndOfRequest()
        {
            _context.Response.Close();
        }
    }
}
