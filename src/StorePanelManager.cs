/*
 * Wires the store panel's FairyGUI widgets, found by StorePanelView on the same GameObject, to
 * StorePanelLogic. Every handler plays the click sound where needed and passes the relevant
 * widgets to a logic method. Start registers all handlers and opens page 0, and paying starts the
 * logic's coroutine that waits for the server's first reply.
 */
using UnityEngine;
using FairyGUI;
/// <summary>
/// StorePanelLogic只负责逻辑,不负责UI显示
/// StorePanelManager只负责结合UI元素和StorePanelLogic
/// </summary>
public class StorePanelManager : MonoBehaviour
{
    StorePanelView _View;
    StorePanelLogic _Logic;
    private void Awake()
    {
        _View = GetComponent<StorePanelView>();
        _Logic = GetComponent<StorePanelLogic>();
    }
    void Start()
    {
        _View._SurePayCom.z = -2000;
        _View._BackGround.z = 2000;
        _View._ReturnBtn.onClick.Add(QuitStorePanel);
        for (int i = 0; i < _View._PartBtn.Length; i++)
        {
            // Copied so each lambda keeps its own page number instead of sharing the loop
            // variable.
            int j = i;
            _View._PartBtn[i].onClick.Add(() => { OnClickPart(j); });
            _View._PartBtn[i].onClick.Add(ClickAuido);
        }
        // Opens the hat page so the list isn't empty on first show.
        OnClickPart(0);
        _View._StoreList.onClickItem.Add(OnClickPartItem);
        _View._BuyBtn.onClick.Add(() => { OnClickBuyButton(1); });
        _View._AllBuyBtn.onClick.Add(() => { OnClickBuyButton(0); });
        _View._PayBtn.onClick.Add(OnClickPay);
        _View._CanelPayBtn.onClick.Add(OnClickCanelPay);
        _View._SelectItem.icon = "Textures/Other/EmptyIcon";
        _View._SelectItem.title = string.Empty;
        // Press shows the weapon skill text and release hides it.
        _View._SelectItem.onTouchBegin.Add(() => OnClickSelectItem(1));
        _View._SelectItem.onTouchEnd.Add(() => OnClickSelectItem(0));
    }
    void Update()
    {
        // Refreshes the balance every frame, so coin changes from replies show without a callback.
        _View._MoneyTxt.text = GameMag._Instant._Money.ToString();
    }
    public void QuitStorePanel()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.QuitStorePanel();
    }
    void OnClickPart(int j)
    {
        _Logic.OnClckToChangeItemRenderer(j, _View._StoreList);
    }
    void OnClickPartItem(EventContext eventContext)
    {
        _Logic.OnClickItem(eventContext, _View._StoreList, _View._BuyBtn, _View._SelectItem);
    }
    void OnClickBuyButton(int i)
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.OnClickBuyButton(i, _View._ShowToPayCon, _View._PayTxt);
    }
    void OnClickPay()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        _Logic.OnClickPay();
        // Started even when the logic declines to pay, since the coroutine only waits on the reply
        // count.
        StartCoroutine(_Logic.BackMessageIE(_View._ShowToPayCon, _View._StoreList, _View._SelectItem));
    }
    void OnClickCanelPay()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
        // Only closes the confirm panel; the cart is rebuilt on the next buy click.
        _View._ShowToPayCon.selectedIndex = 0;
    }
    void ClickAuido()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
    }
    void OnClickSelectItem(int i)
    {
        _Logic.OnClickSelectItem(_View._ShowSkillTxt, i, _View._SkillTxt);
    }
}
