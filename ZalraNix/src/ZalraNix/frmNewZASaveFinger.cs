/*
 * Sets the FingerX device type to 1 before the base enrolment form opens the device.
 */
namespace ZalraNix
{
    /// <summary>
    /// 指纹登记（FingerX 控件，新中安指纹仪）
    /// </summary>
    public class frmNewZASaveFinger : frmSaveFinger
    {
        protected override bool OpenDevice()
        {
            axFingerX1.DeviceType = 1;
            return base.OpenDevice();
        }
    }
}
