using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalraNix
{
    /// <summary>
    /// 中正指纹仪：检测设备、采集指纹、比对、三次特征合成模板
    /// </summary>
    public static class BzZZFinger
    {
        #region Dll_API
        [DllImport("ZZFinger.dll", EntryPoint = "FPIDevDetect", CallingConvention = CallingConvention.StdCall)]
        private static extern int DevDetect();
        [DllImport("ZZFinger.dll", EntryPoint = "FPIGetImageFeature", CallingConvention = CallingConvention.StdCall)]
        private static extern int GetImageFeature(byte[] image, ref int size, byte[] feature);
        [DllImport("ZZFinger.dll", EntryPoint = "FPIFeatureToTemplate", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int FeatureToTemplate(string f1, string f2, string f3, byte[] template);
        [DllImport("ZZFinger.dll", EntryPoint = "FPIFpMatch", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int FpMatch(string a, string b);
        #endregion

        /// <summary>
        /// 检测指纹仪是否连接
        /// </summary>
        public static bool FPIDevDetect()
        {
            return DevDetect() == 0;
        }

        /// <summary>
        /// 采集一次指纹（阻塞）：img 为指纹图像，pimg 为特征；没有指纹时 pimg 为空
        /// </summary>
        public static FingerVo GetImg()
        {
            FingerVo m = new FingerVo();
            byte[] image = new byte[1024 * 1024];
            int size = image.Length;
            byte[] feature = new byte[512];
            if (GetImageFeature(image, ref size, feature) == 0)
            {
                m.img = Image.FromStream(new MemoryStream(image, 0, size));
                m.pimg = CStr(feature);
            }
            return m;
        }

        /// <summary>
        /// 比对两个指纹（模板或特征）
        /// </summary>
        public static bool FPIFpMatch(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && !string.IsNullOrEmpty(b) && FpMatch(a, b) == 0;
        }

        /// <summary>
        /// 三次特征合成模板，失败返回空
        /// </summary>
        public static string FPIFeatureToTemplate(string f1, string f2, string f3)
        {
            if (f1 == null || f2 == null || f3 == null)
                return "";
            byte[] template = new byte[512];
            return FeatureToTemplate(f1, f2, f3, template) == 0 ? CStr(template) : "";
        }

        private static string CStr(byte[] b)
        {
            int n = System.Array.IndexOf(b, (byte)0);
            return Encoding.ASCII.GetString(b, 0, n < 0 ? b.Length : n);
        }
    }
}
