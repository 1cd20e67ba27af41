/*
 * Checks a remote endpoint for updates and applies them, either by handing off to an external
 * upgrader or by unpacking a web-page package into the page folder. DoCheckVersion reads
 * UpgradeConfig.xml, posts the stored WebConfig.json content to the configured URL, and compares
 * the returned version with the running assembly's version. A newer application version starts
 * HFUpgrade.exe and exits. Otherwise a web package is downloaded to FilePath, extracted, applied
 * to page, and the config script is re-encrypted. The instance-limit check runs last. FilePath is
 * shared state: it must be set before DownFile and Finish run.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using System.Net;
using System.Reflection;
using System.Diagnostics;
using System.Web;

namespace ZalraNix
{
    public class AutoUpgrade
    {

        /// <summary>
        /// Download URL of the web package, taken from WebVersion.OssPath.
        /// </summary>
        private String UpgradeFile { get; set; }
        /// <summary>
        /// Local path where the package is saved: the application folder plus the decoded last URL
        /// segment. DownFile writes it, and Finish extracts and then deletes it.
        /// </summary>
        private String FilePath { get; set; }
        //检查升级文件即下载文件
        public void CheckVersion()
        {
            // Any failure anywhere in the check, such as a missing config file, an HTTP error or
            // bad JSON, ends here as a message box.
            try
            {
                // Mode 0 is a normal startup check: there is no wait cursor, AppWebId is sent as
                // stored, and no completion message is shown.
                DoCheckVersion(0);
            }
            catch (Exception ex)
            {
                // Resets the cursor, because the -1 mode sets a wait cursor that would otherwise
                // stay after an exception.
                Cursor.Current = Cursors.Default;
                DalriZa.BzMsg.ShowMsg(ex.Message);
                return;
            }
        }

        /// <summary>
        /// AppWebId is used only as a mode flag. The value -1 forces a full reload by sending
        /// AppWebId 0, shows a wait cursor and reports completion. Other values do not change the
        /// request.
        /// </summary>
        public void DoCheckVersion(int AppWebId)
        {
            // Throws if UpgradeConfig.xml is missing. The First() calls below throw if root lacks
            // an AppCode or UpgradeUrl element.
            XDocument xmlDoc = XDocument.Load(System.Xml.XmlReader.Create(new StringReader(File.ReadAllText(Path.Combine(Application.StartupPath, "UpgradeConfig.xml")))));
            string AppCode = xmlDoc.Elements("root").Elements("AppCode").First().Value;
            string url = xmlDoc.Elements("root").Elements("UpgradeUrl").First().Value;
            // An empty UpgradeUrl, or one holding only a newline, turns off every later step,
            // including the instance-limit check.
            if (string.IsNullOrEmpty(url) || url == "\n")
            {
                return;//没有配置升级接口默认不升级
            }

            string webConfigFile = Application.StartupPath + "\\WebConfig.json";
            if (!File.Exists(webConfigFile))
            {
                // The handle from File.Create is closed so that WriteJson can open the file again.
                File.Create(webConfigFile).Close();
                JObject webConfig = new JObject();
                webConfig.Add("AppWebId", 0);
                webConfig.Add("AppCode", AppCode);
                DalriZa.JSONHelper.WriteJson(webConfigFile, webConfig);
            }
            JObject joRead = DalriZa.JSONHelper.ReadJson(webConfigFile);
            // AppCode always comes from the XML, even after a previous run has rewritten
            // WebConfig.json with only AppWebId.
            joRead["AppCode"] = AppCode;
            if (AppWebId == -1)
            {
                Cursor.Current = Cursors.WaitCursor;
                joRead["AppWebId"] = 0;
            }

            // The request body is the whole stored JSON. The response must hold a Data object that
            // deserializes into VersionVo.
            string ResultStr = HttpSend.PostByUrl(url, joRead.ToString());
            JObject ja = JObject.Parse(ResultStr);
            var Data = ja["Data"].ToString();
            var dataJson = JsonConvert.DeserializeObject<VersionVo>(Data);

            string txtversion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            if (this.VersionNumber(dataJson.Version) > this.VersionNumber(txtversion))
            {
                Process p = new Process();
                p.StartInfo.FileName = "HFUpgrade.exe";
                // Each argument is quoted separately so that names or URLs with spaces stay single
                // arguments.
                p.StartInfo.Arguments = QuoteArgument(dataJson.AppFileName) + " " + QuoteArgument(dataJson.UpgradeZipName) + " " + QuoteArgument(dataJson.DownUrl);
                // Sets the working directory so that the relative name HFUpgrade.exe resolves
                // against the application folder.
                Directory.SetCurrentDirectory(Application.StartupPath);
                p.Start();
                FrameConfig.IsOut = true;
                Application.Exit();
                return;
            }
            // A WebVersion Id of 0 means there is no web-page update. AppWebId then stays as
            // stored.
            if (dataJson.WebVersion.Id!=0)
            {
                UpgradeFile = dataJson.WebVersion.OssPath; //下载Url

                //如果有升级包则下载升级包
                if (!string.IsNullOrEmpty(UpgradeFile))
                {
                    Uri uri = new Uri(UpgradeFile);
                    // The segment is URL-decoded before use. For example, …/pkg/web%20v2.zip is
                    // saved as web v2.zip in the application folder.
                    FilePath = Application.StartupPath + "\\" + Path.GetFileName(HttpUtility.UrlDecode(uri.Segments.Last()));
                    if (DownFile(UpgradeFile))
                    {

                        JObject job = new JObject();
                        job.Add("AppWebId", dataJson.WebVersion.AppWebId);

                        // Finish runs before the new AppWebId is saved. If Finish throws, the old
                        // id stays, so the next check asks for the package again.
                        Finish();

                        // Replaces the whole file with just AppWebId. AppCode is put back in
                        // memory on the next run.
                        DalriZa.JSONHelper.WriteJson(webConfigFile, job);

                        if (AppWebId == -1)
                        {
                            DalriZa.BzMsg.ShowMsg("加载完成，请退出重进");
                            Cursor.Current = Cursors.Default;
                        }     
                    }

                }
                else //否则 只更新应用版本信息
                {
                    // The server's AppWebId is saved even though there is no package to download.
                    JObject job = new JObject();
                    job.Add("AppWebId", dataJson.WebVersion.AppWebId);
                    DalriZa.JSONHelper.WriteJson(webConfigFile, job);
                }
            }

            if (dataJson.LimitType == 1) //多开
            {
                var elements = xmlDoc.Elements("root").Elements("LimitType");
                string xmlValue = elements.FirstOrDefault()?.Value;
                // A LimitType of 0 in the XML overrides the server and allows several instances.
                if (!string.IsNullOrWhiteSpace(xmlValue) && xmlValue == "0")
                {
                    return;
                }
                // GetProcessesByName counts this process too, so a total above 1 means another
                // copy is running. Under Mono the other copies appear as mono-sgen and are counted
                // separately.
                if (Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length + MonoInstances(Process.GetCurrentProcess().ProcessName) > 1)
                {
                    DalriZa.BzMsg.ShowErr("有一个和本程序相同的应用程序已经在运行，请不要同时运行多个本程序。\n\n这个程序即将退出。");
                    FrameConfig.IsOut = true;
                    Application.Exit();
                }
            }

        }

        /// <summary>
        /// Mono 下其他托管程序的进程名都是 mono-sgen（只有本进程显示程序名）：按命令行中运行的 .exe 计数
        /// </summary>
        private static int MonoInstances(string name)
        {
            // Each /proc/<pid>/cmdline is NUL-separated. The first argument ending in .exe is
            // reduced to its name without extension and compared. If a process has no such
            // argument, it becomes "" and never matches.
            return Process.GetProcessesByName("mono-sgen").Count(p => File.Exists("/proc/" + p.Id + "/cmdline")
                && Path.GetFileNameWithoutExtension(File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0').FirstOrDefault(a => a.EndsWith(".exe")) ?? "") == name);
        }

        private static string QuoteArgument(string value)
        {
            // Wraps the value in quotes and escapes inner quotes. For example, a"b becomes "a\"b",
            // and null becomes "".
            return "\"" + (value ?? "").Replace("\"", "\\\"") + "\"";
        }

        private decimal VersionNumber(string strVersion)
        {
            string[] strAryVersion = strVersion.Split('.');

            string strNewVersion = "";

            foreach (string strTemp in strAryVersion)

            {

                //把每个字符串版本中的每一位格式化为5位数（程序集版本每位最大65535），不足5位数，向前补零
                strNewVersion += strTemp.PadLeft(5, '0');

            }

            return decimal.Parse(strNewVersion);

        }

        /// <summary>  
        /// 从URL下载一个文件  
        /// </summary>  
        /// <param name="Url">下载文件地址</param>  

        private Boolean DownFile(string Url)
        {
            // rcount adds up the bytes received. rSize is the chunk size, and rtemp is the byte
            // count of the latest read.
            int rcount = 0;  //接收统计  
            int rSize = 1024;//每次接收的统计  
            int rtemp = 0;   //临时  
            HttpWebResponse response = null;
            {
                long lTotalLength = 0;
                BinaryReader reader = null;
                BinaryWriter writer = null;
                try
                {
                    //创建request 
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                    request.CookieContainer = new CookieContainer();
                    
                    //取回response  
                    response = (HttpWebResponse)request.GetResponse();
                    lTotalLength = response.ContentLength;
                    //创建文件流  
                    Stream stream = new FileStream(FilePath, FileMode.Create);
                    Stream streamRaw = response.GetResponseStream(); //接收文件的流  
                    //创建读取流  
                    reader = new BinaryReader(streamRaw);
                    //创建写入流  
                    writer = new BinaryWriter(stream);
                    byte[] bt = new byte[rSize];
                    // Read returns 0 only at the end of the stream, which ends the loop. The first
                    // chunk is read before the loop, so an empty body writes an empty file.
                    rtemp = reader.Read(bt, 0, bt.Length);
                    //进行下载  
                    while (rtemp > 0)
                    {
                        rcount += rtemp;
                        writer.Write(bt, 0, rtemp);
                        rtemp = reader.Read(bt, 0, bt.Length);
                        // Pumps window messages after each 1 KB chunk, so the UI thread keeps
                        // responding during a long download.
                        Application.DoEvents();
                    }
                }
                catch (Exception ex)
                {
                    // Shows the error with the URL and returns false. The caller then skips Finish
                    // and the config write.
                    MessageBox.Show(ex.Message + Url);
                    return false;
                }
                finally
                {
                    // Runs on success and on failure. Closing the writer also closes the file
                    // stream.
                    if (writer != null)
                        writer.Close();
                    if (reader != null)
                        reader.Close();
                    if (response != null)
                        response.Close();
                }
            }
            return true;
        }

        private void Finish()
        {
            //用一个临时目录temppage来解压整个page目录，解压完成后(原文件系统可能被占用)，删除原page目录，最后移动temppage目录文件到page
            //这样做的好处是 在处理文件系统的时候 请求不会挂掉 同时用户不会发现访问失败的尴尬
            String tempDir = Application.StartupPath + @"\temppage";

            // Unpacks the package into temppage first, and only later moves the files into page.
            SharpZipLibHelper.ExtractZipFile(FilePath, tempDir, "<ENCRYPTION_KEY>");

            //实现删除文件的功能
            //删除文件标识符
            using (FileStream fs = new FileStream(Application.StartupPath + @"\temppage\remove.log", FileMode.Open))
            {
                using (StreamReader sr = new StreamReader(fs, Encoding.UTF8))
                {
                    //从头读到尾巴
                    while (!sr.EndOfStream)
                    {
                        string deleteline = sr.ReadLine();
                        // A line holding only * clears page entirely: every file except remove.log
                        // is deleted, and every subfolder is removed.
                        if (deleteline == "*")
                        {
                            DeleteDirectoryFiles(Application.StartupPath + @"\page", true);
                        }
                        else
                        {
                            string pageDir = Path.GetFullPath(Application.StartupPath + @"\page");
                            // The line is added straight to the page path, so it must begin with a
                            // separator. For example, \static\old.js becomes page\static\old.js.
                            string deletePath = Path.GetFullPath(Application.StartupPath + @"\page" + deleteline);
                            // Only paths that resolve inside page are deleted. For example, a line
                            // such as \..\x.dll resolves outside page and is skipped.
                            if (deletePath.StartsWith(pageDir.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                            {
                                File.Delete(deletePath);
                            }
                        }
                    }
                }
            }

            // Runs after the deletions, so files deleted and then shipped again end up with the
            // new version.
            MoveFiles(Application.StartupPath + @"\temppage", Application.StartupPath + @"\page", true, true);
            File.Delete(FilePath);

            // Runs last, so the package's own static\config.js is overwritten by the local config.
            MoveConfig();

        }

        public void MoveConfig()
        {
            string str = File.ReadAllText(Application.StartupPath + @"\Config\config.js");
            // The local Config\config.js is RC4-encrypted and Base64-encoded before it is placed
            // among the page files.
            string resultStr = RC4Crypto.RC4.Encrypt(str, "<ENCRYPTION_KEY>", CryptoBase.EncoderMode.Base64Encoder);
            WriteStrToTxtFile(Application.StartupPath + @"\page\static\config.js", resultStr, FileMode.OpenOrCreate);
        }
        /// <summary>
        ///     写入文本文件
        /// </summary>
        /// <param name="FilePath">文件路径地址</param>
        /// <param name="WriteStr">写入内容</param>
        /// <param name="FileModes">文件写入类型</param>
        private static void WriteStrToTxtFile(string FilePath, string WriteStr, FileMode FileModes)
        {
            // WriteAllText creates or truncates the file, so the new text fully replaces the old
            // content.
            File.WriteAllText(FilePath, WriteStr, Encoding.GetEncoding("utf-8"));
        }


        /// <summary>
        ///     移动文件
        /// </summary>
        /// <param name="sourceDir">原始目录</param>
        /// <param name="targetDir">目标目录</param>
        /// <param name="overWrite">是否覆盖已有文件</param>
        /// <param name="moveSubDir">是否移动子目录</param>
        private void MoveFiles(string sourceDir, string targetDir, bool overWrite, bool moveSubDir)
        {
            //移动文件
            foreach (var file in Directory.GetFiles(sourceDir))
            {
                // Keeps the file name and changes only the folder, so the relative layout under
                // sourceDir is kept in targetDir.
                var target = Path.Combine(targetDir, Path.GetFileName(file));

                if (File.Exists(target))
                {
                    // With overWrite false, an existing target is kept and the source file stays
                    // where it is.
                    if (overWrite)
                    {
                        // Clears read-only and other attributes so that File.Delete does not fail
                        // on a protected target.
                        File.SetAttributes(target, FileAttributes.Normal);

                        File.Delete(target);

                        FileMove(file, target);
                    }
                }
                else
                {
                    FileMove(file, target);
                }
            }

            //移动子目录
            if (moveSubDir)
            {
                // Target subfolders are created as needed. Only files are moved, so the source
                // folder tree stays in place, emptied of files.
                foreach (var subDir in Directory.GetDirectories(sourceDir))
                {
                    var target = Path.Combine(targetDir, Path.GetFileName(subDir));

                    if (!Directory.Exists(target))
                    {
                        Directory.CreateDirectory(target);
                    }

                    MoveFiles(subDir, target, overWrite, true);
                }
            }
        }

        private void DeleteDirectoryFiles(string TargetDir, bool delSubDir)
        {
            #region 删除目录指定目录下所有文件

            // Attributes are reset on every file, remove.log included, but remove.log is then
            // kept.
            foreach (string fileName in Directory.GetFiles(TargetDir))
            {
                //fileName为具体的文件绝对路径
                File.SetAttributes(fileName, FileAttributes.Normal);
                if (Path.GetFileName(fileName) != "remove.log")
                {
                    File.Delete(fileName);
                }
            }
            #endregion

            #region 删除目录指定目录下的所有子目录中的文件

            if (delSubDir)
            {
                DirectoryInfo dir = new DirectoryInfo(TargetDir);
                foreach (var childDir in dir.GetDirectories())
                {
                    DeleteDirectoryFiles(childDir.FullName, true);
                    // Each child is cleared recursively first, then deleted with recursive true,
                    // which also removes anything left inside it.
                    childDir.Delete(true);
                }
            }
            #endregion
        }

        /// <summary>
        ///     移动文件
        /// </summary>
        /// <param name="sourceFileName">原始文件</param>
        /// <param name="targetFileName">目标文件</param>
        private void FileMove(string sourceFileName, string targetFileName)
        {
            // File.Move throws if the target exists. MoveFiles deletes the target first for this
            // reason.
            File.Move(sourceFileName, targetFileName);
        }

        /// <summary>  
        /// 二进制数据转16进制字符  
        /// </summary>  
        /// <param name="bytes"></param>  
        /// <returns></returns>  
        private string byteToHexStr(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder();
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    // Each byte becomes two uppercase hex digits. For example, {0x0A, 0xFF} gives
                    // 0AFF, and null or empty input gives "".
                    sb.Append(bytes[i].ToString("X2"));
                }
            }
            return sb.ToString();
        }
    }
}
