/*
 * Tests ZJYBSend and ZJYBAPI's static members against the server fixture. The constructor keeps
 * the existing SystemConfig.json, points YBUrl at the fixture's host and port, and reruns
 * ZJYBAPI's type initializer so its static addresses take the new value; Dispose puts the file
 * back or deletes it. Forms that calls open are invoked on the thread of a hidden form. Send
 * parses ZJYBSend's JSON answer, which the tests read for the path the request reached and the
 * input it carried.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalraNix;

/// <summary>
/// Zhejiang medical insurance: ZJYBSend through boundAsync against the stand-in gateway (YBUrl in
/// Config/SystemConfig.json points at it), the card reader and the e-voucher through the native stand-ins.
/// </summary>
[Collection("server")]
public class InsuranceTests : IDisposable
{
    private static readonly string ConfigFile = Path.Combine(Application.StartupPath, "Config", "SystemConfig.json");
    /// <summary>
    /// Null when no config existed, in which case Dispose deletes the file.
    /// </summary>
    private readonly string savedConfig;
    private readonly string ybUrl;
    private readonly Form form = new Form();
    private readonly AsyncBoundObject boundAsync = new AsyncBoundObject();

    public InsuranceTests(ServerFixture server)
    {
        savedConfig = File.Exists(ConfigFile) ? File.ReadAllText(ConfigFile) : null;
        ybUrl = new Uri(server.BaseUrl).Authority;
        SetYBUrl(ybUrl);
        // Reading Handle creates the window, so Invoke works although the form is never shown.
        _ = form.Handle;
        boundAsync.openform += act => form.Invoke(new MethodInvoker(() => act()));   // as frmMain.OpenForm
    }

    public void Dispose()
    {
        if (savedConfig == null) File.Delete(ConfigFile); else File.WriteAllText(ConfigFile, savedConfig);
        form.Dispose();
    }

    /// <summary>Writes YBUrl and runs ZJYBAPI's static constructor again, as a program start does.</summary>
    private void SetYBUrl(string url)
    {
        JObject config = savedConfig == null ? new JObject() : JObject.Parse(savedConfig);
        config["YBUrl"] = url;
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
        File.WriteAllText(ConfigFile, config.ToString());
        // Reruns the static constructor so ZJYBAPI's statics read the rewritten config; otherwise
        // ApiUrl would keep the value from its first load.
        typeof(ZJYBAPI).TypeInitializer.Invoke(null, null);
    }

    private JObject Send(string applyCode, string body = "{}")
    {
        return JObject.Parse(boundAsync.ZJYBSend("inst-key", "inst-secret", applyCode, body));
    }

    [Fact]
    public void Send1101AnswersTheGatewaysReplyAndLogsUrlAndBody()
    {
        string body = "{\"infno\":\"1101\",\"input\":{\"data\":{\"mdtrt_cert_type\":\"02\",\"psn_name\":\"张三\"}}}";
        JObject answer = Send("1101", body);
        Assert.Equal(0, (int)answer["infcode"]);
        Assert.Equal("/fsi/api/fsiPsnInfoService/queryPsnInfo", (string)answer["path"]);
        // The body posted reaches the gateway unchanged, compared as JSON trees.
        Assert.True(JToken.DeepEquals(JToken.Parse(body), answer["input"]));
        // The log is named by today's date in the Log folder and must hold both the full URL and
        // the body.
        string log = File.ReadAllText(Path.Combine(Application.StartupPath, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".log"));
        Assert.Contains("http://" + ybUrl + "/fsi/api/fsiPsnInfoService/queryPsnInfo", log);
        Assert.Contains(body, log);
    }

    [Fact]
    public void Send9102SavesTheAnsweredZipUnderTempMonth()
    {
        string path = boundAsync.ZJYBSend("inst-key", "inst-secret", "9102",
            "{\"infno\":\"9102\",\"input\":{\"fsDownloadIn\":{\"file_qury_no\":\"F-1\",\"filename\":\"catalog.txt\"}}}");
        try
        {
            // Saved under Temp and the year-month folder of the current directory, not the startup
            // folder.
            Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "Temp", DateTime.Now.ToString("yyyy-MM")), Path.GetDirectoryName(path));
            // The zip entry is named after the requested filename.
            using (var zip = new ZipFile(path))
            using (var reader = new StreamReader(zip.GetInputStream(zip.GetEntry("catalog.txt"))))
                Assert.Equal("/fsi/api/fileupload/download", (string)JObject.Parse(reader.ReadToEnd())["path"]);
        }
        finally { File.Delete(path); }
    }

    [Fact]
    public void ReadCardGivesTheCardLaidOnTheReader()
    {
        // ReadCard answers what card.json in the startup folder holds.
        string card = Path.Combine(Application.StartupPath, "card.json");
        string json = "{\"psn_name\":\"李四\",\"psn_cert_type\":\"01\",\"certno\":\"330106199001011234\"}";
        File.WriteAllText(card, json);
        try { Assert.True(JToken.DeepEquals(JObject.Parse(json), ZJYBAPI.ReadCard("1"))); }
        finally { File.Delete(card); }
    }

    [Fact]
    public void ReadNationEcTransQueriesForTheInstitution()
    {
        JObject answer = ZJYBAPI.ReadNationEcTrans("H33010600001");
        Assert.Equal(0, (int)answer["code"]);
        Assert.Equal("ec.query", (string)answer["data"]["transType"]);
        // The institution code passed in comes back as orgId.
        Assert.Equal("H33010600001", (string)answer["data"]["data"]["orgId"]);
        Assert.Equal("内科", (string)answer["data"]["data"]["officeName"]);
    }

    [Theory]
    [InlineData("1505", "/srs/cts-int/api/transBegin/medicine")]
    [InlineData("1812", "/srs/cts-int/api/transBegin/medicine")]
    [InlineData("1234", null)]   // unknown: posted to the bare ApiUrl, the gateway's error reaches the page
    public void ApplyCodeChoosesThePath(string applyCode, string path)
    {
        JObject answer = Send(applyCode);
        Assert.Equal(path, (string)answer["path"]);
        // A known code answers infcode 0; an unknown one answers no path and infcode -1.
        Assert.Equal(path == null ? -1 : 0, (int)answer["infcode"]);
    }

    [Theory]
    [InlineData("YBTest.dll", "http://10.249.83.203:80", true)]
    [InlineData("YBTransfer.dll", "http://192.168.115.115:7002", false)]
    public void YBUrlOverridesTheMarkerFilesAddress(string marker, string markerUrl, bool isTest)
    {
        string file = Path.Combine(Application.StartupPath, marker);
        File.WriteAllText(file, "");
        try
        {
            // With YBUrl empty, ApiUrl comes from the marker file's address.
            SetYBUrl("");
            Assert.Equal(markerUrl, ZJYBAPI.ApiUrl);
            SetYBUrl(ybUrl);
            // A set YBUrl wins over the marker, while IsTest still follows which marker exists.
            Assert.Equal("http://" + ybUrl, ZJYBAPI.ApiUrl);
            Assert.Equal(isTest, ZJYBAPI.IsTest);
        }
        finally
        {
            File.Delete(file);
            // Restores the fixture address for the tests that follow.
            SetYBUrl(ybUrl);
        }
    }
}
