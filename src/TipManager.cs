/*
 * Shows text tips by instantiating the TipUIPanel prefab into one of four slots, center, down, up
 * and game, destroying the slot's previous panel first. The prefab is loaded in Start, which
 * relies on PrefableManager having run Awake.
 */
using UnityEngine;

public class TipManager : MonoBehaviour
{
    public static TipManager _Instance;

    private GameObject _TipUIPanelPre;
    private GameObject _TipCenter;
    private GameObject _TipGame;
    private GameObject _TipDown;
    private GameObject _TipUp;

    void Start () {
        _Instance = this;
        _TipUIPanelPre = PrefableManager._Instance.LoadPrefabsUI("TipUIPanel");
    }

    public void ShowTip(string tipText)
    {
        if (_TipCenter != null)
        {
            Destroy(_TipCenter);
        }
        _TipCenter = Instantiate(_TipUIPanelPre);
        // Center, down and up panels are moved 15 units toward negative z; game tips keep the
        // prefab position.
        _TipCenter.transform.position += new Vector3(0f, 0f, -15f);
        _TipCenter.GetComponent<TipPanelManager>().TipCenter(tipText);
    }

    public void ShowTipDown(string tipText)
    {
        if (_TipDown != null)
        {
            Destroy(_TipDown);
        }
        _TipDown = Instantiate(_TipUIPanelPre);
        _TipDown.transform.position += new Vector3(0f, 0f, -15f);
        _TipDown.GetComponent<TipPanelManager>().TipDown(tipText);
    }

    public void ShowTipUp(string tipText)
    {
        if (_TipUp != null)
        {
            Destroy(_TipUp);
        }
        _TipUp = Instantiate(_TipUIPanelPre);
        _TipUp.transform.position += new Vector3(0f, 0f, -15f);
        _TipUp.GetComponent<TipPanelManager>().TipUp(tipText);
    }

    public void ShowGameTip(string id, string tipText)
    {
        // Shows the tip only for the local player: a null GameMag or an id other than _Id skips
        // it.
        if (GameMag._Instant == null || id != GameMag._Instant._Id)
        {
            return;
        }
        if (_TipGame != null)
        {
            Destroy(_TipGame);
        }
        _TipGame = Instantiate(_TipUIPanelPre);
        _TipGame.GetComponent<TipPanelManager>().TipGame(tipText);
    }

    /// <summary>
    /// This overload has no id check and always replaces the game tip.
    /// </summary>
    public void ShowGameTip(string tipText)
    {
        if (_TipGame != null)
        {
            Destroy(_TipGame);
        }
        _TipGame = Instantiate(_TipUIPanelPre);
        _TipGame.GetComponent<TipPanelManager>().TipGame(tipText);
    }
}
