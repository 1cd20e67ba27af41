// Stand-in server: the upgrade service. Answers the upgrade check of HFUpgrade and ZalraNix
// from the packages held in data/upgrade/<AppCode>/, and serves each package as a zip built from its folder:
//   app.json          {"AppFileName","Content","UpgradeDetailUrl","LimitType"} (UpgradeDetailUrl "/x" = a file of data/files/)
//   app/<Version>/    a program package (the newest Version is offered; zip without password)
//   web/<AppWebId>/   a web package: remove.log + the page files (offered when newer than the posted AppWebId;
//                     zip protected with WebZipPassword)
using System;
using System.IO;
using System.Linq;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static partial class Server
    {
        /// <summary>The password of the web package zips: the one ZalraNix passes to SharpZipLibHelper.</summary>
        public static string WebZipPassword = "<ENCRYPTION_KEY>";

        static partial void RegisterUpgrade()
        {
            Route("/Upgrade/CheckVersion", (ctx, body) =>
            {
                var request = JObject.Parse(body);
                string appCode = (string)request["AppCode"] ?? "";
                string dir = Path.Combine(DataDir, "upgrade", appCode);
                string version = Newest(Path.Combine(dir, "app"), Version.Parse);
                if (appCode == "" || version == null || !File.Exists(Path.Combine(dir, "app.json")))
                {
                    Fail(ctx, "没有找到应用 " + appCode + " 的升级包");
                    return;
                }
                var app = JObject.Parse(File.ReadAllText(Path.Combine(dir, "app.json")));
                string detailUrl = (string)app["UpgradeDetailUrl"] ?? "";
                int appWebId = (int?)request["AppWebId"] ?? 0;
                int webId = int.Parse(Newest(Path.Combine(dir, "web"), int.Parse) ?? "0");
                string query = "?AppCode=" + Uri.EscapeDataString(appCode);
                Ok(ctx, new JObject
                {
                    ["Version"] = version,
                    ["AppFileName"] = app["AppFileName"],
                    ["UpgradeZipName"] = appCode + "_" + version,
                    ["DownUrl"] = BaseUrl + "/Upgrade/AppZip" + query + "&Version=" + version,
                    ["Content"] = app["Content"] ?? "",
                    ["UpgradeDetailUrl"] = detailUrl.StartsWith("/") ? BaseUrl + detailUrl : detailUrl,
                    ["LimitType"] = app["LimitType"] ?? 0,
                    ["WebVersion"] = webId > appWebId
                        ? new JObject { ["Id"] = webId, ["OssPath"] = BaseUrl + "/Upgrade/WebZip" + query + "&Id=" + webId, ["AppWebId"] = webId }
                        : new JObject { ["Id"] = 0, ["OssPath"] = "", ["AppWebId"] = appWebId }
                });
            });
            Route("/Upgrade/AppZip", (ctx, body) => Zip(ctx, "app", ctx.Request.QueryString["Version"], null));
            Route("/Upgrade/WebZip", (ctx, body) => Zip(ctx, "web", ctx.Request.QueryString["Id"], WebZipPassword));
        }

        /// <summary>The name of the newest sub-folder of dir (names compared as parse reads them), or null.</summary>
        private static string Newest<T>(string dir, Func<string, T> parse)
        {
            return Directory.Exists(dir) ? Directory.GetDirectories(dir).Select(Path.GetFileName).OrderBy(parse).LastOrDefault() : null;
        }

        private static void Zip(HttpListenerContext ctx, string kind, string name, string password)
        {
            string folder = Path.Combine(DataDir, "upgrade", ctx.Request.QueryString["AppCode"] ?? "", kind, name ?? "");
            if (name == null || !Directory.Exists(folder))
            {
                ctx.Response.StatusCode = 404;
                ctx.Response.Close();
                return;
            }
            var zip = new MemoryStream();
            new FastZip { Password = password }.CreateZip(zip, folder, true, null, null);
            Bytes(ctx, zip.ToArray(), "application/zip");
        }
    }
}
