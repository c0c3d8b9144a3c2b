// Stand-in for UnityEngine's Resources and TextAsset: files under Resources.Root, prefabs from a registry the host fills (Unity engine is not available here).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(m_bytes);
        public byte[] bytes => m_bytes;
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Func<GameObject>> s_prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();

        internal static void Reset() => s_loaded.Clear();
        public static void RegisterPrefab(string path, Func<GameObject> build) { s_prefabs[path] = build; s_loaded.Remove((path, typeof(GameObject))); }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// Unlike Unity, which returns null when no asset sits at the path, this stub gives any
        /// other concrete non-component Object type a new blank instance whatever the path, and it
        /// fills ScriptableObjects from a JSON file rather than a serialized asset.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance;
            if (s_loaded.TryGetValue((path, type), out var hit) && hit != null) return hit;
            Object r = null;
            if ((type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && s_prefabs.TryGetValue(path, out var build))
            {
                if (!s_loaded.TryGetValue((path, typeof(GameObject)), out var go) || go == null)
                    s_loaded[(path, typeof(GameObject))] = go = Engine.MakeAsset(build);
                r = typeof(Component).IsAssignableFrom(type) ? ((GameObject)go).GetComponent(type) : go;
            }
            else if (type == typeof(Object) || type == typeof(TextAsset) || typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = null;
                foreach (var ext in new[] { ".json", ".txt", ".bytes", ".xml", ".csv" })
                    if (File.Exists(Path.Combine(Root, path + ext))) { file = Path.Combine(Root, path + ext); break; }
                if (file != null)
                {
                    if (typeof(ScriptableObject).IsAssignableFrom(type))
                    {
                        var so = ScriptableObject.CreateInstance(type);
                        JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                        r = so;
                    }
                    else r = new TextAsset(File.ReadAllBytes(file));
                }
            }
            else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
                r = (Object)Activator.CreateInstance(type, true);
            if (r == null) return null;
            if (!(r is GameObject) && !(r is Component)) r.m_name = Path.GetFileName(path);
            return s_loaded[(path, type)] = r;
        }
    }
}
