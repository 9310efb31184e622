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

    // A JSON document (object, array or value).
    public class Json
    {
        internal JToken Token { get; private set; }

        // A member read through the indexer remembers where it hangs, so that setting it creates it.
        private readonly Json m_parent;
        private readonly string m_key;

        public Json() : this(new JObject())
        {
        }

        internal Json(JToken token)
        {
            Token = token;
        }

        private Json(JToken token, Json parent, string key)
        {
            Token = token;
            m_parent = parent;
            m_key = key;
        }

        // A member of this object: a missing one reads as null and is made when it is set.
        public Json this[string key]
        {
            get { return new Json((Token as JObject)?[key], this, key); }
            set { AsObject()[key] = value?.Token ?? JValue.CreateNull(); }
        }

        public bool IsNull => Token == null || Token.Type == JTokenType.Null;

        public static implicit operator Json(string v) => new Json(v == null ? JValue.CreateNull() : new JValue(v));
        public static implicit operator Json(bool v) => new Json(new JValue(v));
        public static implicit operator Json(int v) => new Json(new JValue(v));
        public static implicit operator Json(long v) => new Json(new JValue(v));
        public static implicit operator Json(double v) => new Json(new JValue(v));
        public static implicit operator Json(int[] v) => new Json(v == null ? (JToken)JValue.CreateNull() : new JArray(v));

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
            Replace(new JValue(v));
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

        // The object node this stands for, made (and hung on the parent) when it is missing or not an object.
        private JObject AsObject()
        {
            if (!(Token is JObject)) Replace(new JObject());
            return (JObject)Token;
        }

        private void Replace(JToken token)
        {
            if (m_parent != null)
            {
                JObject parent = m_parent.AsObject();
                parent[m_key] = token;
                token = parent[m_key];
            }
            Token = token;
        }

        // The text of the document; an indent of 0 writes it on one line.
        public string ToString(int indent)
        {
            return Token == null ? "null" : Token.ToString(indent == 0 ? Formatting.None : Formatting.Indented);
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

    // Converts objects to and from Json through their public get/set properties and public fields
    // (as selected by the binding flags), skipping members marked [JsonSkip]; enums are written by name.
    public static class JsonUtils
    {
        public static Json ToJson(object obj, BindingFlags flags)
        {
            return new Json(ToToken(obj, flags));
        }

        public static T Read<T>(Json json, BindingFlags flags = BindingFlags.Public | BindingFlags.Instance)
        {
            return (T)FromToken(json.Token, typeof(T), flags);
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
                && p.GetGetMethod(nonPublic) != null && p.GetSetMethod(nonPublic) != null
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
