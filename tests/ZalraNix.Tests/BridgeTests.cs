using System;
using System.Collections;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using DalriZa;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalraNix;

/// <summary>The page's calls on boundAsync: the AsyncBoundObject that frmMain.Initbrowser registers.</summary>
[Collection("server")]
public class BridgeTests
{
    private static frmMain main;
    private static AsyncBoundObject bound;

    public BridgeTests(ServerFixture server)
    {
        if (main != null) return;
        main = new frmMain();
        _ = main.Handle;
        main.Initbrowser();
        var repository = main.browser.JavascriptObjectRepository;
        var objects = (IDictionary)repository.GetType().GetField("Objects", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(repository);
        bound = (AsyncBoundObject)objects["boundAsync"];
    }

    /// <summary>From inside the next dialog's modal loop, hands the dialog to act.</summary>
    private static void OnDialog(Action<Form> act)
    {
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (form == null) return;
            timer.Stop();
            timer.Dispose();
            act(form);
        };
        timer.Start();
    }

    private static Control Find(Control parent, Func<Control, bool> match) =>
        parent.Controls.Cast<Control>().Select(c => match(c) ? c : Find(c, match)).FirstOrDefault(c => c != null);

    [Fact]
    public void JsonAndTextConfigAreCreatedOnFirstReadWrittenListedAndDeleted()
    {
        string json = Path.Combine(Application.StartupPath, "Config", "BridgeTest.json");
        string txt = Path.Combine(Application.StartupPath, "ConfigTxt", "BridgeTest.txt");
        bound.DeleteJsonConfig("BridgeTest");
        bound.DeleteConfig("BridgeTest");

        Assert.Equal("{}", bound.GetJsonConfig("BridgeTest"));
        Assert.True(File.Exists(json));
        bound.WriteJsonConfig("BridgeTest", "{\"Printer\":\"PDF\",\"Copies\":2}");
        Assert.Equal(2, JObject.Parse(bound.GetJsonConfig("BridgeTest")).Value<int>("Copies"));

        Assert.Equal("{}\r\n", bound.GetConfig("BridgeTest"));
        Assert.True(File.Exists(txt));
        bound.WriteConfig("BridgeTest", "a longer first value");
        bound.WriteConfig("BridgeTest", "short");
        Assert.Equal("short\r\n", bound.GetConfig("BridgeTest"));
        Assert.Contains("BridgeTest.txt", JArray.Parse(bound.GetConfigKeyList()).Values<string>());

        bound.DeleteJsonConfig("BridgeTest");
        bound.DeleteConfig("BridgeTest");
        Assert.False(File.Exists(json) || File.Exists(txt));
    }

    [Fact]
    public void LoginInSignsLaterCallsAndAWrongKeyShowsTheServersMessage()
    {
        try
        {
            bound.LoginIn("pharmacist", "k-pharm-2");
            Assert.Equal(1, BzAjax.RequestApi<int>("/Retail/User/LoginOut", ""));

            bound.LoginIn("pharmacist", "wrong-key");
            string shown = null;
            OnDialog(box =>
            {
                shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
            });
            Assert.Equal(0, BzAjax.RequestApi<int>("/Retail/User/LoginOut", ""));
            Assert.Equal("签名错误，请重新登录", shown);
        }
        finally
        {
            BzAjax.apploginid = "";
        }
    }

    [Fact]
    public void DatabaseCallsAnswerJsonAndBadSqlReachesThePage()
    {
        bound.ExecuteSql("DROP TABLE IF EXISTS BridgeGoods");
        bound.ExecuteSql("CREATE TABLE BridgeGoods (Id INTEGER, Name TEXT)");
        Assert.Equal(2, bound.ExecuteSql("INSERT INTO BridgeGoods VALUES (1, '阿莫西林'), (2, '布洛芬')"));
        Assert.True(File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "DB", "PickDb.db")));

        Assert.Equal("[{\"Id\":1,\"Name\":\"阿莫西林\"},{\"Id\":2,\"Name\":\"布洛芬\"}]", bound.GetDataTable("SELECT * FROM BridgeGoods ORDER BY Id"));
        Assert.Equal("{\"ds\":[{\"Name\":\"布洛芬\"}]}", bound.GetDataSet("SELECT Name FROM BridgeGoods WHERE Id = 2"));
        Assert.Equal("2", bound.GetSingle("SELECT COUNT(*) FROM BridgeGoods"));
        Assert.Equal("", bound.GetSingle("SELECT Name FROM BridgeGoods WHERE Id = 3"));

        var error = Assert.Throws<SQLiteException>(() => bound.ExecuteSql("UPDATE NoSuchTable SET x = 1"));
        Assert.Contains("no such table: NoSuchTable", error.Message);
        bound.ExecuteSql("DROP TABLE BridgeGoods");
    }

    [Fact]
    public void GetParameterPassesJObjectValuesAsTextAndHashtableValuesAsTheyAre()
    {
        var fromJson = BzSQLite.GetParameter(JObject.Parse("{\"id\":5,\"note\":null}"));
        Assert.Equal(new[] { "@id", "@note" }, fromJson.Select(p => p.ParameterName));
        Assert.Equal("text", BzSQLite.GetSingle("SELECT typeof(@id)", fromJson));
        Assert.Equal("", fromJson[1].Value);

        var fromTable = BzSQLite.GetParameter(new Hashtable { ["id"] = 5 });
        Assert.Equal("integer", BzSQLite.GetSingle("SELECT typeof(@id)", fromTable));
    }

    [Fact]
    public void GetFileAnswersTheFileAsBase64()
    {
        string file = Path.GetTempFileName();
        File.WriteAllBytes(file, new byte[] { 0, 1, 2, 250, 255 });
        Assert.Equal("AAEC+v8=", bound.GetFile(file));
        File.Delete(file);
    }

    [Fact]
    public void StartCmdRunsTheCommandInTheProgramFolderAndReturnsOutputAndErrors()
    {
        string output = bound.StartCmd("echo 你好 && ls no-such-file");
        Assert.StartsWith("你好\n", output);
        Assert.Contains("no-such-file", output);
        Assert.Equal(Application.StartupPath, bound.StartCmd("pwd").Trim());
    }

    [Fact]
    public void MachineFactsComeFromThisMachine()
    {
        string id = bound.GetComputerId();
        Assert.Matches("^[0-9A-F]{16}$", id);
        Assert.Equal(id, bound.GetComputerId());

        var ip = IPAddress.Parse(bound.GetComputerIp());
        Assert.Equal(AddressFamily.InterNetwork, ip.AddressFamily);
        Assert.False(IPAddress.IsLoopback(ip));
        Assert.Contains(ip, NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address));

        Assert.Equal(Environment.MachineName, bound.GetComputerName());
        Assert.Equal(1000000, bound.GetVersion());
        var info = JObject.Parse(bound.GetComputerInfo());
        Assert.Equal(new[] { Environment.MachineName, ip.ToString(), id, "1.0.0.0" },
            new[] { "ComputerName", "ComputerIp", "ComputerId", "Version" }.Select(k => info.Value<string>(k)));
    }

    [Fact]
    public void ExcelExportAsksWhereToSaveAndImportReadsTheSheetBack()
    {
        string path = Path.Combine(Path.GetTempPath(), "bridge-" + Guid.NewGuid().ToString("N") + ".xlsx");
        string offered = null;
        OnDialog(dialog =>
        {
            var name = Find(dialog, c => c is ComboBox && c.Text == "药品.xlsx");
            offered = name?.Text;
            name.Text = path;
            ((Button)Find(dialog, c => c is Button && c.Text == "Save")).PerformClick();
        });
        bound.ExcelExportToFile("[{\"Id\":1,\"Name\":\"阿莫西林\",\"Price\":12.5},{\"Id\":2,\"Name\":\"布洛芬\"}]",
            "[{\"field\":\"Name\",\"title\":\"名称\"},{\"field\":\"Price\",\"title\":\"单价\"}]", "药品.xlsx");
        Assert.Equal("药品.xlsx", offered);

        string table = bound.ExcelImport("药品.xlsx", Convert.ToBase64String(File.ReadAllBytes(path)), 0, 0);
        Assert.Equal("[{\"名称\":\"阿莫西林\",\"单价\":\"12.5\"},{\"名称\":\"布洛芬\",\"单价\":\"\"}]", table);
        File.Delete(path);
    }

    [Fact]
    public void GetPrintNameListsTheInstalledPrinters()
    {
        Assert.Contains("PDF", JArray.Parse(bound.GetPrintName()).Values<string>());
    }

    [Fact]
    public void ReLoadPageLoadsTheHomePageAgain()
    {
        main.browser.Load("about:blank");
        bound.ReLoadPage();
        Assert.Equal(FrameConfig.HomeUrl, main.browser.Address);
    }
}
