// Plain stand-in of the Unity engine written for this project: UnityEngine.Object (null semantics, Destroy, Find, Instantiate) and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get { return _name; } set { _name = value ?? ""; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other)
        {
            if (other == null) return destroyed;
            var o = other as Object;
            return (object)o != null && this == o;
        }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        internal Object ShallowCopy() { var c = (Object)MemberwiseClone(); c.destroyed = false; return c; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DestroyObject(Object obj, float t) { Engine.Destroy(obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // A call on a child marks its whole root persistent here, whereas Unity instead warns
            // that DontDestroyOnLoad works only on root GameObjects.
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var o in Engine.FindAll(typeof(T), true)) return (T)o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var o in Engine.FindAll(typeof(T), false)) list.Add((T)o);
            return list.ToArray();
        }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Instantiate(original, position, rotation);
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
