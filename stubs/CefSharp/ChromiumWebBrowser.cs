// Stand-in for CefSharp.WinForms.ChromiumWebBrowser: a plain WinForms control that keeps the address,
// the bound objects and the handlers, and raises FrameLoadEnd after a load.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class CefSettings : CefSettingsBase { }

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly StandInBrowser browser;

        public ChromiumWebBrowser(string address, IRequestContext requestContext = null)
        {
            browser = new StandInBrowser(this);
            Address = address;
            HandleCreated += (s, e) => Load(Address);
        }

        public string Address { get; private set; }
        public double ZoomLevel { get; internal set; }
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();
        public IJsDialogHandler JsDialogHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IDialogHandler DialogHandler { get; set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        /// <summary>Every script handed to the page, in order.</summary>
        public List<string> Scripts { get; } = new List<string>();

        public event EventHandler<FrameLoadEndEventArgs> FrameLoadEnd;

        public void Load(string url)
        {
            Address = url;
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(browser.MainFrame));
        }

        public IBrowser GetBrowser() => browser;

        internal void RunScript(string script) => Scripts.Add(script);

        private class StandInBrowser : IBrowser, IFrame
        {
            private readonly ChromiumWebBrowser owner;
            public StandInBrowser(ChromiumWebBrowser owner) { this.owner = owner; }
            public IFrame MainFrame => this;
            public ChromiumWebBrowser Owner => owner;
            public string Url => owner.Address;
            public void LoadUrl(string url) => owner.Load(url);
            public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1) => owner.RunScript(code);
            public void CloseBrowser(bool forceClose) { }
        }

        internal static ChromiumWebBrowser Of(IBrowser browser) => ((StandInBrowser)browser).Owner;
    }

    internal class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        internal readonly Dictionary<string, object> Objects = new Dictionary<string, object>();
        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options = null) => Objects[name] = objectToBind;
    }
}

namespace CefSharp
{
    using CefSharp.WinForms;

    public static class WebBrowserExtensions
    {
        public static void SetZoomLevel(this IWebBrowser browser, double zoomLevel) => ((ChromiumWebBrowser)browser).ZoomLevel = zoomLevel;
        public static void SetZoomLevel(this IBrowser browser, double zoomLevel) => ChromiumWebBrowser.Of(browser).ZoomLevel = zoomLevel;
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script) => ((ChromiumWebBrowser)browser).RunScript(script);
        public static IFrame GetMainFrame(this IWebBrowser browser) => ((ChromiumWebBrowser)browser).GetBrowser().MainFrame;
        public static void CloseDevTools(this IWebBrowser browser) { }
        public static void CloseDevTools(this IBrowser browser) { }
        public static void ShowDevTools(this IBrowser browser, object windowInfo = null, int inspectElementAtX = 0, int inspectElementAtY = 0) { }
        public static void Find(this IBrowser browser, int identifier, string searchText, bool forward, bool matchCase, bool findNext) { }
    }
}
