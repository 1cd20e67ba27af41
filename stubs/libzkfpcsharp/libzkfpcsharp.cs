// Stand-in (not the vendor's SDK) for the ZKTeco fingerprint SDK libzkfpcsharp: one reader whose
// finger is the image file finger.bmp in the current folder (no file, no finger). A capture gives
// that image as a grey buffer of the reader's size and, as template, the MD5 of the file's bytes;
// two templates match when those 16 bytes are equal, and three equal ones merge into one.
using System;
using System.Drawing;
using System.IO;
using System.Security.Cryptography;

namespace libzkfpcsharp
{
    public static class zkfperrdef { public const int ZKFP_ERR_OK = 0; }
    public static class zkfp { public const int ZKFP_ERR_OK = 0; }

    public static class zkfp2
    {
        private const int Width = 256, Height = 288, TemplateSize = 16;
        private const int ErrFail = -1, ErrCapture = -8, ErrMerge = -22;
        private const string FingerFile = "finger.bmp";

        public static int Init() => zkfp.ZKFP_ERR_OK;
        public static int Terminate() => zkfp.ZKFP_ERR_OK;
        public static int GetDeviceCount() => 1;
        public static IntPtr OpenDevice(int index) => index == 0 ? new IntPtr(1) : IntPtr.Zero;
        public static int CloseDevice(IntPtr devHandle) => zkfp.ZKFP_ERR_OK;
        public static IntPtr DBInit() => new IntPtr(1);
        public static int DBFree(IntPtr dbHandle) => zkfp.ZKFP_ERR_OK;

        /// <summary>Code 1: image width, 2: image height, as 4 little-endian bytes.</summary>
        public static int GetParameters(IntPtr devHandle, int code, byte[] paramValue, ref int size)
        {
            if (code != 1 && code != 2 || size < 4) return ErrFail;
            BitConverter.GetBytes(code == 1 ? Width : Height).CopyTo(paramValue, 0);
            size = 4;
            return zkfp.ZKFP_ERR_OK;
        }

        public static bool ByteArray2Int(byte[] buf, ref int value) { value = BitConverter.ToInt32(buf, 0); return true; }

        public static int AcquireFingerprint(IntPtr devHandle, byte[] imgBuffer, byte[] template, ref int size)
        {
            if (!File.Exists(FingerFile)) return ErrCapture;
            byte[] data = File.ReadAllBytes(FingerFile);
            using (var finger = new Bitmap(new MemoryStream(data)))
            using (var scaled = new Bitmap(finger, Width, Height))
                for (int y = 0; y < Height; y++)
                    for (int x = 0; x < Width; x++)
                        imgBuffer[y * Width + x] = (byte)(scaled.GetPixel(x, y).GetBrightness() * 255);
            using (var md5 = MD5.Create()) md5.ComputeHash(data).CopyTo(template, 0);
            size = TemplateSize;
            return zkfp.ZKFP_ERR_OK;
        }

        /// <summary>A score above 0 when the two templates are of one finger, else 0.</summary>
        public static int DBMatch(IntPtr dbHandle, byte[] temp1, byte[] temp2) => Same(temp1, temp2) ? 100 : 0;

        public static int DBMerge(IntPtr dbHandle, byte[] temp1, byte[] temp2, byte[] temp3, byte[] regTemp, ref int regTempLen)
        {
            if (!Same(temp1, temp2) || !Same(temp1, temp3)) return ErrMerge;
            Array.Copy(temp1, regTemp, TemplateSize);
            regTempLen = TemplateSize;
            return zkfp.ZKFP_ERR_OK;
        }

        private static bool Same(byte[] a, byte[] b)
        {
            if (a == null || b == null || a.Length < TemplateSize || b.Length < TemplateSize) return false;
            bool blank = true;
            for (int i = 0; i < TemplateSize; i++)
            {
                if (a[i] != b[i]) return false;
                if (a[i] != 0) blank = false;
            }
            return !blank;
        }
    }
}
