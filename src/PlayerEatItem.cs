/*
 * Handles item pickups and player bumps for one Player. Triggers with layer-13 objects dispatch on
 * ItemData.ItemType: "PItem_0" raises the bullet level, "SItem_0" gives a 20-second +1 move speed
 * with a countdown icon, and any other type goes into the single item slot if it is empty.
 * SetItemLoader writes that slot, updates the main panel icon and binds the Player's _ShootItem
 * delegate to the matching use method. Each use method empties the slot when it applies. On
 * bumping another player, the local side sends a pushed-back position for that player through
 * NetEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class PlayerEatItem : MonoBehaviour
{
    private Player _Player;
    private Rigidbody _rigidbody;
    private Vector3 _preVelocity = Vector3.one;
    /// <summary>
    /// Seconds left on the speed-up; counted down once a second and refilled to 20 by every pickup.
    /// </summary>
    private int _KeepTime = 20;
    /// <summary>
    /// True while ItemEatSpeedUpIE runs, so a second pickup only refills the timer instead of
    /// starting another boost.
    /// </summary>
    private bool _IsSpeedUp;
    private StatePanelManager _SPM;
    void Start()
    {
        _Player = GetComponent<Player>();
        _rigidbody = GetComponent<Rigidbody>();
        // Loads the Player's current _Item so the icon and the use delegate match it from the
        // start.
        SetItemLoader(_Player._Item);
    }
    private void OnTriggerEnter(Collider other)
    {
        // The ItemData component must be on the collider's own object, or the switch throws.
        if (other.gameObject.layer == 13)
        {
            ItemData itemdata = other.transform.GetComponent<ItemData>();
            switch (itemdata.ItemType)
            {
                case "PItem_0":
                    ItemEatLevelUp(other.gameObject);
                    break;
                case "SItem_0":
                    ItemEatSpeedUp(other.gameObject);
                    break;
                default:
                    ItemEat(other.gameObject, itemdata.ItemType);
                    break;
            }
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        // Does nothing unless a GameObject named "OneToOne" exists; GameObject.Find searches by
        // name on every collision.
        if (GameObject.Find("OneToOne") == null) return;
        // Only the instance whose Id matches the local player computes and sends the correction.
        if (collision.gameObject.tag == "Player" && GetComponent<Player>()._Id == GameMag._Instant._Id)
        {
            //越界情况下，
            float zOS = collision.contacts[0].normal.z;
            float xOS = collision.contacts[0].normal.x;
            Vector3 cbPos = Vector3.zero;
            // Pushes the other player 2 units along the dominant axis of the first contact normal.
            // Example: normal (0.3, 0, -0.9) has |z| > |x| and z < 0, so the new position is that
            // player's position +2 on z.
            if (Mathf.Abs(zOS) > Mathf.Abs(xOS))
            {
                if (zOS > 0)
                {
                    cbPos = new Vector3(collision.transform.position.x, collision.transform.position.y, collision.transform.position.z - 2);
                }
                else
                {
                    cbPos = new Vector3(collision.transform.position.x, collision.transform.position.y, collision.transform.position.z + 2);
                }
            }
            else
            {
                if (xOS > 0)
                {
                    cbPos = new Vector3(collision.transform.position.x - 2, collision.transform.position.y, collision.transform.position.z);
                }
                else
                {
                    cbPos = new Vector3(collision.transform.position.x + 2, collision.transform.position.y, collision.transform.position.z);
                }
            }
            // Within 38 units of the origin on the XZ plane the position is sent as is; otherwise
            // it is mirrored through the origin and sent under another message. Example: (30,0,25)
            // has length ≈39.05, so (-30,0,-25) is sent.
            if (Mathf.Sqrt(cbPos.x * cbPos.x + cbPos.z * cbPos.z) < 38)
            {
                NetEvent._Instant.SendData(new object[] { "OneCollidePosition", collision.gameObject.GetComponent<Player>()._Id, cbPos.x, cbPos.y, cbPos.z });
            }
            else
            {
                NetEvent._Instant.SendData(new object[] { "OneCollidePos", collision.gameObject.GetComponent<Player>()._Id, -cbPos.x, cbPos.y, -cbPos.z });
            }

        }
    }
    #region Item_Eat
    #region ItemEatSpeedUp

    private void ItemEatSpeedUp(GameObject desGo)
    {
        DestroyItem(desGo);
        // Refilling while the boost runs extends it. Example: pickups at t=0 and t=5 keep +1 speed
        // until about t=25.
        _KeepTime = 20;
        if (_SPM == null && _Player._Id == GameMag._Instant._Id)
        {
            GameObject go = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel"));
            _SPM = go.GetComponent<StatePanelManager>();
            _SPM.SetType("StatesIcon/SUp_ItemEatSpeedUp", 20, false);
        }
        // The coroutine is not restarted, so stacked pickups never add more than +1 speed.
        if (!_IsSpeedUp)
        {
            StartCoroutine(ItemEatSpeedUpIE());
        }
    }
    private IEnumerator ItemEatSpeedUpIE()
    {
        _IsSpeedUp = true;
        // Added once here and removed once at the end, so the net change is zero.
        _Player._MoveSpeed++;
        if (_SPM != null) _SPM.ReSetKeeptime(_KeepTime);
        // Ticks once per second and pushes the remaining time to the icon each tick.
        while (_KeepTime > 0)
        {
            yield return new WaitForSeconds(1.0f);
            _KeepTime--;
            if (_SPM != null) _SPM.ReSetKeeptime(_KeepTime);
        }
        _Player._MoveSpeed--;
        _IsSpeedUp = false;
        if (_SPM != null)
        {
            _SPM.ReSetKeeptime(0);
            // Released so the next pickup creates a fresh panel.
            _SPM = null;
        }
    }
    #endregion
    #region ItemEatLevelUp
    /// <summary>
    /// Level1 and Level2 consume the item and step up one level. At Level3 the item stays in the
    /// world and a tip is shown. A BulletLevelImage must exist in the scene.
    /// </summary>
    private void ItemEatLevelUp(GameObject desGo)
    {
        switch (_Player._Level)
        {
            case Level.Level1:
                DestroyItem(desGo);
                _Player._Level = Level.Level2;
                FindObjectOfType<BulletLevelImage>().ChangeImage(_Player._Id, "2");
                break;
            case Level.Level2:
                DestroyItem(desGo);
                _Player._Level = Level.Level3;
                FindObjectOfType<BulletLevelImage>().ChangeImage(_Player._Id, "3");
                break;
            case Level.Level3:
                TipManager._Instance.ShowGameTip(_Player._Id, "子弹等级已满");
                Debug.LogError("子弹等级已满");
                break;
        }
    }
    #endregion

    #region method Eat.
    /// <summary>
    /// The slot is cleared before the heal in each branch. In the last branch, the heal happens
    /// only while _PlayerHp is at most the weapon data's _PlayerHp; otherwise the item is kept.
    /// </summary>
    private void ItemHpUp(Transform pos, Quaternion qua)
    {
        if (GameMag.SelectScene() == GameMag._OneSampleScene)
        {
            SetItemLoader("");
            NetEvent._Instant.SendData(new object[] { "AddHp", 3, 0 });
            EffectManager._Instance.Effect("HealOnce", transform);
        }
        else if (GameMag.SelectScene() == GameMag._SoloOneSampleScene)
        {
            SetItemLoader("");
            _Player.AddHP(3, false);
            EffectManager._Instance.Effect("HealOnce", transform);
        }
        else
        {
            if (_Player._PlayerHp <= _Player._Weapon._WeaponData._PlayerHp)
            {
                SetItemLoader("");
                NetEvent._Instant.SendData(new object[] { "AddHp", 3, 0 });
                EffectManager._Instance.Effect("HealOnce", transform);
            }
            else
            {
                TipManager._Instance.ShowGameTip(_Player._Id, "血量还满");
            }

        }

    }

    private void ItemGloves(Transform pos, Quaternion qua)
    {

        Transform bulletParent = GameObject.Find("BulletParent").transform;
        // childCount/2 uses integer division, so 7 children destroy indices 0 to 2. Destroy is
        // deferred to the end of the frame, so childCount and the indices stay stable during the
        // loop.
        for (int i = 0; i < bulletParent.childCount / 2; i++)
        {
            Destroy(bulletParent.GetChild(i).gameObject);
        }
        SetItemLoader("");

    }
    #endregion

    private void SelectMethod(string itemType)
    {
        // Unknown types leave _ShootItem as it was; only an empty slot clears it, in
        // SetItemLoader.
        switch (itemType)
        {
            case "TItem_0":
                _Player._ShootItem = new Player.ShootItem(ItemHpUp);
                break;
            case "TItem_1":
                _Player._ShootItem = new Player.ShootItem(ItemGloves);
                break;
        }
    }

    private void ItemEat(GameObject desGo, string itemType)
    {
        // The slot counts as empty when it holds "NULL" or ""; gloves are counted apart from other
        // items.
        if (_Player._Item == "NULL" || _Player._Item == "") //背包为Null;                                                                            
        {
            DestroyItem(desGo);
            if (itemType == "TItem_1")
            {
                _Player._GloveNum++;
            }
            else
            {
                _Player._ItemNum++;
            }
            SetItemLoader(itemType);
        }
        else
        {
            // The slot is full, so the item is left in the world.
            Debug.LogError("道具栏不为Null;" + _Player._Item);
            TipManager._Instance.ShowGameTip(_Player._Id, "道具栏已满");
        }
    }
    private void SetItemLoader(string iconPath)
    {
        // Only playerRo players update their slot, icon and delegate; for other control types
        // _Item is not changed here.
        if (_Player._CtrlType != Player.CtrlType.playerRo)
            return;
        if (iconPath == "NULL" || iconPath == "")
        {
            _Player._ShootItem = null;
        }
        _Player._Item = iconPath;
        GameMainPanelManager._Instance.SetItemLoader(iconPath);
        SelectMethod(iconPath);
    }
    private void DestroyItem(GameObject go)
    {
        // The pickup sound plays only for the local player, but the effect and the Destroy happen
        // on every instance.
        if (_Player._Id == GameMag._Instant._Id)
        {
            AudioManager._Instance.BattleSoundEffect("PickUp", transform.position);
        }
        EffectManager._Instance.Effect("BeamupCloudBlue", transform);
        Destroy(go);
    }


    #endregion
}
