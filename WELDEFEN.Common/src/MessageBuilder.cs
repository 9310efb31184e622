/*
 * Builds a keyed Json message through chained calls. Each Set overload writes one value under a
 * key of a single Json held by the builder and returns the same builder, so calls can be strung
 * together, and a later write to a key replaces the earlier one. Nested objects are made by
 * running a callback on a fresh builder and storing that builder's result. ToJson hands back the
 * accumulated Json, and ToString renders it as text.
 */
using LotusAPI;
using System;
using System.Reflection;

namespace WELDEFEN.Common
{
    public class MessageBuilder
    {
        /// <summary>
        /// The one Json that every call writes into; it lives as long as the builder.
        /// </summary>
        private Json _j = new Json();
        public MessageBuilder()
        {

        }

        /// <summary>
        /// Stores the message kind under the fixed key "type", the same slot that Set("type", ...)
        /// would overwrite.
        /// </summary>
        public MessageBuilder Type(string type)
        {
            _j["type"] = type;
            return this;
        }

        public MessageBuilder Set(string key, bool value)
        {
            _j[key] = value;
            return this;
        }
        public MessageBuilder Set(string key, int value)
        {
            _j[key] = value;
            return this;
        }
        public MessageBuilder Set(string key, float value)
        {
            _j[key] = value;
            return this;
        }
        public MessageBuilder Set(string key, double value)
        {
            _j[key] = value;
            return this;
        }
        public MessageBuilder Set(string key, string value)
        {
            _j[key] = value;
            return this;
        }
        public MessageBuilder Set(string key, Json value)
        {
            _j[key] = value;
            return this;
        }
        /// <summary>
        /// Chosen for any argument that matches no more specific overload; the value is converted
        /// to Json from its public instance members.
        /// </summary>
        public MessageBuilder Set(string key, object value)
        {
            _j[key] = JsonUtils.ToJson(value, BindingFlags.Public | BindingFlags.Instance);
            return this;
        }
        /// <summary>
        /// The callback fills a separate builder, and that builder's Json becomes the value; a null
        /// callback still stores the empty builder's Json.
        /// </summary>
        public MessageBuilder Set(string key, Action<MessageBuilder> mb)
        {
            MessageBuilder m = new MessageBuilder();
            mb?.Invoke(m);
            _j[key] = m.ToJson();
            return this;
        }
        public MessageBuilder Set(string key, bool[] values)
        {
            _j[key] = values;
            return this;
        }
        public MessageBuilder Set(string key, int[] values)
        {
            _j[key] = values;
            return this;
        }
        public MessageBuilder Set(string key, float[] values)
        {
            _j[key] = values;
            return this;
        }
        public MessageBuilder Set(string key, double[] values)
        {
            _j[key] = values;
            return this;
        }
        public MessageBuilder Set(string key, string[] values)
        {
            _j[key] = values;
            return this;
        }
        /// <summary>
        /// A null array stores null under the key; otherwise element i is written at position i of
        /// the key's value, one at a time.
        /// </summary>
        public MessageBuilder Set(string key, Json[] values)
        {
            if (values == null)
            {
                _j[key] = null;
                return this;
            }
            for (int i = 0; i < values.Length; ++i)
            {
                _j[key][i] = values[i];
            }
            return this;
        }
        /// <summary>
        /// Works like the Json[] overload, but each element is first converted from its public
        /// instance members.
        /// </summary>
        public MessageBuilder Set(string key, object[] values)
        {
            if (values == null)
            {
                _j[key] = null;
                return this;
            }
            for (int i = 0; i < values.Length; ++i)
            {
                _j[key][i] = JsonUtils.ToJson(values[i], BindingFlags.Public | BindingFlags.Instance);
            }
            return this;
        }
        /// <summary>
        /// Each callback gets its own fresh builder, and the result lands at its matching index; a
        /// null entry yields an empty builder's Json at that position.
        /// </summary>
        public MessageBuilder Set(string key, Action<MessageBuilder>[] mbs)
        {
            if (mbs == null)
            {
                _j[key] = null;
                return this;
            }
            for (int i = 0; i < mbs.Length; ++i)
            {
                MessageBuilder m = new MessageBuilder();
                mbs[i]?.Invoke(m);
                _j[key][i] = m.ToJson();
            }
            return this;
        }
        /// <summary>
        /// Returns the builder's own Json instance, so later Set calls still change what the caller
        /// holds.
        /// </summary>
        public Json ToJson()
        {
            return _j;
        }
        /// <summary>
        /// Xuất ra chuỗi Json có định dạng
        /// </summary>
        /// <returns>Chuỗi Json</returns>
        public override string ToString()
        {
            return _j.ToString(0);
        }
    }
}
