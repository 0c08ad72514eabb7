/*
 * Makes a player's model flicker. One second after Start, it collects the skin, face, the weapon's
 * first child and each non-null attached part from PlayerOptions. After that, every frame hides
 * them for the first 0.3 of each elapsed second and shows them for the rest. The list is empty
 * until the collection runs, so Update toggles nothing before then.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowHidePlayer : MonoBehaviour
{
    /// <summary>
    /// Seconds accumulated since the first Update; only its fractional part is used.
    /// </summary>
    float shake = 0;
    PlayerOptions _PlayerOptions;
    public List<GameObject> _GameObjectList = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        _PlayerOptions = GetComponent<PlayerOptions>();
        // Runs one second later, so PlayerOptions' skin, face and parts must exist by then or the
        // lookups throw.
        Invoke("AddGameObjectList", 1f);
    }

    // Update is called once per frame
    void Update()
    {
        shake += Time.deltaTime;
        // Example: shake 2.2 has remainder 0.2, so the parts are hidden. At 2.5 the remainder is
        // 0.5, so they are shown.
        if (shake % 1 > 0.3f)
        {
            Show(true);
        }
        else
        {
            Show(false);
        }
    }
    public void Show(bool isShow)
    {
        FindClothSetShow(isShow);

    }
    public void FindClothSetShow(bool isShow)
    {
        for(int i = 0; i < _GameObjectList.Count; i++)
        {
            _GameObjectList[i].SetActive(isShow);
        }
    }
    public void AddGameObjectList()
    {
        // Clearing first means a repeated call rebuilds the list without duplicates.
        _GameObjectList.Clear();
        _GameObjectList.Add(_PlayerOptions._Skin.gameObject);
        _GameObjectList.Add(_PlayerOptions._Face.gameObject);
        if (_PlayerOptions._PlayerParts._Weapon!=null)
            _GameObjectList.Add(_PlayerOptions._PlayerParts._Weapon.transform.GetChild(0).gameObject);
        AddNotEmpty(_PlayerOptions._PlayerParts._WeaponLeftAcc);//武器2
        AddNotEmpty(_PlayerOptions._PlayerParts._Hair);//头发
        AddNotEmpty(_PlayerOptions._PlayerParts._Hat);//帽子
        AddNotEmpty(_PlayerOptions._PlayerParts._BackAcc);//背饰
        AddNotEmpty(_PlayerOptions._PlayerParts._OverHeadAcc);//头顶
        AddNotEmpty(_PlayerOptions._PlayerParts._LeftHandAcc);//左手饰
        AddNotEmpty(_PlayerOptions._PlayerParts._RightHandAcc);//右手饰
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRUAcc);//1
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRDAcc);//2
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLUAcc);//3
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLDAcc);//4
        AddNotEmpty(_PlayerOptions._PlayerParts._WaistDCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._WaistUCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRUCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmRDCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLUCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._ArmLDCloth);
        AddNotEmpty(_PlayerOptions._PlayerParts._BackCloth);
    }
    //增加非空GameObejct
    public void AddNotEmpty(GameObject go)
    {
        if (go != null)
        {
            _GameObjectList.Add(go);
        }
    }
}
