/*
 * Enrolls a fingerprint for the user in UserId. On load it detects the reader. The begin button
 * captures three samples in turn on a worker thread and keeps each sample's feature string in the
 * Tag of P1, P2 and P3. The check button merges the three tags into a template in FingerTz and
 * compares it with every stored fingerprint from the server; any match empties FingerTz. Save
 * needs a non-empty FingerTz, so the order is begin, check, then save, while clear resets the
 * tags, labels and template.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraNix
{
    public class frmZZSaveFinger : BaseForm
    {
        /// <summary>
        /// True while a capture sequence runs; a second begin click in that time shows an error
        /// instead of starting overlapping reads.
        /// </summary>
        private bool IsCheckIng;
        private IContainer components;
        internal Button btnClose;
        internal Button btnSave;
        internal Label Label8;
        internal Label LblMsg;
        internal Label L3;
        internal Label L2;
        internal Label L1;
        internal Button btnCheckFinger;
        internal Button btnClearFinger;
        internal PictureBox P3;
        internal PictureBox P2;
        internal PictureBox P1;
        internal Label Label2;
        internal Label Label1;
        internal PictureBox PictureBox1;
        internal Button btnBeginCheck;
        internal Panel Panel1;
        private ComboBox comType;
        /// <summary>
        /// Set by the caller before the form opens; used to skip the user's own stored prints and
        /// sent on save.
        /// </summary>
        public int UserId { get; set; }

        public frmZZSaveFinger()
        {
            InitializeComponent();
        }

        private void frmSYDFingerSign_Load(object sender, EventArgs e)
        {
            // Starting at index 0 keeps the saved Type in the range 1 to 10, since save sends
            // SelectedIndex + 1.
            comType.SelectedIndex = 0;
            if (!BzZZFinger.FPIDevDetect())
            {
                DalriZa.BzMsg.ShowMsg("打开设备失败");
                return;
            }
            LblMsg.Text = "设备已打开，请点击开始登记，登记指纹信息";
        }


        private void btnBeginCheck_Click(object sender, EventArgs e)
        {
            DoGetImg();
        }

        /// <summary>
        /// Because each GetImg is awaited, the control updates after it run back on the form's
        /// thread. Each of the three stages ends the sequence on failure, resets IsCheckIng and
        /// leaves the later tags null.
        /// </summary>
        private async void DoGetImg()
        {
            if (!IsCheckIng)
            {
                // Emptying FingerTz and the tags first means a template from earlier samples
                // cannot be saved alongside new ones.
                FingerTz = "";
                P1.Tag = P2.Tag = P3.Tag = null;
                IsCheckIng = true;
                L1.Text = "扫描指纹";
                LblMsg.Text = "请扫描第一个样本的指纹";
                var c = await GetImg();
                // Each capture yields a new image, so the one it replaces is disposed.
                P1.Image?.Dispose();
                P1.Image = c.img;
                if (!string.IsNullOrEmpty(c.pimg))
                {
                    P1.Tag = c.pimg;
                    L1.Text = "成功";
                    LblMsg.Text = "请扫描第二个样本的指纹";
                    L2.Text = "扫描指纹";
                }
                else
                {
                    L1.Text = "失败";
                    LblMsg.Text = "请点击清空,并重新开始验证";
                    IsCheckIng = false;
                    return;
                }
                c = await GetImg();
                P2.Image?.Dispose();
                P2.Image = c.img;
                if (!string.IsNullOrEmpty(c.pimg))
                {
                    P2.Tag = c.pimg;
                    L2.Text = "成功";
                    LblMsg.Text = "请扫描第三个样本的指纹";
                    L3.Text = "扫描指纹";
                }
                else
                {
                    L2.Text = "失败";
                    LblMsg.Text = "请点击清空,并重新开始验证";
                    IsCheckIng = false;
                    return;
                }
                c = await GetImg();
                P3.Image?.Dispose();
                P3.Image = c.img;
                if (!string.IsNullOrEmpty(c.pimg))
                {
                    P3.Tag = c.pimg;
                    L3.Text = "成功";
                    LblMsg.Text = "请点击验证";
                }
                else
                {
                    // A failed third sample still falls through to reset IsCheckIng below.
                    L3.Text = "失败";
                    LblMsg.Text = "请点击清空,并重新开始验证";
                }
                IsCheckIng = false;
            }
            else
            {
                DalriZa.BzMsg.ShowErr("正在输入过程中，请勿重复操作");
            }
        }

        private System.Threading.Tasks.Task<FingerVo> GetImg()
        {
            // The blocking device read runs on a pool thread so the form stays responsive while
            // waiting for a finger.
            return System.Threading.Tasks.Task.Run(() => BzZZFinger.GetImg());
        }

        /// <summary>
        /// Empty means there is no template to save; only a check with no match leaves it filled.
        /// </summary>
        public string FingerTz { get; set; }
        private void btnCheckFinger_Click(object sender, EventArgs e)
        {
            // A tag left null by a failed capture is passed on as null; the result is judged only
            // by whether it is empty.
            FingerTz = BzZZFinger.FPIFeatureToTemplate((string)P1.Tag, (string)P2.Tag, (string)P3.Tag);
            if (!string.IsNullOrEmpty(FingerTz))
            {
                System.Text.Encoding.Default.GetBytes(FingerTz);
                JObject jo = new JObject();
                jo.Add("Id", 0);
                var list = DalriZa.BzAjax.RequestApi<List<UserFingerVo>>("/Retail/User/GetUserFingerList", jo.ToString());
                foreach (var item in list)
                {
                    // Skipping this user's own entries keeps a re-enrollment from matching the
                    // user's earlier fingerprint.
                    if (item.UserId == UserId)
                        continue;

                    System.Text.Encoding.Default.GetBytes(item.Finger);
                    if (BzZZFinger.FPIFpMatch(FingerTz, item.Finger))
                    {
                        DalriZa.BzMsg.ShowErr("系统检测到：指纹库中存在相同生物指纹信息");
                        // The loop goes on after a match, so later matches show the same error
                        // again.
                        FingerTz = "";
                    }
                }
            }

            if (!string.IsNullOrEmpty(FingerTz))
            {
                DalriZa.BzMsg.ShowMsg("指纹验证成功");
            }
            else
            {
                DalriZa.BzMsg.ShowMsg("指纹验证失败");
            }
        }



        private void btnClearFinger_Click(object sender, EventArgs e)
        {
            P1.Image = Properties.Resources.b_swipe;
            P2.Image = Properties.Resources.b_swipe;
            P3.Image = Properties.Resources.b_swipe;
            L1.Text = "";
            L2.Text = "";
            L3.Text = "";
            P1.Tag = P2.Tag = P3.Tag = null;
            FingerTz = "";
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FingerTz))
            {
                DalriZa.BzMsg.ShowErr("请先录入指纹");
                return;
            }
            var jo= new JObject();
            jo.Add("UserId", UserId);
            jo.Add("Finger", FingerTz);
            // The combo list order defines the type, e.g. index 5 sends Type 6.
            jo.Add("Type", comType.SelectedIndex + 1);
            DalriZa.BzAjax.RequestApi<int>("/Retail/User/SaveUserFingerList", jo.ToString());
            DalriZa.BzMsg.ShowMsg("已成功存储。");
            Close();
        }

        private void frmSYDFingerSign_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path, including the close button and after a save.
            BzSHYFinger.FU_CloseDevice();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout; the ten finger names in comType fix the Type numbers, and the Click,
        /// Load and FormClosing handlers are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            btnClose = new Button();
            btnSave = new Button();
            Label8 = new Label();
            LblMsg = new Label();
            L3 = new Label();
            L2 = new Label();
            L1 = new Label();
            btnCheckFinger = new Button();
            btnClearFinger = new Button();
            Label2 = new Label();
            Label1 = new Label();
            btnBeginCheck = new Button();
            Panel1 = new Panel();
            PictureBox1 = new PictureBox();
            P3 = new PictureBox();
            P2 = new PictureBox();
            P1 = new PictureBox();
            comType = new ComboBox();
            Panel1.SuspendLayout();
            ((ISupportInitialize)PictureBox1).BeginInit();
            ((ISupportInitialize)P3).BeginInit();
            ((ISupportInitialize)P2).BeginInit();
            ((ISupportInitialize)P1).BeginInit();
            SuspendLayout();
            // 
            // btnClose
            // 
            btnClose.Location = new Point(331, 325);
            btnClose.Margin = new Padding(2);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(40, 22);
            btnClose.TabIndex = 31;
            btnClose.Text = "关闭";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // btnSave
            // 
            btnSave.Location = new Point(231, 325);
            btnSave.Margin = new Padding(2);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(95, 22);
            btnSave.TabIndex = 30;
            btnSave.Text = "保存 ";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // Label8
            // 
            Label8.BackColor = SystemColors.AppWorkspace;
            Label8.BorderStyle = BorderStyle.Fixed3D;
            Label8.Location = new Point(0, 318);
            Label8.Margin = new Padding(2, 0, 2, 0);
            Label8.Name = "Label8";
            Label8.Size = new Size(472, 1);
            Label8.TabIndex = 29;
            Label8.Text = "Label8";
            // 
            // LblMsg
            // 
            LblMsg.BorderStyle = BorderStyle.Fixed3D;
            LblMsg.Location = new Point(14, 250);
            LblMsg.Margin = new Padding(2, 0, 2, 0);
            LblMsg.Name = "LblMsg";
            LblMsg.Size = new Size(256, 56);
            LblMsg.TabIndex = 28;
            LblMsg.Text = "按\"再试一次\"重新练习\r\n         或者按\"提交\"保存射频型活体指纹识别生物信息";
            LblMsg.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // L3
            // 
            L3.BorderStyle = BorderStyle.Fixed3D;
            L3.Location = new Point(187, 186);
            L3.Margin = new Padding(2, 0, 2, 0);
            L3.Name = "L3";
            L3.Size = new Size(83, 56);
            L3.TabIndex = 26;
            L3.Text = "Label5";
            L3.TextAlign = ContentAlignment.TopCenter;
            // 
            // L2
            // 
            L2.BorderStyle = BorderStyle.Fixed3D;
            L2.Location = new Point(99, 186);
            L2.Margin = new Padding(2, 0, 2, 0);
            L2.Name = "L2";
            L2.Size = new Size(83, 56);
            L2.TabIndex = 25;
            L2.Text = "Label4";
            L2.TextAlign = ContentAlignment.TopCenter;
            // 
            // L1
            // 
            L1.BorderStyle = BorderStyle.Fixed3D;
            L1.Location = new Point(14, 186);
            L1.Margin = new Padding(2, 0, 2, 0);
            L1.Name = "L1";
            L1.Size = new Size(83, 56);
            L1.TabIndex = 24;
            L1.Text = "Label3";
            L1.TextAlign = ContentAlignment.TopCenter;
            // 
            // btnCheckFinger
            // 
            btnCheckFinger.Location = new Point(283, 116);
            btnCheckFinger.Margin = new Padding(2);
            btnCheckFinger.Name = "btnCheckFinger";
            btnCheckFinger.Size = new Size(86, 24);
            btnCheckFinger.TabIndex = 23;
            btnCheckFinger.Text = "验证";
            btnCheckFinger.UseVisualStyleBackColor = true;
            btnCheckFinger.Click += btnCheckFinger_Click;
            // 
            // btnClearFinger
            // 
            btnClearFinger.Location = new Point(283, 86);
            btnClearFinger.Margin = new Padding(2);
            btnClearFinger.Name = "btnClearFinger";
            btnClearFinger.Size = new Size(86, 24);
            btnClearFinger.TabIndex = 22;
            btnClearFinger.Text = "清空";
            btnClearFinger.UseVisualStyleBackColor = true;
            btnClearFinger.Click += btnClearFinger_Click;
            // 
            // Label2
            // 
            Label2.AutoSize = true;
            Label2.ForeColor = Color.White;
            Label2.Location = new Point(44, 22);
            Label2.Margin = new Padding(2, 0, 2, 0);
            Label2.Name = "Label2";
            Label2.Size = new Size(161, 12);
            Label2.TabIndex = 2;
            Label2.Text = "反复输入指纹进行识别和登记";
            // 
            // Label1
            // 
            Label1.AutoSize = true;
            Label1.Font = new Font("宋体", 9F, FontStyle.Bold, GraphicsUnit.Point, 134);
            Label1.ForeColor = Color.White;
            Label1.Location = new Point(20, 7);
            Label1.Margin = new Padding(2, 0, 2, 0);
            Label1.Name = "Label1";
            Label1.Size = new Size(31, 12);
            Label1.TabIndex = 1;
            Label1.Text = "指纹";
            // 
            // btnBeginCheck
            // 
            btnBeginCheck.Location = new Point(283, 55);
            btnBeginCheck.Margin = new Padding(2);
            btnBeginCheck.Name = "btnBeginCheck";
            btnBeginCheck.Size = new Size(86, 24);
            btnBeginCheck.TabIndex = 21;
            btnBeginCheck.Text = "开始登记";
            btnBeginCheck.UseVisualStyleBackColor = true;
            btnBeginCheck.Click += btnBeginCheck_Click;
            // 
            // Panel1
            // 
            Panel1.BackColor = Color.Black;
            Panel1.Controls.Add(Label2);
            Panel1.Controls.Add(Label1);
            Panel1.Controls.Add(PictureBox1);
            Panel1.Dock = DockStyle.Top;
            Panel1.Location = new Point(0, 0);
            Panel1.Margin = new Padding(2);
            Panel1.Name = "Panel1";
            Panel1.Size = new Size(381, 42);
            Panel1.TabIndex = 16;
            // 
            // PictureBox1
            // 
            PictureBox1.Image = Properties.Resources.wizardh;
            PictureBox1.Location = new Point(337, 3);
            PictureBox1.Margin = new Padding(2);
            PictureBox1.Name = "PictureBox1";
            PictureBox1.Size = new Size(34, 37);
            PictureBox1.TabIndex = 0;
            PictureBox1.TabStop = false;
            // 
            // P3
            // 
            P3.BackgroundImage = Properties.Resources.b_swipe;
            P3.BackgroundImageLayout = ImageLayout.Stretch;
            P3.BorderStyle = BorderStyle.Fixed3D;
            P3.InitialImage = Properties.Resources.b_swipe;
            P3.Location = new Point(187, 50);
            P3.Margin = new Padding(2);
            P3.Name = "P3";
            P3.Size = new Size(83, 135);
            P3.SizeMode = PictureBoxSizeMode.Zoom;
            P3.TabIndex = 19;
            P3.TabStop = false;
            // 
            // P2
            // 
            P2.BackgroundImage = Properties.Resources.b_swipe;
            P2.BackgroundImageLayout = ImageLayout.Stretch;
            P2.BorderStyle = BorderStyle.Fixed3D;
            P2.InitialImage = Properties.Resources.b_swipe;
            P2.Location = new Point(100, 50);
            P2.Margin = new Padding(2);
            P2.Name = "P2";
            P2.Size = new Size(83, 135);
            P2.SizeMode = PictureBoxSizeMode.Zoom;
            P2.TabIndex = 18;
            P2.TabStop = false;
            // 
            // P1
            // 
            P1.BackgroundImage = Properties.Resources.b_swipe;
            P1.BackgroundImageLayout = ImageLayout.Stretch;
            P1.BorderStyle = BorderStyle.Fixed3D;
            P1.ErrorImage = null;
            P1.InitialImage = null;
            P1.Location = new Point(14, 50);
            P1.Margin = new Padding(2);
            P1.Name = "P1";
            P1.Size = new Size(83, 135);
            P1.SizeMode = PictureBoxSizeMode.Zoom;
            P1.TabIndex = 17;
            P1.TabStop = false;
            // 
            // comType
            // 
            comType.DropDownStyle = ComboBoxStyle.DropDownList;
            comType.FormattingEnabled = true;
            comType.Items.AddRange(new object[] {
                "左手小指",
                "左手无名指",
                "左手中指",
                "左手食指",
                "左手拇指",
                "右手拇指",
                "右手食指",
                "右手中指",
                "右手无名指",
                "右手小拇指"});
            comType.Location = new Point(283, 146);
            comType.Name = "comType";
            comType.Size = new Size(86, 20);
            comType.TabIndex = 32;
            // 
            // frmZZSaveFinger
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(381, 353);
            Controls.Add(comType);
            Controls.Add(btnClose);
            Controls.Add(btnSave);
            Controls.Add(Label8);
            Controls.Add(LblMsg);
            Controls.Add(L3);
            Controls.Add(L2);
            Controls.Add(L1);
            Controls.Add(btnCheckFinger);
            Controls.Add(btnClearFinger);
            Controls.Add(P3);
            Controls.Add(P2);
            Controls.Add(P1);
            Controls.Add(btnBeginCheck);
            Controls.Add(Panel1);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmZZSaveFinger";
            Text = "指纹登记";
            FormClosing += frmSYDFingerSign_FormClosing;
            Load += frmSYDFingerSign_Load;
            Panel1.ResumeLayout(false);
            Panel1.PerformLayout();
            ((ISupportInitialize)PictureBox1).EndInit();
            ((ISupportInitialize)P3).EndInit();
            ((ISupportInitialize)P2).EndInit();
            ((ISupportInitialize)P1).EndInit();
            ResumeLayout(false);
        }
    }
}
