/*
 * Keeps, for one Player, a list of active sources for each effect and recomputes the matching flag
 * in the PlayerState it shares with that Player after every change. Each effect has a keyed method
 * that adds a source once or removes it, and a coroutine that holds a fixed placeholder entry for
 * a set time, so overlapping timers stack. Invincibility and bullet collision turn on while their
 * list has any entry; moving, rotating and shooting are blocked while theirs does. Speed buffs
 * keep one multiplier per type, and their product becomes _BuffMoveSpeed. For the local player
 * they also spawn status icon panels, which are stacked on screen and found again by type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using FairyGUI;
/// <summary>
/// Plain flag set written by PlayerBuff and PlayerSpeedLimit; it is a class, so PlayerBuff holds
/// the same instance as the Player and every write is seen by both.
/// </summary>
[System.Serializable]
public class PlayerState
{
    public bool _IsDie; //die
    public bool _IsInvincible; //InvincibleList.Count 0-false, >0-ture
    public bool _IsCanMove = true; //canMoveList.Count 0-true, >0-false
    public bool _IsCanRotation = true;
    public bool _IsCanShoot = true;
    public bool _IsCollisionBullet; //能否穿子弹
    public bool _IsShowMiniMap; //击杀短暂显示minimap
    /// <summary>
    /// Set by PlayerSpeedLimit while its trigger overlaps the object named "MapBorder", cleared on
    /// exit.
    /// </summary>
    public bool _IsMapBorder;
    /// <summary>
    /// Set only while at the border with _MoveSpeed of 18 or more; cleared together with
    /// _IsMapBorder.
    /// </summary>
    public bool _IsOverSpeed;
    /// <summary>
    /// Product of all multipliers in _BuffSpeedDic, or 1 when it is empty.
    /// </summary>
    public float _BuffMoveSpeed = 1;
}
public class PlayerBuff : MonoBehaviour
{
    private Player _Player;
    /// <summary>
    /// One entry per active source; keyed entries are unique, but timed entries all use the key
    /// "string" and may repeat, one copy per running timer.
    /// </summary>
    public List<string> _InvincibleList = new List<string>();
    public List<string> _CollisionBulletList = new List<string>();
    public List<string> _CanMoveList = new List<string>();
    public List<string> _CanRotationList = new List<string>();
    public List<string> _CanShootList = new List<string>();
    /// <summary>
    /// One entry per running BuffSpeedListIE, so a type appears once for each overlapping timer.
    /// </summary>
    public List<string> _BuffSpeedList = new List<string>();
    /// <summary>
    /// Multiplier per buff type; SpeedBuffValue multiplies all values together.
    /// </summary>
    public Dictionary<string, float> _BuffSpeedDic = new Dictionary<string, float>();
    public List<string> _SkillBuffList = new List<string>();
    /// <summary>
    /// Icon panels in display order; a panel's index decides its horizontal slot.
    /// </summary>
    public List<StatePanelManager> _StatePMList = new List<StatePanelManager>();
    private PlayerState _PlayerState;
    private void Awake()
    {
        _Player = GetComponent<Player>();
        // The Player component must be on this object and its _PlayerState already set, or every
        // later flag update throws a NullReferenceException.
        _PlayerState = GetComponent<Player>()._PlayerState;
    }
    #region InvincibleBuffF15Skill
    /// <summary>
    /// invincible list bool
    /// </summary>
    /// <param name="isAdd"></param>
    /// <param name="type"></param>
    public void InvincibleList(bool isAdd, string type)
    {
        // The Contains check keeps keyed sources unique, so one Remove clears a source; removing
        // an absent type changes nothing.
        if (isAdd)
        {
            if (!_InvincibleList.Contains(type)) _InvincibleList.Add(type);
        }
        else
        {
            _InvincibleList.Remove(type);
        }
        _PlayerState._IsInvincible = ReturnListBool(_InvincibleList);
    }
    /// <summary>
    /// Run with StartCoroutine. Example: a 3 s call at t=0 and a 5 s call at t=1 each add a copy,
    /// so invincibility holds until t=6. The removal runs only if the coroutine survives the wait.
    /// </summary>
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
            // No Contains check here, so each running timer owns its own copy and removes only
            // that one.
            _InvincibleList.Add("string");
        }
        else
        {
            _InvincibleList.Remove("string");
        }
        _PlayerState._IsInvincible = ReturnListBool(_InvincibleList);
    }
    #endregion
    #region CollisionBulletBuffMaXiLia
    public void CollisionBulletList(bool isAdd, string type)
    {
        if (isAdd)
        {
            if (!_CollisionBulletList.Contains(type)) _CollisionBulletList.Add(type);
        }
        else
        {
            _CollisionBulletList.Remove(type);
        }
        _PlayerState._IsCollisionBullet = ReturnListBool(_CollisionBulletList);
    }
    /// <summary>
    /// Timed counterpart of CollisionBulletList, stacking copies of the "string" key the same way
    /// as InvincibleListIE.
    /// </summary>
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
    #endregion
    #region BuffCanMove
    public void CanMoveList(bool isAdd, string type)
    {
        if (isAdd)
        {
            if (!_CanMoveList.Contains(type)) _CanMoveList.Add(type);
        }
        else
        {
            _CanMoveList.Remove(type);
        }
        // Inverted: any entry blocks movement, and an empty list allows it again.
        _PlayerState._IsCanMove = !ReturnListBool(_CanMoveList);
    }
    /// <summary>
    /// Blocks movement for keeptime seconds; overlapping calls keep it blocked until the last one
    /// ends.
    /// </summary>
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
        _PlayerState._IsCanMove = !ReturnListBool(_CanMoveList);
    }
    #endregion
    #region CanRotation
    public void CanRotationList(bool isAdd, string type)
    {
        if (isAdd)
        {
            if (!_CanRotationList.Contains(type)) _CanRotationList.Add(type);
        }
        else
        {
            _CanRotationList.Remove(type);
        }
        // Inverted like movement: any entry stops rotation.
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
    #endregion
    #region BuffCanShoot
    public void CanShootList(bool isAdd, string type)
    {
        if (isAdd)
        {
            if (!_CanShootList.Contains(type)) _CanShootList.Add(type);
        }
        else
        {
            _CanShootList.Remove(type);
        }

        // Inverted: any listed source stops shooting.
        _PlayerState._IsCanShoot = !ReturnListBool(_CanShootList);
    }
    /// <summary>
    /// Blocks shooting for keeptime seconds, stacking with other timers and keyed sources.
    /// </summary>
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
    #endregion
    #region BuffSpeedMethod
    /// <summary>
    /// BuffSpeedListNoKeeptime
    /// </summary>
    /// <param name="isAdd"></param>
    /// <param name="type"></param>
    /// <param name="speed"></param>
    public void BuffSpeedList(bool isAdd, string type, float speed)
    {
        // Untimed speed buff: re-adding an existing type replaces its multiplier instead of
        // stacking, and only a new type creates an icon.
        if (isAdd)
        {
            //已经在buff内
            if (_BuffSpeedDic.ContainsKey(type))
            {
                _BuffSpeedDic[type] = speed;
            }
            else
            {
                _BuffSpeedDic.Add(type, speed);
                // Icons are created only for the local player, whose Id matches
                // GameMag._Instant._Id.
                if (_Player._Id == GameMag._Instant._Id)
                {
                    // Example: type "Run" with speed 1.5 gives "StatesIcon/SUp_Run", and with 0.8
                    // gives "StatesIcon/SDown_Run"; a speed of exactly 1 also gives "SDown".
                    // "IceSuperBullet" gives "SuperBulletIcon/IceWand_IceSuperBullet". The text
                    // after the first '_' is what GetStatePanelManager matches.
                    string statePicstr = (type == "IceSuperBullet" ? "SuperBulletIcon/IceWand" : "StatesIcon/" + (speed > 1 ? "SUp" : "SDown")) + "_" + type;
                    //SUp_fire,SUp_DownFire\DownRun
                    GameObject go = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel"));
                    StatePanelManager spm = go.GetComponent<StatePanelManager>();
                    spm.SetType(statePicstr, -1, false);
                }
            }

        }
        else
        {
            // Drops the multiplier even while a timed buff of the same type is still running, and
            // calls ReSetKeeptime(0) on that type's panel.
            _BuffSpeedDic.Remove(type);
            if (GetStatePanelManager(type) != null)
            {
                GetStatePanelManager(type).ReSetKeeptime(0);
            }
        }
        SpeedBuffValue();
    }
    /// <summary>
    /// For the local player, an existing panel of this type gets ReSetKeeptime(0) and a new timed
    /// panel is spawned, so repeated calls each create a panel.
    /// </summary>
    public IEnumerator BuffSpeedListIE(string type, float speed, float keeptime)
    {
        //SUp_fire,SUp_DownFire\DownRun
        if (_Player._Id == GameMag._Instant._Id)
        {
            // Unlike the untimed path, there is no IceSuperBullet case here.
            string statePicstr = "StatesIcon/" + (speed > 1 ? "SUp" : "SDown") + "_" + type;
            if (GetStatePanelManager(type) != null) //如果存在同一类型的就重置就好了。
            {
                GetStatePanelManager(type).ReSetKeeptime(0);
            }
            GameObject go = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel"));
            StatePanelManager spm = go.GetComponent<StatePanelManager>();
            spm.SetType(statePicstr, keeptime, true);
        }
        // If the type already has a multiplier, that value is kept. Example: an untimed 1.5 "Run"
        // stays 1.5 when a timed 0.5 "Run" starts.
        AddOrRemoveBuffSpeedList(true, type, speed);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveBuffSpeedList(false, type, speed);
    }
    private void AddOrRemoveBuffSpeedList(bool isadd, string type, float speed)
    {
        if (isadd)
        {
            _BuffSpeedList.Add(type);
            if (!_BuffSpeedDic.ContainsKey(type))
                _BuffSpeedDic.Add(type, speed);
        }
        else
        {
            // Removes one timer copy of this type.
            _BuffSpeedList.Remove(type);
            // Multiplier and status icon are dropped only when the last overlapping timer of this
            // type ends.
            if (!_BuffSpeedList.Contains(type))
            {
                _BuffSpeedDic.Remove(type);
                if (GetStatePanelManager(type) != null)
                {
                    GetStatePanelManager(type).ReSetKeeptime(0);
                }
            }

        }
        SpeedBuffValue();
    }
    private void SpeedBuffValue()
    {
        // Example: {Run:1.5, Ice:0.5} gives 0.75; an empty dictionary gives 1.
        float bsValue = 1;
        if (_BuffSpeedDic.Count > 0)
        {
            foreach (float value in _BuffSpeedDic.Values)
            {
                bsValue *= value;
            }
        }
        else
        {
            bsValue = 1;
        }
        _PlayerState._BuffMoveSpeed = bsValue;
    }
    #endregion

    /// <summary>
    /// Only edits the list; unlike the timed path, it triggers no Player effect through
    /// JudgeSkillBuffList.
    /// </summary>
    public void SkillBuffList(bool isAdd, string type)
    {
        if (isAdd)
        {
            if (!_SkillBuffList.Contains(type)) _SkillBuffList.Add(type);
        }
        else
        {
            _SkillBuffList.Remove(type);
        }
    }
    public IEnumerator SkillBuffListIE(float keeptime, string type)
    {
        AddOrRemoveSkillBuffList(true, type);
        yield return new WaitForSeconds(keeptime);
        AddOrRemoveSkillBuffList(false, type);
    }
    private void AddOrRemoveSkillBuffList(bool isadd, string type)
    {
        if (isadd)
        {
            // The check runs before Add, so the Player effect switches on only when the first copy
            // of the type arrives.
            JudgeSkillBuffList(true, type);
            _SkillBuffList.Add(type);
        }
        else
        {
            // Remove runs before the check, so the effect switches off only when the last
            // overlapping copy ends. Example: two overlapping "ChickenPan_SuperBullet" timers turn
            // it on at the first start and off at the second end.
            _SkillBuffList.Remove(type);
            JudgeSkillBuffList(false, type);
        }
    }
    //buff panel methods
    public void AddStateList(StatePanelManager statePanelManager)
    {
        _StatePMList.Add(statePanelManager);
        for (int i = 0; i < _StatePMList.Count; i++)
        {
            // Every panel is repositioned at x = Screen.width/2 + 160 + 90*i (integer division), y
            // = 15. Example: at width 1920 the slots are 1120, 1210 and 1300.
            _StatePMList[i]._This.SetPosition((Screen.width / 2 + 160 + 90 * i), 15, 0);
        }
    }
    public void RemoveStateList(StatePanelManager statePanelManager)
    {
        // After a removal, the remaining panels close up into consecutive slots.
        _StatePMList.Remove(statePanelManager);
        for (int i = 0; i < _StatePMList.Count; i++)
        {
            _StatePMList[i]._This.SetPosition((Screen.width / 2 + 160 + 90 * i), 15, 0);
        }
    }
    public StatePanelManager GetStatePanelManager(string type)
    {
        for (int i = 0; i < _StatePMList.Count; i++)
        {
            // Compares only the second '_' segment of _BuffType, so a type that itself contains
            // '_' cannot match; panels without '_' are skipped, and the first match wins.
            if (_StatePMList[i]._BuffType.Split('_').Length > 1 && _StatePMList[i]._BuffType.Split('_')[1] == type)
                return _StatePMList[i];
        }
        return null;
    }
    #region private methods
    private bool ReturnListBool(List<string> strList)
    {
        return strList.Count == 0 ? false : true;
    }

    private void JudgeSkillBuffList(bool isadd, string type)
    {
        // Acts only while the type is absent from _SkillBuffList, which is why callers order Add
        // and Remove around this call.
        if (!_SkillBuffList.Contains(type))
        {
            switch (type)
            {
                // This is the only type that drives a Player effect; any other type is ignored.
                case "ChickenPan_SuperBullet":
                    _Player.ChickenPanSuperBulletBuff(isadd);
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
}
