// The battle prefabs that Unity's Resources folders held, shared by the solo, online and
// tutorial battles: HUD panels, the player, the weapons with their Shoot scripts and level data, the bullets that
// Sys.MarryName/GetWeaponName name, the turret, the items, effects, skill-area shapes and the map buildings.
// Plain numbers stand for the inspector values; art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>The eleven weapon families (WeaponData._WeaponType; prefab "Family_Weapon").</summary>
        public static readonly string[] Families =
            { "MachineGun", "FireWand", "IceWand", "LaserGun", "MKB", "AntimatterGun", "Archer", "MASAS", "AWP", "ChickenPan", "Firecracker" };

        /// <summary>Building prefabs for the map builders' inspector arrays: low walls, big trees, small trees (3 each).</summary>
        public static GameObject[] Walls, Trees, CommonTrees;

        /// <summary>Solo: the player's hit points (Empty_Weapon), a turret bullet's damage and speed.</summary>
        public const float SoloHp = 5, TurretDamage = 1, TurretBulletSpeed = 6;

        /// <summary>
        /// One empty GameObject made on each RegisterBattle call. Every bullet's
        /// BulletData._ExplosionPre points at this same object, so it has to exist before
        /// RegisterBullets runs.
        /// </summary>
        static GameObject _explosion;

        /// <summary>Registers every battle prefab and resource (called by RegisterAll, after the wardrobe models).</summary>
        public static void RegisterBattle()
        {
            // Clearing the cached Sys makes CodePath create a new one. A repeat registration
            // therefore does not reuse the Sys object made by an earlier call.
            _sys = null;
            _explosion = new GameObject("Explosion");
            // Each lambda adds the panel's scripts in View, Logic, Manager order.
            // PlayerRescueSlider passes null instead of a lambda.
            UI("GameMainPanel", "GameSceneUI", g =>
            {
                g.AddComponent<GameMainPanelView>();
                g.AddComponent<GameMainPanelLogic>();
                g.AddComponent<GameMainPanelManager>();
            });
            UI("StatePanel", "PlayerGameInfo", g => g.AddComponent<StatePanelManager>());
            UI("PlayerInfoPanel", "PlayerGameInfo", g =>
            {
                g.AddComponent<PlayerInfoPanelView>();
                g.AddComponent<PlayerInfoPanelLogic>();
                g.AddComponent<PlayerInfoPanelManager>();
            });
            UI("PlayerRescueSlider", "PlayerGameInfo", null);
            // The player prefab comes first. The LaserGunModel is a plain model with no scripts.
            Register("Prefabs/PlayerModel/PlayerManger", PlayerPrefab());
            Register("Prefabs/PlayerModel/LaserGunModel", Model("LaserGunModel"));
            // Bullets must be registered before the weapons. RegisterWeapon fetches each level's
            // bullet with Resources.Load, so registering weapons first would leave their
            // _BulletPre fields empty.
            RegisterBullets();
            // The eleven families plus Empty_Weapon make twelve weapons. Empty has a WeaponStats
            // entry, so it also gets a Weapon and a Shoot script.
            foreach (string f in Families) RegisterWeapon(f + "_Weapon");
            RegisterWeapon("Empty_Weapon");
            // This runs after RegisterBullets because the turret loads "TurretsBullet_1" through
            // Pre.
            RegisterItemsAndTurret();
            // The effects are bare GameObjects with no components.
            foreach (string e in new[] { "HealOnce", "BeamupCloudBlue", "RoundHitYellow" }) Register("Prefabs/Effect/" + e, new GameObject(e));
            // Each shape gets a root with one child of the same name that carries the renderer. It
            // also gets a red and a blue material named shape plus colour, for example
            // "Materials/SkillArea/Sector60red".
            foreach (string s in new[] { "Circle", "Arrow", "Sector60", "Strip" })
            {
                GameObject area = new GameObject(s);
                Child(area, s).AddComponent<MeshRenderer>();
                Register("Prefabs/SkillArea/" + s, area);
                foreach (string c in new[] { "red", "blue" }) Register("Materials/SkillArea/" + s + c, Blank<Material>(s + c));
            }
            foreach (string j in new[] { "2", "3" }) Register("Textures/Joy/" + j, Blank<Sprite>(j));
            // Hit points are 3 for walls, 5 for big trees and 2 for small trees. Each call returns
            // three prefabs that share that value.
            Walls = Buildings("Wall", BuildingType.Building_Normal, 3);
            Trees = Buildings("BigTree", BuildingType.Building_ReviveTree, 5);
            CommonTrees = Buildings("Tree", BuildingType.Building_NormalTree, 2);
        }

        // ---------------------------------------------------------------- player

        /// <summary>
        /// Prefabs/PlayerModel/PlayerManger: the fighter's root (tag Player, Rigidbody, body capsule and the scripts in
        /// the order their Awake needs), child 0 PlayerRotation (ShootPosition, Model with skin, face and the
        /// attachment points), MiniMapSprite, DieRange, the hit body (PlayerModelTag), the graze ring (MissRangeTag)
        /// and the map-border feeler (PlayerSpeedLimit).
        /// </summary>
        static GameObject PlayerPrefab()
        {
            GameObject root = new GameObject("PlayerManger");
            root.tag = "Player";
            // PlayerRotation is added before any other child so that it is child 0. ShootPosition
            // sits 1 unit up and 1 unit forward from it.
            GameObject rot = Child(root, "PlayerRotation");
            Child(rot, "ShootPosition").transform.localPosition = new Vector3(0, 1, 1);
            GameObject model = Child(rot, "Model");
            Child(root, "MiniMapSprite").AddComponent<SpriteRenderer>();
            Child(root, "DieRange");
            GameObject body = Child(root, "PlayerModel");
            body.tag = "PlayerModelTag";
            // Colliders sit at bullet height (bullets fly at y 0.5).
            Vector3 mid = new Vector3(0, 0.5f, 0);
            // GetComponent<Collider> on the next line returns the capsule just added, because this
            // object carries no other collider. The same holds for the ring and for the root
            // below.
            Trigger<CapsuleCollider>(body).radius = 0.5f;
            body.GetComponent<Collider>().center = mid;
            GameObject ring = Child(root, "MissRange");
            ring.tag = "MissRangeTag";
            // The graze ring's radius of 1.5 is three times the hit body's 0.5. An incoming bullet
            // therefore meets the MissRange trigger before the PlayerModel trigger.
            Trigger<SphereCollider>(ring).radius = 1.5f;
            ring.GetComponent<Collider>().center = mid;
            GameObject feeler = Child(root, "SpeedLimit");
            // The feeler gets no centre offset, so its sphere stays at the player's origin rather
            // than at bullet height.
            Trigger<SphereCollider>(feeler).radius = 0.5f;
            feeler.AddComponent<PlayerSpeedLimit>();

            // The root's capsule is not a trigger, unlike the children's colliders. It matches the
            // hit body's radius and centre. GetComponent does not search children, so it finds
            // only this capsule.
            root.AddComponent<Rigidbody>();
            root.AddComponent<CapsuleCollider>().radius = 0.5f;
            root.GetComponent<Collider>().center = mid;
            Animator ani = model.AddComponent<Animator>();
            // Unity runs Awake inside AddComponent on an active object. PlayerOptions is therefore
            // filled in completely before Player and the scripts after it are added and can read
            // it.
            PlayerOptions po = root.AddComponent<PlayerOptions>();
            po._PlayerAni = ani;
            // Skin and face are separate SkinnedMeshRenderers on the Body and Head children of
            // Model, each with a blank named material.
            po._Skin = Child(model, "Body").AddComponent<SkinnedMeshRenderer>();
            po._Skin.material = Blank<Material>("Cloth_01");
            po._Face = Child(model, "Head").AddComponent<SkinnedMeshRenderer>();
            po._Face.material = Blank<Material>("Face_10");
            // All ten attachment points are direct children of Model, not of PlayerRotation.
            po._LeftHand = Child(model, "LeftHand").transform;
            po._RightHand = Child(model, "RightHand").transform;
            po._OverHead = Child(model, "OverHead").transform;
            po._Back = Child(model, "Back").transform;
            po._WaistU = Child(model, "WaistU").transform;
            po._WaistD = Child(model, "WaistD").transform;
            po._ArmRU = Child(model, "ArmRU").transform;
            po._ArmRD = Child(model, "ArmRD").transform;
            po._ArmLU = Child(model, "ArmLU").transform;
            po._ArmLD = Child(model, "ArmLD").transform;
            root.AddComponent<Player>();
            root.AddComponent<PlayerBuff>();
            root.AddComponent<PlayerEatItem>();
            root.AddComponent<ShowHidePlayer>();
            root.AddComponent<IsShowHidePlayer>();
            root.AddComponent<MiniMapHeadSign>();
            return root;
        }

        /// <summary>
        /// Adds a collider of type T, marks it as a trigger and returns it so the caller can set
        /// its radius in the same expression.
        /// </summary>
        static T Trigger<T>(GameObject go) where T : Collider
        {
            T c = go.AddComponent<T>();
            c.isTrigger = true;
            return c;
        }

        // ---------------------------------------------------------------- weapons

        /// <summary>Per family: hit points, move speed, skill area, fire interval, super-skill cooldown.</summary>
        static readonly Dictionary<string, (float hp, float speed, SkillAreaType area, float interval, float cooldown)> WeaponStats =
            new Dictionary<string, (float, float, SkillAreaType, float, float)>
            {
                { "MachineGun", (10, 8, SkillAreaType.Circle_Arrow, 0.2f, 20) },
                { "FireWand", (10, 8, SkillAreaType.Circle_Circle, 0.6f, 20) },
                { "IceWand", (10, 8, SkillAreaType.Circle_Circle, 0.6f, 20) },
                { "LaserGun", (10, 8, SkillAreaType.None, 0.5f, 20) },
                { "MKB", (12, 7, SkillAreaType.Circle_Circle, 0.8f, 20) },
                { "AntimatterGun", (10, 8, SkillAreaType.Circle_Arrow, 0.5f, 20) },
                { "Archer", (9, 9, SkillAreaType.Circle_Circle, 0.5f, 20) },
                { "MASAS", (10, 8, SkillAreaType.None, 0.5f, 20) },
                { "AWP", (8, 8, SkillAreaType.ClickHead, 1.2f, 20) },
                { "ChickenPan", (14, 7, SkillAreaType.None, 0.4f, 20) },
                { "Firecracker", (10, 8, SkillAreaType.Circle_Sector, 0.8f, 20) },
                { "Empty", (SoloHp, 8, SkillAreaType.None, 1f, 30) },
            };

        /// <summary>The bullet prefab names a family's levels 1-3 and super fire (names as Sys.MarryName knows them).</summary>
        public static string[] LevelBullets(string family)
        {
            // Index 0 to 2 are levels 1 to 3 and index 3 is the super fire. For example, "IceWand"
            // gives IceWand_Bullet1, _Bullet2, _Bullet3 and _SuperBullet. MachineGun and Archer
            // reuse one bullet for all three levels. "Empty" gives four nulls, which
            // RegisterWeapon turns into a null _BulletPre.
            switch (family)
            {
                case "MachineGun": return new[] { "MachineGun_Bullet", "MachineGun_Bullet", "MachineGun_Bullet", "MachineGun_SuperBullet" };
                case "Archer": return new[] { "Archer_Bullet1", "Archer_Bullet1", "Archer_Bullet1", "Archer_SuperBullet" };
                case "Empty": return new string[4];
                default: return new[] { family + "_Bullet1", family + "_Bullet2", family + "_Bullet3", family + "_SuperBullet" };
            }
        }

        /// <summary>
        /// A weapon prefab (Prefabs/Weapons/NAME): Weapon with its data and level bullets, AnimatorManager and the
        /// family's Shoot script; visual at child 0, "ImpactPos". A "+" match piece stays a plain model.
        /// </summary>
        public static void RegisterWeapon(string name)
        {
            // Strips the "_Weapon" suffix, so "AWP_Weapon" becomes "AWP". A name shorter than the
            // suffix makes Substring throw.
            string family = name.Substring(0, name.Length - "_Weapon".Length);
            GameObject go = new GameObject(name);
            // Mesh is added first so the visual is child 0. ImpactPos sits 1 unit forward.
            Child(go, "Mesh").AddComponent<MeshRenderer>();
            Child(go, "ImpactPos").transform.localPosition = new Vector3(0, 0, 1);
            // A name whose family has no WeaponStats entry is registered with only Mesh and
            // ImpactPos, with no Weapon, levels or scripts.
            if (!WeaponStats.TryGetValue(family, out var st)) { Register("Prefabs/Weapons/" + name, go); return; }
            Weapon w = go.AddComponent<Weapon>();
            w._WeaponData._WeaponType = family;
            w._WeaponData._PlayerHp = st.hp;
            w._WeaponData._PlayerMoveSpeed = st.speed;
            w._WeaponData._SkillAreaType = st.area;
            string[] bullets = LevelBullets(family);
            BulletLevel[] levels = { w._Level1, w._Level2, w._Level3, w._SuperBullet };
            for (int i = 0; i < 4; i++)
            {
                levels[i]._BulletPre = bullets[i] == null ? null : (GameObject)Resources.Load(BulletPath(bullets[i]));
                // Levels 1 to 3 use the family's fire interval and the super slot uses its
                // cooldown. For MachineGun that is 0.2 for each level and 20 for the super; Empty
                // gets 1 and 30.
                levels[i]._ShootSpeed = i < 3 ? st.interval : st.cooldown;
                levels[i]._ShootAniSpeed = 1;
                // Gives attack animations 1, 2, 3 and 4 for levels 1, 2, 3 and super.
                levels[i]._AniAttacks = i + 1;
            }
            AnimatorManager am = go.AddComponent<AnimatorManager>();
            am._IdleFloat = 0;
            am._RunFloat = 1;
            // The Shoot type is looked up by name in the Game assembly. "Archer" becomes
            // "ArcherShoot, Game", and Empty becomes "EmptyShoot, Game".
            Type shoot = Type.GetType((family == "Empty" ? "Empty" : family) + "Shoot, Game");
            go.AddComponent(shoot);
            Register("Prefabs/Weapons/" + name, go);
        }

        // ---------------------------------------------------------------- bullets

        /// <summary>"Family_Name" -> "Prefabs/Bullet/Family/Family_Name" (the "Other" effects keep their folder).</summary>
        public static string BulletPath(string name)
        {
            // Scans codes 1 to 65 of the Sys table, and the first path ending in "/name" supplies
            // the folder. Names not in the table fall back to the text before the first
            // underscore. For example, "IceWand_Bullet4" gives
            // "Prefabs/Bullet/IceWand/IceWand_Bullet4".
            for (int code = 1; code <= 65; code++)
            {
                string p = CodePath(code);
                if (p.EndsWith("/" + name)) return "Prefabs/Bullet/" + p;
            }
            return "Prefabs/Bullet/" + name.Split('_')[0] + "/" + name;
        }

        /// <summary>Every code of Sys.GetWeaponName gets its prefab: BulletData, the family's scripts, a trigger, layer 11.</summary>
        static void RegisterBullets()
        {
            // "BulletHit" is the clip that every bullet's two audio fields name in BulletPrefab.
            RegisterClip("BulletHit");
            List<string> names = new List<string>();
            for (int code = 1; code <= 65; code++) names.Add(CodePath(code));
            // Targets of the extra scripts first, so their references resolve.
            names.Sort((a, b) => (IsAoe(a) ? 0 : 1).CompareTo(IsAoe(b) ? 0 : 1));
            // The prefab name is the path after its first '/'. For example, "MKB/MKB_Bullet2"
            // becomes "MKB_Bullet2".
            foreach (string path in names) Register("Prefabs/Bullet/" + path, BulletPrefab(path.Substring(path.IndexOf('/') + 1)));
        }

        /// <summary>
        /// Bullet4 and Bullet5 count as area bullets, except ChickenPan_Bullet4, which
        /// AddBulletScripts handles separately.
        /// </summary>
        static bool IsAoe(string path) { return (path.EndsWith("_Bullet4") || path.EndsWith("_Bullet5")) && !path.Contains("ChickenPan"); }

        /// <summary>The game's own code -> path table (Sys.GetWeaponName) on a Sys that is never woken.</summary>
        static Sys _sys;
        /// <summary>
        /// The Sys component is created on first use. Each code is passed as its decimal text, "1"
        /// through "65".
        /// </summary>
        static string CodePath(int code)
        {
            if (_sys == null) _sys = new GameObject("Sys").AddComponent<Sys>();
            return _sys.GetWeaponName(code.ToString());
        }

        static GameObject BulletPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.layer = 11;
            // The family is the text before the first underscore. A name without an underscore is
            // its own family.
            string family = name.Split('_')[0];
            bool super = name.EndsWith("_SuperBullet");
            // Effects are names ending in _Explosion or _Impact, or names with no underscore. They
            // get BulletData only, with no model, collider or scripts.
            bool effect = name.EndsWith("_Explosion") || name.EndsWith("_Impact") || !name.Contains("_");
            BulletData d = go.AddComponent<BulletData>();
            d._BulletType = name;
            d._ID = "";
            // TurretsBullet gets 6 speed and 1 damage from the constants. Super bullets get 10
            // speed and 3 damage, and every other bullet gets 15 speed and 1 damage.
            d._Speed = family == "TurretsBullet" ? TurretBulletSpeed : super ? 10 : 15;
            d._Damage = family == "TurretsBullet" ? TurretDamage : super ? 3 : 1;
            // Effects and area bullets stay where they are spawned.
            d._IsCanMove = !effect && !IsAoe(name);
            // The level comes from the name ending. "_SuperBullet" is LevelSuper, a final "3" is
            // Level3 and a final "2" is Level2. Anything else, such as "Firecracker_Bullet5" or
            // "TurretsBullet_1", is Level1.
            d._BulletLevelType = super ? BulletLevelType.LevelSuper
                : name.EndsWith("3") ? BulletLevelType.Level3 : name.EndsWith("2") ? BulletLevelType.Level2 : BulletLevelType.Level1;
            d._ExplosionPre = _explosion;
            d._AudioAttackName = "BulletHit";
            d._AudioAttackBuildName = "BulletHit";
            if (effect) return go;
            Child(go, "Model");   // the visual at child 0
            // Area bullets get a 1.5 capsule trigger. Everything else gets a 0.25 sphere trigger.
            if (IsAoe(name)) Trigger<CapsuleCollider>(go).radius = 1.5f;
            else Trigger<SphereCollider>(go).radius = 0.25f;
            AddBulletScripts(go, family, name, super);
            return go;
        }

        /// <summary>
        /// Loads an already registered bullet from its family folder. This is why RegisterBullets
        /// puts area bullets ahead of the bullets that reference them.
        /// </summary>
        static GameObject Pre(string family, string name) { return (GameObject)Resources.Load("Prefabs/Bullet/" + family + "/" + name); }

        /// <summary>The behaviour scripts of a bullet, by family and level (plain ones move and hit through Bullet).</summary>
        static void AddBulletScripts(GameObject go, string family, string name, bool super)
        {
            // Area bullets of FireWand, IceWand and Firecracker get their own scripts.
            // Firecracker's Bullet5 is level 2 and its Bullet4 is level 1. Other families' area
            // bullets get a plain Bullet.
            if (IsAoe(name))
            {
                if (family == "FireWand") go.AddComponent<FireWandAOEBullet>();
                else if (family == "IceWand") go.AddComponent<IceWandAoeBullet>();
                else if (family == "Firecracker") go.AddComponent<FirecrackerAOEBullet>()._Level = name.EndsWith("5") ? 2 : 1;
                else go.AddComponent<Bullet>();
                return;
            }
            // ChickenPan_Bullet4 is excluded from IsAoe and is checked before the super branch.
            if (name == "ChickenPan_Bullet4") { go.AddComponent<ChickPanSuperBulletEffect>(); return; }
            // Each listed super family returns from the switch. A super bullet of a family not
            // listed falls through to the ordinary family scripts below.
            if (super)
            {
                switch (family)
                {
                    case "AntimatterGun": go.AddComponent<AntimatterGunSuperBullet>(); return;
                    case "Archer": go.AddComponent<ArcherSuperBullet>(); return;
                    case "AWP":
                        // AWP's super bullet gets children in the order Model, Range, RedPoint,
                        // Bomb. Range and Bomb start inactive.
                        Child(go, "Range").SetActive(false);
                        Child(go, "RedPoint");
                        GameObject bomb = Child(go, "Bomb");
                        bomb.AddComponent<ParticleSystem>();
                        bomb.SetActive(false);
                        go.AddComponent<AWPSuperBullet>();
                        return;
                    case "ChickenPan": go.AddComponent<ChickPanSuperBullet>(); return;
                    case "FireWand": go.AddComponent<FireWandSuperBullet>(); return;
                    case "Firecracker": go.AddComponent<FirecrackerSuperBullet>(); return;
                    case "IceWand": go.AddComponent<IceWandSuperBullet>(); return;
                    case "MASAS": go.AddComponent<MASASSuperBullet>(); return;
                    case "MKB": Child(go, "ComParePos"); go.AddComponent<MKBSuperBullet>(); return;
                    case "MachineGun": Child(go, "Pos"); Child(go, "FackPos"); go.AddComponent<MachineGunSuperBullet>(); return;
                }
            }
            // These three families replace Bullet with their own script and return before the
            // generic Bullet is added.
            switch (family)
            {
                case "ChickenPan": go.AddComponent<ChickPanBullet>(); return;
                case "MKB": go.AddComponent<Animator>(); go.AddComponent<MKBBullet>(); return;
                case "Firecracker":
                    FirecrackerBullet fb = go.AddComponent<FirecrackerBullet>();
                    // A level-3 Firecracker bullet spawns Bullet5 and the lower levels spawn
                    // Bullet4. Both are already registered because they are area bullets.
                    fb._AOEGo = Pre(family, name.EndsWith("3") ? "Firecracker_Bullet5" : "Firecracker_Bullet4");
                    return;
            }
            // Remaining bullets get Bullet plus any family extra. Only level 3 of FireWand and
            // IceWand gets an extra, which spawns that family's Bullet4.
            go.AddComponent<Bullet>();
            if (family == "AntimatterGun") go.AddComponent<AntimatterGunBullet>();
            if (family == "LaserGun") go.AddComponent<LaserGunBullet>();
            if (family == "MASAS") { MASASSExtraBullet m = go.AddComponent<MASASSExtraBullet>(); m._KeepTime = 2; m._SpeedValue = 0.5f; }
            if (family == "FireWand" && name.EndsWith("3")) go.AddComponent<FireWandExtraBullet>()._ExtraPre = Pre(family, "FireWand_Bullet4");
            if (family == "IceWand" && name.EndsWith("3"))
            {
                IceWandExtraBullet ice = go.AddComponent<IceWandExtraBullet>();
                ice._Pre = Pre(family, "IceWand_Bullet4");
                ice._SpeedValue = 0.5f;
                ice._Lelve = 3;
            }
        }

        // ---------------------------------------------------------------- turret, items, buildings

        static void RegisterItemsAndTurret()
        {
            // Four items, each on layer 13 with tag Item. Each item's ItemType equals its prefab
            // name, for example "TItem_1".
            foreach (string item in new[] { "PItem_0", "SItem_0", "TItem_0", "TItem_1" })
            {
                GameObject go = new GameObject(item);
                go.layer = 13;
                go.tag = "Item";
                go.AddComponent<ItemData>().ItemType = item;
                Trigger<SphereCollider>(go).radius = 0.5f;
                go.AddComponent<ItemRotate>()._Speed = 2;
                Register("Prefabs/Item/" + item, go);
            }
            // The turret: child 0 holds [0] the barrel, [1] the spinning base and [2] the centre the emitters ring.
            GameObject turret = new GameObject("Turret");
            GameObject body = Child(turret, "Model");
            Child(body, "Barrel");
            Child(body, "Base");
            Child(body, "Center").transform.localPosition = new Vector3(0, 1, 0);
            EmitTurret et = turret.AddComponent<EmitTurret>();
            et._Cube = new GameObject("Cube");
            // Needs TurretsBullet_1 to be registered already, which holds because RegisterBattle
            // calls RegisterBullets first.
            et._BulletPre = Pre("TurretsBullet", "TurretsBullet_1");
            Register("Prefabs/Turrets/Turret", turret);
        }

        /// <summary>Three building prefabs of one kind: BuildingAction with its data on a box collider, children Alive and Die; layer 10, tag Building.</summary>
        static GameObject[] Buildings(string kind, BuildingType type, float hp)
        {
            // Names run kind_0 to kind_2, such as "BigTree_2", and each _BuildName repeats its
            // object's name. Alive starts active and Die starts inactive.
            GameObject[] list = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                GameObject go = new GameObject(kind + "_" + i);
                go.layer = 10;
                go.tag = "Building";
                go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
                Child(go, "Alive");
                Child(go, "Die").SetActive(false);
                BuildingAction ba = go.AddComponent<BuildingAction>();
                ba._BuildingData._BuildName = go.name;
                ba._BuildingData._BloodVolume = hp;
                ba._BuildingData._BuildingType = type;
                list[i] = go;
            }
            return list;
        }
    }
}
