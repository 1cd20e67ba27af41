/*
 * Builds the browser's right-click menu and handles its custom commands. When FrameConfig.ShowTool
 * is set by the F2 password in KeyBoardHander, the menu adds developer tools and zoom in and out.
 * Otherwise it offers find, the clipboard items and reload. Zoom changes are written to
 * Config/SystemConfig.json, which this handler reads once for its starting zoom and frmMain
 * reapplies on frame load.
 */
using CefSharp;
using ZalraNix.Helper;
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;

namespace ZalraNix
{
    public class MenuHandler : IContextMenuHandler
    {
        /// <summary>
        /// The custom command IDs lie in CEF's user command range, which starts at 26500, so they
        /// cannot collide with built-in commands.
        /// </summary>
        private const int ShowDevTools = 26501;
        private const int CloseDevTools = 26502;
        private const int Load = 26503;
        private const int Enlarge = 26504;
        private const int Narrow = 26505;
        /// <summary>
        /// Read once when the handler is created, falling back to 1 when ZoomSize is missing or
        /// null; after that the value is tracked only in memory.
        /// </summary>
        private double ZoomSize = JSONHelper.ReadJson(Application.StartupPath + "/Config/SystemConfig.json").Value<double?>("ZoomSize") ?? 1;
        void IContextMenuHandler.OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame Frame, IContextMenuParams parameters, IMenuModel model)
        {
            if (FrameConfig.ShowTool)
            {
                // The default menu is cleared so that only the items below appear, in this order.
                model.Clear();
                model.Remove(CefMenuCommand.Print);
                model.AddItem(CefMenuCommand.Reload, "刷新");
                model.AddItem(CefMenuCommand.Find, "查找");
                model.AddItem(CefMenuCommand.Copy, "复制");
                model.AddItem(CefMenuCommand.Cut, "剪切");
                model.AddItem(CefMenuCommand.Paste, "粘贴");
                model.AddItem((CefMenuCommand)ShowDevTools, "加载调试工具");
                model.AddItem((CefMenuCommand)Enlarge, "放大");
                model.AddItem((CefMenuCommand)Narrow, "缩小");
            }
            else
            {
                model.Clear();
                model.AddItem(CefMenuCommand.Find, "查找");
                model.AddItem(CefMenuCommand.Copy, "复制");
                model.AddItem(CefMenuCommand.Cut, "剪切");
                model.AddItem(CefMenuCommand.Paste, "粘贴");
                model.AddItem(CefMenuCommand.Reload, "刷新");
            }
        }
        bool IContextMenuHandler.OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame Frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags)
        {
            //To handle the custom menu items we look at their IDs (See the OnBeforeContextMenu method for where we assign
            //these IDs).
            if ((int)commandId == ShowDevTools)
            {
                browser.ShowDevTools();
            }
            else if ((int)commandId == CloseDevTools)
            {
                browser.CloseDevTools();
            }
            else if ((int)commandId == Load)
            {
                browser.MainFrame.LoadUrl(browser.MainFrame.Url);
            }
            else if ((int)commandId == Enlarge)
            {
                // Each step adds 0.1 to the unrounded value (1 becomes 1.1). That value is passed
                // as the CEF zoom level, and the file stores it rounded to one decimal.
                ZoomSize += 0.1;
                browser.SetZoomLevel(ZoomSize);
                string SystemConfigFile = Application.StartupPath + "/Config/SystemConfig.json";
                JObject jobject = JSONHelper.ReadJson(SystemConfigFile);
                // Adds the key if the file lacks it and overwrites it otherwise, then saves the
                // whole object back.
                if (jobject.Property("ZoomSize") == null)
                {
                    jobject.Add("ZoomSize", Math.Round(ZoomSize, 1));
                }
                else
                {
                    jobject["ZoomSize"] = Math.Round(ZoomSize, 1);
                }
                JSONHelper.WriteJson(SystemConfigFile, jobject);
                // The message shows ZoomSize times 100, so 1.1 is reported as roughly 110 percent.
                MessageBox.Show("当前大小" + (ZoomSize * 100).ToString() + "%", "和烽软件提示");
            }
            else if ((int)commandId == Narrow)
            {
                // Mirrors Enlarge with a step of minus 0.1, followed by the same save and message.
                ZoomSize -= 0.1;
                browser.SetZoomLevel(ZoomSize);
                string SystemConfigFile = Application.StartupPath + "/Config/SystemConfig.json";
                JObject jobject = JSONHelper.ReadJson(SystemConfigFile);
                if (jobject.Property("ZoomSize") == null)
                {
                    jobject.Add("ZoomSize", Math.Round(ZoomSize, 1));
                }
                else
                {
                    jobject["ZoomSize"] = Math.Round(ZoomSize, 1);
                }
                JSONHelper.WriteJson(SystemConfigFile, jobject);
                MessageBox.Show("当前大小" + (ZoomSize * 100).ToString() + "%", "和烽软件提示");
            }
            //查找
            else if (commandId == CefMenuCommand.Find)
            {
                UISync.Execute(() =>
                {
                    // InputBox returns an empty string when cancelled or left blank, and in that
                    // case no search starts.
                    string _Text = Microsoft.VisualBasic.Interaction.InputBox("请输入查找内容", "查找输入", "");
                    if (!string.IsNullOrEmpty(_Text))
                    {
                        // Searches forward and case-sensitively as a new search (findNext false)
                        // under identifier 1.
                        browser.Find(1, _Text, true, true, false);
                    }
                });
            }
            // Returning false hands built-in commands such as Copy, Paste and Reload to CEF's
            // default handling.
            return false;
        }

        void IContextMenuHandler.OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame Frame)
        {

        }
        bool IContextMenuHandler.RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame Frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback)
        {
            // Returning false lets CEF display the menu prepared in OnBeforeContextMenu itself.
            return false;
        }
    }

}
