/*
 * Plays one animated attack. On Start the bullet attaches to its owner's shoot point and hides the
 * owner's weapon model. Update destroys it and shows the weapon again once its animation on layer
 * 0 finishes. While it lives, its trigger deals a fixed damage to living buildings and its
 * BulletData damage to living enemy players, each with a sound and a hit effect.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MKBBullet : MonoBehaviour
{
    BulletData _BulletData;
    GameObject _SameWeapon;
    Transform _SameIDPlayerShootPos;
    AnimatorStateInfo _Info;
    /// <summary>
    /// Players already hit by this bullet, so each one is damaged at most once.
    /// </summary>
    List<Player> _InPlayer = new List<Player>();

    void Start ()
    {
        _BulletData = GetComponent<BulletData>();
        FindOwn();
        _BulletData.SetShootAudio();
    }

    /// <summary>
    /// 初始化位置
    /// </summary>
    private void FindOwn()
    {
        if (BattleManager._Instance != null)
        {
            GameObject _SameIDPlayer = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID);
            if (_SameIDPlayer!=null)
            {
                _SameWeapon = _SameIDPlayer.GetComponent<PlayerOptions>()._PlayerParts._Weapon;
                _SameIDPlayerShootPos = _SameIDPlayer.transform.Find("PlayerRotation/ShootPosition");
            }

            if (_SameIDPlayerShootPos != null)
            {
                this.transform.SetParent(_SameIDPlayerShootPos);
                transform.localPosition = Vector3.zero;
            }
            // The weapon is hidden only if it was found, and Update re-enables it under the same
            // check.
            if (_SameWeapon!=null)
            {
                _SameWeapon.SetActive(false);
            }
        }
    }

    void Update ()
    {
        _Info = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        // normalizedTime reaches 1 at the end of the state's first play-through, and a looping
        // state passes it too, so the bullet lasts one cycle.
        if (_Info.normalizedTime >= 1)
        {
            if (_SameWeapon != null)
            {
                _SameWeapon.SetActive(true);
            }
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.layer==10)
        {
            BuildingAction _BA = other.GetComponent<BuildingAction>();
            
            if(!_BA._IsDie)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackBuildName, _BA.transform.position);
                EffectManager._Instance.Effect("RoundHitYellow", _BA.transform.position);
                // Buildings are not tracked in _InPlayer, so each fresh trigger entry by a living
                // building deals the fixed 100 again.
                BulletManager._Instance.BuildDamage(100, _BA,_BulletData._ID);

                if (_BulletData._ID == GameMag._Instant._Id)
                {
                    // Runs only for the local player's own hit. DOTween.Goto sends every tween
                    // with id DoAnim to position 0 and plays it.
                    DOTween.Goto("DoAnim", 0, true);
                }
            }
        }
        //play
        if(other.gameObject.tag=="PlayerModelTag")
        {
            // The Player component is read from the parent of the model collider.
            Player _PA = other.transform.parent.GetComponent<Player>();

            if(_PA._Team!=_BulletData._Team && !_PA._PlayerState._IsDie && !_PA._PlayerState._IsCollisionBullet
                && !_InPlayer.Contains(_PA))
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName, _PA.transform.position);
                EffectManager._Instance.Effect("RoundHitYellow", _PA.transform.position);
                BulletManager._Instance.PlayerDamage(_BulletData, _PA, _BulletData._Damage);
                _InPlayer.Add(_PA);

                if (_BulletData._ID == GameMag._Instant._Id)
                {
                    DOTween.Goto("DoAnim", 0, true);
                }
            }
        }
    }
}
