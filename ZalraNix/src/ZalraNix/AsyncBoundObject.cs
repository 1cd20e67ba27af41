/*
 * Provides the public methods a hosted web page calls to reach local features: JSON and text
 * configuration files under the program folder, report design and printing, fingerprint, scan and
 * camera dialogs, PDF and image printing, a SQLite helper, Excel import and export, and machine
 * details. Methods that show a form or print from a template wrap that work in an Action and hand
 * it to the openform event. The values these methods return are local variables that the Action
 * writes into. Reload and script requests go back to the host through the reload and
 * executescriptasync events. Configuration names and the GetFile name pass through InFolder, which
 * confines them under the program directory.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 异步绑定对象
    /// </summary>
    public class AsyncBoundObject
    {
        /// <summary>
        /// Signature of the openform event. A calling method's return value is only filled in if
        /// the subscriber runs the Action before it returns.
        /// </summary>
        public delegate void OpenForm(Action atc);

        /// <summary>
        /// Invoked without a null check by the dialog, preview and PDF methods, so a handler must
        /// be attached before the page calls any of them.
        /// </summary>
        public event OpenForm openform;

        public delegate void ReLoad();

        /// <summary>
        /// Raised by ReLoadPage. Like the other events it is invoked without a null check, so it
        /// needs a subscriber.
        /// </summary>
        public event ReLoad reload;

        public delegate void ExecuteScriptAsync(string js);

        /// <summary>
        /// OnSaveReport uses this event to send a script string back to the page.
        /// </summary>
        public event ExecuteScriptAsync executescriptasync;

        /// <summary>
        /// 读取JSON配置文件
        /// </summary>
        /// <param name="jsonName"></param>
        /// <returns></returns>
        public string GetJsonConfig(string jsonName)
        {
            // Resolves the name to <name>.json under the Config folder and returns the parsed
            // content as text. For example, "SystemConfig" maps to Config\SystemConfig.json.
            return DalriZa.JSONHelper.ReadJson(InFolder("Config", jsonName + ".json")).ToString();
        }

        /// <summary>
        /// 写入JSON配置文件
        /// </summary>
        /// <param name="jsonName"></param>
        /// <returns></returns>
        public void WriteJsonConfig(string jsonName, string jsonObject)
        {
            // JObject.Parse accepts only an object at the top level, so an array or scalar string
            // throws before anything is written.
            DalriZa.JSONHelper.WriteJson(InFolder("Config", jsonName + ".json"), JObject.Parse(jsonObject));
        }

        /// <summary>
        /// 删除JSON配置文件
        /// </summary>
        /// <param name="jsonName"></param>
        public void DeleteJsonConfig(string jsonName)
        {
            // A missing file is a no-op, but a name that resolves outside Config still throws from
            // InFolder.
            string jsonPath = InFolder("Config", jsonName + ".json");
            if (File.Exists(jsonPath))
            {
                File.Delete(jsonPath);
            }
        }

        /// <summary>
        /// 读取配置文件
        /// </summary>
        /// <param name="jsonName"></param>
        /// <returns></returns>
        public string GetConfig(string jsonName)
        {
            // Same naming scheme as the JSON methods, but with the ConfigTxt folder and a .txt
            // extension.
            return DalriZa.ConfigHelper.ReadConfig(InFolder("ConfigTxt", jsonName + ".txt"));
        }

        /// <summary>
        /// 写入配置文件
        /// </summary>
        /// <param name="jsonName"></param>
        /// <returns></returns>
        public void WriteConfig(string jsonName, string jsonObject)
        {
            DalriZa.ConfigHelper.WriteConfig(InFolder("ConfigTxt", jsonName + ".txt"), jsonObject);
        }

        /// <summary>
        /// 删除配置文件
        /// </summary>
        /// <param name="jsonName"></param>
        public void DeleteConfig(string jsonName)
        {
            // A missing file is ignored, and a name that escapes ConfigTxt throws.
            string jsonPath = InFolder("ConfigTxt", jsonName + ".txt");
            if (File.Exists(jsonPath))
            {
                File.Delete(jsonPath);
            }
        }

        /// <summary>
        /// 获取本地缓存KeyList
        /// </summary>
        public string GetConfigKeyList()
        {
            // Lists only the top level of ConfigTxt, and DirectoryInfo.GetFiles throws if the
            // folder does not exist. Names are returned with their .txt extension, while GetConfig
            // appends .txt itself, so a caller strips it before passing a name back.
            DirectoryInfo folder = new DirectoryInfo(Application.StartupPath + "\\ConfigTxt");
            FileInfo[] files = folder.GetFiles();
            JArray keyList = new JArray();
            foreach (FileInfo file in files)
            {
                keyList.Add(file.Name);
            }
            return keyList.ToString();
        }

        /// <summary>
        /// 刷新浏览器
        /// </summary>
        public void ReLoadPage()
        {
            reload();
        }

        /// <summary>
        /// 浙江医保
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        public string ZJYBSend(string InstKey, string InstSecret, string ApplyCode, string postData)
        {
            // ret is set inside the Action. If openform defers the Action instead of running it at
            // once, the caller receives the initial empty string.
            string ret = "";
            openform(delegate
            {
                ret = ZJYBAPI.PostData(InstKey, InstSecret, ApplyCode, postData);
            });
            return ret;
        }

        /// <summary>
        /// 记录登录信息
        /// </summary>
        /// <param name="LoginId"></param>
        /// <param name="Key"></param>
        public void LoginIn(string LoginId, string Key)
        {
            // These are stored in static members of BzAjax, so the values are shared process-wide
            // and each call replaces the previous pair.
            DalriZa.BzAjax.apploginid = LoginId;
            DalriZa.BzAjax.key = Key;
        }

        /// <summary>
        /// 报表设计
        /// </summary>
        /// <param name="ReportJson"></param>
        public void PrintShowDesigner(string ReportJson)
        {
            openform(delegate
            {
                // Opens the report designer as a modal dialog on the given template text.
                DalriZa.frmDesigner frmDesigner1 = new DalriZa.frmDesigner()
                {
                    ReportJson = ReportJson
                };
                // Each save made in the designer is forwarded to the page through OnSaveReport.
                frmDesigner1.OnSaveReport += OnSaveReport;
                // The designer starts with no report data, only the layout.
                frmDesigner1.ReportData = "";
                frmDesigner1.StartPosition = FormStartPosition.CenterScreen;
                frmDesigner1.ShowDialog();
            });
        }

        private void OnSaveReport(string msg)
        {
            // msg is spliced in verbatim as the argument of BzLocal.OnLocalMsg, so it must already
            // be a valid JavaScript expression such as a JSON literal. For example, {"a":1} yields
            // BzLocal.OnLocalMsg({"a":1}).
            executescriptasync("BzLocal.OnLocalMsg(" + msg + ")");
        }

        /// <summary>
        /// 指纹录入
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public string FingerInsert(int UserId)
        {
            // The device family comes from FingerType in Config/SystemConfig.json and is reread on
            // every call. Values 0 to 4 each select a different enrollment form, and any other
            // value shows nothing.
            JObject config = DalriZa.JSONHelper.ReadJson(Application.StartupPath + "/Config/SystemConfig.json");
            int FingerType = config.Value<int>("FingerType");
            openform(delegate
            {
                if (FingerType == 0)//指纹识别
                {
                    frmZZSaveFinger frmZZSaveFinger = new frmZZSaveFinger();
                    frmZZSaveFinger.UserId = UserId;
                    frmZZSaveFinger.StartPosition = FormStartPosition.CenterScreen;
                    frmZZSaveFinger.ShowDialog();
                }
                else if (FingerType == 1)
                {
                    frmSYDSaveFinger frmSYDSaveFinger = new frmSYDSaveFinger();
                    frmSYDSaveFinger.UserId = UserId;
                    frmSYDSaveFinger.StartPosition = FormStartPosition.CenterScreen;
                    frmSYDSaveFinger.ShowDialog();
                }
                else if (FingerType == 2)
                {
                    frmSaveFinger frmSaveFinger = new frmSaveFinger();
                    frmSaveFinger.UserId = UserId;
                    frmSaveFinger.StartPosition = FormStartPosition.CenterScreen;
                    frmSaveFinger.ShowDialog();
                }
                else if (FingerType == 3)
                {
                    var frm = new frmNewZASaveFinger();
                    frm.UserId = UserId;
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                }
                else if (FingerType == 4)//衣康指纹
                {
                    var frm = new frmYKSaveFinger();
                    frm.UserId = UserId;
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                }
            });
            // Always returns an empty string, whatever the chosen form did.
            return "";
        }

        /// <summary>
        /// 指纹签到（Type  1:签到；  2：签退  3:人脸签到 4：人脸签退 5掌静脉签到 6掌静脉签退）
        /// </summary>
        /// <param name="Type"></param>
        /// <returns></returns>
        public string FingerSign(int Type)
        {
            // Uses the same FingerType selection as FingerInsert. Here Type is passed to the form
            // as TypeID, with the meanings listed in the summary.
            JObject config = DalriZa.JSONHelper.ReadJson(Application.StartupPath + "/Config/SystemConfig.json");
            int FingerType = config.Value<int>("FingerType");
            // Stays empty when FingerType is outside 0 to 4. Otherwise it holds the form's UserId
            // converted to text after the dialog closes.
            string UserId = "";
            openform(delegate
            {
                if (FingerType == 0)
                {
                    frmZZFingerSign frmZZFingerSign = new frmZZFingerSign();
                    frmZZFingerSign.TypeID = Type;
                    frmZZFingerSign.StartPosition = FormStartPosition.CenterScreen;
                    frmZZFingerSign.ShowDialog();
                    // Read only after ShowDialog returns, so it reflects the form's state when it
                    // closed.
                    UserId = frmZZFingerSign.UserId.ToString();
                }
                else if (FingerType == 1)
                {
                    frmSYDFingerSign frmSYDFingerSign = new frmSYDFingerSign();
                    frmSYDFingerSign.TypeID = Type;
                    frmSYDFingerSign.StartPosition = FormStartPosition.CenterScreen;
                    frmSYDFingerSign.ShowDialog();
                    UserId = frmSYDFingerSign.UserId.ToString();
                }
                else if (FingerType == 2)
                {
                    frmFingerSign frmFingerSign = new frmFingerSign();
                    frmFingerSign.TypeID = Type;
                    frmFingerSign.StartPosition = FormStartPosition.CenterScreen;
                    frmFingerSign.ShowDialog();
                    UserId = frmFingerSign.UserId.ToString();
                }
                else if (FingerType == 3)
                {
                    var frm = new frmNewZAFingerSign();
                    frm.TypeID = Type;
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                    UserId = frm.UserId.ToString();
                }
                else if (FingerType == 4)
                {
                    var frm = new frmYKFingerSign2();
                    frm.TypeID = Type;
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                    UserId = frm.UserId.ToString();
                }
            });
            return UserId;
        }

        /// <summary>
        /// 指纹核对
        /// </summary>
        /// <returns></returns>
        public string FingerCheck()
        {
            // Reuses the sign-in forms without setting TypeID, so each form keeps its default;
            // only the IsCheck flag is read afterwards.
            JObject config = DalriZa.JSONHelper.ReadJson(Application.StartupPath + "/Config/SystemConfig.json");
            int FingerType = config.Value<int>("FingerType");
            var IsCheck = false;
            openform(delegate
            {
                if (FingerType == 0)
                {
                    frmZZFingerSign frmZZFingerSign = new frmZZFingerSign();
                    frmZZFingerSign.StartPosition = FormStartPosition.CenterScreen;
                    frmZZFingerSign.ShowDialog();
                    IsCheck = frmZZFingerSign.IsCheck;
                }
                else if (FingerType == 1)
                {
                    frmSYDFingerSign frmSYDFingerSign = new frmSYDFingerSign();
                    frmSYDFingerSign.StartPosition = FormStartPosition.CenterScreen;
                    frmSYDFingerSign.ShowDialog();
                    IsCheck = frmSYDFingerSign.IsCheck;
                }
                else if (FingerType == 2)
                {
                    frmFingerSign frmFingerSign = new frmFingerSign();
                    frmFingerSign.StartPosition = FormStartPosition.CenterScreen;
                    frmFingerSign.ShowDialog();
                    IsCheck = frmFingerSign.IsCheck;
                }
                else if (FingerType == 3)
                {
                    var frm = new frmNewZAFingerSign();
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                    IsCheck = frm.IsCheck;
                }
                else if (FingerType == 4)
                {
                    var frm = new frmYKFingerSign2();
                    frm.StartPosition = FormStartPosition.CenterScreen;
                    frm.ShowDialog();
                    IsCheck = frm.IsCheck;
                }
            });
            // Returns "1" when the chosen form set IsCheck, and "0" otherwise, including for a
            // FingerType outside 0 to 4.
            return IsCheck ? "1" : "0";
        }

        /// <summary>
        /// 单据直接打印 显示打印机选择窗口
        /// </summary>
        /// <param name="ReportJson"></param>
        /// <param name="ReportData"></param>
        public void PrintShowPrintDialog(string ReportJson, string ReportData)
        {
            openform(delegate
            {
                // Passing true makes the report engine show the printer selection dialog before
                // printing.
                Print(ReportJson, ReportData, true);
            });
        }

        /// <summary>
        /// 单据直接打印 不显示打印机选择窗口
        /// </summary>
        /// <param name="ReportJson"></param>
        /// <param name="ReportData"></param>
        public void PrintNoShowPrintDialog(string ReportJson, string ReportData)
        {
            openform(delegate
            {
                // Passing false prints without asking the user for a printer.
                Print(ReportJson, ReportData, false);
            });
        }

        /// <summary>
        /// 指定打印机 不显示打印机选择窗口
        /// </summary>
        /// <param name="ReportJson"></param>
        /// <param name="ReportData"></param>
        public string PrintWithPrinterName(string ReportJson, string ReportData, string PrinterName)
        {
            openform(delegate
            {
                // Unlike the other direct-print methods, this one names the printer on the report
                // object itself before printing without a dialog.
                var Report = new gregn6Lib.GridppReportClass();
                Report.Printer.PrinterName = PrinterName;
                Report.LoadFromStr(ReportJson);
                Report.LoadDataFromXML(ReportData);
                Report.Print(false);
            });
            // Returns "Ok" as soon as openform returns, regardless of what happened during
            // printing.
            return "Ok";
        }

        /// <summary>
        /// 报表打印预览
        /// </summary>
        /// <param name="ReportJson"></param>
        public void PrintShowPrintViewer(string ReportJson, string ReportData)
        {
            openform(delegate
            {
                // The viewer form receives the template and the XML data and shows them modally.
                var frm = new DalriZa.frmPrintViewer();
                frm.ReportJson = ReportJson;
                frm.ReportData = ReportData;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
            });
        }

        /// <summary>
        /// 报表打印预览
        /// </summary>
        /// <param name="ReportJson"></param>
        public void PrintShowPrintViewerWithName(string ReportJson, string ReportData, string PrinterName)
        {
            openform(delegate
            {
                var frm = new DalriZa.frmPrintViewer();
                frm.ReportJson = ReportJson;
                frm.ReportData = ReportData;
                // The only difference from PrintShowPrintViewer is that the viewer is also given a
                // printer name.
                frm.PrinterName = PrinterName;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
            });
        }

        /// <summary>
        /// Shared by the two direct-print methods. It loads the template text, then loads the XML
        /// data into it, then prints, with the flag deciding whether the printer dialog appears.
        /// </summary>
        private void Print(string ReportJson, string ReportData, bool IsShowPrintDialog)
        {
            var Report = new gregn6Lib.GridppReportClass();
            Report.LoadFromStr(ReportJson);
            Report.LoadDataFromXML(ReportData);
            Report.Print(IsShowPrintDialog);
        }

        /// <summary>
        /// 获取打印机名称
        /// </summary>
        public string GetPrintName()
        {
            // Collects the installed printer names into a JSON array string, for example
            // ["PrinterA","PrinterB"].
            List<string> list = new List<string>();
            PrintDocument pd = new PrintDocument();
            foreach (string strPrint in PrinterSettings.InstalledPrinters)
            {
                list.Add(strPrint);
            }
            return JsonConvert.SerializeObject(list);
        }

        public string GetComputerId()
        {
            return ZalraNix.Helper.BzHardware.ComputerId;
        }

        /// <summary>
        /// Opens the scan form modally and returns whatever retString holds once the dialog closes.
        /// </summary>
        public string GetPic()
        {
            String pic = "";
            this.openform(delegate
            {
                frmScan frm = new frmScan();
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
                pic = frm.retString;
                pic = frm.retString;
            });
            return pic;
        }

        /// <summary>
        /// 打印PDF预览
        /// </summary>
        /// <param name="FileUrl"></param>
        public void PrintPDF(String FileUrl,string PrinterName)
        {
            openform(delegate
            {
                // Hands the file location and printer name to BzPDF inside the openform Action.
                ZalraNix.Helper.BzPDF.PrintPDF(FileUrl, PrinterName);
            });
        }

        /// <summary>
        /// PDF自定义尺寸打印
        /// </summary>
        /// <param name="FileUrl"></param>
        /// <param name="PrinterName"></param>
        /// <param name="Width"></param>
        /// <param name="Height"></param>
        public void PrintPDFWithSize(String FileUrl, string PrinterName, int Width, int Height)
        {
            openform(delegate
            {
                // Width and Height go to the sized overload of BzPDF.PrintPDF.
                ZalraNix.Helper.BzPDF.PrintPDF(FileUrl, PrinterName, Width, Height);
            });
        }

        /// <summary>
        /// 图片打印
        /// </summary>
        /// <param name="FileUrl"></param>
        public void PrintPic(String ImageUrl,string PageSize)
        {
            // Runs directly rather than through openform, so the download, rotation and printing
            // all happen on the calling thread.
            gregn6Lib.GridppReportClass Grid = new gregn6Lib.GridppReportClass();
            string rstr = "";
            // The downloaded image is staged in a temporary file under SCANFILE, because the
            // picture box loads from a file path.
            String savePath = ZalraNix.Helper.BzFile.GetTempFile(ZalraNix.Helper.BzFile.RootPath, "SCANFILE", "xx.jpg");

            Stream stream = HttpSend.GetStream(ImageUrl);
            Image image = Image.FromStream(stream);
            // An image wider than it is tall is rotated 90 degrees so it matches the upright
            // picture box. For example, 1600×1200 becomes 1200×1600.
            if (image.Width > image.Height)
            {
                image = BzPic.RotateImg(image, 90);
            }
            // "A5" selects a layout with an explicit 14.8 by 21 page and a 13.2027 by 19 picture
            // box. Any other value, including null, sets no page size and uses a 19.2 by 28 box.
            if (PageSize == "A5")
            {
                rstr = "{\"Version\":\"6.7.5.3\",\"Font\":{\"Name\":\"宋体\",\"Size\":105000,\"Weight\":400,\"Charset\":134},\"Printer\":{\"Size\":11,\"Width\":14.8,\"Height\":21,\"LeftMargin\":0.5,\"TopMargin\":0.5,\"RightMargin\":0.5,\"BottomMargin\":0.5},\"ReportHeader\":[{\"Name\":\"ReportHeader1\",\"Height\":19,\"Control\":[{\"Type\":\"PictureBox\",\"Name\":\"PictureBox1\",\"Width\":13.2027,\"Height\":19}]}]}";
            }
            else
            {
                rstr = "{\"Version\":\"6.7.5.3\",\"Font\":{\"Name\":\"宋体\",\"Size\":105000,\"Weight\":400,\"Charset\":134},\"Printer\":{\"LeftMargin\":0.5,\"TopMargin\":0.5,\"RightMargin\":0.5,\"BottomMargin\":0.5},\"ReportHeader\":[{\"Name\":\"ReportHeader1\",\"Height\":28,\"Control\":[{\"Type\":\"PictureBox\",\"Name\":\"PictureBox1\",\"Width\":19.2,\"Height\":28}]}]}";
            }
            // The image must be on disk before LoadFromFile reads it, and the file is deleted only
            // after Print returns.
            image.Save(savePath);
            image.Dispose();
            stream.Dispose(); // 释放下载连接：不关闭时同一服务器只有两个连接，之后的下载超时
            Grid.LoadFromStr(rstr);
            // PictureBox1 is the control named in both layout strings above.
            Grid.ControlByName("PictureBox1").AsPictureBox.LoadFromFile(savePath);
            Grid.Print(true);
            File.Delete(savePath);
        }

        public void PrintPicWithName(String ImageUrl,string PrinterName, string PageSize)
        {
            // Uses the same download, rotation, layout choice and temporary-file steps as
            // PrintPic.
            gregn6Lib.GridppReport Grid = new gregn6Lib.GridppReportClass();
            string rstr = "";
            String savePath = ZalraNix.Helper.BzFile.GetTempFile(ZalraNix.Helper.BzFile.RootPath, "SCANFILE", "xx.jpg");

            Stream stream = HttpSend.GetStream(ImageUrl);
            Image image = Image.FromStream(stream);
            if (image.Width > image.Height)
            {
                image = BzPic.RotateImg(image, 90);
            }
            if (PageSize == "A5")
            {
                rstr = "{\"Version\":\"6.7.5.3\",\"Font\":{\"Name\":\"宋体\",\"Size\":105000,\"Weight\":400,\"Charset\":134},\"Printer\":{\"Size\":11,\"Width\":14.8,\"Height\":21,\"LeftMargin\":0.5,\"TopMargin\":0.5,\"RightMargin\":0.5,\"BottomMargin\":0.5},\"ReportHeader\":[{\"Name\":\"ReportHeader1\",\"Height\":19,\"Control\":[{\"Type\":\"PictureBox\",\"Name\":\"PictureBox1\",\"Width\":13.2027,\"Height\":19}]}]}";
            }
            else
            {
                rstr = "{\"Version\":\"6.7.5.3\",\"Font\":{\"Name\":\"宋体\",\"Size\":105000,\"Weight\":400,\"Charset\":134},\"Printer\":{\"LeftMargin\":0.5,\"TopMargin\":0.5,\"RightMargin\":0.5,\"BottomMargin\":0.5},\"ReportHeader\":[{\"Name\":\"ReportHeader1\",\"Height\":28,\"Control\":[{\"Type\":\"PictureBox\",\"Name\":\"PictureBox1\",\"Width\":19.2,\"Height\":28}]}]}";
            }
            image.Save(savePath);
            image.Dispose();
            stream.Dispose(); // 释放下载连接：不关闭时同一服务器只有两个连接，之后的下载超时
            Grid.LoadFromStr(rstr);
            Grid.ControlByName("PictureBox1").AsPictureBox.LoadFromFile(savePath);
            // A non-empty printer name prints to that printer without a dialog. Null or empty
            // falls back to the printer dialog, as in PrintPic.
            if (!string.IsNullOrEmpty(PrinterName))
            {
                Grid.Printer.PrinterName = PrinterName;
                Grid.Print(false);
            }
            else
            {
                Grid.Print(true);
            }
            File.Delete(savePath);
        }

        /// <summary>
        /// 扫描设置
        /// </summary>
        public void SetScan()
        {
            this.openform(delegate
            {
                frmSetScan frm = new frmSetScan();
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
            });
        }

        /// <summary>
        /// Passes the main and signature images to the signing form. It returns SignImg when that
        /// is non-empty, and an empty string otherwise.
        /// </summary>
        public string PicSing(string MianPic, string SignPic)
        {
            String img = "";
            this.openform(delegate
            {
                frmPicSing frm = new frmPicSing();
                frm.MianPic = MianPic;
                frm.SignPic = SignPic;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
                if (!string.IsNullOrEmpty(frm.SignImg))
                {
                    img = frm.SignImg;
                }
            });
            return img;
        }

        public string GetDataTable(string sql)
        {
            // Json.NET writes a DataTable as an array of row objects keyed by column name, for
            // example [{"Id":1,"Name":"a"}].
            return JsonConvert.SerializeObject(DalriZa.BzSQLite.GetDataTable(sql));
        }

        public string GetDataSet(string sql)
        {
            // A DataSet is written as an object with one such row array per table, keyed by table
            // name.
            return JsonConvert.SerializeObject(DalriZa.BzSQLite.GetDataSet(sql));
        }

        public string GetSingle(string sql)
        {
            // Convert.ToString turns a null result into an empty string.
            return Convert.ToString(DalriZa.BzSQLite.GetSingle(sql));
        }

        public int ExecuteSql(string sql)
        {
            // Returns the helper's integer result unchanged.
            return DalriZa.BzSQLite.ExecuteSql(sql);
        }

        /// <summary>
        /// 页面给的文件名（可带子目录）在程序目录的 folder 之下的完整路径；出了该目录则拒绝
        /// </summary>
        private static string InFolder(string folder, string fileName)
        {
            // Trimming and then appending one separator makes the root end in exactly one
            // separator. Without it, a sibling such as ConfigTxt would pass the prefix check for
            // Config. With an empty folder, the root is the program directory itself.
            string root = Path.Combine(Application.StartupPath, folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Backslashes are normalized and GetFullPath resolves ".." segments. For example,
            // "..\x" under Config becomes <StartupPath>\x.
            string path = Path.GetFullPath(Path.Combine(root, fileName.Replace('\\', Path.DirectorySeparatorChar)));
            // The prefix test ignores case. "..\x" from the example does not start with
            // <StartupPath>\Config\, so it throws with the name as given. An absolute fileName
            // replaces the root in Path.Combine and is accepted only if it still lies under it.
            if (!path.StartsWith(root, StringComparison.OrdinalIgnoreCase)) throw new UnauthorizedAccessException(fileName);
            return path;
        }

        /// <summary>
        /// 根据文件路径（程序目录之内）返回文件流
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string GetFile(string fileName)
        {
            // The empty folder confines the name to the whole program directory, and FileMode.Open
            // throws if the file does not exist.
            FileStream fileStream = new FileStream(InFolder("", fileName), FileMode.Open);
            byte[] bufferByte = new byte[fileStream.Length];
            fileStream.Read(bufferByte, 0, bufferByte.Length);
            // The buffer is sized to the file length, and the whole content is returned as one
            // Base64 string.
            string base64String = Convert.ToBase64String(bufferByte);
            fileStream.Close();
            return base64String;
        }

        /// <summary>
        /// 调用拍照功能
        /// </summary>
        /// <returns></returns>
        public string ShootingPic()
        {
            String img = "";
            this.openform(delegate
            {
                frmShootingPic frm = new frmShootingPic();
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
                // The captured image string is read after the dialog closes and returned as is.
                img = frm.retString;
            });
            return img;
        }

        /// <summary>
        /// 执行CMD命令并返回执行消息
        /// </summary>
        /// <param name="strCmd"></param>
        /// <returns></returns>
        public string StartCmd(string strCmd)
        {
            // Passes the program directory and the command text to BzCmd and returns its message
            // text.
            return BzCmd.StartCmdWIthMessage(Application.StartupPath, strCmd);
        }

        /// <summary>
        /// 打开监测面板
        /// </summary>
        public void OpenfrmToolPanel()
        {
            this.openform(delegate
            {
                frmToolPanel frm = new frmToolPanel();
                // Uses CenterParent, unlike the other dialogs here, which use CenterScreen.
                frm.StartPosition = FormStartPosition.CenterParent;
                frm.ShowDialog();
            });
        }

        /// <summary>
        /// 获取版本号
        /// </summary>
        /// <returns></returns>
        public int GetVersion()
        {
            string[] Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString().Split('.');
            string s = "";
            foreach (string v in Version)
            {
                s += v.PadLeft(2, '0');
            }
            return int.Parse(s);
        }

        /// <summary>
        /// 获取本机IP
        /// </summary>
        /// <returns></returns>
        public string GetComputerIp()
        {
            return Helper.BzHardware.GetComputerIp();
        }

        /// <summary>
        /// 获取本机名
        /// </summary>
        /// <returns></returns>
        public string GetComputerName()
        {
            return Helper.BzHardware.GetComputerName();
        }

        /// <summary>
        /// 获取当前系统信息
        /// </summary>
        /// <returns></returns>
        public string GetComputerInfo()
        {
            // Builds one object with the keys ComputerName, ComputerIp, ComputerId and Version.
            // Version here is the full dotted string, not the integer from GetVersion.
            JObject jo = new JObject();
            jo.Add("ComputerName", Helper.BzHardware.GetComputerName());
            jo.Add("ComputerIp", Helper.BzHardware.GetComputerIp());
            jo.Add("ComputerId", Helper.BzHardware.ComputerId);
            jo.Add("Version", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
            return jo.ToString();
        }

        /// <summary>
        /// Excel导出
        /// </summary>
        public void ExcelExportToFile(string dtSource, string col, string fileName)
        {
            this.openform(delegate
            {
                // Both arguments are parsed inside the Action, so malformed JSON throws where
                // openform runs it, not in this method.
                ZalraNix.Helper.BzExcel.ExcelExportToFile(JArray.Parse(dtSource), JArray.Parse(col), fileName);
            });
        }

        /// <summary>
        /// Excel导入
        /// </summary>
        public string ExcelImport(string fileName, string base64Data, int headerRowNo, int SheetIndex)
        {
            // FromBase64String throws a FormatException on invalid input before any file is
            // written.
            byte[] arr = Convert.FromBase64String(base64Data);
            // The bytes are written to a temporary file under SCANFILE, named after the given
            // fileName, because the importer reads from a path.
            var dicPath = Helper.BzFile.GetTempFile(Helper.BzFile.RootPath, "SCANFILE", fileName);
            File.WriteAllBytes(dicPath, arr);
            DataTable dataTable = ZalraNix.Helper.BzExcel.ExcelImport(dicPath, headerRowNo, SheetIndex);
            // The temporary file is removed after reading, and the JSON is built from the
            // in-memory table.
            File.Delete(dicPath);
            return JsonConvert.SerializeObject(dataTable);
        }
    }
}
