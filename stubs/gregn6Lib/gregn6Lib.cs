// Stand-in for the Grid++Report 6 report engine (gregn6Lib, a Windows COM library): a plain report
// that prints one simple page layout through System.Drawing.Printing. See GRReportPage.cs for what
// it reads from the report JSON and the XML data.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace gregn6Lib
{
    public interface IGRPrinter { string PrinterName { get; set; } }
    public interface IGRPictureBox { void LoadFromFile(string fileName); }
    public interface IGRControl { IGRPictureBox AsPictureBox { get; } }

    public interface GridppReport
    {
        IGRPrinter Printer { get; }
        void LoadFromStr(string text);
        string SaveToStr();
        void LoadDataFromXML(string xml);
        IGRControl ControlByName(string name);
        void Print(bool showPrintDialog);
    }

    public class GridppReportClass : GridppReport
    {
        private class GRPrinter : IGRPrinter { public string PrinterName { get; set; } }

        private class GRControl : IGRControl, IGRPictureBox
        {
            private readonly GridppReportClass report;
            private readonly string name;
            public GRControl(GridppReportClass report, string name) { this.report = report; this.name = name; }
            public IGRPictureBox AsPictureBox => this;
            public void LoadFromFile(string fileName)
            {
                report.Pictures[name] = new Bitmap(new MemoryStream(File.ReadAllBytes(fileName)));
            }
        }

        internal JObject Report = new JObject();
        internal List<XElement> Rows = new List<XElement>();
        internal Dictionary<string, Image> Pictures = new Dictionary<string, Image>();

        public IGRPrinter Printer { get; } = new GRPrinter();

        public void LoadFromStr(string text)
        {
            Report = JObject.Parse(text);
        }

        public string SaveToStr()
        {
            return Report.ToString(Formatting.None);
        }

        public void LoadDataFromXML(string xml)
        {
            Rows = string.IsNullOrEmpty(xml) ? new List<XElement>()
                : XDocument.Parse(xml).Descendants().Where(e => e.Name.LocalName == "Row" || e.Name.LocalName == "Table").ToList();
        }

        public IGRControl ControlByName(string name)
        {
            return Report.Descendants().OfType<JObject>().Any(c => (string)c["Name"] == name && c["Type"] != null)
                ? new GRControl(this, name) : null;
        }

        public void Print(bool showPrintDialog)
        {
            using (PrintDocument document = CreateDocument())
            {
                if (showPrintDialog)
                {
                    using (PrintDialog dialog = new PrintDialog { Document = document, UseEXDialog = true })
                    {
                        if (dialog.ShowDialog() != DialogResult.OK) return;
                    }
                }
                document.Print();
            }
        }

        /// <summary>The report's page on its printer, paper and margins (Printer.Width/Height/…Margin in cm, else the printer's).</summary>
        internal PrintDocument CreateDocument()
        {
            PrintDocument document = new PrintDocument { DocumentName = (string)Report["Title"] ?? "Report" };
            // Mono throws on a printer name CUPS does not know, so only installed names are taken.
            if (PrinterSettings.InstalledPrinters.Cast<string>().Contains(Printer.PrinterName))
            {
                document.PrinterSettings.PrinterName = Printer.PrinterName;
            }
            JToken printer = Report["Printer"];
            if (printer?["Width"] != null && printer["Height"] != null)
            {
                document.DefaultPageSettings.PaperSize = new PaperSize("Custom", GRReportPage.Cm(printer["Width"]), GRReportPage.Cm(printer["Height"]));
            }
            if (printer?["LeftMargin"] != null)
            {
                document.DefaultPageSettings.Margins = new Margins(GRReportPage.Cm(printer["LeftMargin"]), GRReportPage.Cm(printer["RightMargin"]),
                    GRReportPage.Cm(printer["TopMargin"]), GRReportPage.Cm(printer["BottomMargin"]));
            }
            GRReportPage page = new GRReportPage(this, document);
            document.BeginPrint += (s, e) => page.Start();
            document.PrintPage += page.PrintPage;
            return document;
        }
    }
}
