/*
 * Uploads a local file by HTTP POST to the upload address, passing the upload name as a filename
 * query parameter, and returns the server's reply as text. It also builds download addresses and
 * percent-encodes characters whose VB Asc value is negative. Both base addresses start empty and
 * are used as they stand.
 */
using System;
using System.Text;
using System.IO;
using System.Net;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic.Devices;

namespace ZalraNix
{
    /// <summary>
    /// 文件上传到服务器
    /// </summary>
    public class BzUpLoadFile
    {
        /// <summary>
        /// One WebClient is reused by every UpFile call on this instance.
        /// </summary>
        private WebClient MyWebClient = new WebClient();
        private string DlWebServerURL = "";
        private string UpWebServerURL = "";

        public BzUpLoadFile()
        {

        }

        /// <summary>
        /// Without NewName the upload name is the file name part of FilePath. It is appended to the
        /// query string escaped.
        /// </summary>
        public string UpFile(string FilePath, string NewName = "")
        {
            try
            {
                var fileName = "";
                if (NewName != "")
                {
                    fileName = NewName;
                }
                else
                {
                    var myFile = new ServerComputer();
                    fileName = myFile.FileSystem.GetName(FilePath);
                }

                if (File.Exists(FilePath))
                {
                    var responseArr = MyWebClient.UploadFile(UpWebServerURL + "?filename=" + Uri.EscapeDataString(fileName), "POST", FilePath);
                    // UploadFile returns the raw response body, and it is decoded as UTF-8
                    // whatever charset the response declares.
                    return Encoding.UTF8.GetString(responseArr, 0, responseArr.Length);
                }
                else
                {
                    throw new Exception("文件不存在");
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the missing-file case and WebClient errors, reaches the
                // caller as a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
        }

        public string GetDownAddress(string FileName)
        {
            var file = new ServerComputer();
            // Only the file name part of FileName is kept, so "D:\x\a.jpg" yields the download
            // base followed by "a.jpg".
            return DlWebServerURL + file.FileSystem.GetName(FileName);
        }

        public object URLEncoding(string vstrIn)
        {
            string vstrReturn = "";
            vstrReturn = "";
            int vintLoop = 0;
            string tempChar = "";
            int vintAsc = 0;
            int myP1 = 0;
            int myP2 = 0;
            for (vintLoop = 1; vintLoop <= vstrIn.Length; vintLoop++)
            {
                tempChar = vstrIn.Substring(vintLoop - 1, 1);
                // A character whose Asc value in the system code page is negative becomes two
                // %-bytes. Every other character is copied unchanged, so spaces and '&' are not
                // encoded.
                if (Strings.Asc(tempChar) < 0)
                {
                    vintAsc = Strings.Asc(tempChar);
                    if (vintAsc < 0)
                        vintAsc = vintAsc + 65536;
                    // Example: Asc -12345 becomes 53191, which is 0xCFC7. The high byte is 207 and
                    // the low byte is 199, giving the text %CF%C7.
                    myP1 = (vintAsc >> 8) & 255;
                    myP2 = vintAsc & 255;
                    vstrReturn = vstrReturn + "%" + Conversion.Hex(myP1) + "%" + Conversion.Hex(myP2);
                }
                else
                {
                    vstrReturn = vstrReturn + tempChar;
                }
            }
            return vstrReturn;
        }
    }
}
