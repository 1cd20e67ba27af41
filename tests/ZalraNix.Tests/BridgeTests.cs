/*
 * Drives frmMain's page bridge from the tests by building the same "boundAsync.Method(args)" call
 * text the page sends and passing it through main.browser.Call. The tests cover config files,
 * login signing, SQLite queries, file reads, shell commands, HTTP keys, machine facts, Excel
 * export and import, printers and page reload. One static frmMain is shared by all the tests and
 * is built on first construction. A call that opens a modal dialog blocks until that dialog
 * closes, so OnDialog must be armed before that call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalriZa;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalraNix;

/// <summary>The page's calls on boundAsync: the AsyncBoundObject that frmMain.Initbrowser registers, called through the browser's call line.</summary>
[Collection("server")]
public class BridgeTests
{
    private static frmMain main;

    public BridgeTests(ServerFixture server)
    {
        // xUnit builds a new instance of the class for every test, so the static field keeps the
        // form and Initbrowser to a single setup for the whole class.
        if (main != null) return;
        main = new frmMain();
        // Reading Handle creates the form's window handle without showing the form, before
        // Initbrowser runs.
        _ = main.Handle;
        main.Initbrowser();
    }

    /// <summary>Calls boundAsync.method(args…) as the page does, through the browser's call line.</summary>
    private static string Page(string method, params object[] args)
    {
        string json = JsonConvert.SerializeObject(args);
        // Serializing the array gives a bracketed list, and Substring strips the brackets:
        // ("BridgeTest", 2) becomes ["BridgeTest",2], then boundAsync.X("BridgeTest",2); with no
        // args "[]" becomes "", giving X().
        return main.browser.Call("boundAsync." + method + "(" + json.Substring(1, json.Length - 2) + ")");
    }

    /// <summary>From inside the next dialog's modal loop, hands the dialog to act.</summary>
    private static void OnDialog(Action<Form> act)
    {
        // This WinForms timer ticks through the message loop, including the nested loop of a modal
        // dialog, so it still fires while the bridge call is blocked inside that dialog.
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            // Takes the last open modal form as the newest dialog; if none is open yet, the timer
            // retries 200 ms later.
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
            if (form == null) return;
            // The timer is stopped before act runs, so act is called only once, even if it takes
            // longer than one interval.
            timer.Stop();
            timer.Dispose();
            act(form);
        };
        timer.Start();
    }

    /// <summary>
    /// Searches depth-first in child order and stops at the first match, because FirstOrDefault
    /// pulls the lazy Select one item at a time; it gives null when nothing matches.
    /// </summary>
    private static Control Find(Control parent, Func<Control, bool> match) =>
        parent.Controls.Cast<Control>().Select(c => match(c) ? c : Find(c, match)).FirstOrDefault(c => c != null);

    [Fact]
    public void JsonAndTextConfigAreCreatedOnFirstReadWrittenListedAndDeleted()
    {
        string json = Path.Combine(Application.StartupPath, "Config", "BridgeTest.json");
        string txt = Path.Combine(Application.StartupPath, "ConfigTxt", "BridgeTest.txt");
        // The files are removed first so a leftover from an earlier run cannot change the "{}"
        // checks below.
        Page("DeleteJsonConfig", "BridgeTest");
        Page("DeleteConfig", "BridgeTest");

        Assert.Equal("{}", Page("GetJsonConfig", "BridgeTest"));
        Assert.True(File.Exists(json));
        Page("WriteJsonConfig", "BridgeTest", "{\"Printer\":\"PDF\",\"Copies\":2}");
        Assert.Equal(2, JObject.Parse(Page("GetJsonConfig", "BridgeTest")).Value<int>("Copies"));

        Assert.Equal("{}\r\n", Page("GetConfig", "BridgeTest"));
        Assert.True(File.Exists(txt));
        // A longer value followed by a shorter one shows the file is replaced; an in-place
        // overwrite would leave the longer value's tail after "short".
        Page("WriteConfig", "BridgeTest", "a longer first value");
        Page("WriteConfig", "BridgeTest", "short");
        Assert.Equal("short\r\n", Page("GetConfig", "BridgeTest"));
        // The list names files with their extension.
        Assert.Contains("BridgeTest.txt", JArray.Parse(Page("GetConfigKeyList")).Values<string>());

        Page("DeleteJsonConfig", "BridgeTest");
        Page("DeleteConfig", "BridgeTest");
        Assert.False(File.Exists(json) || File.Exists(txt));
    }

    [Fact]
    public void LoginInSignsLaterCallsAndAWrongKeyShowsTheServersMessage()
    {
        try
        {
            // LoginOut answering 1 shows that requests made after a good login are signed with
            // that key.
            Page("LoginIn", "pharmacist", "k-pharm-2");
            Assert.Equal(1, BzAjax.RequestApi<int>("/Retail/User/LoginOut", ""));

            // The wrong login opens no dialog itself, since OnDialog is armed only after it
            // returns; the dialog opens during the refused LoginOut request below.
            Page("LoginIn", "pharmacist", "wrong-key");
            string shown = null;
            OnDialog(box =>
            {
                // The message box form keeps its text in the private field msgbox_text, read here
                // by reflection.
                shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
            });
            Assert.Equal(0, BzAjax.RequestApi<int>("/Retail/User/LoginOut", ""));
            Assert.Equal("签名错误，请重新登录", shown);
        }
        finally
        {
            // Clears the stored login so later tests do not send this user's login.
            BzAjax.apploginid = "";
        }
    }

    [Fact]
    public void DatabaseCallsAnswerJsonAndBadSqlReachesThePage()
    {
        Page("ExecuteSql", "DROP TABLE IF EXISTS BridgeGoods");
        Page("ExecuteSql", "CREATE TABLE BridgeGoods (Id INTEGER, Name TEXT)");
        // ExecuteSql answers the number of affected rows as text.
        Assert.Equal("2", Page("ExecuteSql", "INSERT INTO BridgeGoods VALUES (1, '阿莫西林'), (2, '布洛芬')"));
        Assert.True(File.Exists(Path.Combine(Directory.GetCurrentDirectory(), "DB", "PickDb.db")));

        // Rows become JSON objects keyed by column name; the INTEGER column stays a JSON number.
        Assert.Equal("[{\"Id\":1,\"Name\":\"阿莫西林\"},{\"Id\":2,\"Name\":\"布洛芬\"}]", Page("GetDataTable", "SELECT * FROM BridgeGoods ORDER BY Id"));
        Assert.Equal("{\"ds\":[{\"Name\":\"布洛芬\"}]}", Page("GetDataSet", "SELECT Name FROM BridgeGoods WHERE Id = 2"));
        Assert.Equal("2", Page("GetSingle", "SELECT COUNT(*) FROM BridgeGoods"));
        // A query that returns no row gives an empty string from GetSingle.
        Assert.Equal("", Page("GetSingle", "SELECT Name FROM BridgeGoods WHERE Id = 3"));

        // The SQL error is not caught by the bridge; the SQLiteException reaches the caller of
        // browser.Call.
        var error = Assert.Throws<SQLiteException>(() => Page("ExecuteSql", "UPDATE NoSuchTable SET x = 1"));
        Assert.Contains("no such table: NoSuchTable", error.Message);
        Page("ExecuteSql", "DROP TABLE BridgeGoods");
    }

    [Fact]
    public void GetParameterPassesJObjectValuesAsTextAndHashtableValuesAsTheyAre()
    {
        // A JObject gives one parameter per key with "@" added; the number 5 is bound as text, and
        // the null note becomes "".
        var fromJson = BzSQLite.GetParameter(JObject.Parse("{\"id\":5,\"note\":null}"));
        Assert.Equal(new[] { "@id", "@note" }, fromJson.Select(p => p.ParameterName));
        Assert.Equal("text", BzSQLite.GetSingle("SELECT typeof(@id)", fromJson));
        Assert.Equal("", fromJson[1].Value);

        // A Hashtable value keeps its type, so the int 5 binds as an integer.
        var fromTable = BzSQLite.GetParameter(new Hashtable { ["id"] = 5 });
        Assert.Equal("integer", BzSQLite.GetSingle("SELECT typeof(@id)", fromTable));
    }

    [Fact]
    public void GetFileAnswersAFileOfTheProgramFolderAsBase64AndNoOther()
    {
        string file = Path.Combine(Application.StartupPath, "Temp", "bridge-test.bin");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllBytes(file, new byte[] { 0, 1, 2, 250, 255 });
        // The bytes 00 01 02 encode to "AAEC" and FA FF to "+v8=", padded with "="; the second
        // call shows a relative path with a backslash resolves under the program folder.
        Assert.Equal("AAEC+v8=", Page("GetFile", file));
        Assert.Equal("AAEC+v8=", Page("GetFile", "Temp\\bridge-test.bin"));
        File.Delete(file);

        string outside = Path.GetTempFileName();
        // A file outside the program folder is refused with UnauthorizedAccessException.
        Assert.Throws<UnauthorizedAccessException>(() => Page("GetFile", outside));
        File.Delete(outside);
    }

    [Fact]
    public void StartCmdRunsTheCommandInTheProgramFolderAndReturnsOutputAndErrors()
    {
        // The output keeps its bare "\n" line ending.
        Assert.Equal("阿莫西林 & 布洛芬\n", Page("StartCmd", "echo 阿莫西林 & 布洛芬"));   // the words are the program's arguments
        // The error stream is included in the returned text.
        Assert.Contains("no-such-file", Page("StartCmd", "ls no-such-file"));
        Assert.Equal(Application.StartupPath, Page("StartCmd", "pwd").Trim());
    }

    [Fact]
    public void HttpSendWithAKeySendsTheKey()
    {
        string url = "http://127.0.0.1:" + ServerFixture.FreePort() + "/";
        var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        var keys = new List<string>();
        // The listener serves exactly two requests and records each Authorization header, so
        // serve.Wait returns after both sends; the key arrives as passed, with no scheme in front.
        var serve = Task.Run(() => { for (int i = 0; i < 2; i++) { var ctx = listener.GetContext(); keys.Add(ctx.Request.Headers["Authorization"]); ctx.Response.Close(); } });
        HttpSend.GetByUrl(url, "k-get");
        HttpSend.PostByUrl(url, "{}", "k-post");
        serve.Wait();
        listener.Close();
        Assert.Equal(new[] { "k-get", "k-post" }, keys);
    }

    [Fact]
    public void MachineFactsComeFromThisMachine()
    {
        string id = Page("GetComputerId");
        // The ID is 16 upper-case hex digits, and it is the same on every call.
        Assert.Matches("^[0-9A-F]{16}$", id);
        Assert.Equal(id, Page("GetComputerId"));

        var ip = IPAddress.Parse(Page("GetComputerIp"));
        Assert.Equal(AddressFamily.InterNetwork, ip.AddressFamily);
        Assert.False(IPAddress.IsLoopback(ip));
        Assert.Contains(ip, NetworkInterface.GetAllNetworkInterfaces().SelectMany(n => n.GetIPProperties().UnicastAddresses).Select(a => a.Address));

        Assert.Equal(Environment.MachineName, Page("GetComputerName"));
        // The plain version answer and the Version field of GetComputerInfo come in the two
        // different forms shown.
        Assert.Equal("1000000", Page("GetVersion"));
        var info = JObject.Parse(Page("GetComputerInfo"));
        Assert.Equal(new[] { Environment.MachineName, ip.ToString(), id, "1.0.0.0" },
            new[] { "ComputerName", "ComputerIp", "ComputerId", "Version" }.Select(k => info.Value<string>(k)));
    }

    [Fact]
    public void ExcelExportAsksWhereToSaveAndImportReadsTheSheetBack()
    {
        // The temp file name is unique, so a leftover file cannot answer for this run.
        string path = Path.Combine(Path.GetTempPath(), "bridge-" + Guid.NewGuid().ToString("N") + ".xlsx");
        string offered = null;
        OnDialog(dialog =>
        {
            var name = Find(dialog, c => c is ComboBox && c.Text == "药品.xlsx");
            offered = name?.Text;
            // If the name box holding the suggested name is missing, the dialog is closed so the
            // export call returns, and offered stays null, which fails the check below.
            if (name == null) { dialog.Close(); return; }
            name.Text = path;
            ((Button)Find(dialog, c => c is Button && c.Text == "Save")).PerformClick();
        });
        // Only the listed columns are exported, under their titles; Id is left out, and the second
        // row has no Price.
        Page("ExcelExportToFile", "[{\"Id\":1,\"Name\":\"阿莫西林\",\"Price\":12.5},{\"Id\":2,\"Name\":\"布洛芬\"}]",
            "[{\"field\":\"Name\",\"title\":\"名称\"},{\"field\":\"Price\",\"title\":\"单价\"}]", "药品.xlsx");
        Assert.Equal("药品.xlsx", offered);

        string table = Page("ExcelImport", "药品.xlsx", Convert.ToBase64String(File.ReadAllBytes(path)), 0, 0);
        // The sheet reads back keyed by column title, with every value as text and the missing
        // Price as "".
        Assert.Equal("[{\"名称\":\"阿莫西林\",\"单价\":\"12.5\"},{\"名称\":\"布洛芬\",\"单价\":\"\"}]", table);
        File.Delete(path);
    }

    [Fact]
    public void GetPrintNameListsTheInstalledPrinters()
    {
        // Expects a printer named PDF to be installed on the test machine.
        Assert.Contains("PDF", JArray.Parse(Page("GetPrintName")).Values<string>());
    }

    [Fact]
    public void ReLoadPageLoadsTheHomePageAgain()
    {
        // Loading a blank page first means the address check below can only pass if ReLoadPage
        // loaded the home page.
        main.browser.Load("about:blank");
        Page("ReLoadPage");
        Assert.Equal(FrameConfig.HomeUrl, main.browser.Address);
    }
}
