// Stand-in for LitJson's JsonMapper: objects to JSON and back by their public fields and properties, handed on to Newtonsoft.Json; registered exporters and importers are honoured.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);

    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);

    public class JsonMapper
    {
        // exporter by value type; importer by value type, then by the JSON value's own type
        static readonly Dictionary<Type, Action<object, JsonWriter>> s_exporters = new Dictionary<Type, Action<object, JsonWriter>>();
        static readonly Dictionary<Type, Dictionary<Type, Func<object, object>>> s_importers = new Dictionary<Type, Dictionary<Type, Func<object, object>>>();

        public static void RegisterExporter<T>(ExporterFunc<T> exporter)
        {
            s_exporters[typeof(T)] = delegate(object obj, JsonWriter writer)
            {
                exporter((T)obj, writer);
            };
        }

        public static void RegisterImporter<TJson, TValue>(ImporterFunc<TJson, TValue> importer)
        {
            Dictionary<Type, Func<object, object>> byJsonType;
            if (!s_importers.TryGetValue(typeof(TValue), out byJsonType))
            {
                byJsonType = new Dictionary<Type, Func<object, object>>();
                s_importers[typeof(TValue)] = byJsonType;
            }
            byJsonType[typeof(TJson)] = delegate(object input)
            {
                return importer((TJson)input);
            };
        }

        public static string ToJson(object obj)
        {
            StringWriter text = new StringWriter(CultureInfo.InvariantCulture);
            using (JsonTextWriter writer = new JsonTextWriter(text))
            {
                CreateSerializer(new ExporterConverter(), new ByteArrayConverter()).Serialize(writer, obj);
            }
            return text.ToString();
        }

        // Reads the first JSON value of the text; whatever follows it (e.g. zero padding) is ignored.
        public static T ToObject<T>(string json)
        {
            JToken token;
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                reader.FloatParseHandling = FloatParseHandling.Double;
                token = JToken.ReadFrom(reader);
            }
            return token.ToObject<T>(CreateSerializer(new ImporterConverter(), new ByteArrayConverter(), new HashtableConverter()));
        }

        static JsonSerializer CreateSerializer(params JsonConverter[] converters)
        {
            JsonSerializer serializer = new JsonSerializer();
            serializer.Culture = CultureInfo.InvariantCulture;
            serializer.DateParseHandling = DateParseHandling.None;
            serializer.FloatParseHandling = FloatParseHandling.Double;
            serializer.MissingMemberHandling = MissingMemberHandling.Ignore;
            serializer.ObjectCreationHandling = ObjectCreationHandling.Replace;
            foreach (JsonConverter converter in converters)
            {
                serializer.Converters.Add(converter);
            }
            return serializer;
        }

        // The CLR type LitJson's reader gives a JSON value: int (or long when too big), double, string, bool.
        static Type JsonValueType(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Integer:
                    long number = (long)token;
                    return number >= int.MinValue && number <= int.MaxValue ? typeof(int) : typeof(long);
                case JTokenType.Float:
                    return typeof(double);
                case JTokenType.String:
                    return typeof(string);
                case JTokenType.Boolean:
                    return typeof(bool);
                default:
                    return null;
            }
        }

        class ExporterConverter : JsonConverter
        {
            public override bool CanRead
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return s_exporters.ContainsKey(objectType);
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                s_exporters[value.GetType()](value, new JsonWriter(writer));
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }

        class ImporterConverter : JsonConverter
        {
            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return s_importers.ContainsKey(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                Type jsonType = JsonValueType(token);
                Func<object, object> importer;
                if (jsonType != null && s_importers[objectType].TryGetValue(jsonType, out importer))
                {
                    return importer(token.ToObject(jsonType));
                }
                // When no importer is registered for this JSON type, Newtonsoft's own conversion
                // runs, so a JSON string such as "5" can fill an int. LitJson throws a
                // JsonException when no importer or built-in conversion fits.
                return token.ToObject(objectType);
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }

        // byte[] and sbyte[] as arrays of numbers (Newtonsoft alone would use Base64).
        class ByteArrayConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(byte[]) || objectType == typeof(sbyte[]);
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteStartArray();
                foreach (object item in (Array)value)
                {
                    writer.WriteValue(Convert.ToInt32(item));
                }
                writer.WriteEndArray();
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                {
                    return null;
                }
                JArray items = (JArray)token;
                Type elementType = objectType.GetElementType();
                Array array = Array.CreateInstance(elementType, items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Convert.ChangeType((long)items[i], elementType), i);
                }
                return array;
            }
        }

        // A Hashtable keeps each value as JsonData, as LitJson does.
        class HashtableConverter : JsonConverter
        {
            public override bool CanWrite
            {
                get { return false; }
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(Hashtable);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                if (token.Type == JTokenType.Null)
                {
                    return null;
                }
                Hashtable table = new Hashtable();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    table[property.Name] = JsonData.Wrap(property.Value);
                }
                return table;
            }

            public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }
}
