/*
 * Extension methods on List<T>: a keyed join that runs an action on matching pairs, and
 * projections that join, collect or sum one field of each item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalriZa
{
    public static class ListExtension
    {
        /// <summary>
        /// Targets are indexed by key first, so a later target with a duplicate key replaces an
        /// earlier one. Each source whose key is found gets action(source, target), and sources
        /// without a match are skipped. A null key throws ArgumentNullException from the
        /// Dictionary.
        /// </summary>
        public static void Merge<TSource, TTarget, TKey>(this List<TSource> sources, IList<TTarget> targets, Func<TSource, TKey> sourceFinder, Func<TTarget, TKey> targetFinder, Action<TSource, TTarget> action) {
            Dictionary<TKey, TTarget> dict = new Dictionary<TKey, TTarget>();
            foreach (var item in targets)
            {
                dict[targetFinder(item)] = item;
            }
            foreach (var item in sources)
            {
                var key = sourceFinder(item);
                if (dict.ContainsKey(key))  {
                    action.Invoke(item, dict[key]);
                }
            }
        }

        /// <summary>
        /// 逗号分隔
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="field"></param>
        /// <returns></returns>
        public static string GetIds<T>(this List<T> list, Func<T, object> field) {
            // For ids 1, 2 and 3 the loop builds "1,2,3," and the final Substring drops the
            // trailing comma to give "1,2,3". An empty list returns early because there is no
            // comma to drop.
            if (list.Count == 0) {
                return "";
            }
            string result = "";
            foreach (var item in list)
            {
                result += field(item).ToString() + ",";
            }
            return result.Substring(0,result.Length - 1);
        }

        public static List<Key> GetIdList<T, Key>(this List<T> list, Func<T, Key> field) {
          
           List<Key> result = new List<Key>(list.Count);
            if (list.Count == 0) {
                return result;
            }
            foreach (var item in list)
            {
                result.Add(field(item));
            }
            return result;
        }

        public static decimal GetTotal<T>(this List<T> list, Func<T, decimal> field) {
            // An empty list sums to 0; a total beyond the decimal range throws OverflowException.
            decimal sum = 0;
            foreach (var item in list)
            {
                sum += field(item);
            }
            return sum;
        }

   
    }
}
