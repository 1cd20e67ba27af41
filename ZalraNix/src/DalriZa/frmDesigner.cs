using System.Drawing;
using System.Windows.Forms;

namespace DalriZa
{
    /// <summary>
    /// 报表设计：保存时把报表内容交给 OnSaveReport
    /// </summary>
    public class frmDesigner : Form
    {
        /// <summary>
        /// Subscribers receive the text from designer.Report.SaveToStr on every save. While no
        /// handler is attached, saves send nothing.
        /// </summary>
        public delegate void SaveReport(string msg);

        public event SaveReport OnSaveReport;

        public string ReportJson { get; set; }

        public string ReportData { get; set; }

        private readonly gregn6Lib.GRDesigner designer = new gregn6Lib.GRDesigner { Dock = DockStyle.Fill };

        public frmDesigner()
        {
            Text = "报表设计";
            ClientSize = new Size(900, 600);
            Controls.Add(designer);
            // designer.Report is read when the save fires, so this sends the report that OnLoad
            // assigned.
            designer.SaveReport += (s, e) => OnSaveReport?.Invoke(designer.Report.SaveToStr());
        }

        /// <summary>
        /// ReportJson and ReportData are read only here, so they must be set before the form is
        /// shown.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            var Report = new gregn6Lib.GridppReportClass();
            Report.LoadFromStr(ReportJson);
            Report.LoadDataFromXML(ReportData);
            designer.Report = Report;
            base.OnLoad(e);
        }
    }
}
