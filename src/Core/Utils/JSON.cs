/*
 * Reads JSON text into a Newtonsoft token tree and walks it recursively to build plain collection
 * objects, and turns objects back into JSON text through JsonConvert.
 */
using System.Collections;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Core.Utils
{
    // Objects decode to Hashtable, arrays to ArrayList, numbers to long or double; bad input gives null.
    public static class JSON
    {
        public static object JsonDecode(string json)
        {
            try
            {
                // A null input is read as empty text. Date parsing is turned off, so date-like
                // strings stay strings instead of becoming DateTime values.
                using (JsonTextReader reader = new JsonTextReader(new StringReader(json ?? "")) { DateParseHandling = DateParseHandling.None })
                {
                    return ToObject(JToken.ReadFrom(reader));
                }
            }
            catch (JsonException)
            {
                return null;
            }
        }

        public static string JsonEncode(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        private static object ToObject(JToken token)
        {
            if (token is JObject)
            {
                Hashtable table = new Hashtable();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    table[property.Name] = ToObject(property.Value);
                }
                return table;
            }
            // Arrays recurse element by element. Any other token is a JValue whose raw Value is
            // returned, so a JSON null gives null, an integer gives long and a decimal gives
            // double.
            return token is JArray ? new ArrayList(token.Select(ToObject).ToList()) : ((JValue)token).Value;
        }
    }
}
