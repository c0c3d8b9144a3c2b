// Stand-in for UnityEngine's PlayerPrefs, kept in a JSON file at PlayerPrefs.FilePath (Unity engine is not available here).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static string s_path = "playerprefs.json";
        static Dictionary<string, object> s_data;
        /// <summary>
        /// Unity has no such property; setting it here drops any unsaved values, which are then
        /// read again from the new file on the next access.
        /// </summary>
        public static string FilePath { get => s_path; set { s_path = value; s_data = null; } }

        // File layout: {"ints":{...},"strings":{...}}
        static Dictionary<string, object> Data
        {
            get
            {
                if (s_data != null) return s_data;
                s_data = new Dictionary<string, object>();
                if (!File.Exists(s_path)) return s_data;
                using var doc = JsonDocument.Parse(File.ReadAllText(s_path));
                foreach (var sec in doc.RootElement.EnumerateObject())
                    foreach (var p in sec.Value.EnumerateObject())
                        s_data[p.Name] = sec.Name == "ints" ? p.Value.GetInt32() : (object)p.Value.GetString();
                return s_data;
            }
        }

        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Data.ContainsKey(key);

        public static void Save()
        {
            if (s_data == null) return;
            var dir = Path.GetDirectoryName(Path.GetFullPath(s_path));
            Directory.CreateDirectory(dir);
            using var fs = File.Create(s_path);
            using var w = new Utf8JsonWriter(fs, new JsonWriterOptions { Indented = true });
            w.WriteStartObject();
            foreach (var sec in new[] { "ints", "strings" })
            {
                w.WriteStartObject(sec);
                foreach (var kv in s_data)
                    if (sec == "ints" && kv.Value is int i) w.WriteNumber(kv.Key, i);
                    else if (sec == "strings" && kv.Value is string s) w.WriteString(kv.Key, s);
                w.WriteEndObject();
            }
            w.WriteEndObject();
        }
    }
}
