// Stand-in for TwainDotNet: TWAIN is Windows-only, so the scanners of this machine are folders. Each
// folder under "scanners" in the current folder is one TWAIN source, named like the folder; the image
// files in it (by file name) are the sheets in its document feeder. Only the members ZalraNix uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TwainDotNet
{
    /// <summary>Where TWAIN delivers its messages: the images arrive through the window's message loop.</summary>
    public interface IWindowsMessageHook
    {
        void Post(Action action);
    }

    public class TwainException : ApplicationException
    {
        public TwainException(string message) : base(message) { }
    }

    public class ScanSettings
    {
        /// <summary>false scans only the first sheet, as from the flatbed.</summary>
        public bool? UseDocumentFeeder { get; set; }
    }

    public class TransferImageEventArgs : EventArgs
    {
        public TransferImageEventArgs(Bitmap image) { Image = image; }
        public Bitmap Image { get; }
    }

    public class ScanningCompleteEventArgs : EventArgs
    {
        public ScanningCompleteEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
    }

    public class Twain
    {
        private const string ScannersFolder = "scanners";
        private static readonly string[] ImageExtensions = { ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff" };
        private readonly IWindowsMessageHook messageHook;
        private string source;

        public Twain(IWindowsMessageHook messageHook) { this.messageHook = messageHook; }

        public event EventHandler<TransferImageEventArgs> TransferImage;
        public event EventHandler<ScanningCompleteEventArgs> ScanningComplete;

        public IList<string> SourceNames => Directory.Exists(ScannersFolder)
            ? Directory.GetDirectories(ScannersFolder).Select(Path.GetFileName).OrderBy(n => n).ToList()
            : new List<string>();

        public string DefaultSourceName => SourceNames.FirstOrDefault();

        public void SelectSource(string sourceName)
        {
            if (!SourceNames.Contains(sourceName)) throw new TwainException("Source not found: " + sourceName);
            source = sourceName;
        }

        public void StartScanning(ScanSettings settings)
        {
            string name = source ?? DefaultSourceName;
            if (name == null || !Directory.Exists(Path.Combine(ScannersFolder, name))) throw new TwainException("Error opening data source");
            var sheets = Directory.GetFiles(Path.Combine(ScannersFolder, name))
                .Where(f => ImageExtensions.Contains(Path.GetExtension(f).ToLowerInvariant())).OrderBy(f => f).ToList();
            if (settings.UseDocumentFeeder == false) sheets = sheets.Take(1).ToList();
            messageHook.Post(() =>
            {
                foreach (string sheet in sheets)
                {
                    Bitmap image;
                    using (var stream = new MemoryStream(File.ReadAllBytes(sheet))) image = new Bitmap(Image.FromStream(stream));
                    TransferImage?.Invoke(this, new TransferImageEventArgs(image));
                }
                ScanningComplete?.Invoke(this, new ScanningCompleteEventArgs(null));
            });
        }
    }
}

namespace TwainDotNet.WinFroms
{
    public class WinFormsWindowMessageHook : IWindowsMessageHook
    {
        private readonly Form window;
        public WinFormsWindowMessageHook(Form window) { this.window = window; }
        public void Post(Action action) => window.BeginInvoke(action);
    }
}
