// Stand-in for AForge.NET (AForge.Video, AForge.Video.DirectShow, AForge.Controls): surface only, see README.
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace AForge.Video
{
    public interface IVideoSource
    {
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

    public class FilterInfoCollection : CollectionBase
    {
        public FilterInfoCollection(Guid category) { }
        public FilterInfo this[int index] => (FilterInfo)InnerList[index];
    }

    public class VideoCaptureDevice : AForge.Video.IVideoSource
    {
        public VideoCaptureDevice(string deviceMoniker) { }
        public bool IsRunning { get; private set; }
        public void Start() { IsRunning = true; }
        public void SignalToStop() { IsRunning = false; }
        public void WaitForStop() { }
    }
}

namespace AForge.Controls
{
    public class VideoSourcePlayer : Control
    {
        public AForge.Video.IVideoSource VideoSource { get; set; }
        public void Start() => VideoSource?.Start();
        public void SignalToStop() => VideoSource?.SignalToStop();
        public void WaitForStop() => VideoSource?.WaitForStop();
        public Bitmap GetCurrentVideoFrame() => null;
    }
}
