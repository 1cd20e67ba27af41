/*
 * Scans pages through TWAIN into a grid and hands the chosen pages back as Base64 text. On load it
 * creates the Twain object, hooked to this form's window messages, and wires up its image and
 * completion events. It then picks the scanner saved by the scan settings dialog, if that source
 * is still present. Each page that arrives adds a ticked row. Clicking the tick column toggles the
 * row, and clicking the picture opens an editor whose changes replace the row's image. Save
 * collects the ticked rows, in grid order, into a JSON array in retString and closes the form.
 */
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;
using TwainDotNet;
using TwainDotNet.WinFroms;

namespace ZalraNix
{
    /// <summary>
    /// 扫描：扫描进纸器里的每一页，每页一行（默认勾选）；保存后 retString 为勾选图片的 Base64 JSON 数组
    /// </summary>
    public partial class frmScan : BaseForm
    {
        private Twain twain;

        /// <summary>
        /// 返回 json 数组，元素为图片的Base64字符串
        /// </summary>
        public string retString { get; private set; } = "";

        public frmScan()
        {
            InitializeComponent();
        }

        private void frmScan_Load(object sender, EventArgs e)
        {
            Dgv.RowTemplate.Height = 160;
            Dgv.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
            Dgv.CellBorderStyle = DataGridViewCellBorderStyle.None;
            twain = new Twain(new WinFormsWindowMessageHook(this));
            twain.TransferImage += Twain_TransferImage;
            twain.ScanningComplete += Twain_ScanningComplete;
            // 使用扫描设置中选择的扫描仪
            JObject localpage = JSONHelper.ReadJson(Application.StartupPath + "\\Config\\LocalPage.json");
            string source = localpage.Value<string>("ScanSource");
            // An empty or unknown saved name leaves Twain's own choice of source unchanged.
            if (!string.IsNullOrEmpty(source) && twain.SourceNames.Contains(source))
            {
                twain.SelectSource(source);
            }
        }

        private void btnScan_Click(object sender, EventArgs e)
        {
            try
            {
                // The button stays disabled until ScanningComplete enables it again, so a second
                // scan cannot start while one runs; if starting throws, it is enabled again here.
                btnScan.Enabled = false;
                twain.StartScanning(new ScanSettings { UseDocumentFeeder = true });
            }
            catch (Exception ex)
            {
                btnScan.Enabled = true;
                BzMsg.ShowErr("扫描失败:" + ex.Message);
            }
        }

        private void Twain_TransferImage(object sender, TransferImageEventArgs e)
        {
            int index = Dgv.Rows.Add();
            // 1 marks the row as chosen; Save treats any non-zero value as ticked.
            Dgv.Rows[index].Cells["flg"].Value = 1;
            Dgv.Rows[index].Cells["Pic"].Value = e.Image;
        }

        private void Twain_ScanningComplete(object sender, ScanningCompleteEventArgs e)
        {
            btnScan.Enabled = true;
            if (e.Exception != null)
            {
                BzMsg.ShowErr("扫描失败:" + e.Exception.Message);
            }
        }

        private void Dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (Dgv.Columns[e.ColumnIndex].Name == "flg")
            {
                // Flips the value between 1 and 0; the column is read-only, so the toggle happens
                // here and not through the check box itself.
                Dgv.CurrentCell.Value = BzNet.CNull(Dgv.CurrentCell.Value, 0) == 0 ? 1 : 0;
            }
            else if (Dgv.Columns[e.ColumnIndex].Name == "Pic")
            {
                frmChangePic frm = new frmChangePic();
                frm.pictureMianPic.Image = (Image)Dgv.CurrentCell.Value;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.ShowDialog();
                // Only an edited picture is written back; closing the editor without a change
                // keeps the original.
                if (frm.IsChange)
                {
                    Dgv.CurrentCell.Value = frm.pictureMianPic.Image;
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            JArray jResult = new JArray();
            for (int i = 0; i <= Dgv.Rows.Count - 1; i++)
            {
                if (BzNet.CNull(Dgv.Rows[i].Cells["flg"].Value, 0) != 0)
                {
                    jResult.Add(BzPic.ImgToBase64String((Image)Dgv.Rows[i].Cells["Pic"].Value));
                }
            }
            // With no ticked rows this is an empty JSON array, not the empty string that closing
            // without saving leaves.
            retString = jResult.ToString();
            Close();
        }
    }
}
