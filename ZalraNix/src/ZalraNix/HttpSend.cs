/*
 * Synchronous HTTP helpers that return response bodies as strings or as a stream. The GetByUrl and
 * PostByUrl overloads share one static HttpClient, ask for JSON and block on the task results.
 * They turn a non-success status into an Exception whose message is the response body, and the
 * overloads taking a key send it as the Authorization header. The methods ending in 2 create a
 * fresh WebClient per call, and GetStream uses HttpWebRequest.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;

namespace ZalraNix
{
    public class HttpSend
    {
        /// <summary>
        /// One client is shared by every call so connections are reused; it has no default headers,
        /// so each request sets its own.
        /// </summary>
        public readonly static HttpClient s_httpClient = new HttpClient();
        public static string GetByUrl(string Url)
        {
            Console.WriteLine(Url);
            HttpRequestMessage msg = new HttpRequestMessage();
            msg.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            msg.RequestUri = new Uri(Url);
            msg.Method = HttpMethod.Get;
            var task = s_httpClient.SendAsync(msg);
            // Blocking on Result means a transport failure surfaces as an AggregateException
            // wrapping the original error.
            var response = task.Result;
            var taskStr = response.Content.ReadAsStringAsync();
            // The body is read before the status check so that an error response can be reported
            // with its own text.
            if (!response.IsSuccessStatusCode)
                throw new Exception(taskStr.Result);
            return taskStr.Result;
        }
        public static string PostByUrl(string Url, string json)
        {
            HttpRequestMessage reqMsg = new HttpRequestMessage();
            reqMsg.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            reqMsg.RequestUri = new Uri(Url);
            reqMsg.Method = HttpMethod.Post;
            HttpContent httpContent = null;
            httpContent = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
            reqMsg.Content = httpContent;
            var task = s_httpClient.SendAsync(reqMsg);
            var response = task.Result;
            var taskStr = response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new Exception(taskStr.Result);
            return taskStr.Result;
        }
        public static string GetByUrl(string Url, string key)
        {
            Console.WriteLine(Url);
            HttpRequestMessage msg = new HttpRequestMessage();
            msg.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            msg.RequestUri = new Uri(Url);
            msg.Method = HttpMethod.Get;
            // The key is sent exactly as given and without validation, so the caller must include
            // any scheme prefix, e.g. "Bearer abc" rather than "abc".
            msg.Headers.TryAddWithoutValidation("Authorization", key);
            var task = s_httpClient.SendAsync(msg);
            var response = task.Result;
            var taskStr = response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new Exception(taskStr.Result);
            return taskStr.Result;
        }
        public static string PostByUrl(string Url, string json, string key)
        {
            HttpRequestMessage reqMsg = new HttpRequestMessage();
            reqMsg.Headers.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            reqMsg.RequestUri = new Uri(Url);
            reqMsg.Method = HttpMethod.Post;
            HttpContent httpContent = null;
            // StringContent sets the Content-Type to application/json with a UTF-8 charset.
            httpContent = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
            reqMsg.Content = httpContent;
            reqMsg.Headers.TryAddWithoutValidation("Authorization", key);
            var task = s_httpClient.SendAsync(reqMsg);
            var response = task.Result;
            var taskStr = response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new Exception(taskStr.Result);
            return taskStr.Result;
        }
        public static string GetByUrl2(string Url)
        {
            using (WebClient web = new WebClient())
            {
                web.Encoding = System.Text.Encoding.UTF8;
                // DownloadString already decodes with the UTF-8 encoding set above, so the encode
                // and decode round trip below returns the same text.
                var taskStr = web.DownloadString(Url);
                var buffer = Encoding.UTF8.GetBytes(taskStr);
                return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
            }
        }
        public static string PostByUrl2(string Url, string postData)
        {
            using (WebClient wc = new WebClient())
            {
                wc.Headers[HttpRequestHeader.ContentType] = "application/json";
                wc.Headers[HttpRequestHeader.Accept] = "application/json";
                byte[] postDatabytes = System.Text.Encoding.UTF8.GetBytes(postData);
                // UploadData throws a WebException on a non-success status instead of returning
                // the error body the way the HttpClient methods do.
                byte[] responseBytes = wc.UploadData(Url, "POST", postDatabytes);
                return Encoding.UTF8.GetString(responseBytes, 0, responseBytes.Length);
            }
        }
        public static Stream GetStream(string url)
        {
            var webRequest = WebRequest.CreateHttp($"{url}");
            webRequest.Method = "GET";
            // The caller owns the returned stream and must dispose it to release the response; an
            // error status throws a WebException here.
            return webRequest.GetResponse().GetResponseStream();
        }
    }
}
