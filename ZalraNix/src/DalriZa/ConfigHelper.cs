/*
 * Reads and writes a whole text config file through BzFile, creating the folder and the file when
 * they are absent. ReadConfig seeds a missing file with {}, so a first read returns {} instead of
 * failing.
 */
using ZalraNix.Helper;
using System.IO;

namespace DalriZa
{
    public class ConfigHelper
    {
        /// <summary>
        /// 不存在追加
        /// </summary>
        /// <param name="file_path"></param>
        /// <param name="cfm"></param>
        public static void WriteConfig(string file_path,string cfm)
        {
            if (!File.Exists(file_path))
            {
                string path = Path.GetDirectoryName(file_path);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.Create(file_path).Close();
            }
            // FileMode.Create is the .NET mode that overwrites an existing file, so the new
            // content replaces the old rather than being appended.
            BzFile.WriteStrToTxtFile(file_path, cfm, FileMode.Create);
           
        }

        public static string ReadConfig(string file_path)
        {
            if (!File.Exists(file_path))
            {
                WriteConfig(file_path, "{}");
            }
           return  BzFile.ReadTxtFile(file_path);

        }

      
    }

}
