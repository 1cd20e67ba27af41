/*
 * A camera form that lists capture devices and their capabilities, shows live frames in the
 * preview and adds captured stills to a grid with a check column. Each still can be rotated by an
 * angle from config. Loading sets the device index to 0. That fills the capability list and
 * selects the saved index, and that selection saves the index and connects the camera. Saving
 * stops the camera and writes every checked still as a JPEG, collecting the paths in PicPath. When
 * IsReturnImg is set, it also fills retString with a JSON array of their Base64 text, then closes
 * the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Threading;
using System.Drawing.Imaging;
using Newtonsoft.Json.Linq;
using DalriZa;

namespace ZalraNix
{
    public class ShootingPic : BaseForm
    {
        private WebCamera camera;
        private DeviceCapabilityInfo _DeviceCapabilityInfo;
        private DeviceInfo _DeviceInfo;
        /// <summary>
        /// True only after StartVideo has succeeded. It decides whether CloseVideo is called on
        /// reconnect, on close and on save.
        /// </summary>
        private bool IsOpenCanmera = false;

        /// <summary>
        /// 是否返回图片数据
        /// </summary>
        public bool IsReturnImg = false;
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.DataGridView Dgv;
        internal System.Windows.Forms.DataGridViewCheckBoxColumn flg;
        internal System.Windows.Forms.DataGridViewImageColumn Pic;
        internal System.Windows.Forms.Panel Panel1;
        internal System.Windows.Forms.Button SavePic;
        internal System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Label Label13;
        private System.Windows.Forms.Label Label12;
        private System.Windows.Forms.ComboBox SelectRess;
        private System.Windows.Forms.ComboBox SelectDevs;
        internal System.Windows.Forms.Button BtnConnect;
        internal System.Windows.Forms.Button BtnCamara;
        internal System.Windows.Forms.Panel Panel2;
        internal System.Windows.Forms.Panel Panel3;
        private System.Windows.Forms.PictureBox PicVideo;
        private System.Windows.Forms.Button btnSavePic;
        /// <summary>
        /// Grows by one entry for each checked row saved and is never reset here, so a second save
        /// appends after the first.
        /// </summary>
        public string[] PicPath = new string[0];
        public ShootingPic()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 返回 json 数组，元素为图片的Base64字符串
        /// </summary>
        public string retString
        {
            get;
            set;
        }

        /// <summary>
        /// Static, so a capture on one form instance blocks captures on every other instance.
        /// </summary>
        private static object lockobj = new object();

        #region 窗体事件
        /// <summary>
        /// 窗体加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShootingPic_Load(object sender, EventArgs e)
        {
            LoadCamara();
            Dgv.RowTemplate.Height = 160;
            Dgv.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
            Dgv.CellBorderStyle = DataGridViewCellBorderStyle.None;
        }

        private void BtnConnect_Click(object sender, EventArgs e)
        {
            ///已经链接了摄像头，需要关闭

            if (IsOpenCanmera)
            {
                // Any running stream is closed first, so reconnecting with a new capability
                // restarts the video. If StartVideo then fails, the capture button stays disabled.
                camera.CloseVideo();
                BtnCamara.Enabled = false;
                IsOpenCanmera = false;
            }

            ///链接摄像头
            if (_DeviceInfo != null && _DeviceCapabilityInfo != null && camera.StartVideo(_DeviceInfo, _DeviceCapabilityInfo))
            {
                BtnCamara.Enabled = true;
                IsOpenCanmera = true;
            }
        }
        #endregion
        #region 事件定义
        /// <summary>
        /// 加载摄像头
        /// </summary>
        /// <returns></returns>
        public bool LoadCamara()
        {
            camera = new WebCamera();

            try
            {
                foreach (DeviceInfo device in camera.GetCameras())
                {
                    this.SelectDevs.Items.Add(device);
                }
                //加载事件
                camera.NewFrameEvent += new WebCamera.NewFrameEventHandler(camera_NewFrameEvent);
                //设置默认摄像头
                SelectDevs.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                BzLog.Error(ex.Message, ex);
            }
            return true;
        }

        /// <summary>
        /// 不断刷新图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void camera_NewFrameEvent(Object sender, EventArgs e)
        {
            // The new frame is shown before the old image is disposed, so the PictureBox never
            // holds a disposed image.
            Image img = PicVideo.Image;//释放掉之前的image
            PicVideo.Image = camera.NewFrame;
            if (img != null)
            {
                img.Dispose();
            }
        }
        #endregion
        /// <summary>
        /// 拍摄按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnCamara_Click(object sender, EventArgs e)
        {
            lock (lockobj)
            {
                // Raising catchpic asks the camera for a still in mypic. The loop polls 20 times
                // at 100 ms, about 2 seconds, while DoEvents keeps the UI pumping. If no still
                // arrives, no row is added.
                camera.catchpic = true;
                int j = 0;
                while (camera.mypic == null)
                {
                    j++;
                    if (j > 20)
                        break;
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
                if (camera.mypic != null)
                {
                    int n = Dgv.Rows.Add();
                    // New rows start checked, so a save includes them unless they are unticked.
                    Dgv.Rows[n].Cells["flg"].Value = 1;
                    var config = JSONHelper.ReadJson(Application.StartupPath + "\\Config\\LocalPage.json");
                    if (config.Property("ShootingRotate") == null)
                    {
                        // The default is added only to the in-memory config, never written back.
                        // An angle of 0 keeps an unrotated clone.
                        config.Add("ShootingRotate", "0");
                    }
                    if (config.Value<int>("ShootingRotate") != 0)
                    {
                        // RotateImg draws into a new image, so the row owns its own image although
                        // mypic is cleared just below.
                        Dgv.Rows[n].Cells["Pic"].Value = RotateImg(camera.mypic, config.Value<int>("ShootingRotate"));
                    }
                    else
                    {
                        Dgv.Rows[n].Cells["Pic"].Value = camera.mypic.Clone();
                    }
                    camera.catchpic = false;
                    camera.mypic = null;
                }
            }
        }

        #region 旋转照片
        /// <summary>
        /// Rotates by angle degrees about the image centre, onto a bitmap sized to the rotated
        /// bounds. Example: 640×480 at 90 gives a 480×640 bitmap. point1 is (-80, 80), so the drawn
        /// rectangle's centre (240, 320) is the bitmap's centre.
        /// </summary>
        public Image RotateImg(Image img, float angle)
        {
            int w = img.Width;
            int h = img.Height;

            Matrix mtrx = new Matrix();
            mtrx.RotateAt(angle, new PointF(w / 2, h / 2), MatrixOrder.Append);

            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddRectangle(new RectangleF(0f, 0f, w, h));
            RectangleF rct = path.GetBounds(mtrx);

            Bitmap b = new Bitmap((int)rct.Width, (int)rct.Height);
            Graphics g = Graphics.FromImage(b);

            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            Point point1 = new Point((int)(rct.Width - w) / 2, (int)(rct.Height - h) / 2);
            Rectangle rectangle1 = new Rectangle(point1.X, point1.Y, w, h);
            Point point = new Point(rectangle1.Location.X + rectangle1.Width / 2, rectangle1.Location.Y + rectangle1.Height / 2);
            g.TranslateTransform(point.X, point.Y);
            g.RotateTransform(angle);
            g.TranslateTransform(-point.X,
            -point.Y);
            g.DrawImage(img, rectangle1);
            g.ResetTransform();
            g.Save();
            g.Dispose();
            path.Dispose();
            mtrx.Dispose();

            return b;
        }
        #endregion
        private void SelectDevs_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SelectRess.Items.Clear();
            try
            {
                // The capability is cleared so that a connect cannot use the previous device's
                // capability with the new device.
                _DeviceCapabilityInfo = null;
                _DeviceInfo = (DeviceInfo)(this.SelectDevs.SelectedItem);
                //-----------加载分辨率
                DeviceCapabilityInfo[] _DeviceCapabilityInfoArr = camera.GetDeviceCapability(_DeviceInfo);
                foreach (DeviceCapabilityInfo capability in _DeviceCapabilityInfoArr)
                {
                    SelectRess.Items.Add(capability);
                }
                var config = JSONHelper.ReadJson(Application.StartupPath + "\\Config\\ImportData.json");
                if (config.Property("ShootingIndex") == null)
                {
                    config.Add("ShootingIndex", "0");
                }
                // After Clear the index is -1, so any valid saved index raises
                // SelectRess_SelectedIndexChanged. A saved index beyond this device's capability
                // count throws, and the error is shown.
                SelectRess.SelectedIndex = config.Value<int>("ShootingIndex");
            }
            catch (Exception ex)
            {
                BzMsg.ShowErr("加载分辨率失败:" + ex.Message);
            }
        }

        private void SelectRess_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._DeviceCapabilityInfo = (DeviceCapabilityInfo)(SelectRess.SelectedItem);
            var json = Application.StartupPath + "\\Config\\ImportData.json";
            var config = JSONHelper.ReadJson(json);
            var name = "ShootingIndex";
            if (config.Property(name) == null)
            {
                config.Add(name, "0");
            }
            // The chosen index is written back to ImportData.json, so it is preselected next time.
            config[name] = SelectRess.SelectedIndex;
            JSONHelper.WriteJson(json, config);  //保存文件
            // It connects only when no stream is open. After switching device while streaming, the
            // user must press connect.
            if (!IsOpenCanmera)
            {
                this.BtnConnect_Click(null, null);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            if (IsOpenCanmera)
            {
                camera.CloseVideo();
            }
            IsOpenCanmera = false;
            BtnCamara.Enabled = false;
            PicVideo.Image = null;
        }

        private void ShootingPic_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (IsOpenCanmera)
            {
                camera.CloseVideo();
            }
        }

        private void Dgv_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A click on a header gives -1 and is ignored.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }
            // The grid is read-only, so the check column is toggled here. CNull treats an empty
            // value as 0.
            if (Dgv.Columns[e.ColumnIndex].Name == "flg")
            {
                if (BzNet.CNull(Dgv.CurrentCell.Value, 0) == 0)
                {
                    Dgv.CurrentCell.Value = 1;
                }
                else
                {
                    Dgv.CurrentCell.Value = 0;
                }
            }
            else if (Dgv.Columns[e.ColumnIndex].Name == "Pic")
            {
                frmChangePic fcp = new frmChangePic();
                fcp.pictureMianPic.Image = (Image)Dgv.CurrentCell.Value;
                fcp.StartPosition = FormStartPosition.CenterScreen;
                fcp.ShowDialog();
                // The cell takes the edited image only if the dialog reports a change.
                if (fcp.IsChange)
                {
                    Dgv.CurrentCell.Value = fcp.pictureMianPic.Image;
                }
                fcp.Dispose();
            }
        }


        private void SavePic_Click(object sender, EventArgs e)
        {
            // The stream is stopped before saving, so no more frames arrive during the write.
            if (IsOpenCanmera)
            {
                camera.CloseVideo();
            }
            IsOpenCanmera = false;
            BtnCamara.Enabled = false;
            PicVideo.Image = null;
            // Image.Save goes to native GDI+, which under Mono takes "/" only, so the folder is joined with the platform separator.
            var filepath = System.IO.Path.Combine(Application.StartupPath, "SCANFILE") + System.IO.Path.DirectorySeparatorChar;
            if (!System.IO.Directory.Exists(filepath))
            {
                System.IO.Directory.CreateDirectory(filepath);
            }
            for (int i = 0; i <= Dgv.Rows.Count - 1; i++)
            {
                if (BzNet.CNull(Dgv.Rows[i].Cells["flg"].Value, 0) != 0)
                {
                    Array.Resize(ref PicPath, PicPath.Length + 1);
                    // The name is the current time to the second plus GenerateRandom(8), for
                    // example ...SCANFILE/20240101120000 plus eight random characters and ".jpg".
                    // The random part keeps names from colliding within one second.
                    var picdatename = filepath + DateTime.Now.ToString("yyyyMMddHHmmss") + Helper.BzNumber.GenerateRandom(8) + ".jpg";
                    PicPath[PicPath.Length - 1] = picdatename;
                    ((Image)Dgv.Rows[i].Cells["Pic"].Value).Save(picdatename, ImageFormat.Jpeg);
                }
            }
            if (IsReturnImg)
            {
                JArray jarr = new JArray();
                foreach (var item in PicPath)
                {
                    // Base64 is read back from the saved files, so the JSON follows PicPath,
                    // including paths from earlier saves.
                    jarr.Add(BzPic.ImgToBase64String(item));
                }
                retString = jarr.ToString();   //返回json
            }
            Close();
        }

        private void btnSavePic_Click(object sender, EventArgs e)
        {
            // One capture, then a save when the grid has any row. The save also writes every
            // earlier still that is still checked.
            BtnCamara_Click(null, null);
            if (Dgv.Rows.Count != 0)
            {
                SavePic_Click(null, null);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The capture button starts disabled until a connection succeeds, and the
        /// grid is read-only, which is why Dgv_CellMouseClick toggles the check value itself.
        /// </summary>
        private void InitializeComponent()
        {
            this.Dgv = new System.Windows.Forms.DataGridView();
            this.flg = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.Pic = new System.Windows.Forms.DataGridViewImageColumn();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.SavePic = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.Label13 = new System.Windows.Forms.Label();
            this.Label12 = new System.Windows.Forms.Label();
            this.SelectRess = new System.Windows.Forms.ComboBox();
            this.SelectDevs = new System.Windows.Forms.ComboBox();
            this.BtnConnect = new System.Windows.Forms.Button();
            this.BtnCamara = new System.Windows.Forms.Button();
            this.Panel2 = new System.Windows.Forms.Panel();
            this.Panel3 = new System.Windows.Forms.Panel();
            this.PicVideo = new System.Windows.Forms.PictureBox();
            this.btnSavePic = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.Dgv)).BeginInit();
            this.Panel1.SuspendLayout();
            this.Panel2.SuspendLayout();
            this.Panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicVideo)).BeginInit();
            this.SuspendLayout();
            // 
            // Dgv
            // 
            this.Dgv.AllowUserToAddRows = false;
            this.Dgv.AllowUserToDeleteRows = false;
            this.Dgv.BackgroundColor = System.Drawing.SystemColors.Control;
            this.Dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgv.ColumnHeadersVisible = false;
            this.Dgv.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.flg,
            this.Pic});
            this.Dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Dgv.Location = new System.Drawing.Point(0, 0);
            this.Dgv.Margin = new System.Windows.Forms.Padding(4);
            this.Dgv.Name = "Dgv";
            this.Dgv.ReadOnly = true;
            this.Dgv.RowHeadersVisible = false;
            this.Dgv.RowHeadersWidth = 51;
            this.Dgv.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
            this.Dgv.RowTemplate.Height = 23;
            this.Dgv.Size = new System.Drawing.Size(253, 572);
            this.Dgv.TabIndex = 0;
            this.Dgv.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.Dgv_CellMouseClick);
            // 
            // flg
            // 
            this.flg.HeaderText = "选择";
            this.flg.MinimumWidth = 6;
            this.flg.Name = "flg";
            this.flg.ReadOnly = true;
            this.flg.Width = 20;
            // 
            // Pic
            // 
            this.Pic.HeaderText = "图片";
            this.Pic.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
            this.Pic.MinimumWidth = 6;
            this.Pic.Name = "Pic";
            this.Pic.ReadOnly = true;
            this.Pic.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Pic.Width = 160;
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.btnSavePic);
            this.Panel1.Controls.Add(this.SavePic);
            this.Panel1.Controls.Add(this.btnClose);
            this.Panel1.Controls.Add(this.Label13);
            this.Panel1.Controls.Add(this.Label12);
            this.Panel1.Controls.Add(this.SelectRess);
            this.Panel1.Controls.Add(this.SelectDevs);
            this.Panel1.Controls.Add(this.BtnConnect);
            this.Panel1.Controls.Add(this.BtnCamara);
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.Panel1.Location = new System.Drawing.Point(0, 0);
            this.Panel1.Margin = new System.Windows.Forms.Padding(4);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(1191, 40);
            this.Panel1.TabIndex = 3;
            // 
            // SavePic
            // 
            this.SavePic.Location = new System.Drawing.Point(713, 5);
            this.SavePic.Margin = new System.Windows.Forms.Padding(4);
            this.SavePic.Name = "SavePic";
            this.SavePic.Size = new System.Drawing.Size(84, 29);
            this.SavePic.TabIndex = 33;
            this.SavePic.Text = "保存";
            this.SavePic.UseVisualStyleBackColor = true;
            this.SavePic.Click += new System.EventHandler(this.SavePic_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(623, 5);
            this.btnClose.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(84, 29);
            this.btnClose.TabIndex = 32;
            this.btnClose.Text = "关闭设备";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // Label13
            // 
            this.Label13.AutoSize = true;
            this.Label13.Location = new System.Drawing.Point(16, 11);
            this.Label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label13.Name = "Label13";
            this.Label13.Size = new System.Drawing.Size(41, 12);
            this.Label13.TabIndex = 30;
            this.Label13.Text = "设备：";
            // 
            // Label12
            // 
            this.Label12.AutoSize = true;
            this.Label12.Location = new System.Drawing.Point(224, 11);
            this.Label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Label12.Name = "Label12";
            this.Label12.Size = new System.Drawing.Size(41, 12);
            this.Label12.TabIndex = 31;
            this.Label12.Text = "性能：";
            // 
            // SelectRess
            // 
            this.SelectRess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SelectRess.FormattingEnabled = true;
            this.SelectRess.Location = new System.Drawing.Point(280, 6);
            this.SelectRess.Margin = new System.Windows.Forms.Padding(4);
            this.SelectRess.Name = "SelectRess";
            this.SelectRess.Size = new System.Drawing.Size(147, 20);
            this.SelectRess.TabIndex = 28;
            this.SelectRess.SelectedIndexChanged += new System.EventHandler(this.SelectRess_SelectedIndexChanged);
            // 
            // SelectDevs
            // 
            this.SelectDevs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SelectDevs.FormattingEnabled = true;
            this.SelectDevs.Location = new System.Drawing.Point(71, 6);
            this.SelectDevs.Margin = new System.Windows.Forms.Padding(4);
            this.SelectDevs.Name = "SelectDevs";
            this.SelectDevs.Size = new System.Drawing.Size(147, 20);
            this.SelectDevs.TabIndex = 29;
            this.SelectDevs.SelectedIndexChanged += new System.EventHandler(this.SelectDevs_SelectedIndexChanged);
            // 
            // BtnConnect
            // 
            this.BtnConnect.Location = new System.Drawing.Point(441, 5);
            this.BtnConnect.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.BtnConnect.Name = "BtnConnect";
            this.BtnConnect.Size = new System.Drawing.Size(84, 29);
            this.BtnConnect.TabIndex = 27;
            this.BtnConnect.Text = "连接设备";
            this.BtnConnect.UseVisualStyleBackColor = true;
            this.BtnConnect.Click += new System.EventHandler(this.BtnConnect_Click);
            // 
            // BtnCamara
            // 
            this.BtnCamara.Enabled = false;
            this.BtnCamara.Location = new System.Drawing.Point(532, 5);
            this.BtnCamara.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.BtnCamara.Name = "BtnCamara";
            this.BtnCamara.Size = new System.Drawing.Size(84, 29);
            this.BtnCamara.TabIndex = 26;
            this.BtnCamara.Text = "拍摄";
            this.BtnCamara.UseVisualStyleBackColor = true;
            this.BtnCamara.Click += new System.EventHandler(this.BtnCamara_Click);
            // 
            // Panel2
            // 
            this.Panel2.Controls.Add(this.Dgv);
            this.Panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.Panel2.Location = new System.Drawing.Point(938, 40);
            this.Panel2.Margin = new System.Windows.Forms.Padding(4);
            this.Panel2.Name = "Panel2";
            this.Panel2.Size = new System.Drawing.Size(253, 572);
            this.Panel2.TabIndex = 4;
            // 
            // Panel3
            // 
            this.Panel3.Controls.Add(this.PicVideo);
            this.Panel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Panel3.Location = new System.Drawing.Point(0, 0);
            this.Panel3.Margin = new System.Windows.Forms.Padding(4);
            this.Panel3.Name = "Panel3";
            this.Panel3.Size = new System.Drawing.Size(1191, 612);
            this.Panel3.TabIndex = 5;
            // 
            // PicVideo
            // 
            this.PicVideo.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.PicVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PicVideo.Location = new System.Drawing.Point(0, 0);
            this.PicVideo.Margin = new System.Windows.Forms.Padding(4);
            this.PicVideo.Name = "PicVideo";
            this.PicVideo.Size = new System.Drawing.Size(1191, 612);
            this.PicVideo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PicVideo.TabIndex = 10;
            this.PicVideo.TabStop = false;
            // 
            // btnSavePic
            // 
            this.btnSavePic.Location = new System.Drawing.Point(804, 5);
            this.btnSavePic.Name = "btnSavePic";
            this.btnSavePic.Size = new System.Drawing.Size(84, 29);
            this.btnSavePic.TabIndex = 34;
            this.btnSavePic.Text = "一键保存";
            this.btnSavePic.UseVisualStyleBackColor = true;
            this.btnSavePic.Click += new System.EventHandler(this.btnSavePic_Click);
            // 
            // ShootingPic
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1191, 612);
            this.Controls.Add(this.Panel2);
            this.Controls.Add(this.Panel1);
            this.Controls.Add(this.Panel3);
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "ShootingPic";
            this.Text = "拍摄";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ShootingPic_FormClosing);
            this.Load += new System.EventHandler(this.ShootingPic_Load);
            ((System.ComponentModel.ISupportInitialize)(this.Dgv)).EndInit();
            this.Panel1.ResumeLayout(false);
            this.Panel1.PerformLayout();
            this.Panel2.ResumeLayout(false);
            this.Panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicVideo)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
