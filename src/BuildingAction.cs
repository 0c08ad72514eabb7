/*
 * Tracks a destructible map object's health and what happens when it breaks, chosen by
 * BuildingData._BuildingType. GetHurt subtracts damage. At zero it swaps the Alive child for the
 * Die child, marks the object dead and, depending on type, rolls a drop through IsCreateItem or
 * IsCreateItemDro and may start a timed regrowth. A drop is spawned only on the client whose id
 * matches the damage source. Online it is broadcast as a "BuildCreateItem" message; in the solo
 * scene it is created directly through the local Player.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector settings: _BloodVolume is both the starting and the regrown health, and _BuildingType
/// selects the breaking behaviour in GetHurt.
/// </summary>
[System.Serializable]
public class BuildingData
{
    //建筑名称
    public string _BuildName;
    //建筑血量
    public float _BloodVolume;
    //建筑类型
    public BuildingType _BuildingType;

}

public class BuildingAction : MonoBehaviour
{
    public BuildingData _BuildingData;

    /// <summary>
    /// Current health, filled from _BloodVolume in Awake and again on regrowth, and held at 0 once
    /// broken.
    /// </summary>
    private float _Hp;

    private GameObject _Alive;
    private GameObject _Die;

    /// <summary>
    /// Set on breaking and cleared on regrowth; GetHurt returns at once while it is true.
    /// </summary>
    public bool _IsDie;


    /// <summary>
    /// Each name pool holds one entry, so the random pick from it always gives that name.
    /// </summary>
    private string[] _PItemName = new string[] { "PItem_0" };
    //小物品
    private string[] _SItemName = new string[] { "SItem_0" };

    //商店物品
    private string[] _TItemName = new string[] { "TItem_0" };

    private void Awake()
    {
        // Both children must exist as "Alive" and "Die"; otherwise Find returns null and reading
        // gameObject throws.
        _Alive = transform.Find("Alive").gameObject;

        _Die = transform.Find("Die").gameObject;
        _Hp = _BuildingData._BloodVolume;
    }

    private void Start()
    {
    }

    private void Kill()
    {
        GetHurt(1, "0");
    }

    void Update()
    {

    }


    /// <summary>
    /// 建筑受伤信息
    /// </summary>
    /// <param name="hurt">伤害力</param>
    /// <param name="id">伤害发出者id</param>
    public void GetHurt(float hurt, string id)
    {

        // A building that is already down takes no more hits (a blast reaches it too), so its
        // drop is rolled and its regrowth started once.
        if (_IsDie)
        {
            return;
        }
        // Example: 10 health hit for 4 leaves 6; a later hit of 7 reaches -1, which is set to 0
        // and breaks the object.
        _Hp -= hurt;

        if (_Hp <= 0)
        {
            _Hp = 0;

            // A type not listed here leaves _IsDie false, so every later hit comes back into this
            // branch.
            switch (_BuildingData._BuildingType)
            {
                //普通的墙
                case BuildingType.Building_Normal:
                    // The drop roll runs before the flag is set; if it destroys the object, Unity
                    // removes it only at the end of the frame, so the lines below still run.
                    IsCreateItem(id);
                    _Alive.SetActive(false);
                    _Die.SetActive(true);
                    _IsDie = true;

                    break;
                //树木
                case BuildingType.Building_NormalTree:

                    _Alive.SetActive(false);
                    _Die.SetActive(true);
                    _IsDie = true;
                    break;
                //商店树木
                case BuildingType.Building_ReviveTree:

                    _Alive.SetActive(false);
                    _Die.SetActive(true);

                    IsCreateItemDro(id);
                    _IsDie = true;
                    Resurrection(60);
                    break;
            }
        }
    }


    /// <summary>
    /// 商店建筑掉落物体
    /// </summary>
    /// <param name="id"></param>
    public void IsCreateItemDro(string id)
    {
        bool dropTheItem = false;

        if (GameMag.SelectScene() == GameMag._OneSampleScene || GameMag.SelectScene() == GameMag._SoloOneSampleScene)
        {
            dropTheItem = Sys._Instance.IsDropItem(0.30f);
        }
        else
        {
            dropTheItem = Sys._Instance.IsDropItem(0.30f);
        }


        //是否掉落 //均等掉落
        
        if (dropTheItem == true)
        {
            // The roll runs on every client that applies the hit, but only the client whose id
            // matches the source goes on, so other clients make no drop.
            if (id != GameMag._Instant._Id)
                return;

            //掉落物品 //随机位置有偏差            
            // The integer Random.Range leaves out its maximum, so the offset is 1 or 2.
            float PosXPlus = this.transform.position.x + Random.Range(1, 3);
            float PosYPlus = this.transform.position.y;
            float PosZPlus = this.transform.position.z + Random.Range(1, 3);

            Vector3 pos = new Vector3(PosXPlus, PosYPlus, PosZPlus);
            Vector3 rot = transform.eulerAngles;
            //鸡腿
            string itemName = _TItemName[UnityEngine.Random.Range(0, _TItemName.Length)];

            // Outside the solo scene the drop is sent as "BuildCreateItem" followed by the name,
            // the three position floats and the three Euler angles; the solo scene creates it
            // through the local Player instead.
            if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
            {
                //只执行一次
                NetEvent._Instant.SendData(new object[] { "BuildCreateItem", itemName, pos.x, pos.y,
                                                       pos.z, rot.x, rot.y, rot.z });
            }
            else
            {
                GameMag._Instant._RoleObj.GetComponent<Player>()
                    .NetCreateItem(itemName, pos, rot);
            }
        }
    }


    /// <summary>
    /// 随机是和创建道具
    /// </summary>
    /// <param name="id"></param>
    public void IsCreateItem(string id)
    {
        // The first roll passes 0.06 in _OneSampleScene and _SoloOneSampleScene and 0.20
        // elsewhere. A second roll then picks the item: in those scenes 0.15 for a small item,
        // else nothing; elsewhere 0.70 for a premium item, else a small item.
        bool dropTheItem = false;

        if (GameMag.SelectScene() == GameMag._OneSampleScene || GameMag.SelectScene() == GameMag._SoloOneSampleScene)
        {
            dropTheItem = Sys._Instance.IsDropItem(0.06f);
        }
        else
        {
            dropTheItem = Sys._Instance.IsDropItem(0.20f);
        }

        //是否掉落 //均等掉落

        if (dropTheItem == true)
        {
            //方便计算 存储血量后球位置)  
            Vector3 pos = transform.position;
            // Position and rotation are read before the Destroy below and are sent with the drop.
            Vector3 rot = transform.eulerAngles;

            if (id != GameMag._Instant._Id)
                return;

            if (GameMag.SelectScene() == GameMag._OneSampleScene || GameMag.SelectScene() == GameMag._SoloOneSampleScene)
            {
                if (Sys._Instance.IsDropItem(0.15f))
                {
                    string itemName = _SItemName[UnityEngine.Random.Range(0, _SItemName.Length)];
                    // Destroying the building removes it together with both children, so it does
                    // not stay in its broken state.
                    Destroy(this.gameObject);

                    if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
                    {
                        //只执行一次
                        NetEvent._Instant.SendData(new object[] { "BuildCreateItem", itemName, pos.x, pos.y,
                                                       pos.z, rot.x, rot.y, rot.z });
                    }
                    else
                    {
                        GameMag._Instant._RoleObj.GetComponent<Player>()
                            .NetCreateItem(itemName, pos, rot);
                    }

                }

            }
            else
            {
                //是优质素材的概率 
                if (Sys._Instance.IsDropItem(0.70f))
                {
                    string itemName = _PItemName[UnityEngine.Random.Range(0, _PItemName.Length)];
                    Destroy(this.gameObject);

                    if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
                    {                        
                        //只执行一次
                        NetEvent._Instant.SendData(new object[] { "BuildCreateItem", itemName, pos.x, pos.y,
                                                       pos.z, rot.x, rot.y, rot.z });
                    }
                    else
                    {
                        GameMag._Instant._RoleObj.GetComponent<Player>()
                            .NetCreateItem(itemName, pos, rot);
                    }
                }
                else
                {
                    string itemName = _SItemName[UnityEngine.Random.Range(0, _SItemName.Length)];
                    Destroy(this.gameObject);

                    if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
                    {
                        //只执行一次
                        NetEvent._Instant.SendData(new object[] { "BuildCreateItem", itemName, pos.x, pos.y,
                                                       pos.z, rot.x, rot.y, rot.z });
                    }
                    else
                    {
                        GameMag._Instant._RoleObj.GetComponent<Player>()
                            .NetCreateItem(itemName, pos, rot);
                    }
                }

            }
        }

    }
    /// <summary>
    /// 加血 火语加血
    /// </summary>
    public void AddHp(float hp)
    {
        Debug.Log("变巨术加血");
        // Multiplies current health rather than adding to it: 50 with a factor of 2 gives 100.
        // _BloodVolume is unchanged, so regrowth returns to the base value.
        _Hp *= hp;
    }


    /// <summary>
    /// 重生
    /// </summary>
    /// <param name="timer"></param>
    public void Resurrection(float timer)
    {
        StartCoroutine(ResurrectionIE(timer));
    }

    /// <summary>
    /// Runs on this component, so it stops if the object is destroyed or deactivated before the
    /// wait ends.
    /// </summary>
    IEnumerator ResurrectionIE(float timer)
    {

        yield return new WaitForSeconds(timer);
        //等待时间
        _Hp = _BuildingData._BloodVolume;

        _Alive.SetActive(true);
        _Die.SetActive(false);
        _IsDie = false;
    }


}
