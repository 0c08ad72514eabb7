/*
 * Drives the room screen by connecting FairyGUI widgets held in RoomPanelView to behaviour in
 * RoomPanelLogic, both taken from the same GameObject. Awake caches the two components and
 * subscribes to "SetInfo" messages that fill in player names. OnEnable runs on every activation,
 * resets the panel and sets controller pages by the selected scene. Start registers the click and
 * touch handlers once. Handlers forward the view's widgets to the logic, and each weapon change is
 * followed by OnClickWeapon so the part buttons match the selection.
 */
using UnityEngine;
using DG.Tweening;
using FairyGUI;

/// <summary>
/// @ RoomPanelManager: FairyGUI UI的实现类
/// @ Function：FairyGUI UI的显示、响应点击等等
/// </summary>
public class RoomPanelManager : MonoBehaviour
{
    private RoomPanelView _View;
    private RoomPanelLogic _Logic;

    void Awake()
    {
        _View = GetComponent<RoomPanelView>();
        _Logic = GetComponent<RoomPanelLogic>();

        // Removed again in OnDestroy, so the listener lasts only as long as this component.
        ClientEvent.AddListener("SetInfo", HandleMsg);
    }

    void OnEnable()
    {
        // Runs before the scene switch so each opening starts from page 0 and scroll position
        // zero, and the branches below then override some pages.
        ReSetPanel();

        // "OneAndOneScene" uses weapon page 0 and team pages 1. The two sample scenes use page 1
        // for all three and skip weapon selection. Any other scene uses page 0 for all three. Only
        // the non-sample branches refresh the effect and restart selection.
        switch (GameMag.SelectScene())
        {
            case "OneAndOneScene":
                _View._ShowWeaponCon.selectedIndex = 0;
                _View._ShowTeamNumberCon.selectedIndex = 1;
                _View._ShowModelFriendCon.selectedIndex = 1;
                DoSpecialEffect();
                _Logic.StartToSelectWeapon(_View._WeaponList);
                break;
            case "OneSampleScene":
            case "SoloOneSampleScene":
                _View._ShowWeaponCon.selectedIndex = 1;
                _View._ShowTeamNumberCon.selectedIndex = 1;
                _View._ShowModelFriendCon.selectedIndex = 1;
                break;
            default:
                _View._ShowWeaponCon.selectedIndex = 0;
                _View._ShowTeamNumberCon.selectedIndex = 0;
                _View._ShowModelFriendCon.selectedIndex = 0;
                DoSpecialEffect();
                _Logic.StartToSelectWeapon(_View._WeaponList);
                break;
        }
    }

    void Start()
    {
        // Gives the background, the standing image and, set below, the pay confirmation separate z
        // depths of 2000, 1500 and -2000.
        _View._BackGround.z = 2000;
        _View._StandImage.z = 1500;
        this._View._BtnLastWeapon.onClick.Add(OnClickLastWeaponButton);
        this._View._BtnNextWeapon.onClick.Add(OnClickNextWeaponButton);
        this._View._PrepareBtn.onClick.Add(OnClickSureButton);
        this._View._QuitRoomBtn.onClick.Add(OnClickQuitRoom);
        this._View._QuitRoomThreeBtn.onClick.Add(OnClickQuitRoom);
        this._View._StartGameBtn.onClick.Add(OnClickStartGame);
        SetWeaponList();

        _View._PartList.SetVirtual();
        for (int i = 0; i < _View._PartNextBtn.Length; i++)
        {
            // Copies the index so each lambda keeps its own part number; capturing i directly
            // would give every button the final loop value.
            int j = i;
            this._View._PartNextBtn[i].onClick.Add(
                () => { OnClickNext(j); });
        }
        this._View._PartList.onClickItem.Add(OnClickPartItem);

        for (int i = 0; i < _View._LevelBtn.Length; i++)
        {
            // Skill levels are one-based: button 0 shows level 1 and button 3 shows level 4.
            // Releasing any button hides the text again.
            int j = i + 1;
            this._View._LevelBtn[i].onTouchBegin.Add(
                () => { ShowSkillText(j); }
                );
            this._View._LevelBtn[i].onTouchEnd.Add(QuitSkillText);
        }

        this._View._ToMainMenuBtn.onClick.Add(_Logic.OnClickReturnBtn);
        this._View._ToMainMenuBtn.onClick.Add(OnClickAudio);

        this._View._RankBtn.onClick.Add(OnClickRankButton);
        _Logic.SetCurrentItem(_View._CurrentItem, _View._ShowSurePay, _View._PayTxt);
        this._View._PayBtn.onClick.Add(OnClickPayButton);
        this._View._CanelPayBtn.onClick.Add(OnClickCanelPayButton);

        _View._SurePayCom.z = -2000;

        for (int i = 0; i < _View._RadioBtn.Length; i++)
        {
            // All three suit buttons share one handler, which passes the ButtonGroup controller
            // rather than the clicked button.
            this._View._RadioBtn[i].onClick.Add(OnClickSuitButton);
        }
    }

    /// <summary>
    /// Makes the weapon list a looping virtual list sized to the number of owned weapons. It
    /// re-runs DoSpecialEffect on every scroll event as well as once here.
    /// </summary>
    void SetWeaponList()
    {
        _View._WeaponList.SetVirtualAndLoop();
        _View._WeaponList.itemRenderer = _Logic.WeaponItemRenderer;
        _View._WeaponList.numItems = ObjectsList._Instance._OwnCloth._Weapon.Count;
        _View._WeaponList.onClickItem.Add(OnClickItem);
        _View._WeaponList.scrollPane.onScroll.Add(() => { DoSpecialEffect(); });
        DoSpecialEffect();
        // Clicking an item does not scroll it into view, and scrolling moves in steps of 155.
        _View._WeaponList.scrollItemToViewOnClick = false;
        _View._WeaponList.scrollPane.scrollStep = 155;
        _Logic.StartToSelectWeapon(_View._WeaponList);
    }

    /// <summary>
    /// Returns controllers to page 0, scrolls both lists to the start without animation and
    /// unselects the rank button. It reassigns the renderer and item count so a changed weapon
    /// count shows on reopening.
    /// </summary>
    void ReSetPanel()
    {
        _View._ShowCon.selectedIndex = 0;
        _View._ShowWeaponCon.selectedIndex = 0;
        _View._ShowSkillTextCon.selectedIndex = 0;
        _View._ShowTeamCon.selectedIndex = 0;

        _View._WeaponList.scrollPane.SetPercX(0, false);
        _View._PartList.scrollPane.SetPercY(0, false);
        _View._ButtonGroup.selectedIndex = 0;
        _Logic.SetCurrentItem(_View._CurrentItem, _View._ShowSurePay, _View._PayTxt);
        _View._RankBtn.selected = false;
        _View._ShowRank.selectedIndex = 0;
        _View._WeaponList.itemRenderer = _Logic.WeaponItemRenderer;
        _View._WeaponList.numItems = ObjectsList._Instance._OwnCloth._Weapon.Count;
    }

    void OnClickSuitButton()
    {
        _Logic.OnClickSuitButton(_View._ButtonGroup);
    }

    void OnClickRankButton()
    {
        _Logic.OnClickRankButton(_View._RankBtn, _View._ShowRank, _View._RankList);
    }

    void ShowSkillText(int level)
    {
        _Logic.ShowSkillText(_View._ShowSkillTextCon,
        _View._LevelT, level);
    }

    void QuitSkillText()
    {
        _Logic.QuitSkillText(_View._ShowSkillTextCon, _View._LevelT);
    }

    void OnClickPartItem(EventContext eventContext)
    {
        _Logic.OnClickPartItem(eventContext, _View._PartList);
    }

    void OnClickNext(int i)
    {
        OnClickAudio();
        _Logic.OnClickPart(i, _View._PartList, _View._ShowCon, _View._PartNextBtn[i]);
    }

    /// <summary>
    /// Selection runs first, then OnClickWeapon, so the part buttons and the Show page follow the
    /// new weapon. The previous and next weapon handlers keep the same order.
    /// </summary>
    void OnClickItem(EventContext eventContext)
    {
        OnClickAudio();
        _Logic.OnClickItem(eventContext, _View._WeaponList);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    void DoSpecialEffect()
    {
        // Passes only the fourth level button, index 3, along with the value label.
        _Logic.DoSpecialEffect(_View._WeaponList, _View._LevelBtn[3],
            _View._ThreeValueLab);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    void OnClickLastWeaponButton()
    {
        OnClickAudio();
        _Logic.OnClickLastWeaponButton(_View._WeaponList);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    void OnClickNextWeaponButton()
    {
        OnClickAudio();
        _Logic.OnClickNextWeaponButton(_View._WeaponList);
        _Logic.OnClickWeapon(_View._PartNextBtn, _View._ShowCon);
    }

    /// <summary>
    /// After asking the logic to enter the room, does the same as EnterRoom: ShowPiPei page 1 and
    /// ShowPlayer(false, 3, 0).
    /// </summary>
    void OnClickSureButton()
    {
        OnClickAudio();
        _Logic.OnClickSureEnterRoom();
        _View._ShowPiPei.selectedIndex = 1;
        MainMneuUIManager._Instance.ShowPlayer(false, 3, 0);
    }

    void OnClickQuitRoom()
    {
        OnClickAudio();
        _Logic.OnLeaveRoom();
    }

    void OnClickStartGame()
    {
        OnClickAudio();
        _Logic.StartGame();
    }

    void OnClickAudio()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
    }

    void EnterRoom()
    {
        _View._ShowPiPei.selectedIndex = 1;
        MainMneuUIManager._Instance.ShowPlayer(false, 3, 0);
    }

    /// <summary>
    /// Opposite of EnterRoom: ShowPiPei goes back to page 0 and the main menu panel opens.
    /// </summary>
    void LeaveRoom()
    {
        _View._ShowPiPei.selectedIndex = 0;
        MainMneuUIManager._Instance.ShowMainMenuPanel();
    }

    /// <summary>
    /// Value[0] is the name slot and Value[1] the text. For example, key "Own" with values 1 and
    /// "P2" sets the second own name label. Slots must be 0 to 2 to fit the three-entry arrays, and
    /// other keys are ignored.
    /// </summary>
    void HandleMsg(Msg msg)
    {
        switch (msg.Key)
        {
            case "Own":
                _View._OwnNameText[(int)msg.Value[0]].text = msg.Value[1].ToString();
                break;
            case "Other":
                _View._OtherNameText[(int)msg.Value[0]].text = msg.Value[1].ToString();
                break;
        }
    }

    void OnDestroy()
    {
        ClientEvent.RemoveListener("SetInfo", HandleMsg);
    }

    void OnClickPayButton()
    {
        _Logic.OnClickPayButton(_View._PartList);
    }

    void OnClickCanelPayButton()
    {
        _Logic.OnClickCanelPayButton();
    }
}
