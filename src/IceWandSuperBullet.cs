/*
 * Creates a timed ice field at height 0.1 that lasts _KeepTime seconds. Players who enter get an
 * "IceSuperBullet" debuff call and are tracked. Players other than the shooter also go into a list
 * whose speed buff is re-applied every frame, and bullets on layer 11 are frozen in place. When
 * time runs out, tracked players lose the speed entry and get the same debuff call used on exit,
 * frozen bullets are released and the field is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceWandSuperBullet : MonoBehaviour
{
    BulletData _BulletData;

    /// <summary>
    /// Players other than the shooter who are currently inside. JudgeSpeedBuff re-applies their
    /// slow every frame.
    /// </summary>
    List<Player> _InPlayerList = new List<Player>();

    /// <summary>
    /// Every player who ever entered, the shooter included. Nobody is removed on exit, so each of
    /// them gets the exit-style debuff call again when the field expires.
    /// </summary>
    List<Player> _InPlayerAllList = new List<Player>();

    /// <summary>
    /// Bullets stopped by the field. All of them are set movable again when the field expires.
    /// </summary>
    List<BulletData> _BulletDataList = new List<BulletData>();

    bool _IsFireWang;

    public float _KeepTime = 5;

    void Start()
    {
        // Uses localPosition, so the 0.1 height is relative to any parent.
        transform.localPosition = new Vector3(transform.localPosition.x, 0.1f, transform.localPosition.z);
        _BulletData = GetComponent<BulletData>();
        SetShootAudio();
        StartCoroutine(DestorySelfIE());
    }

    void SetShootAudio()
    {
        if (string.IsNullOrEmpty(_BulletData._AudioShootName))
        {
            return;
        }

        AudioManager._Instance.BattleSoundEffect(_BulletData._AudioShootName, transform.position);
    }

    void Update()
    {
        JudgeSpeedBuff();
    }

    void DestroySelf()
    {
        if (_InPlayerList.Count > 0)
        {
            for (int i = 0; i < _InPlayerList.Count; i++)
            {
                BulletManager._Instance.SpeedBuff(_InPlayerList[i], false, "IceSuperBullet", 1);
            }
        }

        if (_InPlayerAllList.Count > 0)
        {
            for (int i = 0; i < _InPlayerAllList.Count; i++)
            {
                BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerAllList[i], true, true, "IceSuperBullet");
            }
        }

        if (_BulletDataList.Count > 0)
        {
            for (int i = 0; i < _BulletDataList.Count; i++)
            {
                _BulletDataList[i]._IsCanMove = true;
            }
        }

        Destroy(gameObject);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player _Player = other.transform.parent.GetComponent<Player>();
            if (!_InPlayerAllList.Contains(_Player))
            {
                _InPlayerAllList.Add(_Player);
            }

            // Applied to every entering player, the shooter included.
            BulletManager._Instance.IceWandSuperBulletDebuff(_Player, true, false, "IceSuperBullet");

            if (_Player._Id != _BulletData._ID)//排除自己
            {
                //减速处理
                if (!_InPlayerList.Contains(_Player))
                {
                    _InPlayerList.Add(_Player);
                }
            }
        }

        if (other.gameObject.layer == 11)//子弹定帧时不会发射
        {
            // Layer 11 objects are read for BulletData and stopped. The list keeps each bullet
            // once, so expiry releases it once.
            other.GetComponent<BulletData>()._IsCanMove = false;
            if (!_BulletDataList.Contains(other.GetComponent<BulletData>()))
            {
                _BulletDataList.Add(other.GetComponent<BulletData>());
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "PlayerModelTag")
        {
            Player _Player = other.transform.parent.GetComponent<Player>();

            BulletManager._Instance.IceWandSuperBulletDebuff(_Player, true, true, "IceSuperBullet");

            if (_Player._Id != _BulletData._ID)//排除自己
            {
                //移除处理
                _InPlayerList.Remove(_Player);

                // A player who leaves loses the slow entry at once instead of waiting for expiry.
                BulletManager._Instance.SpeedBuff(_Player, false, "IceSuperBullet", 1);
            }
        }
    }

    void JudgeSpeedBuff()
    {
        if (_InPlayerList.Count == 0)
        {
            return;
        }

        for (int i = 0; i < _InPlayerList.Count; i++)
        {
            // This first loop only decides whether any tracked player holds a fire wand, and it
            // stops at the first one found.
            if (_InPlayerList[i]._Weapon._WeaponData._WeaponType == "FireWand")
            {
                _IsFireWang = true;
                break;
            }
            else
            {
                _IsFireWang = false;
            }
        }

        // Example: with one fire wand player and one ice wand player inside, they get 0.3 and 0.2.
        // With no fire wand player inside, everyone gets 0, and the debuff's second argument
        // becomes false.
        if (_IsFireWang)
        {
            for (int i = 0; i < _InPlayerList.Count; i++)
            {
                if (_InPlayerList[i]._Weapon._WeaponData._WeaponType == "FireWand")
                {
                    BulletManager._Instance.SpeedBuff(_InPlayerList[i], true, "IceSuperBullet", 0.3f);

                    BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerList[i], true, false, "IceSuperBullet");
                }
                else
                {
                    BulletManager._Instance.SpeedBuff(_InPlayerList[i], true, "IceSuperBullet", 0.2f);

                    BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerList[i], true, false, "IceSuperBullet");
                }
            }
        }
        else
        {
            for (int i = 0; i < _InPlayerList.Count; i++)
            {
                BulletManager._Instance.SpeedBuff(_InPlayerList[i], true, "IceSuperBullet", 0);

                BulletManager._Instance.IceWandSuperBulletDebuff(_InPlayerList[i], false, false, "IceSuperBullet");
            }
        }
    }

    IEnumerator DestorySelfIE()
    {
        StatePanelManager _SPM = null;
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            _SPM = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel")).GetComponent<StatePanelManager>();
            _SPM.SetType("SuperBulletIcon" + "/" + _BulletData._BulletType, _KeepTime, false);
        }

        while (_KeepTime > 0)
        {
            // Example: _KeepTime 5 reaches 0 after five one-second waits, then the panel is zeroed
            // and the field cleans up.
            yield return new WaitForSeconds(1);
            _KeepTime--;

            if (_SPM != null)
            {
                _SPM.ReSetKeeptime(_KeepTime);
            }
        }

        if (_SPM != null)
        {
            _SPM.ReSetKeeptime(0);
        }
        DestroySelf();
    }


}
