/*
 * Adds a named property to a JObject and returns the same object so calls can chain; a null value
 * becomes a JSON null token.
 */
using Newtonsoft.Json.Linq;

namespace ZalraNix
{
    public static class JObjectExtension
    {
        /// <summary>
        /// 添加属性并返回同一对象，便于链式调用
        /// </summary>
        public static JObject AddJProperty(this JObject jo, string name, object value)
        {
            jo.Add(name, value == null ? JValue.CreateNull() : JToken.FromObject(value));
            return jo;
        }
    }
}
