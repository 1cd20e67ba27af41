/*
 * Main window that hosts the embedded browser. The constructor registers the form with UISync and
 * builds panel1 and a translucent loading overlay. On Load the window is maximised, and a Shown
 * handler shows the overlay, runs AutoUpgrade.CheckVersion off the UI thread, then initialises CEF
 * and the browser and docks it in panel1. The browser stays null until that finishes, which is why
 * later code checks for it. Closing asks for confirmation unless FrameConfig.IsOut is set, then
 * tears down CEF and logs out.
 */
using CefSharp;
using CefSharp.WinForms;
using ZalraNix.Helper;
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using frmInstallConfig = AutoUpgrade.frmInstallConfig;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
namespace ZalraNix
{
    /// <summary>
    /// 主窗体
    /// </summary>
    public class frmMain : BaseForm
    {
        /// <summary>
        /// Positioned when the form loads and closed whenever a frame finishes loading.
        /// </summary>
        private PopMsg pfirst = new PopMsg();
        public ExtChromiumBrowser browser;
        private Panel loadingPanel;
        private Label loadingLabel;
        public frmMain()
        {
            // UISync is given this form before any handler can call UISync.Execute.
            UISync.Init(this);
            InitializeComponent();
            // The overlay is added after panel1 so it can be brought in front of it.
            CreateLoadingOverlay();
        }
        /// <summary>
        /// 弹出更新提示信息
        /// </summary>
        /// 
        private void Form2_Load(object sender, EventArgs e)
        {
            Cef.EnableHighDPISupport();
            pfirst.StartPosition = FormStartPosition.CenterScreen;
            // The work waits for Shown so the overlay is visible first, and the 100 ms delay lets
            // the window paint before the update check starts.
            this.Shown += async (s, args) =>
            {

                ShowLoading(true);
                await Task.Delay(100); // 延迟执行，确保 UI 加载

                // 检查更新
                await Task.Run(() =>
                {
                    AutoUpgrade u = new AutoUpgrade();
                    u.CheckVersion();
                });

                Initbrowser();
                ShowLoading(false);

                // The browser joins panel1 only after the overlay is hidden, so panel1 stays empty
                // while the update check runs.
                panel1.Controls.Add(this.browser);
            };
            WindowState = FormWindowState.Maximized;
        }
        private void ShowLoading(bool show)
        {
            loadingPanel.Visible = show;
            // Brought to the front on every call so it covers the browser once the browser has
            // been added.
            loadingPanel.BringToFront();   // 确保在最顶层
        }
        private void CreateLoadingOverlay()
        {
            // An alpha of 100 out of 255 gives a partly see-through black layer that fills the
            // form; it starts hidden.
            this.loadingPanel = new Panel()
            {
                BackColor = Color.FromArgb(100, 0, 0, 0), // 半透明黑色
                Dock = DockStyle.Fill,
                Visible = false
            };

            loadingLabel = new Label()
            {
                Text = "加载中，请稍候...",
                ForeColor = Color.White,
                AutoSize = true,
                Font = new Font("微软雅黑", 14, FontStyle.Bold),
                BackColor = Color.Transparent
            };

            this.loadingPanel.Controls.Add(loadingLabel);
            this.Controls.Add(this.loadingPanel);

            // 关键：放在最前面
            this.loadingPanel.BringToFront();

            // 居中更新
            this.loadingLabel.Location = new Point(
                (this.loadingPanel.Width - this.loadingLabel.Width) / 2,
                (this.loadingPanel.Height - this.loadingLabel.Height) / 2);
            // 保证窗口大小变化时，文字一直居中
            this.loadingPanel.Resize += (s, e) =>
            {
                // Centres the label: an 800x450 panel with a 180x25 label gives (310, 212), since
                // integer division drops the half pixel.
                this.loadingLabel.Location = new Point(
                (this.loadingPanel.Width - this.loadingLabel.Width) / 2,
                (this.loadingPanel.Height - this.loadingLabel.Height) / 2);
            };
        }
        /// <summary>
        /// 初始化浏览器
        /// </summary>
        public void Initbrowser()
        {
            // Every request's User-Agent is the machine's ComputerId followed by /evlavel, and the
            // locale is set to zh-CN.
            CefSettings settings = new CefSettings()
            {
                Locale = "zh-CN",
                UserAgent = GetComputerId() + "/evlavel"
            };


            settings.CefCommandLineArgs.Add("--disable-web-security", "True");
            settings.CefCommandLineArgs["enable-system-flash"] = "1";
            // Proxy auto-detection is off and no proxy server is used, so requests go out
            // directly.
            settings.CefCommandLineArgs.Add("proxy-auto-detect", "0");
            settings.CefCommandLineArgs.Add("no-proxy-server", "1");
            // CEF must be initialised only once per process and before any ChromiumWebBrowser is
            // created.
            Cef.Initialize(settings);
            //初始化浏览器控件
            browser = new ExtChromiumBrowser(FrameConfig.HomeUrl)
            {
                Dock = DockStyle.Fill
            };
            // The bound object's three delegates route page calls to this form's OpenForm, ReLoad
            // and ExecuteScriptAsync. It is registered as boundAsync with async binding, and
            // CamelCaseJavascriptNames false keeps the .NET member names unchanged in script.
            var boundObject = new AsyncBoundObject();
            boundObject.openform += new AsyncBoundObject.OpenForm(OpenForm);
            boundObject.reload += new AsyncBoundObject.ReLoad(ReLoad);
            boundObject.executescriptasync += new AsyncBoundObject.ExecuteScriptAsync(ExecuteScriptAsync);
            //允许Javascript与.Net互相调用方法
            browser.JavascriptObjectRepository.Register("boundAsync", boundObject, true, new BindingOptions { CamelCaseJavascriptNames = false });
            browser.JsDialogHandler = new JsDialogHandler();
            browser.MenuHandler = new MenuHandler();
            browser.RequestHandler = new RequestHandler();
            browser.DownloadHandler = new DownloadHandler();
            browser.KeyboardHandler = new KeyBoardHander();
            browser.DialogHandler = new UploadFileDialogHandler();

            // FrameLoadEnd fires for each frame, subframes included, so the zoom is reapplied and
            // pfirst closed for each of them.
            browser.FrameLoadEnd += OnFrameLoadEnd;

            browser.StartNewWindow += (s, e) =>
            {
            };
        }
        #region 弹框设置
        private string GetComputerId()
        {
            return BzHardware.ComputerId;
        }

        /// <summary>
        /// 页面重新加载
        /// </summary>
        private void ReLoad()
        {
            browser.Load(FrameConfig.HomeUrl);
        }
        private void OnFrameLoadEnd(object sender, FrameLoadEndEventArgs args)
        {
            //定义全局缩放
            JObject config = JSONHelper.ReadJson(Application.StartupPath + "/Config/SystemConfig.json");
            // Zoom is applied only when a stored value exists and differs from 1.0; for example,
            // 1.2 is applied, while 1.0 leaves CEF's default zoom.
            if (config.Property("ZoomSize") != null && config.Value<double>("ZoomSize") != 1.0)
            {
                browser.SetZoomLevel(config.Value<double>("ZoomSize"));
            }
            UISync.Execute(() =>
            {

                pfirst.Close();
            });
        }
        private void OpenForm(Action act)
        {
            // Invoke runs the action on the UI thread and blocks the caller until it completes.
            this.Invoke(new MethodInvoker(() =>
            {
                act();
            }));
        }
        /// <summary>
        /// 执行代码
        /// </summary>
        /// <param name="js"></param>
        private void ExecuteScriptAsync(string js)
        {
            browser.ExecuteScriptAsync(js);
        }
        /// <summary>
        ///窗体关闭事件
        /// </summary>

        private void Form2_FormClosing(object sender, FormClosingEventArgs e)
        {

            // If IsOut is already set the window closes without asking; otherwise a confirmation
            // decides, and OK sets IsOut before running the same teardown.
            if (FrameConfig.IsOut)
            {
                e.Cancel = false;
                //退出时执行
                try
                {
                    // Any exception in this block is caught and ignored so the close still goes
                    // ahead, and Cef.Shutdown runs only when a browser was created.
                    if (browser != null)
                    {
                        // Dev tools are closed and the browser is force-closed and disposed before
                        // CEF is shut down.
                        browser.CloseDevTools();
                        browser.GetBrowser().CloseBrowser(true);
                        browser.Dispose();
                        Cef.Shutdown();
                    }
                    // Logout is called only when a login id exists, and the id is then cleared so
                    // logout is not sent twice.
                    if (!string.IsNullOrEmpty(BzAjax.apploginid))
                    {
                        BzAjax.RequestApi<int>("/Retail/User/LoginOut", "");
                        BzAjax.apploginid = "";
                    }
                }
                catch
                {

                }
            }
            else
            {
                if (MessageBox.Show("您确定退出系统吗?", "系统提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    FrameConfig.IsOut = true;
                    e.Cancel = false;
                    //退出时执行
                    try
                    {
                        if (browser != null)
                        {
                            browser.CloseDevTools();
                            browser.GetBrowser().CloseBrowser(true);
                            browser.Dispose();
                            Cef.Shutdown();
                        }
                        if (!string.IsNullOrEmpty(BzAjax.apploginid))
                        {
                            BzAjax.RequestApi<int>("/Retail/User/LoginOut", "");
                            BzAjax.apploginid = "";
                        }
                    }
                    catch
                    {

                    }

                }
                else
                {
                    // Cancel keeps the form open and leaves IsOut unchanged.
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Form-level counterparts of the F3, F4 and F6 handling in KeyBoardHander, reached because
        /// KeyPreview is on; unlike those, they run directly on the UI thread.
        /// </summary>
        private void frmMain_KeyDown(object sender, KeyEventArgs e)
        {
            #region 环境变更
            if (e.KeyCode == Keys.F4)
            {
                frmInstallConfig frm = new frmInstallConfig();
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
            }
            #endregion
            #region 配置列表
            if (e.KeyCode == Keys.F6)
            {
                string path = Application.StartupPath + "/ElbeLor/ElbeLor.exe";
                if (File.Exists(path))
                {
                    //调用服务器设置
                    Process p = new Process();
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.RedirectStandardOutput = true;
                    p.StartInfo.FileName = path;
                    p.StartInfo.CreateNoWindow = true;
                    p.StartInfo.Arguments = "";
                    p.Start();
                    // The UI stays blocked until ElbeLor.exe exits.
                    p.WaitForExit();
                    string Putstr = p.StandardOutput.ReadToEnd();
                    p.Dispose();
                    p.Close();
                    //解析数据
                    if (!string.IsNullOrEmpty(Putstr))
                    {
                        JObject jorserver = JObject.Parse(Putstr);
                        string ConfigFile = Application.StartupPath + "\\Config\\config.js";
                        JObject configjo = new JObject().AddJProperty("devHost", jorserver.Value<string>("ServerApi") + "/").AddJProperty("LoginStoreId", jorserver.Value<int>("LoginStoreId"));
                        //清空文件
                        FileStream fs = File.Open(ConfigFile, FileMode.OpenOrCreate, FileAccess.Write);
                        fs.Seek(0, SeekOrigin.Begin);
                        fs.SetLength(0);// 清空原有数据
                        fs.Close();
                        //写内容
                        StreamWriter wer = new StreamWriter(ConfigFile);
                        wer.Write("var config=" + configjo.ToString());
                        wer.Close();
                        AutoUpgrade au = new AutoUpgrade();
                        au.MoveConfig();
                        browser?.GetMainFrame().LoadUrl(FrameConfig.HomeUrl);   // 浏览器尚未建好时（检查更新中）它建好后自会打开首页
                    }
                }
            }
            #endregion
            #region 工具栏
            if (e.KeyCode == Keys.F3)
            {
                frmToolPanel frm = new frmToolPanel();
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
            }
            #endregion
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private IContainer components = null;
        private Panel panel1;
        /// <summary>
        /// IsMdiContainer lets child forms be hosted and KeyPreview sends keys to frmMain_KeyDown
        /// first; the Load, FormClosing and KeyDown handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(800, 450);
            this.panel1.TabIndex = 0;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.panel1);
            this.IsMdiContainer = true;
            this.KeyPreview = true;
            this.Name = "frmMain";
            this.Text = "和烽医药信息管理系统";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form2_FormClosing);
            this.Load += new System.EventHandler(this.Form2_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmMain_KeyDown);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
