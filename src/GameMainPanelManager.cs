/*
 * Wires the battle screen together and exposes it to other code through one static instance. It
 * fetches the view and logic components on the same object and hooks the view's buttons to
 * handlers. Most public methods just hand the matching view widgets to the logic. Awake sets
 * scene-dependent controller pages, and Start attaches the click handlers and places the skill
 * joystick. Update copies the logic's clock fields into the timer texts each frame.
 */
using System.Collections.Generic;
using System.Timers;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class GameMainPanelManager : MonoBehaviour
{
    //界面管理
    private GameMainPanelView _View;
    private GameMainPanelLogic _Logic;
    /// <summary>
    /// Set in Awake, so the panel woken last is the one other code reaches.
    /// </summary>
    public static GameMainPanelManager _Instance;

    //游戏结束时间
    private float timeSpend;
    //玩家是否离开战场
    public bool _IsComeAgain;
    //是否确认离开战场
    public int _IndexConform;

    private void Awake()
    {
        _View = GetComponent<GameMainPanelView>();
        _Logic = GetComponent<GameMainPanelLogic>();
        _Instance = this;
        // The scene picks the VS intro page: 1 for the one-on-one scene and 3 for the sample
        // scene; other scenes leave it unchanged. This reads the view's controllers, so the view's
        // fields must already be filled.
        if (GameMag.SelectScene() == GameMag._OneAndOneScene)
        {
            _Logic.ShowVSCon(_View._ShowVS, 1);
        }
        else if (GameMag.SelectScene() == GameMag._SampleScene)
        {
            _Logic.ShowVSCon(_View._ShowVS, 3);
        }
        // Both one-player scenes switch the friend display to page 1.
        if (GameMag.SelectScene() == GameMag._OneSampleScene || GameMag.SelectScene() == GameMag._SoloOneSampleScene)
            _View._ShowFriendCon.selectedIndex = 1;
    }

    private void Start()
    {
        _View._ItemButton.onClick.Add(OnItemClick);
        _View._ResultBG.onClick.Add(OnShowResultClick);
        _View._OptionsButton.onClick.Add(OnOptionsClick);
        _View._BackMenuBtn.onClick.Add(OnBackMenuClick);
        _View._ComeAgainBtn.onClick.Add(OnAgainClick);
        // Needs a scene object named "Skill Joystick". If there is none, Find returns null and
        // reading its transform throws.
        _Logic.SetSkillJoyPosition(_View._SuperSkillButton, GameObject.Find("Skill Joystick").transform);
        _View._DashBtn.onClick.Add(OnClickSquat);
    }

    private void Update()
    {
        // Every scene but solo shows the other-player clock, and it keeps refreshing even after
        // the timer ends.
        if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
            _View._TextOtherTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", _Logic.hour, _Logic.minute, _Logic.second);

        // The main clock stops refreshing once EndTimer clears _IsTime.
        if (!_Logic._IsTime)
            return;

        {
            if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
                _View._TextTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}", _Logic.hour, _Logic.minute,
                    _Logic.second);
            else
                _View._TextTimer.text = string.Format("{0:D2}:{1:D2}:{2:D2}:{3:D2}", _Logic.hour, _Logic.minute,
                    _Logic.second, _Logic.millisecond);
        }
    }

    //判断是否显示再次战斗按钮
    public void IsShowAgainGame(int i, int bulletNum, int itemNum, int otherWin, int ownWin, int coin, int score)
    {
        // One index i drives both the background page and the again-button page.
        _View._CtrlBg.selectedIndex = i;
        _View._CtrlShowAgainBtn.selectedIndex = i;
        _View._TxtBulletNum.text = bulletNum.ToString();
        _View._TxtItemNum.text = itemNum.ToString();
        _View._TxtCoin.text = "金币+" + coin;
        _View._TxtScore.text = "总分：" + score;
        // Win counts are shown only outside the solo scene.
        if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
        {
            _View._TxtOtherWin.text = otherWin.ToString();
            _View._TxtOwnWin.text = ownWin.ToString();
        }
        // The coin reward is sent as soon as the result is shown.
        ObjectsList._Instance.SendAddCoin(coin);
    }

    //判断是否再次战斗
    public void IsOnClickAgain(int i)
    {
        // 1 means no rematch and marks the button selected. Any other value allows a rematch.
        if (i == 1)
        {
            _IsComeAgain = false;
            _View._ComeAgainBtn.selected = true;
        }
        else
        {
            _IsComeAgain = true;
            _View._ComeAgainBtn.selected = false;
        }
    }

    public void OnAgainClick()
    {
        // The pool is cleared on every click, whether or not a rematch follows.
        ObjectPool.GetInstance().DestroyAll();
        ObjectPool.GetInstance()._Pools.Clear();
        if (_IsComeAgain)
        {
            // Networked scenes ask the server for a rematch, and solo reloads the current scene.
            if (GameMag.SelectScene() != GameMag._SoloOneSampleScene)
                NetEvent._Instant.SendData("OneAgainGame");
            else
                SMGameEnvironment.Instance.SceneManager.LoadScreen(GameMag.SelectScene());
        }
    }

    //设置当前角色血量
    public void SetCurrentHp(Player player)
    {
        _Logic.SetCurrentHp(_View._HpText, player);
    }

    //设置角色头像
    public void SetPlayersInitialize(List<GameObject> friendList, List<GameObject> enemyList)
    {
        _Logic.SetFriendHead(_View._FriendHBtn, friendList);
        _Logic.SetEnemyHead(_View._EnemyHBtn, enemyList);
    }

    //设置玩家当前超级技能头像
    public void SetCurrentPlayerInitialize(Player player)
    {
        _Logic.SetSuperSkillLoader(_View._SuperSkillButton, _View._CoolingLoader, player);
    }

    //设置当前道具头像
    public void SetItemLoader(string iconPath)
    {
        _Logic.SetItemLoader(_View._ItemButton, iconPath);
    }

    //设置冷却时间图像
    public void CoolingDown(int index, float value, string valueStr)
    {
        _Logic.CoolingDown(_View._CoolingCon, _View._CoolingLoader, _View._CoolingText, index, value, valueStr);
    }

    public void CoolingDownDash(int index, float value, string valueStr)
    {
        _Logic.CoolingDownDash(_View._DashBtn, index, value, valueStr);
    }

    //使用道具按键
    private void OnItemClick()
    {
        _Logic.OnItemClick();
    }

    //超级技能按钮
    public void OnSuperButtonTouchBegin()
    {
        _Logic.OnSuperButtonTouchBegin(_View._ShowCancelCon);
    }

    public void OnSuperButtonTouchMove()
    {
        _Logic.OnSuperButtonTouchMove(_View._CancelConButton);
    }

    public void OnSuperButtonTouchEnd()
    {
        _Logic.OnSuperButtonTouchEnd(_View._ShowCancelCon);
    }

    //判断选中头像
    public string ReturnHeadIndex()
    {
        return _Logic.ReturnHeadIndex(_View._FriendHBtn, _View._EnemyHBtn);
    }

    public bool IsCancelBool()
    {
        return _Logic.IsCancelBool();
    }

    public bool IsClickSkillBool()
    {
        return _Logic.IsClickSkillBool();
    }

    public void IsConform(bool istrue)
    {
        _Logic.IsConform(istrue);
    }

    public void ShowResult(int index)
    {
        _Logic.ShowResult(_View._ShowResultCon, index, _View._CoinTxt);
    }

    //结果面板点击返回菜单
    public void OnShowResultClick()
    {
        _Logic.OnShowResultClick();
    }

    //选项按钮
    private void OnOptionsClick()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.OnOptionsClick();
    }

    //返回主菜单
    private void OnBackMenuClick()
    {
        _Logic.OnBackMenuClick();
    }

    //站起和坐下
    private void OnClickSquat()
    {
        _Logic.OnClickSquat();
    }

    public bool IsPlayerVsOver()
    {
        return _Logic.IsPlayerVsOver();
    }

    public void Set1VS1Icon(Player self, Player enemy)
    {
        // 1v1 uses only the first label of each side, then plays the VS intro.
        _Logic.Set1VS1Icon(_View._FriendLab[0], _View._EnemyLab[0], self, enemy);
        _Logic.StartVS(_View._ShowVS, _View._InAndOut);
    }

    public void Set3VS3Icon(List<GameObject> friendlist, List<GameObject> enemylist)
    {
        _Logic.Set3VS3Icon(_View._FriendLab, _View._EnemyLab, friendlist, enemylist);
        _Logic.StartVS(_View._ShowVS, _View._InAndOut);
    }

    public void StopTime()
    {
        _Logic.EndTimer();
    }

    public int GetTimeSecond()
    {
        return _Logic.GetTimeSecond();
    }

    public int GetCountTime()
    {
        // Milliseconds from the logic. In solo the last two digits come from hundredths times ten.
        return _Logic._CountTime;
    }

    public void NewRecord(int index)
    {
        _View._CtrlNewRecord.selectedIndex = index;
    }

    public void CtrlTime(int index)
    {
        _View._CtrlTime.selectedIndex = index;
    }

    public int[] GetTimes()
    {
        return _Logic.GetTimes();
    }

    public void ShowAdver(int index)
    {
        _Logic.ShowAdver(_View._ShowAdvCon, index);
    }
}
