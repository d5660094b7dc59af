/*
 * Starts the built web site from out/Web under mono on a loopback port and hands out Browser
 * sessions against it. Site is an xUnit collection fixture, so one server process serves every
 * test class in the site collection and is killed on Dispose. Browser keeps cookies and replays
 * the current page's hidden fields on each post. It scrapes alerts, spans and TreeView nodes from
 * the returned HTML with regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using Xunit;


namespace Web.Tests
{
    /// <summary>
    /// The built site out/Web, started the way the README starts it, on a free loopback port.
    /// </summary>
    public class Site : IDisposable
    {
        /// <summary>
        /// Found once by walking up from the test's base directory to the folder holding
        /// SelnoRex.slnx; the site and its data sit in that folder's out subfolder.
        /// </summary>
        public static readonly string Install = FindInstall();
        public readonly string BaseUrl;
        private readonly Process _server;

        public Site()
        {
            // Binding port 0 lets the OS pick a free port; the listener is stopped at once so
            // WebHost can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            BaseUrl = "http://127.0.0.1:" + port + "/";
            ProcessStartInfo psi = new ProcessStartInfo("mono", "bin/WebHost.exe --root . --address 127.0.0.1 --port " + port);
            psi.WorkingDirectory = Path.Combine(Install, "Web");
            psi.UseShellExecute = false;
            // MONO_IOMAP=all makes Mono ignore case in file paths.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            _server = Process.Start(psi);
            // Polls Default.aspx every 100 ms, up to 600 times (about a minute); connection
            // failures surface from Result as AggregateException and are retried, as are
            // non-success replies.
            for (int i = 0; i < 600; i++)
            {
                try
                {
                    using (HttpClient c = new HttpClient())
                    {
                        if (c.GetAsync(BaseUrl + "Default.aspx").Result.IsSuccessStatusCode)
                        {
                            return;
                        }
                    }
                }
                catch (AggregateException)
                {
                }
                System.Threading.Thread.Sleep(100);
            }
            throw new Exception("site did not start");
        }

        private static string FindInstall()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "SelnoRex.slnx")))
            {
                // The trailing separator is trimmed first so GetDirectoryName moves up one folder
                // rather than returning the same one.
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            }
            return Path.Combine(dir, "out");
        }

        public Browser NewBrowser()
        {
            return new Browser(BaseUrl);
        }

        public void Dispose()
        {
            _server.Kill();
        }
    }

    [CollectionDefinition("site")]
    public class SiteCollection : ICollectionFixture<Site>
    {
    }

    /// <summary>
    /// A browser session: cookies, the page's hidden fields posted back, redirects followed.
    /// </summary>
    public class Browser
    {
        /// <summary>
        /// One HttpClient with its own CookieContainer per Browser keeps the ASP.NET session cookie
        /// across requests.
        /// </summary>
        private readonly HttpClient _client;
        private readonly string _base;
        public string Url;
        public string Html;

        public Browser(string baseUrl)
        {
            _base = baseUrl;
            _client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() });
        }

        public Browser Get(string page)
        {
            return Read(_client.GetAsync(_base + page).Result);
        }

        /// <summary>
        /// Posts the current page's form with the given fields set.
        /// </summary>
        public Browser Post(params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // Only hidden inputs written with attributes in the order type, name, id, value are
            // picked up, such as __VIEWSTATE; their values are HTML-decoded before reposting.
            foreach (Match m in Regex.Matches(Html, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
            {
                form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            }
            // Fields are name/value pairs that override the hidden ones, e.g. Post("txtMsg", "hi",
            // "btnSendMsg", "x") sets two fields; an odd count throws on the last name.
            for (int i = 0; i < fields.Length; i += 2)
            {
                form[fields[i]] = fields[i + 1];
            }
            // Posts to the current Url, as a WebForms page posts back to itself.
            return Read(_client.PostAsync(Url, new FormUrlEncodedContent(form)).Result);
        }

        /// <summary>
        /// Clicks a tree node or link button, as its __doPostBack link does.
        /// </summary>
        public Browser PostBack(string target, string argument)
        {
            return Post("__EVENTTARGET", target, "__EVENTARGUMENT", argument);
        }

        public HttpResponseMessage Response;

        private Browser Read(HttpResponseMessage response)
        {
            Response = response;
            // The handler follows redirects, so this is the final page's address.
            Url = response.RequestMessage.RequestUri.ToString();
            // The body is decoded as UTF-8 whatever the response declares.
            Html = System.Text.Encoding.UTF8.GetString(response.Content.ReadAsByteArrayAsync().Result);
            return this;
        }

        public string Alert()
        {
            Match m = Regex.Match(Html, "alert\\(\"([^\"]*)\"\\)");
            // Null when the page has no alert.
            return m.Success ? m.Groups[1].Value : null;
        }

        public string Span(string id)
        {
            // Empty string when no span with that id holds plain text.
            return WebUtility.HtmlDecode(Regex.Match(Html, "<span id=\"" + id + "\">([^<]*)</span>").Groups[1].Value);
        }

        /// <summary>
        /// The __doPostBack argument of the tree node whose text contains the given text.
        /// </summary>
        public string Node(string tree, string text)
        {
            // Tree links encode the quotes of __doPostBack as &#39;; the text part may hold one
            // img tag, and the first node whose decoded text contains the text wins.
            foreach (Match m in Regex.Matches(Html, "__doPostBack\\(&#39;" + tree + "&#39;,&#39;([^&]*)&#39;\\)\">([^<]*(?:<img[^>]*>[^<]*)?)</a>"))
            {
                if (WebUtility.HtmlDecode(m.Groups[2].Value).Contains(text))
                {
                    return m.Groups[1].Value;
                }
            }
            return null;
        }

        public List<string> Texts(string tree)
        {
            // Lazily matches each node-text anchor whose id is the tree id, then digits and
            // underscores, then _txt, in page order.
            return Regex.Matches(Html, "id=\"" + tree + "_[0-9_]+_txt\"[^>]*>(.*?)</a>").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
        }
    }
}
