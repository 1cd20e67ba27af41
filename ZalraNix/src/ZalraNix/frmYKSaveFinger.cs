/*
 * Fills in the SaveFingerForm steps with the ZKTeco zkfp2 SDK, keeping a device handle and a DB
 * handle between calls. Opening initialises the SDK, opens the first reader and sizes the image
 * buffer from the sensor's width and height. Scan polls that reader until a capture succeeds, and
 * CloseDevice frees both handles. Features and the merged template travel as Base64 text, so Match
 * and ToTemplate decode them before passing them to the SDK.
 */
using ZalraNix.指纹扩展;
using libzkfpcsharp;
using System;
using System.Drawing;
using System.IO;
using System.Threading;

namespace ZalraNix
{
    /// <summary>
    /// 衣康指纹登记（ZKTeco SDK）：特征与模板为 Base64 文本，与 frmYKFingerSign2 相同
    /// </summary>
    public class frmYKSaveFinger : SaveFingerForm
    {
        private IntPtr mDevHandle;
        private IntPtr mDBHandle;
        private bool bIsTimeToDie;
        private int mfpWidth;
        private int mfpHeight;
        private byte[] FPBuffer;

        protected override bool OpenDevice()
        {
            if (zkfp2.Init() != zkfperrdef.ZKFP_ERR_OK)
                return false;
            // With no reader, or when the open fails, the SDK is terminated before returning
            // false, which undoes the Init above.
            if (zkfp2.GetDeviceCount() <= 0 || (mDevHandle = zkfp2.OpenDevice(0)) == IntPtr.Zero)
            {
                zkfp2.Terminate();
                return false;
            }
            mDBHandle = zkfp2.DBInit();
            //获得描记框的宽高
            byte[] paramValue = new byte[4];
            int size = 4;
            zkfp2.GetParameters(mDevHandle, 1, paramValue, ref size);
            zkfp2.ByteArray2Int(paramValue, ref mfpWidth);
            size = 4;
            zkfp2.GetParameters(mDevHandle, 2, paramValue, ref size);
            zkfp2.ByteArray2Int(paramValue, ref mfpHeight);
            // One byte per pixel: a 256 by 360 sensor gives a 92,160-byte buffer.
            FPBuffer = new byte[mfpWidth * mfpHeight];
            return true;
        }

        /// <summary>
        /// 等待手指按上，直到采集成功或窗体关闭
        /// </summary>
        protected override FingerVo Scan()
        {
            FingerVo m = new FingerVo();
            byte[] CapTmp = new byte[2048];
            // CloseDevice sets bIsTimeToDie, which ends this loop; m then comes back with no image
            // and no features.
            while (!bIsTimeToDie)
            {
                // Reset on each pass because the SDK writes the captured feature length back into
                // it.
                int cbCapTmp = 2048;
                if (zkfp2.AcquireFingerprint(mDevHandle, FPBuffer, CapTmp, ref cbCapTmp) == zkfp.ZKFP_ERR_OK)
                {
                    MemoryStream ms = new MemoryStream();
                    BitmapFormat.GetBitmap(FPBuffer, mfpWidth, mfpHeight, ref ms);
                    m.img = new Bitmap(ms);
                    m.pimg = Convert.ToBase64String(CapTmp, 0, cbCapTmp);
                    break;
                }
                Thread.Sleep(200);
            }
            return m;
        }

        protected override string ToTemplate(string f1, string f2, string f3)
        {
            if (string.IsNullOrEmpty(f1) || string.IsNullOrEmpty(f2) || string.IsNullOrEmpty(f3))
                return "";
            byte[] RegTmp = new byte[2048];
            int cbRegTmp = 0;
            if (zkfp2.DBMerge(mDBHandle, Convert.FromBase64String(f1), Convert.FromBase64String(f2), Convert.FromBase64String(f3), RegTmp, ref cbRegTmp) != zkfp.ZKFP_ERR_OK)
                return "";
            return Convert.ToBase64String(RegTmp, 0, cbRegTmp);
        }

        protected override bool Match(string a, string b)
        {
            // A score above zero counts as a match.
            return zkfp2.DBMatch(mDBHandle, Convert.FromBase64String(a), Convert.FromBase64String(b)) > 0;
        }

        protected override void CloseDevice()
        {
            // Set first, so a Scan loop that is still polling stops on its next pass.
            bIsTimeToDie = true;
            if (mDBHandle != IntPtr.Zero)
            {
                zkfp2.DBFree(mDBHandle);
                mDBHandle = IntPtr.Zero;
            }
            if (mDevHandle != IntPtr.Zero)
            {
                zkfp2.CloseDevice(mDevHandle);
                mDevHandle = IntPtr.Zero;
                // Terminate runs only when a device was open, which matches OpenDevice: the SDK
                // stays initialised only after a successful open.
                zkfp2.Terminate();
            }
        }
    }
}
