// Plain stand-in of the Unity engine written for this project: Transform (hierarchy, local and world placement).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        /// <summary>
        /// Internal in this stub, while Unity's Transform.root is public.
        /// </summary>
        internal Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            for (var a = p; a != null; a = a._parent) if (a == this) { Debug.LogError("SetParent: cannot parent '" + name + "' under its own child"); return; }
            Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
            var go = gameObject;
            bool was = go.activeInHierarchy;
            if (_parent != null) _parent.children.Remove(this); else Engine.Roots.Remove(go);
            _parent = p;
            if (p != null) p.children.Add(this); else if (!go.isAsset && !go.destroyed) Engine.Roots.Add(go);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                var ps = p != null ? p.lossyScale : Vector3.one;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (go.Live && !was && now) Engine.Activate(go);
            else if (go.Live && was && !now) Engine.Deactivate(go);
        }
        static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform hit = null;
                foreach (var c in t.children) if (c.gameObject.name == part && !c.destroyed) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normalized(); } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
        /// <summary>
        /// Internal here, while Unity's lossyScale is a public read-only property.
        /// </summary>
        internal Vector3 lossyScale { get { var s = _localScale; return _parent == null ? s : Vector3.Scale(_parent.lossyScale, s); } }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPointInternal(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPointInternal(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = (_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value).Normalized(); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        /// <summary>
        /// Unity offers these conversions as public TransformPoint and InverseTransformPoint; this
        /// stub has only these internal forms.
        /// </summary>
        internal Vector3 TransformPointInternal(Vector3 p) { return rotation * Vector3.Scale(lossyScale, p) + position; }
        internal Vector3 InverseTransformPointInternal(Vector3 p)
        {
            var v = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public void Translate(Vector3 translation) { position = position + rotation * translation; }
        public void Rotate(Vector3 eulers) { localRotation = _localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d);
        }
    }
}
