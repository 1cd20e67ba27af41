using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// HFUpgrade as its Program starts it, against the stand-in server. The test app "Probe" has the
/// program package 1.0.0.1 (probe.txt) and AppFileName UpgradeProbe: a script that notes its start in probe.log.
/// </summary>
[Collection("server")]
public class UpgradeTests : IDisposable
{
    private readonly ServerFixture server;
    private readonly string dir = Application.StartupPath;
    private readonly string config;

    public UpgradeTests(ServerFixture server)
    {
        this.server = server;
        // The current config is kept so Dispose can put it back after each test.
        config = File.ReadAllText(Path.Combine(dir, "UpgradeConfig.xml"));
        string app = Path.Combine(server.DataDir, "upgrade", "Probe");
        Directory.CreateDirectory(Path.Combine(app, "app", "1.0.0.1"));
        // An empty Content makes the form show its built-in text instead of the server's.
        File.WriteAllText(Path.Combine(app, "app.json"), "{\"AppFileName\":\"UpgradeProbe\",\"Content\":\"\"}");
        File.WriteAllText(Path.Combine(app, "app", "1.0.0.1", "probe.txt"), "new");
        // Bare script names and relative paths then resolve in the program folder.
        Directory.SetCurrentDirectory(dir);
        Script("UpgradeProbe.exe", "echo started >> probe.log");
    }

    public void Dispose()
    {
        File.WriteAllText(Path.Combine(dir, "UpgradeConfig.xml"), config);
        foreach (var f in new[] { "UpgradeProbe.exe", "probe.log", "probe.txt", "UpgradeBefore.bat", "UpgradeEnd.bat", "Probe_1.0.0.1.zip", "WebConfig.json" })
            File.Delete(Path.Combine(dir, f));
        if (Directory.Exists(Path.Combine(dir, "cache"))) Directory.Delete(Path.Combine(dir, "cache"), true);
    }

    [Theory]
    [InlineData("ZalraNix", true)]
    [InlineData("Probe", false)]
    public void StartShowsTheServersContentOrTheBuiltInText(string appCode, bool more)
    {
        string content = null, shownMore = null;
        Run(appCode, f => { content = Find(f, "txtContent").Text; shownMore = Find(f, "linkMore").Visible + ""; });
        // The expected text is the server's Content when it has one, otherwise the built-in text.
        // Line ends are made "\n" on both sides, because the text box may use "\r\n".
        string expected = (string)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(server.DataDir, "upgrade", appCode, "app.json")))["Content"];
        Assert.Equal(expected == "" ? "此向导可以帮助您创建升级的数据包在线获取星帆软件的最新版本使用此向导请确保您的网络畅通。" : expected.Replace("\r\n", "\n"), content.Replace("\r\n", "\n"));
        Assert.Equal(more + "", shownMore);
    }

    [Fact]
    public void UpdateRunsTheScriptsDownloadsUnpacksAndStartsTheApp()
    {
        // The package's probe.txt holds "new", so "old" must be overwritten.
        File.WriteAllText(Path.Combine(dir, "probe.txt"), "old");
        Script("UpgradeBefore.bat", "echo before >> probe.log");
        Script("UpgradeEnd.bat", "echo end >> probe.log");
        ProgressBar bar = null;
        // The first tick grabs the progress bar and starts the download. The second answers the
        // next window with OK.
        Run("Probe", f => { bar = (ProgressBar)Find(f, "PB"); Click(f, "btnDownload"); }, Answer(DialogResult.OK));
        Assert.Equal("new", File.ReadAllText(Path.Combine(dir, "probe.txt")));
        // The bar must have a range and must be full.
        Assert.True(bar.Maximum > 0 && bar.Value == bar.Maximum);
        // The downloaded zip must be gone once it has been unpacked.
        Assert.False(File.Exists(Path.Combine(dir, "Probe_1.0.0.1.zip")));
        // The scripts run as their own processes, so the order of the log lines is not fixed. The
        // lines are sorted before they are compared.
        Assert.Equal(new[] { "before", "end", "started" }, Log(3).OrderBy(l => l));
    }

    [Fact]
    public void ClearCacheDeletesTheCacheAndStartsTheAppAgain()
    {
        Directory.CreateDirectory(Path.Combine(dir, "cache", "GPUCache"));
        File.WriteAllText(Path.Combine(dir, "cache", "GPUCache", "data_0"), "x");
        // The cache folder must be removed, and the app must start once without the download
        // scripts.
        Run("Probe", f => Click(f, "ClearCarch"), Answer(DialogResult.OK));
        Assert.False(Directory.Exists(Path.Combine(dir, "cache")));
        Assert.Equal(new[] { "started" }, Log(1));
    }

    [Fact]
    public void DoubleClickOnThePanelEditsTheConfig()
    {
        string shown = null;
        Run("Probe",
            f => typeof(Control).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Find(f, "Panel1"), new object[] { new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0) }),
            f => { shown = Find(f, "txtAppCode").Text + " " + Find(f, "txtUpgradeUrl").Text; Find(f, "txtAppCode").Text = "ZalraNix"; Click(f, "btnSave"); },
            Answer(DialogResult.OK),
            f => f.Close());
        Assert.Equal("Probe " + server.BaseUrl + "/Upgrade/CheckVersion", shown);
        Assert.Contains("<AppCode>ZalraNix</AppCode>", File.ReadAllText(Path.Combine(dir, "UpgradeConfig.xml")));
    }

    [Fact]
    public void NotNowExits()
    {
        bool open = false;
        // Cancel closes the only form, so no later tick finds a form and the second step never
        // runs.
        Run("ZalraNix", f => Click(f, "Cancel"), f => open = true);
        Assert.False(open);
    }

    [Fact]
    public void AnAppCodeTheServerDoesNotHoldShowsItsErrorMessage()
    {
        var texts = new List<string>();
        // The error window's texts are collected, then the window is closed by setting
        // DialogResult.
        Run("Nope", f => { texts.AddRange(All(f).Select(c => c.Text)); f.DialogResult = DialogResult.Ignore; });
        Assert.Contains("没有找到应用 Nope 的升级包", texts);
    }

    /// <summary>ZalraNix (1.0.0.0) at its start, offered an older program whose build or revision number has four or five digits.</summary>
    [Theory]
    [InlineData("0.9.1000.0")]
    [InlineData("0.9.9100.20000")]
    public void ZalraNixDoesNotUpgradeToAnOlderVersionWithLongParts(string version)
    {
        // Each version gets its own app code, so the two theory cases do not share a server
        // folder.
        string app = Path.Combine(server.DataDir, "upgrade", "Old" + version);
        Directory.CreateDirectory(Path.Combine(app, "app", version));
        File.WriteAllText(Path.Combine(app, "app.json"), "{\"AppFileName\":\"UpgradeProbe\"}");
        File.WriteAllText(Path.Combine(dir, "UpgradeConfig.xml"), "<root><AppCode>Old" + version + "</AppCode><UpgradeUrl>" + server.BaseUrl + "/Upgrade/CheckVersion</UpgradeUrl></root>");
        ZalraNix.FrameConfig.IsOut = false;
        // If the check decided to exit for an upgrade, IsOut would be set; staying false means no
        // upgrade was taken.
        new ZalraNix.AutoUpgrade().DoCheckVersion(0);
        Assert.False(ZalraNix.FrameConfig.IsOut);
    }

    /// <summary>Writes UpgradeConfig.xml for appCode, starts HFUpgrade's Main and, one timer tick apart, applies each step to the topmost form (outside the tick, so modal dialogs opened by a step get the next ticks).</summary>
    private void Run(string appCode, params Action<Form>[] steps)
    {
        // The timer ticks every 700 ms and does nothing while no form is open. Forms are taken in
        // OpenForms order, so the last one is the most recently opened.
        File.WriteAllText(Path.Combine(dir, "UpgradeConfig.xml"), "<root><AppCode>" + appCode + "</AppCode><UpgradeUrl>" + server.BaseUrl + "/Upgrade/CheckVersion</UpgradeUrl></root>");
        int next = 0;
        var timer = new System.Windows.Forms.Timer { Interval = 700 };
        timer.Tick += (s, e) =>
        {
            var top = Application.OpenForms.Cast<Form>().LastOrDefault();
            if (top == null) return;
            // After the last step the next tick cancels the top form and calls Application.Exit.
            // That ends Main's message loop, so Invoke returns.
            if (next == steps.Length) { top.DialogResult = DialogResult.Cancel; Application.Exit(); return; }
            var step = steps[next++];
            // BeginInvoke runs the step after this tick has returned, so a modal window the step
            // opens does not hold up the timer.
            top.BeginInvoke((Action)(() => step(top)));
        };
        timer.Start();
        // Application's private ThreadException field. It is cleared after the run, so a handler
        // Main registered does not carry into the next test.
        var threadException = typeof(Application).GetField("ThreadException", BindingFlags.Static | BindingFlags.NonPublic);
        // Calls HFUpgrade's Main with no arguments, in this process and on this thread.
        try { typeof(AutoUpgrade.frmAutoUpgrade).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }); }
        finally
        {
            timer.Dispose();
            threadException.SetValue(null, null);
            // Forms still open after the run are disposed, so the next run's topmost-form lookup
            // does not find them.
            foreach (var form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
        }
    }

    /// <summary>
    /// Setting DialogResult on a modal form closes it with that result.
    /// </summary>
    private static Action<Form> Answer(DialogResult result) => f => f.DialogResult = result;

    private static void Click(Form form, string name) => ((Button)Find(form, name)).PerformClick();

    /// <summary>
    /// Searches all nested controls. Single throws when the name is missing or appears more than
    /// once.
    /// </summary>
    private static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

    private static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    /// <summary>Writes an executable shell script (a bare name is started from the current folder when it has the run bit).</summary>
    private void Script(string name, string line)
    {
        // The "#!/bin/sh" line and the chmod let the system run the file directly. WaitForExit
        // makes sure the run bit is set before the script is used.
        File.WriteAllText(Path.Combine(dir, name), "#!/bin/sh\n" + line + "\n");
        Process.Start("chmod", "+x \"" + Path.Combine(dir, name) + "\"").WaitForExit();
    }

    /// <summary>The lines of probe.log once it has count of them (started scripts run on their own).</summary>
    private string[] Log(int count)
    {
        string file = Path.Combine(dir, "probe.log");
        // Waits up to 50 × 100 ms = 5 s. Whatever lines exist by then are returned, possibly fewer
        // than count, so the assertion shows what did run.
        for (int i = 0; i < 50 && (!File.Exists(file) || File.ReadAllLines(file).Length < count); i++) Thread.Sleep(100);
        return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
    }
}
