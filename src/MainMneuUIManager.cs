/*
 * Manages the menu scene's panels. At Start it creates each panel prefab through PrefableManager,
 * parents it here, and leaves only the main menu active. Each Show method activates one panel,
 * deactivates the rest, and then places the preview player models through ShowPlayer. _Instance is
 * set in Awake so other scripts can reach this object as a singleton.
 */
using UnityEngine;

public class MainMneuUIManager : MonoBehaviour
{

    public GameObject _MainMenuPanel;
    public GameObject _ChangeRole;
    public GameObject _ClothPanel;
    public GameObject _StorePanel;
    public GameObject _FriendPanel;
    /// <summary>
    /// This class never fills these arrays, so they must come from the inspector or other code.
    /// ShowPlayer indexes them directly.
    /// </summary>
    public GameObject[] _Player = new GameObject[3];
    public Transform[] _Pos = new Transform[2];

    public static MainMneuUIManager _Instance;

    void Awake()
    {
        _Instance = this;
    }


    // Use this for initialization
    void Start()
    {

        _MainMenuPanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("MainMenuPanel"));
        _MainMenuPanel.transform.SetParent(transform);
        _ChangeRole = Instantiate(PrefableManager._Instance.LoadPrefabsUI("ChangeRole"));
        _ChangeRole.transform.SetParent(transform);
        _ChangeRole.SetActive(false);
        _ClothPanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("ClothPanel"));
        _ClothPanel.transform.SetParent(transform);
        _ClothPanel.SetActive(false);
        _StorePanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StorePanel"));
        _StorePanel.transform.SetParent(transform);
        _StorePanel.SetActive(false);
        _FriendPanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("FriendPanel"));
        _FriendPanel.transform.SetParent(transform);
        _FriendPanel.SetActive(false);
        // With isShow false the count and position are ignored and every model is hidden.
        ShowPlayer(false, 3, 0);
    }

    public void ShowMainMenuPanel()
    {
        _MainMenuPanel.SetActive(true);
        _ChangeRole.SetActive(false);
        _ClothPanel.SetActive(false);
        _StorePanel.SetActive(false);
        _FriendPanel.SetActive(false);
        ShowPlayer(false, 3, 0);
    }

    public void ShowClothPanel()
    {
        _MainMenuPanel.SetActive(false);
        _ChangeRole.SetActive(false);
        _ClothPanel.SetActive(true);
        _StorePanel.SetActive(false);
        _FriendPanel.SetActive(false);
        ShowPlayer(true, 1, 1);
    }

    public void ShowStorePanel()
    {
        _MainMenuPanel.SetActive(false);
        _ChangeRole.SetActive(false);
        _ClothPanel.SetActive(false);
        _StorePanel.SetActive(true);
        _FriendPanel.SetActive(false);
        ShowPlayer(true, 1, 2);
    }

    public void ShowChangeRolePanel()
    {
        _MainMenuPanel.SetActive(false);
        _ChangeRole.SetActive(true);
        _ClothPanel.SetActive(false);
        _StorePanel.SetActive(false);
        _FriendPanel.SetActive(false);
        // Each listed scene gets the same layout: one model at anchor 0. Any other scene name
        // leaves the models as they were.
        switch (GameMag.SelectScene())
        {
            case "OneSampleScene":
                ShowPlayer(true, 1, 0);
                break;
            case "SampleScene":
                ShowPlayer(true, 1, 0);
                break;
            case "OneAndOneScene":
                ShowPlayer(true, 1, 0);
                break;
            case "SoloOneSampleScene":
                ShowPlayer(true, 1, 0);
                break;
        }
    }

    /// <summary>
    /// Shows the first count models, resetting their rotation, and moves only model 0 to
    /// _Pos[posIndex]. Hiding turns every model off. Showing never hides extra models, e.g.
    /// ShowPlayer(true, 1, 1) places model 0 at _Pos[1] and leaves models 1 and 2 as they were.
    /// posIndex must be below _Pos.Length and count no more than _Player.Length.
    /// </summary>
    public void ShowPlayer(bool isShow, int count, int posIndex)
    {
        if (isShow)
        {
            for (int i = 0; i < count; i++)
            {
                if (i==0)
                {
                    _Player[i].transform.localPosition = _Pos[posIndex].localPosition;
                }
                _Player[i].transform.localEulerAngles = Vector3.zero;
                _Player[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < _Player.Length; i++)
            {
                _Player[i].SetActive(false);
            }
        }
    }
}
