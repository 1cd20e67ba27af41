/*
 * Shows an image that the user can rotate in 90-degree steps. The angle field tracks the net
 * rotation, so OK reports a change only when the rotation is not a whole turn. Cancel closes with
 * IsChange left false.
 */
using System;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 查看拍到的图片，可左转/右转；确定后 IsChange 为 true，pictureMianPic.Image 为结果
    /// </summary>
    public partial class frmChangePic : BaseForm
    {
        private int angle = 0;

        /// <summary>
        /// 图片是否已修改
        /// </summary>
        public bool IsChange { get; private set; }

        public frmChangePic()
        {
            InitializeComponent();
        }

        private void btnLeft_Click(object sender, EventArgs e)
        {
            //左转
            pictureMianPic.Image = BzPic.RotateImg(pictureMianPic.Image, -90);
            // Adding 270 instead of subtracting 90 keeps angle between 0 and 270; a left turn
            // followed by a right turn returns it to 0.
            angle = (angle + 270) % 360;
        }

        private void btnRight_Click(object sender, EventArgs e)
        {
            //右转
            pictureMianPic.Image = BzPic.RotateImg(pictureMianPic.Image, 90);
            angle = (angle + 90) % 360;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Example: four right turns give 90, 180, 270 and then 0, so IsChange stays false even
            // though the image was redrawn.
            IsChange = angle != 0;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
