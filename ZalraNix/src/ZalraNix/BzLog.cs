using System;
using System.IO;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 日志：按天写入程序目录下 Log/yyyy-MM-dd.log
    /// </summary>
    public static class BzLog
    {
        private static readonly object locker = new object();

        public static void Debug(string msg)
        {
            Write("DEBUG", msg);
        }

        public static void Info(string msg)
        {
            Write("INFO", msg);
        }

        public static void Error(string msg, Exception ex)
        {
            Write("ERROR", msg + Environment.NewLine + ex);
        }

        private static void Write(string level, string msg)
        {
            string dir = Path.Combine(Application.StartupPath, "Log");
            lock (locker)
            {
                Directory.CreateDirectory(dir);
                File.AppendAllText(Path.Combine(dir, DateTime.Now.ToString("yyyy-MM-dd") + ".log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " [" + level + "] " + msg + Environment.NewLine);
            }
        }
    }
}
