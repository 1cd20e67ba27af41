using System;

namespace ZalraNix.Helper
{
    public static class BzTime
    {
        /// <summary>
        /// 时间差：end - start
        /// </summary>
        public static TimeSpan DateDiff(DateTime start, DateTime end)
        {
            // Negative when end is earlier than start.
            return end - start;
        }
    }
}
