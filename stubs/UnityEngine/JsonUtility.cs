// Stand-in for UnityEngine's JsonUtility: public (and [SerializeField]) fields only, never
// properties; lists and arrays as JSON arrays; compact; text written as it is.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>
        /// Public fields marked [NonSerialized] are still written and read here, and nested types
        /// need no [Serializable]; Unity skips both.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type type) =>
            type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => (f.IsPublic || f.IsDefined(typeof(SerializeField))));

        static readonly JsonSerializerOptions relaxed = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        // A JSON string, with text such as Korean written as it is.
        internal static string Quote(string text) => JsonSerializer.Serialize(text, relaxed);

        public static string ToJson(object obj)
        {
            var json = new StringBuilder();
            Write(json, obj);
            return json.ToString();
        }

        static void Write(StringBuilder json, object value)
        {
            switch (value)
            {
                // Every null is written as an empty string, whatever the field's type; Unity
                // writes that only for a null string and writes an empty array for a null list.
                case null:
                    json.Append("\"\"");
                    break;
                case string text:
                    json.Append(Quote(text));
                    break;
                case bool flag:
                    json.Append(flag ? "true" : "false");
                    break;
                case Enum:
                    json.Append(Convert.ToInt64(value));
                    break;
                case float or double:
                    json.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
                    break;
                case IConvertible number:
                    json.Append(number.ToString(CultureInfo.InvariantCulture));
                    break;
                case IList list:
                    json.Append('[');
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (i > 0) json.Append(',');
                        Write(json, list[i]);
                    }
                    json.Append(']');
                    break;
                default:
                    json.Append('{');
                    bool first = true;
                    foreach (FieldInfo field in Fields(value.GetType()))
                    {
                        if (!first) json.Append(',');
                        first = false;
                        json.Append('"').Append(field.Name).Append("\":");
                        Write(json, field.GetValue(value));
                    }
                    json.Append('}');
                    break;
            }
        }

        // A new object, its constructor not run, with the fields that the JSON names.
        public static T FromJson<T>(string json)
        {
            object obj = RuntimeHelpers.GetUninitializedObject(typeof(T));
            FromJsonOverwrite(json, obj);
            return (T)obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using JsonDocument document = JsonDocument.Parse(json);
            Fill(document.RootElement, objectToOverwrite);
        }

        static void Fill(JsonElement element, object obj)
        {
            foreach (FieldInfo field in Fields(obj.GetType()))
            {
                if (element.TryGetProperty(field.Name, out JsonElement value))
                    field.SetValue(obj, Read(value, field.FieldType));
            }
        }

        static object Read(JsonElement value, Type type)
        {
            if (type == typeof(string))
                return value.GetString();
            if (type == typeof(bool))
                return value.GetBoolean();
            if (type.IsEnum)
                return Enum.ToObject(type, value.GetInt64());
            if (type.IsPrimitive)
                return Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                Type itemType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(itemType));
                foreach (JsonElement item in value.EnumerateArray())
                    items.Add(Read(item, itemType));
                if (!type.IsArray)
                    return items;
                Array array = Array.CreateInstance(itemType, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            object nested = RuntimeHelpers.GetUninitializedObject(type);
            Fill(value, nested);
            return nested;
        }
    }
}
