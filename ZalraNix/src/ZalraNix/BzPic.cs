using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace ZalraNix
{
    public static class BzPic
    {
        /// <summary>
        /// 按角度（90 的倍数，顺时针）旋转图片，返回新图片
        /// </summary>
        public static Image RotateImg(Image img, int angle)
        {
            Bitmap bmp = new Bitmap(img);
            switch (((angle % 360) + 360) % 360)
            {
                case 90: bmp.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                case 180: bmp.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                case 270: bmp.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
            }
            return bmp;
        }

        /// <summary>
        /// 图片转 Base64（JPEG）
        /// </summary>
        public static string ImgToBase64String(Image img)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new Bitmap(img).Save(ms, ImageFormat.Jpeg);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// 图片文件转 Base64（文件原样）
        /// </summary>
        public static string ImgToBase64String(string filePath)
        {
            return Convert.ToBase64String(File.ReadAllBytes(filePath));
        }
    }
}
