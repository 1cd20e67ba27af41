using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AutoUpgrade
{
  public partial class frmAutoUpgrade
  {
    private IContainer components = null;

    internal System.Windows.Forms.Panel Panel1;
    internal System.Windows.Forms.Label Label2;
    internal System.Windows.Forms.Button ClearCarch;
    internal System.Windows.Forms.Button Cancel;
    internal MyProgressBar PB;
    internal System.Windows.Forms.Button btnDownload;
    private System.Windows.Forms.Panel paneldetail;
    private System.Windows.Forms.LinkLabel linkMore;
    private System.Windows.Forms.RichTextBox txtContent;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    //注意: 以下过程是 Windows 窗体设计器所必需的
    //可以使用 Windows 窗体设计器修改它
    //不要使用代码编辑器修改它
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoUpgrade));
            this.Panel1 = new System.Windows.Forms.Panel();
            this.Label2 = new System.Windows.Forms.Label();
            this.ClearCarch = new System.Windows.Forms.Button();
            this.Cancel = new System.Windows.Forms.Button();
            this.PB = new AutoUpgrade.MyProgressBar();
            this.btnDownload = new System.Windows.Forms.Button();
            this.paneldetail = new System.Windows.Forms.Panel();
            this.linkMore = new System.Windows.Forms.LinkLabel();
            this.txtContent = new System.Windows.Forms.RichTextBox();
            this.paneldetail.SuspendLayout();
            this.SuspendLayout();
            // 
            // Panel1
            // 
            this.Panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("Panel1.BackgroundImage")));
            this.Panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.Panel1.Location = new System.Drawing.Point(0, 0);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(205, 288);
            this.Panel1.TabIndex = 8;
            this.Panel1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Panel1_MouseDoubleClick);
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Font = new System.Drawing.Font("宋体", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Label2.Location = new System.Drawing.Point(229, 19);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(186, 21);
            this.Label2.TabIndex = 10;
            this.Label2.Text = "欢迎使用升级向导";
            // 
            // ClearCarch
            // 
            this.ClearCarch.Location = new System.Drawing.Point(309, 252);
            this.ClearCarch.Name = "ClearCarch";
            this.ClearCarch.Size = new System.Drawing.Size(74, 23);
            this.ClearCarch.TabIndex = 15;
            this.ClearCarch.Text = "清理缓存";
            this.ClearCarch.Click += new System.EventHandler(this.ClearCarch_Click);
            // 
            // Cancel
            // 
            this.Cancel.Location = new System.Drawing.Point(434, 253);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(74, 23);
            this.Cancel.TabIndex = 14;
            this.Cancel.Text = "暂不升级";
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // PB
            // 
            this.PB.Location = new System.Drawing.Point(229, 223);
            this.PB.Name = "PB";
            this.PB.Size = new System.Drawing.Size(279, 23);
            this.PB.TabIndex = 13;
            // 
            // btnDownload
            // 
            this.btnDownload.Location = new System.Drawing.Point(229, 252);
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(74, 23);
            this.btnDownload.TabIndex = 12;
            this.btnDownload.Text = "更 新";
            this.btnDownload.Click += new System.EventHandler(this.btnDownload_Click);
            // 
            // paneldetail
            // 
            this.paneldetail.Controls.Add(this.txtContent);
            this.paneldetail.Location = new System.Drawing.Point(229, 51);
            this.paneldetail.Name = "paneldetail";
            this.paneldetail.Size = new System.Drawing.Size(279, 166);
            this.paneldetail.TabIndex = 18;
            // 
            // linkMore
            // 
            this.linkMore.AutoSize = true;
            this.linkMore.Location = new System.Drawing.Point(475, 25);
            this.linkMore.Name = "linkMore";
            this.linkMore.Size = new System.Drawing.Size(29, 12);
            this.linkMore.TabIndex = 19;
            this.linkMore.TabStop = true;
            this.linkMore.Text = "更多";
            this.linkMore.Visible = false;
            this.linkMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkMore_LinkClicked);
            // 
            // txtContent
            // 
            this.txtContent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtContent.Location = new System.Drawing.Point(0, 0);
            this.txtContent.Name = "txtContent";
            this.txtContent.ReadOnly = true;
            this.txtContent.Size = new System.Drawing.Size(279, 166);
            this.txtContent.TabIndex = 20;
            this.txtContent.Text = "";
            // 
            // frmAutoUpgrade
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(529, 288);
            this.Controls.Add(this.paneldetail);
            this.Controls.Add(this.linkMore);
            this.Controls.Add(this.ClearCarch);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.PB);
            this.Controls.Add(this.btnDownload);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAutoUpgrade";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "升级向导";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Upgrade_Closing);
            this.Load += new System.EventHandler(this.frmAutoUpgrade_Load);
            this.paneldetail.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

    }

  }
}
