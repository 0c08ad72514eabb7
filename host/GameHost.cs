// The host's in-process face: set the game up, step frames, run one command line (the player's input)
// and print the screen. Program.cs drives it in real time; tests call it directly.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using FairyGUI;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    /// <summary>
    /// All state is static and shared by callers. Setup must run first, and it clears the timers
    /// and the clock, so each session starts at Clock 0.
    /// </summary>
    public static class GameHost
    {
        /// <summary>One frame's time: 1 / Application.targetFrameRate (60 when unset).</summary>
        public static float FrameTime { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }

        /// <summary>When set (by Program), each frame that a command steps is paced to the wall clock.</summary>
        public static bool RealTime;

        /// <summary>Host clock: unscaled seconds stepped since Setup (the game's timeScale does not stop it).</summary>
        public static double Clock { get; private set; }

        /// <summary>
        /// Pending (due time, action) pairs added by After. Step runs them in list order once Clock
        /// reaches the due time. They follow stepped time, not wall time, so they fire only while
        /// frames are stepped.
        /// </summary>
        static readonly List<KeyValuePair<double, Action>> _timers = new List<KeyValuePair<double, Action>>();
        /// <summary>
        /// Numbers are parsed and printed the same on any machine. "0.5" always means one half, and
        /// "0,5" fails to parse.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Resets the engine, points the prefs at prefsFolder, registers every prefab, resource and scene
        /// (the login panel dials serverHost:serverPort) and loads the first scene (LogoScene by default).
        /// </summary>
        public static void Setup(string serverHost, int serverPort, string prefsFolder, string firstScene = Scenes.Logo)
        {
            EngineHost.Reset();
            // Clearing timers and Clock keeps key or touch releases left over from an earlier
            // session from firing in the new one.
            _timers.Clear();
            Clock = 0;
            // A null or empty folder leaves EngineHost.PrefsFolder unchanged.
            if (!string.IsNullOrEmpty(prefsFolder))
            {
                System.IO.Directory.CreateDirectory(prefsFolder);
                EngineHost.PrefsFolder = prefsFolder;
            }
            // Prefabs and scenes are registered before the first scene loads, because scene
            // builders use the registered prefabs, for example Prefabs.Walls.
            Prefabs.RegisterAll(serverHost, serverPort);
            Scenes.RegisterAll();
            EngineHost.LoadFirstScene(firstScene);
        }

        /// <summary>One frame (FrameTime), then the host's own timers (key and touch releases).</summary>
        public static void Step()
        {
            // For example, targetFrameRate 30 gives dt = 1/30 s. An unset or non-positive rate
            // gives 1/60 s.
            float dt = FrameTime;
            EngineHost.Step(dt);
            Clock += dt;
            // The i-- after RemoveAt keeps the index on the next entry. Each action runs after its
            // own removal. A timer that an action adds with a zero delay is appended and still
            // fires in this same pass, because the loop rereads Count. The 1e-6 tolerance absorbs
            // the rounding of float frame times summed into Clock.
            for (int i = 0; i < _timers.Count; i++)
            {
                if (_timers[i].Key <= Clock + 1e-6)
                {
                    Action a = _timers[i].Value;
                    _timers.RemoveAt(i--);
                    a();
                }
            }
        }

        /// <summary>Steps frames for the given seconds (paced to the wall clock when RealTime).</summary>
        public static void Wait(double seconds)
        {
            // Subtracting 1e-6 stops rounding from adding an extra frame. At 60 fps, "wait 0.5"
            // steps 30 frames and "wait 0.01" steps one. Zero or negative seconds step none.
            double end = Clock + seconds - 1e-6;
            while (Clock < end) Frame();
        }

        /// <summary>Steps frames until done() holds or timeoutSeconds of wall time pass (for network replies); true if done.</summary>
        public static bool StepUntil(Func<bool> done, double timeoutSeconds = 5)
        {
            // This loop times out on wall time rather than Clock. It sleeps 2 ms between unpaced
            // Steps so replies arriving from the network can be processed. If done() already
            // holds, it returns true without stepping.
            DateTime end = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            while (!done())
            {
                if (DateTime.UtcNow > end) return false;
                Step();
                Thread.Sleep(2);
            }
            return true;
        }

        static void Frame()
        {
            // In real time, sleeps for whatever the step left of its frame. At 60 fps the budget
            // is about 16.67 ms, so a 5 ms step sleeps 11 ms, truncated to whole milliseconds.
            DateTime start = DateTime.UtcNow;
            Step();
            if (RealTime)
            {
                double left = 1000.0 * FrameTime - (DateTime.UtcNow - start).TotalMilliseconds;
                if (left > 0) Thread.Sleep((int)left);
            }
        }

        /// <summary>
        /// The due time is relative to the current Clock, so "hold w 1" releases after one second
        /// of stepped frames.
        /// </summary>
        static void After(double seconds, Action a)
        {
            _timers.Add(new KeyValuePair<double, Action>(Clock + seconds, a));
        }

        // ---------------------------------------------------------------- commands

        public const string Help =
            "commands:\n" +
            "  click PATH            click a UI object (touch begin, touch end, click)\n" +
            "  type PATH TEXT        set the text of an input\n" +
            "  item PATH INDEX       click item INDEX of the list at PATH\n" +
            "  slide PATH VALUE      drag the slider at PATH to VALUE\n" +
            "  hold PATH SECONDS     press a UI object for SECONDS (touch begin now, touch end later)\n" +
            "  key KEY               press KEY for one frame (Unity names: w, space, left shift, Alpha7...)\n" +
            "  hold KEY SECONDS      keep KEY down for SECONDS\n" +
            "  stick Move|Rotation|Skill X Y   push a joystick (axes -1..1); stick NAME lets go\n" +
            "  wait SECONDS          let the game run\n" +
            "  show                  print the screen (PATHs as shown there)\n" +
            "  quit                  quit the game\n" +
            "  help                  this list";

        /// <summary>Executes one command line and returns its text output ("" when it has none; "error: ..." on failure).</summary>
        public static string Run(string line)
        {
            // Null, blank and comment lines do nothing and return "".
            if (line == null) return "";
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            // The command word is matched case-insensitively. The rest of the line is passed on
            // already trimmed.
            string cmd = FirstWord(line, out string rest);
            try
            {
                switch (cmd.ToLowerInvariant())
                {
                    case "help": return Help;
                    case "show": return Show();
                    case "wait": Wait(Number(rest)); return "";
                    case "quit": Application.Quit(); return "";
                    // Each input is followed by one frame, as a player gives at most one per frame.
                    case "click": Click(rest); Frame(); return "";
                    case "type": Type(rest); Frame(); return "";
                    case "item": Item(rest); Frame(); return "";
                    case "slide": Slide(rest); Frame(); return "";
                    case "key": EngineHost.PressKey(rest); Frame(); return "";
                    // Hold and stick step their own frame. A hold on a UI path returns without
                    // stepping.
                    case "hold": return Hold(rest);
                    case "stick": return Stick(rest);
                    default: return "error: unknown command '" + cmd + "' (try help)";
                }
            }
            catch (HostError e) { return "error: " + e.Message; }
        }

        class HostError : Exception { public HostError(string m) : base(m) { } }

        /// <summary>
        /// Splits at the first space. "type Login/Name two words" gives "type" and "Login/Name two
        /// words", and a line with no space gives an empty rest.
        /// </summary>
        static string FirstWord(string s, out string rest)
        {
            s = s.Trim();
            int i = s.IndexOf(' ');
            if (i < 0) { rest = ""; return s; }
            rest = s.Substring(i + 1).Trim();
            return s.Substring(0, i);
        }

        static double Number(string s)
        {
            // Accepts signs, decimals and exponents such as "1e-1" through NumberStyles.Float.
            // Anything else becomes a HostError.
            if (!double.TryParse(s.Trim(), NumberStyles.Float, Inv, out double v)) throw new HostError("not a number: '" + s + "'");
            return v;
        }

        static string Click(string path)
        {
            // Fires the listeners in the order a real tap produces them. The tap goes straight to
            // the events, without a touch position.
            GObject o = Resolve(path);
            o.onTouchBegin.Call();
            o.onTouchEnd.Call();
            o.onClick.Call();
            return "";
        }

        static string Type(string rest)
        {
            string path = FirstWord(rest, out string text);
            GObject o = Resolve(path);
            // The text is everything after the path, inner spaces included. It is empty when
            // nothing follows.
            o.text = text;
            return "";
        }

        static string Item(string rest)
        {
            string path = FirstWord(rest, out string index);
            GList list = Resolve(path) as GList;
            if (list == null) throw new HostError(path + " is not a list");
            // A fractional index is truncated, so "2.7" selects item 2. The index must lie within
            // 0 to numChildren - 1.
            int i = (int)Number(index);
            if (i < 0 || i >= list.numChildren) throw new HostError(path + " has no item " + index + " (it has " + list.numChildren + ")");
            GObject item = list.GetChildAt(i);
            // The item's own click fires first, then the list's onClickItem with the item as its
            // data.
            item.onClick.Call();
            list.onClickItem.Call(item);
            return "";
        }

        static string Slide(string rest)
        {
            string path = FirstWord(rest, out string value);
            GSlider s = Resolve(path) as GSlider;
            if (s == null) throw new HostError(path + " is not a slider");
            s.ChangeValue(Number(value));
            return "";
        }

        static string Hold(string rest)
        {
            // The last word is the time; what comes before is a UI path (has a '/') or a key name ("left shift").
            int i = rest.LastIndexOf(' ');
            if (i < 0) throw new HostError("usage: hold KEY SECONDS | hold PATH SECONDS");
            string what = rest.Substring(0, i).Trim();
            double seconds = Number(rest.Substring(i + 1));
            // A '/' marks a UI path, so "hold GameMainPanel/Fire 2" presses a UI object. "hold
            // left shift 1.5" holds the key "left shift". A bare panel name has no '/' and is
            // treated as a key.
            if (what.Contains("/"))
            {
                GObject o = Resolve(what);
                o.onTouchBegin.Call();
                // The release is a timer, so it happens only while later commands step frames, for
                // example with wait.
                After(seconds, () => o.onTouchEnd.Call());
                return "";
            }
            EngineHost.SetKey(what, true);
            After(seconds, () => EngineHost.SetKey(what, false));
            Frame();
            return "";
        }

        static string Stick(string rest)
        {
            // Stick names are case-insensitive and map to the fixed joystick object names below.
            string name = FirstWord(rest, out string xy);
            string objName;
            switch (name.ToLowerInvariant())
            {
                case "move": objName = "Move Joystick"; break;
                case "rotation": objName = "Rotation Joystick"; break;
                case "skill": objName = "Skill Joystick"; break;
                default: throw new HostError("stick Move|Rotation|Skill [X Y]");
            }
            GameObject go = GameObject.Find(objName);
            ETCJoystick joy = go != null ? go.GetComponent<ETCJoystick>() : null;
            if (joy == null) throw new HostError("no joystick '" + objName + "' in this scene");
            // The skill stick is also a UGUI pointer target (SkillJoystick, or NewSkillJoystick in the tutorial): the
            // thumb goes down, drags, lifts.
            IDragHandler skill = go.GetComponent<IDragHandler>();
            // Whether the stick was held is read before moving it. The first push sends
            // pointer-down and later pushes send only drags. A release sends pointer-up only if
            // the stick was held.
            bool held = joy.IsHeld;
            if (xy.Length == 0)
            {
                joy.HostRelease();
                if (skill != null && held) ((IPointerUpHandler)skill).OnPointerUp(new PointerEventData { position = go.transform.position });
            }
            else
            {
                string xs = FirstWord(xy, out string ys);
                // A missing Y parses "" and fails as "not a number".
                float x = (float)Number(xs), y = (float)Number(ys);
                joy.HostMove(x, y);
                if (skill != null)
                {
                    // The pointer lands at the stick's centre plus (x, y) times the outer radius.
                    // With radius 100, "stick Skill 0.5 -1" presses at an offset of (50, -100). A
                    // handler that is not a SkillJoystick is cast to NewSkillJoystick.
                    float radius = skill is SkillJoystick s ? s.outerCircleRadius : ((NewSkillJoystick)skill).outerCircleRadius;
                    var e = new PointerEventData { position = (Vector2)go.transform.position + new Vector2(x, y) * radius };
                    if (!held) ((IPointerDownHandler)skill).OnPointerDown(e);
                    skill.OnDrag(e);
                }
            }
            Frame();
            return "";
        }

        // ---------------------------------------------------------------- the screen

        /// <summary>The live, visible panels (in the order the engine lists them).</summary>
        public static List<UIPanel> Panels()
        {
            // Skips destroyed, disabled, inactive, UI-less and invisible panels, and keeps the
            // engine's order.
            List<UIPanel> list = new List<UIPanel>();
            foreach (UIPanel p in UnityEngine.Object.FindObjectsOfType<UIPanel>())
            {
                if (p == null || !p.enabled || !p.gameObject.activeInHierarchy) continue;
                if (p.ui == null || !p.ui.visible) continue;
                list.Add(p);
            }
            return list;
        }

        /// <summary>The name that starts a PATH: the panel's componentName (or its GameObject's name).</summary>
        public static string PanelName(UIPanel p)
        {
            return string.IsNullOrEmpty(p.componentName) ? p.gameObject.name : p.componentName;
        }

        /// <summary>
        /// Finds the UI object at PATH: the panel's name, then child names joined by '/'. A list item is "#INDEX".
        /// The last-shown panel of that name wins (a new tip replaces the old). Never creates a child.
        /// </summary>
        public static GObject Resolve(string path)
        {
            if (string.IsNullOrEmpty(path)) throw new HostError("missing PATH");
            string[] parts = path.Split('/');
            GObject cur = null;
            List<UIPanel> panels = Panels();
            // Searches from the end, so the later-listed panel of a name wins.
            for (int i = panels.Count - 1; i >= 0; i--)
                if (PanelName(panels[i]) == parts[0]) { cur = panels[i].ui; break; }
            if (cur == null) throw new HostError("no visible panel '" + parts[0] + "' (see show)");
            for (int k = 1; k < parts.Length; k++)
            {
                GComponent com = cur as GComponent;
                GObject next = null;
                if (com != null)
                {
                    string part = parts[k];
                    // "#2" picks child 2 by index, counting hidden children too. Text after '#'
                    // that is not an integer is matched as a name.
                    if (part.StartsWith("#") && int.TryParse(part.Substring(1), out int idx))
                    {
                        if (idx >= 0 && idx < com.numChildren) next = com.GetChildAt(idx);
                    }
                    else
                    {
                        // A visible child of that name is preferred. A hidden one is used only
                        // when no visible one exists.
                        foreach (GObject c in com.Children) if (c.name == part && c.visible) { next = c; break; }
                        if (next == null) foreach (GObject c in com.Children) if (c.name == part) { next = c; break; }
                    }
                }
                // The error shows the path up to the part that failed, for example "no 'Ok' in
                // Tips/Frame".
                if (next == null) throw new HostError("no '" + parts[k] + "' in " + string.Join("/", parts, 0, k) + " (see show)");
                cur = next;
            }
            return cur;
        }

        /// <summary>The screen: scene, money and hit points, then each visible panel's tree with the PATHs to use.</summary>
        public static string Show()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("scene ").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            GameMag gm = GameMag._Instant;
            if (gm != null)
            {
                sb.Append(" | id ").Append(gm._Id);
                if (!string.IsNullOrEmpty(gm._NickName)) sb.Append(" | nick ").Append(gm._NickName);
                sb.Append(" | money ").Append(gm._Money);
                Player pl = gm._RoleObj != null ? gm._RoleObj.GetComponent<Player>() : null;
                // Hit points come from the GameMag role's Player. A NewPlayer in the scene adds a
                // second "hp" entry.
                if (pl != null) sb.Append(" | hp ").Append(pl._PlayerHp.ToString("0.##", Inv));
            }
            NewPlayer np = UnityEngine.Object.FindObjectOfType<NewPlayer>();
            if (np != null) sb.Append(" | hp ").Append(np._PlayerHp.ToString("0.##", Inv));
            sb.Append('\n').Append(Scenes.AvatarText());
            foreach (UIPanel p in Panels())
            {
                string name = PanelName(p);
                sb.Append("[").Append(name).Append("]");
                // The GameObject's name is shown too when it differs from the path's panel name.
                if (p.gameObject.name != name) sb.Append(" (").Append(p.gameObject.name).Append(")");
                Pages(sb, p.ui);
                sb.Append('\n');
                Tree(sb, p.ui, name, 1);
            }
            return sb.ToString().TrimEnd('\n');
        }

        static void Pages(StringBuilder sb, GComponent com)
        {
            // Each controller prints as name=selectedIndex, for example " pages: tab=1".
            if (com.Controllers.Count == 0) return;
            sb.Append(" pages:");
            foreach (Controller c in com.Controllers) sb.Append(' ').Append(c.name).Append('=').Append(c.selectedIndex);
        }

        static void Tree(StringBuilder sb, GComponent com, string path, int depth)
        {
            bool isList = com is GList;
            for (int i = 0; i < com.numChildren; i++)
            {
                GObject c = com.GetChildAt(i);
                if (!c.visible) continue;
                // List children and unnamed children show as "#i". Here i counts hidden children
                // as well, so the printed path matches Resolve's GetChildAt index.
                string cpath = path + "/" + (isList || string.IsNullOrEmpty(c.name) ? "#" + i : c.name);
                sb.Append(' ', depth * 2).Append(cpath).Append("  ").Append(Describe(c));
                if (c is GComponent cc) Pages(sb, cc);
                sb.Append('\n');
                // Recurses only into components that have children, indenting two spaces per
                // level.
                if (c is GComponent sub && sub.numChildren > 0) Tree(sb, sub, cpath, depth + 1);
            }
        }

        static string Describe(GObject o)
        {
            StringBuilder d = new StringBuilder(o.GetType().Name);
            string text = o.text;
            if (!string.IsNullOrEmpty(text)) d.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            if (o is GButton b && b.selected) d.Append(" selected");
            if (o is GSlider s) d.Append(" value=").Append(s.value.ToString(Inv)).Append('/').Append(s.max.ToString(Inv));
            if (o is GProgressBar pb) d.Append(" value=").Append(pb.value.ToString(Inv)).Append('/').Append(pb.max.ToString(Inv));
            // Fill is printed only below 1, with up to two decimals, for example " fill=0.35".
            if (o is GLoader ld && ld.fillAmount < 1) d.Append(" fill=").Append(ld.fillAmount.ToString("0.##", Inv));
            if (!string.IsNullOrEmpty(o.icon)) d.Append(" icon=").Append(o.icon);
            if (o is GList l) d.Append(" items=").Append(l.numChildren);
            return d.ToString();
        }
    }
}
