/*
 * Makes a timed super bullet. On Start it reparents itself to its owner's shoot point, starts a
 * one-second countdown that shows a status panel for the local player's own bullet, and plays its
 * shoot sound. While it is alive, it destroys enemy bullets that enter its trigger within _Angle
 * degrees of its forward direction. It destroys itself when the countdown ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MASASSuperBullet : MonoBehaviour
{
    BulletData _BulletData;
    Transform _Parent;
    public float _Angle=90;
    /// <summary>
    /// DestorySelfIE counts this down in whole seconds, and it is also the status panel's starting
    /// time.
    /// </summary>
    public float _KeepTime=5;

    // Use this for initialization
    void Start ()
    {
        _BulletData = GetComponent<BulletData>();

        FindOwn();
        StartCoroutine(DestorySelfIE());
        SetShootAudio();
    }

    private void FindOwn()
    {
        // The owner may have died or left before the bullet spawned; then it stays where it is.
        if (BattleManager._Instance != null && BattleManager._Instance.GetSameIDPlayer(_BulletData._ID) != null)
        {
            // Assumes the owner player has PlayerRotation/ShootPosition.
            _Parent = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID).transform.Find("PlayerRotation/ShootPosition");
            this.transform.SetParent(_Parent);
            // Zeroing the local position after SetParent snaps the bullet onto the shoot point.
            transform.localPosition=Vector3.zero;
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    private void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))
            return;
        else
            AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName, transform.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 11)//撞到子弹
        {
            BulletData bullt = other.GetComponent<BulletData>();
            if (bullt!=null && bullt._Team != _BulletData._Team)//敌方子弹
            {
                Vector3 tempVector3 = other.transform.position - this.transform.position;//计算角度
                // Vector3.Angle returns 0 to 180, so the default 90 accepts bullets anywhere in
                // the front half, and 180 would accept every direction.
                float _HitAngle = Vector3.Angle(tempVector3, this.transform.forward);

                if (_HitAngle <= _Angle)
                {
                    AudioManager._Instance.BattleSoundEffect("ting", transform.position);
                    Destroy(other.gameObject);
                }
            }
        }
    }

    IEnumerator DestorySelfIE()
    {
        StatePanelManager _SPM=null;
        // Only the local player's bullet gets a status panel. For others _SPM stays null and the
        // panel updates are skipped.
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            _SPM=Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel")).GetComponent<StatePanelManager>();

            _SPM.SetType("SuperBulletIcon/" + _BulletData._BulletType, _KeepTime, false);
        }

        // Decrements by 1 each second, so 5 gives five ticks. A fractional 2.5 runs 2.5, 1.5, 0.5
        // and stops at -0.5 after three ticks.
        while (_KeepTime>0)
        {
            yield return new WaitForSeconds(1);
            _KeepTime--;

            if (_SPM != null)
            {
                _SPM.ReSetKeeptime(_KeepTime);
            }
        }
        
        if (_SPM != null)
        {
            // Clears the panel to 0 even when the count went below zero.
            _SPM.ReSetKeeptime(0);
        }
        Destroy(this.gameObject);
    }
}
