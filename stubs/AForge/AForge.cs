// Stand-in for AForge.NET (AForge.Video, AForge.Video.DirectShow, AForge.Controls): DirectShow capture is
// Windows-only, so this machine has one stand-in camera. Its frames are the picture placed in front of it,
// the image file camera.jpg in the current folder (a black picture while there is none), with the frame
// number drawn on each frame so that frames differ. Only the members that ZalraNix uses.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace AForge.Video
{
    public class NewFrameEventArgs : EventArgs
    {
        public NewFrameEventArgs(Bitmap frame) { Frame = frame; }
        public Bitmap Frame { get; }
    }

    public delegate void NewFrameEventHandler(object sender, NewFrameEventArgs eventArgs);

    public interface IVideoSource
    {
        event NewFrameEventHandler NewFrame;
        void Start();
        void SignalToStop();
        void WaitForStop();
        bool IsRunning { get; }
    }
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11D0-BD3B-00A0C911CE86");
    }

    public class FilterInfo
    {
        public FilterInfo(string name, string monikerString) { Name = name; MonikerString = monikerString; }
        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>The devices of a category: the one stand-in camera for VideoInputDevice.</summary>
    public class FilterInfoCollection : CollectionBase
    {
        public FilterInfoCollection(Guid category)
        {
            if (category == FilterCategory.VideoInputDevice)
                InnerList.Add(new FilterInfo("Stand-in Camera", "camera.jpg"));
        }
        public FilterInfo this[int index] => (FilterInfo)InnerList[index];
    }

    public class VideoCapabilities
    {
        internal VideoCapabilities(Size frameSize) { FrameSize = frameSize; }
        public Size FrameSize { get; }
        public int AverageFrameRate => 10;
    }

    /// <summary>Takes a frame of the picture in front of the camera ten times a second on its own thread.</summary>
    public class VideoCaptureDevice : AForge.Video.IVideoSource
    {
        private readonly string picture;
        private Thread thread;
        private volatile bool stop;
        private int frameNumber;

        public VideoCaptureDevice(string deviceMoniker) { picture = deviceMoniker; }

        public event AForge.Video.NewFrameEventHandler NewFrame;

        /// <summary>The resolution to capture at; null keeps the picture's own size.</summary>
        public VideoCapabilities VideoResolution { get; set; }

        public VideoCapabilities[] VideoCapabilities => new[] { new VideoCapabilities(new Size(640, 480)), new VideoCapabilities(new Size(1280, 960)) };

        public bool IsRunning => thread != null && thread.IsAlive;

        public void Start()
        {
            if (IsRunning) return;
            stop = false;
            thread = new Thread(() =>
            {
                while (!stop)
                {
                    using (Bitmap frame = TakeFrame())
                        NewFrame?.Invoke(this, new AForge.Video.NewFrameEventArgs(frame));
                    Thread.Sleep(100);
                }
            }) { IsBackground = true };
            thread.Start();
        }

        public void SignalToStop() { stop = true; }

        public void WaitForStop()
        {
            if (thread != null && thread != Thread.CurrentThread) thread.Join();
            thread = null;
        }

        private Bitmap TakeFrame()
        {
            Image seen = null;
            if (File.Exists(picture))
                using (var stream = new MemoryStream(File.ReadAllBytes(picture))) seen = Image.FromStream(stream);
            Size size = VideoResolution?.FrameSize ?? seen?.Size ?? new Size(640, 480);
            var frame = new Bitmap(size.Width, size.Height);
            using (Graphics g = Graphics.FromImage(frame))
            {
                g.Clear(Color.Black);
                if (seen != null) g.DrawImage(seen, 0, 0, size.Width, size.Height);
                g.DrawString((++frameNumber).ToString(), SystemFonts.DefaultFont, Brushes.Yellow, 2, 2);
            }
            seen?.Dispose();
            return frame;
        }
    }
}

namespace AForge.Controls
{
    /// <summary>Shows the frames of its video source and keeps the current one.</summary>
    public class VideoSourcePlayer : Control
    {
        private AForge.Video.IVideoSource videoSource;
        private Bitmap currentFrame;
        private readonly object sync = new object();

        public VideoSourcePlayer() { DoubleBuffered = true; BackColor = Color.Black; }

        public AForge.Video.IVideoSource VideoSource
        {
            get => videoSource;
            set
            {
                if (videoSource != null) videoSource.NewFrame -= OnNewFrame;
                videoSource = value;
                lock (sync) { currentFrame?.Dispose(); currentFrame = null; }
                if (videoSource != null) videoSource.NewFrame += OnNewFrame;
                Invalidate();
            }
        }

        public void Start() => videoSource?.Start();
        public void SignalToStop() => videoSource?.SignalToStop();
        public void WaitForStop() => videoSource?.WaitForStop();

        /// <summary>A copy of the frame shown now, or null before the first frame.</summary>
        public Bitmap GetCurrentVideoFrame()
        {
            lock (sync) return currentFrame == null ? null : new Bitmap(currentFrame);
        }

        private void OnNewFrame(object sender, AForge.Video.NewFrameEventArgs e)
        {
            lock (sync)
            {
                currentFrame?.Dispose();
                currentFrame = new Bitmap(e.Frame);
            }
            if (IsHandleCreated) BeginInvoke(new MethodInvoker(Invalidate));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            lock (sync)
            {
                if (currentFrame == null) return;
                float scale = Math.Min((float)Width / currentFrame.Width, (float)Height / currentFrame.Height);
                int w = (int)(currentFrame.Width * scale), h = (int)(currentFrame.Height * scale);
                e.Graphics.DrawImage(currentFrame, (Width - w) / 2, (Height - h) / 2, w, h);
            }
        }
    }
}
