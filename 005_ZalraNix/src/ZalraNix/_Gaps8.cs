// PLACEHOLDER (issue 8): replaced by the real classes.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace ZalraNix
{
    public class DeviceInfo { }
    public class DeviceCapabilityInfo { }
    public class WebCamera
    {
        public delegate void NewFrameEventHandler(object sender, EventArgs e);
        public event NewFrameEventHandler NewFrameEvent;
        public IEnumerable<DeviceInfo> GetCameras() { return new DeviceInfo[0]; }
        public DeviceCapabilityInfo[] GetDeviceCapability(DeviceInfo d) { return new DeviceCapabilityInfo[0]; }
        public bool StartVideo(DeviceInfo d, DeviceCapabilityInfo c) { return false; }
        public void CloseVideo() { }
        public Image NewFrame { get { return null; } }
        public bool catchpic { get; set; }
        public Image mypic { get; set; }
    }
    public class frmScan : Form { public string retString { get; set; } }
    public class frmSetScan : Form { }
    public class frmChangePic : Form { public PictureBox pictureMianPic = new PictureBox(); public bool IsChange { get; set; } }
    public class frmPicSingPlanName : Form { public string PlanName { get; set; } }
}
