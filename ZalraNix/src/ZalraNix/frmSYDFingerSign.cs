/*
 * Shows a small form that reads one fingerprint from a device driven through BzSHYFinger and
 * checks it against the signed-in user's stored template. Load opens the device and adds a title
 * suffix chosen by TypeID. The button runs DoGetImg, which awaits GetImg on a pool thread, where
 * the device writes a bitmap file and returns the template string. The template is then matched
 * against the first record from GetMyFinger. On a match, a sign record is posted for TypeID 1 or
 * 2, UserId and IsCheck are set and the form closes. Closing the form always closes the device.
 */
using ZalraNix.Helper;
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace ZalraNix
{
    /// <summary>
    /// 上元动指纹登记
    /// </summary>
    public class frmSYDFingerSign : BaseForm
    {
        /// <summary>
        /// Reset to false by each button click and set true only after a successful match, right
        /// before Close, so it tells whether the last attempt passed.
        /// </summary>
        public bool IsCheck;
        /// <summary>
        /// Taken from the first GetMyFinger record on a match; it is left unchanged when the match
        /// fails.
        /// </summary>
        public int UserId { get; set; }

        private IContainer components;
        internal PictureBox P3;
        private Label label1;
        private Button btnBegin;

        public int TypeID { get; set; }


        public frmSYDFingerSign()
        {
            InitializeComponent();
        }

        private void frmSYDFingerSign_Load(object sender, EventArgs e)
        {
            // A failed open only reports; the button stays enabled, so a click still tries to
            // capture.
            if (!BzSHYFinger.FU_OpenDevice())
            {
                BzMsg.ShowMsg("打开设备失败");
                label1.Text = "设备打开失败";
            }
            else
            {
                label1.Text = "设备已打开";
            }
            // 0 means verify, 1 sign-in and 2 sign-out; any other value adds no suffix, but
            // DoGetImg still posts a sign record because it is nonzero.
            switch (TypeID)
            {
                case 0:
                    this.Text = this.Text + "-指纹验证";
                    break;
                case 1:
                    this.Text = this.Text + "-签到";
                    break;
                case 2:
                    this.Text = this.Text + "-签退";
                    break;
            }
        }

        //获取图片
        private Task<FingerVo> GetImg()
        {
            // Runs the blocking device call off the UI thread; DoGetImg awaits this and resumes on
            // the UI thread.
            return Task.Run(() =>
            {
                FingerVo m = new FingerVo();
                string path = Application.StartupPath + @"\SCANFILE\";
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // The name is a timestamp to the second followed by GenerateRandom(8), so two
                // captures in the same second are unlikely to collide.
                string filepath = path + DateTime.Now.ToString("yyyyMMddHHmmss")+BzNumber.GenerateRandom(8)+ ".bmp";
              // DoGetImg treats a null or empty pimg as a failed capture.
              m.pimg=  BzSHYFinger.FU_GetImage(filepath);
                if (File.Exists(filepath))
                    m.img = Image.FromStream(new MemoryStream(File.ReadAllBytes(filepath)));
                return m;
            });
        }

        private void btnBegin_Click(object sender, EventArgs e)
        {
            IsCheck = false;
            // Blocks overlapping captures; DoGetImg enables the button again once the await
            // finishes.
            btnBegin.Enabled = false;
            label1.Text = "等待指纹输入";
            DoGetImg();
        }

       async void DoGetImg()
        {
           FingerVo img= await GetImg();
            btnBegin.Enabled = true;
            label1.Text = "设备已打开";
            // Disposes the previous image before replacing it, so repeated attempts do not pile up
            // image handles.
            P3.Image?.Dispose();
            P3.Image = img.img;
            if (string.IsNullOrEmpty(img.pimg))
            {
                BzMsg.ShowMsg("指纹录入失败");
                return;
            }
            // Only list[0] is compared, so a user with several stored templates is checked against
            // the first one only.
            List<UserFingerVo> list = BzAjax.RequestApi<List<UserFingerVo>>("/Retail/User/GetMyFinger", "");
            if (list.Count == 0)
            {
                BzMsg.ShowErr("请先登记指纹");
                return;
            }
            // Both templates become bytes through the system default code page before matching.
            if (BzSHYFinger.XtMatchEx(Encoding.Default.GetBytes(list[0].Finger), Encoding.Default.GetBytes(img.pimg), 3))
            {
                JObject o = new JObject();
                o.Add("Type", TypeID);
                //全部都要传送到服务器去
                if (TypeID != 0)
                {
                    // The request body carries only Type, with no template.
                    BzAjax.RequestApi<int>("/Retail/PharmacistSign/Insert", o.ToString());
                }
                switch (TypeID)
                {
                    //验证
                    case 0:
                        BzMsg.ShowMsg("身份成功");
                        break;

                    //签到
                    case 1:
                        BzMsg.ShowMsg("签到成功");
                        break;

                    //签退
                    case 2:
                        BzMsg.ShowMsg("签退成功");
                        break;
                }
                UserId = list[0].UserId;
                IsCheck = true;
                Close();
            }
            else
            {
                BzMsg.ShowErr("验证失败,请重新输入指纹");
            }
        }

        private void frmSYDFingerSign_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs on every close path, including the Close after a successful match.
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

        private void InitializeComponent()
        {
            this.P3 = new PictureBox();
            this.label1 = new Label();
            this.btnBegin = new Button();
            ((ISupportInitialize)(this.P3)).BeginInit();
            this.SuspendLayout();
            // 
            // P3
            // 
            this.P3.BackgroundImage = Properties.Resources.b_swipe;
            this.P3.BackgroundImageLayout = ImageLayout.Stretch;
            this.P3.BorderStyle = BorderStyle.Fixed3D;
            this.P3.InitialImage = Properties.Resources.b_swipe;
            this.P3.Location = new Point(47, 22);
            this.P3.Margin = new Padding(2);
            this.P3.Name = "P3";
            this.P3.Size = new Size(83, 135);
            this.P3.SizeMode = PictureBoxSizeMode.Zoom;
            this.P3.TabIndex = 20;
            this.P3.TabStop = false;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(56, 174);
            this.label1.Name = "label1";
            this.label1.Size = new Size(41, 12);
            this.label1.TabIndex = 21;
            this.label1.Text = "label1";
            // 
            // btnBegin
            // 
            this.btnBegin.Location = new Point(51, 195);
            this.btnBegin.Name = "btnBegin";
            this.btnBegin.Size = new Size(75, 23);
            this.btnBegin.TabIndex = 22;
            this.btnBegin.Text = "开始登记";
            this.btnBegin.UseVisualStyleBackColor = true;
            this.btnBegin.Click += new EventHandler(this.btnBegin_Click);
            // 
            // frmSYDFingerSign
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(176, 230);
            this.Controls.Add(this.btnBegin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.P3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSYDFingerSign";
            this.Text = "指纹登记";
            this.FormClosing += new FormClosingEventHandler(this.frmSYDFingerSign_FormClosing);
            this.Load += new EventHandler(this.frmSYDFingerSign_Load);
            ((ISupportInitialize)(this.P3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
