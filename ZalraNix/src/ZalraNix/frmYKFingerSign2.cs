/*
 * Identifies a fingerprint through the ZKFinger SDK (zkfp2) and, depending on TypeID, either finds
 * which user it belongs to or checks it against the current user and records a sign-in or
 * sign-out. Load resets every buffer and counter, then linkzk initializes the SDK, opens device 0,
 * creates the matching DB handle and sizes the image buffer from the device's width and height.
 * The button awaits DoCapture on a pool thread, which polls AcquireFingerprint until a print
 * arrives or bIsTimeToDie is set. The template is left in the shared CapTmp field, which
 * FPIFpMatch compares against stored templates. Closing runs bnClose, which stops the polling,
 * then frees the DB handle, closes the device and terminates the SDK.
 */
using ZalraNix.Helper;
using ZalraNix.指纹扩展;
using DalriZa;
using libzkfpcsharp;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace ZalraNix
{
    public class frmYKFingerSign2 : BaseForm
    {
        public bool IsCheck;

        /// <summary>
        /// Zero until OpenDevice succeeds, and zeroed again when it is closed.
        /// </summary>
        private IntPtr mDevHandle;
        private IntPtr mDBHandle;
        private IntPtr FormHandle;
        /// <summary>
        /// Set by bnClose to end DoCapture's polling loop.
        /// </summary>
        private bool bIsTimeToDie;
        private bool IsRegister;
        private bool bIdentify;
        /// <summary>
        /// Raw image pixels, width × height bytes, allocated in linkzk once the size is known.
        /// </summary>
        private byte[] FPBuffer;
        private int RegisterCount;
        private int REGISTER_FINGER_COUNT;
        /// <summary>
        /// The outer array is created in Load and its three 2048-byte rows are filled in linkzk.
        /// </summary>
        private byte[][] RegTmps;
        private byte[] RegTmp;
        /// <summary>
        /// Template from the most recent capture; FPIFpMatch reads it, so it must be filled by
        /// DoCapture before any match.
        /// </summary>
        private byte[] CapTmp;
        /// <summary>
        /// Capacity passed to AcquireFingerprint; after a successful call it holds the template's
        /// actual length.
        /// </summary>
        private int cbCapTmp;
        private int cbRegTmp;
        private int iFid;
        private int mfpWidth;
        private int mfpHeight;
        private const int MESSAGE_CAPTURED_OK = 1030;
        /// <summary>
        /// Cleared by the button and set only when DoCapture gets a print; DoGetImg uses it to
        /// detect a failed capture.
        /// </summary>
        private bool IsSuccess;
        private IContainer components;
        internal PictureBox P3;
        private Label label1;
        private Button btnBegin;
        public int TypeID { get; set; }
        public int UserId { get; set; }

        public frmYKFingerSign2()
        {
            InitializeComponent();          
        }

        /// <summary>
        /// 指纹仪初始化
        /// </summary>
        /// <returns></returns>
        private bool Inits()
        {
            int ret = zkfperrdef.ZKFP_ERR_OK;
            bool b;
            // The assignment inside the test keeps the SDK's return code for the error message.
            if ((ret = zkfp2.Init()) == zkfperrdef.ZKFP_ERR_OK)
            {
                int nCount = zkfp2.GetDeviceCount();
                if (nCount > 0)
                {
                    b = true;

                }
                else
                {
                    // With no device attached, the SDK is shut down again before reporting; linkzk
                    // then closes the form.
                    zkfp2.Terminate();
                    BzMsg.ShowMsg("没有指纹仪连接!");
                    b = false;
                }
            }
            else
            {
                BzMsg.ShowMsg("初始化失败, ret=" + ret + " !");
                b = false;
            }
            return b;
        }

        //指纹设备初始化
        private void linkzk()
        {
            if (Inits())
            {
                int ret = zkfp.ZKFP_ERR_OK;

                // Open
                mDevHandle = zkfp2.OpenDevice(0);
                if (IntPtr.Zero == mDevHandle)
                {
                    MessageBox.Show("指纹仪打开失败");
                    Close();
                    return;
                }
                // The DB handle is required by DBMatch in FPIFpMatch.
                mDBHandle = zkfp2.DBInit();
                if (IntPtr.Zero == mDBHandle)
                {
                    MessageBox.Show("初始化算法库失败！");
                    // Undoes the device open, so no handle stays open when the form closes early.
                    zkfp2.CloseDevice(mDevHandle);
                    mDevHandle = IntPtr.Zero;
                    Close();
                    return;
                }
                RegisterCount = 0;
                cbRegTmp = 0;
                iFid = 1;
                for (int i = 0; i < 3; i++)
                {
                    RegTmps[i] = new byte[2048];
                }
                //获得描记框的宽高
                byte[] paramValue = new byte[4];
                // size is passed by ref and may be changed by the call, so it is reset to 4 before
                // each read.
                int size = 4;
                zkfp2.GetParameters(mDevHandle, 1, paramValue, ref size);
                zkfp2.ByteArray2Int(paramValue, ref mfpWidth);

                size = 4;
                zkfp2.GetParameters(mDevHandle, 2, paramValue, ref size);
                zkfp2.ByteArray2Int(paramValue, ref mfpHeight);

                // One byte per pixel: for example, 300 × 400 gives 120000 bytes.
                FPBuffer = new byte[mfpWidth * mfpHeight];
                bIsTimeToDie = false;
                label1.Text = "设备已打开";
            }
            else
            {
                // Inits has already shown why it failed.
                Close();
            }
            
        }

        //指纹识别操作
        private FingerVo DoCapture()
        {
            FingerVo m = new FingerVo();
            while (!bIsTimeToDie)
            {
                // Reset on every try because the previous call leaves the actual length here.
                cbCapTmp = 2048;
                // On success the image is in FPBuffer and the template is in CapTmp.
                if (zkfp2.AcquireFingerprint(mDevHandle, FPBuffer, CapTmp, ref cbCapTmp)== zkfp.ZKFP_ERR_OK)
                {
                    MemoryStream ms = new MemoryStream();
                    BitmapFormat.GetBitmap(FPBuffer, mfpWidth, mfpHeight, ref ms);
                    Bitmap bmp = new Bitmap(ms);
                     m.img = bmp;
                    // Only the first cbCapTmp bytes are real template data.
                    m.pimg = Convert.ToBase64String(CapTmp, 0, cbCapTmp);
                    IsSuccess = true;
                    break;
                }
                // Poll interval; bnClose waits long enough for the loop to notice bIsTimeToDie.
                Thread.Sleep(200);
            }
            // If the loop ended through bIsTimeToDie, m is empty and IsSuccess stays false.
            return m;
        }

        bool FPIFpMatch(string ZKFinger)
        {
            byte[] b = Convert.FromBase64String(ZKFinger);
          // Compares the last captured template with the decoded stored one; any positive result
          // counts as a match.
          int r=zkfp2.DBMatch(mDBHandle, CapTmp,b);
            return r > 0;
        }

        /// <summary>
        /// 关闭指纹设备
        /// </summary>
        private void bnClose()
        {
            bIsTimeToDie = true;
            RegisterCount = 0;
            // Gives the pool thread time to leave its loop before the handles it uses are freed.
            Thread.Sleep(1000);
            if (IntPtr.Zero != mDBHandle)
            {
                zkfp2.DBFree(mDBHandle);
                mDBHandle = IntPtr.Zero;
            }
            if (mDevHandle != IntPtr.Zero)
            {
                zkfp2.CloseDevice(mDevHandle);
                mDevHandle = IntPtr.Zero;
            }
            if (mDevHandle != IntPtr.Zero)
            {
                MessageBox.Show("请先关闭设备！");
                return;
            }
            // Pairs with zkfp2.Init in Inits.
            zkfp2.Terminate();
            cbRegTmp = 0;
            IsRegister = false;
        }

        private void frmSYDFingerSign_Load(object sender, EventArgs e)
        {
            mDevHandle = IntPtr.Zero;
            mDBHandle = IntPtr.Zero;
            FormHandle = IntPtr.Zero;
            bIsTimeToDie = false;
            IsRegister = false;
            bIdentify = true;
            RegisterCount = 0;
            REGISTER_FINGER_COUNT = 3;

            // Only the outer array is made here; linkzk allocates the inner rows.
            RegTmps = new byte[3][];
            RegTmp = new byte[2048];
            CapTmp = new byte[2048];
            cbCapTmp = 2048;
            cbRegTmp = 0;
            iFid = 1;
            mfpWidth = 0;
            mfpHeight = 0;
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
            // Runs last, so the buffers above exist before the device is opened.
            linkzk();
        }

        private void btnBegin_Click(object sender, EventArgs e)
        {
            IsCheck = false;
            IsSuccess = false;
            btnBegin.Enabled = false;
            label1.Text = "等待指纹输入";
            DoGetImg();
         
        }

        async void DoGetImg()
        {
            FingerVo img=await GetImg();
            btnBegin.Enabled = true;
            label1.Text = "设备已打开";
            // Checks the flag set by DoCapture rather than the returned object, which is empty on
            // failure.
            if (!IsSuccess)
            {
                BzMsg.ShowMsg("指纹录入失败");
                return;
            }
            P3.Image?.Dispose();
            P3.Image = img.img;
            // Identification: fetches every user's template with Id 0 and takes the first match in
            // list order.
            if (TypeID == 0)
            {//单签看谁的指纹
                JObject o = new JObject();
                o.Add("Id", 0);
              List<UserFingerVo> list= BzAjax.RequestApi<List<UserFingerVo>>("/Retail/User/GetUserFingerList", o.ToString());
                if (list.Count == 0)
                {
                    BzMsg.ShowErr("请先登记指纹");
                    return;
                }
                //先看搜用户
                bool isMatch = false;
                foreach (var item in list)
                {
                    if (FPIFpMatch(item.Finger))
                    {
                        UserId = item.UserId;
                        isMatch = true;
                        break;
                    }
                }
                if (isMatch)
                {
                    IsCheck = true;
                    Close();
                }
                else
                {
                    BzMsg.ShowErr("未找到匹配的指纹信息");
                }
            }
            else
            {
                // Verification against the current user's first stored template only.
                List<UserFingerVo> list = BzAjax.RequestApi<List<UserFingerVo>>("/Retail/User/GetMyFinger", "");
                if (list.Count == 0)
                {
                    BzMsg.ShowErr("请先登记指纹");
                    return;
                }
                if (FPIFpMatch(list[0].Finger))
                {
                    JObject o = new JObject();
                    o.Add("Type", TypeID);
                    // The captured template is sent as base64 along with the sign type.
                    o.Add("Finger", img.pimg);
                    //全部都要传送到服务器去
                    if (TypeID != 0)
                    {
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
                    IsCheck = true;
                    Close();
                }
                else
                {
                    BzMsg.ShowErr("验证失败,请重新输入指纹");
                }
            }

            return;
        }

        //获取图片
        private Task<FingerVo> GetImg()
        {
            // Keeps the blocking polling loop off the UI thread.
            return Task.Run(() =>
            {
                return DoCapture();
            });
        }


        private void frmSYDFingerSign_FormClosing(object sender, FormClosingEventArgs e)
        {
            // bnClose sleeps one second on the UI thread, so closing pauses briefly.
            bnClose();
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
            // frmYKFingerSign2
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
