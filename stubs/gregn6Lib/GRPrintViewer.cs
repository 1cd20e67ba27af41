// Part of the Grid++Report stand-in: the print viewer control. Start() shows the report's pages;
// its 打印 button prints the report (with the print dialog).
using System.Windows.Forms;

namespace gregn6Lib
{
    public class GRPrintViewer : UserControl
    {
        private readonly PrintPreviewControl preview = new PrintPreviewControl { Dock = DockStyle.Fill, AutoZoom = true };

        public GRPrintViewer()
        {
            ToolStrip tools = new ToolStrip();
            tools.Items.Add("打印", null, (s, e) => Report.Print(true));
            Controls.Add(preview);
            Controls.Add(tools);
        }

        public GridppReport Report { get; set; }

        public void Start()
        {
            preview.Document = ((GridppReportClass)Report).CreateDocument();
        }
    }
}
