// Stands in for SimpleJSON: JSONNode reads a JSON text (parsed by Newtonsoft.Json) by index, key and value.
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        private readonly JToken token;

        private JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
            {
                return new JSONNode(JToken.ReadFrom(reader));
            }
        }

        /// <summary>
        /// Elements of an array, members of an object, 0 for a single value.
        /// </summary>
        public int Count
        {
            get { return token is JContainer container ? container.Count : 0; }
        }

        /// <summary>
        /// A missing element reads as an empty node (its value is null).
        /// </summary>
        public JSONNode this[int index]
        {
            get { return new JSONNode(token is JArray array && index >= 0 && index < array.Count ? array[index] : null); }
        }

        public JSONNode this[string key]
        {
            get { return new JSONNode(token is JObject obj ? obj[key] : null); }
        }

        /// <summary>
        /// The text of a single value (numbers in invariant culture); null for nothing, null, arrays and objects.
        /// </summary>
        public string Value
        {
            get
            {
                JValue value = token as JValue;
                return value == null || value.Value == null ? null : System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node == null ? null : node.Value;
        }
    }
}
