// Plain stand-in of FairyGUI (GList, ScrollPane) written for this project: no rendering; editor-made UI packages are not rebuilt.
using System;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    /// <summary>
    /// A list. Setting numItems keeps exactly that many item children (placeholders named "item&lt;i&gt;" that take
    /// the type the renderer first casts them to), lays them out in one row and calls itemRenderer for every
    /// index. Every item is a child (child index = item index). A list is three default items (300) wide.
    /// A click on an item is the host's to report: onClickItem.Call(item) (an item's own onClick does not fire
    /// it). In loop mode the items repeat: GetChildAt wraps, scrolling has no end and
    /// each item is laid out in the round around the view.
    /// </summary>
    public class GList : GComponent
    {
        public ListItemRenderer itemRenderer;
        public bool scrollItemToViewOnClick = true; // kept only: clicks are the host's to report
        public EventListener onClickItem { get; private set; }
        public bool isVirtual { get; private set; }
        public bool loop { get; private set; }

        public GList()
        {
            onClickItem = new EventListener(this);
            _width = 300;
        }

        public void SetVirtual() { isVirtual = true; }
        public void SetVirtualAndLoop() { isVirtual = true; loop = true; }

        public int numItems
        {
            get { return _children.Count; }
            set
            {
                if (value < 0) value = 0;
                while (_children.Count > value)
                {
                    _children[_children.Count - 1].parent = null;
                    _children.RemoveAt(_children.Count - 1);
                }
                while (_children.Count < value)
                {
                    AddChild(new GObject { name = "item" + _children.Count, _placeholder = true });
                }
                Layout();
                if (itemRenderer != null)
                    for (int i = 0; i < _children.Count; i++) itemRenderer(i, _children[i]);
                Layout();
            }
        }

        public int ChildIndexToItemIndex(int index) { return index; }

        public override GObject GetChildAt(int index)
        {
            int n = _children.Count;
            if (loop && n > 0) index = ((index % n) + n) % n;
            return base.GetChildAt(index);
        }

        /// <summary>Scrolls so the item is the first one shown (the scroll position is kept in range unless looping).</summary>
        public void ScrollToView(int index, bool ani = false)
        {
            GObject item = GetChildAt(index);
            scrollPane.posX = item.x;
        }

        /// <summary>One row; a looping list repeats its items without end, so each item stands in the round that
        /// begins one item left of the view (the items around the view are the ones shown).</summary>
        internal void Layout()
        {
            float px = 0;
            foreach (GObject c in _children) { c.x = px; c.y = 0; px += c.width; }
            if (!loop || px <= 0) return;
            foreach (GObject c in _children) c.x += (float)Math.Ceiling((scrollPane.posX - c.width - c.x) / px) * px;
        }
    }

    /// <summary>Scroll positions kept as numbers; onScroll fires when a position changes.</summary>
    public class ScrollPane
    {
        float _posX, _posY;

        public GComponent owner { get; internal set; }
        public float scrollStep = 25;
        public EventListener onScroll { get; private set; }

        public ScrollPane(GComponent owner) { this.owner = owner; onScroll = new EventListener(this); }

        public float contentWidth { get { float w = 0; foreach (GObject c in owner.Children) w = Math.Max(w, c.x + c.width); return w; } }
        public float contentHeight { get { float h = 0; foreach (GObject c in owner.Children) h = Math.Max(h, c.y + c.height); return h; } }
        bool loop { get { return owner is GList l && l.loop; } }

        public float posX { get { return _posX; } set { Move(value, _posY); } }

        public void SetPercX(float value, bool ani) { Move(value * Math.Max(0, contentWidth - owner.width), _posY); }
        public void SetPercY(float value, bool ani) { Move(_posX, value * Math.Max(0, contentHeight - owner.height)); }
        public void ScrollLeft(float ratio = 1, bool ani = false) { Move(_posX - scrollStep * ratio, _posY); }
        public void ScrollRight(float ratio = 1, bool ani = false) { Move(_posX + scrollStep * ratio, _posY); }

        void Move(float nx, float ny)
        {
            if (!loop)
            {
                nx = Math.Max(0, Math.Min(nx, contentWidth - owner.width));
                ny = Math.Max(0, Math.Min(ny, contentHeight - owner.height));
            }
            if (nx == _posX && ny == _posY) return;
            _posX = nx; _posY = ny;
            if (loop) ((GList)owner).Layout();
            onScroll.Call();
        }
    }
}
