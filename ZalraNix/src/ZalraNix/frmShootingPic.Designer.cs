namespace ZalraNix
{
	partial class frmShootingPic
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnSavePic = new System.Windows.Forms.Button();
			this.SavePic = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.Label13 = new System.Windows.Forms.Label();
			this.Label12 = new System.Windows.Forms.Label();
			this.SelectRess = new System.Windows.Forms.ComboBox();
			this.SelectDevs = new System.Windows.Forms.ComboBox();
			this.BtnConnect = new System.Windows.Forms.Button();
			this.BtnCamara = new System.Windows.Forms.Button();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.vsp_Panel = new AForge.Controls.VideoSourcePlayer();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.Dgv = new System.Windows.Forms.DataGridView();
			this.flg = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.Pic = new System.Windows.Forms.DataGridViewImageColumn();
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.Dgv)).BeginInit();
			this.SuspendLayout();
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnSavePic);
			this.groupBox1.Controls.Add(this.SavePic);
			this.groupBox1.Controls.Add(this.btnClose);
			this.groupBox1.Controls.Add(this.Label13);
			this.groupBox1.Controls.Add(this.Label12);
			this.groupBox1.Controls.Add(this.SelectRess);
			this.groupBox1.Controls.Add(this.SelectDevs);
			this.groupBox1.Controls.Add(this.BtnConnect);
			this.groupBox1.Controls.Add(this.BtnCamara);
			this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(1046, 48);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "操作";
			// 
			// btnSavePic
			// 
			this.btnSavePic.Location = new System.Drawing.Point(806, 11);
			this.btnSavePic.Name = "btnSavePic";
			this.btnSavePic.Size = new System.Drawing.Size(84, 29);
			this.btnSavePic.TabIndex = 43;
			this.btnSavePic.Text = "一键保存";
			this.btnSavePic.UseVisualStyleBackColor = true;
			this.btnSavePic.Click += new System.EventHandler(this.btnSavePic_Click);
			// 
			// SavePic
			// 
			this.SavePic.Location = new System.Drawing.Point(715, 11);
			this.SavePic.Margin = new System.Windows.Forms.Padding(4);
			this.SavePic.Name = "SavePic";
			this.SavePic.Size = new System.Drawing.Size(84, 29);
			this.SavePic.TabIndex = 42;
			this.SavePic.Text = "保存";
			this.SavePic.UseVisualStyleBackColor = true;
			this.SavePic.Click += new System.EventHandler(this.SavePic_Click);
			// 
			// btnClose
			// 
			this.btnClose.Location = new System.Drawing.Point(625, 11);
			this.btnClose.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(84, 29);
			this.btnClose.TabIndex = 41;
			this.btnClose.Text = "关闭设备";
			this.btnClose.UseVisualStyleBackColor = true;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// Label13
			// 
			this.Label13.AutoSize = true;
			this.Label13.Location = new System.Drawing.Point(18, 17);
			this.Label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.Label13.Name = "Label13";
			this.Label13.Size = new System.Drawing.Size(41, 12);
			this.Label13.TabIndex = 39;
			this.Label13.Text = "设备：";
			// 
			// Label12
			// 
			this.Label12.AutoSize = true;
			this.Label12.Location = new System.Drawing.Point(226, 17);
			this.Label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.Label12.Name = "Label12";
			this.Label12.Size = new System.Drawing.Size(41, 12);
			this.Label12.TabIndex = 40;
			this.Label12.Text = "性能：";
			// 
			// SelectRess
			// 
			this.SelectRess.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SelectRess.FormattingEnabled = true;
			this.SelectRess.Location = new System.Drawing.Point(282, 12);
			this.SelectRess.Margin = new System.Windows.Forms.Padding(4);
			this.SelectRess.Name = "SelectRess";
			this.SelectRess.Size = new System.Drawing.Size(147, 20);
			this.SelectRess.TabIndex = 37;
			// 
			// SelectDevs
			// 
			this.SelectDevs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SelectDevs.FormattingEnabled = true;
			this.SelectDevs.Location = new System.Drawing.Point(73, 12);
			this.SelectDevs.Margin = new System.Windows.Forms.Padding(4);
			this.SelectDevs.Name = "SelectDevs";
			this.SelectDevs.Size = new System.Drawing.Size(147, 20);
			this.SelectDevs.TabIndex = 38;
			// 
			// BtnConnect
			// 
			this.BtnConnect.Location = new System.Drawing.Point(443, 11);
			this.BtnConnect.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.BtnConnect.Name = "BtnConnect";
			this.BtnConnect.Size = new System.Drawing.Size(84, 29);
			this.BtnConnect.TabIndex = 36;
			this.BtnConnect.Text = "连接设备";
			this.BtnConnect.UseVisualStyleBackColor = true;
			this.BtnConnect.Click += new System.EventHandler(this.BtnConnect_Click);
			// 
			// BtnCamara
			// 
			this.BtnCamara.Enabled = false;
			this.BtnCamara.Location = new System.Drawing.Point(534, 11);
			this.BtnCamara.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.BtnCamara.Name = "BtnCamara";
			this.BtnCamara.Size = new System.Drawing.Size(84, 29);
			this.BtnCamara.TabIndex = 35;
			this.BtnCamara.Text = "拍摄";
			this.BtnCamara.UseVisualStyleBackColor = true;
			this.BtnCamara.Click += new System.EventHandler(this.BtnCamara_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.vsp_Panel);
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Location = new System.Drawing.Point(0, 48);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(790, 474);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "预览";
			// 
			// vsp_Panel
			// 
			this.vsp_Panel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vsp_Panel.Location = new System.Drawing.Point(3, 17);
			this.vsp_Panel.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			this.vsp_Panel.Name = "vsp_Panel";
			this.vsp_Panel.Size = new System.Drawing.Size(784, 454);
			this.vsp_Panel.TabIndex = 2;
			this.vsp_Panel.VideoSource = null;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.Dgv);
			this.groupBox3.Dock = System.Windows.Forms.DockStyle.Right;
			this.groupBox3.Location = new System.Drawing.Point(790, 48);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(256, 474);
			this.groupBox3.TabIndex = 2;
			this.groupBox3.TabStop = false;
			this.groupBox3.Text = "拍摄结果";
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
			this.Dgv.Location = new System.Drawing.Point(3, 17);
			this.Dgv.Margin = new System.Windows.Forms.Padding(4);
			this.Dgv.Name = "Dgv";
			this.Dgv.ReadOnly = true;
			this.Dgv.RowHeadersVisible = false;
			this.Dgv.RowHeadersWidth = 51;
			this.Dgv.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Control;
			this.Dgv.RowTemplate.Height = 23;
			this.Dgv.Size = new System.Drawing.Size(250, 454);
			this.Dgv.TabIndex = 1;
			this.Dgv.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Dgv_CellClick);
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
			this.Pic.Width = 220;
			// 
			// frmShootingPic
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1046, 522);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox1);
			this.Name = "frmShootingPic";
			this.Text = "拍摄";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmShootingPic_FormClosing);
			this.Load += new System.EventHandler(this.frmShootingPic_Load);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.Dgv)).EndInit();
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox3;
		private AForge.Controls.VideoSourcePlayer vsp_Panel;
		private System.Windows.Forms.Button btnSavePic;
		internal System.Windows.Forms.Button SavePic;
		internal System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Label Label13;
		private System.Windows.Forms.Label Label12;
		private System.Windows.Forms.ComboBox SelectRess;
		private System.Windows.Forms.ComboBox SelectDevs;
		internal System.Windows.Forms.Button BtnConnect;
		internal System.Windows.Forms.Button BtnCamara;
		internal System.Windows.Forms.DataGridView Dgv;
		private System.Windows.Forms.DataGridViewCheckBoxColumn flg;
		private System.Windows.Forms.DataGridViewImageColumn Pic;
	}
}
