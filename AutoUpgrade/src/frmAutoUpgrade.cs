/*
 * Upgrade wizard form. On load, and again when the update button is pressed, UpgradeBefore reads
 * AppCode and UpgradeUrl from UpgradeConfig.xml, posts them through BzAjax.CheckVersion, and
 * stores the returned program name, package name and download URL. killProcess, DownFile,
 * UnZipFile and Finish all read these fields, so it must run first. The update path then asks for
 * confirmation, runs an optional UpgradeBefore.bat and kills the target program. Next it streams
 * the package to a .zip beside the executable while updating the bar, then extracts and deletes
 * it. Finally it restarts the program, runs an optional UpgradeEnd.bat and kills IxvaVo processes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.Xml.Linq;
using System.Diagnostics;

namespace AutoUpgrade
{
  public partial class frmAutoUpgrade : Form
  {
    /// <summary>
    /// 远程升级目录
    /// </summary>
    private string Url;
    public string UpgradeFile;
    //升级所需要停止的进程
    public string AppName;
    //升级压缩包名称
    public string ZIPName;
    private string Content;
    private string UpgradeDetailUrl;
    //解压升级包失败的原因
    private Exception UnZipError;

    public frmAutoUpgrade()
    {
      InitializeComponent();
    }

    private void UpgradeBefore()
    {
      // A missing root, AppCode or UpgradeUrl element makes First() throw, which ends this method
      // before any field is set.
      XDocument doc = XDocument.Load(System.Xml.XmlReader.Create(new StringReader(System.IO.File.ReadAllText(Path.Combine(Application.StartupPath, "UpgradeConfig.xml")))));

      var AppCode = doc.Elements("root").Elements("AppCode").First().Value;

      // AppWebId and IsShowContent are sent as fixed values; only AppCode comes from the config
      // file.
      Dictionary<string, object> dic = BzAjax.CheckVersion(doc.Elements("root").Elements("UpgradeUrl").First().Value, "{\"AppCode\":\"" + AppCode + "\",\"AppWebId\":-1,\"IsShowContent\":1}");

      // AppFileName, UpgradeZipName, DownUrl and Content are required keys, and indexing a missing
      // one throws. UpgradeDetailUrl is optional and keeps its earlier value when absent.
      AppName = dic["AppFileName"].ToString();
      ZIPName = dic["UpgradeZipName"].ToString();
      UpgradeFile = dic["DownUrl"].ToString();
      if (dic.Keys.Contains("UpgradeDetailUrl"))
      {
        UpgradeDetailUrl = dic["UpgradeDetailUrl"].ToString();
      }
      Content = dic["Content"].ToString();
      if (!string.IsNullOrEmpty(Content))
      {
        txtContent.Text = Content;
      }
      else
      {
        txtContent.Text = "此向导可以帮助您创建升级的数据包在线获取星帆软件的最新版本使用此向导请确保您的网络畅通。";
      }
      // The link is shown only when a detail URL was supplied, and nothing here hides it again.
      if (!string.IsNullOrEmpty(UpgradeDetailUrl))
      {
        linkMore.Visible = true;
      }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams cp = base.CreateParams;

        cp.ExStyle |= 0x02000000;   //     开启WS_EX_COMPOSITED 以支持透明
        return cp;
      }
    }

    /// <summary>
    /// Starts the file and blocks the UI thread until it exits, so each batch script finishes
    /// before the next step begins.
    /// </summary>
    static void RunCmdFile(string path)
    {
      Process p = new Process();
      p.StartInfo.FileName = path;//批处理文件路径
      p.StartInfo.CreateNoWindow = false;
      p.Start();
      p.WaitForExit();
    }

    //升级处理程序
    private void btnDownload_Click(System.Object sender, System.EventArgs e)
    {
      // Queries the server again so the fields match its current answer. This call sits outside
      // the try block, so its errors are not shown by the catch below.
      UpgradeBefore();
      DialogResult result = MessageBox.Show("升级过程中将会退出所有已打开的程序是否已保存现有的工作，确认退出？", "升序升级提醒", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

      // Cancel quits the whole application, not just this action.
      if (result == DialogResult.Cancel)
      {
        Application.Exit();
        return;
      }

      // Both batch files are checked by relative path, so they are looked up in the current
      // working directory, while the package goes to the startup folder.
      if (File.Exists("UpgradeBefore.bat"))
      {
        RunCmdFile("UpgradeBefore.bat");
      }
      Application.DoEvents();

      btnDownload.Enabled = false;
      this.Cursor = Cursors.WaitCursor;

      try
      {
        //杀掉升级所需要停止的进程
        killProcess();

        //判断是否还有多个进程(当前进程除外)
        if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
        {
          // If another process with this program's name is still running, this instance disposes
          // its form and stops without downloading.
          this.Dispose();
          return;
        }
        Url = UpgradeFile;
        // Finish and UpgradeEnd.bat run only when the download reports success. An exception from
        // Finish, such as an extraction failure, lands in the catch and is shown in a message box.
        if (DownFile(Url))
        {

          Finish();

          if (File.Exists("UpgradeEnd.bat"))
          {
            RunCmdFile("UpgradeEnd.bat");
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
      }
      // The cursor is restored on both paths, but the update button stays disabled.
      this.Cursor = Cursors.Default;
    }

    public bool DownFile(string Url)
    {
      HttpWebRequest Myrq;
      HttpWebResponse Myrp = null;
      int LocalLength = 0;
      int MaxLenth = 1024;
      int size = 0;
      int startSize = 0;
      // A 1024-byte read buffer.
      byte[] nbytes = new byte[MaxLenth - 1 + 1];
      BinaryReader reader = null;
      BinaryWriter writer = null;
      try
      {

        // Same path formula as UnZipFile: the file-name part of ZIPName plus .zip in the startup
        // folder, so ZIPName "pkg/v2" gives v2.zip. FileMode.Create overwrites an earlier copy.
        string strPath = Path.Combine(Application.StartupPath, Path.GetFileName(this.ZIPName) + ".zip");

        Myrq = (HttpWebRequest)WebRequest.Create(Url);

        Myrq.CookieContainer = new CookieContainer();//为请求创建Cookie容器
        Myrp = (HttpWebResponse)Myrq.GetResponse();
        long totalLength = Myrp.ContentLength;
        PB.Minimum = 0;
        PB.Maximum = (int)Math.Max(Myrp.ContentLength, 0);//长度未知时为 -1
        FileStream fs = new FileStream(strPath, System.IO.FileMode.Create);
        reader = new BinaryReader(Myrp.GetResponseStream());
        writer = new BinaryWriter(fs);

        size = reader.Read(nbytes, 0, nbytes.Length);

        while (size > 0)
        {
          LocalLength = LocalLength + size;
          startSize = startSize + size;
          // Clamping keeps Value within Maximum; when the length is unknown, Maximum is 0 and the
          // bar stays empty. For a 3000-byte file the reads return 1024, 1024 and 952 bytes, so
          // Value goes 1024, 2048, 3000.
          PB.Value = Math.Min(startSize, PB.Maximum);
          writer.Write(nbytes, 0, size);
          size = reader.Read(nbytes, 0, nbytes.Length);
          // The download runs on the UI thread, so DoEvents after each chunk keeps the form
          // responsive and repaints the bar.
          Application.DoEvents();
        }
      }
      catch (System.Exception ex)
      {
        // Errors are shown with the URL appended and reported as false instead of thrown, so the
        // caller skips Finish.
        MessageBox.Show(ex.Message + Url);
        return false;

      }
      finally
      {
        // Closing the writer also closes the FileStream it wraps.
        if (writer != null) writer.Close();
        if (reader != null) reader.Close();
        if (Myrp != null) Myrp.Close();
      }
      return true;

    }

    //升级完成处理
    public void Finish()
    {

      if (!UnZipFile())
      {
        // UnZipFile sets UnZipError before returning false, and it becomes the inner exception
        // here.
        throw new Exception("解压错误：" + UnZipError.Message, UnZipError);
      }
      if (!string.IsNullOrEmpty(AppName))
      {
        Process p = (new Process());
        // Restarts the upgraded program by its name with .exe appended.
        p.StartInfo.FileName = AppName + ".exe";
        p.Start();
      }
      killIxnoRix();
    }
    //杀死相关进程
    private void killProcess()
    {
      //杀掉名称与升级所需要停止的进程相同的进程
      Process[] process = Process.GetProcessesByName(AppName ?? "");
      for (int i = 0; i <= process.Length - 1; i++)
      {
        // GetProcessesByName already filters by name; the loop compares again and kills each exact
        // match, treating a null AppName as an empty string.
        if (process[i].ProcessName == (AppName??""))
        {
          process[i].Kill();
        }
      }
    }
    /// <summary>
    /// 关闭升级程序
    /// </summary>
    private void killIxnoRix()
    {
      Process[] process = Process.GetProcessesByName("IxvaVo");
      for (int i = 0; i <= process.Length - 1; i++)
      {
        if (process[i].ProcessName == "IxvaVo")
        {
          process[i].Kill();
        }
      }
    }
    #region  注销升级 确保完整性
    /// <summary>
    /// 注销升级 确保完整性
    /// </summary>

    private void Upgrade_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Whenever the form closes, IxvaVo processes are killed.
      killIxnoRix();
    }

    #endregion

    private void Cancel_Click(object sender, System.EventArgs e)
    {
      Application.Exit();
    }

    //解压升级包
    public bool UnZipFile()
    {
      try
      {
        // Must match the path DownFile wrote. The zip is deleted only after extraction succeeds,
        // and any exception is kept in UnZipError for Finish to report.
        string zip = Application.StartupPath + "\\" + Path.GetFileName(this.ZIPName) + ".zip";
        SharpZipLibHelper.ExtractZipFile(zip, Application.StartupPath + "\\", null);
        System.IO.File.Delete(zip);
      }
      catch (Exception ex)
      {
        UnZipError = ex;
        return false;
      }
      return true;
    }

    private void ClearCarch_Click(object sender, System.EventArgs e)
    {
      DialogResult result = MessageBox.Show("升级过程中将会退出所有已打开的程序是否已保存现有的工作，确认退出？", "升序升级提醒", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

      // Cancel here also quits the application.
      if (result == DialogResult.Cancel)
      {
        Application.Exit();
        return;
      }
      //杀进程
      killProcess();
      //停止500毫秒
      System.Threading.Thread.Sleep(500);
      //删除当前文件夹的cache目录下的文件夹
      DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory() + "/cache");
      // The cache folder is resolved from the current working directory, not the startup folder.
      // Its subfolders are deleted first, then the folder itself recursively, after a 500 ms pause
      // that lets the killed processes exit.
      if (dir.Exists)
      {
        //删除cache文件夹的文件
        foreach (DirectoryInfo d in dir.GetDirectories())
          d.Delete(true);

        dir.Delete(true);
      }
      //重新启动
      if (!string.IsNullOrEmpty(AppName))
      {
        Process p = (new Process());
        p.StartInfo.FileName = AppName + ".exe";
        p.Start();
      }
      killIxnoRix();
    }

    private void Panel1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      frmInstallConfig config = new frmInstallConfig() { StartPosition = FormStartPosition.CenterScreen };
      config.ShowDialog();
    }

    private void linkMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Hands the detail URL to Process.Start.
      Process.Start(UpgradeDetailUrl);
    }

    private void frmAutoUpgrade_Load(object sender, EventArgs e)
    {
      UpgradeBefore();

    }
  }
}
