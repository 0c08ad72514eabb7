// The online battle scenes, SampleScene (3v3) and OneAndOneScene (1v1), rebuilt in code: the
// common battle objects plus the server-built map, the minimap, the bots' waypoints and BattleManager.
using FairyGUI;
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        public const string ThreeVsThree = "SampleScene";
        public const string OneVsOne = "OneAndOneScene";

        public static void RegisterOnline()
        {
            EngineHost.RegisterScene(ThreeVsThree, () => BuildOnlineScene(false));
            EngineHost.RegisterScene(OneVsOne, () => BuildOnlineScene(true));
        }

        /// <summary>Waypoints the bots patrol in child order: a loop of eight points around the middle.</summary>
        static readonly Vector3[] Waypoints =
        {
            new Vector3(0, 0, -14), new Vector3(14, 0, -10), new Vector3(18, 0, 0), new Vector3(14, 0, 10),
            new Vector3(0, 0, 14), new Vector3(-14, 0, 10), new Vector3(-18, 0, 0), new Vector3(-14, 0, -10)
        };

        public static void BuildOnlineScene(bool oneVsOne)
        {
            BuildBattleCommon("GameMainPanel", "MinMapPanel");
            // The minimap camera's view: players inside it have their minimap head hidden (they are on screen).
            Make("MiniMapCamera", GameObject.Find("CameraParent"), g =>
            {
                BoxCollider box = g.AddComponent<BoxCollider>();
                box.isTrigger = true;
                box.size = new Vector3(30, 10, 20);
                g.AddComponent<MiniMapCamera>();
            });
            if (oneVsOne) Make("OneToOne", null, null);
            GameObject points = Make("WaypointContainer", null, null);
            for (int i = 0; i < Waypoints.Length; i++)
            {
                Vector3 p = Waypoints[i];
                Make("Waypoint" + i, points, g => g.transform.localPosition = p);
            }
            // Asks the server for the map (IsCreateBuild, CreateBuild) and builds what it pushes.
            Make("CreateLodingBuild", null, g =>
            {
                CreateLodingBuild b = g.AddComponent<CreateLodingBuild>();
                b._WallBuildPre = Prefabs.Walls;
                b._TreeBuildPre = Prefabs.Trees;
                b._CommonBuildTreePre = Prefabs.CommonTrees;
            });
            // Asks the server for the roster, spawns the fighters and follows the match.
            Make("BattleManager", null, g => g.AddComponent<BattleManager>());
        }
    }

    public static partial class Prefabs
    {
        /// <summary>The minimap panel and its map picture.</summary>
        public static void RegisterOnline()
        {
            UI("MinMapPanel", "GameSceneUI", g =>
            {
                g.AddComponent<MinMapPanelView>();
                g.AddComponent<MinMapPanelLogic>();
                g.AddComponent<MinMapPanelManager>();
            });
            Register("Textures/MinMap/MinMapTexture", Blank<Texture>("MinMapTexture"));
        }
    }
}
