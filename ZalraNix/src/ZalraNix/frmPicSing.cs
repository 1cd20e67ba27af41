/*
 * Puts a signature image onto a main image. The form loads both from URLs into a local SCANFILE
 * folder and lets the user drag and resize the signature box. The signature is drawn straight into
 * the main bitmap, either at the box's place or at a position stored in a server-side plan. Plans
 * are fetched in Bind and listed in the grid; saving, merging and deleting a plan each call Bind
 * again to reload them. Saving writes the stamped main image to a file and keeps it as a Base64
 * string in SignImg before the form closes.
 */
using DalriZa;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using System.Windows.Forms;

namespace ZalraNix
{
    public partial class frmPicSing : BaseForm
    {
        //通过系统函数获取当前panel的水平滚动条位置
        [DllImport("user32.dll")]
        public static extern int GetScrollPos(IntPtr hwnd, int nBar);
        /// <summary>
        /// Last screen cursor position seen while dragging; each MouseMove moves the box by the
        /// change from this point and then updates it.
        /// </summary>
        private Point mouseDownPoint = new Point();
        private bool isMove;//判断鼠标是否移动
        /// <summary>
        /// 主图地址
        /// </summary>
        public string MianPic { get; set; }
        /// <summary>
        /// 签名图片地址
        /// </summary>
        public string SignPic { get; set; }
        /// <summary>
        /// 签名图片二进制
        /// </summary>
        public string SignImg { get; set; }
        /// <summary>
        /// Plans of type 1 (single placement) and type 2 (merged); this list is the grid's data
        /// source.
        /// </summary>
        List<PicSingPlan> picsingplans = new List<PicSingPlan>();
        /// <summary>
        /// Type 0 plans, the parts of a merged plan, found through their FID.
        /// </summary>
        List<PicSingPlan> mergepicsingplans = new List<PicSingPlan>();
        /// <summary>
        /// Pixels added to or taken from both the width and the height on each zoom click.
        /// </summary>
        private int zoomStep = 10;
        public frmPicSing()
        {
            InitializeComponent();
        }

        private void frmPicSing_Load(object sender, EventArgs e)
        {
            SignPic = DownImg(SignPic);
            MianPic = DownImg(MianPic);
            // If either download failed, DownImg returned an empty string, so nothing is shown and
            // no plans are bound.
            if (!string.IsNullOrEmpty(SignPic) && !string.IsNullOrEmpty(MianPic))
            {
                Image image = Image.FromFile(SignPic);
                // The box starts at the signature's natural size; later zoom clicks change the
                // box, and SizeMode Zoom scales the image to fit it.
                this.pictureSign.Height = image.Height;//修改固定图片的宽度和高度
                this.pictureSign.Width = image.Width;
                this.pictureSign.Image = image;
                pictureMian.Image = Image.FromFile(MianPic);
                Bind();
            }
        }

        private void Bind()
        {
            // Types 1 and 2 are plans the user can apply directly; type 0 rows only serve as parts
            // of a type 2 plan.
            List<byte> PlanTypes = new List<byte>() { 1, 2 };
            List<PicSingPlan> all= BzAjax.RequestApi<List<PicSingPlan>>("/Retail/PicSingPlan/GetList", "");
            picsingplans = all.Where(p => PlanTypes.Contains(p.PlanType)).ToList();
            mergepicsingplans = all.Where(p => p.PlanType == 0).ToList();
            // Bind runs again after every save, merge and delete, so the columns are cleared first
            // to avoid adding them twice.
            Dgv.Columns.Clear();
            Dgv.AllowUserToDeleteRows = false;
            Dgv.AllowUserToAddRows = false;
            Dgv.RowHeadersWidth = 20;
            Dgv.AutoGenerateColumns = false;
            Dgv.SelectionMode = DataGridViewSelectionMode.CellSelect;
            Dgv.DataSource = picsingplans;
            Dgv.RowTemplate.Height = 30;
            Dgv.AllowUserToOrderColumns = false;
            Dgv.RowsDefaultCellStyle.SelectionBackColor = Color.MidnightBlue;
            Dgv.RowsDefaultCellStyle.SelectionForeColor = Color.White;
            // Column names "btn", "Id" and "btn2" are the keys Dgv_CellClick looks up, so renaming
            // them breaks the click handling.
            Dgv.Columns.Add(BzDgv.NewButtonColumn("", "btn", 80, "签名"));
            Dgv.Columns.Add(BzDgv.NewTextColumn("方案名称", "PlanName", 200, true, "", true, true, false));
            Dgv.Columns.Add(BzDgv.NewChekColumn("合并", "IsCheck", 60, false));
            Dgv.Columns.Add(BzDgv.NewTextColumn("Id", "Id", 0, false, "", true, true, false));
            Dgv.Columns.Add(BzDgv.NewButtonColumn("", "btn2", 80, "删除"));
        }
        /// <summary>
        /// Returns the local path of the downloaded file, or an empty string after showing an error
        /// when the URL does not start with "http" or the file name points outside SCANFILE.
        /// </summary>
        private string DownImg(string url)
        {
            if (!url.StartsWith("http"))
            {
                BzMsg.ShowErr("签名图片格式不正确");
                return "";
            }
            Uri uri = new Uri(url);
            // The decoded last segment of the URL becomes the local file name, so the same URL
            // maps to the same cached file.
            var fileName = HttpUtility.UrlDecode(uri.Segments.Last());
            var path = Path.Combine(Application.StartupPath, "SCANFILE");
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            // The trailing separator makes the prefix test match only paths inside the folder, not
            // a sibling folder whose name begins the same way.
            var basePath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            var fileUrl = Path.GetFullPath(Path.Combine(path, fileName));
            if (!fileUrl.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
            {
                BzMsg.ShowErr("图片地址不正确");
                return "";
            }
            // An existing file with that name is reused without downloading again.
            if (File.Exists(fileUrl))
            {
                return fileUrl;
            }
            else
            {
                // The download goes to a ".part" file that takes the real name only once it is
                // complete, so a failed request leaves nothing that the check above would reuse.
                using (FileStream fs = File.Open(fileUrl + ".part", FileMode.Create))
                {
                    using (Stream sr = HttpSend.GetStream(url))
                    {
                        sr.CopyTo(fs);
                    }
                }
                File.Move(fileUrl + ".part", fileUrl);
            }
            return fileUrl;
        }

        private void pictureSign_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Screen coordinates are used rather than e.Location, because e.Location is
                // relative to the box, which moves as it is dragged.
                this.mouseDownPoint.X = Cursor.Position.X;
                this.mouseDownPoint.Y = Cursor.Position.Y;
                this.isMove = true;//按下为true
                pictureSign.Focus();//需要移动的pictureBox获取焦点
            }

        }

        private void pictureSign_MouseMove(object sender, MouseEventArgs e)
        {
            //需要移动的pictureBox鼠标移动的事件
            pictureSign.Focus();//鼠标移动时，获得焦点
            if (this.isMove)
            {
                int moveX = Cursor.Position.X - this.mouseDownPoint.X;
                int moveY = Cursor.Position.Y - this.mouseDownPoint.Y;
                // Example: the box is at (90,43) and the cursor moved 5 right and 3 up since the
                // last event, so the box goes to (95,40).
                int x = this.pictureSign.Location.X + moveX;//移动后控件的X坐标
                int y = this.pictureSign.Location.Y + moveY;//移动后控件的Y坐标

                this.pictureSign.Location = new Point(x, y);//重新获取控件的x,y坐标，改变控件的位置
                this.mouseDownPoint.X = Cursor.Position.X;
                this.mouseDownPoint.Y = Cursor.Position.Y;
            }
        }

        private void pictureSign_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.isMove = false;//松开为false
            }
        }
        /// <summary>
        /// Width and height both grow by zoomStep, so the box's aspect ratio drifts; Zoom mode
        /// still draws the image undistorted inside it.
        /// </summary>
        private void btnEnlarge_Click(object sender, EventArgs e)
        {
            //放大
            pictureSign.Width += this.zoomStep;
            pictureSign.Height += this.zoomStep;

        }

        private void btnZoom_Click(object sender, EventArgs e)
        {
            //缩小
            if ((this.pictureSign.Width) < (this.pictureSign.Image.Width / 10))
            {
                // Shrinking stops once the box is narrower than a tenth of the image width
                // (integer division); for a 300-pixel image a box width of 25 blocks the next
                // click, while 35 still shrinks to 25.
                return;
            }

            this.pictureSign.Width -= this.zoomStep;
            this.pictureSign.Height -= this.zoomStep;
        }
        //将签名显示图片叠加到当前预览图片
        //通过以下方法可实现内存图像Cover1一部分用内存图像Cover2代替

        private void SetPicSY(Image Cover, Image water)
        {
            // nBar 1 is SB_VERT, the vertical scroll position. It is added to Y because
            // pictureMian is AutoSize, so image pixels match control pixels, and the box location
            // is relative to the visible part of the panel. Example: box Y 43 and scroll 200 draws
            // at image Y 243.
            int h = GetScrollPos(panel2.Handle, 1);//获取panel的可滚动位置,注意panel2可能需改为上层可滚动panel的名称

            Graphics g = Graphics.FromImage(Cover);
            // The destination rectangle is in main-image pixels, so the scroll offset is added to
            // the panel-relative Y; the whole signature image is scaled into the box's current size.
            g.DrawImage(water,
                new Rectangle(pictureSign.Location.X, pictureSign.Location.Y + h, pictureSign.Width, pictureSign.Height),
                0,
                0,
                water.Width,
                water.Height,
                GraphicsUnit.Pixel);
            g.Dispose();
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            // Draws into the image object the main box holds, so the change lasts and is what
            // btnSave writes.
            SetPicSY(pictureMian.Image, pictureSign.Image);
            BzMsg.ShowMsg("签名成功");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Name is a timestamp plus GenerateRandom(8), so saves in the same second get
            // different names.
            var filepath = Path.Combine(Application.StartupPath, "SCANFILE", DateTime.Now.ToString("yyyyMMddHHmmss") + Helper.BzNumber.GenerateRandom(8) + ".jpg");
            pictureMian.Image.Save(filepath);
            // The Base64 text is read back from the saved file, so it holds the encoded file bytes
            // and not the in-memory bitmap.
            SignImg = BzPic.ImgToBase64String(filepath);
            Close();
        }

        private void btnSavePlan_Click(object sender, EventArgs e)
        {
            frmPicSingPlanName fmr = new frmPicSingPlanName();
            fmr.StartPosition = FormStartPosition.CenterParent;
            fmr.ShowDialog();
            // An empty name, for example when the dialog is closed without one, saves nothing.
            if (!string.IsNullOrEmpty(fmr.PlanName))
            {
                // The stored Y includes the vertical scroll offset, as in SetPicSY, so a plan
                // holds main-image pixel positions.
                int h = GetScrollPos(panel2.Handle, 1);//获取panel的可滚动位置,注意panel2可能需改为上层可滚动panel的名称
                BzAjax.RequestApi<int>("/Retail/PicSingPlan/Set", new JObject().AddJProperty("PlanName", fmr.PlanName)
                    .AddJProperty("LocationX", pictureSign.Location.X)
                    .AddJProperty("LocationY", pictureSign.Location.Y + h)
                    .AddJProperty("MainPicWidth", pictureMian.Width)
                    .AddJProperty("MainPicHeight", pictureMian.Height)
                    .AddJProperty("SignPicWidth", pictureSign.Width)
                    .AddJProperty("SignPicHeight", pictureSign.Height).ToString());
                BzMsg.ShowMsg("方案保存成功");
                Bind();
            }
        }

        private void Dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks report index -1 and are ignored.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }
            if (Dgv.Columns[e.ColumnIndex].Name == "btn")
            {
                SetPicPlan(pictureMian.Image, pictureSign.Image, (int)Dgv.Rows[e.RowIndex].Cells["Id"].Value);
                pictureMian.Refresh();
                return;
            }
            if (Dgv.Columns[e.ColumnIndex].Name == "btn2")
            {
                if (BzMsg.ShowAsk("确认要删除当前方案吗？"))
                {
                    BzAjax.RequestApi<int>("/Retail/PicSingPlan/Delete", new JObject().AddJProperty("Id", (int)Dgv.Rows[e.RowIndex].Cells["Id"].Value).ToString());
                    Bind();
                }
                return;
            }
        }

        /// <summary>
        /// Draws the signature using the stored sizes of plan PlanId, not the current box; plan
        /// types other than 1 and 2 draw nothing.
        /// </summary>
        private void SetPicPlan(Image Cover, Image water, int PlanId)
        {
            var v = picsingplans.Where(p => p.Id == PlanId).FirstOrDefault();
            if (v.PlanType == 1)
            {
                Graphics g = Graphics.FromImage(Cover);
                int y = v.LocationY;
                // When the main image height differs from the height saved with the plan, the
                // signature keeps its distance from the bottom edge; X is used as stored. Example:
                // saved height 1000 and Y 800 give h 200, so on a 1200-high image y is 1000.
                if (pictureMian.Height != v.MainPicHeight)
                {
                    var h = v.MainPicHeight - v.LocationY;
                    y = pictureMian.Height - h;
                }
                g.DrawImage(water,
                    new Rectangle(v.LocationX, y, v.SignPicWidth, v.SignPicHeight),
                    0,
                    0,
                    water.Width,
                    water.Height,
                    GraphicsUnit.Pixel);
                g.Dispose();
                return;
            }
            if (v.PlanType == 2)
            {
                Graphics g = Graphics.FromImage(Cover);
                // A type 2 plan draws once for each type 0 part whose FID is its Id, and each part
                // uses the same bottom-anchoring rule.
                foreach(var i in mergepicsingplans.Where(p => p.FID == PlanId))
                {
                    var y = i.LocationY;
                    if (pictureMian.Height != i.MainPicHeight)
                    {
                        var h = i.MainPicHeight - i.LocationY;
                        y = pictureMian.Height - h;
                    }
                    g.DrawImage(water,
                    new Rectangle(i.LocationX, y, i.SignPicWidth, i.SignPicHeight),
                    0,
                    0,
                    water.Width,
                    water.Height,
                    GraphicsUnit.Pixel);
                }
                
                g.Dispose();
            }
        }

        private void btnSignature_Click(object sender, EventArgs e)
        {
            // Only plans saved for exactly the current main size match, so the bottom anchoring in
            // SetPicPlan never changes y on this path.
            var v2 = picsingplans.Where(p => p.MainPicWidth == pictureMian.Width && p.MainPicHeight == pictureMian.Height).ToList();
            if (!v2.Any())
            {
                BzMsg.ShowErr("未找到合适的方案");
                return;
            }
            if (v2.Count > 1)
            {
                BzMsg.ShowErr("找到多个符合的方案，请自行选择");
                return;
            }
            SetPicPlan(pictureMian.Image, pictureSign.Image, v2.Select(p => p.Id).FirstOrDefault());
            pictureMian.Refresh();

        }

        private void btnMergePlan_Click(object sender, EventArgs e)
        {
            // Checked plans must all share one main image size; with none checked the count is 0,
            // so the empty check below handles that case.
            var v1 = picsingplans.Where(p => p.IsCheck).GroupBy(p => new { p.MainPicHeight, p.MainPicWidth }).Count();
            if (v1 > 1)
            {
                BzMsg.ShowErr("选择的方案图片大小不一致无法组合");
                return;
            }
            var v2 = picsingplans.Where(p => p.IsCheck).Select(p => p.Id).ToList();
            if (!v2.Any())
            {
                BzMsg.ShowErr("未选择任何方案");
                return;
            }
            if (v2.Count == 1)
            {
                BzMsg.ShowErr("只选择了一个方案，无需组合");
                return;
            }
            frmPicSingPlanName fmr = new frmPicSingPlanName();
            fmr.StartPosition = FormStartPosition.CenterParent;
            fmr.ShowDialog();
            if (!string.IsNullOrEmpty(fmr.PlanName))
            {
                // Only the selected Ids and the new name are sent; the merged plan's parts come
                // back from the next Bind as type 0 rows.
                BzAjax.RequestApi<int>("/Retail/PicSingPlan/MergePlan", new JObject().AddJProperty("PlanName", fmr.PlanName)
                    .AddJProperty("Ids", v2).ToString());
                BzMsg.ShowMsg("方案保存成功");
                Bind();
            }
        }
    }
    /// <summary>
    /// Plan record as returned by the GetList API. PlanType 0 rows are parts whose FID holds the Id
    /// of a type 2 plan, and IsCheck is the grid's merge checkbox.
    /// </summary>
    public class PicSingPlan
    {
        public int Id { get; set; }
        public string PlanName { get; set; }
        public byte PlanType { get; set; }
        public int FID { get; set; }
        public bool IsCheck { get; set; }
        public int LocationX { get; set; }
        public int LocationY { get; set; }
        public int MainPicWidth { get; set; }
        public int MainPicHeight { get; set; }
        public int SignPicWidth { get; set; }
        public int SignPicHeight { get; set; }
    }
}
