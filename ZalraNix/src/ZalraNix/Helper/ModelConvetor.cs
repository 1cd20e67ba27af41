using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace ZalraNix.Helper
{
    public static class ModelConvetor
    {
        /// <summary>
        /// DataTable 的每一行按列名填入 T 的同名可写属性
        /// </summary>
        public static List<T> ConvertToModel<T>(DataTable dt) where T : new()
        {
            List<T> list = new List<T>();
            PropertyInfo[] props = typeof(T).GetProperties();
            foreach (DataRow row in dt.Rows)
            {
                T t = new T();
                foreach (PropertyInfo p in props)
                {
                    // DBNull cells leave the property at its default. DataTable matches column
                    // names case-insensitively, so a property named Id also takes a column ID.
                    if (p.CanWrite && dt.Columns.Contains(p.Name) && row[p.Name] != DBNull.Value)
                    {
                        // Nullable properties convert to their underlying type, e.g. "5" into
                        // int?. A value that cannot convert throws.
                        Type type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                        p.SetValue(t, Convert.ChangeType(row[p.Name], type), null);
                    }
                }
                list.Add(t);
            }
            return list;
        }
    }
}
