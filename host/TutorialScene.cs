// The tutorial, NewPlayerScene, rebuilt in code with plain inspector values, and the
// prefabs it fires, drops and shows. Map (x, z): the player starts at (0, -8) and walks up to the marker
// MiniMapSprite at (0, 0.5); the enemy stands at (0, 10) facing down the x = 0 line, where CeHurt (0, -2)
// waits for a dodged shot; the six named targets stand 6 apart left and right of the spot (0, 0.64) where the
// tutorial puts the player, one in each of the directions (±1, -1), (±1, 0), (±1, 1). Bullets wrap around at
// the edge of the arena NewPlayerPlanelModel (30 x 30). An object is placed after its children are made, as
// Make parents them keeping their world place.
using FairyGUI;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        static GameObject TutorialPlayerBullet, TutorialEnemyBullet;

        /// <summary>The tutorial's bullets (inspector references); the items, effects and panels it loads by path are the battle's.</summary>
        static void RegisterTutorial()
        {
            TutorialPlayerBullet = TutorialBullet("MachineGun_BulletNewPlayer", 10f);
            TutorialEnemyBullet = TutorialBullet("MachineGun_BulletNewPlayerEnemy", 6f);
        }

        static GameObject TutorialBullet(string name, float speed)
        {
            GameObject go = Model(name);
            go.layer = 11;
            BulletData d = go.AddComponent<BulletData>();
            d._BulletType = name;
            d._Speed = speed;
            d._Damage = 1f;
            d._IsCanMove = true;
            d._ImpactPre = Model("MachineGun_Impact");
            d._ExplosionPre = Model("MachineGun_Explosion");
            d._AudioAttackName = d._AudioAttackBuildName = "BulletHit";
            go.AddComponent<NewPlayerBullet>();
            SphereCollider c = go.AddComponent<SphereCollider>();
            c.isTrigger = true;
            c.radius = 0.2f;
            return go;
        }

        public static GameObject TutorialBulletPrefab(bool enemy) { return enemy ? TutorialEnemyBullet : TutorialPlayerBullet; }
    }

    public static partial class Scenes
    {
        public const string Tutorial = "NewPlayerScene";

        public static void BuildNewPlayerScene()
        {
            BuildPersistent();
            MakeCamera("Main Camera");
            // Built first, so its Start (InitGame) runs before NewPlayer.Start uses it.
            NewGameMainPanel panel = null;
            Make("GameMainPanel", null, g =>
            {
                UIPanel p = g.AddComponent<UIPanel>();
                p.packageName = "GameSceneUI";
                p.componentName = "GameMainPanel";
                panel = g.AddComponent<NewGameMainPanel>();
            });
            GameObject canvas = Make("EasyTouchControlsCanvas", null, null);
            Make("Move Joystick", canvas, g => g.AddComponent<ETCJoystick>());
            Make("Rotation Joystick", canvas, g =>
            {
                g.AddComponent<ETCJoystick>();
                g.AddComponent<Image>();
                g.AddComponent<BulletLevelImage>();
            });
            // The skill stick: the joystick NewPlayer reads, and the super-skill button with its aiming arrow.
            NewSkillArea area = null;
            Make("Skill Joystick", canvas, g =>
            {
                Make("Knob", g, null);
                g.AddComponent<ETCJoystick>();
                g.AddComponent<NewSkillJoystick>();
                area = g.AddComponent<NewSkillArea>();
            });
            Make("FackPlayerRotation", null, null);
            Make("BulletParent", null, null);
            Make("NewPlayerPlanelModel", null, g => TutorialBox(g, new Vector3(30f, 4f, 30f), true));

            panel._NewPlayer = TutorialPlayer();
            area._Player = panel._NewPlayer.gameObject;
            area._SkillAreaParent = Make("SkillArea", area._Player, g => Prefabs.Child(Prefabs.Child(g, "Arrow"), "Arrow").AddComponent<MeshRenderer>());
            area._SkillAreaParent.SetActive(false);
            TutorialEnemy();

            GameObject item = Make("Item", null, null);
            TutorialMarker("SItem_0", item, new Vector3(6f, 0f, -5.36f), false);
            TutorialMarker("PItem_0", item, new Vector3(-6f, 0f, -5.36f), false);
            TutorialMarker("Right1", null, new Vector3(2f, 0f, 1.54f), true);
            TutorialMarker("MiniMapSprite", null, new Vector3(0f, 0f, 0.5f), true).AddComponent<SphereCollider>().isTrigger = true;
            TutorialMarker("CeHurt", null, new Vector3(0f, 0f, -2f), true).AddComponent<BoxCollider>().isTrigger = true;

            // Arrow i marks the target of step i (Arrow1: the marker; Arrow2..7: the six targets).
            string[] names = { "Tree_G3", "Building_D0", "Building_B1", "Building_C4", "Tree_A3Drop", "Tree_J1" };
            BuildingType[] types =
            {
                BuildingType.Building_ReviveTree, BuildingType.Building_Normal, BuildingType.Building_Normal,
                BuildingType.Building_Normal, BuildingType.Building_ReviveTree, BuildingType.Building_NormalTree,
            };
            Vector3[] at =
            {
                new Vector3(6f, 0f, 0.64f), new Vector3(-6f, 0f, 0.64f), new Vector3(6f, 0f, -5.36f),
                new Vector3(-6f, 0f, -5.36f), new Vector3(6f, 0f, 6.64f), new Vector3(-6f, 0f, 6.64f),
            };
            TutorialArrow("Arrow1", new Vector3(0f, 0f, 0.5f));
            for (int i = 0; i < names.Length; i++)
            {
                TutorialArrow("Arrow" + (i + 2), at[i]);
                TutorialBuilding(names[i], types[i], at[i]);
            }
        }

        /// <summary>NewPlayerManger: child 0 the barrel PlayerRotation, 1 the body (hit), 2 the graze ring (NewPlayer.ChaDan turns child 2 off).</summary>
        static NewPlayer TutorialPlayer()
        {
            NewPlayer np = null;
            Make("NewPlayerManger", null, g =>
            {
                g.tag = "Player";
                GameObject rotation = Make("PlayerRotation", g, null);
                Make("ShootPosition", rotation, null).transform.localPosition = new Vector3(0f, 0f, 0.8f);
                GameObject model = Make("Model", rotation, null);
                Make("PlayerModel", g, b => { b.tag = "PlayerModelTag"; b.AddComponent<CapsuleCollider>(); });
                Make("MissRange", g, b =>
                {
                    b.tag = "MissRangeTag";
                    CapsuleCollider c = b.AddComponent<CapsuleCollider>();
                    c.isTrigger = true;
                    c.radius = 1.5f;
                });

                Animator ani = g.AddComponent<Animator>();
                PlayerOptions po = g.AddComponent<PlayerOptions>();
                po._PlayerAni = ani;
                po._Skin = MakeRenderer(model, "Body", "Cloth_01");
                po._Face = MakeRenderer(model, "Head", "Face_10");
                po._LeftHand = Make("LeftHand", model, null).transform;
                po._RightHand = Make("RightHand", model, null).transform;
                po._PlayerParts._Weapon = Make("MachineGun_Weapon", po._RightHand.gameObject, w =>
                {
                    Prefabs.Child(w, "Mesh");
                    Prefabs.Child(w, "ImpactPos");
                    w.AddComponent<Weapon>()._WeaponData._WeaponType = "MachineGun";
                    w.AddComponent<AnimatorManager>();
                });

                np = g.AddComponent<NewPlayer>();
                np._Team = 0;
                np._MoveSpeed = 5f;
                np._PlayerHp = 10f;
                np._CD = np._CDtimer = 10f;
                g.AddComponent<NewPlayerBuff>();
                NewPlayerShoot shoot = g.AddComponent<NewPlayerShoot>();
                foreach (BulletLevel l in new[] { shoot._BulletLevel1, shoot._BulletLevel2, shoot._BulletLevel3, shoot._BulletLevel4 })
                {
                    l._BulletPre = Prefabs.TutorialBulletPrefab(false);
                    l._ShootSpeed = 0.5f;
                    l._ShootAniSpeed = 1f;
                    l._AniAttacks = 1f;
                }
                g.AddComponent<NewPlayerEatItem>();
                g.AddComponent<NewPlayerBox>();
                g.AddComponent<ShowHidePlayer>();
                g.AddComponent<IsShowHidePlayer>();
                g.AddComponent<Rigidbody>().isKinematic = true;
                g.AddComponent<CapsuleCollider>();
                g.transform.position = new Vector3(0f, 0f, -8f);
            });
            return np;
        }

        /// <summary>PlayerMangerEenemy, facing the player; NewEnemy hides its children until the player reaches the marker.</summary>
        static void TutorialEnemy()
        {
            Make("PlayerMangerEenemy", null, g =>
            {
                Make("ShootPosition", Make("PlayerRotation", g, null), null);
                Make("Model", g, b => { b.tag = "PlayerModelTag"; b.AddComponent<CapsuleCollider>(); });
                NewEnemy e = g.AddComponent<NewEnemy>();
                e._BulletLevel1._BulletPre = Prefabs.TutorialBulletPrefab(true);
                e._BulletLevel1._ShootSpeed = 1f;
                e._Team = 1;
                e._Hp = 5f;
                g.transform.position = new Vector3(0f, 0f, 10f);
                g.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
            });
        }

        static void TutorialBuilding(string name, BuildingType type, Vector3 position)
        {
            Make(name, null, g =>
            {
                g.layer = 10;
                g.tag = "Building";
                Prefabs.Child(g, "Alive");
                Prefabs.Child(g, "Die").SetActive(false);
                NewBuildingAction b = g.AddComponent<NewBuildingAction>();
                b._BuildingData._BuildName = name;
                b._BuildingData._BloodVolume = 3f;
                b._BuildingData._BuildingType = type;
                TutorialBox(g, new Vector3(2f, 2f, 2f), false);
                g.transform.position = position;
            });
        }

        /// <summary>An arrow over a step's target: NewCount, and the arrow itself at child 0, hidden until its step.</summary>
        static void TutorialArrow(string name, Vector3 position)
        {
            Make(name, null, g =>
            {
                g.AddComponent<NewCount>();
                Prefabs.Child(g, "Arrow").SetActive(false);
                g.transform.position = position + new Vector3(0f, 2f, 0f);
            });
        }

        static GameObject TutorialMarker(string name, GameObject parent, Vector3 position, bool active)
        {
            GameObject go = Make(name, parent, g =>
            {
                g.transform.position = position;
                g.AddComponent<SpriteRenderer>();
            });
            go.SetActive(active);
            return go;
        }

        static void TutorialBox(GameObject g, Vector3 size, bool trigger)
        {
            BoxCollider c = g.AddComponent<BoxCollider>();
            c.size = size;
            c.isTrigger = trigger;
        }
    }
}
