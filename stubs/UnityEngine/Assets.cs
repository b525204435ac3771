// Stand-in for Unity's engine: assets (TextAsset, Sprite, AudioClip, ...), Resources and AssetBundle, read from files.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>
    /// Sprite, AudioClip and Material carry no data in this stub, while Unity's versions hold
    /// texture, audio sample and shader data.
    /// </summary>
    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    public sealed class Material : Object { }

    /// <summary>
    /// Asset files under Application.dataPath. GameObject: "name.prefab.json" (see Prefab); TextAsset: ".json", ".txt"
    /// or ".bytes"; ScriptableObject: ".json" of its fields. Anything without a file is a blank placeholder named
    /// as asked (a GameObject placeholder: an empty lenient object with a RectTransform). Loaded assets are cached.
    /// </summary>
    internal static class Assets
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear() => cache.Clear();

        internal static Object Load(string dir, string name, Type type)
        {
            string key = Path.Combine(dir, name) + "|" + type.FullName;
            if (cache.TryGetValue(key, out Object hit) && hit != null) return hit;
            string baseName = Path.GetFileName(name);
            string folder = Path.Combine(dir, Path.GetDirectoryName(name) ?? "");
            Object asset = null;
            foreach (string ext in Extensions(type))
            {
                string file = FindFile(folder, baseName + ext);
                if (file == null) continue;
                asset = FromFile(file, type);
                break;
            }
            asset ??= Placeholder(type);
            if (asset == null) return null;
            asset.name = baseName;
            return cache[key] = asset;
        }

        internal static Object[] LoadAll(string folder, Type type)
        {
            List<Object> list = new List<Object>();
            if (!Directory.Exists(folder)) return list.ToArray();
            List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            foreach (string file in files)
            {
                string fileName = Path.GetFileName(file);
                foreach (string ext in Extensions(type))
                {
                    if (!fileName.EndsWith(ext, StringComparison.OrdinalIgnoreCase)) continue;
                    if (ext == ".json" && fileName.EndsWith(".prefab.json", StringComparison.OrdinalIgnoreCase)) continue;
                    string rel = Path.GetRelativePath(folder, file);
                    Object o = Load(folder, rel.Substring(0, rel.Length - ext.Length), type);
                    if (o != null) list.Add(o);
                    break;
                }
            }
            return list.ToArray();
        }

        static string[] Extensions(Type type)
        {
            if (type == typeof(GameObject)) return new[] { ".prefab.json" };
            if (type == typeof(TextAsset)) return new[] { ".json", ".txt", ".bytes" };
            if (typeof(ScriptableObject).IsAssignableFrom(type)) return new[] { ".json" };
            return Array.Empty<string>();
        }

        static string FindFile(string folder, string fileName)
        {
            string exact = Path.Combine(folder, fileName);
            if (File.Exists(exact)) return exact;
            if (!Directory.Exists(folder)) return null;
            foreach (string f in Directory.GetFiles(folder))
                if (string.Equals(Path.GetFileName(f), fileName, StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }

        static Object FromFile(string file, Type type)
        {
            string text = File.ReadAllText(file);
            if (type == typeof(GameObject)) return Prefab.Load(JObject.Parse(text));
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                Prefab.SetMembers(so, JObject.Parse(text), (path, t) => Placeholder(t, path));
                return so;
            }
            return new TextAsset(text);
        }

        internal static Object Placeholder(Type type, string name = null)
        {
            Object o;
            if (type == typeof(GameObject)) o = new GameObject(name ?? "", true, null, true) { lenient = true };
            else if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            else o = (Object)Activator.CreateInstance(type, true);
            if (name != null) o.name = name;
            return o;
        }
    }

    public static class Resources
    {
        static string Root => Path.Combine(Application.dataPath, "Resources");
        /// <summary>
        /// A path with no matching file gives a blank placeholder of the asked type in this stub,
        /// where Unity's Resources.Load returns null. Only GameObject, TextAsset and
        /// ScriptableObject types are ever read from files.
        /// </summary>
        public static T Load<T>(string path) where T : Object => Assets.Load(Root, path, typeof(T)) as T;
        public static T[] LoadAll<T>(string path) where T : Object => Array.ConvertAll(Assets.LoadAll(Path.Combine(Root, path), typeof(T)), o => (T)o);
    }

    /// <summary>A bundle is the folder of its files (Application.dataPath + "/ResourcesAB/&lt;name&gt;").</summary>
    public sealed class AssetBundle : Object
    {
        string folder;

        /// <summary>
        /// The path is taken as a folder and nothing is read or checked, so a bundle object is
        /// always returned; Unity reads a bundle archive and returns null when loading fails.
        /// </summary>
        public static AssetBundle LoadFromFile(string path) => new AssetBundle { folder = path, name = Path.GetFileName(path) };
        public T LoadAsset<T>(string name) where T : Object => Assets.Load(folder, name, typeof(T)) as T;
    }
}
