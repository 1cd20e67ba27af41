/*
 * Drives a fingerprint enrolment dialog whose device work comes from subclasses through
 * OpenDevice, Scan, ToTemplate, Match and CloseDevice. The device opens on Load and closes on
 * FormClosing. Begin scans three samples on a background thread and stores each feature string in
 * its picture box Tag. Verify merges the three Tags into FingerTz and clears it when another
 * user's fingerprint matches. Save posts FingerTz with UserId and the chosen finger, and refuses
 * an empty FingerTz.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 指纹登记窗体的公共部分（与 frmZZSaveFinger 相同的界面与流程）：三次采集，合成模板，
    /// 与其他用户的指纹比对查重，按所选手指保存。各指纹仪的窗体只提供设备相关的几个方法。
    /// </summary>
    public abstract class SaveFingerForm : BaseForm
    {
        /// <summary>
        /// Set while the three-scan loop runs, because a second Begin click can arrive while the
        /// first click awaits a scan; that second click is rejected.
        /// </summary>
        private bool IsCheckIng;
        internal Button btnClose, btnSave, btnCheckFinger, btnClearFinger, btnBeginCheck;
        internal Label LblMsg, L1, L2, L3;
        internal PictureBox P1, P2, P3;
        internal ComboBox comType;
        public int UserId { get; set; }
        /// <summary>
        /// Holds the merged template from Verify; empty means there is no usable fingerprint.
        /// Begin, Clear and a duplicate match all reset it.
        /// </summary>
        public string FingerTz { get; set; }

        /// <summary>打开设备</summary>
        protected abstract bool OpenDevice();
        /// <summary>采集一次指纹（阻塞，在后台线程调用）：pimg 为空表示采集失败</summary>
        protected abstract FingerVo Scan();
        /// <summary>三次特征合成模板，失败返回空</summary>
        protected abstract string ToTemplate(string f1, string f2, string f3);
        /// <summary>比对两个指纹</summary>
        protected abstract bool Match(string a, string b);
        /// <summary>关闭设备</summary>
        protected abstract void CloseDevice();

        protected SaveFingerForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selects the first finger before opening the device, so Type defaults to 1. If opening
        /// fails, a message is shown and the form stays open.
        /// </summary>
        private void SaveFingerForm_Load(object sender, EventArgs e)
        {
            comType.SelectedIndex = 0;
            if (!OpenDevice())
            {
                DalriZa.BzMsg.ShowMsg("打开设备失败");
                return;
            }
            LblMsg.Text = "设备已打开，请点击开始登记，登记指纹信息";
        }

        private async void btnBeginCheck_Click(object sender, EventArgs e)
        {
            if (IsCheckIng)
            {
                DalriZa.BzMsg.ShowErr("正在输入过程中，请勿重复操作");
                return;
            }
            // Clearing the previous template forces a new Verify after every rescan.
            FingerTz = "";
            IsCheckIng = true;
            PictureBox[] ps = { P1, P2, P3 };
            Label[] ls = { L1, L2, L3 };
            string[] next = { "请扫描第二个样本的指纹", "请扫描第三个样本的指纹", "请点击验证" };
            // Old feature strings are dropped so that a partial run cannot pass stale samples to
            // Verify.
            foreach (var p in ps)
                p.Tag = null;
            L1.Text = "扫描指纹";
            LblMsg.Text = "请扫描第一个样本的指纹";
            for (int i = 0; i < 3; i++)
            {
                // Scan blocks, so it runs on the thread pool; the rest of the loop resumes on the
                // UI thread.
                var c = await Task.Run(() => Scan());
                // The form may have been closed during the wait, so the loop stops without
                // touching disposed controls.
                if (IsDisposed)
                    return;
                // Dispose the previous sample image before replacing it.
                ps[i].Image?.Dispose();
                ps[i].Image = c.img;
                ps[i].Tag = c.pimg;
                // Example: if the second scan returns an empty pimg, L2 shows failure, the loop
                // stops and P3.Tag stays null, so ToTemplate later receives a null third sample.
                if (!string.IsNullOrEmpty(c.pimg))
                {
                    ls[i].Text = "成功";
                    LblMsg.Text = next[i];
                    // After the third success there is no next label to set; next[2] points the
                    // user to Verify instead.
                    if (i < 2)
                        ls[i + 1].Text = "扫描指纹";
                }
                else
                {
                    ls[i].Text = "失败";
                    LblMsg.Text = "请点击清空,并重新开始验证";
                    break;
                }
            }
            IsCheckIng = false;
        }

        private void btnCheckFinger_Click(object sender, EventArgs e)
        {
            // The Tags hold the feature strings from Begin, or null for samples that were never
            // scanned.
            FingerTz = ToTemplate((string)P1.Tag, (string)P2.Tag, (string)P3.Tag);
            if (!string.IsNullOrEmpty(FingerTz))
            {
                JObject jo = new JObject();
                jo.Add("Id", 0);
                // Fetches the enrolled list, sent with Id 0, so the new template can be compared
                // with each entry.
                var list = DalriZa.BzAjax.RequestApi<List<UserFingerVo>>("/Retail/User/GetUserFingerList", jo.ToString());
                foreach (var item in list)
                {
                    // 跳过本人已登记的指纹，重新登记同一手指不算重复
                    if (item.UserId == UserId)
                        continue;
                    // The first match with another user rejects the template by clearing FingerTz,
                    // which also blocks Save.
                    if (Match(FingerTz, item.Finger))
                    {
                        DalriZa.BzMsg.ShowErr("系统检测到：指纹库中存在相同生物指纹信息");
                        FingerTz = "";
                        break;
                    }
                }
            }
            // One message reports both outcomes: a failed merge and a duplicate both leave
            // FingerTz empty.
            DalriZa.BzMsg.ShowMsg(string.IsNullOrEmpty(FingerTz) ? "指纹验证失败" : "指纹验证成功");
        }

        /// <summary>
        /// Restores the placeholder image and empties the Tags, labels and template, so the next
        /// Begin starts from a clean state.
        /// </summary>
        private void btnClearFinger_Click(object sender, EventArgs e)
        {
            foreach (var p in new[] { P1, P2, P3 })
            {
                p.Image = Properties.Resources.b_swipe;
                p.Tag = null;
            }
            L1.Text = L2.Text = L3.Text = "";
            FingerTz = "";
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(FingerTz))
            {
                DalriZa.BzMsg.ShowErr("请先录入指纹");
                return;
            }
            // The payload holds UserId, the merged template and the finger number, which runs from
            // 1 to 10 across the ten comType entries.
            var jo = new JObject();
            jo.Add("UserId", UserId);
            jo.Add("Finger", FingerTz);
            // 下标从 0 开始，Type 从 1 开始
            jo.Add("Type", comType.SelectedIndex + 1);
            DalriZa.BzAjax.RequestApi<int>("/Retail/User/SaveUserFingerList", jo.ToString());
            DalriZa.BzMsg.ShowMsg("已成功存储。");
            Close();
        }

        /// <summary>
        /// Builds the controls in code and wires CloseDevice to FormClosing and the Load handler,
        /// so each subclass device opens when the form is shown and is released when it closes.
        /// </summary>
        private void InitializeComponent()
        {
            Panel panel = new Panel { BackColor = Color.Black, Dock = DockStyle.Top, Size = new Size(381, 42) };
            panel.Controls.Add(new Label { AutoSize = true, ForeColor = Color.White, Location = new Point(20, 7), Font = new Font("宋体", 9F, FontStyle.Bold), Text = "指纹" });
            panel.Controls.Add(new Label { AutoSize = true, ForeColor = Color.White, Location = new Point(44, 22), Text = "反复输入指纹进行识别和登记" });
            panel.Controls.Add(new PictureBox { Image = Properties.Resources.wizardh, Location = new Point(337, 3), Size = new Size(34, 37) });
            btnBeginCheck = NewButton("开始登记", 283, 55, 86, btnBeginCheck_Click);
            btnClearFinger = NewButton("清空", 283, 86, 86, btnClearFinger_Click);
            btnCheckFinger = NewButton("验证", 283, 116, 86, btnCheckFinger_Click);
            btnSave = NewButton("保存 ", 231, 325, 95, btnSave_Click);
            btnClose = NewButton("关闭", 331, 325, 40, (s, e) => Close());
            comType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(283, 146), Size = new Size(86, 20) };
            comType.Items.AddRange(new object[] { "左手小指", "左手无名指", "左手中指", "左手食指", "左手拇指", "右手拇指", "右手食指", "右手中指", "右手无名指", "右手小拇指" });
            P1 = NewPicture(14);
            P2 = NewPicture(100);
            P3 = NewPicture(187);
            L1 = NewLabel(14, 186, 83);
            L2 = NewLabel(99, 186, 83);
            L3 = NewLabel(187, 186, 83);
            LblMsg = NewLabel(14, 250, 256);
            LblMsg.TextAlign = ContentAlignment.MiddleCenter;
            Controls.AddRange(new Control[] { comType, btnClose, btnSave, new Label { BorderStyle = BorderStyle.Fixed3D, Location = new Point(0, 318), Size = new Size(472, 1) },
                LblMsg, L3, L2, L1, btnCheckFinger, btnClearFinger, P3, P2, P1, btnBeginCheck, panel });
            ClientSize = new Size(381, 353);
            MaximizeBox = false;
            MinimizeBox = false;
            Text = "指纹登记";
            FormClosing += (s, e) => CloseDevice();
            Load += SaveFingerForm_Load;
        }

        /// <summary>
        /// Creates a button 24 pixels high at the given position, with its Click handler attached.
        /// </summary>
        private static Button NewButton(string text, int x, int y, int width, EventHandler click)
        {
            var b = new Button { Text = text, Location = new Point(x, y), Size = new Size(width, 24), UseVisualStyleBackColor = true };
            b.Click += click;
            return b;
        }

        /// <summary>
        /// Each sample box shows the swipe placeholder as its background and zooms the scanned
        /// image over it.
        /// </summary>
        private static PictureBox NewPicture(int x)
        {
            return new PictureBox { BackgroundImage = Properties.Resources.b_swipe, BackgroundImageLayout = ImageLayout.Stretch, BorderStyle = BorderStyle.Fixed3D,
                Location = new Point(x, 50), Size = new Size(83, 135), SizeMode = PictureBoxSizeMode.Zoom };
        }

        private static Label NewLabel(int x, int y, int width)
        {
            return new Label { BorderStyle = BorderStyle.Fixed3D, Location = new Point(x, y), Size = new Size(width, 56), TextAlign = ContentAlignment.TopCenter };
        }
    }
}
