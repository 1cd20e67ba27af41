/*
 * Lets the user pick a TWAIN scanner and stores its name as ScanSource in Config/LocalPage.json,
 * which frmScan reads when it loads.
 */
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using TwainDotNet;
using TwainDotNet.WinFroms;

namespace ZalraNix
{
    /// <summary>
    /// 扫描设置：选择扫描仪，保存在 Config/LocalPage.json 的 ScanSource
    /// </summary>
    public partial class frmSetScan : BaseForm
    {
        public frmSetScan()
        {
            InitializeComponent();
        }

        private void frmSetScan_Load(object sender, EventArgs e)
        {
            Twain twain = new Twain(new WinFormsWindowMessageHook(this));
            foreach (string name in twain.SourceNames)
            {
                cboSource.Items.Add(name);
            }
            JObject localpage = JSONHelper.ReadJson(Application.StartupPath + "\\Config\\LocalPage.json");
            // The saved name is tried first, then the default source; a name no longer in the list
            // makes IndexOf return -1, which leaves nothing selected.
            cboSource.SelectedIndex = cboSource.Items.IndexOf(localpage.Value<string>("ScanSource") ?? twain.DefaultSourceName ?? "");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (cboSource.SelectedIndex < 0)
            {
                BzMsg.ShowErr("请选择扫描仪");
                return;
            }
            string file = Application.StartupPath + "\\Config\\LocalPage.json";
            // The file is read again just before writing, so its other keys are kept and only
            // ScanSource is replaced.
            JObject localpage = JSONHelper.ReadJson(file);
            localpage["ScanSource"] = cboSource.SelectedItem.ToString();
            JSONHelper.WriteJson(file, localpage);
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
