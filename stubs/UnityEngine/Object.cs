// Stand-in for Unity's engine: Object (== null once destroyed, Instantiate, Destroy, FindObjectOfType), ScriptableObject.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object keeps its whole root in this stub, whereas Unity applies
            // DontDestroyOnLoad only to root objects.
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        /// <summary>Copies a GameObject (a loaded prefab or a scene object) into the scene under the parent.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Prefab.Clone((GameObject)(Object)original, parent) as T;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T t in Engine.FindAll<T>()) return t;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => new List<T>(Engine.FindAll<T>()).ToArray();
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) => (ScriptableObject)Activator.CreateInstance(type, true);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
