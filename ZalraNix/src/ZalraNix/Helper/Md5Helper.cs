using System.Security.Cryptography;
using System.Text;

namespace ZalraNix.Helper
{
    public static class Md5Helper
    {
        /// <summary>
        /// 16位MD5：UTF-8 字节的 MD5 十六进制串的第 9 到 24 位（大写）
        /// </summary>
        public static string Md5Str16(string str)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
                StringBuilder sb = new StringBuilder();
                // Bytes 4 through 11 give 16 hex characters, the middle half of the 32-character
                // digest.
                for (int i = 4; i < 12; i++)
                {
                    sb.Append(hash[i].ToString("X2"));
                }
                return sb.ToString();
            }
        }
    }
}
