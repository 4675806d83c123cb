// Stand-in for LitJson's JsonData: a read-only view of one parsed JSON value (kept as a Newtonsoft JToken).
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public class JsonData
    {
        readonly JToken m_token;

        JsonData(JToken token)
        {
            m_token = token;
        }

        // JSON null (or nothing) gives a null reference, as LitJson does.
        internal static JsonData Wrap(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null)
            {
                return null;
            }
            return new JsonData(token);
        }

        public bool IsArray
        {
            get { return m_token.Type == JTokenType.Array; }
        }

        public int Count
        {
            get
            {
                if (m_token.Type == JTokenType.Array)
                {
                    return ((JArray)m_token).Count;
                }
                if (m_token.Type == JTokenType.Object)
                {
                    return ((JObject)m_token).Count;
                }
                // Other values count 0 here, whereas LitJson throws.
                return 0;
            }
        }

        public JsonData this[int index]
        {
            get { return Wrap(((JArray)m_token)[index]); }
        }

        public JsonData this[string key]
        {
            // A missing key gives null here, whereas LitJson throws KeyNotFoundException.
            get { return Wrap(((JObject)m_token)[key]); }
        }

        public ICollection<string> Keys
        {
            get
            {
                List<string> keys = new List<string>();
                foreach (JProperty property in ((JObject)m_token).Properties())
                {
                    keys.Add(property.Name);
                }
                return keys;
            }
        }

        public string ToJson()
        {
            return m_token.ToString(Formatting.None);
        }

        // Strings give their raw text, numbers and booleans their CLR text; arrays and objects their JSON.
        public override string ToString()
        {
            switch (m_token.Type)
            {
                case JTokenType.String:
                    return (string)m_token;
                case JTokenType.Integer:
                    return ((JValue)m_token).Value.ToString();
                case JTokenType.Float:
                    return ((double)m_token).ToString(CultureInfo.CurrentCulture);
                case JTokenType.Boolean:
                    return ((bool)m_token).ToString();
                default:
                    // Arrays and objects give their JSON text here, whereas LitJson gives only the
                    // words JsonData array or JsonData object.
                    return ToJson();
            }
        }
    }
}
