// Stand-in for CefSharp.WinForms.ChromiumWebBrowser: a plain WinForms control in place of Chromium.
// It shows the page's text (file pages), keeps the address and the zoom level, raises FrameLoadEnd after a load,
// hands key presses to the KeyboardHandler and right clicks to the MenuHandler, and has a call line where a person
// plays the page: "boundAsync.GetComputerInfo()" calls the registered object (JSON-literal arguments), and a typed
// http(s) URL is downloaded through the DownloadHandler. Every call, result and script handed to the page is shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CefSharp.WinForms
{
    public class CefSettings : CefSettingsBase { }

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly StandInBrowser browser;
        private readonly Label addressBar = new Label { Dock = DockStyle.Top, Height = 20 };
        private readonly TextBox log = new TextBox { Dock = DockStyle.Bottom, Height = 160, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

        public ChromiumWebBrowser(string address, IRequestContext requestContext = null)
        {
            browser = new StandInBrowser(this);
            Address = address;
            Controls.Add(Page);
            Controls.Add(addressBar);
            Controls.Add(log);
            Controls.Add(CallLine);
            CallLine.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                try { Call(CallLine.Text); CallLine.Clear(); }
                catch (Exception ex) { Show("错误: " + ex.Message); }
            };
            Page.ContextMenu = null;   // Mono's TextBox has a menu of its own
            Page.ContextMenuStrip = new ContextMenuStrip();
            Page.ContextMenuStrip.Opening += (s, e) => e.Cancel = !FillContextMenu(Page.ContextMenuStrip);
            Page.ContextMenuStrip.Closed += (s, e) => MenuHandler?.OnContextMenuDismissed(this, browser, browser);
            HandleCreated += (s, e) => Load(Address);
        }

        public string Address { get; private set; }
        public double ZoomLevel { get; private set; }
        /// <summary>The page as text.</summary>
        public TextBox Page { get; } = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, HideSelection = false };
        /// <summary>The line where calls such as boundAsync.GetComputerInfo() or a URL to download are typed (Enter runs it).</summary>
        public TextBox CallLine { get; } = new TextBox { Dock = DockStyle.Bottom };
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
            var uri = new Uri(url);
            string html = uri.IsFile && File.Exists(uri.LocalPath) ? File.ReadAllText(uri.LocalPath) : "";
            html = Regex.Replace(html, @"<(script|style)[^>]*>.*?</\1>|<[^>]*>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Page.Text = WebUtility.HtmlDecode(Regex.Replace(html, @"\s*\n\s*", "\r\n").Trim());
            SetZoom(ZoomLevel);
            FrameLoadEnd?.Invoke(this, new FrameLoadEndEventArgs(browser.MainFrame));
        }

        public IBrowser GetBrowser() => browser;

        /// <summary>
        /// Runs one call line as the page would: name.Method(arg, …) with JSON-literal arguments calls the object registered
        /// under name and returns its result (a string as it is, anything else as JSON, null for void); an http(s) URL is
        /// downloaded and the saved file's full path returned (null when cancelled). The line and the result are shown.
        /// </summary>
        public string Call(string line)
        {
            Show("> " + line);
            string result;
            if (Regex.IsMatch(line, "^https?://")) result = Download(line.Trim());
            else
            {
                Match m = Regex.Match(line, @"^\s*(\w+)\.(\w+)\((.*)\)\s*;?\s*$", RegexOptions.Singleline);
                var repository = (JavascriptObjectRepository)JavascriptObjectRepository;
                if (!m.Success || !repository.Objects.ContainsKey(m.Groups[1].Value)) throw new ArgumentException("不是 对象.方法(参数…) 或网址: " + line);
                var bound = repository.Objects[m.Groups[1].Value];
                JArray args = JArray.Parse("[" + m.Groups[3].Value + "]");
                MethodInfo method = bound.Item1.GetType().GetMethods().FirstOrDefault(x => x.GetParameters().Length == args.Count
                    && (bound.Item2 ? char.ToLower(x.Name[0]) + x.Name.Substring(1) : x.Name) == m.Groups[2].Value);
                if (method == null) throw new MissingMethodException(m.Groups[1].Value, m.Groups[2].Value);
                object value;
                try { value = method.Invoke(bound.Item1, method.GetParameters().Select((p, i) => args[i].ToObject(p.ParameterType)).ToArray()); }
                catch (TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
                result = value == null ? null : value as string ?? JsonConvert.SerializeObject(value);
            }
            Show("< " + (result ?? "undefined"));
            return result;
        }

        internal void RunScript(string script)
        {
            Scripts.Add(script);
            Show("script: " + script);
        }

        internal void SetZoom(double level)
        {
            ZoomLevel = level;
            addressBar.Text = Address + "    缩放级别 " + level;
        }

        /// <summary>Selects the next match of text in the page, as Chromium's find bar highlights it.</summary>
        internal void Find(string text, bool forward, bool matchCase, bool findNext)
        {
            var comparison = matchCase ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            int at = forward ? Page.Text.IndexOf(text, findNext ? Page.SelectionStart + Page.SelectionLength : 0, comparison)
                : Page.Text.LastIndexOf(text, findNext ? Math.Max(Page.SelectionStart - 1, 0) : Math.Max(Page.TextLength - 1, 0), comparison);
            if (at >= 0) Page.Select(at, text.Length);
            Show("查找 \"" + text + "\": " + (at >= 0 ? "第 " + (at + 1) + " 个字符处" : "无匹配"));
        }

        private void Show(string text) => log.AppendText(text + "\r\n");

        // Chromium has a window of its own: key presses go to the KeyboardHandler, never to the form's KeyPreview.
        // Mono puts the X keycode in bits 16–23 of lParam; on Linux that is the PC scan code + 8, and Windows gives
        // Chromium scan code << 16 | 1 as the native key code (F1: 0x3B0001).
        protected override bool ProcessKeyPreview(ref Message m)
        {
            if ((m.Msg == 0x100 || m.Msg == 0x104) && KeyboardHandler != null)
            {
                bool isKeyboardShortcut = false;
                int nativeKeyCode = ((((int)m.LParam.ToInt64() >> 16) & 0xFF) - 8) << 16 | 1;
                return KeyboardHandler.OnPreKeyEvent(this, browser, KeyType.RawKeyDown, (int)m.WParam.ToInt64(), nativeKeyCode, CefEventFlags.None, m.Msg == 0x104, ref isKeyboardShortcut);
            }
            return false;
        }

        // A right click on the page: the MenuHandler fills the menu model, the chosen command goes to OnContextMenuCommand
        // and, when that leaves it, Chromium's own action runs (reload, copy).
        private bool FillContextMenu(ContextMenuStrip menu)
        {
            menu.Items.Clear();
            if (MenuHandler == null) return false;
            var model = new MenuModel();
            model.AddItem(CefMenuCommand.Reload, "重新加载");
            model.AddItem(CefMenuCommand.Print, "打印");
            MenuHandler.OnBeforeContextMenu(this, browser, browser, null, model);
            if (MenuHandler.RunContextMenu(this, browser, browser, null, model, null)) return false;
            foreach (var item in model.Items)
            {
                CefMenuCommand command = item.Key;
                menu.Items.Add(item.Value, null, (s, e) =>
                {
                    if (MenuHandler.OnContextMenuCommand(this, browser, browser, null, command, CefEventFlags.None)) return;
                    if (command == CefMenuCommand.Reload) Load(Address);
                    else if (command == CefMenuCommand.Copy) Page.Copy();
                });
            }
            return menu.Items.Count > 0;
        }

        private string Download(string url)
        {
            var item = new DownloadItem { Url = url, SuggestedFileName = Path.GetFileName(Uri.UnescapeDataString(new Uri(url).AbsolutePath)) };
            if (DownloadHandler == null) return null;
            DownloadHandler.OnBeforeDownload(this, browser, item, new BeforeDownloadCallback(item));
            if (item.FullPath == null) return null;
            Show("已下载: " + item.FullPath);
            DownloadHandler.OnDownloadUpdated(this, browser, item, null);
            return item.FullPath;
        }

        private class BeforeDownloadCallback : IBeforeDownloadCallback
        {
            private readonly DownloadItem item;
            public BeforeDownloadCallback(DownloadItem item) { this.item = item; }
            public bool IsDisposed { get; private set; }
            public void Dispose() => IsDisposed = true;

            public void Continue(string downloadPath, bool showDialog)
            {
                if (showDialog)
                {
                    using (var dialog = new SaveFileDialog { InitialDirectory = Path.GetDirectoryName(downloadPath), FileName = Path.GetFileName(downloadPath) })
                    {
                        if (dialog.ShowDialog() != DialogResult.OK) return;
                        downloadPath = dialog.FileName;
                    }
                }
                using (var client = new WebClient()) client.DownloadFile(item.Url, downloadPath);
                item.FullPath = downloadPath;
            }
        }

        private class MenuModel : IMenuModel
        {
            public readonly List<KeyValuePair<CefMenuCommand, string>> Items = new List<KeyValuePair<CefMenuCommand, string>>();
            public bool Clear() { Items.Clear(); return true; }
            public bool Remove(CefMenuCommand commandId) => Items.RemoveAll(x => x.Key == commandId) > 0;
            public bool AddItem(CefMenuCommand commandId, string label) { Items.Add(new KeyValuePair<CefMenuCommand, string>(commandId, label)); return true; }
        }

        private class StandInBrowser : IBrowser, IFrame
        {
            public StandInBrowser(ChromiumWebBrowser owner) { Owner = owner; }
            public ChromiumWebBrowser Owner { get; }
            public IFrame MainFrame => this;
            public string Url => Owner.Address;
            public void LoadUrl(string url) => Owner.Load(url);
            public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1) => Owner.RunScript(code);
            public void CloseBrowser(bool forceClose) { }
        }

        internal static ChromiumWebBrowser Of(IBrowser browser) => ((StandInBrowser)browser).Owner;
    }

    internal class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        /// <summary>name → (object, camel-case JavaScript names)</summary>
        internal readonly Dictionary<string, Tuple<object, bool>> Objects = new Dictionary<string, Tuple<object, bool>>();
        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options = null) =>
            Objects[name] = Tuple.Create(objectToBind, options?.CamelCaseJavascriptNames ?? true);
    }
}

namespace CefSharp
{
    using CefSharp.WinForms;

    public static class WebBrowserExtensions
    {
        public static void SetZoomLevel(this IWebBrowser browser, double zoomLevel) => ((ChromiumWebBrowser)browser).SetZoom(zoomLevel);
        public static void SetZoomLevel(this IBrowser browser, double zoomLevel) => ChromiumWebBrowser.Of(browser).SetZoom(zoomLevel);
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script) => ((ChromiumWebBrowser)browser).RunScript(script);
        public static IFrame GetMainFrame(this IWebBrowser browser) => ((ChromiumWebBrowser)browser).GetBrowser().MainFrame;
        public static void CloseDevTools(this IWebBrowser browser) { }
        public static void CloseDevTools(this IBrowser browser) { }
        public static void ShowDevTools(this IBrowser browser, object windowInfo = null, int inspectElementAtX = 0, int inspectElementAtY = 0) { }
        public static void Find(this IBrowser browser, int identifier, string searchText, bool forward, bool matchCase, bool findNext) =>
            ChromiumWebBrowser.Of(browser).Find(searchText, forward, matchCase, findNext);
    }
}
