// Stand-in for Unity's engine: Transform and RectTransform (hierarchy, positions, sibling order).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        public Transform parent => parentT;
        internal Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            // Nothing stops p from being this transform or one of its descendants, which Unity
            // refuses.
            if (p == parentT) return;
            Vector3 pos = position, scl = lossyScale;
            Quaternion rot = rotation;
            GameObject go = gameObject;
            bool before = go.activeInHierarchy;
            Detach();
            if (p != null) Attach(p);
            else if (!go.asset) Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(scl.x, ps.x), Div(scl.y, ps.y), Div(scl.z, ps.z));
            }
            if (!go.asset && before != go.activeInHierarchy) Engine.ActiveChanged(go, !before);
        }

        internal void Attach(Transform p)
        {
            parentT = p;
            p.children.Add(this);
        }

        internal void Detach()
        {
            if (parentT != null) parentT.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentT = null;
        }

        public void SetAsLastSibling()
        {
            if (parentT != null)
            {
                parentT.children.Remove(this);
                parentT.children.Add(this);
            }
            else if (Engine.roots.Remove(gameObject)) Engine.roots.Add(gameObject);
        }

        /// <summary>Finds a descendant by path; on lenient objects the missing part of the path is created.</summary>
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = cur.Child(part);
                if (next == null)
                {
                    // Unity's Find never creates objects; it returns null for a missing part.
                    if (!gameObject.Lenient) return null;
                    next = new GameObject(part, cur is RectTransform, cur, cur.gameObject.asset).transform;
                }
                cur = next;
            }
            return cur;
        }

        /// <summary>Finds a descendant by path, creating nothing.</summary>
        internal Transform FindChild(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                cur = cur.Child(part);
                if (cur == null) return null;
            }
            return cur;
        }

        internal Transform Child(string name)
        {
            foreach (Transform c in children) if (c.name == name) return c;
            return null;
        }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        /// <summary>
        /// localRotation, rotation, lossyScale, root, TransformPoint and InverseTransformPoint are
        /// internal here; in Unity they are public.
        /// </summary>
        internal Quaternion localRotation { get => localRot; set => localRot = value; }
        internal Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        internal Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);
    }

    public sealed class RectTransform : Transform { }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
