// Stand-in server (not the real one): replaces the upgrade service, the retail back end and the
// medical-insurance gateway on http://127.0.0.1:51118/. Each area registers its paths in its own
// file (Upgrade.cs, ...); any other GET is served from the data folder's files/ folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static partial class Server
    {
        public delegate void Handler(HttpListenerContext ctx, string body);

        private static readonly Dictionary<string, Handler> routes = new Dictionary<string, Handler>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The data folder: packages, users.json, files/.</summary>
        public static string DataDir;

        /// <summary>The address this server answers on, without a trailing slash.</summary>
        public static string BaseUrl = "http://127.0.0.1:51118";

        public static void Main(string[] args)
        {
            DataDir = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            if (args.Length > 1) BaseUrl = args[1].TrimEnd('/');
            RegisterUpgrade();
            RegisterRetail();
            RegisterFinger();
            RegisterPlans();
            RegisterInsurance();

            var listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl + "/");
            // The programs name this machine both ways (BzAjax.ApiUrl says localhost, UpgradeConfig.xml 127.0.0.1).
            if (BaseUrl.Contains("//127.0.0.1:")) listener.Prefixes.Add(BaseUrl.Replace("//127.0.0.1:", "//localhost:") + "/");
            listener.Start();
            Console.WriteLine("listening on " + BaseUrl + "/, data " + DataDir);
            while (true)
            {
                var ctx = listener.GetContext();
                try { Handle(ctx); }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch { }
                }
            }
        }

        static partial void RegisterUpgrade();
        static partial void RegisterRetail();
        static partial void RegisterFinger();
        static partial void RegisterPlans();
        static partial void RegisterInsurance();

        public static void Route(string path, Handler handler) => routes[path] = handler;

        private static void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string body;
            using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
            Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery);
            if (routes.TryGetValue(path, out var handler))
            {
                handler(ctx, body);
                return;
            }
            string file = Path.GetFullPath(Path.Combine(DataDir, "files", Uri.UnescapeDataString(path).TrimStart('/')));
            if (file.StartsWith(Path.Combine(DataDir, "files") + Path.DirectorySeparatorChar) && File.Exists(file))
            {
                Bytes(ctx, File.ReadAllBytes(file), "application/octet-stream");
                return;
            }
            ctx.Response.StatusCode = 404;
            ctx.Response.Close();
        }

        public static void Bytes(HttpListenerContext ctx, byte[] data, string contentType)
        {
            ctx.Response.ContentType = contentType;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.Close();
        }

        public static void Json(HttpListenerContext ctx, object value)
        {
            Bytes(ctx, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)), "application/json; charset=utf-8");
        }

        /// <summary>{"Status":0,"ErrorMessage":"","Data":data}</summary>
        public static void Ok(HttpListenerContext ctx, object data)
        {
            Json(ctx, new JObject { ["Status"] = 0, ["ErrorMessage"] = "", ["Data"] = data == null ? JValue.CreateNull() : JToken.FromObject(data) });
        }

        /// <summary>{"Status":1,"ErrorMessage":message,"Data":null}</summary>
        public static void Fail(HttpListenerContext ctx, string message)
        {
            Json(ctx, new JObject { ["Status"] = 1, ["ErrorMessage"] = message, ["Data"] = JValue.CreateNull() });
        }

        /// <summary>The users of data/users.json: [{"Id":1,"LoginId":"...","Key":"..."}].</summary>
        public static JArray Users()
        {
            string file = Path.Combine(DataDir, "users.json");
            return File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
        }

        /// <summary>
        /// Checks the query value token = 16 hex characters + md5_16(those 16 + user key), lower case, + LoginId.
        /// Answers Status 1 itself and returns false when the signature is missing or wrong.
        /// </summary>
        public static bool SignedUser(HttpListenerContext ctx, out JObject user)
        {
            user = null;
            string token = ctx.Request.QueryString["token"] ?? "";
            if (token.Length > 32)
            {
                string loginId = token.Substring(32);
                user = Users().OfType<JObject>().FirstOrDefault(u => (string)u["LoginId"] == loginId);
                if (user != null && token.Substring(16, 16) == Md5Str16(token.Substring(0, 16) + (string)user["Key"]).ToLowerInvariant())
                    return true;
            }
            user = null;
            Fail(ctx, "签名错误，请重新登录");
            return false;
        }

        private static string Md5Str16(string text)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(text));
                return BitConverter.ToString(hash, 4, 8).Replace("-", "");
            }
        }
    }
}
