// Plain stand-in of FairyGUI (GObject, events) written for this project: no rendering; editor-made UI packages are not rebuilt.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventContext
    {
        public object sender;
        public object data;
    }

    /// <summary>Ordered list of callbacks; Call() (a host entry point too) runs them in the order they were added.</summary>
    public class EventListener
    {
        readonly List<Delegate> _callbacks = new List<Delegate>();
        public object owner;

        public EventListener(object owner) { this.owner = owner; }

        public void Add(EventCallback0 callback) { if (callback != null) _callbacks.Add(callback); }
        public void Add(EventCallback1 callback) { if (callback != null) _callbacks.Add(callback); }

        public void Call() { Call(null); }
        public void Call(object data)
        {
            var context = new EventContext { sender = owner, data = data };
            foreach (Delegate d in _callbacks.ToArray())
            {
                // As for any script callback: an exception is logged as an error and the other callbacks still run.
                try
                {
                    if (d is EventCallback0 c0) c0();
                    else ((EventCallback1)d)(context);
                }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        internal void CopyFrom(EventListener other) { _callbacks.AddRange(other._callbacks); }
    }

    /// <summary>
    /// Base of every UI object. An object made by the stand-in (a child asked for by name, a list item) is a
    /// placeholder: its first cast (asButton, asLabel...) replaces it in its parent by an object of that type,
    /// which is returned by every later cast.
    /// </summary>
    public class GObject
    {
        public string name = string.Empty;
        public object data;
        public bool visible = true;
        public float x, y, z;
        internal float _width = 100, _height = 100;
        bool _sized;
        public float scaleX = 1, scaleY = 1;
        public float rotation;
        protected string _text = string.Empty;
        protected string _icon;

        internal bool _placeholder;
        GObject _replacedBy;

        public GComponent parent { get; internal set; }
        public EventListener onClick { get; private set; }
        public EventListener onTouchBegin { get; private set; }
        public EventListener onTouchEnd { get; private set; }

        public GObject()
        {
            onClick = new EventListener(this);
            onTouchBegin = new EventListener(this);
            onTouchEnd = new EventListener(this);
        }

        public float width { get { return _width; } set { _width = value; _sized = true; } }
        public float height { get { return _height; } set { _height = value; _sized = true; } }

        public virtual string text { get { return _text; } set { _text = value ?? string.Empty; } }
        public virtual string icon { get { return _icon; } set { _icon = value; } }

        public void SetPosition(float xv, float yv, float zv) { x = xv; y = yv; z = zv; }
        public void SetSize(float wv, float hv) { width = wv; height = hv; }
        public void SetScale(float wv, float hv) { scaleX = wv; scaleY = hv; }

        /// <summary>Adds the x/y of this object and its parents (scale and rotation are ignored).</summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (GObject o = this; o != null; o = o.parent) { pt.x += o.x; pt.y += o.y; }
            return pt;
        }

        public GComponent asCom { get { return As<GComponent>(); } }
        public GButton asButton { get { return As<GButton>(); } }
        public GLabel asLabel { get { return As<GLabel>(); } }
        public GList asList { get { return As<GList>(); } }
        public GLoader asLoader { get { return As<GLoader>(); } }
        public GProgressBar asProgress { get { return As<GProgressBar>(); } }
        public GSlider asSlider { get { return As<GSlider>(); } }
        public GTextField asTextField { get { return As<GTextField>(); } }
        public GTextInput asTextInput { get { return As<GTextInput>(); } }

        /// <summary>The object that now stands where this one was (itself unless a cast replaced it).</summary>
        internal GObject current { get { GObject o = this; while (o._replacedBy != null) o = o._replacedBy; return o; } }

        /// <summary>This object if it is a T; a placeholder of a base type of T becomes a T in place; else null (as FairyGUI).</summary>
        T As<T>() where T : GObject, new()
        {
            GObject cur = current;
            if (cur is T t) return t;
            if (!cur._placeholder || !typeof(T).IsSubclassOf(cur.GetType())) return null;
            var made = new T();
            made.TakeOver(cur);
            cur._replacedBy = made;
            if (cur.parent != null) cur.parent.ReplaceChild(cur, made);
            return made;
        }

        /// <summary>Copies the state of the placeholder this object replaces.</summary>
        protected virtual void TakeOver(GObject old)
        {
            name = old.name; data = old.data; visible = old.visible;
            x = old.x; y = old.y; z = old.z;
            if (old._sized) SetSize(old._width, old._height); // else the new type keeps its own default size
            scaleX = old.scaleX; scaleY = old.scaleY; rotation = old.rotation;
            _text = old._text; _icon = old._icon; _placeholder = true;
            onClick.CopyFrom(old.onClick); onTouchBegin.CopyFrom(old.onTouchBegin); onTouchEnd.CopyFrom(old.onTouchEnd);
        }

        public override string ToString() { return GetType().Name + " " + name; }
    }
}
