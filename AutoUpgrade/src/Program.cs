/*
 * Entry point: enables visual styles, shows unhandled UI-thread exceptions in the standard dialog
 * (exiting on Abort), and runs the upgrade form.
 */
using System;
using System.Windows.Forms;


namespace AutoUpgrade
{
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      Application.ThreadException += (s, e) => { if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort) Application.Exit(); };//与 Windows 一样显示未处理的异常（Mono 默认只输出到控制台并退出）
      Application.Run(new frmAutoUpgrade());
    }
  }
}
