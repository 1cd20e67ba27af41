/*
 * Saves an object as a JSON file and loads a file back as a JObject or JArray using
 * Newtonsoft.Json. Writing and reading share one serializer setup: null properties are left out.
 * DateTime values go through JavaScriptDateTimeConverter, which writes them as new Date(...)
 * constructor calls rather than ISO strings. ReadJson creates a file holding {} when the path is
 * missing, while ReadJarray expects the file to exist.
 */
using ZalraNix.Helper;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System.IO;

namespace DalriZa
{
    public class JSONHelper
    {
        /// <summary>
        /// 对象转json字符串并写入文件
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <param name="cfm">要写入json字符串的对象</param>
        public static void WriteJson(string file_path,object cfm) {
            if (!File.Exists(file_path))
            {
                string path = Path.GetDirectoryName(file_path);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                File.Create(file_path).Close();
            }

            // StreamWriter truncates and rewrites the whole file, using its default UTF-8 encoding
            // without a byte order mark.
            using (StreamWriter file = new StreamWriter(file_path))
            {
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;
                JsonWriter writer = new JsonTextWriter(file);
                serializer.Serialize(writer, cfm);
                writer.Close();
                file.Close();
            }
        }

        /// <summary>
        /// 读取json文件，转换成jobject对象
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <returns></returns>
        public static JObject ReadJson(string file_path)
        {
            if (!File.Exists(file_path))
            {
                WriteJson(file_path, new JObject());
            }
            using (StreamReader file = new StreamReader(file_path))
            {
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;
                JsonReader reader = new JsonTextReader(file);
                // Returns null for an empty file, and throws if the top-level value is not a JSON
                // object, for example an array.
                return serializer.Deserialize<JObject>(reader);
            }
        }

        /// <summary>
        /// 读取json文件，转换成JArray对象
        /// </summary>
        /// <param name="file_path">文件路径</param>
        /// <returns></returns>
        public static JArray ReadJarray(string file_path)
        {

            // There is no existence check, so a missing file raises FileNotFoundException from the
            // StreamReader constructor.
            using (StreamReader file = new StreamReader(file_path))
            {
                var serializer = new JsonSerializer();
                serializer.Converters.Add(new JavaScriptDateTimeConverter());
                serializer.NullValueHandling = NullValueHandling.Ignore;
                JsonReader reader = new JsonTextReader(file);
                return serializer.Deserialize<JArray>(reader);
            }
         
        }
    }
}
