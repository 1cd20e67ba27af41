// Stand-in for the ZKTeco fingerprint SDK (libzkfpcsharp): surface only, see README.
using System;

namespace libzkfpcsharp
{
    public static class zkfperrdef { public const int ZKFP_ERR_OK = 0; }
    public static class zkfp { public const int ZKFP_ERR_OK = 0; }

    public static class zkfp2
    {
        public static int Init() => -1;
        public static int Terminate() => 0;
        public static int GetDeviceCount() => 0;
        public static IntPtr OpenDevice(int index) => IntPtr.Zero;
        public static int CloseDevice(IntPtr devHandle) => 0;
        public static IntPtr DBInit() => IntPtr.Zero;
        public static int DBFree(IntPtr dbHandle) => 0;
        public static int GetParameters(IntPtr devHandle, int code, byte[] paramValue, ref int size) => -1;
        public static bool ByteArray2Int(byte[] buf, ref int value) { value = BitConverter.ToInt32(buf, 0); return true; }
        public static int AcquireFingerprint(IntPtr devHandle, byte[] imgBuffer, byte[] template, ref int size) => -1;
        public static int DBMatch(IntPtr dbHandle, byte[] temp1, byte[] temp2) => 0;
    }
}
