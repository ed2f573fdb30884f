// Stands in for the Unity engine: PlayerPrefs, a store of ints, floats and strings kept in a file under
// Application.persistentDataPath (read again when that folder changes).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.txt";

        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string loadedFrom;

        private static Dictionary<string, object> Store
        {
            get
            {
                string folder = Application.persistentDataPath;
                // A change of persistentDataPath reloads from the new folder's file and drops
                // every value set since the last Save. Unity's store is not tied to that folder,
                // so this never happens there.
                if (folder != loadedFrom)
                {
                    Load(folder);
                }
                return values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Store[key] = value;
        }

        public static int GetInt(string key, int defaultValue)
        {
            object value;
            return Store.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Store[key] = value;
        }

        public static float GetFloat(string key, float defaultValue)
        {
            object value;
            return Store.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Store[key] = value;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            object value;
            return Store.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Store.ContainsKey(key);
        }

        // One line a key: its type (i, f or s), the key and the value, each escaped.
        public static void Save()
        {
            Dictionary<string, object> store = Store;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, object> pair in store)
            {
                string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
                string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : System.Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
            }
            // In this stub, only this call writes the file; Unity also writes its prefs when the
            // application quits.
            File.WriteAllText(Path.Combine(loadedFrom, FileName), text.ToString());
        }

        // Forgets what was read, so the next access reads the file of the current folder.
        internal static void Unload()
        {
            values.Clear();
            loadedFrom = null;
        }

        private static void Load(string folder)
        {
            values.Clear();
            loadedFrom = folder;
            string path = Path.Combine(folder, FileName);
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3)
                {
                    continue;
                }
                string key = Unescape(parts[1]);
                string value = Unescape(parts[2]);
                if (parts[0] == "i")
                {
                    values[key] = int.Parse(value, CultureInfo.InvariantCulture);
                }
                else if (parts[0] == "f")
                {
                    values[key] = float.Parse(value, CultureInfo.InvariantCulture);
                }
                else
                {
                    values[key] = value;
                }
            }
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    i++;
                    char n = s[i];
                    result.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
