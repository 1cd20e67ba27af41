// Stand-in for the Grid++Report 6 interop (gregn6Lib): surface only, see README.
namespace gregn6Lib
{
    public interface IGRPrinter { string PrinterName { get; set; } }
    public interface IGRPictureBox { void LoadFromFile(string fileName); }
    public interface IGRControl { IGRPictureBox AsPictureBox { get; } }

    public interface GridppReport
    {
        IGRPrinter Printer { get; }
        void LoadFromStr(string text);
        void LoadDataFromXML(string xml);
        IGRControl ControlByName(string name);
        void Print(bool showPrintDialog);
    }

    public class GridppReportClass : GridppReport
    {
        private class GRPrinter : IGRPrinter { public string PrinterName { get; set; } }
        public IGRPrinter Printer { get; } = new GRPrinter();
        public void LoadFromStr(string text) { }
        public void LoadDataFromXML(string xml) { }
        public IGRControl ControlByName(string name) => null;
        public void Print(bool showPrintDialog) { }
    }
}
