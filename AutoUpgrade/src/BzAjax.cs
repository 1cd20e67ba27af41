/*
 * Static HTTP helpers built on WebClient. GetByUrl downloads a URL as UTF-8 text. PostByUrl sends
 * a JSON string by POST and returns the UTF-8 reply. CheckVersion makes the same POST, but parses
 * the reply as JSON and unwraps a Status/Data/ErrorMessage envelope. Each call creates and
 * disposes its own WebClient, so the calls share no state.
 */
using System;
using System.Collections.Generic;

using System.Web.Script.Serialization;
using System.Net;
using System.Text;

namespace AutoUpgrade
{
  /// <summary>
  /// Ajax请求
  /// </summary>
  public class BzAjax
  {
    public static string GetByUrl(string Url)
    {
      using (WebClient wc = new WebClient())
      {
        wc.Encoding = Encoding.UTF8;

        string str = wc.DownloadString(Url);

        byte[] unicodeBytes = Encoding.UTF8.GetBytes(str);
        str = System.Text.Encoding.UTF8.GetString(unicodeBytes, 0, unicodeBytes.Length);
        return str;
      }
    }
    //检查升级
    public static Dictionary<string, object> CheckVersion(string url, string postData)
    {
      // The wait cursor covers the blocking upload below and is set back once the response bytes
      // are decoded.
      System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
      using (WebClient client = new WebClient())
      {
        client.Headers[HttpRequestHeader.ContentType] = "application/json";
        client.Headers[HttpRequestHeader.Accept] = "application/json";
        byte[] postBytes = Encoding.UTF8.GetBytes(postData);
        byte[] respBytes = client.UploadData(url, "POST", postBytes);
        string respData = Encoding.UTF8.GetString(respBytes, 0, respBytes.Length);
        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        JavaScriptSerializer jss = new JavaScriptSerializer();
        Dictionary<string, object> d = (Dictionary<string, object>)jss.DeserializeObject(respData);

        // Status must arrive as a JSON whole number, or the cast to int throws. Zero returns Data,
        // which must itself be a JSON object; any other value raises an Exception carrying the
        // server's ErrorMessage.
        if ((int)d["Status"] == 0)
          return (Dictionary<string, object>)d["Data"];
        else
          throw new Exception(d["ErrorMessage"].ToString());
      }
    }

    public static string PostByUrl(string Url, string postData)
    {
      using (WebClient client = new WebClient())
      {
        client.Headers[HttpRequestHeader.ContentType] = "application/json";
        client.Headers[HttpRequestHeader.Accept] = "application/json";
        byte[] postBytes = Encoding.UTF8.GetBytes(postData);
        byte[] respBytes = client.UploadData(Url, "POST", postBytes);
        return Encoding.UTF8.GetString(respBytes, 0, respBytes.Length);
      }
    }
  }
}
