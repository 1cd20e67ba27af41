// Stand-in server: the Zhejiang medical-insurance gateway (not the real one) for ZJYBAPI.PostData.
// Every path of the ApplyCode table answers {"infcode":0,"err_msg":"","path":path,"input":the request};
// the download path answers a zip holding one entry named after the requested "filename", which
// contains that answer. Without both x-ca-key and x-ca-signature, on the bare root, or for a download
// without a file name: {"infcode":-1,"err_msg":...}.
using System.IO;
using System.Net;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static partial class Server
    {
        static partial void RegisterInsurance()
        {
            Route("/srs/cts-int/api/transBegin/medicine", Insurance);
            foreach (string code in "1301 1302 1303 1305 1306 1307 1309 1314 1315".Split(' '))
                Route("/fsi/api/catalogdownservice/downCatalog" + code, Insurance);
            foreach (string path in ("catalogCompService/catalogCompUp catalogCompService/deleteCatalogCompAudited " +
                "catalogqueryservice/queryDataDic catalogqueryservice/queryHilist catalogqueryservice/queryLmtprcByPage " +
                "catalogqueryservice/queryMedListMapByPage catalogqueryservice/queryMedinsHilistMapByPage " +
                "catalogqueryservice/queryNatyPreparedByPage catalogqueryservice/querySelfpayByPage fileupload/download fileupload/upload " +
                "fsiDrugStoreService/drugstoreSettleAccountsA fsiDrugStoreService/drugstoreSettleAccountsPreA fsiDrugStoreService/drugstoreSettleRevoke " +
                "fsiFixMedInsService/queryFixMedIns fsiIntegratedQueryService/queryFeeList fsiIntegratedQueryService/queryFixmedinsPracPsnSum " +
                "fsiIntegratedQueryService/queryMdtrtInfo fsiIntegratedQueryService/queryPsnOpspReg fsiIntegratedQueryService/querySetlInfo " +
                "fsiIntegratedQueryService/querypsnmedcrcd fsiPsnInfoService/queryPsnInfo fsiPsnPriorityInfoService/queryPsnPriorityInfo " +
                "reverseService/revsMethod riskConService/courseAnalyze signInSignOutService/signIn signInSignOutService/signOut " +
                "ybSettlementStmtService/stmtDetail ybSettlementStmtService/stmtTotal").Split(' '))
                Route("/fsi/api/" + path, Insurance);
            Route("/", (ctx, body) => InsuranceError(ctx, "交易路径为空"));
        }

        private static void Insurance(HttpListenerContext ctx, string body)
        {
            if (string.IsNullOrEmpty(ctx.Request.Headers["x-ca-key"]) || string.IsNullOrEmpty(ctx.Request.Headers["x-ca-signature"]))
            {
                InsuranceError(ctx, "缺少签名头 x-ca-key / x-ca-signature");
                return;
            }
            JToken input;
            try { input = JToken.Parse(body); }
            catch (JsonException) { input = body; }
            string path = ctx.Request.Url.AbsolutePath;
            var answer = new JObject { ["infcode"] = 0, ["err_msg"] = "", ["path"] = path, ["input"] = input };
            if (path != "/fsi/api/fileupload/download")
            {
                Json(ctx, answer);
                return;
            }
            string fileName = (string)input.SelectToken("$..filename");
            if (string.IsNullOrEmpty(fileName))
            {
                InsuranceError(ctx, "缺少 filename");
                return;
            }
            byte[] data = new UTF8Encoding(false).GetBytes(answer.ToString(Formatting.None));
            using (var zip = new MemoryStream())
            {
                using (var archive = new ZipOutputStream(zip) { IsStreamOwner = false })
                {
                    archive.PutNextEntry(new ZipEntry(fileName));
                    archive.Write(data, 0, data.Length);
                }
                Bytes(ctx, zip.ToArray(), "application/zip");
            }
        }

        private static void InsuranceError(HttpListenerContext ctx, string message)
        {
            Json(ctx, new JObject { ["infcode"] = -1, ["err_msg"] = message });
        }
    }
}
