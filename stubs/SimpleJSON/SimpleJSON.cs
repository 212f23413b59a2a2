// Stand-in for the SimpleJSON library: JSON.Parse and the nodes the game reads (objects, arrays, values
// converted to string), handing the parsing on to Newtonsoft.Json.
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        internal readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        internal static JSONNode Wrap(JToken t)
        {
            if (t == null) return null;
            if (t is JObject) return new JSONClass(t);
            if (t is JArray) return new JSONArray(t);
            return new JSONNode(t);
        }

        public virtual JSONNode this[int index] { get { return token is JArray a && index >= 0 && index < a.Count ? Wrap(a[index]) : null; } }

        public virtual JSONNode this[string key] { get { return token is JObject o ? Wrap(o[key]) : null; } }

        /// <summary>A value's text; an object or array in its JSON form.</summary>
        public string Value { get { return token is JValue v ? (v.Value == null ? null : v.ToString()) : token.ToString(Newtonsoft.Json.Formatting.None); } }

        public static implicit operator string(JSONNode node) { return node == null ? null : node.Value; }

        public override string ToString() { return token.ToString(Newtonsoft.Json.Formatting.None); }
    }

    public class JSONClass : JSONNode
    {
        internal JSONClass(JToken token) : base(token) { }
    }

    public class JSONArray : JSONNode
    {
        internal JSONArray(JToken token) : base(token) { }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return JSONNode.Wrap(JToken.Parse(aJSON)); }
    }
}
