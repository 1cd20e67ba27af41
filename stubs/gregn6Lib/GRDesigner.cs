// Part of the Grid++Report stand-in: the report designer control. It shows the report text for
// editing; its 保存 button takes the edited text into the report and raises SaveReport.
using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;

namespace gregn6Lib
{
    public class GRDesigner : UserControl
    {
        private readonly TextBox editor = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10) };
        private GridppReport report;

        public event EventHandler SaveReport;

        public GRDesigner()
        {
            ToolStrip tools = new ToolStrip();
            tools.Items.Add("保存", null, (s, e) =>
            {
                report.LoadFromStr(editor.Text);
                SaveReport?.Invoke(this, EventArgs.Empty);
            });
            Controls.Add(editor);
            Controls.Add(tools);
        }

        public GridppReport Report
        {
            get { return report; }
            set
            {
                report = value;
                editor.Text = JObject.Parse(report.SaveToStr()).ToString();
            }
        }
    }
}
