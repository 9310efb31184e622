// Stand-in for the outside library LotusAPI (settings objects bound to JSON, namespace
// LotusAPI.Settings; IJsonSerializable), written from this project's callers.
using System.ComponentModel;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace LotusAPI
{
    // An object that reads its state from, and writes it to, a JSON node.
    public interface IJsonSerializable
    {
        void Read(Json node);
        void Write(Json node);
    }
}

namespace LotusAPI.Settings
{
    // Where a settings object keeps its values: a JSON node, or a JSON file.
    public class JsonSerializer
    {
        private readonly Json m_node;
        private readonly string m_file;

        public JsonSerializer(Json node)
        {
            m_node = node;
        }

        public JsonSerializer(string file)
        {
            m_file = file;
        }

        // Reads the values into the settings object; a file that does not exist yet is written with the
        // object's values.
        internal void Load(object target)
        {
            Json src = m_node;
            if (m_file != null)
            {
                if (!File.Exists(m_file))
                {
                    Save(target);
                    return;
                }
                src = Json.ReadFromFile(m_file);
            }
            if (src == null || !(src.Token is JObject jo)) return;
            JsonUtils.Fill(jo, target, BindingFlags.Public | BindingFlags.Instance);
        }

        internal void Save(object target)
        {
            Json json = JsonUtils.ToJson(target, BindingFlags.Public | BindingFlags.Instance);
            if (m_file != null) json.Save(m_file);
        }
    }

    // Base of the settings of a device; binding a serializer loads the values it holds.
    public abstract class SettingBase
    {
        private JsonSerializer m_serializer = null;

        [Browsable(false), JsonSkip]
        public JsonSerializer Serializer
        {
            get { return m_serializer; }
            set
            {
                m_serializer = value;
                m_serializer?.Load(this);
            }
        }

        public Json ToJson()
        {
            return JsonUtils.ToJson(this, BindingFlags.Public | BindingFlags.Instance);
        }
    }
}
