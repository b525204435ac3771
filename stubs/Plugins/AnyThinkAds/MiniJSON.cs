// Stands in for the MiniJSON bundled with the AnyThink SDK: objects become Dictionary<string, object>, arrays List<object>,
// numbers long or double; a text that is not JSON deserializes to null.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AnyThinkAds.ThirdParty.MiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                // Date-like strings become DateTime here (JToken.Parse's default); MiniJSON keeps
                // them strings.
                return ToObject(JToken.Parse(json));
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static string Serialize(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        private static object ToObject(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JArray array:
                    return array.Select(ToObject).ToList();
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
