// Stand-in for UnityEngine.Resources: what the host registered under a path (prefabs it built), else a data
// file under the output's Resources/ folder as a TextAsset, else a blank placeholder for an art type.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = text; }
        public string text { get { return content; } }
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(content); } }
        public override string ToString() { return content; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        static readonly string[] dataExtensions = { ".xml", ".txt", ".json", ".bytes" };
        static readonly HashSet<string> artTypes = new HashSet<string> { "AudioClip", "Sprite", "Texture", "Texture2D", "Material", "LipSyncData", "AnimationClip" };

        static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (registered.TryGetValue(path, out Object asset)) return Fit(asset, type);
            foreach (string ext in dataExtensions)
            {
                string file = Path.Combine(Folder, path + ext);
                if (File.Exists(file) && type.IsAssignableFrom(typeof(TextAsset)))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            // A missing asset of an art type gives a blank new instance here. Unity's
            // Resources.Load returns null for a path with no asset.
            return Placeholder(path, type);
        }

        static Object Fit(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        static Object Placeholder(string path, Type type)
        {
            if (!artTypes.Contains(type.Name)) return null;
            var art = (Object)Activator.CreateInstance(type, true);
            art.name = path.Substring(path.LastIndexOf('/') + 1);
            return art;
        }

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type type)
        {
            string prefix = path.TrimEnd('/') + "/";
            var found = registered.Where(p => p.Key == path || p.Key.StartsWith(prefix)).Select(p => Fit(p.Value, type)).Where(o => o != null).ToList();
            string dir = Path.Combine(Folder, path);
            if (Directory.Exists(dir) && type.IsAssignableFrom(typeof(TextAsset)))
                foreach (string file in Directory.GetFiles(dir).Where(f => dataExtensions.Contains(Path.GetExtension(f))).OrderBy(f => f))
                    found.Add(new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) });
            // With nothing found, an art type still gets one blank placeholder here. Unity's
            // LoadAll returns an empty array.
            if (found.Count == 0 && artTypes.Contains(type.Name)) found.Add(Placeholder(path, type));
            return found.ToArray();
        }
    }
}
