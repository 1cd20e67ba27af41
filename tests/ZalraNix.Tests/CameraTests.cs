/*
 * Drives the page-facing camera, scanner and signing calls of AsyncBoundObject as a user would,
 * from inside the modal loops those calls run. Each test hands its call to Drive, whose WinForms
 * timer runs a list of step predicates in order; a step returns true once it has found its form
 * and acted on it by pressing buttons, clicking grid cells or closing message boxes. Message
 * records each box's text in the shared messages list. Returned pictures, a JSON array or a single
 * string of base64 images, are decoded and checked pixel by pixel with Red. The signing tests log
 * in, save the main and signature images into the fixture's files folder through Serve, and create
 * plans through the PicSingPlan API.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DalriZa;
using Newtonsoft.Json.Linq;
using Xunit;
using ZalraNix;

/// <summary>ShootingPic, GetPic/SetScan and PicSing as the page calls them, driven like a user from inside their modal loops.</summary>
[Collection("server")]
public class CameraTests
{
    /// <summary>
    /// Shared by the "server" collection; Serve uses its DataDir and BaseUrl.
    /// </summary>
    private readonly ServerFixture server;
    private readonly AsyncBoundObject bound = new AsyncBoundObject();
    private readonly List<string> messages = new List<string>();

    public CameraTests(ServerFixture server)
    {
        this.server = server;
        // The action runs inline, so forms open on the test's own thread, where Drive's timer also
        // ticks.
        bound.openform += act => act();
        // Rewritten before every test; the expected orientation in the shooting test relies on
        // this 90.
        JSONHelper.WriteJson(Path.Combine(Application.StartupPath, "Config", "LocalPage.json"), new JObject { ["ShootingRotate"] = 90 });
    }

    /// <summary>Makes the call while a timer takes the steps in turn (each true when done); a stuck step closes every window.</summary>
    private T Drive<T>(Func<T> call, params Func<bool>[] steps)
    {
        // step is the index of the next predicate, and since resets on each success, so the 20
        // second limit counts from the last progress rather than from the start.
        int step = 0;
        DateTime since = DateTime.Now;
        // A WinForms timer ticks on the message loop, which keeps running while the call sits
        // inside a modal ShowDialog.
        var timer = new Timer { Interval = 150 };
        timer.Tick += (s, e) =>
        {
            bool done;
            // A step that throws, such as a control not found yet or a row index out of range,
            // counts as not done and is retried 150 ms later.
            try { done = step < steps.Length && steps[step](); } catch (Exception) { done = false; }
            if (done) { step++; since = DateTime.Now; }
            else if ((DateTime.Now - since).TotalSeconds > 20) foreach (var f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
        };
        timer.Start();
        // The call returns only when its forms close; the finally disposes the timer first so no
        // step runs afterwards, then fails the test if a timeout closed the windows before every
        // step ran.
        try { return call(); }
        finally { timer.Dispose(); Assert.Equal(steps.Length, step); }
    }

    /// <summary>
    /// LastOrDefault prefers the most recently opened visible form of that type, so a dialog is
    /// found rather than its owner; null makes a step wait.
    /// </summary>
    private static Form Open(string name) => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == name && f.Visible);
    /// <summary>
    /// Find searches nested controls, and [0] throws when none matches, which Drive treats as not
    /// done.
    /// </summary>
    private static T Get<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

    /// <summary>Presses a button from the message loop, so that a dialog it opens does not block the timer.</summary>
    private static bool Click(Form form, params string[] buttons)
    {
        if (form == null) return false;
        // Each click is queued and runs after the tick returns, in the order given.
        foreach (var b in buttons) form.BeginInvoke(new Action(() => Get<Button>(form, b).PerformClick()));
        return true;
    }

    private static bool ClickCell(Form form, string column, int row)
    {
        var dgv = Get<DataGridView>(form, "Dgv");
        // Setting CurrentCell and then invoking the protected OnCellClick through reflection
        // raises CellClick as a real click would; the call is queued so a form it opens does not
        // block the tick.
        dgv.CurrentCell = dgv.Rows[row].Cells[column];
        form.BeginInvoke(new Action(() => typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(dgv, new object[] { new DataGridViewCellEventArgs(dgv.Columns[column].Index, row) })));
        return true;
    }

    /// <summary>Reads and closes a message box (OK for a question).</summary>
    private bool Message()
    {
        var box = Open("MessageBoxForm");
        if (box == null) return false;
        // The private msgbox_text field holds the text shown in the box.
        messages.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
        // Setting DialogResult closes the modal box, and OK accepts a question.
        box.DialogResult = DialogResult.OK;
        return true;
    }

    private static Bitmap Picture(int width, int height, Color left, Color right)
    {
        var bmp = new Bitmap(width, height);
        // For 200 x 100 red and blue, x below 100 is red and x from 100 on is blue; the rectangle
        // runs past the edge and is clipped.
        using (var g = Graphics.FromImage(bmp)) { g.Clear(left); g.FillRectangle(new SolidBrush(right), width / 2, 0, width, height); }
        return bmp;
    }

    private static Bitmap[] Pictures(string json) =>
        JArray.Parse(json).Select(t => new Bitmap(new MemoryStream(Convert.FromBase64String((string)t)))).ToArray();

    /// <summary>
    /// The thresholds allow for JPEG and scaling error in place of exact colours.
    /// </summary>
    private static bool Red(Bitmap bmp, int x, int y) => bmp.GetPixel(x, y).R > 200 && bmp.GetPixel(x, y).G < 80;

    [Fact]
    public void ShootingPicTakesATurnedPictureThatTheUserTurnsAgainAndAnswersIt()
    {
        // Saved to the current folder before the call and deleted after; the first step waits
        // until the player shows a frame.
        Picture(200, 100, Color.Red, Color.Blue).Save("camera.jpg");
        // Take a picture, open the single row's Pic cell, turn it right once and confirm, then
        // save once the change dialog has closed.
        var pictures = Pictures(Drive(() => bound.ShootingPic(),
            () => Open("frmShootingPic") is Form f && Get<AForge.Controls.VideoSourcePlayer>(f, "vsp_Panel").GetCurrentVideoFrame() != null && Click(f, "BtnCamara"),
            () => Open("frmShootingPic") is Form f && Get<DataGridView>(f, "Dgv").Rows.Count == 1 && ClickCell(f, "Pic", 0),
            () => Click(Open("frmChangePic"), "btnRight", "btnOk"),
            () => Open("frmChangePic") == null && Click(Open("frmShootingPic"), "SavePic")));
        File.Delete("camera.jpg");

        // 90 by ShootingRotate and 90 by the user: upside down, blue now on the left.
        Assert.Single(pictures);
        // Two quarter turns keep 200 x 100 and swap the halves: (40, 60) is now blue and (160, 60)
        // red.
        Assert.Equal(new Size(200, 100), pictures[0].Size);
        Assert.True(pictures[0].GetPixel(40, 60).B > 200 && Red(pictures[0], 160, 60));
    }

    [Fact]
    public void GetPicScansTheFeederOfTheScannerChosenInSetScanAndAnswersTheCheckedSheets()
    {
        // The widths tell the sources apart: A gives a 30 wide sheet, B gives sheets 50 and 60
        // wide.
        foreach (var (source, width) in new[] { ("A", 30), ("B", 50), ("B", 60) })
        {
            Directory.CreateDirectory(Path.Combine("scanners", source));
            Picture(width, 40, Color.White, Color.Black).Save(Path.Combine("scanners", source, width + ".png"));
        }
        try
        {
            // The assignment inside the condition makes the selection part of the step; its value,
            // "B", is never null. Drive needs a result, hence the 0.
            Drive(() => { bound.SetScan(); return 0; },
                () => Open("frmSetScan") is Form f && (Get<ComboBox>(f, "cboSource").SelectedItem = "B") != null && Click(f, "btnSave"));
            // Scan, wait for B's two sheets, click the flg cell of row 1, then save.
            var pictures = Pictures(Drive(() => bound.GetPic(),
                () => Click(Open("frmScan"), "btnScan"),
                () => Open("frmScan") is Form f && Get<DataGridView>(f, "Dgv").Rows.Count == 2 && ClickCell(f, "flg", 1),
                () => Click(Open("frmScan"), "btnSave")));

            // Exactly one sheet comes back, the 50 wide one from source B.
            Assert.Equal(new[] { 50 }, pictures.Select(p => p.Width));
        }
        finally { Directory.Delete("scanners", true); }
    }

    private string Serve(Bitmap picture)
    {
        // A fresh name per call keeps tests from overwriting each other's files.
        string name = Guid.NewGuid().ToString("N") + ".png";
        Directory.CreateDirectory(Path.Combine(server.DataDir, "files"));
        picture.Save(Path.Combine(server.DataDir, "files", name));
        return server.BaseUrl + "/" + name;
    }

    /// <summary>Signs with a signature red on the left, blue on the right.</summary>
    private Bitmap Sign(Bitmap main, params Func<bool>[] steps)
    {
        bound.LoginIn("admin", "k-admin-1");
        // The signature is 40 x 20, red on its left 20 pixels and blue on the rest.
        string signed = Drive(() => bound.PicSing(Serve(main), Serve(Picture(40, 20, Color.Red, Color.Blue))), steps);
        // An empty answer, as when the form is closed without saving, becomes null.
        return signed == "" ? null : new Bitmap(new MemoryStream(Convert.FromBase64String(signed)));
    }

    /// <summary>
    /// Saves a plan at x, y for a 400 x 400 main picture and a 40 x 20 signature, and returns the
    /// id the API answers.
    /// </summary>
    private static int Plan(string name, int x, int y) => BzAjax.RequestApi<int>("/Retail/PicSingPlan/Set", new JObject
    {
        ["PlanName"] = name, ["LocationX"] = x, ["LocationY"] = y, ["MainPicWidth"] = 400, ["MainPicHeight"] = 400, ["SignPicWidth"] = 40, ["SignPicHeight"] = 20
    }.ToString());

    /// <summary>Drags the signature to x, y.</summary>
    private static bool Move(Form form, int x, int y)
    {
        // The location is set directly, without any mouse events.
        Get<PictureBox>(form, "pictureSign").Location = new Point(x, y);
        return true;
    }

    /// <summary>
    /// First throws until the plan is listed, so the step waits for it.
    /// </summary>
    private static int Row(Form form, string planName) =>
        Get<DataGridView>(form, "Dgv").Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["PlanName"].Value == planName).Index;

    private static bool CheckOnly(Form form, string planName)
    {
        // Checks the named plan and unchecks every other bound row.
        foreach (DataGridViewRow r in Get<DataGridView>(form, "Dgv").Rows) ((PicSingPlan)r.DataBoundItem).IsCheck = (string)r.Cells["PlanName"].Value == planName;
        return true;
    }

    private static bool Close(Form form)
    {
        form?.Close();
        return form != null;
    }

    [Fact]
    public void PicSingStampsByHandAndByASavedPlanThatCanBeDeleted()
    {
        // Enlarge twice and zoom, then stamp at (20, 30); save a plan at (300, 200), move to (0,
        // 0) and apply the plan with btnSignature, delete it through btn2 and accept the question,
        // then save.
        var signed = Sign(Picture(400, 300, Color.White, Color.White),
            () => Open("frmPicSing") is Form f && Click(f, "btnEnlarge", "btnEnlarge", "btnZoom"),
            () => Open("frmPicSing") is Form f && Get<PictureBox>(f, "pictureSign").Width == 50 && Move(f, 20, 30) && Click(f, "btnShow"),
            Message,
            () => Open("frmPicSing") is Form f && Move(f, 300, 200) && Click(f, "btnSavePlan"),
            () => Open("frmPicSingPlanName") is Form f && (Get<TextBox>(f, "txtPlanName").Text = "右下角") != null && Click(f, "btnOk"),
            Message,
            () => Open("MessageBoxForm") == null && Open("frmPicSing") is Form f && Row(f, "右下角") >= 0 && Move(f, 0, 0) && Click(f, "btnSignature"),
            () => Open("frmPicSing") is Form f && ClickCell(f, "btn2", Row(f, "右下角")),
            Message,
            () => Open("MessageBoxForm") == null && Click(Open("frmPicSing"), "btnSave"));

        // One text each from btnShow, from saving the plan and from the delete question.
        Assert.Equal(new[] { "签名成功", "方案保存成功", "确认要删除当前方案吗？" }, messages);
        // Stamped by hand at (20, 30) and by the plan at (300, 200); (5, 5) stays white, so the
        // move to (0, 0) left no stamp.
        Assert.True(Red(signed, 30, 35) && Red(signed, 310, 205) && !Red(signed, 5, 5));
        // The whole signature is drawn into the 50 x 30 box, by hand and by the plan: its left 25 pixels red.
        Assert.True(Red(signed, 41, 40) && Red(signed, 321, 210));
        // Confirms the deleted plan is gone from the server's list.
        Assert.DoesNotContain(BzAjax.RequestApi<JArray>("/Retail/PicSingPlan/GetList", ""), p => (string)p["PlanName"] == "右下角");
    }

    [Fact]
    public void AMergedPlanStampsEachOfItsPartsKeepingTheirDistanceFromTheBottom()
    {
        bound.LoginIn("admin", "k-admin-1");
        int merged = BzAjax.RequestApi<int>("/Retail/PicSingPlan/MergePlan", new JObject
        {
            ["PlanName"] = "两处", ["Ids"] = new JArray(Plan("左", 10, 350), Plan("中", 200, 300))
        }.ToString());
        Assert.NotEqual(0, merged);

        // The plans were saved against a picture 400 high; this one is 300 high.
        var signed = Sign(Picture(400, 300, Color.White, Color.White),
            () => Open("frmPicSing") is Form f && ClickCell(f, "btn", Row(f, "两处")),
            () => Click(Open("frmPicSing"), "btnSave"));

        // Each part keeps its distance from the bottom: y 350 of 400 becomes 250 of 300, and y 300
        // becomes 200, with x unchanged, so (20, 255) and (210, 205) are red and (100, 255)
        // between them is not.
        Assert.True(Red(signed, 20, 255) && Red(signed, 210, 205) && !Red(signed, 100, 255));
    }

    [Fact]
    public void APictureThatFailedToDownloadIsDownloadedAgain()
    {
        bound.LoginIn("admin", "k-admin-1");
        string main = Serve(new Bitmap(400, 300)), sign = Serve(new Bitmap(40, 20));
        string file = Path.Combine(server.DataDir, "files", main.Substring(main.LastIndexOf('/') + 1));
        // With the file renamed its URL serves nothing, so the first download fails.
        File.Move(file, file + ".x");
        // Not yet on the server (an exception in Load disposes the form under Mono, so the download is called alone).
        var download = typeof(frmPicSing).GetMethod("DownImg", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.ThrowsAny<Exception>(() => download.Invoke(new frmPicSing(), new object[] { main }));
        // Restored, so PicSing's own download succeeds and saving answers a non-empty picture.
        File.Move(file + ".x", file);
        Assert.NotEqual("", Drive(() => bound.PicSing(main, sign), () => Click(Open("frmPicSing"), "btnSave")));
    }

    [Fact]
    public void HarmlessMistakesOnlyTellTheUser()
    {
        bound.LoginIn("admin", "k-admin-1");
        Plan("单个", 10, 10);
        // Merging one checked plan, signing without a fitting plan, then closing without saving
        // gives a null picture.
        Assert.Null(Sign(new Bitmap(300, 200),
            () => Open("frmPicSing") is Form f && CheckOnly(f, "单个") && Click(f, "btnMergePlan"),
            Message,
            () => Open("MessageBoxForm") == null && Click(Open("frmPicSing"), "btnSignature"),
            Message,
            () => Open("MessageBoxForm") == null && Close(Open("frmPicSing"))));
        string sign = Serve(new Bitmap(40, 20));
        // A relative main path and an empty closed form answer an empty string.
        Assert.Equal("", Drive(() => bound.PicSing("files/main.png", sign), Message, () => Close(Open("frmPicSing"))));

        // One message per mistake, in the order made.
        Assert.Equal(new[] { "只选择了一个方案，无需组合", "未找到合适的方案", "签名图片格式不正确" }, messages);
    }
}
