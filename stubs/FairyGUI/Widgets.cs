// Plain stand-in of FairyGUI (buttons, labels, text, loaders, bars) written for this project: no rendering; editor-made UI packages are not rebuilt.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public enum ButtonMode { Common, Check, Radio }

    /// <summary>
    /// A button. Its mode is package data: Common (a click leaves selected alone) unless ModesByName gives its
    /// name another mode or the host sets it: Check (a click toggles selected), Radio (a click selects). The
    /// switch happens in onClick before the callbacks that code added.
    /// </summary>
    public class GButton : GComponent
    {
        /// <summary>Host entry point: the mode the editor gave the buttons of these names.</summary>
        public static readonly Dictionary<string, ButtonMode> ModesByName = new Dictionary<string, ButtonMode>();
        /// <summary>Host entry point: the editor's related controller of the buttons of these names: a click selects
        /// page Value of the parent's controller Key (before the callbacks that code added), as a radio group does.</summary>
        public static readonly Dictionary<string, KeyValuePair<string, int>> PagesByName = new Dictionary<string, KeyValuePair<string, int>>();

        public bool selected;
        public ButtonMode mode = ButtonMode.Common;

        public GButton()
        {
            onClick.Add(() =>
            {
                if (mode == ButtonMode.Check) selected = !selected;
                else if (mode == ButtonMode.Radio) selected = true;
                if (parent != null && PagesByName.TryGetValue(name, out KeyValuePair<string, int> p)) parent.GetController(p.Key).selectedIndex = p.Value;
            });
        }

        public string title { get { return text; } set { text = value; } }

        protected override void TakeOver(GObject old)
        {
            base.TakeOver(old);
            if (ModesByName.TryGetValue(name, out ButtonMode m)) mode = m;
        }
    }

    public class GLabel : GComponent
    {
        public string title { get { return text; } set { text = value; } }
    }

    public class GTextField : GObject { }

    public class GTextInput : GTextField { }

    /// <summary>Shows a picture: url (also its icon), a texture made by code, a fill amount.</summary>
    public class GLoader : GObject
    {
        public float fillAmount = 1;
        public NTexture texture;

        public string url { get { return icon; } set { icon = value; } }
    }

    public class NTexture
    {
        public Texture nativeTexture { get; private set; }
        public NTexture(Texture texture) { nativeTexture = texture; }
    }

    public class GProgressBar : GComponent
    {
        public double value;
        public double max = 100;
    }

    public class GSlider : GComponent
    {
        public double value;
        public double max = 100;
        public EventListener onChanged { get; private set; }

        public GSlider() { onChanged = new EventListener(this); }

        /// <summary>Host entry point: the user drags the slider to v (kept within 0..max); onChanged fires.</summary>
        public void ChangeValue(double v)
        {
            value = v < 0 ? 0 : v > max ? max : v;
            onChanged.Call();
        }
    }
}
