/*
 * Builds a small fixed tool window, kept off the taskbar, that only shows a centred wait message
 * for the update check.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 更新提示：“正在检查更新，请稍候...”
    /// </summary>
    public class PopMsg : Form
    {
        public PopMsg()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(300, 80);
            ShowInTaskbar = false;
            Text = "系统提示";
            // The label fills the 300 by 80 client area, so the text stays centred.
            Controls.Add(new Label { Text = "正在检查更新，请稍候...", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
        }
    }
}
