/*
 * Drives a room panel: it dresses the first menu player from FairyGUI clicks, sells items, shows a
 * ranking list, and joins or creates a network room before loading the selected scene. UI handlers
 * change the character through ObjectsList with the _PlayerOptions that Awake takes, so Awake must
 * run before any handler. Server replies arrive as ProtocolBytes and are read field by field with
 * a running offset. Coroutines link replies to the UI by polling a flag (_IsBackFinish) or an
 * empty _PayTxt. Entering a room goes GetRoomList, then join or create, then GetRoomInfo
 * broadcasts; a Fight message removes the listeners that Start added and loads the scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class RoomPanelLogic : MonoBehaviour
{
    /// <summary>
    /// Selected part tab, 0 to 6, read by OnIndexBack; it is set to -1 when the tab is deselected,
    /// which matches no case there.
    /// </summary>
    int _PartIndex = 0;
    int _WeaponIndex = 0;
    /// <summary>
    /// Child index, not item index, of the weapon that DoSpecialEffect found centred; the last and
    /// next buttons step from it.
    /// </summary>
    int _CurrentIndex = 0;
    /// <summary>
    /// Set when a join request is sent or a room creation succeeds; RecvGetRoomList reads it to
    /// decide whether to create a room.
    /// </summary>
    bool IsEnterRoom = false;
    /// <summary>
    /// Sent as the first argument of GetRoomList; no method in this class assigns it.
    /// </summary>
    float _Hp = 0;
    /// <summary>
    /// Weapon type returned by the last ObjectsList.ChangeWeapon call, used as the key for skill
    /// descriptions.
    /// </summary>
    string _WeaponType = string.Empty;
    PlayerOptions _PlayerOptions;
    /// <summary>
    /// Keyed by player name and rebuilt on each GetRoomInfo reply.
    /// </summary>
    Dictionary<string, RoleData> _UserDataList = new Dictionary<string, RoleData>();
    /// <summary>
    /// Stays false while a rank request is pending and is raised only after every entry of a reply
    /// has been appended.
    /// </summary>
    bool _IsBackFinish = false;
    /// <summary>
    /// Each entry is "name_time_score", built in BackRankTime and split on '_' in RankItemRenderer.
    /// </summary>
    List<string> _RankList = new List<string>();
    GLabel _CurrentItemGl;
    Controller _ShowSurePay;
    GTextField _PayTxt;
    /// <summary>
    /// Name of the chosen buyable item, empty until ChangeItem sets it; the pay flow reads it, and
    /// UseBuyItem receives it when a scene loads.
    /// </summary>
    string _CurrentItem = string.Empty;
    float _RankFreshTime;
    public bool _IsSetOwn = false;

    void Awake()
    {
        // Every dressing and weapon call in this class acts on this PlayerOptions from the first
        // menu player.
        _PlayerOptions = MainMneuUIManager._Instance._Player[0].GetComponentInChildren<PlayerOptions>();
    }
    public void Start()
    {
        AddRoomListenter();
    }
    /// <summary>
    /// Must be called before the item tab is used, because ChangeItem, OnClickPayButton and
    /// BackBuyItemIE dereference these fields; it also clears any earlier selection and icon.
    /// </summary>
    public void SetCurrentItem(GLabel gLabel, Controller controller, GTextField gTextField)
    {
        _CurrentItem = string.Empty;
        _CurrentItemGl = gLabel;
        _CurrentItemGl.icon = string.Empty;
        _ShowSurePay = controller;
        _PayTxt = gTextField;
    }
    public void OnClickSuitButton(Controller controller)
    {
        // Indices 0 to 3 pick the default suit and three others; any other index does nothing.
        switch (controller.selectedIndex)
        {
            case 0:
                ObjectsList._Instance.ChangeSuitDefult(_PlayerOptions);
                break;
            case 1:
                ObjectsList._Instance.ChangeSuitOne(_PlayerOptions);
                break;
            case 2:
                ObjectsList._Instance.ChangeSuitTwo(_PlayerOptions);
                break;
            case 3:
                ObjectsList._Instance.ChangeSuitThree(_PlayerOptions);
                break;
        }
    }
    public void OnClickRankButton(GButton gButton, Controller controller, GList gList)
    {
        // Turning the toggle off only returns the controller to page 0 and leaves the list as it
        // was.
        if (gButton.selected)
        {
            controller.selectedIndex = 1;
            // The server request is sent only when RefreshTime allows it, and RankItem then waits
            // for its reply. Otherwise RankItem still runs and waits on _IsBackFinish, so it shows
            // the last list if one arrived, or waits until a reply comes.
            if (RefreshTime._Instance.Rank())
            {
                _IsBackFinish = false;
                NetEvent._Instant.SendData(BackRankTime, "RankTime");
                Debug.LogError("更新");
            }
            else
            {
                Debug.LogError("刷新太频繁");
            }
            StartCoroutine(RankItem(gList));
        }
        else
        {
            controller.selectedIndex = 0;
        }
    }
    /// <summary>
    /// Reads the protocol name, a count, then count triples of name, time and score. For example,
    /// name "A", time 3723450 and score 50 becomes "A_3723450_50". Clearing first means each reply
    /// replaces the previous list.
    /// </summary>
    void BackRankTime(ProtocolBase protocolBase)
    {
        _RankList.Clear();
        _IsBackFinish = false;
        int start = 0;
        ProtocolBytes proto = (ProtocolBytes)protocolBase;
        string protocolName = proto.GetString(start, ref start);
        int count = proto.GetInt(start, ref start);
        string playerName = string.Empty;
        int time = 0;
        int score = 0;
        for(int i = 0; i < count; i++)
        {
            playerName = proto.GetString(start, ref start);
            time = proto.GetInt(start, ref start);
            score = proto.GetInt(start, ref start);
            _RankList.Add(playerName + "_"+ time + "_" + score);
        }
        _IsBackFinish = true;
    }
    IEnumerator RankItem(GList gList)
    {
        // Checked every frame; each click starts its own coroutine, and each one fills the list
        // once the flag is true.
        yield return new WaitUntil(delegate { return _IsBackFinish; });
        gList.itemRenderer = RankItemRenderer;
        // Setting numItems makes the list call RankItemRenderer once for each visible index.
        gList.numItems = _RankList.Count;
    }
    public void OnClickLastWeaponButton(GList gList)
    {
        // DoScrollStep then scrolls by the distance to that neighbour's centre, so the neighbour
        // becomes the centred child.
        DoScrollStep(gList, gList.GetChildAt(_CurrentIndex - 1));
    }
    public void OnClickNextWeaponButton(GList gList)
    {
        DoScrollStep(gList, gList.GetChildAt(_CurrentIndex + 1));
    }
    /// <summary>
    /// Selecting a tab records it and rebuilds the list with that tab's renderer; deselecting sets
    /// -1 and returns before the list is touched.
    /// </summary>
    public void OnClickPart(int i, GList gList, Controller controller, GButton gButton)
    {
        if (gButton.selected)
        {
            controller.selectedIndex = 1;
        }
        else
        {
            controller.selectedIndex = 0;
            _PartIndex = -1;
            return;
        }
        _PartIndex = i;
        SwitchItemRenderer(i, gList);
    }
    public void ShowSkillText(Controller controller, GTextField gTextField, int level)
    {
        // The level is passed as a string alongside the type that the last weapon change stored.
        gTextField.text = Sys._Instance.LoadSkillDescription(_WeaponType, level.ToString());
        controller.selectedIndex = 1;
    }
    public void QuitSkillText(Controller controller, GTextField gTextField)
    {
        gTextField.text = string.Empty;
        controller.selectedIndex = 0;
    }
    public void OnClickWeapon(GButton[] gButtons, Controller controller)
    {
        // Deselects every button and returns the controller to page 0.
        for (int i = 0; i < gButtons.Length; i++)
        {
            gButtons[i].selected = false;
        }
        controller.selectedIndex = 0;
    }
    public void OnClickReturnBtn()
    {
        MainMneuUIManager._Instance.ShowMainMenuPanel();
    }
    public void OnClickPayButton(GList gList)
    {
        // The price is found at the same position in _ItemPrice as _CurrentItem in _Item, so the
        // two lists must stay parallel; if the item is absent, FindIndex gives -1 and the price
        // lookup throws.
        int _index = ObjectsList._Instance._BuyCloth._Item.FindIndex(a => a.Equals(_CurrentItem));
        int _coin = int.Parse(ObjectsList._Instance._BuyCloth._ItemPrice[_index]);
        // This check uses the locally held money only; coins are deducted later in BackBuyItem
        // through SendReduceCoin.
        if (GameMag._Instant._Money < _coin)
        {
            TipManager._Instance.ShowTip("余额不足，无法购买");
            return;
        }
        NetEvent._Instant.SendData(BackBuyItem, "BuyItem", _CurrentItem);
        // The coroutine waits for BackBuyItem to clear _PayTxt, then redraws the item tab and
        // shows the icon.
        StartCoroutine(BackBuyItemIE(gList));
    }
    void BackBuyItem(ProtocolBase protocolBase)
    {
        ProtocolBytes proto = (ProtocolBytes)protocolBase;
        int start = 0;
        string protocolName = proto.GetString(start, ref start);
        // A result of 0 means the server accepted the purchase.
        int result = proto.GetInt(start, ref start);
        if (result == 0)
        {
            Debug.LogError("道具购买成功");
            ObjectsList._Instance._PaidCloth._Item.Add(_CurrentItem);
            // The price lookup repeats the one in OnClickPayButton, so the amount deducted matches
            // the amount checked.
            int _index = ObjectsList._Instance._BuyCloth._Item.FindIndex(a => a.Equals(_CurrentItem));
            int _coin = int.Parse(ObjectsList._Instance._BuyCloth._ItemPrice[_index]);
            ObjectsList._Instance.SendReduceCoin(_coin);
        }
        else
        {
            TipManager._Instance.ShowTip("道具购买失败");
        }
        // Runs in both branches, closing the dialog and clearing _PayTxt, which releases
        // BackBuyItemIE after any reply.
        OnClickCanelPayButton();
    }
    IEnumerator BackBuyItemIE(GList gList)
    {
        yield return new WaitUntil(delegate { return _PayTxt.text == string.Empty; });
        SwitchItemRenderer(6, gList);
        _CurrentItemGl.icon = "Textures/ItemIcon/" + _CurrentItem;
    }
    public void OnClickCanelPayButton()
    {
        _ShowSurePay.selectedIndex = 0;
        _PayTxt.text = string.Empty;
    }
    public void OnClickItem(EventContext eventContext, GList gList)
    {
        GObject item = (GObject)eventContext.data;
        int idx = gList.GetChildIndex(item);
        // Child index and item index can differ in FairyGUI lists, so the item index is the one
        // recorded as the weapon index.
        int listItemIndex = gList.ChildIndexToItemIndex(idx);
        _WeaponIndex = listItemIndex;
        DoScrollStep(gList, item);
    }
    public void DoSpecialEffect(GList gList, GButton gLoader, GLabel gLabel)
    {
        // Centre of the visible area in list coordinates: scroll position plus half the view
        // width.
        float _listMiddle = gList.scrollPane.posX + gList.viewWidth / 2;
        GObject _item;
        float _itemMiddle;
        float _width;
        float _dist;
        int listItemIndex = 0;
        for (int i = 0; i < gList.numChildren; i++)
        {
            _item = gList.GetChildAt(i);
            _itemMiddle = _item.x + _item.width / 2;
            _width = _item.width + 35;
            _dist = _listMiddle - _itemMiddle;
            // A child counts as centred when its centre lies within half of its width plus 35 of
            // the view centre. Example: posX 0, viewWidth 600 gives 300; an item at x 250 with
            // width 100 has centre 300 and distance 0, below 67.5, so it is enlarged and selected.
            // If several children match, the last one wins.
            if (Mathf.Abs(_dist) < _width * 0.5f)
            {
                _item.SetScale(1.2f, 1.2f);
                // Takes the third segment of the item's icon path, so each item icon needs at
                // least two '/' separators; "a/b/c" yields "c".
                gLoader.icon = "Textures/SuperBulletIcon/" + _item.icon.Split('/')[2];
                gLabel.icon = "ui://Team/"+ _item.icon.Split('/')[2];
                listItemIndex = gList.ChildIndexToItemIndex(i);
                _CurrentIndex = i;
            }
            else
            {
                _item.SetScale(1, 1);
            }
        }
        // If no child was centred, listItemIndex stays 0 and weapon 0 is equipped.
        _WeaponIndex = listItemIndex;
        // Runs on every call, even when the centred weapon has not changed.
        ChangeWeapon();
    }
    public void OnClickPartItem(EventContext eventContext, GList gList)
    {
        GObject item = (GObject)eventContext.data;

        //计算被点击的Item的Index
        int idx = gList.GetChildIndex(item);
        // OnIndexBack sends this item index to the change method for the current _PartIndex.
        int listItemIndex = gList.ChildIndexToItemIndex(idx);
        OnIndexBack(listItemIndex);
    }
    /// <summary>
    /// 渲染ListItem
    /// </summary>
    public void RankItemRenderer(int index, GObject gObject)
    {
        GLabel gLabel = gObject.asLabel;
        // The rank number is written before the bounds check, so an index past the data still
        // shows its rank and leaves the other fields unchanged.
        gLabel.GetChild("Rank").text = (index+1).ToString();
        if (index >= _RankList.Count)
        {
            return;
        }
        gLabel.GetChild("NickName").text = _RankList[index].Split('_')[0];
        gLabel.GetChild("Score").text = _RankList[index].Split('_')[2];
        int[] _times = SpiltTime(_RankList[index].Split('_')[1]);
        // Shows elements 1 to 3 of SpiltTime, which are minutes, seconds and hundredths, and
        // leaves out hours; 3723450 ms shows as "02:03:45".
        gLabel.GetChild("Time").text = string.Format("{0:D2}:{1:D2}:{2:D2}", _times[1], _times[2], _times[3]);
    }
    /// <summary>
    /// 渲染ListItem
    /// </summary>
    public void WeaponItemRenderer(int index, GObject gObject)
    {
        // These wrappers forward to ObjectsList so each one can be assigned as a list's
        // itemRenderer.
        ObjectsList._Instance.WeaponItemRenderer(index, gObject);
    }
    public void HatItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.HatItemRenderer(index, gObject);
    }
    public void HairItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.HairItemRenderer(index, gObject);
    }
    public void FaceItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.FaceItemRenderer(index, gObject);
    }
    public void ClothItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.ClothItemRenderer(index, gObject);
    }
    public void BackAccItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BackAccItemRenderer(index, gObject);
    }
    public void OverAccItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.OverAccItemRenderer(index, gObject);
    }
    public void ItemItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.ItemItemRenderer(index, gObject);
    }
    void ChangeWeapon()
    {
        if (_PlayerOptions._PlayerParts._Weapon != null)
        {
            // The old weapon object is destroyed before ObjectsList builds the new one from
            // _WeaponIndex; the returned type feeds ShowSkillText, and the idle animation is then
            // reset.
            Destroy(_PlayerOptions._PlayerParts._Weapon.gameObject);
        }
        _WeaponType = ObjectsList._Instance.ChangeWeapon(_WeaponIndex, _PlayerOptions);
        _PlayerOptions.GetComponent<ChangeAni>().ChangeIdle();
    }
    void ChangeSkin(int index)
    {
        // Each of these change methods forwards the item index to ObjectsList together with the
        // shared PlayerOptions.
        string type = ObjectsList._Instance.ChangeSkin(index, _PlayerOptions);
    }
    void ChangeFace(int index)
    {
        string type = ObjectsList._Instance.ChangeFace(index, _PlayerOptions);
    }
    void ChangeHair(int index)
    {
        string type = ObjectsList._Instance.ChangeHair(index, _PlayerOptions);
    }
    void ChangeHat(int index)
    {
        string type = ObjectsList._Instance.ChangeHat(index, _PlayerOptions);
    }
    void ChangeBackAcc(int index)
    {
        string type = ObjectsList._Instance.ChangeBackAcc(index, _PlayerOptions);
    }
    void ChangeOverHeadAcc(int index)
    {
        string type = ObjectsList._Instance.ChangeOverHeadAcc(index, _PlayerOptions);
    }
    void ChangeArmRUAcc(int index)
    {
        string type = ObjectsList._Instance.ChangeArmRUAcc(index, _PlayerOptions);
    }
    void ChangeItem(int index)
    {
        // An owned item only shows its icon. An unowned item other than index 0 opens the pay
        // dialog, showing the price at the same index in _ItemPrice and the current money. Unowned
        // index 0 just clears the icon.
        _CurrentItem = ObjectsList._Instance.ChangeItem(index);
        if (ObjectsList._Instance._PaidCloth._Item.Contains(_CurrentItem))
        {
            _CurrentItemGl.icon = "Textures/ItemIcon/" + _CurrentItem;
        }
        else
        {
            _CurrentItemGl.icon = string.Empty;
            if (index == 0)
            {
                return;
            }
            _ShowSurePay.selectedIndex = 1;
            _PayTxt.text = "共" + ObjectsList._Instance._BuyCloth._ItemPrice[index] + "金。\n(拥有：" + GameMag._Instant._Money + "金。)";
        }
    }
    void DoScrollStep(GList gList, GObject gObject)
    {
        // Moves the list by the exact distance between the item's centre and the view centre in
        // one step. Example: view centre 300, item centre 420 gives d = -120, a step of 120, and
        // ScrollRight(1). Within 1 pixel, no scroll happens.
        float _listMiddle = gList.scrollPane.posX + gList.viewWidth / 2;
        float _itemMiddle = gObject.x + gObject.width/2;
        float d = _listMiddle - _itemMiddle;
        gList.scrollPane.scrollStep = Mathf.Abs(d);
        if (d > 1)
            gList.scrollPane.ScrollLeft(1);
        else if (d < -1)
            gList.scrollPane.ScrollRight(1);
    }
    public void StartToSelectWeapon(GList gList)
    {
        StartCoroutine(StartToSelectWeaponIE(gList));
    }
    public IEnumerator StartToSelectWeaponIE(GList gList)
    {
        // Waits until ObjectsList holds a last-used weapon, then scrolls to the entry just before
        // it in the owned list. Position 0 wraps to the last item. If the weapon is not found, -1
        // minus 1 also wraps to the last item.
        yield return new WaitUntil(delegate { return ObjectsList._Instance._LastWeapon != string.Empty; });
        int currentIndex = ObjectsList._Instance._OwnCloth._Weapon.FindIndex(a => a.Equals(ObjectsList._Instance._LastWeapon));
        int toviewindex = currentIndex - 1;
        if (toviewindex < 0)
        {
            toviewindex = gList.numItems - 1;
        }
        gList.ScrollToView(toviewindex);
    }
    void SlideList(GList gList)
    {
        // Same wrap as StartToSelectWeaponIE, but based on _WeaponIndex: index 0 gives numItems -
        // 1.
        int toviewindex = _WeaponIndex - 1;
        if (toviewindex < 0)
        {
            toviewindex = gList.numItems - 1;
        }
        gList.ScrollToView(toviewindex);
    }
    void SwitchItemRenderer(int index, GList gList)
    {
        // Tabs 0 to 5 take their count from the owned lists and tab 6 from the buyable list; any
        // other value leaves the list unchanged.
        switch (index)
        {
            case 0:
                gList.itemRenderer = HatItemRenderer;
                gList.numItems = ObjectsList._Instance._OwnCloth._Hat.Count;
                break;
            case 1:
                gList.itemRenderer = HairItemRenderer;
                gList.numItems = ObjectsList._Instance._OwnCloth._Hair.Count;
                break;
            case 2:
                gList.itemRenderer = FaceItemRenderer;
                gList.numItems = ObjectsList._Instance._OwnCloth._Face.Count;
                break;
            case 3:
                gList.itemRenderer = OverAccItemRenderer;
                gList.numItems = ObjectsList._Instance._OwnCloth._OverAcc.Count;
                break;
            case 4:
                gList.itemRenderer = ClothItemRenderer;
                gList.numItems = ObjectsList._Instance._OwnCloth._Skin.Count;
                break;
            case 5:
                gList.itemRenderer = BackAccItemRenderer;
                gList.numItems = ObjectsList._Instance._OwnCloth._BackAcc.Count;
                break;
            case 6:
                gList.itemRenderer = ItemItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._Item.Count;
                break;
        }
    }
    void OnIndexBack(int itemindex)
    {
        // Uses the same tab numbering as SwitchItemRenderer; -1 after a deselect matches nothing.
        switch (_PartIndex)
        {
            case 0:
                ChangeHat(itemindex);
                break;
            case 1:
                ChangeHair(itemindex);
                break;
            case 2:
                ChangeFace(itemindex);
                break;
            case 3:
                ChangeOverHeadAcc(itemindex);
                break;
            case 4:
                ChangeSkin(itemindex);
                break;
            case 5:
                ChangeOtherAcc(itemindex);
                break;
            case 6:
                ChangeItem(itemindex);
                break;
        }
    }
    void ChangeOtherAcc(int itemindex)
    {
        // Index 0 is applied to both the back and arm slots, since tab 5 lists both kinds.
        if (itemindex == 0)
        {
            ChangeBackAcc(itemindex);
            ChangeArmRUAcc(itemindex);
            return;
        }
        // The prefix before the first '_' of the owned entry picks the slot; any prefix other than
        // the two below does nothing.
        string type = ObjectsList._Instance._OwnCloth._BackAcc[itemindex].Split('_')[0];
        switch (type)
        {
            case "BackAcc":
                ChangeBackAcc(itemindex);
                break;
            case "ArmRU":
                ChangeArmRUAcc(itemindex);
                break;
        }
    }
    int[] SpiltTime(string time)
    {
        // Splits a millisecond count into hours, minutes, seconds and hundredths; 3723450 gives
        // {1, 2, 3, 45}. A non-integer string throws from int.Parse.
        int _time = int.Parse(time);
        //小时
        int _hour = _time / (1000 * 60 * 60);
        _time = _time - (_hour * 1000 * 60 * 60);
        //分钟
        int _min = _time / (1000 * 60);
        _time = _time - (_min * 1000 * 60);
        //秒钟
        int _sec = _time / 1000;
        _time = _time - (_sec * 1000);
        //毫秒
        int _msec = _time / 10;
        return new int[4] { _hour, _min, _sec, _msec };
    }
    public void OnClickSureEnterRoom()
    {
        // The solo scene skips matchmaking: it sends the clothing, consumes the bought item and
        // loads at once.
        if(GameMag.SelectScene() == GameMag._SoloOneSampleScene)
        {
            ObjectsList._Instance.NetSendPlayerCloth(0, _PlayerOptions);
            ObjectsList._Instance.UseBuyItem(_CurrentItem);
            SMGameEnvironment.Instance.SceneManager.LoadScreen(GameMag.SelectScene());
            return;
        }
        // Other scenes require a weapon, except the one-sample scene.
        if (_PlayerOptions._PlayerParts._Weapon == null && GameMag.SelectScene() != GameMag._OneSampleScene)
        {
            TipManager._Instance.ShowTip("武器不可为空");
            return;
        }
        int SceneType = 0;
        // Scene codes: OneSampleScene 1, OneAndOneScene 2, SampleScene 3, SoloOneSampleScene 4;
        // any other name sends 0.
        switch (GameMag.SelectScene())
        {
            case "OneSampleScene":
                SceneType = 1;
                break;
            case "SampleScene":
                SceneType = 3;
                break;
            case "OneAndOneScene":
                SceneType = 2;
                break;
            case "SoloOneSampleScene":
                SceneType = 4;
                break;
        }
        ObjectsList._Instance.NetSendPlayerCloth(0, _PlayerOptions);
        NetEvent._Instant.SendData(RecvGetRoomList, "GetRoomList", _Hp, SceneType);
    }
    void RecvSoloStartFight(ProtocolBase protocol)
    {
        SMGameEnvironment.Instance.SceneManager.LoadScreen(GameMag.SelectScene());
    }
    public void RecvGetRoomList(ProtocolBase protocol)
    {
        ProtocolBytes proto = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = proto.GetString(start, ref start);
        int roomCount = proto.GetInt(start, ref start);
        // With no rooms listed, a room is created. Otherwise each entry (index, player count) is
        // tried in order. The loop stops at the first join request, and a room is created only if
        // no join was requested for this list.
        IsEnterRoom = false;
        if (roomCount == 0)
        {
            // The create request carries the same scene code as GetRoomList; for an unknown scene
            // no int is added.
            ProtocolBytes proS = new ProtocolBytes();
            proS.AddString("CreateRoom");
            switch (GameMag.SelectScene())
            {
                case "OneSampleScene":
                    proS.AddInt(1);
                    break;
                case "SampleScene":
                    proS.AddInt(3);
                    break;
                case "OneAndOneScene":
                    proS.AddInt(2);
                    break;
                case "SoloOneSampleScene":
                    proS.AddInt(4);
                    break;
            }
            NetMgr._SrvConn.Send(proS, OnCreateRoomBack);
        }
        else
        {
            for (int i = 0; i < roomCount; i++)
            {
                // Entries after the first join are not read, because the return below stops the
                // loop.
                int index = proto.GetInt(start, ref start);
                int numofp = proto.GetInt(start, ref start);
                GenerateRoomUnit(i, index, numofp);
                // IsEnterRoom is set when the join request is sent, not when it succeeds. A failed
                // join in OnJoinBack therefore neither retries nor creates a room until the next list.
                if (IsEnterRoom)
                {
                    return;
                }
            }
            if (!IsEnterRoom)
            {
                ProtocolBytes proS = new ProtocolBytes();
                proS.AddString("CreateRoom");
                switch (GameMag.SelectScene())
                {
                    case "OneSampleScene":
                        proS.AddInt(1);
                        break;
                    case "SampleScene":
                        proS.AddInt(3);
                        break;
                    case "OneAndOneScene":
                        proS.AddInt(2);
                        break;
                    case "SoloOneSampleScene":
                        proS.AddInt(4);
                        break;
                }
                NetMgr._SrvConn.Send(proS, OnCreateRoomBack);
            }
        }
    }
    //创建房间的回调
    public void OnCreateRoomBack(ProtocolBase protocol)
    {
        ProtocolBytes proto = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = proto.GetString(start, ref start);
        int ret = proto.GetInt(start, ref start);
        if (ret == 0)
        {
            IsEnterRoom = true; 
            SendMessage("EnterRoom");
            NetEvent._Instant.SendData("GetRoomInfo");
        }
        else
        {
            TipManager._Instance.ShowTip("创建房间失败");
        }
    }
    /// <summary>
    /// 生成列表单元
    /// </summary>
    public void GenerateRoomUnit(int i,int num, int status)
    {
        if (status != 1)
        {
            return;
        }
        if (num >= 6)
        {
            return;
        }
        IsEnterRoom = true;
        ProtocolBytes proS = new ProtocolBytes();
        proS.AddString("EnterRoom");
        proS.AddInt(i);
        switch (GameMag.SelectScene())
        {
            case "OneSampleScene":
                proS.AddInt(1);
                break;
            case "SampleScene":
                proS.AddInt(3);
                break;
            case "OneAndOneScene":
                proS.AddInt(2);
                break;
            case "SoloOneSampleScene":
                proS.AddInt(4);
                break;
        }
        // The server's answer goes to OnJoinBack.
        NetMgr._SrvConn.Send(proS, OnJoinBack);
    }
    public void OnJoinBack(ProtocolBase protocol)
    {
        ProtocolBytes proto = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = proto.GetString(start, ref start);
        int ret = proto.GetInt(start, ref start);
        // A non-zero result is ignored: no tip is shown and no retry is made.
        if (ret == 0)
        {
            SendMessage("EnterRoom");
            NetEvent._Instant.SendData("GetRoomInfo");
        }
    }
    void AddRoomListenter()
    {
        // Registered in Start and removed in OnClosing, which runs both on Fight and on destroy.
        NetMgr._SrvConn._MsgDist.AddListener("GetRoomInfo", RecvGetRoomInfo);
        NetMgr._SrvConn._MsgDist.AddListener("Fight", RecFight);
    } 
    void OnClosing()
    {
        NetMgr._SrvConn._MsgDist.DelListenter("GetRoomInfo", RecvGetRoomInfo);
        NetMgr._SrvConn._MsgDist.DelListenter("Fight", RecFight);
    }
    void OnDestroy()
    {
        OnClosing();
    }
    void RecFight(ProtocolBase protocol)
    {
        // Listeners are removed before the scene loads, so later room broadcasts no longer reach
        // this panel.
        OnClosing();
        GC.Collect();
        Debug.LogError("进入战斗场景");
        ObjectsList._Instance.UseBuyItem(_CurrentItem);
        SMGameEnvironment.Instance.SceneManager.LoadScreen(GameMag.SelectScene());
    }
    public void RecvGetRoomInfo(ProtocolBase protocol)
    {
        // Resets all three own and three other slots to the waiting text before filling them.
        _UserDataList.Clear();
        for (int i = 0; i < 3; i++)
        {
            ClientEvent.SendMsg("SetInfo", new Msg("Own", i, "等待中"));
        }
        for (int i = 0; i < 3; i++)
        {
            ClientEvent.SendMsg("SetInfo", new Msg("Other", i, "等待中"));

        }
        ProtocolBytes proto = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = proto.GetString(start, ref start);
        int count = proto.GetInt(start, ref start);
        RoleData roleData;
        for (int i = 0; i < count; i++)
        {
            // Each entry has name, team, wins, losses, status and head icon in that order; all are
            // read to keep the offset right, but only name and team are kept.
            string name = proto.GetString(start, ref start);
            int team = proto.GetInt(start, ref start);
            int winsnum = proto.GetInt(start, ref start);
            int losenum = proto.GetInt(start, ref start);
            int status = proto.GetInt(start, ref start);
            string headicon = proto.GetString(start, ref start);
            roleData = new RoleData();
            roleData.SetData(name, team);
            // A repeated name in one reply makes Dictionary.Add throw.
            _UserDataList.Add(name, roleData);
        }
        int ownSlot = 0;
        int otherSlot = 0;
        // Team 1 fills Own slots and team 2 fills Other slots in dictionary order; any other team
        // is not shown.
        foreach (KeyValuePair<string, RoleData> item in _UserDataList)
        {
            if (item.Value._Team == 1)
            {
                ClientEvent.SendMsg("SetInfo", new Msg("Own", ownSlot, item.Value._UserName));
                ownSlot++;
            }
            else if (item.Value._Team == 2)
            {
                ClientEvent.SendMsg("SetInfo", new Msg("Other", otherSlot, item.Value._UserName));
                otherSlot++;
            }
        }
        // Two players in either one-on-one scene start the fight with code 1 or 2; SampleScene
        // sends code 3 only through StartGame.
        if(count == 2 && GameMag.SelectScene() == GameMag._OneSampleScene)
        {
            NetEvent._Instant.SendData("StartFight", 1);
        }
        else if(count == 2 && GameMag.SelectScene() == GameMag._OneAndOneScene)
        {
            NetEvent._Instant.SendData("StartFight", 2);
        }
    }
    public void StartGame()
    {
        NetEvent._Instant.SendData("StartFight", 3);
    }
    public void OnLeaveRoom()
    {
        NetEvent._Instant.SendData(OnLeaveRoomBack, "LeaveRoom");
    }
    /// <summary>
    /// The reply carries the leaving player's name and a result; on 0, the player is removed and
    /// every LeaveRoom method on this GameObject is called.
    /// </summary>
    public void OnLeaveRoomBack(ProtocolBase protocolBase)
    {
        ProtocolBytes proto = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = proto.GetString(start, ref start);
        string playerName = proto.GetString(start, ref start);
        int result = proto.GetInt(start, ref start);
        if (result == 0)
        {
            _UserDataList.Remove(playerName);
            SendMessage("LeaveRoom");
        }
    }
}
