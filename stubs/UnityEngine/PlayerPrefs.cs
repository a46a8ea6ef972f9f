// Stand-in for Unity's UnityEngine.PlayerPrefs: typed keys kept in memory and saved as key=value lines in a text file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    // Lines read `key=i:123`, `key=f:1.5` or `key=s:text` (newlines and backslashes escaped).
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private static string filePath;

        // Stand-in: where Save writes. Setting it drops the keys in memory and reads the file if it exists.
        public static string FilePath
        {
            get
            {
                return filePath;
            }
            set
            {
                filePath = value;
                values.Clear();
                if (!string.IsNullOrEmpty(value) && File.Exists(value))
                {
                    foreach (string line in File.ReadAllLines(value))
                    {
                        Read(line);
                    }
                }
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static float GetFloat(string key) => GetFloat(key, 0f);

        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value ?? "";
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        /// <summary>
        /// Values reach the file only through this call. Unity also writes preferences to disk when
        /// the application quits, which this stub never does.
        /// </summary>
        public static void Save()
        {
            if (string.IsNullOrEmpty(filePath))
            {
                Debug.LogWarning("PlayerPrefs.Save: no FilePath set");
                return;
            }
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in values.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                string text = pair.Value switch
                {
                    int i => "i:" + i.ToString(CultureInfo.InvariantCulture),
                    float f => "f:" + f.ToString(CultureInfo.InvariantCulture),
                    _ => "s:" + Escape((string)pair.Value),
                };
                lines.Add(pair.Key + "=" + text);
            }
            File.WriteAllLines(filePath, lines);
        }

        private static void Read(string line)
        {
            int equals = line.IndexOf('=');
            if (equals < 0 || line.Length < equals + 3 || line[equals + 2] != ':')
            {
                return;
            }
            string key = line.Substring(0, equals);
            string text = line.Substring(equals + 3);
            switch (line[equals + 1])
            {
                case 'i':
                    values[key] = int.Parse(text, CultureInfo.InvariantCulture);
                    break;
                case 'f':
                    values[key] = float.Parse(text, CultureInfo.InvariantCulture);
                    break;
                case 's':
                    values[key] = Unescape(text);
                    break;
            }
        }

        private static string Escape(string text)
        {
            return text.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string text)
        {
            var result = new StringBuilder();
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '\\' && i + 1 < text.Length)
                {
                    i++;
                    result.Append(text[i] == 'n' ? '\n' : text[i] == 'r' ? '\r' : text[i]);
                }
                else
                {
                    result.Append(text[i]);
                }
            }
            return result.ToString();
        }
    }
}
