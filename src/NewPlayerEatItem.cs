//*******************************************************************
//
// 通用+道具，吃到升级道具直接升级，吃到通用道具放入背包，点击UI激活道具
//
//*******************************************************************

using UnityEngine;
using System.Collections;


public class NewPlayerEatItem : MonoBehaviour
{

    private NewPlayer _Player;
    /// <summary>
    /// True while ItemEatSpeedUpIE runs; it stops a second pickup from starting another coroutine
    /// and adding speed twice.
    /// </summary>
    private bool _IsSpeedUp;
    private StatePanelManager _SPM;

    /// <summary>
    /// Seconds left on the speed boost; the coroutine reads this field each loop, so resetting it
    /// extends a running boost.
    /// </summary>
    private int _KeepTime = 20;
    private void Start()
    {
        _Player = GetComponent<NewPlayer>();
    }
    void OnTriggerEnter(Collider other)
    {        
        // Only colliders on layer 13 are treated as items; each must carry ItemData, or the switch
        // throws on null.
        if (other.gameObject.layer == 13)
        {
            // Expects an object named Item; child 1 is hidden on a level-up pickup and child 0 on
            // a speed pickup.
            GameObject go = GameObject.Find("Item");
            ItemData _ItemData = other.GetComponent<ItemData>();
            // PItem_0 upgrades bullets at once, SItem_0 starts or extends the speed boost, and
            // every other type goes to the single item slot.
            switch (_ItemData.ItemType)
            {
                case "PItem_0":
                    ItemEatLevelUp(other.gameObject);
                    go.transform.GetChild(1).gameObject.SetActive(false);
                    break;
                case "SItem_0":
                    ItemEatSpeedUp(other.gameObject);
                    go.transform.GetChild(0).gameObject.SetActive(false);
                    break;
                default:
                    ItemEat(other.gameObject, _ItemData.ItemType);
                    break;
            }
        }
    }
    void ItemEatSpeedUp(GameObject desGo)
    {
        DestroyItem(desGo);
        _KeepTime = 20;
        // Only the first pickup of a boost creates a StatePanel; later pickups reuse it and the
        // coroutine refreshes its time.
        if (null == _SPM)
        {
            GameObject obj = GameObject.Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel"));
            _SPM = obj.GetComponent<StatePanelManager>();
            _SPM._This.SetPosition(Screen.width / 2 + 160, 15, 0);
            _SPM.SetType("StatesIcon/SUp_ItemEatSpeedUp", 20f, false);
        }
        if (!_IsSpeedUp)
        {
            StartCoroutine(ItemEatSpeedUpIE());
        }
    }
    IEnumerator ItemEatSpeedUpIE()
    {
        _IsSpeedUp = true;
        // Speed rises by exactly one and drops by one at the end, so overlapping pickups never
        // stack.
        _Player._MoveSpeed++;
        if (null != _SPM)
        {
            _SPM.ReSetKeeptime(_KeepTime);
        }
        // Counts down once per second; a pickup with 5 seconds left sets _KeepTime back to 20,
        // giving 20 more seconds.
        while (_KeepTime > 0)
        {
            yield return new WaitForSeconds(1f);
            _KeepTime--;
            if (null != _SPM)
            {
                _SPM.ReSetKeeptime(_KeepTime);
            }
        }
        _Player._MoveSpeed--;
        _IsSpeedUp = false;
        if (null != _SPM)
        {
            _SPM.ReSetKeeptime(0);
            // Dropping the reference makes the next boost build a fresh panel.
            _SPM = null;
        }
    }
    void ItemEatLevelUp(GameObject desGo)
    {
        // Level1 goes to Level2 and Level2 to Level3, each consuming the item and updating
        // BulletLevelImage; at Level3 the item is left in the scene.
        switch (_Player._Level)
        {
            case NewLevel.Level1:
                _Player._Level = NewLevel.Level2;                
                DestroyItem(desGo);                
                FindObjectOfType<BulletLevelImage>().ChangeImage("2");
                break;
            case NewLevel.Level2:
                _Player._Level = NewLevel.Level3;                
                DestroyItem(desGo);                
                FindObjectOfType<BulletLevelImage>().ChangeImage("3");
                break;
            case NewLevel.Level3:
                Debug.LogError("子弹等级已满");
                return;
        }

    }
    void ItemHpUp(Transform pos, Quaternion qua)
    {
        _Player.PlayerLife(3);
        SetItemLoader("NULL");
        EffectManager._Instance.Effect("HealOnce", transform);
    }
    void SelectMethod(string itemType)
    {
        switch (itemType)
        {
            case "TItem_0":
                _Player._ShootItem = ItemHpUp;
                break;


            default:
                break;
        }
    }
    void ItemEat(GameObject desGo, string itemType)
    {
        // Only an empty slot ("NULL" or empty) takes the item; a held item leaves the pickup in
        // the scene.
        if (_Player._Item == "NULL" || _Player._Item == string.Empty)
        {
            SetItemLoader(itemType);
            DestroyItem(desGo);
        }
        else
        {
            Debug.LogError("道具栏不为Null;" + _Player._Item);
        }
    }

    void SetItemLoader(string iconPath)
    {
            // An empty value clears the use callback; other types get one from SelectMethod, and
            // types without a case leave _ShootItem unchanged.
            if (iconPath == "NULL" || iconPath == string.Empty)
            {
                _Player._ShootItem = null;
            }
            _Player._Item = iconPath;
            NewGameMainPanel._Instance.SetItemLoader(iconPath);
            SelectMethod(iconPath);
    }
    //销毁道具&播放音效
    void DestroyItem(GameObject go)
    {        
        // Sound and effect play at the player's position, not the item's.
        AudioManager._Instance.BattleSoundEffect("PickUp", transform.position);
        EffectManager._Instance.Effect("BeamupCloudBlue", transform);
        Destroy(go);
    }
}
