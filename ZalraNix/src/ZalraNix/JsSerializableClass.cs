/*
 * A plain holder with one settable string property, Value.
 */
namespace ZalraNix
{
    public class JsSerializableClass
    {
        public string Value { get; set; }
    }
}
