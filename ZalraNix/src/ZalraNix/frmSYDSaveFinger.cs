/*
 * Fills in the device steps of SaveFingerForm for a fingerprint reader reached through static
 * BzSHYFinger calls: open, scan, compare, build a template and close. Each scan saves its image as
 * a bitmap under SCANFILE beside the program and keeps the feature text the call returns. The
 * template is simply the first scan's features, once the second and third both match them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace ZalraNix
{
    /// <summary>
    /// 上元动指纹登记：三次采集的特征相互比对一致即为模板
    /// </summary>
    public class frmSYDSaveFinger : SaveFingerForm
    {
        protected override bool OpenDevice()
        {
            return BzSHYFinger.FU_OpenDevice();
        }

        /// <summary>
        /// 与 frmSYDFingerSign 相同：指纹图像写入 SCANFILE 文件夹
        /// </summary>
        protected override FingerVo Scan()
        {
            FingerVo m = new FingerVo();
            string path = Application.StartupPath + @"\SCANFILE\";
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The random suffix keeps two scans taken in the same second from writing to the same
            // file.
            string filepath = path + DateTime.Now.ToString("yyyyMMddHHmmss") + Helper.BzNumber.GenerateRandom(8) + ".bmp";
            m.pimg = BzSHYFinger.FU_GetImage(filepath);
            if (File.Exists(filepath))
                m.img = Image.FromStream(new MemoryStream(File.ReadAllBytes(filepath)));
            return m;
        }

        protected override string ToTemplate(string f1, string f2, string f3)
        {
            if (string.IsNullOrEmpty(f1) || string.IsNullOrEmpty(f2) || string.IsNullOrEmpty(f3))
                return "";
            return Match(f1, f2) && Match(f1, f3) ? f1 : "";
        }

        protected override bool Match(string a, string b)
        {
            return BzSHYFinger.XtMatchEx(Encoding.Default.GetBytes(a), Encoding.Default.GetBytes(b), 3);
        }

        protected override void CloseDevice()
        {
            BzSHYFinger.FU_CloseDevice();
        }
    }
}
