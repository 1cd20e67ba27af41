using AForge.Video.DirectShow;

namespace ZalraNix
{
    /// <summary>
    /// 摄像头分辨率
    /// </summary>
    public class DeviceCapabilityInfo
    {
        public DeviceCapabilityInfo(VideoCapabilities capabilities)
        {
            Capabilities = capabilities;
        }

        public VideoCapabilities Capabilities { get; }

        public override string ToString()
        {
            return Capabilities.FrameSize.Width + "x" + Capabilities.FrameSize.Height;
        }
    }
}
