/*
 * Runs the store panel: it fills a FairyGUI list with one of seven item pages, previews a clicked
 * item on the first player's avatar, turns the selection or all pending items into a priced cart,
 * and sends one buy request per cart item. Each preview updates _AllBuyDic, which keeps at most
 * one unpaid item per slot, and a buy click rebuilds _ShopCarDic from it or from the selection.
 * Each server reply updates the paid and owned lists, clears that slot's pending entry, requests
 * the coin deduction and raises _BackCount, which BackMessageIE waits on before refreshing the
 * panel.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using FairyGUI;
/// <summary>
/// 商店的逻辑类
/// </summary>
public class StorePanelLogic : MonoBehaviour
{
    /// <summary>
    /// Avatar component that every preview call hands to ObjectsList; taken from the first player
    /// in Awake.
    /// </summary>
    PlayerOptions _PlayerOptions;
    /// <summary>
    /// Page numbers: 0 hat, 1 hair, 2 face, 3 clothing, 4 back accessory, 5 weapon, 6 overhead
    /// accessory; set only by OnClckToChangeItemRenderer.
    /// </summary>
    int _PartIndex;//当前所在商店的部件页颜
    /// <summary>
    /// Page and item of the last clicked entry. They stay put while the user browses other pages,
    /// so single buy, the weapon skill text and the refresh after paying all act on this pair.
    /// </summary>
    int _SelectPartIndex;
    /// <summary>
    /// Item index 0 is treated as no selection by single buy and as taking the slot off by the
    /// preview methods.
    /// </summary>
    int _SelectItemIndex;
    /// <summary>
    /// Replies received since the last pay click; BackMessageIE resumes once it is above zero.
    /// </summary>
    int _BackCount = 0;
    public string[] _Txt = new string[4];
    /// <summary>
    /// Cart: key is "page_item", value is that item's price. It is cleared and rebuilt on every buy
    /// click, so it holds only what the last confirm text showed.
    /// </summary>
    Dictionary<string, int> _ShopCarDic = new Dictionary<string, int>();
    /// <summary>
    /// Pending purchases, one per slot. Key is the slot name used by AddBuyDic (Hat, Hair, Face,
    /// Skin, BackAcc, Weapon, OverHeadAcc), value is the "page_item" string of the last previewed
    /// unpaid item. Buy all reads it and each successful reply removes its slot.
    /// </summary>
    Dictionary<string, string> _AllBuyDic = new Dictionary<string, string>();//全部购买的字典
    public void Awake()
    {
        // Needs the menu manager's first player to exist before this panel wakes.
        _PlayerOptions = MainMneuUIManager._Instance._Player[0].GetComponentInChildren<PlayerOptions>();
    }
    /// <summary>
    /// Leaving the panel drops the cart, the previews, the selection and the reply count, so a
    /// reopened store starts empty.
    /// </summary>
    private void OnDisable()
    {
        _ShopCarDic.Clear();
        _AllBuyDic.Clear();
        _SelectItemIndex = 0;
        _BackCount = 0;
    }
    public void QuitStorePanel()
    {
        // Only the cart is dropped here; the pending entries and the selection are cleared in
        // OnDisable.
        _ShopCarDic.Clear();
        MainMneuUIManager._Instance.ShowMainMenuPanel();
    }
    public void OnClckToChangeItemRenderer(int i,GList gList)
    {
        // Records the page for OnClickItem and for the refresh after paying; an index outside 0 to
        // 6 changes only this and the scroll position.
        _PartIndex = i;
        // Jumps back to the top so a new page doesn't open partway down.
        gList.scrollPane.SetPercY(0, false);
        switch (i)
        {
            case 0:
                // The renderer is set before numItems in every case because setting the count
                // makes FairyGUI render the items with the current renderer.
                gList.itemRenderer = HatItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._Hat.Count;
                break;
            case 1:
                gList.itemRenderer = HairItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._Hair.Count;
                break;
            case 2:
                gList.itemRenderer = FaceItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._Face.Count;
                break;
            case 3:
                gList.itemRenderer = ClothItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._Skin.Count;
                break;
            case 4:
                gList.itemRenderer = BackAccItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._BackAcc.Count;
                break;
            case 5:
                gList.itemRenderer = WeaponItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._Weapon.Count;
                break;
            case 6:
                gList.itemRenderer = OverAccItemRenderer;
                gList.numItems = ObjectsList._Instance._BuyCloth._OverAcc.Count;
                break;
        }
      
    }
    public void OnClickItem(EventContext eventContext, GList gList, GButton gButton, GLabel gLabel)
    {
        // The clicked child comes from the event data; converting its child index to an item index
        // keeps the right catalogue entry when the list is virtual and reuses children.
        GObject gObject= (GObject)eventContext.data;
        int childIndex = gList.GetChildIndex(gObject);
        int itemindex = gList.ChildIndexToItemIndex(childIndex);
        _SelectItemIndex = itemindex;
        // The page is fixed at click time, so switching pages later doesn't change what single buy
        // prices.
        _SelectPartIndex = _PartIndex;
        // Previews the item on the avatar and draws it into the selection label.
        OnIndexBack(_SelectPartIndex,itemindex,gLabel);
            
    }
    public void OnClickBuyButton(int i,Controller controller,GTextField gTextField)
    {
        int itemCount = 0;
        int paymoney = 0;
        // The cart is rebuilt on every click, so an earlier cancelled confirm leaves nothing
        // behind.
        _ShopCarDic.Clear();
        // i is 1 for the single buy button and 0 for buy all, as wired by StorePanelManager.
        if (i == 1)
        {
            // Index 0 counts as nothing selected, including right after OnDisable resets it.
            if (_SelectItemIndex == 0)
            {
                TipManager._Instance.ShowTip("单买物品为空");
                return;
            }
            // An already paid item is skipped by BuyItemPrice, leaving the cart empty and ending
            // at the "already bought" tip below.
            BuyItemPrice(_SelectPartIndex, _SelectItemIndex);
        }
        else
        {
            foreach (var item in _AllBuyDic)
            {
                // Each value is "page_item", e.g. "0_3" for hat 3, split back into its two
                // numbers; only slots with an unpaid, non-zero preview are present.
                BuyItemPrice(int.Parse(item.Value.Split('_')[0]), int.Parse(item.Value.Split('_')[1]));
            }
        }
        paymoney = CountMoney();
        itemCount = _ShopCarDic.Count;
        // An empty cart means every candidate was already paid or buy all had no pending entry, so
        // the confirm step is not shown.
        if (itemCount == 0)
        {
            TipManager._Instance.ShowTip("已经购买了");
            return;
        }
        // Page 1 of the controller shows the confirm panel; e.g. two items priced 100 and 50 give
        // "一共2件，共150金。".
        controller.selectedIndex = 1;
        gTextField.text = "一共"+itemCount+"件，共" + paymoney + "金。";
    }
    public void OnClickPay()
    {
        // Uses the cart built by the last buy click, which this method doesn't clear.
        int paymoney = CountMoney();
        // Money is compared against the whole cart, so nothing is sent unless all of it can be
        // paid.
        if(GameMag._Instant._Money<paymoney)
        {
            TipManager._Instance.ShowTip("余额不足，无法购买。");
            return;
        }
        else
        {
            // Reset before sending so BackMessageIE waits for a reply to this batch.
            _BackCount = 0;
            foreach (var item in _ShopCarDic)
            {
                // Cart keys hold "page_item"; one request goes out per item, and each reply
                // arrives at that page's BackBuy handler.
                SendBuyMessage(int.Parse(item.Key.Split('_')[0]), int.Parse(item.Key.Split('_')[1]));
            }
        }
    }
    public void OnClickSelectItem(Controller controller,int index,GTextField[] gTextField)
    {
        // index is 1 on press and 0 on release, so the skill text appears only while pressing and
        // only when the selected item is a weapon (page 5).
        if (index==0 || _SelectPartIndex!=5)
        {
            controller.selectedIndex = 0;
        }
        else
        {
            for (int i = 0; i < gTextField.Length; i++)
            {
                // Each field i gets the description keyed by i, as a string, for the selected
                // weapon's name.
                gTextField[i].text = Sys._Instance.LoadSkillDescription(ObjectsList._Instance._BuyCloth._Weapon[_SelectItemIndex], i.ToString());
            }
            controller.selectedIndex = 1;
        }
    }

    /// <summary>
    /// The renderers only forward to ObjectsList; OnIndexBack also calls them with the selection
    /// label to draw one item outside the list.
    /// </summary>
    public void WeaponItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BuyWeaponItemRenderer(index, gObject);
    }
    public void HatItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BuyHatItemRenderer(index, gObject);
    }
    public void HairItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BuyHairItemRenderer(index, gObject);
    }
    public void FaceItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BuyFaceItemRenderer(index, gObject);
    }
    public void ClothItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BuyClothItemRenderer(index, gObject);
    }
    public void BackAccItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BuyBackAccItemRenderer(index, gObject);
    }
    public void OverAccItemRenderer(int index, GObject gObject)
    {
        ObjectsList._Instance.BuyOverAccItemRenderer(index, gObject);
    }
    /// <summary>
    /// Previews a selection and redraws the label. Resetting another slot to 0 also removes that
    /// slot's pending purchase, because AddBuyDic drops index 0 entries.
    /// </summary>
    private void OnIndexBack(int partindex,int index, GLabel gLabel)
    {
        switch (partindex)
        {
            case 0:
                ChangeHat(index);
                HatItemRenderer(index, gLabel);
                // A hat clears the hair and overhead accessory previews, so choosing a hat also
                // drops their pending purchases.
                ChangeHair(0);
                ChangeOverHeadAcc(0);
                break;
            case 1:
                ChangeHair(index);
                HairItemRenderer(index, gLabel);
                // A hair choice takes the hat off, and with it any pending hat purchase.
                ChangeHat(0);
                break;
            case 2:
                ChangeFace(index);
                FaceItemRenderer(index, gLabel);
                break;
            case 3:
                ChangeSkin(index);
                ClothItemRenderer(index, gLabel);
                break;
            case 4:
                // The back page mixes back and arm accessories, which ChangeOtherAcc sorts out by
                // name.
                ChangeOtherAcc(index);
                BackAccItemRenderer(index, gLabel);
                break;
            case 5:
                ChangeWeapon(index);
                WeaponItemRenderer(index, gLabel);
                break;
            case 6:
                ChangeOverHeadAcc(index);
                OverAccItemRenderer(index, gLabel);
                // An overhead accessory takes the hat off the avatar, so its preview goes too.
                if (index != 0)
                {
                    ChangeHat(0);
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The back accessory page holds items of two kinds, told apart by the prefix before "_":
    /// "BackAcc" goes to the back slot and "ArmRUAcc" to the arm slot, both taken from this page's list.
    /// </summary>
    private void ChangeOtherAcc(int itemindex)
    {
        // Index 0 clears through the back slot, which shares its pending key with the arm slot.
        if (itemindex == 0)
        {
            ChangeBackAcc(itemindex);
            return;
        }
        string[] strs = ObjectsList._Instance._BuyCloth._BackAcc[itemindex].Split('_');
        // A name with any other prefix leaves the avatar and the pending entries unchanged.
        switch (strs[0])
        {
            case "BackAcc":
                ChangeBackAcc(itemindex);
                break;
            case "ArmRUAcc":
                ChangeArmRUAcc(itemindex);
                break;
            default:
                break;

        }
    }
    /// <summary>
    /// Each Change method previews through ObjectsList, which returns the item's name, then records
    /// or drops the slot's pending purchase with the page number in the "page_item" key.
    /// </summary>
    private void ChangeWeapon(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuyWeapon(itemindex, _PlayerOptions);
        AddBuyDic(ObjectsList._Instance._PaidCloth._Weapon,"Weapon", 5 + "_" + itemindex, itemname);
    }
    private void ChangeSkin(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuySkin(itemindex, _PlayerOptions);
        AddBuyDic(ObjectsList._Instance._PaidCloth._Skin, "Skin", 3 + "_" + itemindex, itemname);
    }
    private void ChangeFace(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuyFace(itemindex, _PlayerOptions);
        AddBuyDic(ObjectsList._Instance._PaidCloth._Face, "Face", 2 + "_" + itemindex, itemname);
    }
    private void ChangeHair(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuyHair(itemindex, _PlayerOptions);
        AddBuyDic(ObjectsList._Instance._PaidCloth._Hair, "Hair", 1 + "_" + itemindex, itemname);
    }
    private void ChangeHat(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuyHat(itemindex, _PlayerOptions);
        AddBuyDic(ObjectsList._Instance._PaidCloth._Hat, "Hat", 0 + "_" + itemindex, itemname);
    }
    private void ChangeBackAcc(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuyBackAcc(itemindex, _PlayerOptions);
        AddBuyDic(ObjectsList._Instance._PaidCloth._BackAcc, "BackAcc", 4 + "_" + itemindex, itemname);
    }
    /// <summary>
    /// An arm accessory is sold on the back accessory page, so it is previewed and bought as that page's item.
    /// </summary>
    private void ChangeArmRUAcc(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuyArmRUAcc(itemindex, _PlayerOptions);
        // Using the "BackAcc" key means a back item and an arm item can't both be pending; the
        // later preview replaces the earlier one.
        AddBuyDic(ObjectsList._Instance._PaidCloth._BackAcc, "BackAcc", 4 + "_" + itemindex, itemname);
    }
    private void ChangeOverHeadAcc(int itemindex)
    {
        string itemname = ObjectsList._Instance.ChangeBuyOverHeadAcc(itemindex, _PlayerOptions);
        AddBuyDic(ObjectsList._Instance._PaidCloth._OverAcc, "OverHeadAcc", 6 + "_" + itemindex, itemname);
    }
    /// <summary>
    /// Looks the name up in the page's catalogue list and sends it under a per-page protocol name,
    /// with the matching BackBuy handler as the reply callback; pages outside 0 to 6 send nothing.
    /// </summary>
    private void SendBuyMessage(int partindex,int itemindex)
    {
        switch (partindex)
        {
            case 0:
                string itemname = ObjectsList._Instance._BuyCloth._Hat[itemindex];
                NetEvent._Instant.SendData(BackBuyHat, "BuyHat", itemname);
                break;
            case 1:
                itemname= ObjectsList._Instance._BuyCloth._Hair[itemindex];
                NetEvent._Instant.SendData(BackBuyHair, "BuyHair", itemname);
                break;
            case 2:
                itemname = ObjectsList._Instance._BuyCloth._Face[itemindex];
                NetEvent._Instant.SendData(BackBuyFace, "BuyFace", itemname);
                break;
            case 3:
                itemname = ObjectsList._Instance._BuyCloth._Skin[itemindex];
                NetEvent._Instant.SendData(BackBuySkin, "BuySkin", itemname);
                break;
            case 4:
                itemname = ObjectsList._Instance._BuyCloth._BackAcc[itemindex];
                NetEvent._Instant.SendData(BackBuyBackAcc, "BuyBackAcc", itemname);
                break;
            case 5:
                itemname = ObjectsList._Instance._BuyCloth._Weapon[itemindex];
                NetEvent._Instant.SendData(BackBuyWeapon, "BuyWeapon", itemname);
                break;
            case 6:
                itemname = ObjectsList._Instance._BuyCloth._OverAcc[itemindex];
                NetEvent._Instant.SendData(BackBuyOverAcc, "BuyOverAcc", itemname);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Reply layout read here: protocol name string, then an int code where 0 means success. The
    /// other six handlers follow the same steps for their own slot.
    /// </summary>
    private void BackBuyHat(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol= (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        int backcode = protocol.GetInt(start, ref start);
        if (backcode == 0)
        {
            Debug.LogError("帽子购买成功");
            // The bought name is taken from the slot's pending entry in _AllBuyDic, not from the
            // request, so it relies on that entry still naming the sent item.
            string itemname = ObjectsList._Instance._BuyCloth._Hat[int.Parse(_AllBuyDic["Hat"].Split('_')[1])];
            // The paid list, which BuyItemPrice and AddBuyDic check, is appended without a
            // duplicate check, while the owned list below is checked first.
            ObjectsList._Instance._PaidCloth._Hat.Add(itemname);//购买成功
            if (!ObjectsList._Instance._OwnCloth._Hat.Contains(itemname))
            {
                ObjectsList._Instance._OwnCloth._Hat.Add(itemname);//添加进个人帽子列表
            }
            // Dropping the pending entry keeps the next buy all from offering it again.
            _AllBuyDic.Remove("Hat");
            // The coin deduction is requested only after a successful reply, priced from the
            // catalogue by name.
            SendReduceCoin(ObjectsList._Instance._BuyCloth._Hat, ObjectsList._Instance._BuyCloth._HatPrice, itemname);
        }
        else
        {
            TipManager._Instance.ShowTip("帽子购买失败");
        }
        // Counted on success and failure alike, so the panel refreshes even when the purchase
        // fails.
        _BackCount++;
    }
    private void BackBuyHair(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        int backcode = protocol.GetInt(start, ref start);
        if(backcode==0)
        {
            Debug.LogError("发型购买成功");
            string itemname= ObjectsList._Instance._BuyCloth._Hair[int.Parse(_AllBuyDic["Hair"].Split('_')[1])];
            ObjectsList._Instance._PaidCloth._Hair.Add(itemname);//购买成功
            if (!ObjectsList._Instance._OwnCloth._Hair.Contains(itemname))
            {
                ObjectsList._Instance._OwnCloth._Hair.Add(itemname);//添加进个人发型列表
            }
            _AllBuyDic.Remove("Hair");
            SendReduceCoin(ObjectsList._Instance._BuyCloth._Hair, ObjectsList._Instance._BuyCloth._HairPrice, itemname);
        }
        else
        {
            TipManager._Instance.ShowTip("发型购买失败");
        }
        _BackCount++;
    }
    private void BackBuyFace(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        int backcode = protocol.GetInt(start, ref start);
        if (backcode==0)
        {
            Debug.LogError("表情购买成功");
            string itemname= ObjectsList._Instance._BuyCloth._Face[int.Parse(_AllBuyDic["Face"].Split('_')[1])];
            ObjectsList._Instance._PaidCloth._Face.Add(itemname);//购买成功
            if (!ObjectsList._Instance._OwnCloth._Face.Contains(itemname))
            {
                ObjectsList._Instance._OwnCloth._Face.Add(itemname);//添加进个人脸型列表
            }
            _AllBuyDic.Remove("Face");
            SendReduceCoin(ObjectsList._Instance._BuyCloth._Face, ObjectsList._Instance._BuyCloth._FacePrice, itemname);
        }
        else
        {
            TipManager._Instance.ShowTip("表情购买失败");
        }
        _BackCount++;
    }
    private void BackBuySkin(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        int backcode = protocol.GetInt(start, ref start);
        if (backcode == 0)
        {
            Debug.LogError("服饰购买成功");
            string itemname = ObjectsList._Instance._BuyCloth._Skin[int.Parse(_AllBuyDic["Skin"].Split('_')[1])];
            ObjectsList._Instance._PaidCloth._Skin.Add(itemname);//购买成功
            if (!ObjectsList._Instance._OwnCloth._Skin.Contains(itemname))
            {
                ObjectsList._Instance._OwnCloth._Skin.Add(itemname);//添加进个人服饰列表
            }
            _AllBuyDic.Remove("Skin");
            SendReduceCoin(ObjectsList._Instance._BuyCloth._Skin, ObjectsList._Instance._BuyCloth._SkinPrice, itemname);
        }
        else
        {
            TipManager._Instance.ShowTip("服饰购买失败");
        }
        _BackCount++;
    }
    private void BackBuyBackAcc(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        int backcode = protocol.GetInt(start, ref start);
        if (backcode == 0)
        {
            Debug.LogError("配饰购买成功");
            // Arm accessories bought from the back page are resolved here too, since they share
            // the "BackAcc" key and the back page's list.
            string itemname = ObjectsList._Instance._BuyCloth._BackAcc[int.Parse(_AllBuyDic["BackAcc"].Split('_')[1])];
            ObjectsList._Instance._PaidCloth._BackAcc.Add(itemname);//购买成功
            if (!ObjectsList._Instance._OwnCloth._BackAcc.Contains(itemname))
            {
                ObjectsList._Instance._OwnCloth._BackAcc.Add(itemname);//添加进个人配饰列表
            }
            _AllBuyDic.Remove("BackAcc");
            SendReduceCoin(ObjectsList._Instance._BuyCloth._BackAcc, ObjectsList._Instance._BuyCloth._BackAccPrice, itemname);
        }
        else
        {
            TipManager._Instance.ShowTip("配饰购买失败");
        }
        _BackCount++;
    }
    private void BackBuyOverAcc(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        int backcode = protocol.GetInt(start, ref start);
        if (backcode == 0)
        {
            Debug.LogError("头饰购买成功");
            // Overhead accessories are pending under "OverHeadAcc", the key ChangeOverHeadAcc
            // uses, not "OverAcc".
            string itemname = ObjectsList._Instance._BuyCloth._OverAcc[int.Parse(_AllBuyDic["OverHeadAcc"].Split('_')[1])];
            ObjectsList._Instance._PaidCloth._OverAcc.Add(itemname);//购买成功
            if (!ObjectsList._Instance._OwnCloth._OverAcc.Contains(itemname))
            {
                ObjectsList._Instance._OwnCloth._OverAcc.Add(itemname);//添加进个人配饰列表
            }
            _AllBuyDic.Remove("OverHeadAcc");
            SendReduceCoin(ObjectsList._Instance._BuyCloth._OverAcc, ObjectsList._Instance._BuyCloth._OverAccPrice, itemname);
        }
        else
        {
            TipManager._Instance.ShowTip("头饰购买失败");
        }
        _BackCount++;
    }
    private void BackBuyWeapon(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        int backcode = protocol.GetInt(start, ref start);
        if (backcode == 0)
        {
            Debug.LogError("武器购买成功");
            string itemname = ObjectsList._Instance._BuyCloth._Weapon[int.Parse(_AllBuyDic["Weapon"].Split('_')[1])];
            ObjectsList._Instance._PaidCloth._Weapon.Add(itemname);//购买成功
            if (!ObjectsList._Instance._OwnCloth._Weapon.Contains(itemname))
            {
                ObjectsList._Instance._OwnCloth._Weapon.Add(itemname);//添加进个人武器列表
            }
            _AllBuyDic.Remove("Weapon");
            SendReduceCoin(ObjectsList._Instance._BuyCloth._Weapon, ObjectsList._Instance._BuyCloth._WeaponPrice, itemname);
        }
        else
        {
            TipManager._Instance.ShowTip("武器购买失败");
        }
        _BackCount++;
    }
    /// <summary>
    /// Keeps at most one pending item per slot. Example: previewing hat 3 stores "Hat" with "0_3",
    /// previewing hat 5 replaces it with "0_5", and previewing hat 0 or an already paid hat removes
    /// the key.
    /// </summary>
    private void AddBuyDic(List<string> paidlist, string type, string index, string itemname)
    {
        if (paidlist.Contains(itemname))
        {
            _AllBuyDic.Remove(type);
            return;
        }
        else if (int.Parse(index.Split('_')[1]) == 0)
        {
            _AllBuyDic.Remove(type);
            return;
        }
        else
        {
            if (_AllBuyDic.ContainsKey(type))
            {
                _AllBuyDic[type] = index;
            }
            else
            {
                _AllBuyDic.Add(type, index);
            }
        }
    }
    /// <summary>
    /// Sums the cart prices, e.g. 100 and 50 give 150; an empty cart gives 0.
    /// </summary>
    private int CountMoney()
    {
        int total = 0;
        foreach (var item in _ShopCarDic)
        {
            total += item.Value;
        }
        return total;
    }
    /// <summary>
    /// Names and prices sit at the same index in parallel catalogue lists, with prices stored as
    /// text and parsed here.
    /// </summary>
    private bool BuyItemPrice(int partindex,int itemindex)
    {
        string aname=string.Empty;
        int price = 0;
        bool _payboll = false;
        switch (partindex)
        {
            case 0:
                aname = ObjectsList._Instance._BuyCloth._Hat[itemindex];
                price = int.Parse(ObjectsList._Instance._BuyCloth._HatPrice[itemindex]);
                _payboll = ObjectsList._Instance._PaidCloth._Hat.Contains(aname);
                break;
            case 1:
                aname = ObjectsList._Instance._BuyCloth._Hair[itemindex];
                price = int.Parse(ObjectsList._Instance._BuyCloth._HairPrice[itemindex]);
                _payboll = ObjectsList._Instance._PaidCloth._Hair.Contains(aname);
                break;
            case 2:
                aname = ObjectsList._Instance._BuyCloth._Face[itemindex];
                price = int.Parse(ObjectsList._Instance._BuyCloth._FacePrice[itemindex]);
                _payboll = ObjectsList._Instance._PaidCloth._Face.Contains(aname);
                break;
            case 3:
                aname = ObjectsList._Instance._BuyCloth._Skin[itemindex];
                price = int.Parse(ObjectsList._Instance._BuyCloth._SkinPrice[itemindex]);
                _payboll = ObjectsList._Instance._PaidCloth._Skin.Contains(aname);
                break;
            case 4:
                aname = ObjectsList._Instance._BuyCloth._BackAcc[itemindex];
                price = int.Parse(ObjectsList._Instance._BuyCloth._BackAccPrice[itemindex]);
                _payboll = ObjectsList._Instance._PaidCloth._BackAcc.Contains(aname);
                break;
            case 5:
                aname = ObjectsList._Instance._BuyCloth._Weapon[itemindex];
                price = int.Parse(ObjectsList._Instance._BuyCloth._WeaponPrice[itemindex]);
                _payboll = ObjectsList._Instance._PaidCloth._Weapon.Contains(aname);
                break;
            case 6:
                aname = ObjectsList._Instance._BuyCloth._OverAcc[itemindex];
                price = int.Parse(ObjectsList._Instance._BuyCloth._OverAccPrice[itemindex]);
                _payboll = ObjectsList._Instance._PaidCloth._OverAcc.Contains(aname);
                break;
        }
        // Already paid items never enter the cart; the false return is not read by the callers
        // here.
        if (_payboll)
        {
            return false;
        }
        string index = partindex + "_" + itemindex;
        // Duplicate keys are logged and skipped, so an item counts once even if listed twice.
        if (_ShopCarDic.ContainsKey(index))
        {
            Debug.LogError(index + "已经添加进购物车了");
        }
        else
        {
            _ShopCarDic.Add(index, price);
        }
        return true;
    }
    /// <summary>
    /// Started by StorePanelManager right after OnClickPay. It resumes on the first reply only;
    /// later replies just raise the count.
    /// </summary>
    public IEnumerator BackMessageIE(Controller controller, GList gList, GLabel gLabel)
    {
        yield return new WaitUntil(() => _BackCount > 0);
        // Closes the confirm panel, re-renders the current page so newly paid items show, then
        // redraws the selection preview.
        controller.selectedIndex = 0;
        OnClckToChangeItemRenderer(_PartIndex, gList);
        OnIndexBack(_SelectPartIndex, _SelectItemIndex, gLabel);
    }
    public void SendReduceCoin(List<string> list,List<string> price,string aName)
    {
        // Finds the item's position in the catalogue list to read the price at the same position;
        // a missing name or a price list that is too short sends nothing.
        int index = list.FindIndex((a) => a.Equals(aName));
        if (index == -1 || index>=price.Count)
            return;
        int reduceValue =int.Parse( price[index]);
        ObjectsList._Instance.SendReduceCoin(reduceValue);
    }
    void Update()
    {

    }
}
