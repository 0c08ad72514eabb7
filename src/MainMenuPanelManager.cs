/*
 * Wires the main menu view's widgets to MainMenuPanelLogic in Start and forwards events to it,
 * passing the needed widgets along. Each main button first closes the friend panel and options,
 * then opens the chosen one, and also plays a click sound. Update copies GameMag's money into the
 * money text every frame. OnEnable replays the ShowIn transition whenever the panel is
 * reactivated.
 */
using UnityEngine;
using FairyGUI;

public class MainMenuPanelManager : MonoBehaviour
{

    private MainMenuPanelView _View;
    private MainMenuPanelLogic _Logic;

    private GameObject _ClothPanel;

    void Awake()
    {
        _View = GetComponent<MainMenuPanelView>();
        _Logic = GetComponent<MainMenuPanelLogic>();

    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < _View._MainBtn.Length; i++)
        {
            // j copies i so each lambda captures its own index instead of the loop variable that
            // all iterations share.
            int j = i;
            _View._MainBtn[i].onClick.Add(() =>
            {
                OnClickMainBtn(j);
            });
            _View._MainBtn[i].onClick.Add(OnClickAudio);
        }
        _View._ModeList.SetVirtualAndLoop();
        _View._ModeList.itemRenderer = _Logic.RenderListItem;
        // itemRenderer is assigned before numItems because setting numItems is what renders the
        // items through it.
        _View._ModeList.numItems = 4;
        _View._ModeList.onClickItem.Add(OnClickItem);
        _View._UserName.text = GameMag._Instant._NickName;
        _View._IntitleBtn.onClick.Add(OnClickIntitleButton);
        // With no nickname yet, the nickname prompt opens at once on page 1 of ShowIntitle.
        if (GameMag._Instant._NickName == string.Empty)
        {
            _View._ShowIntitle.selectedIndex = 1;
        }
        _View._BackGround.z = 2000f;
    }
    void Update()
    {
        if (_View._MoneyTxt != null)
        {
            _View._MoneyTxt.text = GameMag._Instant._Money.ToString();
        }
    }

    void OnEnable()
    {
        // The null check covers an OnEnable that runs before the view has bound its transition.
        if (_View._ShowIn != null)
        {
            _View._ShowIn.Play();
        }
    }

    private void OnClickItem(EventContext eventContext)
    {
        _Logic.OnClickItem(eventContext, _View._ModeList);
    }

    private void OnClickMainBtn(int btnIndex)
    {
        // Both are closed before the switch, so button 0, which has no case action, just hides
        // them.
        OnClickFriend(false);
        OnClickOptions(false);
        switch (btnIndex)
        {
            case 0:
                break;
            case 1:
                OnClickCloth();
                break;
            case 2:
                OnClickFriend(true);
                break;
            case 3:
                OnClickStore();
                break;
            case 4:
                OnClickOptions(true);
                break;
        }
    }

    private void OnClickCloth()
    {
        _Logic.ShowClothPanel(_View._Select);
    }

    private void OnClickStore()
    {
        _Logic.ShowStorePanel(_View._Select, _View._ShowOut);
    }
    private void OnClickFriend(bool isShow)
    {
        MainMneuUIManager._Instance._FriendPanel.SetActive(isShow);
    }

    private void OnClickOptions(bool isShow)
    {
        _Logic.ShowOptions(isShow);
    }

    private void OnClickAudio()
    {
        AudioManager._Instance.OnClickSoundEffect("Click");
    }

    public void ShowIntitle()
    {
        _Logic.ShowIntitle(_View._ShowIntitle);
    }

    public void OnClickIntitleButton()
    {
        _Logic.OnClickIntitleButton(_View._ShowIntitle,_View._IntitleTxt,_View._UserName);
    }
}
