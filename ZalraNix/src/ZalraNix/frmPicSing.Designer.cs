namespace ZalraNix
{
    partial class frmPicSing
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                pictureSign.Image?.Dispose();
                pictureMian.Image?.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.Dgv = new System.Windows.Forms.DataGridView();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnMergePlan = new System.Windows.Forms.Button();
            this.btnSignature = new System.Windows.Forms.Button();
            this.btnSavePlan = new System.Windows.Forms.Button();
            this.btnShow = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnEnlarge = new System.Windows.Forms.Button();
            this.btnZoom = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureSign = new System.Windows.Forms.PictureBox();
            this.pictureMian = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgv)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureMian)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.Dgv);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(406, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(428, 450);
            this.panel1.TabIndex = 0;
            // 
            // Dgv
            // 
            this.Dgv.BackgroundColor = System.Drawing.SystemColors.Control;
            this.Dgv.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgv.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Dgv.Location = new System.Drawing.Point(0, 119);
            this.Dgv.Name = "Dgv";
            this.Dgv.RowTemplate.Height = 23;
            this.Dgv.Size = new System.Drawing.Size(428, 331);
            this.Dgv.TabIndex = 19;
            this.Dgv.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.Dgv_CellClick);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnMergePlan);
            this.panel3.Controls.Add(this.btnSignature);
            this.panel3.Controls.Add(this.btnSavePlan);
            this.panel3.Controls.Add(this.btnShow);
            this.panel3.Controls.Add(this.btnSave);
            this.panel3.Controls.Add(this.btnEnlarge);
            this.panel3.Controls.Add(this.btnZoom);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(428, 119);
            this.panel3.TabIndex = 18;
            // 
            // btnMergePlan
            // 
            this.btnMergePlan.Location = new System.Drawing.Point(10, 79);
            this.btnMergePlan.Margin = new System.Windows.Forms.Padding(4);
            this.btnMergePlan.Name = "btnMergePlan";
            this.btnMergePlan.Size = new System.Drawing.Size(97, 33);
            this.btnMergePlan.TabIndex = 20;
            this.btnMergePlan.Text = "组合方案";
            this.btnMergePlan.UseVisualStyleBackColor = true;
            this.btnMergePlan.Click += new System.EventHandler(this.btnMergePlan_Click);
            // 
            // btnSignature
            // 
            this.btnSignature.Location = new System.Drawing.Point(220, 79);
            this.btnSignature.Margin = new System.Windows.Forms.Padding(4);
            this.btnSignature.Name = "btnSignature";
            this.btnSignature.Size = new System.Drawing.Size(97, 33);
            this.btnSignature.TabIndex = 19;
            this.btnSignature.Text = "一键签名";
            this.btnSignature.UseVisualStyleBackColor = true;
            this.btnSignature.Click += new System.EventHandler(this.btnSignature_Click);
            // 
            // btnSavePlan
            // 
            this.btnSavePlan.Location = new System.Drawing.Point(10, 43);
            this.btnSavePlan.Margin = new System.Windows.Forms.Padding(4);
            this.btnSavePlan.Name = "btnSavePlan";
            this.btnSavePlan.Size = new System.Drawing.Size(97, 33);
            this.btnSavePlan.TabIndex = 18;
            this.btnSavePlan.Text = "保存方案";
            this.btnSavePlan.UseVisualStyleBackColor = true;
            this.btnSavePlan.Click += new System.EventHandler(this.btnSavePlan_Click);
            // 
            // btnShow
            // 
            this.btnShow.Location = new System.Drawing.Point(220, 8);
            this.btnShow.Margin = new System.Windows.Forms.Padding(4);
            this.btnShow.Name = "btnShow";
            this.btnShow.Size = new System.Drawing.Size(97, 33);
            this.btnShow.TabIndex = 16;
            this.btnShow.Text = "签名";
            this.btnShow.UseVisualStyleBackColor = true;
            this.btnShow.Click += new System.EventHandler(this.btnShow_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(220, 43);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(97, 33);
            this.btnSave.TabIndex = 17;
            this.btnSave.Text = "保存图片";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnEnlarge
            // 
            this.btnEnlarge.Location = new System.Drawing.Point(10, 8);
            this.btnEnlarge.Margin = new System.Windows.Forms.Padding(4);
            this.btnEnlarge.Name = "btnEnlarge";
            this.btnEnlarge.Size = new System.Drawing.Size(97, 33);
            this.btnEnlarge.TabIndex = 14;
            this.btnEnlarge.Text = "放大签名";
            this.btnEnlarge.UseVisualStyleBackColor = true;
            this.btnEnlarge.Click += new System.EventHandler(this.btnEnlarge_Click);
            // 
            // btnZoom
            // 
            this.btnZoom.Location = new System.Drawing.Point(115, 8);
            this.btnZoom.Margin = new System.Windows.Forms.Padding(4);
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.Size = new System.Drawing.Size(97, 33);
            this.btnZoom.TabIndex = 15;
            this.btnZoom.Text = "缩小签名";
            this.btnZoom.UseVisualStyleBackColor = true;
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.Controls.Add(this.pictureSign);
            this.panel2.Controls.Add(this.pictureMian);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(406, 450);
            this.panel2.TabIndex = 1;
            // 
            // pictureSign
            // 
            this.pictureSign.Location = new System.Drawing.Point(90, 43);
            this.pictureSign.Name = "pictureSign";
            this.pictureSign.Size = new System.Drawing.Size(172, 161);
            this.pictureSign.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureSign.TabIndex = 1;
            this.pictureSign.TabStop = false;
            this.pictureSign.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureSign_MouseDown);
            this.pictureSign.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureSign_MouseMove);
            this.pictureSign.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureSign_MouseUp);
            // 
            // pictureMian
            // 
            this.pictureMian.Location = new System.Drawing.Point(0, 0);
            this.pictureMian.Name = "pictureMian";
            this.pictureMian.Size = new System.Drawing.Size(400, 300);
            this.pictureMian.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureMian.TabIndex = 0;
            this.pictureMian.TabStop = false;
            // 
            // frmPicSing
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(834, 450);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "frmPicSing";
            this.Text = "图片签章";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frmPicSing_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Dgv)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureSign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureMian)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox pictureMian;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Button btnSavePlan;
        private System.Windows.Forms.Button btnShow;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnEnlarge;
        private System.Windows.Forms.Button btnZoom;
        private System.Windows.Forms.PictureBox pictureSign;
        private System.Windows.Forms.DataGridView Dgv;
        private System.Windows.Forms.Button btnSignature;
        private System.Windows.Forms.Button btnMergePlan;
    }
}
