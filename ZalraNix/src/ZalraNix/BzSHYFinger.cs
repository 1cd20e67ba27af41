using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalraNix
{
    /// <summary>
    /// 上元动指纹仪：打开/关闭设备、采集指纹图像与特征、比对
    /// </summary>
    public static class BzSHYFinger
    {
        #region Dll_API
        [DllImport("SYDFinger.dll", EntryPoint = "FU_OpenDevice", CallingConvention = CallingConvention.StdCall)]
        private static extern int OpenDevice();
        [DllImport("SYDFinger.dll", EntryPoint = "FU_CloseDevice", CallingConvention = CallingConvention.StdCall)]
        private static extern int CloseDevice();
        [DllImport("SYDFinger.dll", EntryPoint = "FU_GetImage", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int GetImage(string bmpPath, byte[] feature);
        [DllImport("SYDFinger.dll", EntryPoint = "XtMatchEx", CallingConvention = CallingConvention.StdCall)]
        private static extern int MatchEx(byte[] stored, int storedLen, byte[] captured, int capturedLen, int level);
        #endregion

        public static bool FU_OpenDevice()
        {
            return OpenDevice() == 0;
        }

        public static int FU_CloseDevice()
        {
            return CloseDevice();
        }

        /// <summary>
        /// 采集指纹：图像写入 bmpPath，返回特征；没有指纹时返回空
        /// </summary>
        public static string FU_GetImage(string bmpPath)
        {
            byte[] feature = new byte[512];
            if (GetImage(Path.GetFullPath(bmpPath), feature) != 0)
                return "";
            return Encoding.ASCII.GetString(feature, 0, System.Array.IndexOf(feature, (byte)0));
        }

        /// <summary>
        /// 比对已登记的特征与采集的特征，level 为安全等级
        /// </summary>
        public static bool XtMatchEx(byte[] stored, byte[] captured, int level)
        {
            return MatchEx(stored, stored.Length, captured, captured.Length, level) == 0;
        }
    }
}
