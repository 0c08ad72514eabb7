/*
 * Runs the in-match HUD of a FairyGUI panel and a scripted tutorial that advances by setting page
 * indexes on the BkgBtn controller. Start fills every UI and scene reference by name, wires the
 * click handlers, opens page 2 and freezes game time. Tip handlers then switch pages, many through
 * coroutines that step through pages two seconds apart, return to page 0 and let the player rotate
 * and move again. Several of those coroutines end in CloseTipss, which starts the final sequence
 * once all six arrow objects report counted. The remaining public methods update HP, cooling, item
 * icons and results, and track press and cancel state for the super skill button.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;
using System.Collections;

public class NewGameMainPanel : MonoBehaviour
{
    public GComponent _This;
    public GButton _OptionsButton;
    public GButton _CancelButton;
    public GButton _SuperSkillButton;
    public GButton _DashBtn;
    public GLoader _CoolingLoader;
    public GButton _ItemButton;
    public GTextField _HpText;
    public GTextField _CoolingText;
    public GObject _ResultBG;
    public Controller _CtrlBkgBtn;
    public GButton _BtnBottom;
    public GButton _BtnTop;
    public GButton _BtnBase;
    public GButton _BtnShowEnemy;
    public GButton _BtnWarn;
    public GButton _BtnTop1;
    public GButton _BtnBad;
    public GButton _BtnCloseG;

    /// <summary>
    /// Set to true when OnShow17 opens tutorial page 17.
    /// </summary>
    public bool _IsShoot;

    public GObject _UseItem;

    public Controller _CancelConButton;
    public Controller _SuperSkillConButton;
    public Controller _CoolingCon;
    public Controller _ShowCancelCon;
    public Controller _ShowResultCon;
    public Controller _ShowDashCon;
    
    public GameObject _EnemyObj;
    public GameObject _OwnObj;
    public GameObject _Arrow1;
    public GameObject _Arrow2;
    public GameObject _Arrow3;
    public GameObject _Arrow4;
    public GameObject _Arrow5;
    public GameObject _Arrow6;
    public GameObject _Arrow7;

    /// <summary>
    /// The array lengths decide how many children InitGame looks up: FH_0 and FH_1 here, and EH_0
    /// to EH_2 for enemies.
    /// </summary>
    public GButton[] _FriendHBtn = new GButton[2];
    public GButton[] _EnemyHBtn = new GButton[3];

    private GameObject _ItemObj;
    /// <summary>
    /// Touch state for the super skill button: cancel is true while the drag sits on the cancel
    /// area, click is true from touch begin until touch end.
    /// </summary>
    private bool _IsCancelSkill;
    private bool _IsClickSkill;

    private GameObject _OptionsPanel;

    /// <summary>
    /// Set in Awake to the most recently awakened panel, so if several exist the last one wins.
    /// </summary>
    public static NewGameMainPanel _Instance;

    /// <summary>
    /// Not assigned anywhere in this class, so it must be set from outside before any handler or
    /// coroutine that calls the player runs.
    /// </summary>
    public NewPlayer _NewPlayer;

    void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// Every field used by the other methods is filled here, so nothing else works until Start has
    /// called this.
    /// </summary>
    void InitGame()
    {
        _ItemObj = GameObject.Find("Item");
        _This = GetComponent<UIPanel>().ui;
        _OptionsButton = _This.GetChild("OptionsButton").asButton;
        _CancelButton = _This.GetChild("CancelButton").asButton;
        _CancelConButton = _CancelButton.GetController("button");
        _CtrlBkgBtn = _This.GetController("BkgBtn");
        _BtnBottom = _This.GetChild("BtnBottom").asButton;
        _BtnTop = _This.GetChild("btnTop").asButton;
        _BtnBase = _This.GetChild("btnBase").asButton;
        _BtnShowEnemy = _This.GetChild("btnEnemy").asButton;
        _BtnWarn = _This.GetChild("btnWarn").asButton;
        _BtnBad = _This.GetChild("BtnBad").asButton;
        _BtnCloseG = _This.GetChild("ButCloseG").asButton;
        for (int i = 0; i < _FriendHBtn.Length; i++)
        {
            // Builds child names from the loop index, for example i = 1 gives "FH_1".
            _FriendHBtn[i] = _This.GetChild("FH_" + i.ToString()).asButton;
        }
        for (int i = 0; i < _EnemyHBtn.Length; i++)
        {
            _EnemyHBtn[i] = _This.GetChild("EH_" + i.ToString()).asButton;
        }
        _SuperSkillButton = _This.GetChild("SuperBulletButton").asButton;
        _CoolingLoader = _This.GetChild("CoolingLoader").asLoader;
        _ItemButton = _This.GetChild("ItemButton").asButton;
        _HpText = _This.GetChild("Hp").asTextField;
        _CoolingCon= _This.GetController("Cooling");
        _CoolingText = _This.GetChild("CoolingText").asTextField;
        _ShowCancelCon = _This.GetController("ShowCancel");
        _SuperSkillConButton = _SuperSkillButton.GetController("button");
        _ShowResultCon = _This.GetController("ShowResult");
        _ResultBG = _This.GetChild("ResultBG");
        _EnemyObj = GameObject.Find("PlayerMangerEenemy");
        _BtnTop1 = _This.GetChild("btnTop1").asButton;
       _OwnObj= GameObject.Find("NewPlayerManger");
        _Arrow1 = GameObject.Find("Arrow1");
        _Arrow2 = GameObject.Find("Arrow2");
        _Arrow3 = GameObject.Find("Arrow3");
        _Arrow4 = GameObject.Find("Arrow4");
        _Arrow5 = GameObject.Find("Arrow5");
        _Arrow6 = GameObject.Find("Arrow6");
        _Arrow7 = GameObject.Find("Arrow7");
        _ShowDashCon = _This.GetController("ShowDash");
        // Hides the dash page until something selects another index.
        _ShowDashCon.selectedIndex = 0;
        _DashBtn = _This.GetChild("DashBtn").asButton;
        _UseItem = _This.GetChild("UseItem");
    }

    void Start()
    {
        InitGame();
        // Keeps Arrow1's first child hidden until OnShowBaseStudent turns it on.
        _Arrow1.transform.GetChild(0).gameObject.SetActive(false);
        _ItemButton.onClick.Add(OnItemClick);
        _ResultBG.onClick.Add(OnShowResultClick);
        _BtnBottom.onClick.Add(OnShowButtomTips);
        _BtnTop.onClick.Add(OnShowTopTips);
        _BtnBase.onClick.Add(OnShowBaseStudent);
        _BtnShowEnemy.onClick.Add(OnCloseShowEnemy);
        _BtnWarn.onClick.Add(OnCloseShowWarn);
        _BtnTop1.onClick.Add(OnCloseTop1);
        _BtnBad.onClick.Add(OnCloseBad);
        _BtnCloseG.onClick.Add(OnCloseGame);
        _OptionsButton.onClick.Add(OnOptionsClick);
        SetSuperSkillLoader();
        // Opens the tutorial on page 2 with time stopped; WaitForSeconds runs on scaled time, so
        // the coroutines below stall while timeScale is 0.
        _CtrlBkgBtn.selectedIndex = 2;
        Time.timeScale = 0;
        _DashBtn.onClick.Add(OnClickSquat);
    }

    /// <summary>
    /// Reads the NewCount flag on Arrow2 to Arrow7 and starts ShowGan only when all six are true;
    /// if any is false nothing happens.
    /// </summary>
    public void CloseTipss()
    {
        bool one = _Arrow2.GetComponent<NewCount>()._IsCount;
        bool two = _Arrow3.GetComponent<NewCount>()._IsCount;
        bool three = _Arrow4.GetComponent<NewCount>()._IsCount;
        bool four = _Arrow5.GetComponent<NewCount>()._IsCount;
        bool five = _Arrow6.GetComponent<NewCount>()._IsCount;
        bool six = _Arrow7.GetComponent<NewCount>()._IsCount;
        if (one&&two&&three&&four&&five&&six)
        {
            ShowGan();
        }
       
    }

    /// <summary>
    /// Page 31 is set without a timer; nothing in this class moves on from it.
    /// </summary>
    public void ShowGameOVE()
    {
        _CtrlBkgBtn.selectedIndex = 31;
      
    }

    public void OnCloseGame()
    {
        // Forces a garbage collection before loading MainMenu, which unloads this scene and this
        // panel.
        System.GC.Collect();
        SceneManager.LoadScene("MainMenu");

    }

    public void OnShowCloseGame()
    {
        StartCoroutine(CloseGameE());
    }

    /// <summary>
    /// Shows pages 32 to 35 two seconds apart, then loads MainMenu about ten seconds after it
    /// starts.
    /// </summary>
    IEnumerator CloseGameE()
    {
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 32;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 33;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 34;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 35;
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("MainMenu");
    }

    public void ShowGan()
    {
        StartCoroutine(ShowGanD());
    }

    /// <summary>
    /// Waits five seconds, shows pages 28 to 30 two seconds apart, clears the overlay, then sets
    /// the enemy's _IsCan to false and _IsShoot to true.
    /// </summary>
    IEnumerator ShowGanD()
    {
        yield return new WaitForSeconds(5f);
        _CtrlBkgBtn.selectedIndex = 28;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 29;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 30;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 0;
        _EnemyObj.GetComponent<NewEnemy>()._IsCan = false;
        _EnemyObj.GetComponent<NewEnemy>()._IsShoot = true;
    }

    public void OnCloseTop1()
    {
        // Page 1 is used only here, after the btnTop1 button.
        _CtrlBkgBtn.selectedIndex = 1;
    }

    /// <summary>
    /// OnShow24 and OnShow23 differ only in page (27 or 26) and share the two-second close in
    /// ClsoeShow21.
    /// </summary>
    public void OnShow24()
    {
        _CtrlBkgBtn.selectedIndex = 27;
        StartCoroutine(ClsoeShow21());
    }

    public void OnShow23()
    {
        _CtrlBkgBtn.selectedIndex = 26;
        StartCoroutine(ClsoeShow21());
    }

    public void OnShow22()
    {
        // Turns on the second child of the Item object found in InitGame.
        _ItemObj.transform.GetChild(1).gameObject.SetActive(true);
        StartCoroutine(OnCloseShow22());
    }

    IEnumerator OnCloseShow22()
    {
        _CtrlBkgBtn.selectedIndex = 25;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 0;
        // Runs after page 25 has shown for two seconds, so the player is held until the tip
        // closes.
        _NewPlayer.GetComponent<NewPlayer>()._IsCanRota = true;
        _NewPlayer.GetComponent<NewPlayer>()._PlayerState._IsCanMove = true;
        CloseTipss();
    }

    public void OnShow21()
    {
        // Only reveals the Item object's first child; it changes no page and starts no timer.
        _ItemObj.transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Shared close for pages 26 and 27: back to page 0 after two seconds, then the arrow check.
    /// </summary>
    IEnumerator ClsoeShow21()
    {
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 0;
        CloseTipss();
    }
    public void OnShow17()
    {

        // Pages 17, 18, 19 and 20 follow two seconds apart, so this tip takes about eight seconds
        // before the player is released.
        _CtrlBkgBtn.selectedIndex = 17;
        _IsShoot = true;
        StartCoroutine(CloseShow17());
    }

    IEnumerator CloseShow17()
    {
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 18;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 19;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 20;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 0;
        _NewPlayer.GetComponent<NewPlayer>()._IsCanRota = true;
        _NewPlayer.GetComponent<NewPlayer>()._PlayerState._IsCanMove = true;
        CloseTipss();

    }

    public void OnShow16()
    {
        // Page 16 closes after two seconds without touching player movement.
        _CtrlBkgBtn.selectedIndex = 16;
        StartCoroutine(CloseShow16());
    }

    IEnumerator CloseShow16()
    {
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 0;
        CloseTipss();
    }

    public void OnShowHurt()
    {
        // Shows page 7, then CloseTips steps through 12 to 15 and returns to 0 about ten seconds
        // later.
        _CtrlBkgBtn.selectedIndex = 7;
        StartCoroutine(CloseTips());
    }

    IEnumerator CloseTips()
    {
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 12;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 13;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 14;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 15;
        yield return new WaitForSeconds(2f);
        _CtrlBkgBtn.selectedIndex = 0;
        _NewPlayer.GetComponent<NewPlayer>()._IsCanRota = true;
        _NewPlayer.GetComponent<NewPlayer>()._PlayerState._IsCanMove = true;

        // Turns on the first child of each arrow that CloseTipss later checks, so their NewCount
        // flags can start to matter.
        _Arrow2.transform.GetChild(0).gameObject.SetActive(true);
        _Arrow3.transform.GetChild(0).gameObject.SetActive(true);
        _Arrow4.transform.GetChild(0).gameObject.SetActive(true);
        _Arrow5.transform.GetChild(0).gameObject.SetActive(true);
        _Arrow6.transform.GetChild(0).gameObject.SetActive(true);
        _Arrow7.transform.GetChild(0).gameObject.SetActive(true);
    }

    public void HaHa()
    {
        // Page 6 stays for about 3.5 seconds; the player is stopped with NotMove half a second in.
        _CtrlBkgBtn.selectedIndex = 6;
        StartCoroutine(CloseHa());
    }

    IEnumerator CloseHa()
    {
        yield return new WaitForSeconds(0.5f);
        _NewPlayer.GetComponent<NewPlayer>().NotMove();
        yield return new WaitForSeconds(3f);
        _CtrlBkgBtn.selectedIndex = 0;
    }


    public void OnCloseShowWarn()
    {
        // Resumes time and turns enemy shooting off, unlike OnCloseBad, which turns it on.
        _CtrlBkgBtn.selectedIndex = 0;
        Time.timeScale = 1;
        _EnemyObj.GetComponent<NewEnemy>()._IsShoot = false;
    }

    public void OnShowElude()
    {
        _CtrlBkgBtn.selectedIndex = 5;
        // Destroys the scene object named "Right1" at once, in addition to showing page 5.
        Destroy(GameObject.Find("Right1"), 0);
        
        
    }

    /// <summary>
    /// Shows page 4, removes Arrow1 and the minimap sprite, and freezes time until a later handler
    /// sets timeScale back to 1.
    /// </summary>
    public void OnShowEnemy()
    {
        _CtrlBkgBtn.selectedIndex = 4;
        GameObject miniMap = GameObject.Find("MiniMapSprite");
        Destroy(_Arrow1, 0);
        DestroyObject(miniMap, 0);
        Time.timeScale = 0;
    }

    public void OnCloseShowEnemy()
    {
        // The enemy button does not resume time; it only moves to page 11.
        _CtrlBkgBtn.selectedIndex = 11;
    }

    public void OnCloseBad()
    {
        // Resumes time and lets the enemy shoot.
        Time.timeScale = 1;
        _CtrlBkgBtn.selectedIndex = 0;
        _EnemyObj.GetComponent<NewEnemy>()._IsShoot = true;
    }

    public void OnShowButtomTips()
    {
        _CtrlBkgBtn.selectedIndex = 3;
    }


    public void OnShowTopTips()
    {
        _CtrlBkgBtn.selectedIndex = 9;
    }

    public void OnShowBaseStudent()
    {
        // Shows page 10, turns on Arrow1's first child and resumes time.
        _CtrlBkgBtn.selectedIndex = 10;
        _Arrow1.transform.GetChild(0).gameObject.SetActive(true);
        Time.timeScale = 1;
    }

    /// <summary>
    /// These parameterless wrappers pass in the controllers filled by InitGame.
    /// </summary>
    public void OnSuperButtonTouchBegin()
    {
        OnSuperButtonTouchBegin(_ShowCancelCon);
    }

    public void OnSuperButtonTouchMove()
    {
        OnSuperButtonTouchMove(_CancelConButton);
    }

    public void OnSuperButtonTouchEnd()
    {
        OnSuperButtonTouchEnd(_ShowCancelCon);
    }

    public void ShowResult(int index)
    {
        _ShowResultCon.selectedIndex = index;
    }

    public void SetSuperSkillLoader()
    {
        // Both the button icon and the cooling loader get the same fixed machine gun path.
        _SuperSkillButton.icon = "Textures/SuperBulletIcon/MachineGun";
        _CoolingLoader.url = "Textures/SuperBulletIcon/MachineGun";
    }

    public void SetItemLoader(string iconPath)
    {
        // "NULL" or an empty string hides the item-use marker; iconPath becomes null, which
        // string.Format writes as empty, so the icon is "Textures/ItemIcon/". "Potion" would give
        // "Textures/ItemIcon/Potion".
        if (iconPath == "NULL" || iconPath == string.Empty)
        {
            iconPath = null;
            _UseItem.visible = false;
        }
        else
        {
            _UseItem.visible = true;
        }
        _ItemButton.icon = string.Format("Textures/ItemIcon/{0}", iconPath);
    }

    public void CoolingDown(int index, float value, string valueStr)
    {
        // index picks the cooling page, value is written to the loader's fill amount, and valueStr
        // is shown as text.
        _CoolingCon.selectedIndex = index;
        _CoolingLoader.fillAmount = value;
        _CoolingText.text = valueStr;
    }

    public void SetCurrentHp(float hp)
    {
        // Writes the default float text, so 75.5f shows as "75.5".
        _HpText.text = hp.ToString();
    }
    public void OnItemClick()
    {
        _NewPlayer.PlayerItem();
    }

    public void OnSuperButtonTouchEnd(Controller showCancel)
    {
        // Fires only if the press began here and the drag did not end on cancel; both flags and
        // the cancel overlay are then reset whichever way it goes.
        if (!_IsCancelSkill && _IsClickSkill)
        {
            _NewPlayer.PlayerSuperBulletShoot();
        }
        _IsCancelSkill = false;
        _IsClickSkill = false;
        showCancel.selectedIndex = 0;
    }

    public void OnSuperButtonTouchBegin(Controller showCancel)
    {
        // Page 1 shows the cancel area while the finger is down.
        showCancel.selectedIndex = 1;
        _IsClickSkill = true;
    }

    public void OnSuperButtonTouchMove(Controller cancelButton)
    {
        _IsClickSkill = true;
        // Page 2 of the cancel button's controller counts as being over cancel; dragging back off
        // clears the flag, so the release fires again.
        if (cancelButton.selectedIndex == 2)
        {
            _IsCancelSkill = true;
        }
        else
        {
            _IsCancelSkill = false;
        }
    }

    /// <summary>
    /// Exposes the current touch flags; both read false once a touch has ended.
    /// </summary>
    public bool IsCancelBool()
    {
        return _IsCancelSkill;
    }

    public bool IsClickSkillBool()
    {
        return _IsClickSkill;
    }


    public void OnShowResultClick()
    {
        // Sends "LeaveFirght" through NetEvent before loading the ChangeRole scene.
        NetEvent._Instant.SendData("LeaveFirght");
        SceneManager.LoadScene("ChangeRole");
    }

    public void OnOptionsClick()
    {
        // Searches the scene for the first OptionsPanelManager on each click.
        FindObjectOfType<OptionsPanelManager>().ShowOptionsPanel(3);
    }

    public void OnClickSquat()
    {
        _NewPlayer.NewPlayerDash();
    }

    public void NewCoolingDownDash(int index, float value, string valueStr)
    {
        // Looks up the dash button's CoolingCon controller and icon loader on every call rather
        // than caching them.
        _DashBtn.GetController("CoolingCon").selectedIndex = index;
        _DashBtn.text = valueStr;
        GLoader _DashCoolingLoader = _DashBtn.GetChild("icon").asLoader;
        _DashCoolingLoader.fillAmount = value;
    }
}
