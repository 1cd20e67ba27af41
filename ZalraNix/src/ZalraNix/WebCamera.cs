/*
 * Wraps an AForge DirectShow capture device: it lists cameras and their resolutions, starts and
 * stops capture, and keeps a copy of the latest frame. Frames arrive on the capture thread and are
 * copied under lockobj. NewFrameEvent is then posted to the synchronization context captured at
 * construction. Setting catchpic keeps the next frame as mypic, and mypic stays set until the
 * caller clears it.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

namespace ZalraNix
{
    /// <summary>
    /// 摄像头：列出设备和分辨率，开始/停止视频，保存最新一帧；catchpic 为 true 时把下一帧留作照片 mypic
    /// </summary>
    public class WebCamera
    {
        public delegate void NewFrameEventHandler(object sender, EventArgs e);

        /// <summary>
        /// 收到新的一帧（在创建摄像头的界面线程上触发）
        /// </summary>
        public event NewFrameEventHandler NewFrameEvent;

        /// <summary>
        /// Captured when the object is built, so create the object on the UI thread; without a
        /// current context, the fallback posts to the thread pool.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current ?? new SynchronizationContext();
        /// <summary>
        /// Guards frame, which the capture thread replaces while the NewFrame getter copies it.
        /// </summary>
        private readonly object lockobj = new object();
        private VideoCaptureDevice device;
        private Bitmap frame;

        /// <summary>
        /// 拍照标志：为 true 时下一帧保存到 mypic
        /// </summary>
        public bool catchpic { get; set; }

        /// <summary>
        /// 拍到的照片
        /// </summary>
        public Image mypic { get; set; }

        public IEnumerable<DeviceInfo> GetCameras()
        {
            List<DeviceInfo> list = new List<DeviceInfo>();
            foreach (FilterInfo item in new FilterInfoCollection(FilterCategory.VideoInputDevice))
            {
                list.Add(new DeviceInfo(item));
            }
            return list;
        }

        public DeviceCapabilityInfo[] GetDeviceCapability(DeviceInfo info)
        {
            // Creates a device object only to read the resolutions it supports.
            return Array.ConvertAll(new VideoCaptureDevice(info.MonikerString).VideoCapabilities, c => new DeviceCapabilityInfo(c));
        }

        public bool StartVideo(DeviceInfo info, DeviceCapabilityInfo capability)
        {
            // Stops any running device first, so only one device feeds Device_NewFrame.
            CloseVideo();
            device = new VideoCaptureDevice(info.MonikerString);
            device.VideoResolution = capability.Capabilities;
            device.NewFrame += Device_NewFrame;
            device.Start();
            return device.IsRunning;
        }

        public void CloseVideo()
        {
            if (device == null)
            {
                return;
            }
            // WaitForStop blocks until the capture thread ends, before the handler is detached and
            // the device is dropped.
            device.SignalToStop();
            device.WaitForStop();
            device.NewFrame -= Device_NewFrame;
            device = null;
        }

        /// <summary>
        /// 最新一帧的副本（每次都是新图片，调用方负责释放）
        /// </summary>
        public Image NewFrame
        {
            get
            {
                lock (lockobj)
                {
                    return frame == null ? null : new Bitmap(frame);
                }
            }
        }

        /// <summary>
        /// Runs on the capture thread; under the lock it disposes the old frame and stores a copy
        /// of the new one.
        /// </summary>
        private void Device_NewFrame(object sender, NewFrameEventArgs e)
        {
            lock (lockobj)
            {
                if (frame != null)
                {
                    frame.Dispose();
                }
                frame = new Bitmap(e.Frame);
                // The mypic == null check keeps only the first frame after catchpic is set;
                // clearing mypic allows another capture.
                if (catchpic && mypic == null)
                {
                    mypic = new Bitmap(e.Frame);
                }
            }
            // Posting rather than sending lets the capture thread continue; handlers read the
            // image through NewFrame.
            context.Post(s => NewFrameEvent?.Invoke(this, EventArgs.Empty), null);
        }
    }
}
