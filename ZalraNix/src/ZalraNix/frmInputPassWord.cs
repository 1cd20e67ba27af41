/*
 * Collects a masked password in a small fixed dialog. OK copies the text to PassWord and sets
 * DialogResult.OK, which closes a modal dialog. Cancel and Escape return Cancel and leave PassWord
 * null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 输入密码
    /// </summary>
    public class frmInputPassWord : BaseForm
    {
        private Label lblPassWord;
        private TextBox txtPassWord;
        private Button btnOk;
        private Button btnCancel;

        /// <summary>
        /// 确定时输入的密码
        /// </summary>
        public string PassWord { get; private set; }

        public frmInputPassWord()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            PassWord = txtPassWord.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.lblPassWord = new Label();
            this.txtPassWord = new TextBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblPassWord.Text = "请输入密码：";
            this.lblPassWord.AutoSize = true;
            this.lblPassWord.Location = new Point(12, 18);
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Location = new Point(96, 15);
            this.txtPassWord.Size = new Size(180, 21);
            this.txtPassWord.Name = "txtPassWord";
            this.btnOk.Text = "确定";
            this.btnOk.Location = new Point(120, 50);
            this.btnOk.Size = new Size(75, 25);
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Text = "取消";
            this.btnCancel.Location = new Point(201, 50);
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.ClientSize = new Size(290, 88);
            this.Controls.Add(this.lblPassWord);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmInputPassWord";
            this.Text = "输入密码";
            this.ResumeLayout(false);
        }
    }
}
