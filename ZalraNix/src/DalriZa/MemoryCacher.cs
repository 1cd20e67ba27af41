using System;
using System.Collections.Generic;
using System.Runtime.Caching;

namespace DalriZa
{
    /// <summary>
    /// Wrapper over MemoryCache.Default, so entries are shared across the whole process.
    /// </summary>
    public static class MemoryCacher {

        public static T Get<T>(string key) {
            // A missing key returns default(T) (null for a reference type); a stored value of
            // another type throws InvalidCastException.
            return (T)(MemoryCache.Default.Get(key) ?? default(T));
        }
        /// <summary>
        /// 滑动cache
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="second">秒</param>
        public static void SetSliding(string key, object value, int second)
        {
            var defaultCache = MemoryCache.Default;
            // Zero seconds stores the entry as NotRemovable with no expiry, so it stays until it
            // is deleted.
            if (second != 0)
            {
                defaultCache.Set(key, value, new CacheItemPolicy
                {
                    SlidingExpiration = TimeSpan.FromSeconds(second)
                });
            }
            else
            {
                defaultCache.Set(key, value, new CacheItemPolicy
                {
                    Priority = CacheItemPriority.NotRemovable
                });
            }
        }

        /// <summary>
        /// 绝对cache
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="second"></param>
        public static void SetAbsolute(string key, object value, int second)
        {
            var defaultCache = MemoryCache.Default;
            // Expiry is fixed at now plus the given seconds, whether or not the entry is read in
            // the meantime; zero seconds stores it without expiry.
            if (second != 0)
            {
                defaultCache.Set(key, value, new CacheItemPolicy
                {
                    AbsoluteExpiration = DateTimeOffset.Now.AddSeconds(second)
                });
            }
            else
            {
                defaultCache.Set(key, value, new CacheItemPolicy
                {
                    Priority = CacheItemPriority.NotRemovable
                });
            }
        }
        public static void Delete(string key)
        {
            var defaultCache = MemoryCache.Default;
            if (defaultCache.Contains(key))
            {
                defaultCache.Remove(key);
            }
        }

        public static bool IsExist(string key) {
            return MemoryCache.Default.Contains(key);
        }

        public static void ClearAll()
        {
            var cache = MemoryCache.Default;
            // Removes every entry in turn, including NotRemovable ones, since Remove ignores
            // priority.
            foreach (var item in cache)
            {
                cache.Remove(item.Key);
            }
        }

        /// <summary>
        /// Minute is passed on to SetAbsolute in seconds (Minute * 60). A missing entry runs act; a
        /// null result is not cached (MemoryCache holds no nulls), so act runs again on the next call.
        /// </summary>
        public static T Try<T>(string key, int Minute, Func<T> act) {
            var cacheData = Get<object>(key);
            if (cacheData != null) {
                return (T)cacheData;
            }
            var data = act();
            if (data != null) SetAbsolute(key, data, Minute * 60);
            return data;
        }
    }
}
