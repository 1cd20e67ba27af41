/*
 * Builds month-named working folders and unique file paths under a given root, deletes directory
 * trees, and reads or writes UTF-8 text files. GetTempPath is the core: it creates a year-month
 * folder, optionally under a named subfolder, and the other path and file helpers build on its
 * result. DeleteDirectory empties a tree through DeleteDirectoryFiles before removing the root.
 */
using System;
using System.Text;
using System.IO;

namespace ZalraNix.Helper
{
    public class BzFile
    {
        //应用程序启动路径 
        public static string RootPath = System.Windows.Forms.Application.StartupPath;


        //取得文件临时目录
        public static string GetTempPath(string RootPath, string MindPathName)
        {
            // The folder name is the four-digit year, a dash and the two-digit month of local
            // time, so all calls within one month share a folder.
            string newFolder = DateTime.Now.ToString("yyyy-MM");
            string NewPath = "";
            //判断附加文件名称是否存在,如存在在当前文件目录下创建二级目录
            if (!string.IsNullOrEmpty(MindPathName))
            {
                // Each level is checked and created in turn, so the returned path always exists
                // when the method returns.
                NewPath = Path.Combine(RootPath, MindPathName);
                if (!Directory.Exists(NewPath)) { Directory.CreateDirectory(NewPath); }
                NewPath = Path.Combine(NewPath, newFolder);
                if (!Directory.Exists(NewPath)) { Directory.CreateDirectory(NewPath); }
            }
            else
            {
                //在当前目录创建下级目录
                NewPath = Path.Combine(RootPath, newFolder);
                if (!Directory.Exists(NewPath)) { Directory.CreateDirectory(NewPath); }
            }
            return NewPath;
        }
        //取得文件临时目录 路径加目录名称
        public static string GetTempPath(string RootPath, string MindPathName, string PathFileName)
        {
            string NewPath = GetTempPath(RootPath, MindPathName);
            if (!Directory.Exists(NewPath)) { Directory.CreateDirectory(NewPath); }
            // PathFileName becomes a third folder level, not a file, and it is created too.
            NewPath = Path.Combine(NewPath, PathFileName);
            if (!Directory.Exists(NewPath)) { Directory.CreateDirectory(NewPath); }
            return NewPath;
        }

        //取得临时文件
        public static string GetTempFile(string RootPath, string TempFileName)
        {
            // A GUID without dashes gives 32 hex characters; the extension keeps its leading dot,
            // or is empty when TempFileName has none. Only the path is returned, and no file is
            // created.
            string newFileName = Guid.NewGuid().ToString().Replace("-", "") + Path.GetExtension(TempFileName);
            string tempPath = GetTempPath(RootPath, "");
            return Path.Combine(tempPath, newFileName);
        }


        //取得临时文件
        public static string GetTempFile(string RootPath, string MindPathName, string TempFileName)
        {
            string newFileName = Guid.NewGuid().ToString().Replace("-", "") + Path.GetExtension(TempFileName);
            string tempPath = GetTempPath(RootPath, MindPathName);
            return Path.Combine(tempPath, newFileName);
        }


        public static void DeleteDirectory(string targetDir)
        {
            DirectoryInfo dir = new DirectoryInfo(targetDir);
            if (dir.Exists)
            {
                DeleteDirectoryFiles(targetDir, true);
                // By this point DeleteDirectoryFiles has emptied the tree, so the recursive delete
                // only removes the remaining empty folders.
                dir.Delete(true);
            }
        }

        public static void DeleteDirectoryFiles(string TargetDir, bool delSubDir)
        {
            //删除结果集中的文件 
            string[] files = Directory.GetFiles(TargetDir);
            foreach (string file in files)
            {
                // File.Delete throws on read-only files, so attributes are reset to Normal first.
                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            }
            //循环递归删除子目录
            if (delSubDir)
            {
                DirectoryInfo di = new DirectoryInfo(TargetDir);
                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (var subDir in subDirs)
                {
                    DeleteDirectoryFiles(subDir.FullName, true);
                    // A non-recursive Delete works here only because the recursive call just
                    // emptied this subfolder.
                    subDir.Delete();
                }
            }
        }
        //读取Txt
        public static string ReadTxtFile(string FilePath)
        {
            string result = "";
            // FileMode.Open throws if the file does not exist.
            using (var stream = new FileStream(FilePath, FileMode.Open))
            {
                using (var reader = new StreamReader(stream, System.Text.Encoding.UTF8))
                {
                    string readText = string.Empty;
                    while (!reader.EndOfStream)
                    {
                        // Every line, the last included, gets "\r\n", so line endings become CRLF
                        // and non-empty output always ends with one. An empty file returns "".
                        readText = readText + reader.ReadLine() + "\r\n";
                        result = readText;
                    }
                }
            }
            return result;
        }

        //把字符串写入文件 WriteStr
        /// <summary>
        /// FileMode.Append是以追加模式写,  
        /// FileMode.Create是覆盖
        /// </summary>
        /// <param name="FilePath"></param>
        /// <param name="WriteStr"></param>
        /// <param name="FileModes"></param>
        public static void WriteStrToTxtFile(string FilePath, string WriteStr, FileMode FileModes)
        {
            FileStream mystream = new FileStream(FilePath, FileModes);
            StreamWriter write = new StreamWriter(mystream, Encoding.GetEncoding("utf-8"));
            write.WriteLine(WriteStr);
            // Closing the writer flushes its buffered text, which would otherwise be lost.
            write.Close();
            mystream.Close();
        }
    }
}
