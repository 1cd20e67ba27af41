// Stand-in for ElbeLor.exe, the server-settings tool (another program): prints {"ServerApi":…,"LoginStoreId":…}
// on stdout from its own settings file, ElbeLor.json beside it (edit that file to point at another server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Web.Script.Serialization;

namespace ElbeLor
{
    static class Program
    {
        static void Main()
        {
            var serializer = new JavaScriptSerializer();
            var settings = serializer.Deserialize<Dictionary<string, object>>(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElbeLor.json")));
            Console.Write(serializer.Serialize(new Dictionary<string, object> { ["ServerApi"] = settings["ServerApi"], ["LoginStoreId"] = settings["LoginStoreId"] }));
        }
    }
}
