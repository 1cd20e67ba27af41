using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalriZa;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalraNix;

/// <summary>
/// Fingerprints through boundAsync: FingerType in Config/SystemConfig.json picks the reader, the
/// reader stand-ins read the finger from finger.bmp in the current folder, and each form is used
/// as a person would: its buttons pressed, its message boxes read and closed.
/// </summary>
[Collection("server")]
public class FingerTests : IDisposable
{
    private static readonly string ConfigFile = Path.Combine(Application.StartupPath, "Config", "SystemConfig.json");
    private const string FingerFile = "finger.bmp";
    private readonly string savedConfig;
    private readonly Form form = new Form();
    private readonly AsyncBoundObject boundAsync = new AsyncBoundObject();
    private readonly List<string> messages = new List<string>();
    private static readonly Random random = new Random();

    public FingerTests(ServerFixture server)
    {
        savedConfig = File.Exists(ConfigFile) ? File.ReadAllText(ConfigFile) : null;
        _ = form.Handle;
        boundAsync.openform += act => form.Invoke(new MethodInvoker(() => act()));   // as frmMain.OpenForm
        boundAsync.LoginIn("admin", "k-admin-1");
    }

    public void Dispose()
    {
        if (savedConfig == null) File.Delete(ConfigFile); else File.WriteAllText(ConfigFile, savedConfig);
        File.Delete(FingerFile);
        BzAjax.apploginid = "";
        form.Dispose();
    }

    private void UseReader(int fingerType)
    {
        JObject config = savedConfig == null ? new JObject() : JObject.Parse(savedConfig);
        config["FingerType"] = fingerType;
        Directory.CreateDirectory(Path.GetDirectoryName(ConfigFile));
        File.WriteAllText(ConfigFile, config.ToString());
    }

    /// <summary>Lays a new finger (an image of random grey dots) on the reader; returns its bytes.</summary>
    private static byte[] LayFinger()
    {
        using (var bmp = new Bitmap(32, 48))
        {
            for (int y = 0; y < bmp.Height; y++)
                for (int x = 0; x < bmp.Width; x++)
                {
                    int g = random.Next(256);
                    bmp.SetPixel(x, y, Color.FromArgb(g, g, g));
                }
            bmp.Save(FingerFile, ImageFormat.Bmp);
        }
        return File.ReadAllBytes(FingerFile);
    }

    /// <summary>
    /// Runs a boundAsync call that opens a finger form and acts as its user: presses the buttons
    /// named in steps one after another ("#n" chooses finger n, "a|b" presses a and b at once) whenever
    /// the form is not waiting for a scan, reads and closes every message box into messages, and closes
    /// the form when nothing is left to do.
    /// </summary>
    private string AsUser(Func<string> call, params string[] steps)
    {
        messages.Clear();
        int next = 0, idle = 0, ticks = 0;
        var timer = new Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            var open = Application.OpenForms.Cast<Form>().Where(f => f != form).ToList();
            var box = open.FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
            var finger = open.LastOrDefault(f => f is BaseForm);
            if (++ticks > 150) open.ForEach(f => f.Close());
            else if (box != null)
            {
                messages.Add(box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                    .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).First(t => t != null && t != box.Text));
                box.Close();
                idle = 0;
            }
            else if (finger == null || All<Label>(finger).Any(l => l.Text.Contains("请扫描") || l.Text.Contains("等待指纹"))) idle = 0;
            else if (next < steps.Length)
            {
                string step = steps[next++];
                if (step.StartsWith("#")) All<ComboBox>(finger).Single().SelectedIndex = int.Parse(step.Substring(1));
                else finger.BeginInvoke(new Action(() => { foreach (string name in step.Split('|')) All<Button>(finger).Single(b => b.Text.Trim() == name).PerformClick(); }));   // not inside Tick: Mono holds the timer while it runs
            }
            else if (++idle > 3) finger.Close();
        };
        timer.Start();
        try { return call(); }
        finally { timer.Dispose(); }
    }

    private static IEnumerable<T> All<T>(Control c) where T : Control
    {
        return c.Controls.Cast<Control>().SelectMany(x => (x is T t ? new[] { t } : new T[0]).Concat(All<T>(x)));
    }

    private void Enrol(int userId, params string[] steps)
    {
        AsUser(() => boundAsync.FingerInsert(userId), steps.Length > 0 ? steps : new[] { "开始登记", "验证", "保存" });
    }

    private static List<JToken> PrintsOf(int userId)
    {
        return BzAjax.RequestApi<JArray>("/Retail/User/GetUserFingerList", "{\"Id\":0}").Where(p => (int)p["UserId"] == userId).ToList();
    }

    [Theory, InlineData(0), InlineData(1), InlineData(4)]
    public void FingerInsertScansThreeTimesAndSavesTheTemplateForTheUser(int fingerType)
    {
        UseReader(fingerType);
        LayFinger();
        Enrol(1);
        Assert.Equal(new[] { "指纹验证成功", "已成功存储。" }, messages);
        Assert.Contains(PrintsOf(1), p => (int)p["Type"] == 1 && !string.IsNullOrEmpty((string)p["Finger"]));
    }

    [Theory, InlineData(0), InlineData(1), InlineData(4)]
    public void FingerSignSignsTheLoggedInUserInAndOut(int fingerType)
    {
        UseReader(fingerType);
        LayFinger();
        Enrol(1);
        string[] begin = fingerType == 0 ? new string[0] : new[] { "开始登记" };   // the ZhongZheng form scans as it opens
        AsUser(() => boundAsync.FingerSign(1), begin);
        AsUser(() => boundAsync.FingerSign(2), begin);
        Assert.Equal(new[] { "签退成功" }, messages);
        var records = BzAjax.RequestApi<JArray>("/Retail/PharmacistSign/GetList", "");
        Assert.Equal(new[] { 1, 2 }, records.Skip(records.Count - 2).Select(r => (int)r["Type"]));
        Assert.Equal("1", AsUser(() => boundAsync.FingerSign(0), begin));
    }

    [Theory, InlineData(0), InlineData(1), InlineData(4)]
    public void FingerCheckAnswersOneForAKnownFingerOnly(int fingerType)
    {
        UseReader(fingerType);
        LayFinger();
        Enrol(1);
        string[] begin = fingerType == 0 ? new string[0] : new[] { "开始登记" };
        Assert.Equal("1", AsUser(() => boundAsync.FingerCheck(), begin));
        LayFinger();
        Assert.Equal("0", AsUser(() => boundAsync.FingerCheck(), begin));
    }

    [Fact]
    public void MistakesAreToldAndChangeNothing()
    {
        UseReader(0);
        File.Delete(FingerFile);
        AsUser(() => boundAsync.FingerSign(1));
        Assert.Equal(new[] { "指纹录入失败" }, messages);

        byte[] admins = LayFinger();
        Enrol(1);
        LayFinger();
        AsUser(() => boundAsync.FingerSign(1), "开始登记|开始登记");   // one more scan than the one on opening: one more failure
        Assert.Equal(new[] { "验证失败,请重新输入指纹", "验证失败,请重新输入指纹" }, messages);

        File.WriteAllBytes(FingerFile, admins);
        Enrol(2);
        Assert.Equal(new[] { "系统检测到：指纹库中存在相同生物指纹信息", "指纹验证失败", "请先录入指纹" }, messages);

        boundAsync.LoginIn("pharmacist", "k-pharm-2");
        AsUser(() => boundAsync.FingerSign(1));
        Assert.Equal(new[] { "请先登记指纹" }, messages);
        Assert.Empty(PrintsOf(2));
    }

    /// <summary>Re-enrolling one's own finger is no duplicate, and Type is the chosen finger's index plus one.</summary>
    [Theory, InlineData(0), InlineData(1)]
    public void OwnPrintsAreNoDuplicateAndTypeIsTheFingerIndexPlusOne(int fingerType)
    {
        UseReader(fingerType);
        LayFinger();
        Enrol(1);
        Enrol(1, "#4", "开始登记", "验证", "保存");
        Assert.Equal(new[] { "指纹验证成功", "已成功存储。" }, messages);
        var prints = PrintsOf(1);
        Assert.Equal(prints.Single(p => (int)p["Type"] == 1)["Finger"], prints.Single(p => (int)p["Type"] == 5)["Finger"]);
    }

    /// <summary>A second press of 开始登记 while a scan runs starts no second scan: one sign-in, one record.</summary>
    [Theory, InlineData(1), InlineData(4)]
    public void PressingBeginTwiceSignsInOnce(int fingerType)
    {
        UseReader(fingerType);
        LayFinger();
        Enrol(1);
        int before = BzAjax.RequestApi<JArray>("/Retail/PharmacistSign/GetList", "").Count;
        AsUser(() => boundAsync.FingerSign(1), "开始登记|开始登记");
        Assert.Equal(new[] { "签到成功" }, messages);
        Assert.Equal(before + 1, BzAjax.RequestApi<JArray>("/Retail/PharmacistSign/GetList", "").Count);
    }

    /// <summary>清空 while the three scans run does not let 开始登记 start a second run on the reader.</summary>
    [Theory, InlineData(0), InlineData(1), InlineData(4)]
    public void ClearingDuringTheScansStartsNoSecondRun(int fingerType)
    {
        UseReader(fingerType);
        LayFinger();
        Enrol(1, "开始登记|清空|开始登记", "清空", "开始登记", "验证", "保存");
        Assert.Equal(new[] { "正在输入过程中，请勿重复操作", "指纹验证成功", "已成功存储。" }, messages);
    }
}
