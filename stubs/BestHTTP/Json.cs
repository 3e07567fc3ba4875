// Stand-in for BestHTTP's JSON reader (BestHTTP.JSON): text to the object tree BestHTTP gives
// (Dictionary<string, object>, List<object>, double, string, bool, null); null for text that is not JSON.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BestHTTP.JSON
{
    public static class Json
    {
        public static object Decode(string json)
        {
            try { return Tree(JToken.ReadFrom(new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })); }
            catch (JsonException) { return null; }
        }

        static object Tree(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object: return ((JObject)token).Properties().ToDictionary(p => p.Name, p => Tree(p.Value));
                case JTokenType.Array: return token.Select(Tree).ToList();
                case JTokenType.Integer:
                case JTokenType.Float: return token.Value<double>();
                case JTokenType.Boolean: return token.Value<bool>();
                case JTokenType.Null: return null;
                default: return token.ToString();
            }
        }
    }
}
