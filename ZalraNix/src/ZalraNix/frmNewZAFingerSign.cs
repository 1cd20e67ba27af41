/*
 * Uses the sign-in form with the FingerX control set to device type 1 on load.
 */
namespace ZalraNix
{
    /// <summary>
    /// 指纹签到、签退与验证（FingerX 控件，新中安指纹仪）
    /// </summary>
    public class frmNewZAFingerSign : frmFingerSign
    {
        protected override void OpenDevice()
        {
            axFingerX1.DeviceType = 1;
        }
    }
}
