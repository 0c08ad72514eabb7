/*
 * Tracks a building's or tree's hit points and, when they reach zero, swaps its Alive child for
 * its Die child and may spawn item prefabs near it. The BuildingData type picks the path, and for
 * a few objects the GameObject's name also triggers steps on GameMainPanel's NewGameMainPanel or
 * locks NewPlayer. GetHurt is the entry point; IsCreateItem and IsCreateItemDro choose drops,
 * BuildCreateItem spawns them, and ReviveTree objects are restored by a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NewBuildingAction : MonoBehaviour
{
    /// <summary>
    /// Supplies the starting hit points and the type GetHurt switches on; it must be assigned
    /// before Awake reads it.
    /// </summary>
    public BuildingData _BuildingData;

    private float _Hp;
    private GameObject _Alive;
    private GameObject _Die;
    /// <summary>
    /// 是否销毁状态
    /// </summary>
    public bool _IsDie;

    /// <summary>
    /// Each pool holds one name, so Random.Range(0, Length) always picks index 0; adding names
    /// makes the pick uniform.
    /// </summary>
    private string[] _PItemName = new string[] { "PItem_0" };     //固定掉落道具池
    private string[] _SItemName = new string[] { "SItem_0" };     //次要掉落道具池
    private string[] _TItemName = new string[] { "TItem_0" };     //倒下大树掉落道具池

    public GameObject _UIObj;

    public GameObject _NewPlayer;

    private void Awake()
    {
        // Looked up by exact name, so the prefab needs direct children called Alive and Die.
        _Alive = transform.Find("Alive").gameObject;
        _Die = transform.Find("Die").gameObject;
        _Hp = _BuildingData._BloodVolume;
        // Found by GameObject name, so these objects must exist in the scene when this building
        // wakes.
        _UIObj = GameObject.Find("GameMainPanel");
        _NewPlayer = GameObject.Find("NewPlayerManger");
    }

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void GetHurt(float hurt)
    {
        // Hit points are clamped to zero once they run out; the switch then applies the result for
        // this type, and other types are only clamped.
        _Hp -= hurt;
        if (_Hp <= 0)
        {
            _Hp = 0;
            switch (_BuildingData._BuildingType)
            {
                case BuildingType.Building_Normal:
                    // Drops are decided before the children swap; any Destroy inside is deferred
                    // to the end of the frame, so the lines below still run.
                    IsCreateItem();
                    _Alive.SetActive(false);
                    _Die.SetActive(true);
                    _IsDie = true;
                    break;
                case BuildingType.Building_NormalTree:
                    // 如果碰到第一棵树，则显示大树被破坏
                    if (this.gameObject.name == "Tree_J1")
                    {
                        _UIObj.GetComponent<NewGameMainPanel>()._Arrow7.transform.GetChild(0).gameObject.SetActive(false);
                        _UIObj.GetComponent<NewGameMainPanel>()._Arrow7.GetComponent<NewCount>()._IsCount = true;
                        _UIObj.GetComponent<NewGameMainPanel>().OnShow24();
                    }
                    _Alive.SetActive(false);
                    _Die.SetActive(true);
                    _IsDie = true;
                    break;
                case BuildingType.Building_ReviveTree:      
                    _Alive.SetActive(false);
                    _Die.SetActive(true);
                    IsCreateItemDro();
                    _IsDie = true;
                    // Starts the 60-second coroutine that restores full hit points and the Alive
                    // child.
                    Resurrection(60);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Decides drops for a fallen ReviveTree: the name picks the value given to IsDropItem, and a
    /// dropped item always comes from the tree pool.
    /// </summary>
    public void IsCreateItemDro()
    {
        if (this.gameObject.name == "Tree_A3Drop")
        {
            // Guarded by the arrow's NewCount flag, so the panel step and player freeze run only
            // the first time this tree falls; the drop check below runs every time.
            if(_UIObj.GetComponent<NewGameMainPanel>()._Arrow6.GetComponent<NewCount>()._IsCount == false)
            {
                _UIObj.GetComponent<NewGameMainPanel>()._Arrow6.transform.GetChild(0).gameObject.SetActive(false);
                _UIObj.GetComponent<NewGameMainPanel>()._Arrow6.GetComponent<NewCount>()._IsCount = true;
                _NewPlayer.GetComponent<NewPlayer>()._PlayerState._IsCanMove = false;
                _NewPlayer.GetComponent<NewPlayer>()._IsCanRota = false;
                _UIObj.GetComponent<NewGameMainPanel>().OnShow17();
            }
            bool _isDrop = Sys._Instance.IsDropItem(1.0f);
            if (_isDrop)
            {
                // Random.Range with int arguments excludes its maximum, so Range(1, 2) always
                // returns 1 and the item lands one unit along x and z from the tree.
                float _px = transform.position.x + Random.Range(1, 2);
                float _py = transform.position.y;
                float _pz = transform.position.z + Random.Range(1, 2);
                Vector3 _pos = new Vector3(_px, _py, _pz);
                Vector3 _rot = transform.eulerAngles;
                string _tname = _TItemName[Random.Range(0, _TItemName.Length)];
                BuildCreateItem(_tname, _pos, _rot);
            }
        }
        else if(this.gameObject.name == "Tree_G3")
        {
            // Unlike Tree_A3Drop, this panel step has no NewCount guard and repeats each time the
            // tree falls.
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow2.transform.GetChild(0).gameObject.SetActive(false);
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow2.GetComponent<NewCount>()._IsCount = true;
            _UIObj.GetComponent<NewGameMainPanel>().OnShow23();
            bool _isDrop = Sys._Instance.IsDropItem(0f);
            if (_isDrop)
            {
                float _px = transform.position.x + Random.Range(1, 2);
                float _py = transform.position.y;
                float _pz = transform.position.z + Random.Range(1, 2);
                Vector3 _pos = new Vector3(_px, _py, _pz);
                Vector3 _rot = transform.eulerAngles;
                string _tname = _TItemName[Random.Range(0, _TItemName.Length)];
                BuildCreateItem(_tname, _pos, _rot);
            }
        }
        else
        {
            bool _isDrop = Sys._Instance.IsDropItem(0.3f);
            if (_isDrop)
            {
                float _px = transform.position.x + Random.Range(1, 2);
                float _py = transform.position.y;
                float _pz = transform.position.z + Random.Range(1, 2);
                Vector3 _pos = new Vector3(_px, _py, _pz);
                Vector3 _rot = transform.eulerAngles;
                string _tname = _TItemName[Random.Range(0, _TItemName.Length)];
                BuildCreateItem(_tname, _pos, _rot);
            }
        }
        
    }

    /// <summary>
    /// Decides the drop for a destroyed normal building: the name picks the IsDropItem argument and
    /// any panel step, and the later branch picks the pool.
    /// </summary>
    public void IsCreateItem()
    {
        bool _isDrop;
        if (this.gameObject.name == "Building_D0")
        {
            _isDrop = Sys._Instance.IsDropItem(0f);
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow3.transform.GetChild(0).gameObject.SetActive(false);
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow3.GetComponent<NewCount>()._IsCount = true;
            _UIObj.GetComponent<NewGameMainPanel>().OnShow16();
        }
        else if(this.gameObject.name == "Building_B1")
        {
            _isDrop = Sys._Instance.IsDropItem(1f);
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow4.transform.GetChild(0).gameObject.SetActive(false);
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow4.GetComponent<NewCount>()._IsCount = true;
            _UIObj.GetComponent<NewGameMainPanel>().OnShow21();
        }
        else if (this.gameObject.name == "Building_C4")
        {
            _isDrop = Sys._Instance.IsDropItem(1f);
            _NewPlayer.GetComponent<NewPlayer>()._PlayerState._IsCanMove = false;
            _NewPlayer.GetComponent<NewPlayer>()._IsCanRota = false;
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow5.transform.GetChild(0).gameObject.SetActive(false);
            _UIObj.GetComponent<NewGameMainPanel>()._Arrow5.GetComponent<NewCount>()._IsCount = true;
            _UIObj.GetComponent<NewGameMainPanel>().OnShow22();
        }
        else
        {
            _isDrop = Sys._Instance.IsDropItem(0.2f);
        }

        if (_isDrop)
        {
            // Position and rotation are read before Destroy so the item spawns where the building
            // stood; Destroy only takes effect at frame end, so BuildCreateItem still runs.
            Vector3 _pos = transform.position;
            Vector3 _rot = transform.eulerAngles;
            if (this.gameObject.name == "Building_B1")
            {
                string _pname = _SItemName[Random.Range(0, _SItemName.Length)];
                Destroy(this.gameObject);
                BuildCreateItem(_pname, _pos, _rot);
            }
            else if (this.gameObject.name == "Building_C4")
            {
                string _pname = _PItemName[Random.Range(0, _PItemName.Length)];
                Destroy(this.gameObject);
                BuildCreateItem(_pname, _pos, _rot);
            }
            else
            {
                // For buildings without a fixed pool, a second IsDropItem call with 0.5 chooses
                // between the primary and secondary pools.
                bool _isPrimary = Sys._Instance.IsDropItem(0.5f);
                if (_isPrimary == true)
                {
                    string _pname = _PItemName[Random.Range(0, _PItemName.Length)];
                    Destroy(this.gameObject);
                    BuildCreateItem(_pname, _pos, _rot);
                }
                else
                {
                    string _sname = _SItemName[Random.Range(0, _SItemName.Length)];
                    Destroy(this.gameObject);
                    BuildCreateItem(_sname, _pos, _rot);
                }
            }
        }
    }

    /// <summary>
    /// 生产物品
    /// </summary>
    public void BuildCreateItem(string itemName,Vector3 pos,Vector3 rot)
    {
        // Loads by name from Prefabs/Item through PrefableManager; the name must match a prefab
        // there.
        GameObject tempItem = PrefableManager._Instance.LoadPrefabsItem(itemName);
        Instantiate(tempItem, pos, Quaternion.Euler(rot));
    }

    /// <summary>
    /// 增加血量的倍数
    /// </summary>
    /// <param name="hp"></param>
    public void AddHp(float hp)
    {
        Debug.Log("变巨术加血");
        // Scales the current hit points rather than adding: 40 with a factor of 2 gives 80, and a
        // later revive resets to the BuildingData value.
        _Hp *= hp;
    }

    /// <summary>
    /// 复活树木
    /// </summary>
    public void Resurrection(float timer)
    {
        StartCoroutine(ResurrectionIE(timer));
    }

    /// <summary>
    /// Waits in scaled game time, then restores the BuildingData hit points and the Alive child so
    /// the tree can be hurt again.
    /// </summary>
    IEnumerator ResurrectionIE(float timer)
    {
        yield return new WaitForSeconds(timer);
        _Hp = _BuildingData._BloodVolume;
        _Alive.SetActive(true);
        _Die.SetActive(false);
        _IsDie = false;
    }
}
