/*
 * Reads one fingerprint from the FingerX control and, depending on TypeID, identifies the user or
 * signs in or out. TypeID 0 compares the reading with every enrolled fingerprint and stores the
 * UserId of the first match. Other values check the reading against the current user's own
 * fingerprint and then post a sign record of that type. IsCheck is true only when the form closes
 * after success, and subclasses set device options in OpenDevice.
 */
using AxLorvoNo;
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 指纹签到、签退与验证（FingerX 控件），流程与 frmZZFingerSign 相同
    /// </summary>
    public class frmFingerSign : BaseForm
    {
        /// <summary>
        /// Reset on every attempt; callers read it after the form closes to learn whether the
        /// fingerprint passed.
        /// </summary>
        public bool IsCheck;
        internal AxFingerX axFingerX1;
        internal PictureBox P3;
        private Label label1;
        private Button btnBegin;

        public int TypeID { get; set; }
        public int UserId { get; set; }

        public frmFingerSign()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A hook that runs on Load before the label reports the device as open; the base version
        /// does nothing.
        /// </summary>
        protected virtual void OpenDevice()
        {
        }

        private void frmFingerSign_Load(object sender, EventArgs e)
        {
            OpenDevice();
            label1.Text = "设备已打开";
            // Other TypeID values leave the title unchanged; btnBegin then takes the sign path and
            // posts that value as Type.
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

        private bool Match(string a, string b)
        {
            // The control takes both templates by reference as objects, and a positive result
            // counts as a match.
            object src = a, dst = b;
            return Convert.ToInt32(axFingerX1.TELTATROMatch(ref src, ref dst)) > 0;
        }

        private void btnBegin_Click(object sender, EventArgs e)
        {
            IsCheck = false;
            // An empty image code means no fingerprint was read, so nothing is sent.
            string pimg = Convert.ToString(axFingerX1.TELTATROGetImgCode());
            if (string.IsNullOrEmpty(pimg))
            {
                BzMsg.ShowMsg("指纹录入失败");
                return;
            }
            if (TypeID == 0)
            {
                JObject o = new JObject();
                o.Add("Id", 0);
                // Each entry is tested with the stored template first; the first match decides, so
                // when entries duplicate each other the user listed earliest wins.
                List<UserFingerVo> list = BzAjax.RequestApi<List<UserFingerVo>>("/Retail/User/GetUserFingerList", o.ToString());
                if (list.Count == 0)
                {
                    BzMsg.ShowErr("请先登记指纹");
                    return;
                }
                foreach (var item in list)
                {
                    if (Match(item.Finger, pimg))
                    {
                        UserId = item.UserId;
                        IsCheck = true;
                        Close();
                        return;
                    }
                }
                BzMsg.ShowErr("未找到匹配的指纹信息");
            }
            else
            {
                // Only the first returned entry is compared, even if more entries come back.
                List<UserFingerVo> list = BzAjax.RequestApi<List<UserFingerVo>>("/Retail/User/GetMyFinger", "");
                if (list.Count == 0)
                {
                    BzMsg.ShowErr("请先登记指纹");
                    return;
                }
                if (!Match(list[0].Finger, pimg))
                {
                    BzMsg.ShowErr("验证失败,请重新输入指纹");
                    return;
                }
                JObject o = new JObject();
                // The sign record carries the type and the fresh reading, not the stored template.
                o.Add("Type", TypeID);
                o.Add("Finger", pimg);
                BzAjax.RequestApi<int>("/Retail/PharmacistSign/Insert", o.ToString());
                BzMsg.ShowMsg(TypeID == 1 ? "签到成功" : "签退成功");
                IsCheck = true;
                Close();
            }
        }

        private void InitializeComponent()
        {
            this.axFingerX1 = new AxFingerX();
            this.P3 = new PictureBox();
            this.label1 = new Label();
            this.btnBegin = new Button();
            ((ISupportInitialize)(this.axFingerX1)).BeginInit();
            ((ISupportInitialize)(this.P3)).BeginInit();
            this.SuspendLayout();
            this.axFingerX1.Location = new Point(140, 22);
            this.axFingerX1.Name = "axFingerX1";
            this.axFingerX1.Size = new Size(30, 30);
            this.P3.BackgroundImage = Properties.Resources.b_swipe;
            this.P3.BackgroundImageLayout = ImageLayout.Stretch;
            this.P3.BorderStyle = BorderStyle.Fixed3D;
            this.P3.Location = new Point(47, 22);
            this.P3.Size = new Size(83, 135);
            this.P3.SizeMode = PictureBoxSizeMode.Zoom;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(56, 174);
            this.btnBegin.Location = new Point(51, 195);
            this.btnBegin.Size = new Size(75, 23);
            this.btnBegin.Text = "开始登记";
            this.btnBegin.UseVisualStyleBackColor = true;
            this.btnBegin.Click += new EventHandler(this.btnBegin_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(176, 230);
            this.Controls.Add(this.axFingerX1);
            this.Controls.Add(this.btnBegin);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.P3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFingerSign";
            this.Text = "指纹登记";
            this.Load += new EventHandler(this.frmFingerSign_Load);
            ((ISupportInitialize)(this.axFingerX1)).EndInit();
            ((ISupportInitialize)(this.P3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
