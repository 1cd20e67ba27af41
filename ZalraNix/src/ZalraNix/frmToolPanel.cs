/*
 * Lists this computer's name, IP, machine code and the running assembly's version in two columns,
 * filled once on load. The layout is built in code, and when the form is shown as a dialog both
 * the Close button and Escape dismiss it through DialogResult.Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalraNix.Helper;

namespace ZalraNix
{
    /// <summary>
    /// 监测面板：本机名、IP、机器码、版本号
    /// </summary>
    public class frmToolPanel : BaseForm
    {
        private ListView lvInfo;
        private Button btnClose;

        public frmToolPanel()
        {
            InitializeComponent();
        }

        private void frmToolPanel_Load(object sender, EventArgs e)
        {
            lvInfo.Items.Add(new ListViewItem(new[] { "计算机名", BzHardware.GetComputerName() }));
            lvInfo.Items.Add(new ListViewItem(new[] { "本机IP", BzHardware.GetComputerIp() }));
            lvInfo.Items.Add(new ListViewItem(new[] { "机器码", BzHardware.ComputerId }));
            lvInfo.Items.Add(new ListViewItem(new[] { "版本号", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() }));
        }

        private void InitializeComponent()
        {
            this.lvInfo = new ListView();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.lvInfo.View = View.Details;
            this.lvInfo.FullRowSelect = true;
            this.lvInfo.Columns.Add("项目", 100);
            this.lvInfo.Columns.Add("值", 260);
            this.lvInfo.Location = new Point(12, 12);
            this.lvInfo.Size = new Size(376, 120);
            this.lvInfo.Name = "lvInfo";
            this.btnClose.Text = "关闭";
            this.btnClose.Location = new Point(313, 142);
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.Name = "btnClose";
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.ClientSize = new Size(400, 179);
            this.Controls.Add(this.lvInfo);
            this.Controls.Add(this.btnClose);
            this.CancelButton = this.btnClose;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmToolPanel";
            this.Text = "监测面板";
            this.Load += new EventHandler(this.frmToolPanel_Load);
            this.ResumeLayout(false);
        }
    }
}
