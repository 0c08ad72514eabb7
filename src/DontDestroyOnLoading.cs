/*
 * Keeps this object, the scene object named AudioManager, and freshly instantiated OptionsPanel
 * and CostumeChange prefabs alive across scene loads.
 */
using UnityEngine;
using DG.Tweening;

public class DontDestroyOnLoading : MonoBehaviour
{
    GameObject _Audio;

    GameObject _OptionsPanel;
    GameObject _CostumeChange;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Found by name, so AudioManager must already be in the scene when this Awake runs.
        _Audio = GameObject.Find("AudioManager");
        DontDestroyOnLoad(_Audio);
    }

    void Start()
    {
        //加载 OptionsPanel界面
        _OptionsPanel = Instantiate(PrefableManager._Instance.LoadPrefabsUI("OptionsPanel"));
        DontDestroyOnLoad(_OptionsPanel);
        _CostumeChange = Instantiate(PrefableManager._Instance.LoadPrefabsOther("CostumeChange"));
        DontDestroyOnLoad(_CostumeChange);
    }
}
