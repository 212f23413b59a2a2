// Stand-in for Stan's Assets' MiniJSON (ANMiniJSON): Deserialize gives dictionaries, lists, strings,
// longs, doubles and bools, handing the parsing on to Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ANMiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try { return Convert(JToken.Parse(json)); }
            catch (Newtonsoft.Json.JsonReaderException) { return null; }
        }

        static object Convert(JToken t)
        {
            if (t is JObject o)
            {
                var d = new Dictionary<string, object>();
                foreach (KeyValuePair<string, JToken> p in o) d[p.Key] = Convert(p.Value);
                return d;
            }
            if (t is JArray a)
            {
                var l = new List<object>();
                foreach (JToken i in a) l.Add(Convert(i));
                return l;
            }
            return ((JValue)t).Value;
        }
    }
}
