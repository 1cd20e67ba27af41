/*
 * Drives frmMain on the test thread. A test writes UpgradeConfig.xml, builds and shows frmMain,
 * then pumps messages with Until until the browser control has a parent. Windows the program opens
 * modally are handled by Answer timers, which fire inside those windows' modal loops, and keys are
 * injected by Press. The constructor snapshots the program-folder files the jobs rewrite and lays
 * out an app "ShellTest" in the server's data folder; Dispose restores the files. One test starts
 * ZalraNix.exe as its own mono process and reads its child's arguments from /proc.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DalriZa;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalraNix;

/// <summary>The main program's jobs, run through frmMain as Program opens it, with the browser stand-in.</summary>
[Collection("server")]
public class ShellTests : IDisposable
{
    private static readonly string Dir = Application.StartupPath;
    private readonly ServerFixture server;
    private readonly List<string> answered = new List<string>();
    private readonly List<IDisposable> timers = new List<IDisposable>();
    /// <summary>
    /// A null value marks a file that did not exist, and Dispose deletes it instead of rewriting
    /// it.
    /// </summary>
    private readonly Dictionary<string, byte[]> saved;   // the program folder's files the jobs change, put back afterwards
    private frmMain main;

    public ShellTests(ServerFixture server)
    {
        this.server = server;
        saved = new[] { "UpgradeConfig.xml", "WebConfig.json", "Config/SystemConfig.json", "Config/config.js", "page/static/config.js", "page/static/home.txt", "page/remove.log" }
            .Select(f => Path.Combine(Dir, f)).ToDictionary(f => f, f => File.Exists(f) ? File.ReadAllBytes(f) : null);
        // Work posted to the current SynchronizationContext then runs on this thread whenever
        // Until or a modal loop pumps messages.
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        // Both static flags are reset, because earlier tests in the same process may have changed
        // them.
        FrameConfig.IsOut = false;
        FrameConfig.ShowTool = false;
        // an application of its own on the server: program 1.0.0.0 (this one), web package 1 that removes /old.txt
        string app = Path.Combine(server.DataDir, "upgrade", "ShellTest");
        Directory.CreateDirectory(Path.Combine(app, "app", "1.0.0.0"));
        Directory.CreateDirectory(Path.Combine(app, "web", "1", "static"));
        File.WriteAllText(Path.Combine(app, "app.json"), "{\"AppFileName\":\"ZalraNix\",\"LimitType\":0}");
        File.WriteAllText(Path.Combine(app, "web", "1", "remove.log"), "/old.txt");
        File.WriteAllText(Path.Combine(app, "web", "1", "static", "home.txt"), "home");
        // AppWebId 0 makes web package 1 newer. The first test checks that the value becomes 1
        // after the upgrade.
        File.WriteAllText(Path.Combine(Dir, "WebConfig.json"), "{\"AppWebId\":0}");
        // ZoomSize 1.2 is the zoom the first test expects and the one the context-menu test steps
        // from.
        File.WriteAllText(Path.Combine(Dir, "Config", "SystemConfig.json"), "{\"FingerType\":0,\"ZoomSize\":1.2}");
    }

    public void Dispose()
    {
        // Answer timers that never found their window are disposed, so they cannot act in a later
        // test.
        timers.ForEach(t => t.Dispose());
        // Dispose answers no dialog, so main has to close without asking. IsOut is set true around
        // the Close and reset to false afterwards.
        FrameConfig.IsOut = true;
        main?.Close();
        main?.Dispose();
        FrameConfig.IsOut = false;
        // Clears a login left by ClosingAsks or by any other test.
        BzAjax.apploginid = "";
        foreach (var file in saved)
        {
            if (file.Value == null) File.Delete(file.Key);
            else File.WriteAllBytes(file.Key, file.Value);
        }
    }

    [Fact]
    public void StartUpgradesTheWebPageThenOpensHomeWithBoundAsyncAndTheZoom()
    {
        // Package 1's remove.log lists /old.txt, relative to the page folder, so the web upgrade
        // has to delete this file.
        File.WriteAllText(Path.Combine(Dir, "page", "old.txt"), "old");
        Start(server.BaseUrl + "/Upgrade/CheckVersion");
        Assert.False(File.Exists(Path.Combine(Dir, "page", "old.txt")));
        Assert.Equal("home", File.ReadAllText(Path.Combine(Dir, "page", "static", "home.txt")));
        Assert.Equal(1, (int)JObject.Parse(File.ReadAllText(Path.Combine(Dir, "WebConfig.json")))["AppWebId"]);
        // page/static/config.js must hold Config/config.js encrypted exactly as Encrypted does it.
        Assert.Equal(Encrypted(File.ReadAllText(Path.Combine(Dir, "Config", "config.js"))), File.ReadAllText(Path.Combine(Dir, "page", "static", "config.js")));
        Assert.Equal(FrameConfig.HomeUrl, main.browser.Address);
        Assert.Equal(1.2, main.browser.ZoomLevel);
        // browser.Call runs the script and returns its result, here the JSON text of the computer
        // info.
        Assert.Equal(Environment.MachineName, (string)JObject.Parse(main.browser.Call("boundAsync.GetComputerInfo()"))["ComputerName"]);
    }

    [Fact]
    public void ANewerProgramStartsHFUpgradeWithItsThreeArgumentsAndTheProgramExits()
    {
        string newer = Directory.CreateDirectory(Path.Combine(server.DataDir, "upgrade", "ShellTest", "app", "9.0.0.0")).FullName;
        WriteUpgradeConfig(server.BaseUrl + "/Upgrade/CheckVersion");
        string[] upgrade = null;
        using (var program = Process.Start(new ProcessStartInfo("mono", "ZalraNix.exe") { WorkingDirectory = Dir, UseShellExecute = false }))
        {
            bool exited = program.WaitForExit(30000);
            // The upgrader runs as another mono-sgen process. /proc/<id>/cmdline holds its
            // arguments NUL-separated with a trailing NUL. The process is picked out by its AppZip
            // URL, Skip(1) drops the runtime's own name, and the process is killed so no upgrade
            // actually runs.
            foreach (Process process in Process.GetProcessesByName("mono-sgen"))
            {
                string[] args = File.ReadAllText("/proc/" + process.Id + "/cmdline").TrimEnd('\0').Split('\0');
                if (!args.Contains(server.BaseUrl + "/Upgrade/AppZip?AppCode=ShellTest&Version=9.0.0.0")) continue;
                upgrade = args.Skip(1).ToArray();
                process.Kill();
            }
            if (!exited) program.Kill();
            Directory.Delete(newer);
            Assert.True(exited);
        }
        Assert.Equal(new[] { "HFUpgrade.exe", "ZalraNix", "ShellTest_9.0.0.0", server.BaseUrl + "/Upgrade/AppZip?AppCode=ShellTest&Version=9.0.0.0" }, upgrade);
    }

    [Fact]
    public void WithoutUpgradeUrlThereIsNoCheckAndTheBrowserOpens()
    {
        // With an empty upgrade URL no check runs, so WebConfig.json is not created again.
        File.Delete(Path.Combine(Dir, "WebConfig.json"));
        Start("");
        Assert.False(File.Exists(Path.Combine(Dir, "WebConfig.json")));
        Assert.Equal(FrameConfig.HomeUrl, main.browser.Address);
    }

    [Fact]
    public void F3ShowsTheToolPanelF4TheConfigDialogF6TakesTheServerSettings()
    {
        Start("");
        string facts = null, appCode = null;
        // Answer has to be queued before Press, because the panel opens modally during Press. The
        // panel's second column values are joined so the machine name can be found among them.
        Answer("监测面板", f => { facts = string.Join(" ", All(f).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text)); f.Close(); });
        // The scan codes are the PC codes of F1 to F6 (0x3B to 0x40). The same key is tried both
        // on the form and on the browser page.
        Press(main, Keys.F3, 0x3D);
        Assert.Contains(Environment.MachineName, facts);
        Answer("监测面板", f => f.Close());
        Press(main.browser.Page, Keys.F3, 0x3D);
        Answer("配置", f => { appCode = All(f).First(c => c.Name == "txtAppCode").Text; f.Close(); });
        Press(main, Keys.F4, 0x3E);
        Assert.Equal("ShellTest", appCode);
        // answered shows that each key opened its window exactly once and in this order.
        Assert.Equal(new[] { "监测面板", "监测面板", "配置" }, answered);

        // Moving away from home lets the final address check show that F6 navigated back to
        // HomeUrl.
        main.browser.Load("about:blank");
        Press(main.browser.Page, Keys.F6, 0x40);
        string configJs = File.ReadAllText(Path.Combine(Dir, "Config", "config.js"));
        var settings = JObject.Parse(File.ReadAllText(Path.Combine(Dir, "ElbeLor", "ElbeLor.json")));
        // config.js is "var config=" followed by JSON. devHost must be ElbeLor.json's ServerApi
        // with a trailing slash.
        Assert.Equal(settings["ServerApi"] + "/", (string)JObject.Parse(configJs.Substring("var config=".Length))["devHost"]);
        Assert.Equal(Encrypted(configJs), File.ReadAllText(Path.Combine(Dir, "page", "static", "config.js")));
        Assert.Equal(FrameConfig.HomeUrl, main.browser.Address);
    }

    [Fact]
    public void F6WhileTheUpgradeCheckRunsTakesTheServerSettingsAndTheBrowserOpensHome()
    {
        string configJs = Path.Combine(Dir, "Config", "config.js");
        File.WriteAllText(configJs, "var config={}");
        WriteUpgradeConfig("");
        main = new frmMain();
        main.Show();
        Press(main, Keys.F6, 0x40);   // the browser is made only after the check
        Assert.Contains("devHost", File.ReadAllText(configJs));
        // Until pumps messages until the browser has a parent, which lets the check finish after
        // F6.
        Until(() => main.browser?.Parent != null);
        Assert.Equal(FrameConfig.HomeUrl, main.browser.Address);
    }

    [Fact]
    public void F1OpensHomeInANewWindowAndF2TurnsOnTheToolsWithTheRightPassword()
    {
        Start("");
        Press(main.browser.Page, Keys.F1, 0x3B);
        // F1 must run a window.open script for HomeUrl#/home, with a second argument that starts
        // with a quote.
        Assert.StartsWith("window.open('" + FrameConfig.HomeUrl + "#/home','", main.browser.Scripts.Last());
        foreach (string password in new[] { "wrong", "password.abc123" })
        {
            // The wrong password comes first and the right one second. After each press, ShowTool
            // tells whether the password was taken.
            Answer("输入密码", f => { All(f).First(c => c.Name == "txtPassWord").Text = password; Click(f, "确定"); });
            Press(main.browser.Page, Keys.F2, 0x3C);
            Assert.Equal(password != "wrong", FrameConfig.ShowTool);
        }
    }

    [Fact]
    public void ContextMenuZoomsFromTheSavedSizeFindsAndReloads()
    {
        Start("");
        // Items opens the menu before reading it, so entries that depend on ShowTool reflect the
        // flag's value at that moment.
        Assert.DoesNotContain("放大", Items());
        FrameConfig.ShowTool = true;
        Assert.Contains("放大", Items());
        // Each zoom step shows a notice window, which is closed. The zoom goes 1.2 → 1.3 and back
        // to 1.2, and the new size is saved to SystemConfig.json.
        Answer("和烽软件提示", f => f.Close());
        Choose("放大");
        Assert.Equal(1.3, main.browser.ZoomLevel, 6);
        Assert.Equal(1.3, (double)JSONHelper.ReadJson(Path.Combine(Dir, "Config", "SystemConfig.json"))["ZoomSize"]);
        Answer("和烽软件提示", f => f.Close());
        Choose("缩小");
        Assert.Equal(1.2, main.browser.ZoomLevel, 6);

        // The search text has to end up as the page's selection.
        Answer("查找输入", f => { All(f).OfType<TextBox>().First().Text = "首页"; Click(f, "OK"); });
        Choose("查找");
        Assert.Equal("首页", main.browser.Page.SelectedText);
        int loads = 0;
        // The counter starts only after this subscription, so it counts just the loads that
        // Refresh causes.
        main.browser.FrameLoadEnd += (s, e) => loads++;
        Choose("刷新");
        Assert.Equal(1, loads);
    }

    [Fact]
    public void DownloadIsSavedWhereChosenAndTheNextIsOfferedInThatFolder()
    {
        Start("");
        string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "shell-downloads-" + Guid.NewGuid().ToString("N"))).FullName;
        File.WriteAllText(Path.Combine(server.DataDir, "files", "a.txt"), "A");
        File.WriteAllText(Path.Combine(server.DataDir, "files", "b.txt"), "B");
        // In the first Save As, the ComboBox holding the suggested name a.txt gets a full path
        // into the temp folder. browser.Call on a file URL returns the path the download was saved
        // to.
        Answer("Save As", f => { All(f).OfType<ComboBox>().First(c => c.Text == "a.txt").Text = Path.Combine(folder, "a.txt"); Click(f, "Save"); });
        Assert.Equal(Path.Combine(folder, "a.txt"), main.browser.Call(server.BaseUrl + "/a.txt"));
        // Save is pressed without a path, so b.txt must land in the folder chosen for a.txt.
        Answer("Save As", f => Click(f, "Save"));
        Assert.Equal(Path.Combine(folder, "b.txt"), main.browser.Call(server.BaseUrl + "/b.txt"));
        Assert.Equal("B", File.ReadAllText(Path.Combine(folder, "b.txt")));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void ClosingAsksAndWhenLoggedInLogsOutSigned()
    {
        Start("");
        // Logging in sets BzAjax.apploginid, so closing the form has to sign out.
        main.browser.Call("boundAsync.LoginIn(\"admin\",\"k-admin-1\")");
        // Cancel at the prompt keeps the form open.
        Answer("系统提示", f => Click(f, "Cancel"));
        main.Close();
        Assert.True(main.Visible);
        Answer("系统提示", f => Click(f, "OK"));
        // The final assertion lists only the two prompts. If this error window appeared, answered
        // would hold a third title and the test would fail.
        Answer(BzMsg.Title, f => f.Close());   // the server's error, if the sign-out were refused
        main.Close();
        Assert.False(main.Visible);
        Assert.Equal("", BzAjax.apploginid);
        Assert.Equal(new[] { "系统提示", "系统提示" }, answered);
    }

    /// <summary>
    /// An empty upgradeUrl skips the upgrade check.
    /// </summary>
    private static void WriteUpgradeConfig(string upgradeUrl) =>
        File.WriteAllText(Path.Combine(Dir, "UpgradeConfig.xml"), "<root><AppCode>ShellTest</AppCode><UpgradeUrl>" + upgradeUrl + "</UpgradeUrl></root>");

    /// <summary>
    /// Blocks, pumping messages, until the browser control has a parent, for at most 30 s.
    /// </summary>
    private void Start(string upgradeUrl)
    {
        WriteUpgradeConfig(upgradeUrl);
        main = new frmMain();
        main.Show();
        Until(() => main.browser?.Parent != null);
    }

    /// <summary>
    /// Produces the same text the program writes to page/static/config.js, so the two can be
    /// compared as strings.
    /// </summary>
    private static string Encrypted(string text) => RC4Crypto.RC4.Encrypt(text, "<ENCRYPTION_KEY>", CryptoBase.EncoderMode.Base64Encoder);

    /// <summary>
    /// Checks every 10 ms and calls DoEvents in between, so timers, posted work and form creation
    /// keep moving on this thread. Assert fails the test after 30 s.
    /// </summary>
    private static void Until(Func<bool> done)
    {
        for (DateTime end = DateTime.Now.AddSeconds(30); !done(); Thread.Sleep(10))
        {
            Assert.True(DateTime.Now < end, "timed out");
            Application.DoEvents();
        }
    }

    /// <summary>Acts on the next window titled title once it shows (inside its modal loop).</summary>
    private void Answer(string title, Action<Form> act)
    {
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timers.Add(timer);
        timer.Tick += (s, e) =>
        {
            Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.Visible);
            if (form == null) return;
            timer.Stop();
            answered.Add(title);
            act(form);
        };
        timer.Start();
    }

    /// <summary>A key press as Mono delivers it: WM_KEYDOWN with the X keycode (PC scan code + 8) in bits 16–23.</summary>
    private static void Press(Control target, Keys key, int scanCode)
    {
        // For F3, 0x3D + 8 = 0x45, so lParam is 0x00450001; the low 1 is the repeat count. WndProc
        // is invoked directly by reflection, so the key is handled before Press returns.
        var message = Message.Create(target.Handle, 0x100, (IntPtr)key, (IntPtr)((scanCode + 8) << 16 | 1));
        typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { message });
    }

    /// <summary>
    /// Opens the menu at 0,0, reads every item text and closes it again.
    /// </summary>
    private string[] Items()
    {
        ContextMenuStrip menu = main.browser.Page.ContextMenuStrip;
        menu.Show(main.browser.Page, 0, 0);
        string[] texts = menu.Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
        menu.Close();
        return texts;
    }

    private void Choose(string text)
    {
        ContextMenuStrip menu = main.browser.Page.ContextMenuStrip;
        menu.Show(main.browser.Page, 0, 0);
        // PerformClick runs the handler before returning, so any window the item opens has to be
        // answered beforehand.
        menu.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
        menu.Close();
    }

    private static void Click(Form form, string text) => All(form).OfType<Button>().First(b => b.Text == text).PerformClick();

    /// <summary>
    /// All descendants in depth-first order, parents before their children; the control itself is
    /// not included.
    /// </summary>
    private static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
}
