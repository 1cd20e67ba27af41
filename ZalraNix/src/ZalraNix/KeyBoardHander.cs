/*
 * Handles function keys pressed inside the embedded browser before the page receives them. F1
 * opens the current site's home route in a new window, debounced through the shared
 * KeyTime.LastTime. F2 asks for a password that unlocks the extended context menu, and F3 and F4
 * open the tool and install-configuration dialogs. F6 runs the ElbeLor helper, rewrites
 * Config/config.js from its output and reloads the home page. Dialog work goes through
 * UISync.Execute, which frmMain initialises with itself.
 */
using CefSharp;
using ZalraNix.Helper;
using DalriZa;
using System;
using frmInstallConfig = AutoUpgrade.frmInstallConfig;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Net.Http;
using Newtonsoft.Json.Linq;

namespace ZalraNix
{
    // 自定义一个按键的类
    public static class KeyTime
    {
        /// <summary>
        /// 上次时间
        /// </summary>
        public static DateTime LastTime { get; set; }
    }
    public class KeyBoardHander : IKeyboardHandler
    {
        /// <summary>
        /// 按键事件
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        /// <param name="type"></param>
        /// <param name="windowsKeyCode"></param>
        /// <param name="nativeKeyCode"></param>
        /// <param name="modifiers"></param>
        /// <param name="isSystemKey"></param>
        /// <returns></returns>
        public bool OnKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            return false;
        }
        /// <summary>
        /// 按键预事件
        /// </summary>
        /// <param name="browserControl"></param>
        /// <param name="browser"></param>
        /// <param name="type"></param>
        /// <param name="windowsKeyCode"></param>
        /// <param name="nativeKeyCode"></param>
        /// <param name="modifiers"></param>
        /// <param name="isSystemKey"></param>
        /// <param name="isKeyboardShortcut"></param>
        /// <returns></returns>
        public bool OnPreKeyEvent(IWebBrowser browserControl, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // Each branch needs both the virtual key code and the native code to match, and it
            // reacts only to RawKeyDown, so key releases and other event types fall through.
            if (windowsKeyCode == (int)Keys.F1 && nativeKeyCode == 3866625 && type == KeyType.RawKeyDown)
            {
                // Every F1 press updates LastTime, including ignored ones, so a window opens only
                // after more than a second of quiet. For example, presses at 0 s, 0.6 s and 1.4 s
                // open a single window, because each later gap is under a second.
                if (BzTime.DateDiff(KeyTime.LastTime, DateTime.Now).TotalSeconds > 1)
                {
                    // Drops any fragment and appends the home route, so base#/orders becomes
                    // base#/home, and a URL without # simply gets #/home appended.
                    string urlsite = browser.MainFrame.Url.Split('#')[0] + "#/home";
                    // A fresh Guid as the window name stops window.open from reusing an already
                    // open named window.
                    browser.MainFrame.ExecuteJavaScriptAsync("window.open('" + urlsite + "','" + Guid.NewGuid().ToString() + "');");
                    KeyTime.LastTime = DateTime.Now;
                }
                else
                {
                    KeyTime.LastTime = DateTime.Now;
                }
            }
            else if (windowsKeyCode == (int)Keys.F2 && nativeKeyCode == 3932161 && type == KeyType.RawKeyDown)
            {
                UISync.Execute(() =>
                {
                    frmInputPassWord frm = new frmInputPassWord();
                    frm.StartPosition = FormStartPosition.CenterParent;
                    frm.ShowDialog();
                    // Only an exact match with the fixed string sets FrameConfig.ShowTool to true,
                    // and MenuHandler checks that flag to build the extended menu. Any other entry
                    // leaves the flag as it was.
                    if (frm.PassWord == "password.abc123")
                    {
                        FrameConfig.ShowTool = true;
                    }
                });
            }
            else if (windowsKeyCode == (int)Keys.F3 && nativeKeyCode == 3997697 && type == KeyType.RawKeyDown)
            {
                UISync.Execute(() =>
                {
                    frmToolPanel frm = new frmToolPanel();
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                });

            }
            else if (windowsKeyCode == (int)Keys.F4 && nativeKeyCode == 4063233 && type == KeyType.RawKeyDown)
            {
                UISync.Execute(() =>
                {
                    frmInstallConfig frm = new frmInstallConfig();
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                });
            }
            else if (windowsKeyCode == (int)Keys.F6 && nativeKeyCode == 4194305 && type == KeyType.RawKeyDown)
            {
                UISync.Execute(() =>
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
                        // Output is read only after the helper exits, and all of it must be one
                        // JSON object; non-empty text that is not JSON makes JObject.Parse throw.
                        p.WaitForExit();
                        string Putstr = p.StandardOutput.ReadToEnd();
                        p.Dispose();
                        p.Close();
                        //解析数据
                        if (!string.IsNullOrEmpty(Putstr))
                        {
                            JObject jorserver = JObject.Parse(Putstr);
                            string ConfigFile = Application.StartupPath + "\\Config\\config.js";
                            // devHost is ServerApi with a slash appended, and LoginStoreId must
                            // convert to an int.
                            JObject configjo = new JObject().AddJProperty("devHost", jorserver.Value<string>("ServerApi") + "/").AddJProperty("LoginStoreId", jorserver.Value<int>("LoginStoreId"));
                            //清空文件
                            FileStream fs = File.Open(ConfigFile, FileMode.OpenOrCreate, FileAccess.Write);
                            fs.Seek(0, SeekOrigin.Begin);
                            fs.SetLength(0);// 清空原有数据
                            fs.Close();
                            //写内容
                            StreamWriter wer = new StreamWriter(ConfigFile);
                            // The file becomes a JavaScript statement that assigns the object to
                            // config, not pure JSON.
                            wer.Write("var config=" + configjo.ToString());
                            wer.Close();
                            AutoUpgrade au = new AutoUpgrade();
                            au.MoveConfig();
                            browser.MainFrame.LoadUrl(FrameConfig.HomeUrl);
                        }
                    }
                });
            }
            // Returning false lets every key continue to the page, even one a branch above has
            // acted on.
            return false;
        }
    }
}
