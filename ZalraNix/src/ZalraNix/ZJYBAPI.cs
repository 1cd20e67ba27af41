/*
 * Wraps calls to the medical-insurance platform: HTTP POSTs signed through a native library, plus
 * native calls that read a social-security card and query an electronic voucher. The static
 * constructor picks the base address once from marker files and the JSON config. PostData builds
 * the URL from ApiUrl and GetUrl, signs the body, and posts it. For code 9102 it saves the reply
 * bytes to a zip file and returns the file path. For every other code it returns the reply as
 * text. ReadCard and ReadNationEcTrans each read a fixed 3000-byte native buffer and parse it as
 * JSON.
 */
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace ZalraNix
{
    public static class ZJYBAPI
    {
        #region Dll_API
        //医保
        [DllImport("CardReaderDLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int ZJ_Hmac_SM3(byte[] key, byte[] secret, byte[] unix_timestamp, byte[] request_body, byte[] outMsg);
        /// <summary>
        /// ReadCard passes the reader type as a zero-terminated string and a 3000-byte buffer,
        /// which it decodes with Encoding.Default.
        /// </summary>
        [DllImport("CardReaderDLL.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern int ZJ_ReadCardInfo_NoPin(byte[] reader_type, byte[] outMsg);

        /// <summary>
        /// The returned string is ignored by ReadNationEcTrans; the JSON answer is read from
        /// OutData, which the caller sizes at 3000 bytes.
        /// </summary>
        [DllImport("NationECCode.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall, SetLastError = true)]
        public static extern string NationEcTrans(byte[] strUrl, byte[] InData, byte[] OutData);


        #endregion

        /// <summary>
        /// Set only by the test marker file below; a YBUrl override in the config leaves it
        /// unchanged.
        /// </summary>
        public static bool IsTest = false;
        public static string ApiUrl = "http://10.249.83.128:80";
        /// <summary>
        /// Runs once, before first use of any member, so the address chosen here holds for the
        /// process unless ApiUrl is assigned later. The test marker wins over the transfer marker,
        /// and a non-empty YBUrl in the config replaces either choice.
        /// </summary>
        static ZJYBAPI()
        {
            if (File.Exists(Path.Combine(Application.StartupPath, "YBTest.dll")))
            {
                ApiUrl = "http://10.249.83.203:80";
                IsTest = true;
            }
            else if (File.Exists(Path.Combine(Application.StartupPath, "YBTransfer.dll"))) //测试中心有本机做项目，连接固定IP
            {
                ApiUrl = "http://192.168.115.115:7002";
            }

            // Value<string> yields null when YBUrl is absent, so the check below keeps the address
            // chosen from the marker files.
            string vIPAddress = JSONHelper.ReadJson(Application.StartupPath + "/Config/SystemConfig.json").Value<string>("YBUrl");
            if(!string.IsNullOrEmpty(vIPAddress))
            {
                ApiUrl = "http://"+vIPAddress;
            }

        }

        /// <summary>
        /// Guards Listnum so concurrent callers each get their own counter value.
        /// </summary>
        private static object lockObj = new object();
        private static int Listnum = 0;
        /// <summary>
        /// Builds a name as a 14-digit local timestamp plus the counter left-padded to four digits,
        /// e.g. counter 7 gives "0007". From 10000 up the suffix has five digits, since PadLeft
        /// only pads and never cuts.
        /// </summary>
        private static string GetUniqueNumber()
        {
            lock (lockObj)
            {
                Listnum = Listnum + 1;
                // After 99999 the counter goes back to 1, so two names can repeat only if the
                // counter wraps within the same second.
                Listnum = Listnum == 100000 ? 1 : Listnum; //序列号超上限，从1开始
                DateTime date = DateTime.Now;
                return date.ToString("yyyyMMddHHmmss") + Listnum.ToString().PadLeft(4, '0');
            }
        }

        public const string NationEcTranUrl = "http://10.249.81.107/localcfc/api/hsecfc/localQrCodeQuery";
        public static string PostData(string InstKey, string InstSecret, string ApplyCode, string postData)
        {

            // The native HMAC-SM3 call writes the signature into this 75-byte buffer.
            byte[] sign = new byte[75];
            // The signature covers the Encoding.Default bytes of postData with timestamp "0",
            // while the body is sent as UTF-8. The two byte sequences differ whenever postData has
            // non-ASCII text. The library reads C strings, so each one carries its "\0" (under Mono
            // a byte[] is not followed by a zero byte).
            ZJYBAPI.ZJ_Hmac_SM3(Encoding.Default.GetBytes(InstKey + "\0"), Encoding.Default.GetBytes(InstSecret + "\0"), Encoding.Default.GetBytes("0\0"), Encoding.Default.GetBytes(postData + "\0"), sign);

            // An unknown ApplyCode maps to "", so the request goes to the bare base address; e.g.
            // "1101" gives ApiUrl + "/fsi/api/fsiPsnInfoService/queryPsnInfo".
            string url = ApiUrl + GetUrl(ApplyCode);
            BzLog.Debug(url);
            BzLog.Debug(postData);
            // Decoded from all 75 bytes of the buffer, with no trimming.
            string signature = Encoding.Default.GetString(sign);

            using (WebClient httpPost = new WebClient())
            {
                httpPost.Headers[HttpRequestHeader.ContentType] = "application/json";
                httpPost.Headers[HttpRequestHeader.Accept] = "application/json";

                // The key and signature headers go with every request, paired with the signature
                // computed above.
                httpPost.Headers.Add("x-ca-key", InstKey);
                httpPost.Headers.Add("x-ca-signature", signature);

                byte[] PostBytes = Encoding.UTF8.GetBytes(postData);
                // WebClient throws a WebException when the server answers with an error status, so
                // nothing below runs in that case.
                byte[] responseByte = httpPost.UploadData(url, "POST", PostBytes);

                // Only the download code treats the reply as binary content; its caller receives a
                // file path instead of the response text.
                if (ApplyCode == "9102")  //5.2)文件下载
                {
                    string dirPath = DateTime.Now.ToString("yyyy-MM");

                    // Files go under Temp/yyyy-MM beneath the current working directory, which is
                    // not necessarily Application.StartupPath.
                    string fileFolder = Path.Combine(Directory.GetCurrentDirectory(), "Temp", dirPath);
                    if (!Directory.Exists(fileFolder)) { Directory.CreateDirectory(fileFolder); }
                    string fileName = Path.Combine(fileFolder, GetUniqueNumber() + ".zip");
                    // FileMode.CreateNew throws if the file already exists, so any earlier file
                    // with this name is removed first.
                    if (File.Exists(fileName))
                        File.Delete(fileName);
                    System.IO.FileStream fs = new System.IO.FileStream(fileName, System.IO.FileMode.CreateNew);
                    BinaryWriter wt = new BinaryWriter(fs);
                    wt.Write(responseByte, 0, responseByte.Length);
                    // Closing the writer flushes the bytes before the path is returned.
                    wt.Close();
                    fs.Close();

                    return fileName;
                }
                else
                {
                    return Encoding.UTF8.GetString(responseByte, 0, responseByte.Length); //HTTP响应体
                }
            }
        }

        private static WebProxy CreateProxy()
        {
            return new System.Net.WebProxy("192.168.115.115", 100);
        }
        //系统编码
        public static string GetSysCode()
        {
            return "SYSTEM_CODE_PLACEHOLDER".Substring(0, 10);
        }

        /// <summary>
        /// Maps an interface code to its path on the insurance server. "1505" and "1812" share one
        /// path, and any code not listed yields an empty path.
        /// </summary>
        private static string GetUrl(string ApplyCode)
        {
            switch (ApplyCode)
            {
                case "1101": //人员信息查询
                    return "/fsi/api/fsiPsnInfoService/queryPsnInfo";
                case "1201": //定点机构信息查询
                    return "/fsi/api/fsiFixMedInsService/queryFixMedIns";
                case "1301": //医药机构目录下载（医药机构本地维护药品/诊疗/服务设施/医用材料项目目录信息）
                    return "/fsi/api/catalogdownservice/downCatalog1301";
                case "1302": //医药机构目录下载（医药机构本地维护要素目录）
                    return "/fsi/api/catalogdownservice/downCatalog1302";
                case "1303": //目录匹配数据下载（医药机构本地目录与医保目录匹配后的匹配申请数据全部下载）
                    return "/fsi/api/catalogdownservice/downCatalog1303";
                case "1304": //协议医药机构目录查询
                    return "/fsi/api/catalogqueryservice/queryNatyPreparedByPage";
                case "1305": //医药机构目录匹配信息下载
                    return "/fsi/api/catalogdownservice/downCatalog1305";
                case "1306": //医疗收费项目查询
                    return "/fsi/api/catalogdownservice/downCatalog1306";
                case "1307": //收费项目价格查询
                    return "/fsi/api/catalogdownservice/downCatalog1307";
                case "1309": //医药机构特殊项目信息下载
                    return "/fsi/api/catalogdownservice/downCatalog1309";
                case "1312": //医药机构医保医院制剂目录查询
                    return "/fsi/api/catalogqueryservice/queryHilist";
                case "1314": //项目备案信息下载
                    return "/fsi/api/catalogdownservice/downCatalog1314";
                case "1315": //疗养机构信息下载
                    return "/fsi/api/catalogdownservice/downCatalog1315";
                case "1316": //定点医药机构医保医院制剂/医疗服务设施对照关系查询
                    return "/fsi/api/catalogqueryservice/queryMedinsHilistMapByPage";
                case "1317": //局属医药机构医保目录匹配结果查询
                    return "/fsi/api/catalogqueryservice/queryMedListMapByPage";
                case "1318": //定点医药机构限价信息查询
                    return "/fsi/api/catalogqueryservice/queryLmtprcByPage";
                case "1319": //定点医药机构自费信息查询
                    return "/fsi/api/catalogqueryservice/querySelfpayByPage";
                case "1901": //统一字典查询
                    return "/fsi/api/catalogqueryservice/queryDataDic";
                case "2001": //人员优待信息查询
                    return "/fsi/api/fsiPsnPriorityInfoService/queryPsnPriorityInfo";
                case "2101A": //药店购药登记A
                    return "/fsi/api/fsiDrugStoreService/drugstoreSettleAccountsPreA";
                case "2102A": //定点零售药店购药提交A
                    return "/fsi/api/fsiDrugStoreService/drugstoreSettleAccountsA";
                case "2103": //定点零售药店购药撤销
                    return "/fsi/api/fsiDrugStoreService/drugstoreSettleRevoke";
                case "2601": //交易冲正
                    return "/fsi/api/reverseService/revsMethod";
                case "3102": //合理用药目录详细信息查询
                    return "/fsi/api/riskConService/courseAnalyze";
                case "3201": //医药机构对账统计信息查询接口
                    return "/fsi/api/ybSettlementStmtService/stmtTotal";
                case "3202": //医药机构对账交易信息查询接口
                    return "/fsi/api/ybSettlementStmtService/stmtDetail";
                case "3301": //医药机构维护本地目录对应医保目录信息下载
                    return "/fsi/api/catalogCompService/catalogCompUp";
                case "3302": //医药机构已审核通过取消事中事后审核状态
                    return "/fsi/api/catalogCompService/deleteCatalogCompAudited";
                case "1505": //药品信息同步
                    return "/srs/cts-int/api/transBegin/medicine";
                case "1812": //中药采集验证通知
                    return "/srs/cts-int/api/transBegin/medicine";
                case "5201": //医疗结算
                    return "/fsi/api/fsiIntegratedQueryService/queryMdtrtInfo";
                case "5203": //门诊结算
                    return "/fsi/api/fsiIntegratedQueryService/querySetlInfo";
                case "5204": //费用明细列表
                    return "/fsi/api/fsiIntegratedQueryService/queryFeeList";
                case "5205": //特药记录信息
                    return "/fsi/api/fsiIntegratedQueryService/querypsnmedcrcd";
                case "5206": //医药机构医师数量查询
                    return "/fsi/api/fsiIntegratedQueryService/queryFixmedinsPracPsnSum";
                case "5301": //人员门诊挂号信息查询
                    return "/fsi/api/fsiIntegratedQueryService/queryPsnOpspReg";
                case "9001": //人脸识别签到
                    return "/fsi/api/signInSignOutService/signIn";
                case "9002": //人脸识别签退
                    return "/fsi/api/signInSignOutService/signOut";

                // Upload and download share the fileupload service; only 9102 gets the file
                // handling in PostData.
                case "9101": //文件上传
                    return "/fsi/api/fileupload/upload";
                case "9102": //文件下载（指定查询条件下载文件）
                    return "/fsi/api/fileupload/download";



                default:
                    return "";
            }

        }
        //读电子凭条信息
        public static JObject ReadNationEcTrans(string InstCode)
        {
            byte[] OutData = new byte[3000];
            // AddJProperty returns the object it is called on, so the calls chain. The institution
            // code appears at the top level and again inside data, and the operator and office
            // fields are fixed values.
            JObject inData = new JObject()
                .AddJProperty("orgId", InstCode)
                .AddJProperty("transType", "ec.query")
                .AddJProperty("data", new JObject()
                    .AddJProperty("operatorId", "001")
                    .AddJProperty("operatorName", "001")
                    .AddJProperty("officeId", "01")
                    .AddJProperty("officeName", "内科")
                    .AddJProperty("orgId", InstCode)
                    .AddJProperty("businessType", "02121")
                    .AddJProperty("deviceType", ""));
            // Both strings get an explicit "\0" because the library reads C strings.
            ZJYBAPI.NationEcTrans(Encoding.Default.GetBytes(NationEcTranUrl + "\0"), Encoding.Default.GetBytes(inData.ToString() + "\0"), OutData);
            // The whole 3000-byte buffer is decoded, and TrimEnd removes trailing white space
            // before JObject.Parse, which throws if the text is not valid JSON.
            string outInfo = Encoding.Default.GetString(OutData).TrimEnd();
            BzLog.Info(outInfo);
            return JObject.Parse(outInfo);
        }

        //读社保卡
        public static JObject ReadCard(string reader_type)
        {
            byte[] OutData = new byte[3000];
            // The card reader writes its JSON reply into OutData. The int result is not read, so
            // any failure only shows up through the text parsed below.
            ZJYBAPI.ZJ_ReadCardInfo_NoPin(Encoding.Default.GetBytes(reader_type + "\0"), OutData);
            string outInfo = Encoding.Default.GetString(OutData).TrimEnd();

            BzLog.Info(outInfo);
            return JObject.Parse(outInfo);
        }



    }

}
