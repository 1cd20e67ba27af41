/*
 * Runs the print calls of AsyncBoundObject end to end and checks the PDF files they leave in
 * PdfDir. A test first queues dialog actions with Steps, then calls the blocking print method; the
 * Steps timer fires inside the modal loops that call opens. WaitForPdf then polls for a new PDF
 * whose text, page size or colour layout matches. Pictures and a two-page PDF are written into the
 * server's files folder and fetched by URL. The PDFs are inspected by running pdfinfo, pdftotext
 * and pdftoppm, so those tools must be found on the PATH.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalraNix;

/// <summary>
/// The printing jobs of AsyncBoundObject, called as frmMain registers it. Pages land as PDF files in
/// ~/PDF (CUPS virtual printer "PDF"); dialogs are driven by a timer on the test's UI thread.
/// </summary>
[Collection("server")]
public class PrintTests
{
    /// <summary>
    /// Each test swaps MARK for its own word, and WaitForPdf looks for that word in pdftotext's
    /// output to pick that test's PDF out of the shared folder.
    /// </summary>
    private const string Report = "{\"Title\":\"T\",\"Printer\":{\"LeftMargin\":1,\"TopMargin\":1,\"RightMargin\":1,\"BottomMargin\":1},\"Font\":{\"Name\":\"DejaVu Sans\",\"Size\":120000},"
        + "\"ReportHeader\":[{\"Name\":\"ReportHeader1\",\"Height\":1.5,\"Control\":[{\"Type\":\"StaticBox\",\"Name\":\"Title1\",\"Text\":\"MARK\"}]}]}";
    /// <summary>
    /// Two rows. The tests look for the drug names in the printed text, and NAMED1 also looks for
    /// Aspirin and its quantity 2 on one line.
    /// </summary>
    private const string Data = "<xml><Row><Drug>Aspirin</Drug><Qty>2</Qty></Row><Row><Drug>Ibuprofen</Drug><Qty>5</Qty></Row></xml>";
    private readonly ServerFixture server;
    /// <summary>
    /// xUnit makes a new class instance for every test, so each test gets a fresh bound object and
    /// an empty scripts list.
    /// </summary>
    private readonly AsyncBoundObject bound = new AsyncBoundObject();
    /// <summary>
    /// Every JavaScript string the bound object passes to executescriptasync, in the order it was
    /// sent.
    /// </summary>
    private readonly List<string> scripts = new List<string>();
    private static readonly string PdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
    /// <summary>
    /// A snapshot taken per test instance, so WaitForPdf ignores PDFs from earlier tests or runs.
    /// When the folder is missing the snapshot is empty, and every file found later counts as new.
    /// </summary>
    private readonly string[] before = Directory.Exists(PdfDir) ? Directory.GetFiles(PdfDir) : new string[0];

    public PrintTests(ServerFixture server)
    {
        this.server = server;
        // Picture and the PDF test write here, and the files are then fetched as BaseUrl plus "/"
        // plus the file name.
        Directory.CreateDirectory(Path.Combine(server.DataDir, "files"));
        // Running the action inline creates the forms on this thread, so their modal loops pump
        // the WinForms timer that Steps starts.
        bound.openform += act => act(); // the test thread is the UI thread
        bound.executescriptasync += js => scripts.Add(js);
    }

    [Fact]
    public void DesignerSaveSendsTheReportToThePage()
    {
        // Step one waits for a visible designer, puts the edited report into its first TextBox and
        // clicks the toolbar button. Step two repeats until no designer is left visible.
        Steps(() => Click<DalriZa.frmDesigner>("保存", f => f.Controls[0].Controls.OfType<TextBox>().First().Text = Report.Replace("MARK", "EDITED")),
            () => Close<DalriZa.frmDesigner>());
        // This blocks until the designer has closed, so both queued steps run inside the call.
        bound.PrintShowDesigner(Report);
        Assert.Equal("BzLocal.OnLocalMsg(" + Report.Replace("MARK", "EDITED") + ")", Assert.Single(scripts));
    }

    [Fact]
    public void ReportPrintsWithAndWithoutTheDialog()
    {
        // There is only one step, and it is used up by the dialog variant. The NoShow call that
        // follows has nothing left to accept its dialog, so it must print without showing one.
        Steps(Accept);
        bound.PrintShowPrintDialog(Report.Replace("MARK", "DIALOG1"), Data);
        bound.PrintNoShowPrintDialog(Report.Replace("MARK", "NODIALOG1"), Data);
        Assert.Contains("Aspirin", Text(WaitForPdf(p => Text(p).Contains("DIALOG1"))));
        Assert.Contains("Ibuprofen", Text(WaitForPdf(p => Text(p).Contains("NODIALOG1"))));
    }

    [Fact]
    public void ReportPrintsOnTheNamedPrinter()
    {
        // No steps are queued, so this call must not open a dialog. It reports success as the
        // string "Ok".
        Assert.Equal("Ok", bound.PrintWithPrinterName(Report.Replace("MARK", "NAMED1"), Data, "PDF"));
        // With -layout pdftotext keeps a table row on one line, so the regex needs the name and
        // its quantity 2 on the same row, separated only by spaces.
        Assert.Matches("Aspirin +2", Text(WaitForPdf(p => Text(p).Contains("NAMED1"))));
    }

    [Fact]
    public void ViewerShowsTheReportAndPrintsItOnTheGivenPrinter()
    {
        // In order: press the viewer's toolbar button, accept the print dialog that opens, then
        // close the viewer once it is still open.
        Steps(() => Click<DalriZa.frmPrintViewer>("打印"), Accept, () => Close<DalriZa.frmPrintViewer>());
        bound.PrintShowPrintViewerWithName(Report.Replace("MARK", "VIEWER1"), Data, "PDF");
        Assert.Contains("Ibuprofen", Text(WaitForPdf(p => Text(p).Contains("VIEWER1"))));
    }

    [Fact]
    public void PictureWiderThanTallIsTurnedAndPrintedOnA5()
    {
        Steps(Accept);
        // 300 × 200 is wider than tall. Picture paints the left half red and the right half blue.
        bound.PrintPic(Picture("wide.png", 300, 200), "A5");
        string pdf = WaitForPdf(p => Centre(p, 1, Color.Red) != null);
        // 14.8 cm / 2.54 × 72 ≈ 419.5 pt and 21 cm ≈ 595.3 pt, which pdfinfo prints as 419 x 595.
        Assert.Contains("419 x 595 pts", Info(pdf)); // A5 from the report's 14.8 × 21 cm
        PointF red = Centre(pdf, 1, Color.Red).Value, blue = Centre(pdf, 1, Color.Blue).Value;
        // After the turn the red centre must lie above the blue one. Their X values must agree
        // within 5 % of the page width, since both halves span the full width.
        Assert.True(red.Y < blue.Y && Math.Abs(red.X - blue.X) < 0.05, red + " " + blue); // left half → top half
    }

    [Fact]
    public void PictureTallerThanWideIsPrintedUnturnedOnA4OnTheNamedPrinter()
    {
        // 200 × 300 is taller than wide, so no turn is expected: red stays left of blue. No dialog
        // step is queued, because the printer is named.
        bound.PrintPicWithName(Picture("tall.png", 200, 300), "PDF", "A4");
        string pdf = WaitForPdf(p => Centre(p, 1, Color.Red) != null);
        // pdfinfo adds the paper name in brackets to its page size line when the size matches a
        // standard one.
        Assert.Contains("(A4)", Info(pdf));
        Assert.True(Centre(pdf, 1, Color.Red).Value.X < Centre(pdf, 1, Color.Blue).Value.X);
    }

    [Fact]
    public void PictureWithoutPrinterNameLetsTheUserChooseInTheDialog()
    {
        bool asked = false;
        // The dialog is closed without accepting it, so nothing has to print. asked only records
        // that a dialog appeared.
        Steps(() => asked = CloseDialog());
        bound.PrintPicWithName(Picture("tall.png", 200, 300), "", "A4");
        Assert.True(asked);
    }

    [Fact]
    public void PdfPrintsEveryPageAtItsOwnOrTheGivenSize()
    {
        // Both pages are A4 (595 × 842 pt); page 1 is solid red and page 2 solid blue.
        File.WriteAllBytes(Path.Combine(server.DataDir, "files", "two.pdf"), TwoPagePdf());
        bound.PrintPDF(server.BaseUrl + "/two.pdf", "PDF");
        // Without a size, the output keeps the source's A4 page.
        string pdf = WaitForPdf(p => Centre(p, 1, Color.Red) != null && Info(p).Contains("(A4)"));
        // The regex allows the padding pdfinfo puts between "Pages:" and the count.
        Assert.Matches("Pages: +2", Info(pdf));
        // A blue page 2 shows that the second page was printed with its own content.
        Assert.NotNull(Centre(pdf, 2, Color.Blue));
        // The sizes come out at 0.72 pt per unit, that is hundredths of an inch: 400 → 288 pt and
        // 600 → 432 pt.
        bound.PrintPDFWithSize(server.BaseUrl + "/two.pdf", "PDF", 400, 600);
        pdf = WaitForPdf(p => Centre(p, 1, Color.Red) != null && Info(p).Contains("288 x 432 pts"));
        Assert.Matches("Pages: +2", Info(pdf));
    }

    // Runs the steps one after another on timer ticks while dialogs are open; closes everything when stuck.
    private static void Steps(params Func<bool>[] steps)
    {
        int i = 0, ticks = 0;
        var timer = new System.Windows.Forms.Timer { Interval = 400 };
        timer.Tick += (s, e) =>
        {
            // Closing every form ends the modal loops, so the blocked print call returns and the
            // test fails at its assertions instead of hanging.
            if (++ticks > 75) { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); }
            if (i < steps.Length && steps[i]()) i++;
            if (i == steps.Length || ticks > 75) timer.Dispose();
        };
        timer.Start();
    }

    /// <summary>
    /// The Visible filter skips forms that are still listed in OpenForms but no longer shown.
    /// </summary>
    private static T Open<T>() where T : Form => Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);

    /// <summary>
    /// Returns false until the form is open, so Steps retries. The toolbar is taken as the first
    /// ToolStrip inside the form's first control. The click is posted with BeginInvoke so that any
    /// dialog it opens runs its modal loop after this tick has returned, and later ticks can act on
    /// that dialog.
    /// </summary>
    private static bool Click<T>(string button, Action<T> before = null) where T : Form
    {
        T form = Open<T>();
        if (form == null) return false;
        before?.Invoke(form);
        var item = form.Controls[0].Controls.OfType<ToolStrip>().First().Items.Cast<ToolStripItem>().First(b => b.Text == button);
        form.BeginInvoke(new Action(item.PerformClick));
        return true;
    }

    /// <summary>
    /// Returns true only once no visible form of type T remains, so Steps moves on only after the
    /// close has taken effect.
    /// </summary>
    private static bool Close<T>() where T : Form
    {
        Open<T>()?.Close();
        return Open<T>() == null;
    }

    /// <summary>
    /// Any visible form with an AcceptButton other than the designer or the viewer, so Accept and
    /// CloseDialog never act on those two windows.
    /// </summary>
    private static Form Dialog() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.AcceptButton != null && !(f is DalriZa.frmDesigner || f is DalriZa.frmPrintViewer));

    private static bool Accept()
    {
        Form dialog = Dialog();
        // The click is posted rather than called, for the same reason as in Click.
        dialog?.BeginInvoke(new Action(dialog.AcceptButton.PerformClick));
        return dialog != null;
    }

    private static bool CloseDialog()
    {
        Form dialog = Dialog();
        dialog?.Close();
        return dialog != null;
    }

    /// <summary>
    /// On an odd width the blue half gets the extra column: for width 301, red covers 150 columns
    /// and blue 151. Returns the URL the server serves the file under.
    /// </summary>
    private string Picture(string name, int width, int height)
    {
        using (var bmp = new Bitmap(width, height))
        using (var g = Graphics.FromImage(bmp))
        {
            g.FillRectangle(Brushes.Red, 0, 0, width / 2, height);
            g.FillRectangle(Brushes.Blue, width / 2, 0, width - width / 2, height);
            bmp.Save(Path.Combine(server.DataDir, "files", name), ImageFormat.Png);
        }
        return server.BaseUrl + "/" + name;
    }

    // A4 PDF: page 1 filled red, page 2 filled blue.
    private static byte[] TwoPagePdf()
    {
        var objects = new[] { "<</Type/Catalog/Pages 2 0 R>>", "<</Type/Pages/Kids[3 0 R 4 0 R]/Count 2>>",
            "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Contents 5 0 R>>", "<</Type/Page/Parent 2 0 R/MediaBox[0 0 595 842]/Contents 6 0 R>>",
            "<</Length 27>>stream\n1 0 0 rg 0 0 595 842 re f\nendstream", "<</Length 27>>stream\n0 0 1 rg 0 0 595 842 re f\nendstream" };
        var pdf = new StringBuilder("%PDF-1.4\n");
        var offsets = new List<int>();
        // Object numbers are i + 1, which matches the "n 0 R" references inside the objects.
        for (int i = 0; i < objects.Length; i++) { offsets.Add(pdf.Length); pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n"); }
        int xref = pdf.Length;
        // A single subsection starting at object 0 with 7 entries: the free entry plus six
        // objects, which is why Size is 7 in the trailer.
        pdf.Append("xref\n0 7\n0000000000 65535 f \n");
        // Each xref entry is a 10-digit offset, generation 00000 and "n".
        foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
        pdf.Append("trailer\n<</Size 7/Root 1 0 R>>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
        return Encoding.ASCII.GetBytes(pdf.ToString());
    }

    // The first PDF printed since the test began that matches.
    private string WaitForPdf(Func<string, bool> match)
    {
        // The sleep sits in the loop's increment, so it runs only after a failed check, never
        // before the first one.
        for (int i = 0; i < 60; i++, Thread.Sleep(500))
        {
            string found = Directory.Exists(PdfDir) ? Directory.GetFiles(PdfDir, "*.pdf").Except(before).Where(f => Info(f).Contains("Pages:")).FirstOrDefault(match) : null;
            if (found != null) return found;
        }
        throw new Xunit.Sdk.XunitException("no matching PDF printed");
    }

    /// <summary>
    /// Standard output is read to the end before WaitForExit, so a full pipe cannot block the tool.
    /// Only standard output is returned.
    /// </summary>
    private static string Run(string tool, string args)
    {
        var p = Process.Start(new ProcessStartInfo(tool, args) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }

    private static string Info(string pdf) => Run("pdfinfo", "\"" + pdf + "\"");

    /// <summary>
    /// The "-" output name makes pdftotext write the text to standard output, which Run returns.
    /// </summary>
    private static string Text(string pdf) => Run("pdftotext", "-layout \"" + pdf + "\" -");

    // Centre of the pixels of the colour on the page, as fractions of the page; null when none.
    private static PointF? Centre(string pdf, int page, Color colour)
    {
        string png = Path.GetTempFileName();
        Run("pdftoppm", $"-r 20 -f {page} -l {page} -png -singlefile \"{pdf}\" \"{png}\"");
        using (var bmp = new Bitmap(png + ".png"))
        {
            var points = new List<Point>();
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color c = bmp.GetPixel(x, y);
                    if (Math.Abs(c.R - colour.R) < 60 && Math.Abs(c.G - colour.G) < 60 && Math.Abs(c.B - colour.B) < 60) points.Add(new Point(x, y));
                }
            // Both the empty temp file and the rendered image are deleted.
            File.Delete(png); File.Delete(png + ".png");
            return points.Count == 0 ? (PointF?)null : new PointF((float)points.Average(p => p.X) / bmp.Width, (float)points.Average(p => p.Y) / bmp.Height);
        }
    }
}
