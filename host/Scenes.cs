// The scenes that Unity's editor held, rebuilt in code: one builder per scene, registered under its name.
using System;
using FairyGUI;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public const string Logo = "LogoScene";
        public const string Login = "SceneLogin";
        public const string MainMenu = "MainMenu";

        /// <summary>Registers every scene builder by its name.</summary>
        public static void RegisterAll()
        {
            EngineHost.RegisterScene(Logo, BuildLogoScene);
            EngineHost.RegisterScene(Login, BuildSceneLogin);
            EngineHost.RegisterScene(MainMenu, BuildMainMenu);
            EngineHost.RegisterScene(Tutorial, BuildNewPlayerScene);
            RegisterSolo();
            RegisterOnline();
        }

        /// <summary>
        /// Builds a GameObject inactive, lets setup add components and set inspector values, then activates
        /// it, so Awake/OnEnable see the values as they would in Unity.
        /// </summary>
        public static GameObject Make(string name, GameObject parent, Action<GameObject> setup)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent.transform);
            if (setup != null) setup(go);
            go.SetActive(true);
            return go;
        }

        static void MakeCamera(string name)
        {
            Make(name, null, g =>
            {
                g.tag = "MainCamera";
                g.AddComponent<Camera>();
            });
        }

        // ---------------------------------------------------------------- 0 LogoScene

        public static void BuildLogoScene()
        {
            BuildPersistent();
            MakeCamera("Main Camera");
            // The logo: a UIPanel whose FadeInOut transition LogoPanel waits for.
            Make("Logo", null, g =>
            {
                UIPanel p = g.AddComponent<UIPanel>();
                p.packageName = "Logo";
                p.componentName = "Logo";
                g.AddComponent<LogoPanel>();
            });
        }

        /// <summary>
        /// The objects that live for the whole session (DontDestroyOnLoading keeps its own object and the one
        /// named "AudioManager"). Built once: a later call finds them and does nothing.
        /// </summary>
        public static void BuildPersistent()
        {
            if (UnityEngine.Object.FindObjectOfType<DontDestroyOnLoading>() != null) return;
            // AudioManager first: DontDestroyOnLoading.Awake finds it by name.
            Make("AudioManager", null, g => g.AddComponent<AudioManager>());
            Make("GameManager", null, g =>
            {
                g.AddComponent<Root>();
                g.AddComponent<PrefableManager>();
                g.AddComponent<NetEvent>();
                g.AddComponent<Sys>();
                g.AddComponent<ObjectsList>();
                g.AddComponent<RefreshTime>();
                g.AddComponent<GameMag>();
                g.AddComponent<TipManager>();
                g.AddComponent<BulletManager>();
                g.AddComponent<EffectManager>();
                g.AddComponent<DontDestroyOnLoading>();
            });
        }

        // ---------------------------------------------------------------- 1 SceneLogin

        public static void BuildSceneLogin()
        {
            BuildPersistent();
            MakeCamera("Main Camera");
            // CreateLogin.Start instantiates LoginCom under itself (LoginScene sends "LoadMenu" upwards).
            Make("CreateLogin", null, g => g.AddComponent<CreateLogin>());
        }

        // ---------------------------------------------------------------- 2 MainMenu

        public static void BuildMainMenu()
        {
            BuildPersistent();
            MakeCamera("Main Camera");
            GameObject stage = Make("Stage", null, null);
            // Places for the avatar: 0 room, 1 wardrobe, 2 store.
            Transform[] pos = new Transform[3];
            for (int i = 0; i < pos.Length; i++)
            {
                GameObject p = Make("Pos" + i, stage, null);
                p.transform.localPosition = new Vector3(-2f + 2f * i, 0f, 5f);
                pos[i] = p.transform;
            }
            GameObject[] players = new GameObject[3];
            for (int i = 0; i < players.Length; i++) players[i] = Avatar("Player" + i, stage, new Vector3(2f * i, 0f, 5f));
            Make("MainMneuUIManager", null, g =>
            {
                MainMneuUIManager m = g.AddComponent<MainMneuUIManager>();
                m._Player = players;
                m._Pos = pos;
            });
        }

        /// <summary>
        /// A menu avatar (MainMneuUIManager._Player[i]): PlayerOptions, ChangeAni and Animator sit on the root,
        /// because the menu reaches PlayerOptions with GetComponentInChildren while the avatar is hidden, and
        /// Unity always searches the object it is called on, active or not. Children: skin and face renderers
        /// and the attachment points.
        /// </summary>
        public static GameObject Avatar(string name, GameObject parent, Vector3 position)
        {
            return Make(name, parent, g =>
            {
                g.transform.localPosition = position;
                Animator ani = g.AddComponent<Animator>();
                PlayerOptions po = g.AddComponent<PlayerOptions>();
                g.AddComponent<ChangeAni>();
                po._PlayerAni = ani;
                po._Skin = MakeRenderer(g, "Body", "Cloth_01");
                po._Face = MakeRenderer(g, "Head", "Face_10");
                po._LeftHand = Make("LeftHand", g, null).transform;
                po._RightHand = Make("RightHand", g, null).transform;
                po._OverHead = Make("OverHead", g, null).transform;
                po._Back = Make("Back", g, null).transform;
                po._WaistU = Make("WaistU", g, null).transform;
                po._WaistD = Make("WaistD", g, null).transform;
                po._ArmRU = Make("ArmRU", g, null).transform;
                po._ArmRD = Make("ArmRD", g, null).transform;
                po._ArmLU = Make("ArmLU", g, null).transform;
                po._ArmLD = Make("ArmLD", g, null).transform;
            });
        }

        static Renderer MakeRenderer(GameObject parent, string name, string material)
        {
            Renderer r = null;
            Make(name, parent, g =>
            {
                r = g.AddComponent<SkinnedMeshRenderer>();
                r.material = Prefabs.Blank<Material>(material);
            });
            return r;
        }
    }
}
