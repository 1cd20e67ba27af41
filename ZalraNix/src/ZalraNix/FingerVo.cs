using System.Drawing;

namespace ZalraNix
{
    /// <summary>
    /// 一次指纹采集：预览图像与特征（模板）字符串
    /// </summary>
    public class FingerVo
    {
        /// <summary>
        /// Both properties stay null until a caller assigns them.
        /// </summary>
        public Image img { get; set; }
        public string pimg { get; set; }
    }
}
