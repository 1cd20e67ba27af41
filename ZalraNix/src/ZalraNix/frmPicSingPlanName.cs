/*
 * Asks for a plan name: OK closes with the trimmed text in PlanName, Cancel closes leaving it
 * empty, so a caller cannot tell a blank entry from a cancel.
 */
using System;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 输入签名方案名称；取消时 PlanName 为空
    /// </summary>
    public partial class frmPicSingPlanName : BaseForm
    {
        /// <summary>
        /// 方案名称
        /// </summary>
        public string PlanName { get; private set; } = "";

        public frmPicSingPlanName()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            PlanName = txtPlanName.Text.Trim();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
