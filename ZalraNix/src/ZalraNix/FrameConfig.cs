using System;
using System.IO;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 框架全局设置
    /// </summary>
    public static class FrameConfig
    {
        /// <summary>
        /// 网页首页：程序目录下 page/index.html
        /// </summary>
        public static string HomeUrl
        {
            get { return new Uri(Path.Combine(Application.StartupPath, "page", "index.html")).AbsoluteUri; }
        }

        /// <summary>
        /// 已确认退出
        /// </summary>
        public static bool IsOut { get; set; }

        /// <summary>
        /// 开启开发者菜单
        /// </summary>
        public static bool ShowTool { get; set; }
    }
}
