// Stand-in for WebView2 (its package needs Windows DLLs), written from the sign-in dialog's calls.
// Navigate raises NavigationStarting, fetches the address without following redirects by itself,
// navigates to a redirect's target, and shows the page's text with each link as a clickable link.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2Environment
    {
        /// <summary>
        /// All three arguments are ignored, and no browser runtime is looked for or started,
        /// whereas WebView2's CreateAsync sets up the browser environment from them.
        /// </summary>
        public static Task<CoreWebView2Environment> CreateAsync(string browserExecutableFolder = null, string userDataFolder = null, object options = null)
        {
            return Task.FromResult(new CoreWebView2Environment());
        }
    }

    public class CoreWebView2NavigationStartingEventArgs : EventArgs
    {
        /// <summary>
        /// Only the address is carried. WebView2's own arguments also have Cancel, so a handler
        /// here cannot stop the navigation.
        /// </summary>
        internal CoreWebView2NavigationStartingEventArgs(string uri) { Uri = uri; }
        public string Uri { get; }
    }

    public class CoreWebView2
    {
        static readonly HttpClient http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
        readonly WinForms.WebView2 view;
        int navigation;

        internal CoreWebView2(WinForms.WebView2 view) { this.view = view; }

        /// <summary>
        /// Only the latest navigation shows its page; an earlier one still loading is dropped.
        /// </summary>
        public async void Navigate(string uri)
        {
            int current = ++navigation;
            view.RaiseNavigationStarting(new CoreWebView2NavigationStartingEventArgs(uri));
            string html;
            Uri location = null;
            try
            {
                using (var response = await http.GetAsync(uri))
                {
                    html = await response.Content.ReadAsStringAsync();
                    if ((int)response.StatusCode >= 300 && (int)response.StatusCode < 400 && response.Headers.Location != null)
                    {
                        location = new Uri(new Uri(uri), response.Headers.Location);
                    }
                }
            }
            catch (Exception ex)
            {
                html = WebUtility.HtmlEncode("The page cannot be shown: " + ex.Message);
            }
            if (current != navigation) return;
            if (location != null) Navigate(location.AbsoluteUri);
            else view.ShowPage(new Uri(uri), html);
        }
    }
}

namespace Microsoft.Web.WebView2.WinForms
{
    using Microsoft.Web.WebView2.Core;

    public class CoreWebView2CreationProperties { }

    /// <summary>
    /// The browser control: the page's text in order, each link as a LinkLabel.
    /// </summary>
    public class WebView2 : FlowLayoutPanel, ISupportInitialize
    {
        static readonly Regex Parts = new Regex(@"<a\s[^>]*href\s*=\s*[""']([^""']*)[""'][^>]*>(.*?)</a>|<(script|style)[^>]*>.*?</\3>|<(?:br|p|div|h\d|li)\b[^>]*>|<[^>]+>|[^<]+", RegexOptions.IgnoreCase | RegexOptions.Singleline);

        public WebView2()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
        }

        public bool AllowExternalDrop { get; set; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public Color DefaultBackgroundColor { get { return BackColor; } set { BackColor = value; } }
        /// <summary>
        /// Only stored here; in WebView2 the zoom factor scales the shown page.
        /// </summary>
        public double ZoomFactor { get; set; } = 1;
        public CoreWebView2 CoreWebView2 { get; private set; }

        public event EventHandler<CoreWebView2NavigationStartingEventArgs> NavigationStarting;

        /// <summary>
        /// The environment is ignored and the returned task is already complete, unlike WebView2,
        /// which initializes its browser asynchronously.
        /// </summary>
        public Task EnsureCoreWebView2Async(CoreWebView2Environment environment = null)
        {
            if (CoreWebView2 == null) CoreWebView2 = new CoreWebView2(this);
            return Task.FromResult(0);
        }

        internal void RaiseNavigationStarting(CoreWebView2NavigationStartingEventArgs e)
        {
            NavigationStarting?.Invoke(this, e);
        }

        internal void ShowPage(Uri address, string html)
        {
            SuspendLayout();
            Controls.Clear();
            string text = "";
            foreach (Match part in Parts.Matches(html))
            {
                if (part.Groups[1].Success)
                {
                    AddText(ref text);
                    var link = new LinkLabel { Text = HttpUtility.HtmlDecode(Regex.Replace(part.Groups[2].Value, "<[^>]+>", "")).Trim(), AutoSize = true };
                    string target = new Uri(address, HttpUtility.HtmlDecode(part.Groups[1].Value)).AbsoluteUri;
                    link.LinkClicked += (o, e) => CoreWebView2.Navigate(target);
                    Controls.Add(link);
                }
                else if (part.Value.StartsWith("<"))
                {
                    if (!part.Groups[3].Success && Regex.IsMatch(part.Value, @"^<(br|p|div|h\d|li)\b", RegexOptions.IgnoreCase)) AddText(ref text);
                }
                else text += HttpUtility.HtmlDecode(part.Value);
            }
            AddText(ref text);
            ResumeLayout();
        }

        void AddText(ref string text)
        {
            string line = Regex.Replace(text, @"\s+", " ").Trim();
            if (line.Length > 0) Controls.Add(new Label { Text = line, AutoSize = true, MaximumSize = new Size(Math.Max(100, Width - 10), 0) });
            text = "";
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
