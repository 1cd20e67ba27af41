using AForge.Video.DirectShow;

namespace ZalraNix
{
    /// <summary>
    /// 摄像头设备
    /// </summary>
    public class DeviceInfo
    {
        public DeviceInfo(FilterInfo filter)
        {
            Name = filter.Name;
            MonikerString = filter.MonikerString;
        }

        public string Name { get; }

        public string MonikerString { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
