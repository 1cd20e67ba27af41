/*
 * A ChromiumWebBrowser subclass that adds a StartNewWindow event raised only through OnNewWindow,
 * a PostData slot, and one call to detach several handlers.
 */
using CefSharp.WinForms;
using System;
using CefSharp;
namespace ZalraNix
{
    public class ExtChromiumBrowser : ChromiumWebBrowser
    {

        public event EventHandler<NewWindowEventArgs> StartNewWindow;

        public byte[] PostData { get; set; }
        public ExtChromiumBrowser(string address, IRequestContext requestContext = null) : base(address, requestContext)
        {

        }


        public void OnNewWindow(NewWindowEventArgs e)
        {
            if (StartNewWindow != null) StartNewWindow(this, e);
        }

        /// <summary>
        /// Sets the lifespan, download, menu and keyboard handlers to null; any other handlers stay
        /// attached.
        /// </summary>
        public void ClearHandlers()
        {
            LifeSpanHandler = null;
            DownloadHandler = null;
            MenuHandler = null;

            KeyboardHandler = null;
        }
    }
}
