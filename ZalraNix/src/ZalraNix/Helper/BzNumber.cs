using System;
using System.Text;

namespace ZalraNix.Helper
{
    public static class BzNumber
    {
        private static readonly Random random = new Random();

        /// <summary>
        /// 生成指定长度的随机数字串（用于文件名）
        /// </summary>
        public static string GenerateRandom(int length)
        {
            StringBuilder sb = new StringBuilder();
            // Random is not thread-safe, so all calls share it under this lock. Leading zeros are
            // kept, and a length of 0 or less gives "".
            lock (random)
            {
                for (int i = 0; i < length; i++)
                {
                    sb.Append(random.Next(10));
                }
            }
            return sb.ToString();
        }
    }
}
