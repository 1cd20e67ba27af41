using System.Drawing;
using System.Windows.Forms;

namespace DalriZa
{
    /// <summary>
    /// 报表打印预览：有 PrinterName 时在该打印机上预览、打印
    /// </summary>
    public class frmPrintViewer : Form
    {
        public string ReportJson { get; set; }

        public string ReportData { get; set; }

        public string PrinterName { get; set; }

        private readonly gregn6Lib.GRPrintViewer viewer = new gregn6Lib.GRPrintViewer { Dock = DockStyle.Fill };

        public frmPrintViewer()
        {
            Text = "打印预览";
            ClientSize = new Size(900, 700);
            Controls.Add(viewer);
        }

        protected override void OnLoad(System.EventArgs e)
        {
            var Report = new gregn6Lib.GridppReportClass();
            // A null or empty PrinterName leaves the report's printer as loaded.
            if (!string.IsNullOrEmpty(PrinterName))
            {
                Report.Printer.PrinterName = PrinterName;
            }
            Report.LoadFromStr(ReportJson);
            Report.LoadDataFromXML(ReportData);
            viewer.Report = Report;
            // Start previews the report assigned above, so it must come after the layout and data
            // are loaded. Set all three properties before showing the form.
            viewer.Start();
            base.OnLoad(e);
        }
    }
}
