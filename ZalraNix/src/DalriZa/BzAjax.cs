/*
 * Posts JSON to an API at the static ApiUrl and unwraps a reply that has Status, ErrorMessage and
 * Data fields. RequestApi builds the address with GetKey and sends it through PostByUrl. It then
 * either shows ErrorMessage via BzMsg.ShowErr and returns default(T), or converts Data to T.
 * apploginid and key are shared static settings that GetKey reads on every call.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using ZalraNix.Helper;
using Newtonsoft.Json.Linq;

namespace DalriZa
{
    public class BzAjax
    {
        public static string ApiUrl = "http://localhost:51118";
        public static string apploginid = "";
        public static string key = "";

        public static string PostByUrl(string Url, string postData)
        {

            using (var wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                wc.Headers[HttpRequestHeader.Accept] = "application/json";

                var byteArray = Encoding.UTF8.GetBytes(postData);

                var response = wc.UploadData(Url, "POST", byteArray);

                return Encoding.UTF8.GetString(response, 0, response.Length);
            }
        }

        public static T RequestApi<T>(string api, string data)
        {
            JObject jo = JObject.Parse(PostByUrl(GetKey(api), data));

            if (jo.Value<int>("Status") != 0)
            {
                BzMsg.ShowErr(jo.Value<string>("ErrorMessage"));
                return default(T);
            }
            else
            {
                return jo["Data"].ToObject<T>();
            }
        }

        private static string GetKey(string Url)
        {

            if (apploginid == "")
            {
                return (ApiUrl + Url);
            }
            // When apploginid is set, each call draws a new 16-hex-digit token. It appends token,
            // the lowercased Md5Str16 of token plus key, and apploginid as one token value, after
            // & or ? depending on whether Url already has a query.
            string token = Guid.NewGuid().ToString().Replace("-", "").Substring(0, 16);
            string sign = token + key;
            sign = Md5Helper.Md5Str16(sign).ToLower();
            if (Url.Contains("?")){
                return ApiUrl + Url + "&token=" + token + sign + apploginid;
            }
            return ApiUrl + Url + "?token=" + token + sign + apploginid;
        }

    }
}
