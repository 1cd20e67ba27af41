// Stand-in for CefSharp (v84 signatures): the types, interfaces and extension methods that ZalraNix uses.
// Chromium itself cannot run here; ChromiumWebBrowser (ChromiumWebBrowser.cs) is a plain WinForms control.
using System;
using System.Collections.Generic;

namespace CefSharp
{
    public enum CefMenuCommand { NotFound = -1, Reload = 102, Cut = 112, Copy = 113, Paste = 114, Find = 130, Print = 131 }
    [Flags] public enum CefEventFlags : uint { None = 0 }
    public enum KeyType { RawKeyDown = 0, KeyDown, KeyUp, Char }

    public interface IRequestContext { }
    public interface IJsDialogHandler { }
    public interface IRequestHandler { }
    public interface IDialogHandler { }
    public interface ILifeSpanHandler { }
    public interface IContextMenuParams { }
    public interface IRunContextMenuCallback { }
    public interface IDownloadItemCallback { }

    public class FrameLoadEndEventArgs : EventArgs
    {
        public FrameLoadEndEventArgs(IFrame frame) { Frame = frame; Url = frame.Url; }
        public IFrame Frame { get; }
        public string Url { get; }
    }

    public class BindingOptions
    {
        public bool CamelCaseJavascriptNames { get; set; } = true;
    }

    public interface IJavascriptObjectRepository
    {
        void Register(string name, object objectToBind, bool isAsync, BindingOptions options = null);
    }

    public interface IFrame
    {
        string Url { get; }
        void LoadUrl(string url);
        void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1);
    }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
        void CloseBrowser(bool forceClose);
    }

    public interface IWebBrowser
    {
        string Address { get; }
        void Load(string url);
    }

    public interface IMenuModel
    {
        bool Clear();
        bool Remove(CefMenuCommand commandId);
        bool AddItem(CefMenuCommand commandId, string label);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    public interface IKeyboardHandler
    {
        bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
    }

    public class DownloadItem
    {
        public string Url { get; set; }
        public string SuggestedFileName { get; set; }
        public string FullPath { get; set; }
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public abstract class CefSettingsBase
    {
        public string Locale { get; set; }
        public string UserAgent { get; set; }
        public CommandLineArgDictionary CefCommandLineArgs { get; } = new CommandLineArgDictionary();
    }

    public class CommandLineArgDictionary : Dictionary<string, string> { }

    public static class Cef
    {
        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// In this stub EnableHighDPISupport does nothing, Initialize starts nothing and always
        /// returns true, and Shutdown only clears the flag; in CefSharp, Initialize starts the
        /// Chromium runtime and can return false.
        /// </summary>
        public static void EnableHighDPISupport() { }
        public static bool Initialize(CefSettingsBase settings) { IsInitialized = true; return true; }
        public static void Shutdown() { IsInitialized = false; }
    }
}

namespace CefSharp.Enums
{
}
