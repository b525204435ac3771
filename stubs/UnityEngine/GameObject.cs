// Stand-in for Unity's engine: GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeFlag = true;
        internal bool asset;     // a loaded prefab (or a part of one): outside the scene, no lifecycle
        internal bool lenient;   // made from a prefab or placeholder: Find creates, GetComponent of engine types adds
        internal bool keep;      // DontDestroyOnLoad

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, null, false) { }
        internal GameObject(string name, bool rect, Transform parent, bool isAsset)
        {
            this.name = name;
            asset = isAsset;
            Transform t = rect ? new RectTransform() : new Transform();
            t.gameObject = this;
            comps.Add(t);
            transform = t;
            if (parent != null) t.Attach(parent);
            else if (!asset) Engine.roots.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf => activeFlag;
        public bool activeInHierarchy => activeFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Lenient => lenient || (transform.parent != null && transform.parent.gameObject.Lenient);

        public void SetActive(bool value)
        {
            if (activeFlag == value) return;
            bool before = activeInHierarchy;
            activeFlag = value;
            if (!asset && before != activeInHierarchy) Engine.ActiveChanged(this, !before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            comps.Add(c);
            if (!asset && c is MonoBehaviour mb) Engine.Added(mb);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        /// <summary>
        /// Unity's GetComponent returns null when the object lacks the component; in this stub an
        /// object made from a prefab or placeholder instead gets a new component of any concrete
        /// engine or plug-in type asked for.
        /// </summary>
        public Component GetComponent(Type type)
        {
            foreach (Component c in comps)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            // Lenient objects stand in for art and UI prefabs: engine and plug-in parts are there when asked for.
            if (Lenient && typeof(Component).IsAssignableFrom(type) && !typeof(Transform).IsAssignableFrom(type) && !type.IsAbstract
                && type.Assembly.GetName().Name != "Assembly-CSharp")
                return AddComponent(type);
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in comps) if (!c.destroyed && c is T t) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.comps) if (!c.destroyed && c is T x) list.Add(x);
            foreach (Transform child in t.children) Collect(child, includeInactive, list);
        }

        /// <summary>Calls the named method (any access, no receiver needed) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName)
        {
            // A component without the method is passed over silently, while Unity's SendMessage
            // logs an error by default when no component has a receiver.
            foreach (Component c in comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed) Engine.Call(b, Engine.FindMessage(b.GetType(), methodName));
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        /// <summary>
        /// Only StartCoroutine is offered in this stub; Unity's MonoBehaviour also has
        /// StopCoroutine, StopAllCoroutines and Invoke.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }
}
