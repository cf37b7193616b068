// Part of the stand-in for the Unity engine: JsonUtility, on the fields Unity's serializer would keep.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    // Kept: public instance fields that are not readonly or [NonSerialized], of a primitive type, string,
    // an enum (written as its number), a [Serializable] class or struct, or a List<T> or T[] of those.
    // Properties are not. Missing members keep the values the constructor gave; unknown members are skipped.
    // Writing never gives null: a null string is "", a null list [], a null record its default.
    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            return (T)FromJson(json, typeof(T));
        }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json))
                return null;
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
            using (document)
            {
                if (document.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                // A MonoBehaviour or ScriptableObject type is built here like any other; Unity's
                // FromJson throws ArgumentException for those and needs FromJsonOverwrite.
                return ReadObject(document.RootElement, type);
            }
        }

        public static string ToJson(object obj)
        {
            if (obj == null)
                return "";
            StringBuilder sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType());
            return sb.ToString();
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
            {
                // Only public fields are read; Unity's serializer also keeps non-public fields
                // marked [SerializeField].
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && IsSerializable(f.FieldType))
                        yield return f;
                }
            }
        }

        static bool IsSerializable(Type type)
        {
            Type element = ElementType(type);
            if (element != null)
                return ElementType(element) == null && IsSerializable(element);
            return IsPlain(type) || IsRecord(type);
        }

        static bool IsPlain(Type type)
        {
            return type.IsPrimitive || type.IsEnum || type == typeof(string);
        }

        static bool IsRecord(Type type)
        {
            return type.IsDefined(typeof(SerializableAttribute), false) && !type.IsAbstract && !type.IsGenericType
                && type.Assembly != typeof(object).Assembly && !typeof(Object).IsAssignableFrom(type)
                && (type.IsClass || (type.IsValueType && !type.IsPrimitive && !type.IsEnum));
        }

        // The element type of T[] or List<T>, else null.
        static Type ElementType(Type type)
        {
            if (type.IsArray)
                return type.GetElementType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return type.GetGenericArguments()[0];
            return null;
        }

        static object New(Type type)
        {
            if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(type, true);
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        static object ReadObject(JsonElement element, Type type)
        {
            object obj = New(type);
            foreach (FieldInfo f in Fields(type))
            {
                JsonElement value;
                object result;
                if (element.TryGetProperty(f.Name, out value) && TryRead(value, f.FieldType, out result))
                    f.SetValue(obj, result);
            }
            return obj;
        }

        // False when the JSON value does not fit the type: the field then keeps its value.
        static bool TryRead(JsonElement element, Type type, out object result)
        {
            result = null;
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                if (element.ValueKind != JsonValueKind.Array)
                    return false;
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
                foreach (JsonElement item in element.EnumerateArray())
                {
                    object value;
                    list.Add(TryRead(item, elementType, out value) ? value : (elementType == typeof(string) ? "" : New(elementType)));
                }
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(elementType, list.Count);
                    list.CopyTo(array, 0);
                    result = array;
                }
                else
                {
                    result = list;
                }
                return true;
            }
            if (type == typeof(string))
            {
                if (element.ValueKind != JsonValueKind.String)
                    return false;
                result = element.GetString();
                return true;
            }
            if (type == typeof(bool))
            {
                if (element.ValueKind != JsonValueKind.True && element.ValueKind != JsonValueKind.False)
                    return false;
                result = element.GetBoolean();
                return true;
            }
            if (type.IsPrimitive || type.IsEnum)
            {
                if (element.ValueKind != JsonValueKind.Number)
                    return false;
                long whole;
                if (type == typeof(float))
                    result = (float)element.GetDouble();
                else if (type == typeof(double))
                    result = element.GetDouble();
                else if (type.IsEnum)
                    result = Enum.ToObject(type, element.TryGetInt64(out whole) ? whole : (long)element.GetDouble());
                else if (type == typeof(char))
                    result = (char)element.GetDouble();
                else
                    result = Convert.ChangeType(element.TryGetInt64(out whole) ? whole : (long)element.GetDouble(), type, CultureInfo.InvariantCulture);
                return true;
            }
            if (element.ValueKind != JsonValueKind.Object)
                return false;
            result = ReadObject(element, type);
            return true;
        }

        static void WriteObject(StringBuilder sb, object obj, Type type)
        {
            sb.Append('{');
            bool first = true;
            foreach (FieldInfo f in Fields(type))
            {
                if (!first)
                    sb.Append(',');
                first = false;
                WriteString(sb, f.Name);
                sb.Append(':');
                WriteValue(sb, f.GetValue(obj), f.FieldType);
            }
            sb.Append('}');
        }

        static void WriteValue(StringBuilder sb, object value, Type type)
        {
            Type elementType = ElementType(type);
            if (elementType != null)
            {
                sb.Append('[');
                if (value != null)
                {
                    bool first = true;
                    foreach (object item in (IEnumerable)value)
                    {
                        if (!first)
                            sb.Append(',');
                        first = false;
                        WriteValue(sb, item, elementType);
                    }
                }
                sb.Append(']');
            }
            else if (type == typeof(string))
                WriteString(sb, (string)value ?? "");
            else if (type == typeof(bool))
                sb.Append((bool)value ? "true" : "false");
            else if (type == typeof(float))
                WriteReal(sb, ((float)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type == typeof(double))
                WriteReal(sb, ((double)value).ToString("R", CultureInfo.InvariantCulture));
            else if (type.IsEnum)
                sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (type == typeof(char))
                sb.Append(((int)(char)value).ToString(CultureInfo.InvariantCulture));
            else if (type.IsPrimitive)
                sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            else
                WriteObject(sb, value ?? New(type), type);
        }

        // Whole numbers keep a decimal point, as Unity writes them (1.0).
        static void WriteReal(StringBuilder sb, string text)
        {
            sb.Append(text);
            if (text.IndexOfAny(new[] { '.', 'E', 'N', 'I' }) < 0)
                sb.Append(".0");
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }
}
