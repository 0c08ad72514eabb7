/*
 * A moving super bullet that swallows other bullets. Each non-super bullet on layer 11 it touches
 * is destroyed and its _BulletType string is queued in _InBullet, whatever its team. While
 * _KeepTime counts down, with a state panel for the owner, the queue only grows. When the
 * countdown ends, the coroutine removes the collider and sets _IsTime. Update then releases the
 * queued types as new bullets at this position with random yaw, and the object is destroyed once
 * the queue is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AntimatterGunSuperBullet : MonoBehaviour
{
    private BulletData _BulletData;
    private bool _IsTime;
    public float _KeepTime = 6f;
    /// <summary>
    /// Stores bullet-type strings rather than objects, because swallowed bullets are destroyed on
    /// capture. Repeats are kept as separate entries.
    /// </summary>
    public List<string> _InBullet = new List<string>();
    private void Start()
    {
        _BulletData = GetComponent<BulletData>();

        // A GameObject named BulletParent must exist in the scene; otherwise Find returns null and
        // .transform throws.
        transform.SetParent(GameObject.Find("BulletParent").transform);
        StartCoroutine(DestorySelfIE());
        SetShootAudio();
    }

    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))
            return;
        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName, transform.position);
    }

    private void Update()
    {
        if (_IsTime && _InBullet.Count > 0)
        {
            for(int i = 0; i < _InBullet.Count; i++)
            {
                // Only the client whose local ID matches the bullet's owner sends the creation
                // request. Every client removes the entry.
                if (_BulletData._ID == GameMag._Instant._Id)
                {
                    // Random.Range with int arguments gives a whole-number yaw from 0 to 359.
                    BulletManager._Instance.SendNetCreateObtject(_BulletData._ID, _BulletData._Team, _InBullet[i], transform.position, Quaternion.Euler(0, Random.Range(0, 360), 0));                
                }
                _InBullet.Remove(_InBullet[i]);
            }
        }
        if (_BulletData._IsCanMove)
        {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer == 11)
        {
            BulletData otherData = other.GetComponent<BulletData>();
            if (otherData._BulletLevelType != BulletLevelType.LevelSuper)
            {
                _InBullet.Add(otherData._BulletType);
                Destroy(other.gameObject);
            }  
        }
    }
    private IEnumerator DestorySelfIE()
    {
        StatePanelManager _SPM = null;
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            GameObject go = PrefableManager._Instance.LoadPrefabsUI("StatePanel");
            _SPM = Instantiate(go).GetComponent<StatePanelManager>();
            _SPM.SetType("SuperBulletIcon/" + _BulletData._BulletType, _KeepTime, false);
        }

        while (_KeepTime > 0)
        {
            yield return new WaitForSeconds(1f);//效果持续时间
            _KeepTime--;
            if(_SPM!=null)_SPM.ReSetKeeptime(_KeepTime);
        }
        if (_SPM != null) _SPM.ReSetKeeptime(0);
        // Removing the collider before setting _IsTime stops new captures, so the queue can only
        // shrink and the wait below can finish.
        Destroy(GetComponent<Collider>());
        _IsTime = true;
        yield return new WaitUntil(()=> { return _InBullet.Count <= 0; });
        Destroy(gameObject);//子弹销毁
    }
    private void DestroySelf()
    {
        StartCoroutine(DestroySelfIE());
    }
    private IEnumerator DestroySelfIE()
    {
        Destroy(GetComponent<Collider>());
        _IsTime = true;
        yield return new WaitUntil(() => { return _InBullet.Count <= 0; });
        Destroy(gameObject);//子弹销毁
    }
}
