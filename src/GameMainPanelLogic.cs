/*
 * Runs the battle screen's behaviour for its manager. It keeps the match clock, fills icons and
 * labels, tracks super-skill presses, and sends the result and leave messages. In the solo scene
 * the clock is local: StartTimer restarts a stopwatch and a 1 ms System.Timers.Timer, and each
 * tick writes hour, minute, second, hundredths and a millisecond total. In other scenes the
 * server's "Timeing" message fills the same fields. The manager's Update reads these fields every
 * frame, and _IsTime, which EndTimer clears, tells it whether the main clock still changes. Touch
 * begin and touch move set the skill flags, and touch end consumes them.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMainPanelLogic : MonoBehaviour
{
    /// <summary>
    /// True while a super-skill press is over the cancel button. A press that ends in this state
    /// fires nothing.
    /// </summary>
    private bool _IsCancelSkill;
    /// <summary>
    /// Set by touch begin or touch move and cleared on touch end, so it is true only during a
    /// press.
    /// </summary>
    private bool _IsClickSkill;
    /// <summary>
    /// Firing gate set through IsConform. It starts true, so the super shot is allowed until
    /// IsConform(false) is called.
    /// </summary>
    private bool _IsConform = true;
    /// <summary>
    /// Becomes true when the VS transition started by StartVS finishes.
    /// </summary>
    public bool _IsFinish;
    public int _Money;                 //玩家所赢得金币数量
    /// <summary>
    /// Created anew by each StartTimer. It stays null in scenes that take the time from the server,
    /// which is why EndTimer checks it.
    /// </summary>
    private Timer timer;
    private float timeSpend;
    /// <summary>
    /// Runs from StartTimer; each tick reads the time spent from it.
    /// </summary>
    private System.Diagnostics.Stopwatch _Watch = new System.Diagnostics.Stopwatch();
    /// <summary>
    /// Each tick writes hour, minute, second, hundredths of a second and the total in milliseconds,
    /// in that order.
    /// </summary>
    public int[] _Times = new int[5];
    /// <summary>
    /// EndTimer clears this. While it is false, the manager stops refreshing the main clock text.
    /// </summary>
    public bool _IsTime;
    public int hour;
    public int minute;
    public int second;
    public int millisecond;
    /// <summary>
    /// Elapsed time in milliseconds, from either the local tick or the server message.
    /// </summary>
    public int _CountTime;

    // Use this for initialization
    private void Start()
    {
        _IsTime = true;
        // In the solo scene the clock runs here. Elsewhere RecvTime fills the same fields from
        // each "Timeing" message.
        if (GameMag.SelectScene() == GameMag._SoloOneSampleScene)
            StartTimer();
        else
            NetMgr._SrvConn._MsgDist.AddListener("Timeing", RecvTime);
    }

    /// <summary>
    /// Reads fields in order, each read advancing start: a leading string that is not used, then
    /// hour, minute, second and millisecond. Here millisecond counts whole milliseconds, so 0 h 1
    /// min 2 s 300 gives _CountTime 60000 + 2000 + 300 = 62300. This path does not write _Times.
    /// </summary>
    public void RecvTime(ProtocolBase protocolBase)
    {
        var start = 0;
        var protocol = (ProtocolBytes) protocolBase;
        var str = protocol.GetString(start, ref start);
        hour = protocol.GetInt(start, ref start);
        minute = protocol.GetInt(start, ref start);
        second = protocol.GetInt(start, ref start);
        millisecond = protocol.GetInt(start, ref start);
        _CountTime = 3600000 * hour + minute * 60000 + second * 1000 + millisecond;
    }

    /// <summary>
    /// Must run after StartTimer assigns timer. AutoReset keeps the timer firing every interval
    /// instead of once.
    /// </summary>
    public void SetTimer()
    {
        timer.Elapsed += OnTimedEvent;
        timer.AutoReset = true;
        timer.Enabled = true;
    }

    /// <summary>
    /// Elapsed runs on a thread-pool thread, not Unity's main thread, while the manager's Update
    /// reads these fields. Example: 3725.5 seconds gives hour 1, minute (3725 − 3600) / 60 = 2,
    /// second 5, hundredths 50, and _CountTime 3600000 + 120000 + 5000 + 500 = 3725500.
    /// </summary>
    private void OnTimedEvent(object sender, ElapsedEventArgs e)
    {
        // Each tick reads the seconds spent since StartTimer, so the count keeps to wall time
        // however far apart the ticks really are.
        timeSpend = (float)_Watch.Elapsed.TotalSeconds;
        hour = (int) timeSpend / 3600;
        minute = ((int) timeSpend - hour * 3600) / 60;
        second = (int) timeSpend - hour * 3600 - minute * 60;
        // Two digits of the fraction, so this is hundredths of a second (0 to 99), not
        // milliseconds; _CountTime adds it as ten milliseconds each.
        millisecond = (int) ((timeSpend - (int) timeSpend) * 100);
        _CountTime = 3600000 * hour + minute * 60000 + second * 1000 + millisecond * 10;
        _Times[0] = hour;
        _Times[1] = minute;
        _Times[2] = second;
        _Times[3] = millisecond;
        _Times[4] = _CountTime;
    }

    public int[] GetTimes()
    {
        // Returns the same array each tick writes into, so its values keep changing after the call
        // while the timer runs.
        return _Times;
    }

    public int GetTimeSecond()
    {
        // Whole seconds only, with the hundredths dropped: 1 h 2 min 5 s gives 3725.
        return hour * 3600 + minute * 60 + second;
    }

    public void EndTimer()
    {
        // Cleared before the null check, so the main clock text stops refreshing even in scenes
        // that never made a local timer.
        _IsTime = false;
        if (timer != null)
            timer.Stop();
    }

    public void StartTimer()
    {
        // Zeroes the shown fields so the clock reads 00:00:00 until the first tick.
        hour = 0;
        minute = 0;
        second = 0;
        millisecond = 0;
        timeSpend = 0;
        timer = null;
        timer = new Timer(1);
        // Restarted before the timer starts, so the first tick measures from this call.
        _Watch.Restart();
        // Attaches the tick handler. It must come after the new timer is created, or timer would
        // be null.
        SetTimer();
        timer.Start();
    }

    /// <summary>
    /// The timer's thread would go on ticking into a destroyed panel, so it ends with it.
    /// </summary>
    private void OnDestroy()
    {
        EndTimer();
    }

    public void SetFriendHead(GButton[] friend, List<GameObject> friendList)
    {
        // Entry i of the list sets button i, so the button array must be at least as long as the
        // list.
        if (friendList.Count > 0)
        {
            for (int i = 0; i < friendList.Count; i++)
            {
                var url = friendList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
                friend[i].icon = string.Format("Textures/WeaponIcon/{0}", url);
            }
        }
    }

    /// <summary>
    /// Same as SetFriendHead for the enemy buttons; the view holds three of these.
    /// </summary>
    public void SetEnemyHead(GButton[] enemy, List<GameObject> enemyList)
    {
        if (enemyList.Count > 0)
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                var url = enemyList[i].GetComponent<Player>()._Weapon._WeaponData._WeaponType;
                enemy[i].icon = string.Format("Textures/WeaponIcon/{0}", url);
            }
        }
    }

    /// <summary>
    /// The button icon and the cooling loader show the same picture from Textures/SuperBulletIcon,
    /// named by the weapon type.
    /// </summary>
    public void SetSuperSkillLoader(GButton gButton, GLoader colling, Player player)
    {
        var superBullet = player._Weapon._WeaponData._WeaponType;
        gButton.icon = string.Format("Textures/SuperBulletIcon/{0}", superBullet);
        colling.url = string.Format("Textures/SuperBulletIcon/{0}", superBullet);
    }

    public void SetItemLoader(GButton gButton, string iconPath)
    {
        // "NULL" or empty means no item. string.Format writes a null argument as an empty string,
        // so the icon becomes the bare folder path Textures/ItemIcon/.
        if (iconPath == "NULL" || iconPath == string.Empty)
            iconPath = null;
        gButton.icon = string.Format("Textures/ItemIcon/{0}", iconPath);
    }

    public void CoolingDown(Controller coolingCon, GLoader gLoader, GTextField gTextField, int index, float value,
        string valueStr)
    {
        coolingCon.selectedIndex = index;
        gLoader.fillAmount = value;
        gTextField.text = valueStr;
    }

    /// <summary>
    /// Same as CoolingDown for the dash button, whose own CoolingCon controller, title text and
    /// icon loader carry the state.
    /// </summary>
    public void CoolingDownDash(GButton buttons, int index, float value, string valueStr)
    {
        buttons.GetController("CoolingCon").selectedIndex = index;
        buttons.text = valueStr;
        var cooling = buttons.GetChild("icon").asLoader;
        cooling.fillAmount = value;
    }

    public void SetCurrentHp(GTextField hp, Player player)
    {
        // Only the local player's hit points are shown. A call for any other player changes
        // nothing.
        if (player._Id == GameMag._Instant._Id)
            hp.text = player._PlayerHp.ToString();
    }

    public void OnItemClick()
    {
        GameMag._Instant._RoleObj.GetComponent<Player>().PlayerItem();
    }

    /// <summary>
    /// Fires only if the press is live, did not end on cancel, and firing is allowed. The flags
    /// reset and the cancel button hides either way, so each press gives at most one shot.
    /// </summary>
    public void OnSuperButtonTouchEnd(Controller showCancel)
    {
        if (!_IsCancelSkill && _IsClickSkill && _IsConform)
            GameMag._Instant._RoleObj.GetComponent<Player>().PlayerSuperBulletShoot();
        _IsCancelSkill = false;
        _IsClickSkill = false;
        showCancel.selectedIndex = 0;
    }

    public void OnSuperButtonTouchBegin(Controller showCancel)
    {
        // Page 1 shows the cancel button for as long as the press lasts.
        showCancel.selectedIndex = 1;
        _IsClickSkill = true;
    }

    public void OnSuperButtonTouchMove(Controller cancelButton)
    {
        _IsClickSkill = true;
        // Page 2 of the cancel button's controller counts as cancelling. Moving off it clears the
        // cancel again.
        if (cancelButton.selectedIndex == 2)
            _IsCancelSkill = true;
        else
            _IsCancelSkill = false;
    }

    /// <summary>
    /// Returns the name of the first head button whose "button" controller is on page 2, checking
    /// friends before enemies, in the view's child-name form. Example: if no friend is on page 2
    /// and enemy button 1 is, the result is "EH_1". "Empty" means no button is on page 2.
    /// </summary>
    public string ReturnHeadIndex(GButton[] friends, GButton[] enemys)
    {
        for (var i = 0; i < friends.Length; i++)
            if (friends[i].GetController("button").selectedIndex == 2)
                return "FH_" + i;
        for (var i = 0; i < enemys.Length; i++)
            if (enemys[i].GetController("button").selectedIndex == 2)
                return "EH_" + i;
        return "Empty";
    }

    public bool IsCancelBool()
    {
        return _IsCancelSkill;
    }

    public bool IsClickSkillBool()
    {
        return _IsClickSkill;
    }

    //判断是否可以射击
    public void IsConform(bool istrue)
    {
        _IsConform = istrue;
    }

    //显示结果面板
    public void ShowResult(Controller controller, int index, GTextField gTextField)
    {
        // Any index other than 1 or 2 leaves the coins at zero, and that zero is still sent.
        _Money = 0;
        controller.selectedIndex = index;
        if (index == 1)
            _Money = Sys._Instance.FightCoin(true);
        else if (index == 2)
            _Money = Sys._Instance.FightCoin(false);
        // Above 100, the first 100 is shown as the first-win bonus: 130 coins reads 金币+30(首胜+100).
        if (_Money <= 100)
            gTextField.text = "金币+" + _Money;
        else
            gTextField.text = "金币+" + (_Money - 100) + "(首胜+100)";
        // Sends the full amount, bonus included, and then leaves the fight.
        ObjectsList._Instance.SendAddCoin(_Money);
        NetEvent._Instant.SendData("LeaveFirght");
    }

    //点右界面离开
    public void OnShowResultClick()
    {
        GC.Collect();
        SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
    }

    //选项
    public void OnOptionsClick()
    {
        FindObjectOfType<OptionsPanelManager>().ShowOptionsPanel(2);
    }

    //离开战场按钮
    public void OnBackMenuClick()
    {
        // Solo clears the pool and loads the menu at once. The battles on the server leave the
        // match first and wait for its reply, which clears the pool and stops the timers.
        if (GameMag.SelectScene() == GameMag._OneSampleScene)
        {
            NetEvent._Instant.SendData(OnLeavFirghtBack, "LeaveOneFirght");
        }
        else if (GameMag.SelectScene() == GameMag._SoloOneSampleScene)
        {
            ObjectPool.GetInstance().DestroyAll();
            ObjectPool.GetInstance()._Pools.Clear();
            SMGameEnvironment.Instance.SceneManager.LoadScreen(GameMag._MainMenu);
        }
        else
        {
            NetEvent._Instant.SendData(OnLeavFirghtBack, "LeaveFirght");
        }
    }

    /// <summary>
    /// Reply to the leave requests sent by OnBackMenuClick. It reads two strings that go unused,
    /// then a camp value; only 0 leaves the scene.
    /// </summary>
    public void OnLeavFirghtBack(ProtocolBase protocolBase)
    {
        var protocol = (ProtocolBytes) protocolBase;
        var start = 0;
        var name = protocol.GetString(start, ref start);
        var str = protocol.GetString(start, ref start);
        var leftCamp = protocol.GetInt(start, ref start);
        if (leftCamp == 0)
        {
            ObjectPool.GetInstance().DestroyAll();
            ObjectPool.GetInstance()._Pools.Clear();
            OneBattleManager.timers.Stop();
            GC.Collect();
            SceneManager.LoadScene("MainMenu");
        }
    }

    //蹲坐按钮
    public void OnClickSquat()
    {
        GameMag._Instant._RoleObj.GetComponent<Player>().PlayerDash();
    }

    /// <summary>
    /// The scale per axis is 1 above 1080 pixels and screen size / 1080 at or below it; the offset
    /// uses their product. FairyGUI global y grows downward, so it is flipped to Unity screen y.
    /// The offset then moves from the button's top-left to its centre. Example: on 1920×1080 the
    /// product is 1, and a 200×200 button at global (1600, 800) gives (1600, 280) + (100, −100) =
    /// (1700, 180).
    /// </summary>
    public void SetSkillJoyPosition(GButton gButton, Transform skillJoy)
    {
        var prop = new Vector2(1, 1);
        if (Screen.height <= 1080)
            prop.y = Screen.height / 1080f;
        if (Screen.width <= 1080)
            prop.x = Screen.width / 1080f;
        var combinedProp = prop.x * prop.y;
        var screenPos = gButton.LocalToGlobal(Vector2.zero);
        screenPos.y = Screen.height - screenPos.y;
        var pos = new Vector2(gButton.width / 2, -gButton.height / 2) * combinedProp;
        skillJoy.transform.position = screenPos + pos;
    }

    public void Set1VS1Icon(GLabel self, GLabel enemy, Player selfplayer, Player enemyplayer)
    {
        self.title = selfplayer._NickName;
        enemy.title = enemyplayer._NickName;
        self.GetChild("Weapon").asLoader.url = "ui://GameSceneUI/" + selfplayer._Weapon._WeaponData._WeaponType;
        enemy.GetChild("Weapon").asLoader.url = "ui://GameSceneUI/" + enemyplayer._Weapon._WeaponData._WeaponType;
    }

    /// <summary>
    /// Slot 0 always holds the local player, so friends fill from slot 1. With three labels per
    /// side, at most two friends and three enemies fit.
    /// </summary>
    public void Set3VS3Icon(GLabel[] friend, GLabel[] enemy, List<GameObject> friendlist, List<GameObject> enemylist)
    {
        friend[0].title = GameMag._Instant._RoleObj.GetComponent<Player>()._NickName;
        friend[0].GetChild("Weapon").asLoader.url = "ui://GameSceneUI/" +
                                                    GameMag._Instant._RoleObj.GetComponent<Player>()._Weapon._WeaponData
                                                        ._WeaponType;
        for (var i = 0; i < friendlist.Count; i++)
        {
            friend[i + 1].title = friendlist[i].GetComponent<Player>()._NickName;
            friend[i + 1].GetChild("Weapon").asLoader.url = "ui://GameSceneUI/" +
                                                            friendlist[i].GetComponent<Player>()._Weapon._WeaponData
                                                                ._WeaponType;
        }
        for (var i = 0; i < enemylist.Count; i++)
        {
            enemy[i].title = enemylist[i].GetComponent<Player>()._NickName;
            enemy[i].GetChild("Weapon").asLoader.url = "ui://GameSceneUI/" +
                                                       enemylist[i].GetComponent<Player>()._Weapon._WeaponData
                                                           ._WeaponType;
        }
    }

    public void ShowVSCon(Controller controller, int index)
    {
        controller.selectedIndex = index;
    }

    public void StartVS(Controller controller, Transition transition)
    {
        // The callback runs when the transition ends. It marks the VS intro finished and returns
        // the controller to page 0.
        transition.Play(() =>
        {
            _IsFinish = true;
            controller.selectedIndex = 0;
        });
    }

    public bool IsPlayerVsOver()
    {
        return _IsFinish;
    }

    public void ShowAdver(Controller controller, int index)
    {
        controller.selectedIndex = index;
    }
}
