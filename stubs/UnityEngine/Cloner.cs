// Plain stand-in of the Unity engine written for this project: Instantiate's hierarchy copy and the serializer's field rules and defaults.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if ((object)original == null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone;
            Engine.DeferDepth++;
            try
            {
                clone = CloneObject(srcGo, null, map, pairs);
                clone.name = srcGo.name + "(Clone)";
                clone.transform.position = position ?? srcGo.transform.position;
                clone.transform.rotation = rotation ?? srcGo.transform.rotation;
                foreach (var p in pairs)
                {
                    CopyFields(p.Key, p.Value, map);
                    ApplySerializerDefaults(p.Value);
                }
            }
            finally { Engine.DeferDepth--; }
            // While DeferDepth is above zero, as inside Engine.Build, the clone's Awake and
            // OnEnable wait for that outer activation, whereas Unity runs them before Instantiate
            // returns.
            if (Engine.DeferDepth == 0 && clone.Live && clone.activeInHierarchy) Engine.Activate(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneObject(GameObject src, GameObject parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name);
            if (parent != null) g.transform.SetParent(parent.transform, false);
            g.tag = src.tag; g.layer = src.layer; g.activeSelfFlag = src.activeSelfFlag;
            map[src] = g; map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject_ = g;
                g.components.Add(n);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                Engine.Register(n);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var child in src.transform.children.ToArray()) CloneObject(child.gameObject, g, map, pairs);
            return g;
        }

        static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine"); }

        static bool StopAt(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object) || t == typeof(object);
        }

        // Fields Unity's serializer keeps: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsPlainSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
                && t != typeof(string) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericType
                && !(t.Namespace ?? "").StartsWith("System");
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static bool IsSerializableType(Type t)
        {
            var e = ElementType(t);
            if (e != null) return ElementType(e) == null && IsSerializableType(e);
            if (t.IsArray) return false;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType) return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false);
            return IsPlainSerializableClass(t);
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            for (var t = src.GetType(); !StopAt(t); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (var f in t.GetFields(Fields))
                {
                    if (engine ? f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly : !IsSerialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            // Structs are returned as they are, so an Object reference held inside a
            // [Serializable] struct field still points at the original hierarchy's object, while
            // Unity's Instantiate remaps such references to their copies.
            if (t.IsValueType || v is string) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return na;
            }
            if (ElementType(t) != null)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth));
                return nl;
            }
            if (IsPlainSerializableClass(t) && depth < 10)
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }

        // What Unity's serializer leaves in a freshly added component: [Serializable] class fields hold an instance,
        // arrays and lists are empty, strings are "".
        internal static void ApplySerializerDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (var t = target.GetType(); !StopAt(t); t = t.BaseType)
            {
                if (IsEngineType(t)) continue;
                foreach (var f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f) || f.GetValue(target) != null) continue;
                    var ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(string)) value = "";
                    else if (ft.IsArray) value = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ElementType(ft) != null) value = Activator.CreateInstance(ft);
                    else if (IsPlainSerializableClass(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        value = Activator.CreateInstance(ft, true);
                        ApplySerializerDefaults(value, depth + 1);
                    }
                    if (value != null) f.SetValue(target, value);
                }
            }
        }
    }
}
