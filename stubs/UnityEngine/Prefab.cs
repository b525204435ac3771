// Stand-in for Unity's engine: prefab files, serialized fields and Instantiate's copy.
//
// A prefab file "<name>.prefab.json" is one object tree; every key is optional:
// {
//   "name": "Customer",                  object name (the root takes the file's name)
//   "active": true,                      activeSelf
//   "position": [0, 1.5, 0],             local position
//   "scale": [1, 1, 1],                  local scale
//   "rect": true,                        a RectTransform (children inherit it)
//   "components": {                      in order; type names, short or full, from any loaded assembly
//     "Customer": { "speed": 2, "ItemPos": "Body/ItemPos", "Points": ["Path/0", "Path/1"] },
//     "BoxCollider2D": { "enabled": false }
//   },
//   "children": [ { "name": "Body", "children": [ { "name": "ItemPos", "position": [0, 2] } ] } ]
// }
// Field and property values: numbers, strings, bools, enums (name or number), Vector2/Vector3 as arrays,
// arrays and lists of these. A GameObject or Component field takes a path from the
// prefab root ("" is the root itself); a field of an asset type (Sprite, AudioClip, ...) a placeholder's name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Prefab
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static GameObject Load(JObject json)
        {
            List<(Component, JObject)> fields = new List<(Component, JObject)>();
            GameObject root = Build(json, null, fields);
            root.lenient = true;
            foreach ((Component c, JObject f) in fields) SetMembers(c, f, (path, t) => Resolve(root, path, t));
            return root;
        }

        static GameObject Build(JObject node, Transform parent, List<(Component, JObject)> fields)
        {
            bool rect = (bool?)node["rect"] ?? parent is RectTransform;
            GameObject go = new GameObject((string)node["name"] ?? "", rect, parent, true);
            go.activeFlag = (bool?)node["active"] ?? true;
            if (node["position"] is JArray p) go.transform.localPosition = (Vector3)Convert(p, typeof(Vector3), null);
            if (node["scale"] is JArray s) go.transform.localScale = (Vector3)Convert(s, typeof(Vector3), null);
            if (node["components"] is JObject comps)
                foreach (JProperty c in comps.Properties())
                {
                    Component comp = go.AddComponent(FindType(c.Name));
                    if (c.Value is JObject f && f.Count > 0) fields.Add((comp, f));
                }
            if (node["children"] is JArray kids)
                foreach (JToken k in kids) Build((JObject)k, go.transform, fields);
            return go;
        }

        static object Resolve(GameObject root, string path, Type t)
        {
            if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t)) return Assets.Placeholder(t, path);
            Transform found = path == "" ? root.transform : root.transform.FindChild(path);
            if (found == null)
            {
                Debug.LogError($"Prefab {root.name}: no object at \"{path}\"");
                return null;
            }
            return t == typeof(GameObject) ? found.gameObject : found.gameObject.GetComponent(t);
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type known)) return known;
            List<Assembly> assemblies = LoadAssemblies();
            assemblies.Sort((a, b) => (b.GetName().Name == "Assembly-CSharp").CompareTo(a.GetName().Name == "Assembly-CSharp"));
            foreach (Assembly a in assemblies)
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = Array.FindAll(e.Types, x => x != null); }
                foreach (Type t in all)
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
            }
            throw new Exception("No component type named " + name);
        }

        static List<Assembly> LoadAssemblies()
        {
            Dictionary<string, Assembly> seen = new Dictionary<string, Assembly>();
            Queue<Assembly> queue = new Queue<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            while (queue.Count > 0)
            {
                Assembly a = queue.Dequeue();
                if (seen.ContainsKey(a.FullName)) continue;
                seen[a.FullName] = a;
                foreach (AssemblyName r in a.GetReferencedAssemblies())
                    if (!seen.ContainsKey(r.FullName) && !r.Name.StartsWith("System") && r.Name != "netstandard")
                        try { queue.Enqueue(Assembly.Load(r)); } catch (Exception) { }
            }
            return new List<Assembly>(seen.Values);
        }

        /// <summary>Sets fields (any access) or writable properties of the target from a JSON object.</summary>
        internal static void SetMembers(object target, JObject json, Func<string, Type, object> resolve)
        {
            foreach (JProperty p in json.Properties())
            {
                FieldInfo f = null;
                PropertyInfo prop = null;
                for (Type t = target.GetType(); t != null && f == null && prop == null; t = t.BaseType)
                {
                    f = t.GetField(p.Name, All);
                    prop = f == null ? t.GetProperty(p.Name, All) : null;
                    if (prop != null && !prop.CanWrite) prop = null;
                }
                if (f == null && prop == null)
                {
                    Debug.LogError($"{target.GetType().Name} has no field {p.Name}");
                    continue;
                }
                object v = Convert(p.Value, f?.FieldType ?? prop.PropertyType, resolve);
                if (f != null) f.SetValue(target, v);
                else prop.SetValue(target, v);
            }
        }

        static object Convert(JToken tok, Type t, Func<string, Type, object> resolve)
        {
            if (tok.Type == JTokenType.Null) return null;
            if (typeof(Object).IsAssignableFrom(t)) return tok.Type == JTokenType.String ? resolve((string)tok, t) : null;
            if (tok is JArray arr)
            {
                float F(int i) => i < arr.Count ? (float)arr[i] : 0f;
                if (t == typeof(Vector2)) return new Vector2(F(0), F(1));
                if (t == typeof(Vector3)) return new Vector3(F(0), F(1), F(2));
                Type et = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
                if (et != null)
                {
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                    foreach (JToken e in arr) list.Add(Convert(e, et, resolve));
                    if (!t.IsArray) return list;
                    Array a = Array.CreateInstance(et, list.Count);
                    list.CopyTo(a, 0);
                    return a;
                }
            }
            if (t.IsEnum && tok.Type == JTokenType.String) return Enum.Parse(t, (string)tok, true);
            return tok.ToObject(t);
        }

        // ---- Instantiate: a copy of the tree with its serialized fields, references inside the tree remapped

        internal static GameObject Clone(GameObject src, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(src.transform, null, map);
            root.name = src.name + "(Clone)";
            root.lenient = src.Lenient;
            foreach (KeyValuePair<Object, Object> p in map)
                if (p.Key is Component c) CopyFields(c, p.Value, map);
            SetScene(root.transform);
            if (parent != null) root.transform.Attach(parent);
            else Engine.roots.Add(root);
            Engine.Register(root);
            if (root.activeInHierarchy) Engine.ActiveChanged(root, true);
            return root;
        }

        static GameObject CloneTree(Transform src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject s = src.gameObject;
            GameObject d = new GameObject(s.name, src is RectTransform, parent, true) { lenient = s.lenient, activeFlag = s.activeFlag };
            d.transform.localPosition = src.localPosition;
            d.transform.localRotation = src.localRotation;
            d.transform.localScale = src.localScale;
            map[s] = d;
            map[src] = d.transform;
            foreach (Component c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component k = (Component)Activator.CreateInstance(c.GetType(), true);
                k.gameObject = d;
                d.comps.Add(k);
                map[c] = k;
            }
            foreach (Transform child in src.children) CloneTree(child, d.transform, map);
            return d;
        }

        static void SetScene(Transform t)
        {
            t.gameObject.asset = false;
            foreach (Transform child in t.children) SetScene(child);
        }

        /// <summary>Copies what Unity serializes: for project and plug-in types the public and [SerializeField]
        /// fields of serializable types; for engine types their state (not the listeners added at run time).</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabledFlag = b.enabledFlag;
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(All))
                {
                    // An event field keeps whatever the copy's constructor made, so the copy gets
                    // none of the original's listeners. Unity copies an event's persistent
                    // listeners.
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // An array of arrays or a list of lists passes this check and is copied. Unity does
            // not serialize such nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t != typeof(object) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // A null field stays null in the copy. Unity's serializer gives a null array, list
                // or serializable-class field an empty instance.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object r) ? r : o;
                case string _: return v;
                case Array a:
                    Array copy = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                    return copy;
                case IList l when v.GetType().IsGenericType:
                    IList list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) list.Add(CopyValue(e, map));
                    return list;
            }
            Type t = v.GetType();
            // A struct is returned as it is, so a list inside it stays shared with the original
            // and an Object reference in it is not remapped. Unity serializes a [Serializable]
            // struct field by field.
            if (t.IsValueType || !Serializable(t)) return v;
            object c;
            try { c = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { c = RuntimeHelpers.GetUninitializedObject(t); }
            CopyFields(v, c, map);
            return c;
        }
    }
}
