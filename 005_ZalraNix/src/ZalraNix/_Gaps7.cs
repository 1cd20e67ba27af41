// PLACEHOLDER (issue 7): replaced by the real classes.
using System.IO;
using System.Windows.Forms;
namespace ZalraNix
{
    public static class BzZZFinger
    {
        public static bool FPIDevDetect() { return false; }
        public static FingerVo GetImg() { return null; }
        public static bool FPIFpMatch(string a, string b) { return false; }
        public static string FPIFeatureToTemplate(string f1, string f2, string f3) { return null; }
    }
    public static class BzSHYFinger
    {
        public static bool FU_OpenDevice() { return false; }
        public static string FU_GetImage(string bmpPath) { return null; }
        public static bool XtMatchEx(byte[] stored, byte[] captured, int level) { return false; }
        public static void FU_CloseDevice() { }
    }
    public class frmSYDSaveFinger : Form { public int UserId { get; set; } }
    public class frmSaveFinger : Form { public int UserId { get; set; } }
    public class frmNewZASaveFinger : Form { public int UserId { get; set; } }
    public class frmYKSaveFinger : Form { public int UserId { get; set; } }
    public class frmFingerSign : Form { public int TypeID { get; set; } }
    public class frmNewZAFingerSign : Form { public int TypeID { get; set; } public bool IsCheck { get; set; } }
}
namespace ZalraNix.指纹扩展
{
    public static class BitmapFormat
    {
        public static void GetBitmap(byte[] raw, int width, int height, ref MemoryStream ms) { }
    }
}
namespace ZalraNix.Properties
{
    internal static class Resources
    {
        internal static System.Drawing.Bitmap b_swipe => new System.Drawing.Bitmap(1, 1);
        internal static System.Drawing.Bitmap wizardh => new System.Drawing.Bitmap(1, 1);
    }
}
