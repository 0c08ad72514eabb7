/*
 * Tracks why the player is invincible, colliding with bullets, or blocked from moving, rotating or
 * shooting. It keeps a list of reason strings per state and sets the matching PlayerState flag
 * from whether that list is empty. Named add and remove calls keep each reason at most once, while
 * the keep-time coroutines add a shared placeholder entry and remove one copy when they expire, so
 * overlapping timers stack. Speed modifiers live in a dictionary whose values are multiplied into
 * PlayerState's move-speed factor. Awake takes PlayerState from the NewPlayer on the same object,
 * which must already hold it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///	玩家Buff处理
/// </summary>
public class NewPlayerBuff : MonoBehaviour
{

    private PlayerState _PlayerState;

    /// <summary>
    /// Each list holds reasons, and its state flag is on while any reason is present.
    /// </summary>
    public List<string> _InvincibleList = new List<string>();//无敌状态

    public List<string> _CollisionBulletList = new List<string>();//碰撞子弹状态

    /// <summary>
    /// For this list and the next two the flag is inverted: any entry blocks the action.
    /// </summary>
    public List<string> _CanMoveList = new List<string>();//移动状态

    public List<string> _CanRotationList = new List<string>();//转向状态

    public List<string> _CanShootList = new List<string>();//射击状态

    /// <summary>
    /// Counts timed speed buffs per type, one entry per running coroutine, so the dictionary entry
    /// is dropped only when the last one for that type ends.
    /// </summary>
    public List<string> _BuffSpeedList = new List<string>();//Buff Speed list

    /// <summary>
    /// Maps each speed source to a multiplier; the product of all values becomes
    /// PlayerState._BuffMoveSpeed.
    /// </summary>
    public Dictionary<string, float> _BuffSpeedDic = new Dictionary<string, float>();//Buff Speed dic

    private void Awake()
    {
        _PlayerState = this.GetComponent<NewPlayer>()._PlayerState;
    }

    /// <summary>
    /// 玩家无敌状态处理
    /// </summary>
    /// <param name="isAdd">True增加列表 False减少列表</param>
    /// <param name="type">增加或减少列表的元素</param>
    public void InvincibleList(bool isAdd, string type)
    {
        // Adding a type already present is ignored, so a type counts once however often it is
        // added, and one removal clears it.
        if (isAdd)
        {
            if (!_InvincibleList.Contains(type))
            {
                _InvincibleList.Add(type);
            }
        }
        else
        {
            _InvincibleList.Remove(type);
        }

        _PlayerState._IsInvincible = ReturnListBool(_InvincibleList);
    }

    public IEnumerator InvincibleListIE(float keeptime)
    {
        AddOrRemoveInvincibleList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveInvincibleList(false);
    }

    private void AddOrRemoveInvincibleList(bool isadd)
    {
        if (isadd)
        {
            // Timed entries share the literal "string" and are added without a duplicate check.
            // Two 1-second calls at 0 and 0.5 seconds leave two entries: the first expiry at 1
            // second removes one, and invincibility ends at 1.5 seconds.
            _InvincibleList.Add("string");
        }
        else
        {
            _InvincibleList.Remove("string");
        }
        _PlayerState._IsInvincible = ReturnListBool(_InvincibleList);
    }

    /// <summary>
    /// 碰撞子弹状态
    /// </summary>
    public void CollisionBulletList(bool isAdd, string type)
    {
        if (isAdd)
        {
            if (!_CollisionBulletList.Contains(type))
            {
                _CollisionBulletList.Add(type);
            }
        }
        else
        {
            _CollisionBulletList.Remove(type);
        }
        _PlayerState._IsCollisionBullet = ReturnListBool(_CollisionBulletList);
    }

    public IEnumerator CollisionBulletListIE(float keeptime)
    {
        AddOrRemoveCollisionBulletList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCollisionBulletList(false);
    }

    private void AddOrRemoveCollisionBulletList(bool isadd)
    {
        if (isadd)
        {
            _CollisionBulletList.Add("string");
        }
        else
        {
            _CollisionBulletList.Remove("string");
        }
        _PlayerState._IsCollisionBullet = ReturnListBool(_CollisionBulletList);
    }

    /// <summary>
    /// 移动状态
    /// </summary>
    public void CanMoveList(bool isAdd,string type)
    {
        if (isAdd)
        {
            if (!_CanMoveList.Contains(type))
            {
                _CanMoveList.Add(type);
            }
        }
        else
        {
            _CanMoveList.Remove(type);
        }
        //此为相反状态
        _PlayerState._IsCanMove = !ReturnListBool(_CanMoveList);
    }

    public IEnumerator MoveListIE(float keeptime)
    {
        AddOrRemoveCanMoveList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCanMoveList(false);
    }

    private void AddOrRemoveCanMoveList(bool isAdd)
    {
        if (isAdd)
        {
            _CanMoveList.Add("string");
        }
        else
        {
            _CanMoveList.Remove("string");
        }
        // Negated, because a non-empty list here means movement is blocked; the rotation and shoot
        // methods below follow the same rule.
        _PlayerState._IsCanMove = !ReturnListBool(_CanMoveList);
    }

    /// <summary>
    /// 转向状态
    /// </summary>
    public void CanRotationList(bool isAdd,string type)
    {
        if (isAdd)
        {
            if (!_CanRotationList.Contains(type))
            {
                _CanRotationList.Add(type);
            }
        }
        else
        {
            _CanRotationList.Remove(type);
        }
        _PlayerState._IsCanRotation = !ReturnListBool(_CanRotationList);

    }

    public IEnumerator RotationListIE(float keeptime)
    {
        AddOrRemoveCanRotationList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCanRotationList(false);
    }

    private void AddOrRemoveCanRotationList(bool isAdd)
    {
        if (isAdd)
        {
            _CanRotationList.Add("string");
        }
        else
        {
            _CanRotationList.Remove("string");
        }
        _PlayerState._IsCanRotation = !ReturnListBool(_CanRotationList);
    }
    /// <summary>
    /// 射击状态
    /// </summary>
    public void CanShootList(bool isAdd,string type)
    {
        if (isAdd)
        {
            if (!_CanShootList.Contains(type))
            {
                _CanShootList.Add(type);
            }
        }
        else
        {
            _CanShootList.Remove(type);
        }
        _PlayerState._IsCanShoot = !ReturnListBool(_CanShootList);

    }

    public IEnumerator CanShootListIE(float keeptime)
    {
        AddOrRemoveCanShootList(true);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveCanShootList(false);
    }

    private void AddOrRemoveCanShootList(bool isAdd)
    {
        if (isAdd)
        {
            _CanShootList.Add("string");
        }
        else
        {
            _CanShootList.Remove("string");
        }
        _PlayerState._IsCanShoot = !ReturnListBool(_CanShootList);

    }

    public void BuffSpeedList(bool isAdd, string type,float speed)
    {
        if (isAdd)
        {
            if (_BuffSpeedDic.ContainsKey(type))
            {
                // A named speed buff overwrites the earlier multiplier of the same type, and
                // removing it drops it whatever its value.
                _BuffSpeedDic[type] = speed;
            }
            else
            {
                _BuffSpeedDic.Add(type, speed);
            }
        }
        else
        {
            _BuffSpeedDic.Remove(type);
        }

        SpeedBuffValue();
    }


    public IEnumerator BuffSpeedListIE(string type, float speed, float keeptime)
    {
        AddOrRemoveBuffSpeedList(true,type,speed);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveBuffSpeedList(false,type,speed);
    }

    private void AddOrRemoveBuffSpeedList(bool isadd, string type, float speed)
    {
        if (isadd)
        {
            _BuffSpeedList.Add(type);
            // A second timed buff of a type already present keeps the first speed value, since
            // only the list count grows.
            if (!_BuffSpeedDic.ContainsKey(type))
            {
                _BuffSpeedDic.Add(type, speed);
            }

        }
        else
        {
            _BuffSpeedList.Remove(type);
            // List.Remove deletes one occurrence, so the multiplier stays while another timed buff
            // of this type is still running.
            if (!_BuffSpeedList.Contains(type))
            {
                _BuffSpeedDic.Remove(type);
            }
        }
        SpeedBuffValue();
    }

    private void SpeedBuffValue()
    {
        // With multipliers 0.5 and 1.2 the factor is 0.6; an empty dictionary gives 1, meaning
        // normal speed.
        float speed = 1;
        if (_BuffSpeedDic.Count > 0)
        {
            foreach (var item in _BuffSpeedDic.Values)
            {
                speed *= item;
            }
        }
        else
        {
            speed = 1;
        }
        _PlayerState._BuffMoveSpeed = speed;
    }

    /// <summary>
    /// Returns true when the list has at least one entry.
    /// </summary>
    private bool ReturnListBool(List<string> strList)
    {
        bool isTrue;
        if (strList.Count <= 0)
        {
            isTrue = false;
        }
        else
        {
            isTrue = true;
        }
        return isTrue;
    }
}
