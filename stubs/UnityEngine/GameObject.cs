// Plain stand-in of the Unity engine written for this project: GameObject, Component and Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, persistent, activeSelfFlag = true;
        Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.AssetDepth > 0;
            _transform = new Transform();
            _transform.gameObject_ = this;
            components.Add(_transform);
            if (!isAsset) Engine.Roots.Add(this);
        }

        public Transform transform { get { return _transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string can be set as a tag here, whereas Unity refuses a tag that is not defined in
        /// the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf { get { return activeSelfFlag; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = _transform; t != null; t = t.parent) if (!t.gameObject.activeSelfFlag) return false;
                return !destroyed;
            }
        }
        internal bool Live { get { return !isAsset && !destroyed; } }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            bool now = activeInHierarchy;
            if (!Live) return;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject_ = this;
            components.Add(c);
            Cloner.ApplySerializerDefaults(c);
            Engine.Register(c);
            if (c is Behaviour b && Live && activeInHierarchy) Engine.ActivateOne(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return _transform.GetComponentInChildren<T>(); }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, false); }
        public static GameObject Find(string name) { return Engine.Find(name); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            // Any tag string is accepted here, and an unknown one gives an empty array, whereas
            // Unity throws when the tag is not defined.
            foreach (var go in Engine.AllLive(true)) if (go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject gameObject_;
        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_?.transform; } }
        public override string name { get { return gameObject_ != null ? gameObject_.name : base.name; } set { if (gameObject_ != null) gameObject_.name = value; else base.name = value; } }
        public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }

        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
        public T GetComponentInChildren<T>()
        {
            foreach (var go in Engine.Subtree(gameObject_))
            {
                // The object it is called on is always searched; its children only while active.
                if (go != gameObject_ && !go.activeInHierarchy) continue;
                foreach (var c in go.components) if (!c.destroyed && c is T t) return t;
            }
            return default(T);
        }
        public T GetComponentInParent<T>()
        {
            for (var tr = transform; tr != null; tr = tr.parent)
            {
                if (!tr.gameObject.activeInHierarchy) continue;
                foreach (var c in tr.gameObject.components) if (!c.destroyed && c is T t) return t;
            }
            return default(T);
        }
        public void SendMessage(string methodName) { Engine.SendMessage(gameObject_, methodName, false); }
        public void SendMessageUpwards(string methodName) { Engine.SendMessage(gameObject_, methodName, true); }

        // Called by the engine when a built-in Behaviour becomes enabled and active (Animator uses it).
        internal virtual void EngineEnabled() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true, awoken, onEnabled, started;
        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (gameObject_ == null || !gameObject_.Live || !gameObject_.activeInHierarchy) return;
                if (value) Engine.ActivateOne(this); else Engine.DisableOne(this);
            }
        }
        /// <summary>
        /// This is internal in this stub, so game code cannot read it, while Unity's
        /// Behaviour.isActiveAndEnabled is public.
        /// </summary>
        internal bool isActiveAndEnabled { get { return enabledFlag && gameObject_ != null && gameObject_.activeInHierarchy; } }
    }
}
