using System.IO;
using CefSharp;
namespace ZalraNix
{
    public class DownloadHandler : IDownloadHandler
    {
        private string LastPath = "";
        /// <summary>
        ///下载文件之前，提示用户保存文件
        /// Called before a download begins.
        /// </summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control instance.</param>
        /// <param name="browser">The CefSharp.Browser instance.</param>
        /// <param name="downloadItem">The DownloadItem that will be downloaded.</param>
        /// <param name="callback">
        /// The BeforeDownloadCallback that can be used to customise the name of the
        /// downloaded file and whether to show the 'Save As' dialog.
        /// </param>
        public virtual void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem,
            IBeforeDownloadCallback callback)
        {
            if (callback.IsDisposed == false)
            {
                using (callback)
                {
                    if (string.IsNullOrEmpty(LastPath))
                    {
                        callback.Continue("C:\\Users\\" + System.Environment.UserName + "\\Downloads\\" + downloadItem.SuggestedFileName, showDialog: true);
                    }
                    else
                    {
                        callback.Continue(Path.Combine(LastPath, downloadItem.SuggestedFileName), showDialog: true);
                    }
                }
            }
        }

        /// <summary>
        /// Called when when the download was updated.
        /// Use the method that passes in the DownloadItemCallback instead.
        /// </summary>
        /// <param name="downloadItem">The DownloadItem that was updated.</param>
        /// <returns>Return true when you wish to handle the event asynchronously, otherwise false.</returns>
        public virtual bool OnDownloadUpdated(DownloadItem downloadItem)
        {
            return false;
        }

        /// <summary>
        /// Called when when the download was updated.
        /// </summary>
        /// <param name="chromiumWebBrowser">The ChromiumWebBrowser control instance.</param>
        /// <param name="browser">The CefSharp.Browser instance.</param>
        /// <param name="downloadItem">The DownloadItem that was updated.</param>
        /// <param name="callback">An instance of <see cref="IDownloadItemCallback" /> which can be used to Cancel/Pause/Resume the download.</param>
        /// <remarks>
        /// You should execute the <see cref="IDownloadItemCallback" /> methods asynchronously.
        /// To cancel the download either execute <see cref="IDownloadItemCallback.Cancel" /> or return false.
        /// Pause/Resume the download by calling <see cref="IDownloadItemCallback.Pause" /> or <see cref="IDownloadItemCallback.Resume" />.
        /// To indicate that you are handling this event asynchronously return <see langword="true" />, otherwise return <see langword="false" />
        /// (do not execute the callback).
        /// You can open a Stream (using DownloadItem.Url) using something like the HttpClient
        /// Copy the contents of the stream to a fileStream and update the browser.
        /// If you do this asynchronously then Chromium may close prior to the FileStream being written to disk.
        /// Make use of Cef.PostTask in your Stream/FileStream callback to correctly interact with the browser.
        /// You can also execute the callback (if not handling asynchronously)
        /// if you only wish to cancel/pause/resume the download at a later date (if the user pressed an abort
        /// button or some other similar scenario.
        /// Remember to dispose the callback.
        /// </remarks>
        public virtual void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser,
            DownloadItem downloadItem, IDownloadItemCallback callback)
        {
            if (!string.IsNullOrEmpty(downloadItem.FullPath))
            {
                LastPath = Path.GetDirectoryName(downloadItem.FullPath);
            }
        }
    }
}
