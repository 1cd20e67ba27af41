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
            // A missing key returns null, which throws NullReferenceException when T is a value
            // type; a stored value of another type throws InvalidCastException.
            return (T)MemoryCache.Default.Get(key);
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
        /// Minute is passed on to SetAbsolute as seconds. A cached null or default value counts as
        /// missing, so act runs again on every call.
        /// </summary>
        public static T Try<T>(string key, int Minute, Func<T> act) {
            var cacheData = Get<T>(key);
            if (cacheData != null) {
                return (T)cacheData;
            }
            var data = act();
            SetAbsolute(key, data, Minute);
            return data;
        }
    }
}
