using System.IO;

namespace ZalraNix.指纹扩展
{
    /// <summary>
    /// 把指纹仪采集的原始灰度图像缓冲区写成 8 位灰度 BMP 流
    /// </summary>
    public static class BitmapFormat
    {
        public static void GetBitmap(byte[] raw, int width, int height, ref MemoryStream ms)
        {
            int stride = (width + 3) / 4 * 4;
            int offset = 14 + 40 + 256 * 4;
            BinaryWriter w = new BinaryWriter(ms);
            // 文件头
            w.Write((short)0x4D42);
            w.Write(offset + stride * height);
            w.Write(0);
            w.Write(offset);
            // 信息头
            w.Write(40);
            w.Write(width);
            w.Write(height);
            w.Write((short)1);
            w.Write((short)8);
            w.Write(0);
            w.Write(stride * height);
            w.Write(0);
            w.Write(0);
            w.Write(256);
            w.Write(0);
            // 灰度调色板
            for (int i = 0; i < 256; i++)
            {
                w.Write((byte)i);
                w.Write((byte)i);
                w.Write((byte)i);
                w.Write((byte)0);
            }
            // 自下而上，每行补齐到 4 字节
            for (int y = height - 1; y >= 0; y--)
            {
                w.Write(raw, y * width, width);
                w.Write(new byte[stride - width]);
            }
            w.Flush();
            ms.Position = 0;
        }
    }
}
