// The prefabs and resources that Unity's Resources folders held, rebuilt in code with plain inspector
// values. Every Resources path is registered through here, in one place.
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>Resources paths registered by the last RegisterAll.</summary>
        public static readonly HashSet<string> Registered = new HashSet<string>();

        /// <summary>
        /// Defaults only. RegisterAll overwrites both before any prefab is built, and the LoginCom
        /// setup copies them into the prefab's LoginScene at that moment, so changing them
        /// afterwards does not reach an already registered login panel.
        /// </summary>
        public static string ServerHost = "127.0.0.1";
        public static int ServerPort = 6688;

        /// <summary>Registers every prefab and resource. The login panel dials serverHost:serverPort.</summary>
        public static void RegisterAll(string serverHost, int serverPort)
        {
            // These must be set before RegisterUI, because Panel runs the LoginCom setup lambda at
            // once and the lambda reads these fields then.
            ServerHost = serverHost;
            ServerPort = serverPort;
            // Registered must list only this call's paths: RegisterClip skips any path already in
            // the set, so stale entries from an earlier call would stop those clips from being
            // registered again.
            Registered.Clear();
            // Every asset below is created inside this scope, and the scope is disposed when the
            // block ends, even if a registration throws.
            using (EngineHost.AssetScope())
            {
                RegisterUI();
                RegisterRoom();
                RegisterOther();
                RegisterAudio();
                RegisterBattle();
                RegisterOnline();
                RegisterCloth();
                // RegisterMenu and RegisterRoom register no resources; they fill GButton's
                // ModesByName and PagesByName tables with button modes and controller pages.
                RegisterMenu();
                RegisterTutorial();
            }
        }

        // ---------------------------------------------------------------- helpers

        public static void Register(string path, UnityEngine.Object asset)
        {
            // Registered mirrors what was handed to the engine. Because it is a set, registering a
            // path twice leaves one entry.
            EngineHost.RegisterResource(path, asset);
            Registered.Add(path);
        }

        /// <summary>A blank named asset (Material, AudioClip, Sprite...): missing art.</summary>
        public static T Blank<T>(string name) where T : UnityEngine.Object, new()
        {
            // The new() constraint restricts this to asset types with a public parameterless
            // constructor; only the name is set, so the asset carries no content.
            T a = new T();
            a.name = name;
            return a;
        }

        /// <summary>A GameObject under parent (or a root when parent is null).</summary>
        public static GameObject Child(GameObject parent, string name)
        {
            GameObject go = new GameObject(name);
            // With no parent, the object stays a root object.
            if (parent != null) go.transform.SetParent(parent.transform);
            return go;
        }

        /// <summary>A UI prefab: UIPanel with its package and component set, then the scripts in order (View first).</summary>
        public static GameObject Panel(string component, string package, Action<GameObject> scripts)
        {
            GameObject go = new GameObject(component);
            UIPanel panel = go.AddComponent<UIPanel>();
            // Package and component are set before the scripts run, so components added by the
            // setup already find them. The setup adds components in call order, which is why View
            // comes before Logic and Manager.
            panel.packageName = package;
            panel.componentName = component;
            if (scripts != null) scripts(go);
            return go;
        }

        static void UI(string name, string package, Action<GameObject> scripts)
        {
            // The prefab path, the object name and the component name are all the same name, for
            // example UI("TipUIPanel", "Common", ...) gives path "Prefabs/UIPanel/TipUIPanel",
            // with component TipUIPanel of package Common.
            Register("Prefabs/UIPanel/" + name, Panel(name, package, scripts));
        }

        // ---------------------------------------------------------------- UI panels

        static void RegisterUI()
        {
            UI("LoginCom", "Login", g =>
            {
                LoginScene login = g.AddComponent<LoginScene>();
                login._Host = ServerHost;
                login._Port = ServerPort;
            });
            UI("TipUIPanel", "Common", g => g.AddComponent<TipPanelManager>());
            UI("OptionsPanel", "Common", g =>
            {
                g.AddComponent<OptionsPanelView>();
                g.AddComponent<OptionPanelLogic>();
                g.AddComponent<OptionsPanelManager>();
            });
            UI("MainMenuPanel", "MainMenu", g =>
            {
                g.AddComponent<MainMenuPanelView>();
                g.AddComponent<MainMenuPanelLogic>();
                g.AddComponent<MainMenuPanelManager>();
            });
            UI("ChangeRole", "Team", g =>
            {
                g.AddComponent<RoomPanelView>();
                g.AddComponent<RoomPanelLogic>();
                g.AddComponent<RoomPanelManager>();
            });
            UI("ClothPanel", "MainMenu", g =>
            {
                g.AddComponent<ClothPanelView>();
                g.AddComponent<ClothPanelLogic>();
                g.AddComponent<ClothPanelManager>();
            });
            UI("StorePanel", "MainMenu", g =>
            {
                g.AddComponent<StorePanelView>();
                g.AddComponent<StorePanelLogic>();
                g.AddComponent<StorePanelManager>();
            });
            UI("FriendPanel", "MainMenu", g =>
            {
                g.AddComponent<FriendPanelView>();
                g.AddComponent<FriendPanelLogic>();
                g.AddComponent<FriendPanelManager>();
            });
        }

        // ---------------------------------------------------------------- other prefabs

        static void RegisterOther()
        {
            // No code touches it after instantiation: a blank named object.
            Register("Prefabs/Other/CostumeChange", new GameObject("CostumeChange"));
        }

        // ---------------------------------------------------------------- audio

        /// <summary>Clip names that AudioManager loads from Audio/BattleSoundEffect (bullet audio names are added by the battle prefabs).</summary>
        public static readonly string[] EffectClips =
        {
            "Click", "FootStep", "Fly", "role", "PickUp", "heartbeat", "BOOOOOOOM", "nuclear",
            "BulletHit", "ting", "FirecrackerJump", "FirecrackerExplode",
        };

        public static void RegisterClip(string name)
        {
            // Null and empty names are dropped.
            if (string.IsNullOrEmpty(name)) return;
            string path = "Audio/BattleSoundEffect/" + name;
            // The set check keeps one blank clip per name, so a name that is registered both here
            // and by a later caller, for example "BulletHit", is created once.
            if (!Registered.Contains(path)) Register(path, Blank<AudioClip>(name));
        }

        static void RegisterAudio()
        {
            // Only the BGM prefab uses lifetime None. The two effect prefabs are identical apart
            // from their names, both with lifetime Destory.
            Register("Prefabs/Audio/BGM", AudioPrefab("BGM", AudioSourceType.BGM, AudioPrefabsType.None));
            Register("Prefabs/Audio/AudioSource", AudioPrefab("AudioSource", AudioSourceType.Effect, AudioPrefabsType.Destory));
            Register("Prefabs/Audio/AudioSource2D", AudioPrefab("AudioSource2D", AudioSourceType.Effect, AudioPrefabsType.Destory));
            Register("Audio/BackGroundBGM/Menu", Blank<AudioClip>("Menu"));
            Register("Audio/BackGroundBGM/Battle", Blank<AudioClip>("Battle"));
            foreach (string c in EffectClips) RegisterClip(c);
        }

        static GameObject AudioPrefab(string name, AudioSourceType type, AudioPrefabsType life)
        {
            GameObject go = new GameObject(name);
            // The AudioSource goes on the object before Audios, so it already exists when Audios
            // is added.
            go.AddComponent<AudioSource>();
            Audios a = go.AddComponent<Audios>();
            a._AudioSourceType = type;
            a._AudioPrefabsType = life;
            return go;
        }

        // ---------------------------------------------------------------- wardrobe

        /// <summary>
        /// Every outfit name the game lists (OwnCloth, BuyCloth, MatchCloth, FullSuit, SuitCloth) gets its
        /// blank model or material under the folder its loader reads (PrefableManager).
        /// </summary>
        static void RegisterCloth()
        {
            HashSet<string> names = new HashSet<string>();
            // Each list object is filled by its own loader before its fields are read by
            // reflection below.
            OwnCloth own = new OwnCloth(); own.LoadOwnCloth();
            BuyCloth buy = new BuyCloth(); buy.LoadBuyCloth();
            MatchCloth match = new MatchCloth(); match.LoadMatchCloth();
            FullSuit full = new FullSuit(); full.LoadFullSuit();
            SuitCloth suit = new SuitCloth(); suit.LoadSuitNull();
            foreach (object o in new object[] { own, buy, match, full, suit }) CollectStrings(o, names);

            HashSet<string> all = new HashSet<string>();
            foreach (string s in names)
            {
                // The whole name is always kept, and its '+' parts are added as well. For example,
                // "A+B+C" yields "A+B+C", "A", "B" and "C", and the set drops repeats.
                all.Add(s);
                // A full suit joins its parts with '+'; a match piece is "Cloth_06+ArmLDCloth" and stays whole too.
                if (s.Contains("+")) foreach (string p in s.Split('+')) all.Add(p);
            }
            // This name is added even if no list contains it. It ends in "_Weapon", so it goes to
            // RegisterWeapon.
            all.Add("Empty_Weapon");
            foreach (string n in all) RegisterClothName(n);
        }

        static void CollectStrings(object o, HashSet<string> into)
        {
            // GetFields() with no arguments returns public fields only. A plain string field is
            // IEnumerable<char>, not IEnumerable<string>, so it is skipped; string arrays and
            // lists match, and so does any IDictionary<int, string>, of which only the values are
            // read. Null field values match neither test.
            foreach (System.Reflection.FieldInfo f in o.GetType().GetFields())
            {
                object v = f.GetValue(o);
                if (v is IEnumerable<string> list) { foreach (string s in list) if (!string.IsNullOrEmpty(s)) into.Add(s); }
                else if (v is IDictionary<int, string> dict) { foreach (string s in dict.Values) if (!string.IsNullOrEmpty(s)) into.Add(s); }
            }
        }

        static void RegisterClothName(string n)
        {
            if (string.IsNullOrEmpty(n)) return;
            // Combined names are routed by their first part. For example, "Cloth_06+ArmLDCloth"
            // has first part "Cloth_06", so it goes to Prefabs/MatchCloth. A combined name whose
            // first part fits neither test is not registered whole, though its parts are
            // registered on their own.
            string first = n.Split('+')[0];
            if (n.Contains("+"))
            {
                if (first.EndsWith("_Weapon")) Register("Prefabs/Weapons/" + n, Model(n));
                else if (first.StartsWith("Cloth_")) Register("Prefabs/MatchCloth/" + n, Model(n));
            }
            else if (n.EndsWith("_Weapon")) RegisterWeapon(n);
            else if (n.StartsWith("Hat_")) Register("Prefabs/Hat/" + n, Model(n));
            else if (n.StartsWith("Hair_")) Register("Prefabs/Hair/" + n, Model(n));
            else if (n.StartsWith("BackAcc_") || n.StartsWith("OverHeadAcc_")) Register("Prefabs/Acc/" + n, Model(n));
            else if (n.StartsWith("Cloth_")) Register("Materials/Cloth/" + n, Blank<Material>(n));
            else if (n.StartsWith("Face_")) Register("Materials/Face/" + n, Blank<Material>(n));
        }

        /// <summary>A blank model: the named object with one blank visual child (art is missing).</summary>
        public static GameObject Model(string name)
        {
            GameObject go = new GameObject(name);
            // The empty child, named "Mesh", stands in for the missing visual under the named
            // root.
            Child(go, "Mesh");
            return go;
        }
    }
}
