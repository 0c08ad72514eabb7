// The battle scenes' common objects and the solo scene, SoloOneSampleScene, rebuilt in code.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public const string Solo = "SoloOneSampleScene";

        /// <summary>Half the side of the square arena (PlanelModel); turrets and buildings stand within radius 40.</summary>
        public const float ArenaHalf = 42;

        public static void RegisterSolo()
        {
            EngineHost.RegisterScene(Solo, BuildSoloScene);
        }

        /// <summary>Solo against turret waves: the common battle objects, the random map and SoloBattleManager.</summary>
        public static void BuildSoloScene()
        {
            BuildBattleCommon("GameMainPanel");
            Make("OneCreateLodingBuild", null, g =>
            {
                OneCreateLodingBuild b = g.AddComponent<OneCreateLodingBuild>();
                b._WallBuildPre = Prefabs.Walls;
                b._TreeBuildPre = Prefabs.Trees;
                b._CommonBuildTreePre = Prefabs.CommonTrees;
            });
            // Its Awake builds the player, so the camera and the joysticks exist before it.
            Make("SoloBattleManager", null, g => g.AddComponent<SoloBattleManager>());
        }

        /// <summary>
        /// What every battle scene holds: the persistent managers, the camera (with a parent, CamerManager), the HUD
        /// made by CreateUI from the named UI prefabs, the joystick canvas with its three joysticks and the bullet
        /// level image, FackPlayerRotation, BulletParent, the arena trigger PlanelModel and the MapBorder walls.
        /// </summary>
        public static void BuildBattleCommon(params string[] uiPanels)
        {
            BuildPersistent();
            GameObject rig = Make("CameraParent", null, null);
            Make("Main Camera", rig, g =>
            {
                g.tag = "MainCamera";
                g.transform.localPosition = new Vector3(0, 20, -12);
                g.transform.localEulerAngles = new Vector3(60, 0, 0);
                g.AddComponent<Camera>();
                g.AddComponent<CamerManager>();
            });
            // First, so the HUD is made before the fighters' Start reads GameMainPanelManager._Instance.
            Make("CreateUI", null, g => g.AddComponent<CreateUI>()._UIPanelStr = uiPanels);
            GameObject canvas = Make("EasyTouchControlsCanvas", null, null);
            Make("Move Joystick", canvas, g => g.AddComponent<ETCJoystick>());
            Make("Rotation Joystick", canvas, g => g.AddComponent<ETCJoystick>());
            Make("Skill Joystick", canvas, g =>
            {
                g.AddComponent<Image>().enabled = false;
                Make("Knob", g, k => k.AddComponent<Image>());
                g.AddComponent<ETCJoystick>();
                g.AddComponent<SkillJoystick>();
                g.AddComponent<SkillArea>();
            });
            Make("BulletLevelImage", canvas, g =>
            {
                g.AddComponent<Image>();
                g.AddComponent<BulletLevelImage>();
            });
            Make("FackPlayerRotation", null, null);
            Make("BulletParent", null, null);
            Make("PlanelModel", null, g =>
            {
                BoxCollider box = g.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(2 * ArenaHalf, 10, 2 * ArenaHalf);
            });
            // Four thin walls at the arena's edge, each named MapBorder as PlayerSpeedLimit asks.
            GameObject border = Make("MapBorder", null, null);
            for (int i = 0; i < 4; i++)
            {
                int side = i;
                Make("MapBorder", border, g =>
                {
                    float s = side % 2 == 0 ? 1 : -1;
                    bool x = side < 2;
                    g.transform.localPosition = x ? new Vector3(s * ArenaHalf, 0, 0) : new Vector3(0, 0, s * ArenaHalf);
                    BoxCollider box = g.AddComponent<BoxCollider>();
                    box.isTrigger = true;
                    box.size = x ? new Vector3(1, 4, 2 * ArenaHalf) : new Vector3(2 * ArenaHalf, 4, 1);
                });
            }
        }
    }
}
