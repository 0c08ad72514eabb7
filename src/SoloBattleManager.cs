/*
 * Runs the solo mode: on Awake it builds the local player from the default suit and points the
 * camera at it, and each frame it polls the match clock from GameMainPanelManager. On each nonzero
 * second divisible by 10 it advances a tick counter that picks, from a table filled in Start, how
 * many turrets to pull from the object pool at random points within radius 40 of the origin. Every
 * 160 seconds it drops a glove item in a ring between radius 30 and 40. GameGameOver stops both
 * spawners.
 */
using UnityEngine;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 单机玩法枪的生成控制
/// </summary>
public class SoloBattleManager : MonoBehaviour
{
    /// <summary>
    /// Number of 10-second ticks seen so far; CreateGun increments it before choosing a wave, so
    /// the first tick is 1.
    /// </summary>
    public int num = 0;

    /// <summary>
    /// Latch that lets the many frames within one clock second spawn only one wave; Update clears
    /// it once the second is no longer a multiple of 10.
    /// </summary>
    public int _SubTurrentCount = 0;
    /// <summary>
    /// Same one-shot latch for the 160-second glove drop.
    /// </summary>
    public int _SubGloveCount = 0;

    public bool _IsStop = false;

    //炮名字
    private int fireName = 10;

    /// <summary>
    /// Turret counts per wave, indexed by CreateGun; it is filled in Start, so calling CreateGun
    /// before Start would index an empty list.
    /// </summary>
    private List<int> GunNumList = new List<int>();

    void Awake()
    {
        // Suit entries map by position: index 3 hair, 4 hat, 1 face, 0 skin, 5 back accessory, 6
        // overhead accessory.
        CreateRole(Vector3.zero, "Empty_Weapon", ObjectsList._Instance._SuitCloth._SuitDefult[3],
                                                 ObjectsList._Instance._SuitCloth._SuitDefult[4],
                                                 ObjectsList._Instance._SuitCloth._SuitDefult[1],
                                                 ObjectsList._Instance._SuitCloth._SuitDefult[0],
                                                 ObjectsList._Instance._SuitCloth._SuitDefult[5],
                                                 ObjectsList._Instance._SuitCloth._SuitDefult[6]);
    }

    // Use this for initialization
    void Start ()
    {
          SetGunNumList();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (!_IsStop)
        {
            // Second 0 is skipped so nothing spawns at match start; seconds 10, 20 and 30 each
            // trigger once, while a second such as 15 resets the latch.
            if (GameMainPanelManager._Instance.GetTimeSecond() != 0 && GameMainPanelManager._Instance.GetTimeSecond() % 10 == 0)
            {
                if (_SubTurrentCount == 0)
                {
                    _SubTurrentCount++;
                    CreateGun();
                }
            }
            else
            {
                _SubTurrentCount = 0;
            }

            // 160 is also a multiple of 10, so at 160, 320 and so on a turret tick and a glove
            // drop happen in the same frame.
            if (GameMainPanelManager._Instance.GetTimeSecond() != 0 && GameMainPanelManager._Instance.GetTimeSecond() % 160 == 0)
            {
                if (_SubGloveCount == 0)
                {
                    _SubGloveCount++;
                    CreateGloves();
                }
            }
            else
            {
                _SubGloveCount = 0;
            }
        }
    }

    public void GameOver()
    {
        // Only stops Update's spawning; nothing here clears it again, and objects already spawned
        // stay.
        _IsStop = true;
    }

    /// <summary>
    /// Twenty entries: indices 0–1 hold 2, 2–4 hold 3, 5–8 hold 4, 9–13 hold 5, 14–19 hold 6.
    /// </summary>
    void SetGunNumList()
    {
        GunNumList.Add(2);
        GunNumList.Add(2);
        GunNumList.Add(3);
        GunNumList.Add(3);
        GunNumList.Add(3);

        GunNumList.Add(4);
        GunNumList.Add(4);
        GunNumList.Add(4);
        GunNumList.Add(4);

        GunNumList.Add(5);
        GunNumList.Add(5);
        GunNumList.Add(5);
        GunNumList.Add(5);
        GunNumList.Add(5);

        GunNumList.Add(6);
        GunNumList.Add(6);
        GunNumList.Add(6);
        GunNumList.Add(6);
        GunNumList.Add(6);
        GunNumList.Add(6);
    }

    public void CreateGun()
    {
        num++;

        // Ticks 1, 3 and 6 (10 s, 30 s, 60 s), then every third tick up to 54, spawn a wave, and
        // other ticks spawn nothing. For example, tick 12 (120 s) reads index 5 and gives 4
        // turrets, while tick 39 reads index 14 and gives 6.
        switch (num)
        {
            case 1://10秒
                SendGunFire(GunNumList[1]);
                Debug.LogError("十秒");
                break;
            case 3://30秒
                SendGunFire(GunNumList[2]);
                Debug.LogError("三十秒");
                break;
            case 6://1分钟
                SendGunFire(GunNumList[3]);
                Debug.LogError("一分钟");
                break;
            case 9:
                SendGunFire(GunNumList[4]);
                break;
            case 12:
                SendGunFire(GunNumList[5]);
                break;
            case 15:
                SendGunFire(GunNumList[6]);
                break;
            case 18:
                SendGunFire(GunNumList[7]);
                break;
            case 21:
                SendGunFire(GunNumList[8]);
                break;
            case 24:
                SendGunFire(GunNumList[9]);
                break;
            case 27:
                SendGunFire(GunNumList[10]);
                break;
            case 30:
                SendGunFire(GunNumList[11]);
                break;
            case 33:
                SendGunFire(GunNumList[12]);
                break;
            case 36:
                SendGunFire(GunNumList[13]);
                break;
            case 39:
                SendGunFire(GunNumList[14]);
                break;
            case 42:
                SendGunFire(GunNumList[15]);
                break;
            case 45:
                SendGunFire(GunNumList[16]);
                break;
            case 48:
                SendGunFire(GunNumList[17]);
                break;
            case 51:
                SendGunFire(GunNumList[18]);
                break;
            case 54:
                SendGunFire(GunNumList[19]);
                break;
            default:
                // Reached only for ticks not listed above, so multiples of 3 past 54 (every 30 s
                // after 540 s) keep spawning the maximum of 6.
                if (num % 3 == 0)
                {
                    SendGunFire(GunNumList[19]);
                }
                break;
        }
    }

    public void SendGunFire(int gunCount)
    {
        // A count of 0 or less spawns nothing.
        for (int i = 0; i < gunCount; i++)
        {
            CreateFireGun();
        }
    }

    public void CreateFireGun()
    {
        int randomX = 0;
        int randomZ = 0;
        float[] produceNumber = new float[2];
        // X and Z come from the disk sampler; the int casts lose nothing because ProduceXY stores
        // only whole numbers.
        produceNumber = ProduceXY();

        randomX = (int)produceNumber[0];
        randomZ = (int)produceNumber[1];

        Vector3 position;
        Vector3 eulers = new Vector3(0, 0, 0);
        position.x = randomX;
        position.y = -0.9f;
        position.z = randomZ;

        GameObject turretPrefab = PrefableManager._Instance.LoadPrefabsFireGun("Turret");
        GameObject turret = ObjectPool.GetInstance().SwpanObject(turretPrefab, position, Quaternion.Euler(eulers));
        // Names run gun_10, gun_11 and onward, since fireName starts at 10 and rises after each
        // spawn.
        turret.name = "gun_" + fireName;
        fireName++;
    }

    private float[] ProduceXY()
    {
        int x = 0;
        int y = 0;

        double distanceNumber = 0;

        float[] numbers = new float[2];

        // Rejection sampling inside a circle of radius 40: draw from the square and retry while
        // the distance is 40 or more. For example, (30, 30) gives 42.4 and is redrawn, (24, 32)
        // gives exactly 40 and is redrawn, and (20, 30) gives 36.1 and is kept.
        do
        {
            x = Sys.GetIntNum(-40, 40);
            y = Sys.GetIntNum(-40, 40);
            distanceNumber = System.Math.Sqrt((x * x) + (y * y));
        } while (distanceNumber >= 40);

        numbers[0] = x;
        numbers[1] = y;

        return numbers;
    }


    public void CreateRole(Vector3 pos, string weapon, string hair, string hat, string face, string skin, string backacc, string overheadacc)
    {
        GameObject playerPrefab = PrefableManager._Instance.LoadPrefabsPlayer("PlayerManger");
        GameObject roleObj = Object.Instantiate(playerPrefab, pos, Quaternion.identity);
        CreateSkin(roleObj, "Empty_Weapon", hair, hat, face, skin, backacc, overheadacc);

        // Registers the role in GameMag as the global role object on team 1, with the object named
        // after the player Id.
        GameMag._Instant._RoleObj = roleObj;
        GameMag._Instant._Team = 1.ToString();
        roleObj.name = GameMag._Instant._Id;

        Player player = roleObj.GetComponent<Player>();
        player._CtrlType = Player.CtrlType.playerRo;
        player._Id = GameMag._Instant._Id;
        player._Team = 1;
        player._NickName = GameMag._Instant._NickName;
        player._Item = ObjectsList._Instance.SoloBattleUseItem;
        player._IsOwner = 1;
        // SetAttribute runs after the control type, Id, team, nickname, items and owner flag above
        // are assigned.
        player.SetAttribute();

        CamerManager _camerManager = Camera.main.gameObject.GetComponent<CamerManager>();
        _camerManager.SetTarget(player.gameObject);
    }

    /// <summary>
    /// Static, so it can dress any object with a PlayerOptions component. The weapon is always
    /// loaded, while every other part is skipped when its string is empty, and a null string throws
    /// on Equals.
    /// </summary>
    public static void CreateSkin(GameObject obj, string weapon, string hair, string hat, string face, string skin, string backacc, string overheadacc)
    {
        PlayerOptions temp_options = obj.GetComponent<PlayerOptions>();
        temp_options._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(weapon, temp_options._RightHand);
        ObjectsList._Instance.FindMatchWeapon(false, weapon, temp_options);

        if (!hair.Equals(string.Empty))
        {
            // Hair, hat and overhead accessory all attach to the same _OverHead anchor.
            temp_options._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(hair, temp_options._OverHead);
        }

        if (!hat.Equals(string.Empty))
        {
            temp_options._PlayerParts._Hat = PrefableManager._Instance.LoadPrefabsRoleHat(hat, temp_options._OverHead);
        }

        if (!face.Equals(string.Empty))
        {
            temp_options._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(face);
        }

        if (!skin.Equals(string.Empty))
        {
            temp_options._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(skin);
            // Matching clothes are looked up only when a skin is given.
            ObjectsList._Instance.FindMatchCloth(false, skin, temp_options);
        }

        if (!backacc.Equals(string.Empty))
        {
            temp_options._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(backacc, temp_options._Back);
        }

        if (!overheadacc.Equals(string.Empty))
        {
            temp_options._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(overheadacc, temp_options._OverHead);
        }
    }

    private void CreateGloves()
    {
        Vector3 glovePos = Vector3.zero;

        double distanceNumber = 0;

        // Rejection sampling in a ring, where the distance must lie strictly between 30 and 40.
        // For example, (20, 25) gives 32.0 and is kept, and (10, 10) gives 14.1 and is redrawn.
        do
        {
            glovePos.x = Sys.GetIntNum(-40, 40);
            glovePos.z = Sys.GetIntNum(-40, 40);
            distanceNumber = System.Math.Sqrt((glovePos.x * glovePos.x) + (glovePos.z * glovePos.z));
        } while (distanceNumber >= 40 || distanceNumber <= 30);

        // Unlike turrets, the glove is instantiated directly rather than pooled, at height 0 and
        // rolled -90 degrees about Z.
        Object.Instantiate(PrefableManager._Instance.LoadPrefabsItem("TItem_1"), glovePos, Quaternion.Euler(0, 0, -90));

        // Tells the player the glove has appeared and that using it randomly removes half of the
        // barrage.
        TipManager._Instance.ShowTipDown("响指手套已出现！！！！\n使用后弹幕随机减少一半。");
    }
}
