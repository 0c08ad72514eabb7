// Plain stand-in of FairyGUI (GComponent, Controller, Transition) written for this project: no rendering; editor-made UI packages are not rebuilt.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    /// <summary>
    /// A component. The package that would list its children is not rebuilt, so a child is made (as a
    /// placeholder, see GObject) the first time code asks for it by name; controllers and transitions likewise.
    /// </summary>
    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        readonly List<Controller> _controllers = new List<Controller>();
        readonly List<Transition> _transitions = new List<Transition>();
        ScrollPane _scrollPane;

        // Host entry points: read the tree.
        public IReadOnlyList<GObject> Children { get { return _children; } }
        public IReadOnlyList<Controller> Controllers { get { return _controllers; } }

        public int numChildren { get { return _children.Count; } }

        /// <summary>
        /// A name with no child makes a placeholder child here, where FairyGUI returns null.
        /// </summary>
        public GObject GetChild(string name)
        {
            foreach (GObject c in _children) if (c.name == name) return c;
            var child = new GObject { name = name, _placeholder = true };
            AddChild(child);
            return child;
        }

        public virtual GObject GetChildAt(int index)
        {
            if (index < 0 || index >= _children.Count) throw new ArgumentOutOfRangeException("index", "Invalid child index: " + index);
            return _children[index];
        }

        public int GetChildIndex(GObject child) { return child == null ? -1 : _children.IndexOf(child.current); }

        /// <summary>
        /// A name with no controller makes and keeps a new one here, where FairyGUI returns null.
        /// </summary>
        public Controller GetController(string name)
        {
            foreach (Controller c in _controllers) if (c.name == name) return c;
            var made = new Controller(name, this);
            _controllers.Add(made);
            return made;
        }

        /// <summary>
        /// A name with no transition makes and keeps a new one here, where FairyGUI returns null.
        /// </summary>
        public Transition GetTransition(string name)
        {
            foreach (Transition t in _transitions) if (t.name == name) return t;
            var made = new Transition(name, this);
            _transitions.Add(made);
            return made;
        }

        public ScrollPane scrollPane { get { return _scrollPane ?? (_scrollPane = new ScrollPane(this)); } }
        public float viewWidth { get { return width; } set { width = value; } }

        internal GObject AddChild(GObject child)
        {
            child.parent = this;
            _children.Add(child);
            return child;
        }

        internal void ReplaceChild(GObject old, GObject made)
        {
            int i = _children.IndexOf(old);
            if (i >= 0) _children[i] = made;
            made.parent = this;
            old.parent = null;
        }

        protected override void TakeOver(GObject old)
        {
            base.TakeOver(old);
            if (!(old is GComponent oc)) return;
            foreach (GObject c in oc._children) c.parent = this;
            _children.AddRange(oc._children);
            foreach (Controller c in oc._controllers) c.parent = this;
            _controllers.AddRange(oc._controllers);
            foreach (Transition t in oc._transitions) t.parent = this;
            _transitions.AddRange(oc._transitions);
            if (oc._scrollPane != null) { _scrollPane = oc._scrollPane; _scrollPane.owner = this; }
            oc._children.Clear(); oc._controllers.Clear(); oc._transitions.Clear();
        }
    }

    /// <summary>A page switch. Any index is accepted; onChanged fires when it changes.</summary>
    public class Controller
    {
        int _selectedIndex;

        public string name { get; private set; }
        public GComponent parent { get; internal set; }
        public EventListener onChanged { get; private set; }

        public Controller(string name, GComponent parent)
        {
            this.name = name;
            this.parent = parent;
            onChanged = new EventListener(this);
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            // FairyGUI throws for an index outside the controller's pages; this stub stores any
            // value.
            set
            {
                if (value == _selectedIndex) return;
                _selectedIndex = value;
                onChanged.Call();
            }
        }
    }

    /// <summary>An editor-made animation. Play completes at once: playing is false afterwards and the callback has run.</summary>
    public class Transition
    {
        public string name { get; private set; }
        public GComponent parent { get; internal set; }
        public bool autoPlay { get; set; }
        public bool playing { get; private set; }

        public Transition(string name, GComponent parent) { this.name = name; this.parent = parent; }

        public void Play() { Play(null); }
        /// <summary>
        /// FairyGUI runs the animation over later frames and calls onComplete when it ends, not
        /// during Play.
        /// </summary>
        public void Play(PlayCompleteCallback onComplete)
        {
            playing = false;
            if (onComplete != null) onComplete();
        }
    }
}
