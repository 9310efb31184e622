// Stand-in for the outside library LotusAPI (JSON documents and reflection serialiser), written from
// this project's callers. Newtonsoft.Json does the parsing and writing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LotusAPI
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class JsonSerializableAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonSkipAttribute : Attribute
    {
    }

    // A JSON document (object, array or value). An empty document becomes an object when a key is set
    // and an array when an index is used; a key read before it exists joins its parent when set.
    public class Json
    {
        private JToken m_token;
        private readonly Action<JToken> m_attach;

        internal JToken Token => m_token ?? (m_attach == null ? (JToken)new JObject() : JValue.CreateNull());

        public Json() : this(null)
        {
        }

        internal Json(JToken token, Action<JToken> attach = null)
        {
            m_token = token;
            m_attach = attach;
        }

        private T Become<T>() where T : JToken, new()
        {
            if (m_token is T t) return t;
            t = new T();
            m_token = t;
            m_attach?.Invoke(t);
            return t;
        }

        private static JToken Of(Json j)
        {
            return j == null ? JValue.CreateNull() : j.Token;
        }

        public Json this[string key]
        {
            get
            {
                var o = Become<JObject>();
                return new Json(o[key], t => o[key] = t);
            }
            set { Become<JObject>()[key] = Of(value); }
        }

        public Json this[int index]
        {
            get
            {
                // Reading an index makes the array that long (new entries are null).
                var a = Become<JArray>();
                while (a.Count <= index) a.Add(JValue.CreateNull());
                return new Json(a[index].Type == JTokenType.Null ? null : a[index], t => a[index] = t);
            }
            set
            {
                var a = Become<JArray>();
                while (a.Count <= index) a.Add(JValue.CreateNull());
                a[index] = Of(value);
            }
        }

        public static implicit operator Json(bool v) => new Json(new JValue(v));
        public static implicit operator Json(int v) => new Json(new JValue(v));
        public static implicit operator Json(float v) => new Json(new JValue(v));
        public static implicit operator Json(double v) => new Json(new JValue(v));
        public static implicit operator Json(string v) => new Json(new JValue(v));
        public static implicit operator Json(bool[] v) => v == null ? null : new Json(new JArray(v));
        public static implicit operator Json(int[] v) => v == null ? null : new Json(new JArray(v));
        public static implicit operator Json(float[] v) => v == null ? null : new Json(new JArray(v));
        public static implicit operator Json(double[] v) => v == null ? null : new Json(new JArray(v));
        public static implicit operator Json(string[] v) => v == null ? null : new Json(new JArray(v));

        public static implicit operator Json(long v) => new Json(new JValue(v));

        public bool IsNull => Token.Type == JTokenType.Null;

        public string GetString(string def = "")
        {
            if (IsNull) return def;
            return Token.Type == JTokenType.String ? (string)Token : Token.ToString(Formatting.None);
        }

        public bool GetBool(bool def = false) => Value(def);
        public int GetInt(int def = 0) => Value(def);
        public long GetInt64(long def = 0) => Value(def);
        public double GetDouble(double def = 0) => Value(def);

        public void SetInt64(long v)
        {
            m_token = new JValue(v);
            m_attach?.Invoke(m_token);
        }

        private T Value<T>(T def)
        {
            if (IsNull) return def;
            try
            {
                return Token.ToObject<T>();
            }
            catch (Exception)
            {
                return def;
            }
        }

        public static Json FromString(string text)
        {
            return new Json(JToken.Parse(text));
        }

        // True when the document is an object with that key.
        public bool Contains(string key) => Token is JObject o && o.ContainsKey(key);

        public T Read<T>(BindingFlags flags = BindingFlags.Public | BindingFlags.Instance)
        {
            return JsonUtils.Read<T>(this, flags);
        }

        // indent 0 writes the document on one line; otherwise each level is indented by that many spaces.
        public string ToString(int indent)
        {
            if (indent <= 0) return Token.ToString(Formatting.None);
            using (var sw = new StringWriter())
            using (var w = new JsonTextWriter(sw) { Formatting = Formatting.Indented, Indentation = indent })
            {
                Token.WriteTo(w);
                w.Flush();
                return sw.ToString();
            }
        }

        public static Json ReadFromFile(string path)
        {
            return new Json(JToken.Parse(File.ReadAllText(path)));
        }

        public static void WriteToFile(string path, Json json)
        {
            json.Save(path);
        }

        public void Save(string path)
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(path));
            Directory.CreateDirectory(dir);
            File.WriteAllText(path, Token.ToString(Formatting.Indented));
        }

        public override string ToString()
        {
            return Token.ToString(Formatting.Indented);
        }
    }

    public static class JsonExtensions
    {
        // The object's public properties and fields as Json.
        public static Json ToJson(this object obj)
        {
            return JsonUtils.ToJson(obj);
        }
    }

    // Converts objects to and from Json through their properties that have a setter of any access and
    // their fields (as selected by the binding flags), skipping members marked [JsonSkip]; enums are
    // written by name.
    public static class JsonUtils
    {
        public static Json ToJson(object obj, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance)
        {
            return new Json(ToToken(obj, flags));
        }

        public static T Read<T>(Json json, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance)
        {
            return (T)FromToken(json.Token, typeof(T), flags);
        }

        // obj written as a JSON file.
        public static void WriteToFile<T>(string path, T obj, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance)
        {
            ToJson(obj, flags).Save(path);
        }

        public static T ReadFromFile_<T>(string path, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance)
        {
            return Read<T>(Json.ReadFromFile(path), flags);
        }

        private static bool IsValue(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
                || t == typeof(DateTime) || t == typeof(TimeSpan) || t == typeof(Guid);
        }

        private static IEnumerable<PropertyInfo> Properties(Type t, BindingFlags flags)
        {
            bool nonPublic = (flags & BindingFlags.NonPublic) != 0;
            return t.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0
                && p.GetGetMethod(nonPublic) != null && p.GetSetMethod(true) != null
                && !p.IsDefined(typeof(JsonSkipAttribute), true));
        }

        private static IEnumerable<FieldInfo> Fields(Type t, BindingFlags flags)
        {
            return t.GetFields(flags).Where(f => !f.IsInitOnly && !f.IsLiteral
                && !f.IsDefined(typeof(JsonSkipAttribute), true));
        }

        private static JToken ToToken(object obj, BindingFlags flags)
        {
            if (obj == null) return JValue.CreateNull();
            Type t = obj.GetType();
            if (t.IsEnum) return new JValue(obj.ToString());
            if (IsValue(t)) return new JValue(obj);
            if (obj is IDictionary dict)
            {
                var jd = new JObject();
                foreach (DictionaryEntry e in dict) jd[e.Key.ToString()] = ToToken(e.Value, flags);
                return jd;
            }
            if (obj is IEnumerable list)
            {
                var arr = new JArray();
                foreach (var item in list) arr.Add(ToToken(item, flags));
                return arr;
            }
            var jo = new JObject();
            foreach (var p in Properties(t, flags))
            {
                try
                {
                    jo[p.Name] = ToToken(p.GetValue(obj), flags);
                }
                catch (Exception e)
                {
                    Logger.Warn("Json: cannot read " + t.Name + "." + p.Name + ": " + e.Message);
                }
            }
            foreach (var f in Fields(t, flags)) jo[f.Name] = ToToken(f.GetValue(obj), flags);
            return jo;
        }

        private static object FromToken(JToken token, Type t, BindingFlags flags)
        {
            if (token == null || token.Type == JTokenType.Null)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum)
                return token.Type == JTokenType.String ? Enum.Parse(t, (string)token) : Enum.ToObject(t, (long)token);
            if (IsValue(t) || t == typeof(object)) return token.ToObject(t);
            if (t.IsArray)
            {
                var items = token.Select(x => FromToken(x, t.GetElementType(), flags)).ToArray();
                var arr = Array.CreateInstance(t.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            object obj = Activator.CreateInstance(t, true);
            if (obj is IDictionary dict && token is JObject entries)
            {
                Type[] kv = t.IsGenericType ? t.GetGenericArguments() : new[] { typeof(string), typeof(object) };
                foreach (var e in entries.Properties())
                    dict[Convert.ChangeType(e.Name, kv[0], System.Globalization.CultureInfo.InvariantCulture)] = FromToken(e.Value, kv[1], flags);
                return obj;
            }
            if (obj is IList list)
            {
                Type item = t.IsGenericType ? t.GetGenericArguments()[0] : typeof(object);
                foreach (var x in token) list.Add(FromToken(x, item, flags));
                return obj;
            }
            return Fill((JObject)token, obj, flags);
        }

        // Sets the members of obj that the JSON object holds; the others keep their values.
        internal static object Fill(JObject jo, object obj, BindingFlags flags)
        {
            Type t = obj.GetType();
            foreach (var p in Properties(t, flags))
            {
                if (jo[p.Name] == null) continue;
                try
                {
                    p.SetValue(obj, FromToken(jo[p.Name], p.PropertyType, flags));
                }
                catch (Exception e)
                {
                    Logger.Warn("Json: cannot set " + t.Name + "." + p.Name + ": " + (e.InnerException ?? e).Message);
                }
            }
            foreach (var f in Fields(t, flags))
            {
                if (jo[f.Name] != null) f.SetValue(obj, FromToken(jo[f.Name], f.FieldType, flags));
            }
            return obj;
        }
    }
}
