// Plain stand-in of FairyGUI (buttons, labels, text, loaders, bars) written for this project: no rendering; editor-made UI packages are not rebuilt.
using UnityEngine;

namespace FairyGUI
{
    public enum ButtonMode { Common, Check, Radio }

    /// <summary>
    /// A button. Its mode comes from the editor, so it is Common (a click leaves selected alone) unless the
    /// host sets Check (a click toggles selected) or Radio (a click selects), before onClick's other callbacks run.
    /// </summary>
    public class GButton : GComponent
    {
        public bool selected;
        public ButtonMode mode = ButtonMode.Common;

        public GButton()
        {
            onClick.Add(() =>
            {
                if (mode == ButtonMode.Check) selected = !selected;
                else if (mode == ButtonMode.Radio) selected = true;
            });
        }

        public string title { get { return text; } set { text = value; } }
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
