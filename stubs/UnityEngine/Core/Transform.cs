// Stands in for UnityEngine.Transform and RectTransform: the hierarchy (parent, sibling order, Find) and
// local/world position, rotation and scale (scale without skew: lossyScale is the product of the scales).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent_tf;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local_pos;
        Quaternion local_rot = Quaternion.identity;
        Vector3 local_scale = Vector3.one;

        internal Transform() { }

        // a RectTransform added to an object replaces its Transform in place
        internal void Take_Over(Transform old)
        {
            local_pos = old.local_pos; local_rot = old.local_rot; local_scale = old.local_scale;
            parent_tf = old.parent_tf;
            if (parent_tf != null) parent_tf.children[parent_tf.children.IndexOf(old)] = this;
            foreach (var c in old.children) { c.parent_tf = this; children.Add(c); }
            old.children.Clear();
        }

        #region hierarchy
        public Transform parent { get => parent_tf; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parent_tf != null) t = t.parent_tf; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parent_tf)) return;
            for (var a = p; a != null; a = a.parent_tf)
                if (ReferenceEquals(a, this)) { Debug.LogError("SetParent: a transform can't be its own ancestor"); return; }
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            bool was_active = go.activeInHierarchy;

            if (parent_tf != null) parent_tf.children.RemoveAll(x => ReferenceEquals(x, this));
            else Scenes.Remove_Root(go, out _);
            int scene = Scenes.Handle_Of(this);
            parent_tf = p;
            if (p != null) p.children.Add(this);
            else if (!go.held && !go.destroyed) Scenes.Add_Root(go, scene);

            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p == null ? Vector3.one : p.lossyScale;
                local_scale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was_active != go.activeInHierarchy) Life.Sync_Tree(go);
        }

        List<Transform> Siblings => parent_tf != null ? parent_tf.children : null;
        public void SetSiblingIndex(int index)
        {
            var s = Siblings;
            if (s == null) { Scenes.Set_Root_Index(go, index); return; }
            s.RemoveAll(x => ReferenceEquals(x, this));
            s.Insert(Math.Clamp(index, 0, s.Count), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);

        /// <summary>A direct-child name path ("A/B/C"), inactive children included.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform hit = null;
                foreach (var c in t.children) if (c.go.name == part) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }

        // this transform and all below it, in hierarchy order
        internal List<Transform> Subtree(List<Transform> into = null)
        {
            into ??= new List<Transform>();
            into.Add(this);
            foreach (var c in children.ToArray()) c.Subtree(into);
            return into;
        }
        #endregion

        #region TRS
        static float Div(float a, float b) => b == 0 ? 0 : a / b;
        public Vector3 localPosition { get => local_pos; set => local_pos = value; }
        public Quaternion localRotation { get => local_rot; set => local_rot = value; }
        public Vector3 localScale { get => local_scale; set => local_scale = value; }
        public Vector3 localEulerAngles { get => local_rot.eulerAngles; set => local_rot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => parent_tf == null ? local_pos : parent_tf.TransformPoint(local_pos);
            set => local_pos = parent_tf == null ? value : parent_tf.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parent_tf == null ? local_rot : parent_tf.rotation * local_rot;
            set => local_rot = parent_tf == null ? value : Quaternion.Inverse(parent_tf.rotation) * value;
        }
        /// <summary>
        /// Read-only in this stub, unlike Unity, where eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles { get => rotation.eulerAngles; }
        public Vector3 lossyScale => parent_tf == null ? local_scale : Vector3.Scale(parent_tf.lossyScale, local_scale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        /// <summary>
        /// Read-only here, unlike Unity, where setting up turns the transform.
        /// </summary>
        public Vector3 up { get => rotation * Vector3.up; }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Rotate_By(Quaternion.AngleAxis(angle, axis), relativeTo);
        void Rotate_By(Quaternion q, Space s)
        {
            if (s == Space.Self) local_rot = local_rot * q;
            else rotation = q * rotation;
        }
        #endregion
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);
        // anchors are taken as joined, so the size is sizeDelta
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
