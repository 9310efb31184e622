// Stand-in for the outside library LotusAPI (settings registry), written from this project's callers.
// Values live under HKCU\Software\<application name>; a section is a subkey.
using System;

namespace LotusAPI
{
    public static class Registry
    {
        private static string m_appName = "LotusAPI";

        public static void SetApplicationName(string name)
        {
            m_appName = name;
        }

        private static Microsoft.Win32.RegistryKey Open(string section)
        {
            string path = "Software\\" + m_appName + (string.IsNullOrEmpty(section) ? "" : "\\" + section);
            return Microsoft.Win32.Registry.CurrentUser.CreateSubKey(path);
        }

        // Mono's registry keys are not safe to open and close from several threads at once (a key
        // closed on one thread can leave another's marked for deletion), so each access is serialised.
        private static readonly object m_lock = new object();

        private static object Get(string section, string name)
        {
            lock (m_lock)
            using (var key = Open(section))
            {
                return key.GetValue(name);
            }
        }

        public static void SetValue(string name, object value)
        {
            SetValue(null, name, value);
        }

        public static void SetValue(string section, string name, object value)
        {
            lock (m_lock)
            using (var key = Open(section))
            {
                if (value is int || value is string) key.SetValue(name, value);
                else key.SetValue(name, Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public static string GetStringValue(string name, string def)
        {
            return GetStringValue(null, name, def);
        }

        public static string GetStringValue(string section, string name, string def)
        {
            object v = Get(section, name);
            return v == null ? def : v.ToString();
        }

        public static int GetIntValue(string name, int def)
        {
            return GetIntValue(null, name, def);
        }

        public static int GetIntValue(string section, string name, int def)
        {
            object v = Get(section, name);
            try
            {
                return v == null ? def : Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                Logger.Warn("Registry value " + name + " is not an integer: " + v);
                return def;
            }
        }

        public static bool GetBoolValue(string name, bool def)
        {
            object v = Get(null, name);
            if (v == null) return def;
            if (v is int i) return i != 0;
            bool b;
            if (bool.TryParse(v.ToString(), out b)) return b;
            int n;
            return int.TryParse(v.ToString(), out n) ? n != 0 : def;
        }
    }
}
