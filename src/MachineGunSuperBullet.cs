/*
 * Runs a timed super bullet that teleports what it touches. Start moves it under the BulletParent
 * object and picks a per-scene radius. If the child Pos lies at or beyond that radius from the
 * origin on the XZ plane, Start moves Pos back. Players entering the trigger have their root moved
 * to the X and Z of Pos, layer-11 bullets are moved the same way, and a one-second countdown
 * destroys the object at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MachineGunSuperBullet : MonoBehaviour
{
    Transform _Pos;//子物体的transform 
    Transform _FackPos;
    BulletData _BulletData;//子弹脚本
    public float _DestroyTime = 10;//摧毁时间
    /// <summary>
    /// Radius limit; it stays 100 in any scene not named in the switch.
    /// </summary>
    private float _MaxDis = 100;

    void Start()
    {
        _BulletData = GetComponent<BulletData>();

        _Pos = transform.Find("Pos").transform;
        _FackPos = transform.Find("FackPos").transform;
        transform.SetParent(GameObject.Find("BulletParent").transform);

        StartCoroutine(DestorySelfIE());

        
        //计算子弹击中地点
        switch(GameMag.SelectScene())
        {
            case "SampleScene":
                _MaxDis = 70;
                break;
            case "OneSampleScene":
            case "SoloOneSampleScene":
                _MaxDis = 40;
                break;
            case "OneAndOneScene":
                _MaxDis = 28;
                break;
        }
        // Distance on the XZ plane, ignoring height.
        float _Dis = Vector3.Distance(Vector3.zero, new Vector3(_Pos.position.x, 0, _Pos.position.z));
       
        if (_Dis >= _MaxDis)
        {
            // Mirrors Pos through the origin and drops it to height 0.
            _Pos.position = new Vector3(-_Pos.position.x, 0, -_Pos.position.z);
            _Dis = Vector3.Distance(Vector3.zero, new Vector3(_Pos.position.x, 0, _Pos.position.z));

            if (_Dis >= _MaxDis)
            {
                // For example, a distance of 78 with a limit of 70 gives 8, so Pos moves 13 units
                // along the forward axis of FackPos.
                float _PosZ = _Dis - _MaxDis;
                _Pos.position = _FackPos.rotation * new Vector3(0, 0, _PosZ+5) + _Pos.position;
            }
        }
        
    }

    private void OnTriggerEnter(Collider other)
    {
        //击中敌人
        if (other.tag == "PlayerModelTag")
        {
            // The player's root is moved, keeping its current height.
            other.transform.parent.position = new Vector3(_Pos.position.x, other.transform.position.y, _Pos.position.z);
            SetShootAudio();
        }
        //击中子弹
        if (other.gameObject.layer == 11)
        {
            other.transform.position = new Vector3(_Pos.position.x, other.transform.position.y, _Pos.position.z);
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(GetComponent<BulletData>()._AudioShootName))
            return;
        else
            AudioManager._Instance.BattleSoundEffect(GetComponent<BulletData>()._AudioShootName, transform.position);
    }

    IEnumerator DestorySelfIE()
    {
        StatePanelManager _SPM = null;
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            _SPM=Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel")).GetComponent<StatePanelManager>();

            _SPM.SetType("SuperBulletIcon/" + _BulletData._BulletType, _DestroyTime, false);
        }
        
        // Counts down by 1 each second, so the default 10 lasts about ten seconds. The panel only
        // exists for the local player's bullet.
        while (_DestroyTime>0)
        {
            yield return new WaitForSeconds(1);
            _DestroyTime--;

            if (_SPM != null)
            {
                _SPM.ReSetKeeptime(_DestroyTime);
            }
        }

        if (_SPM != null)
        {
            _SPM.ReSetKeeptime(0);
        }
        Destroy(this.gameObject);
    }
}
