// PLACEHOLDER (issue 6): replaced by the real classes.
using System.Windows.Forms;
namespace ZalraNix.Helper
{
    public static class BzPDF
    {
        public static void PrintPDF(string fileUrl, string printerName) { }
        public static void PrintPDF(string fileUrl, string printerName, int width, int height) { }
    }
}
namespace DalriZa
{
    public class frmDesigner : Form
    {
        public delegate void SaveReport(string msg);
        public event SaveReport OnSaveReport;
        public string ReportJson { get; set; }
        public string ReportData { get; set; }
    }
    public class frmPrintViewer : Form
    {
        public string ReportJson { get; set; }
        public string ReportData { get; set; }
        public string PrinterName { get; set; }
    }
}
