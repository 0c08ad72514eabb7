/*
 * Instantiates one UI prefab per name in _UIPanelStr at Start, each loaded through
 * PrefableManager.
 */
using UnityEngine;

public class CreateUI : MonoBehaviour {

    public string[] _UIPanelStr = new string[1];
	// Use this for initialization
	void Start () {

        for (int i = 0; i < _UIPanelStr.Length; i++)
        {
            GameObject.Instantiate(PrefableManager._Instance.LoadPrefabsUI(_UIPanelStr[i]));
        }
	}
}
