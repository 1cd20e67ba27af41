/*
 * Lets the user pick a video input device, preview it live and capture frames into a grid with a
 * tick column, then hands the ticked frames back to the caller and closes. Load lists devices in
 * the combo box and connects to the first one if there is any. Connecting stops any running source
 * before starting the new one, and enables capture. Captured frames are rotated when
 * ShootingRotate in Config\LocalPage.json is nonzero. On save, IsReturnPath decides whether ticked
 * frames become JPEG temp files listed in PicPath or a JSON array of Base64 strings in retString.
 */
using AForge.Controls;
using AForge.Video;
using AForge.Video.DirectShow;
using ZalraNix.Helper;
using DalriZa;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using TwainDotNet;
using System.Windows.Forms;

namespace ZalraNix
{
	public partial class frmShootingPic : BaseForm
	{
		// 定义执行DLL提供的功能的相应的类，比如获取缓存图像的方法，保存图像的方法，载入图像的方法
		private VideoCaptureDevice videoCapture;
		// 获取接口，例如名称，MONIKER
		private FilterInfoCollection infoCollection;
		/// <summary>
		/// Set by the caller before showing the form; read only in SavePic_Click to choose the
		/// output form.
		/// </summary>
		public bool IsReturnPath = false;
		public string retString = "";
		public List<string> PicPath = new List<string>();
		public frmShootingPic()
		{
			InitializeComponent();
		}
		private void frmShootingPic_Load(object sender, EventArgs e)
		{
			InitCamera();
			InitCameraSelect();
			BtnCamara.Enabled = false;
			btnSavePic.Enabled = false;
			SavePic.Enabled = false;
			// RowTemplate only affects rows added later, so this height applies to every captured
			// frame.
			Dgv.RowTemplate.Height = 160;
			this.Dgv.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopCenter;
			Dgv.CellBorderStyle = DataGridViewCellBorderStyle.None;
			// With no device found, nothing connects and the capture buttons stay disabled.
			if (SelectDevs.Items.Count > 0)
			{
				SelectDevs.SelectedIndex = 0;
				BtnConnect_Click(null, null);
			}
		}
		private void frmShootingPic_FormClosing(object sender, FormClosingEventArgs e)
		{
			EndCamera();
		}
		// 获取可用设备信息
		public void InitCamera()
		{
			try
			{
				infoCollection = new FilterInfoCollection(FilterCategory.VideoInputDevice);
			}
			catch (Exception exception)
			{
				BzMsg.ShowErr("没有找到设备:" + exception.Message);
				return;
			}
		}
		public void InitCameraSelect()
		{
			// 下拉菜单，非编辑模式
			this.SelectDevs.DropDownStyle = ComboBoxStyle.DropDownList;
			// Stays null when enumeration in InitCamera threw, which leaves the device list empty.
			if (infoCollection == null)
			{
				return;
			}
			foreach (FilterInfo item in infoCollection)
			{
				this.SelectDevs.Items.Add(item.Name);
			}
		}
		// 连接设备用于拍摄
		private void BtnConnect_Click(object sender, EventArgs e)
		{
			int index = SelectDevs.SelectedIndex;
			if (index < 0 || infoCollection == null)
			{
				return;
			}
			if (this.videoCapture != null)
			{
				EndCamera();
			}
			videoCapture = new VideoCaptureDevice(infoCollection[index].MonikerString);
			this.vsp_Panel.VideoSource = this.videoCapture;
			vsp_Panel.Start();
			BtnCamara.Enabled = true;
			btnSavePic.Enabled = true;
			// Save stays disabled until at least one frame has been captured.
			this.SavePic.Enabled = false;

		}
		private void btnClose_Click(object sender, EventArgs e)
		{
			EndCamera();
			GC.Collect();                       						//垃圾回收 
			GC.WaitForPendingFinalizers();      						//等待垃圾回收完成 
		}
		// 关闭设备
		public void EndCamera()
		{
			if (this.vsp_Panel.VideoSource != null)
			{
				this.vsp_Panel.SignalToStop();
				// Blocks until the capture thread ends, so the device is released before the
				// source is cleared.
				this.vsp_Panel.WaitForStop();
				this.vsp_Panel.VideoSource = null;
			}
		}
		// 拍摄按钮
		private void BtnCamara_Click(object sender, EventArgs e)
		{
			Bitmap pic = this.vsp_Panel.GetCurrentVideoFrame();
			// No frame before the first one arrives or after the device is closed.
			if (pic == null)
			{
				return;
			}
			int index = Dgv.Rows.Add();
			// New frames start ticked; Dgv_CellClick toggles the value between 1 and 0.
			Dgv.Rows[index].Cells["flg"].Value = 1;
			JObject localpage = JSONHelper.ReadJson(Application.StartupPath + "\\Config\\LocalPage.json");
			// The missing key is added only to the object in memory, so the read below gives 0 and
			// the frame is stored unrotated.
			if (localpage.Property("ShootingRotate") == null)
			{
				localpage.Add("ShootingRotate", "0");
			}

			if (localpage.Value<int>("ShootingRotate") != 0)
			{
				Dgv.Rows[index].Cells["Pic"].Value = BzPic.RotateImg(pic, localpage.Value<int>("ShootingRotate"));
			}
			else
			{
				Dgv.Rows[index].Cells["Pic"].Value = pic;
			}
			this.SavePic.Enabled = true;
		}
		private void SavePic_Click(object sender, EventArgs e)
		{
			if (IsReturnPath == true)
			{
				for (int i = 0; i <= Dgv.Rows.Count - 1; i++)
				{
					// Only rows whose flg value is nonzero are exported, in grid order.
					if (BzNet.CNull(Dgv.Rows[i].Cells["flg"].Value, 0) != 0)
					{
						string tempfilename = BzFile.GetTempFile(BzFile.RootPath, "SCANFILE", "xx.jpg");
						((Bitmap)Dgv.Rows[i].Cells["Pic"].Value).Save(tempfilename, System.Drawing.Imaging.ImageFormat.Jpeg);
						PicPath.Add(tempfilename);
					}
				}
			}
			else
			{
				JArray jResult = new JArray();
				for (int i = 0; i <= Dgv.Rows.Count - 1; i++)
				{
					if (BzNet.CNull(Dgv.Rows[i].Cells["flg"].Value, 0) != 0)
					{
						jResult.Add(BzPic.ImgToBase64String((Bitmap)Dgv.Rows[i].Cells["Pic"].Value));
					}
				}
				retString = jResult.ToString();
			}
			// Closing raises FormClosing, which stops the camera; the caller then reads PicPath or
			// retString.
			this.Close();
		}
		private void Dgv_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header clicks report an index of -1.
			if (e.RowIndex == -1 || e.ColumnIndex == -1)
			{
				return;
			}
			if ((Dgv.Columns[e.ColumnIndex].Name == "flg"))
			{
				// The column is read-only, so the tick is flipped here by hand.
				if (BzNet.CNull(Dgv.CurrentCell.Value, 0) == 0)
				{
					Dgv.CurrentCell.Value = 1;
				}
				else
				{
					Dgv.CurrentCell.Value = 0;
				}
			}
			else if ((Dgv.Columns[e.ColumnIndex].Name == "Pic"))
			{
				frmChangePic frm = new frmChangePic();
				frm.pictureMianPic.Image = (Image)Dgv.CurrentCell.Value;
				frm.StartPosition = FormStartPosition.CenterScreen;
				frm.ShowDialog();
				// The cell keeps its original frame unless frmChangePic reports a change.
				if (frm.IsChange == true)
				{
					Dgv.CurrentCell.Value = frm.pictureMianPic.Image;
				}
				frm.Dispose();
			}
		}
		private void btnSavePic_Click(object sender, EventArgs e)
		{
			BtnCamara_Click(null, null);
			// Earlier captures count too, so saving goes ahead even if this capture got no frame,
			// as long as some row exists.
			if (Dgv.Rows.Count == 0)
			{
				return;
			}
			SavePic_Click(null, null);
		}
	}
}
