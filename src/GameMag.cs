/*
 * Holds scene names and per-player values such as money, id and team, plus a day stamp used to
 * spot the first win of a new day, which FirstWin reports through NetEvent.
 */
using UnityEngine;

public class GameMag : MonoBehaviour
{
    //记录当前场景
    public static string _ModelSceneName = "NewPlayerScene";
    public static string _LogoScene = "LogoScene";
    public static string _SceneLogin = "SceneLogin";
    public static string _MainMenu = "MainMenu";
    public static string _NewPlayerScene = "NewPlayerScene";
    public static string _SampleScene = "SampleScene";
    public static string _OneAndOneScene = "OneAndOneScene";
    public static string _OneSampleScene = "OneSampleScene";
    public static string _SoloOneSampleScene = "SoloOneSampleScene";

    /// <summary>
    /// Set in Start, not Awake, so it stays null until this component's Start has run.
    /// </summary>
    public static GameMag _Instant;

    public int _Money = 0;
    public string _Id = "Player";
    public string _Team = string.Empty;
    public string _NickName = string.Empty;
    public GameObject _RoleObj;

    public int _LastDay;
    public int _Today;

    public bool _IsCanEnter3V3;

    void Start () {
        _Instant = this;
        // Reads the local date as an eight-digit number, year then month then day, so two days
        // compare as plain integers.
        _Today = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
    }

    /// <summary>
    /// 设置是否能进3V3游戏
    /// </summary>
    /// <param name="iscanenter">If set to <c>true</c> iscanenter.</param>
    public void SetIsCanEnter3V3(bool iscanenter)
    {
        _IsCanEnter3V3 = iscanenter;
    }

    /// <summary>
    /// 设置当前场景
    /// </summary>
    /// <param name="sName">S name.</param>
    public void SetCurrentScene(string sName)
    {
        _ModelSceneName = sName;
    }

    /// <summary>
    /// 得到当前场景的名称
    /// </summary>
    public static string SelectScene()
    {
        return _ModelSceneName;
    }

    /// <summary>
    /// Returns true only while _LastDay differs from _Today; it then stores today and sends it as
    /// an UpdateDateTime message, so later calls on the same day return false.
    /// </summary>
    public bool FirstWin()
    {
        if(_LastDay != _Today)
        {
            _LastDay = _Today;
            NetEvent._Instant.SendData(new object[] { "UpdateDateTime", _Today });
            return true;
        }
        return false;
    }
}
