/*
 * Converts a message table to JSON text and back; the table holds a method name under "k" and an
 * object array of arguments under "v". Each argument is wrapped in a one-key object whose key
 * names its type, e.g. {"int":5}, so that ToObj can rebuild a value of the same kind. Primitives,
 * strings and their arrays have explicit branches in both directions. Any other type is written
 * under its full type name; on reading it is resolved by GetType (limited to this assembly and
 * mscorlib) and passed to LitJson's generic ToObject through a cached reflected method. The static
 * constructor registers float and double handling with LitJson before either direction runs.
 */
using System;
using UnityEngine;
using System.Reflection;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace MileZa.Net
{
    class LitJsonMapper
    {


        public static readonly string MARK_ARRAY = "[]";

        /// <summary>
        /// Keys of the message table and of its JSON form: "k" for the method name, "v" for the
        /// argument list.
        /// </summary>
        public static readonly string KEY_METHOD = "k";
        public static readonly string KEY_OBJECTS = "v";
        /// <summary>
        /// Key written for a null argument; ToObj turns it back into null.
        /// </summary>
        public static readonly string TYPENAME_OBJECT = "object";
        public static readonly string TYPENAME_STRING = "string";

        public static readonly string TYPENAME_BYTE = "byte";
        public static readonly string TYPENAME_INT = "int";
        public static readonly string TYPENAME_LONG = "long";
        public static readonly string TYPENAME_SHORT = "short";
        public static readonly string TYPENAME_FLOAT = "float";
        public static readonly string TYPENAME_DOUBLE = "double";
        /// <summary>
        /// Same text as TYPENAME_BYTE, so an sbyte is written under "byte" and ToObj reads it back
        /// as a byte. TYPENAME_SBYTE_ARRAY likewise equals TYPENAME_BYTE_ARRAY, so an sbyte[] comes
        /// back as a byte[].
        /// </summary>
        public static readonly string TYPENAME_SBYTE = "byte";

        public static readonly string TYPENAME_BYTE_ARRAY = "byte[]";
        public static readonly string TYPENAME_STRING_ARRAY = "string[]";
        public static readonly string TYPENAME_INT_ARRAY = "int[]";
        public static readonly string TYPENAME_LONG_ARRAY = "long[]";
        public static readonly string TYPENAME_SHORT_ARRAY = "short[]";
        public static readonly string TYPENAME_FLOAT_ARRAY = "float[]";
        public static readonly string TYPENAME_DOUBLE_ARRAY = "double[]";
        public static readonly string TYPENAME_SBYTE_ARRAY = "byte[]";

        /// <summary>
        /// ToJson compares these with ==, so only values of exactly these runtime types take the
        /// tagged branches. Anything else, including subclasses and enums, takes the full-name
        /// fallback.
        /// </summary>
        public static readonly Type TYPE_STRING = typeof(string);
        public static readonly Type TYPE_INT8 = typeof(byte);
        public static readonly Type TYPE_INT16 = typeof(short);
        public static readonly Type TYPE_INT32 = typeof(int);
        public static readonly Type TYPE_INT64 = typeof(long);
        public static readonly Type TYPE_FLOAT = typeof(float);
        public static readonly Type TYPE_DOUBLE = typeof(double);
        public static readonly Type TYPE_SBYTE = typeof(sbyte);

        public static readonly Type TYPE_BYTE_ARRAY = typeof(byte[]);
        public static readonly Type TYPE_STRING_ARRAY = typeof(string[]);
        public static readonly Type TYPE_INT16_ARRAY = typeof(short[]);
        public static readonly Type TYPE_INT32_ARRAY = typeof(int[]);
        public static readonly Type TYPE_INT64_ARRAY = typeof(long[]);
        public static readonly Type TYPE_FLOAT_ARRAY = typeof(float[]);
        public static readonly Type TYPE_DOUBLE_ARRAY = typeof(double[]);
        public static readonly Type TYPE_SBYTE_ARRAY = typeof(sbyte[]);

        /// <summary>
        /// The open generic JsonMapper.ToObject&lt;T&gt;(string), found once at type initialisation
        /// and closed per type name in ToObject.
        /// </summary>
        static MethodInfo toObjectMethod = GetToObjectMethod();
        /// <summary>
        /// Both caches are static and keyed on the type-name text, so all calls share them.
        /// </summary>
        static Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

        /// <summary>
        /// Runs once before the class is first used, so both ToJson and ToObj see these
        /// registrations. The exporters write float and double values directly. The importers let a
        /// JSON number read as double fill a float member, and one read as int fill a long member.
        /// </summary>
        static LitJsonMapper()
        {
            // LitJson暂不支持自动导出导入float，这里显式指出。
            JsonMapper.RegisterExporter<float>(delegate(float obj, JsonWriter writer)
            {
                writer.Write(Convert.ToSingle(obj));
            });

            JsonMapper.RegisterExporter<double>(delegate(double obj, JsonWriter writer)
            {
                writer.Write(Convert.ToDouble(obj));
            });

            JsonMapper.RegisterImporter<double, float>(delegate(double input)
            {
                return Convert.ToSingle(input);
            });

            JsonMapper.RegisterImporter<int, long>(delegate(int input)
            {
                return Convert.ToInt64(input);
            });
        }

        /// <summary>
        /// The first lookup of a name stores its result, including null for unknown names or types
        /// outside the allowed assemblies, so later calls answer from typeCache. Type.GetType with
        /// a name that is not assembly-qualified searches only the calling assembly and mscorlib.
        /// </summary>
        private static Type GetType(string typeName)    // 减少GetType的调用。
        {
            Type type;
            if (!typeCache.TryGetValue(typeName, out type))
            {
                type = Type.GetType(typeName);
                if (type != null && !IsMappedType(type))    // 只接受本程序集及mscorlib中的类型。
                {
                    type = null;
                }
                typeCache.Add(typeName, type);
            }
            return type;
        }

        /// <summary>
        /// A type qualifies only if it, its element type (for arrays) and every generic argument
        /// come from this class's assembly or from mscorlib. For example, List&lt;int&gt; passes,
        /// while an array of a type from any other assembly fails through the element-type
        /// recursion.
        /// </summary>
        private static bool IsMappedType(Type type)
        {
            if (type.HasElementType)
            {
                return IsMappedType(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                foreach (Type arg in type.GetGenericArguments())
                {
                    if (!IsMappedType(arg))
                    {
                        return false;
                    }
                }
            }
            return type.Assembly == typeof(LitJsonMapper).Assembly || type.Assembly == typeof(object).Assembly;
        }

        /// <summary>
        /// Closes the generic method over the resolved type once per name. It then re-serialises
        /// the JsonData fragment to text and parses that text into the target type.
        /// </summary>
        private static object ToObject(string typeName, JsonData jsonData)  // 减少反射的时间消耗。
        {
            MethodInfo method;
            if (!methodCache.TryGetValue(typeName, out method))
            {
                method = toObjectMethod.MakeGenericMethod(GetType(typeName));
                methodCache.Add(typeName, method);
            }

            return method.Invoke(null, new object[] { jsonData.ToJson() });
        }

        /// <summary>
        /// Takes the first JsonMapper method named ToObject that is generic and whose first
        /// parameter is a string; returns null if there is none.
        /// </summary>
        private static MethodInfo GetToObjectMethod()   // 找到一个名为ToObject的泛型方法，参数是string类型。
        {
            MethodInfo method = null;
            foreach (MethodInfo methodInfo in typeof(JsonMapper).GetMethods())
            {
                if (methodInfo.Name == "ToObject"
                    && methodInfo.IsGenericMethod
                    && methodInfo.GetParameters()[0].ParameterType == typeof(string))
                {
                    method = methodInfo;
                    break;
                }
            }
            return method;
        }

        /// <summary>
        /// Example: k "login" with v {5, "a", null} gives {"k":"login","v":
        /// [{"int":5},{"string":"a"},{"object":null}]}. A null or empty v is written as "v":[] and
        /// returns early. The method name is appended as it stands between quotes.
        /// </summary>
        public static string ToJson(Hashtable rawTable)
        {
            StringBuilder builder = new StringBuilder("{");
            builder.Append("\"").Append(KEY_METHOD).Append("\":\"").Append(rawTable[KEY_METHOD]).Append("\",");

            StringBuilder arrayBuilder = new StringBuilder("[");

            object[] os = (object[])rawTable[KEY_OBJECTS];
            if (os == null || os.Length == 0)
            {
                builder.Append("\"").Append(KEY_OBJECTS).Append("\":[]");
                builder.Append("}");
                return builder.ToString();
            }
            for (int i = 0; i < os.Length; i++)
            {
                if (i != 0) // 第一个元素不需加,
                {
                    arrayBuilder.Append(",");
                }

                object o = os[i];
                if (o == null)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_OBJECT).Append("\":").Append("null}");
                    continue;
                }

                Type type = o.GetType();

                if (TYPE_STRING == type)
                {
                    // Strings go through JsonMapper.ToJson so that quotes and other special
                    // characters are escaped.
                    arrayBuilder.Append("{\"").Append(TYPENAME_STRING).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                else if (TYPE_INT8 == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_BYTE).Append("\":").Append(o).Append("}");
                    continue;
                }
                else if (TYPE_INT16 == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_SHORT).Append("\":").Append(o).Append("}");
                    continue;
                }
                else if (TYPE_INT32 == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_INT).Append("\":").Append(o).Append("}");
                    continue;
                }
                else if (TYPE_INT64 == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_LONG).Append("\":").Append(o).Append("}");
                    continue;
                }
                else if (TYPE_FLOAT == type)
                {
                    // The invariant culture keeps '.' as the decimal separator whatever the device
                    // locale, so 1.5f is written 1.5.
                    arrayBuilder.Append("{\"").Append(TYPENAME_FLOAT).Append("\":").Append(((float)o).ToString(CultureInfo.InvariantCulture)).Append("}");
                    continue;
                }
                else if (TYPE_DOUBLE == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_DOUBLE).Append("\":").Append(((double)o).ToString(CultureInfo.InvariantCulture)).Append("}");
                    continue;
                }
                else if (TYPE_SBYTE == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_SBYTE).Append("\":").Append(o).Append("}");
                    continue;
                }
                else if (TYPE_INT32_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_INT_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                // Int64[] long[]
                else if (TYPE_INT64_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_LONG_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                // Int16[] short[]
                else if (TYPE_INT16_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_SHORT_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                else if (TYPE_FLOAT_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_FLOAT_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                else if (TYPE_DOUBLE_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_DOUBLE_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                else if (TYPE_STRING_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_STRING_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                else if (TYPE_BYTE_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_BYTE_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }
                else if (TYPE_SBYTE_ARRAY == type)
                {
                    arrayBuilder.Append("{\"").Append(TYPENAME_SBYTE_ARRAY).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
                    continue;
                }

                // Fallback for every other type: the key is type.ToString(), the
                // namespace-qualified name for a plain class (e.g. "MileZa.Net.MsgEntityConnect"),
                // and the value is LitJson's serialization. ToObj needs that name to resolve the
                // type again.
                arrayBuilder.Append("{\"").Append(type.ToString()).Append("\":").Append(JsonMapper.ToJson(o)).Append("}");
            }
            arrayBuilder.Append("]");

            builder.Append("\"").Append(KEY_OBJECTS).Append("\": ").Append(arrayBuilder);
            builder.Append("}");

            return builder.ToString();
        }

        /// <summary>
        /// Reverse of ToJson. LitJson first parses the text into a Hashtable of JsonData values;
        /// then "k" is replaced by its string and "v" by an object[] of rebuilt values. A "v" that
        /// is not an array becomes an empty object[].
        /// </summary>
        public static Hashtable ToObj(string jsonTxt)
        {
            Hashtable table = JsonMapper.ToObject<Hashtable>(jsonTxt);

            JsonData methodObj = (JsonData)table[KEY_METHOD];
            table.Remove(KEY_METHOD);
            table.Add(KEY_METHOD, methodObj.ToString()); // 将方法名转换为string类型。

            JsonData objectsObj = (JsonData)table[KEY_OBJECTS];

            if (!objectsObj.IsArray)
            {
                table.Remove(KEY_OBJECTS);
                table.Add(KEY_OBJECTS, new object[] { });
                return table;
            }

            object[] os = new object[objectsObj.Count];
            for (int i = 0; i < objectsObj.Count; i++)  // 根据每个元素的键名将其解析为专用类型。
            {
                JsonData dataItem = objectsObj[i];      // 列表中的每一个元素。 
                string className = null;
                // Only the first key of each element selects the branch; any further keys are
                // ignored.
                foreach (string key in dataItem.Keys)
                {
                    className = key;
                    break;
                }

                JsonData data = dataItem[className];    // 列表中每个元素的具体数据。
                if (TYPENAME_OBJECT == className)
                {
                    os[i] = null;
                }
                else if (TYPENAME_STRING == className)
                {
                    os[i] = data.ToString();
                }
                else if (TYPENAME_BYTE == className)
                {
                    // Read through short.Parse and then cast, so a value written from a byte, e.g.
                    // 200, comes back as byte 200.
                    os[i] = (byte)short.Parse(data.ToString());
                }
                else if (TYPENAME_SHORT == className)
                {
                    os[i] = short.Parse(data.ToString());
                }
                else if (TYPENAME_INT == className)
                {
                    os[i] = int.Parse(data.ToString());
                }
                else if (TYPENAME_LONG == className)
                {
                    os[i] = long.Parse(data.ToString());
                }
                else if (TYPENAME_FLOAT == className)
                {
                    os[i] = float.Parse(data.ToString());
                }
                else if (TYPENAME_DOUBLE == className)
                {
                    os[i] = double.Parse(data.ToString());
                }
                else if (TYPENAME_BYTE_ARRAY == className)
                {
                    // In every array branch, elements that read as null stay at the array's
                    // default: 0 for numbers, null for strings.
                    byte[] array = new byte[data.Count];
                    for (int j = 0; j < data.Count; j++)
                    {
                        if (data[j] != null)
                        {
                            array[j] = (byte)short.Parse(data[j].ToString());
                        }
                    }
                    os[i] = array;
                }
                else if (TYPENAME_INT_ARRAY == className)
                {
                    int[] array = new int[data.Count];
                    for (int j = 0; j < data.Count; j++)
                    {
                        if (data[j] != null)
                        {
                            array[j] = int.Parse(data[j].ToString());
                        }
                    }
                    os[i] = array;
                }
                else if (TYPENAME_SHORT_ARRAY == className)
                {
                    short[] array = new short[data.Count];
                    for (int j = 0; j < data.Count; j++)
                    {
                        if (data[j] != null)
                        {
                            array[j] = short.Parse(data[j].ToString());
                        }
                    }
                    os[i] = array;
                }
                else if (TYPENAME_LONG_ARRAY == className)
                {
                    long[] array = new long[data.Count];
                    for (int j = 0; j < data.Count; j++)
                    {
                        if (data[j] != null)
                        {
                            array[j] = long.Parse(data[j].ToString());
                        }
                    }
                    os[i] = array;
                }
                else if (TYPENAME_FLOAT_ARRAY == className)
                {
                    float[] array = new float[data.Count];
                    for (int j = 0; j < data.Count; j++)
                    {
                        if (data[j] != null)
                        {
                            array[j] = float.Parse(data[j].ToString());
                        }
                    }
                    os[i] = array;
                }
                else if (TYPENAME_DOUBLE_ARRAY == className)
                {
                    double[] array = new double[data.Count];
                    for (int j = 0; j < data.Count; j++)
                    {
                        if (data[j] != null)
                        {
                            array[j] = double.Parse(data[j].ToString());
                        }
                    }
                    os[i] = array;
                }
                else if (TYPENAME_STRING_ARRAY == className)
                {
                    string[] array = new string[data.Count];
                    for (int j = 0; j < data.Count; j++)
                    {
                        if (data[j] != null)
                        {
                            array[j] = data[j].ToString();
                        }
                    }
                    os[i] = array;
                }
                else
                {
                    // A name that GetType rejects gives null here and the call ends in an
                    // exception, so only types accepted by IsMappedType can be decoded. For an
                    // array type whose data serialises to an empty string, a zero-length array of
                    // the element type is used instead of calling ToObject.
                    Type type = GetType(className);
                    if (type.IsArray && data.ToJson() == string.Empty)
                    {
                        Array arr = Array.CreateInstance(type.GetElementType(), 0);
                        os[i] = arr;
                    }
                    else
                    {
                        os[i] = ToObject(className, data);
                    }
                }
            }
            // The returned table has the shape ToJson accepts: "k" a string and "v" an object[].
            table.Remove(KEY_OBJECTS);
            table.Add(KEY_OBJECTS, os);

            return table;
        }

        /// <summary>
        /// rawTable中的对象全都为raw类型的
        /// </summary>
        public static string ToRawJson(Hashtable rawTable)
        {
            // Plain LitJson serialization of the whole table; the values get no type keys, so the
            // text is not in the tagged form ToObj expects.
            String jsonTxt = JsonMapper.ToJson(rawTable);
            return jsonTxt;
        }


    }

}
