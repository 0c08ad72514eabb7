/*
 * Rides on the shooter's head as a timed super effect. At Start it attaches to the shooter's
 * overhead point, adds a "FirecrackerSuperBullet" entry to the player's speed buff, bullet
 * collision, move and shoot lists, cuts rotation speed to 5% and hides headwear. On the owner's
 * client it also pushes the player forward every physics step. It explodes once: on a live
 * building, a fire wand or MASAS super bullet, a living player not flagged _IsCollisionBullet, the
 * map border, or when _KeepTime runs out. The explosion deals area damage and restores the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FirecrackerSuperBullet : MonoBehaviour
{

    BulletData _BulletData;

    Player _Player;

    Transform _Parent;

    /// <summary>
    /// Seconds left. The coroutine counts it down once per _DelTime, and an explosion forces it to
    /// 0.
    /// </summary>
    public float _KeepTime = 6;

    /// <summary>
    /// Length of one tick in seconds. It also serves as the exploded flag once Booo sets it to 0.
    /// </summary>
    int _DelTime = 1;

    StatePanelManager _SPM;

    void Start()
    {
        _BulletData = GetComponent<BulletData>();
        if (BattleManager._Instance != null)
        {
            // _PlayerList is indexed by the bullet's owner ID, so the firecracker attaches to
            // whoever fired it.
            _Player = BattleManager._Instance._PlayerList[_BulletData._ID]._Player;
            if (_Player != null)
            {
                _Parent = _Player.GetComponent<PlayerOptions>()._OverHead;
                transform.SetParent(_Parent);
                transform.localPosition = Vector3.zero;
                transform.localEulerAngles = Vector3.zero;
                PlayerState(true);
                PlayerCloth(false);
            }
        }
        StartCoroutine(DestorySelfIE());
        _BulletData.SetShootAudio();
    }

    private void FixedUpdate()
    {
        // Only the owner's client moves the player, along the facing of the player's first child.
        if (_Player._Id == GameMag._Instant._Id)
        {
            //方向跟随
            if (!_Player._PlayerState._IsOverSpeed)
            {
                _Player.transform.Translate(_Player.transform.GetChild(0).forward * Time.deltaTime * _Player._MoveSpeed * _Player._PlayerState._BuffMoveSpeed);
            }
            else
            {
                // Over speed replaces _MoveSpeed with a fixed 18, still scaled by the buff
                // multiplier.
                _Player.transform.Translate(_Player.transform.GetChild(0).forward * Time.deltaTime * 18 * _Player._PlayerState._BuffMoveSpeed);
            }

            _Player._PlayerAM.RunAni(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10)
        {
            BuildingAction _BA = other.GetComponent<BuildingAction>();
            // A building already flagged _IsDie does not set it off.
            if (!_BA._IsDie)
            {
                Booo();
            }
        }

        if (other.transform.GetComponent<BulletData>() != null)
        {
            BulletData _BD = other.GetComponent<BulletData>();
            // Only these two super bullet types set it off; any other BulletData passes through.
            if(_BD._BulletType == "FireWand_SuperBullet" || _BD._BulletType == "MASAS_SuperBullet")
            {
                Booo();
            }
        }

        if (other.gameObject.tag == "PlayerModelTag")
        {
            // There is no team check here: any living player not flagged _IsCollisionBullet sets
            // it off.
            Player _Player = other.transform.parent.GetComponent<Player>();
            if (!_Player._PlayerState._IsDie && !_Player._PlayerState._IsCollisionBullet)
            {
                Booo();
            }
        }

        if (other.gameObject.name == "MapBorder")
        {
            Booo();
        }
    }

    void PlayerCloth(bool isShow)
    {
        if (_Player.GetComponent<PlayerOptions>()._PlayerParts._Hat != null)
        {
            _Player.GetComponent<PlayerOptions>()._PlayerParts._Hat.SetActive(isShow);
        }

        if (_Player.GetComponent<PlayerOptions>()._PlayerParts._Hair != null)
        {
            _Player.GetComponent<PlayerOptions>()._PlayerParts._Hair.SetActive(isShow);
        }

        if (_Player.GetComponent<PlayerOptions>()._PlayerParts._OverHeadAcc != null)
        {
            _Player.GetComponent<PlayerOptions>()._PlayerParts._OverHeadAcc.SetActive(isShow);
        }
    }

    void PlayerState(bool isAdd)
    {
        if (isAdd)
        {
            _Player.BuffSpeedList(true, "FirecrackerSuperBullet", 1.5f);
            _Player.CollisionBulletList(true, "FirecrackerSuperBullet");
            _Player.CanMoveList(true, "FirecrackerSuperBullet");
            _Player.CanShootList(true, "FirecrackerSuperBullet");
            // Rotation speed drops to 5%, and the removal branch divides by the same factor, so
            // 200 becomes 10 and then 200 again.
            _Player._RotaSpeed = _Player._RotaSpeed * 0.05f;
        }
        else
        {
            _Player.BuffSpeedList(false, "FirecrackerSuperBullet", 1.5f);
            _Player.CollisionBulletList(false, "FirecrackerSuperBullet");
            _Player.CanMoveList(false, "FirecrackerSuperBullet");
            _Player.CanShootList(false, "FirecrackerSuperBullet");
            _Player._RotaSpeed = _Player._RotaSpeed / 0.05f;

            _Player._PlayerAM.RunAni(false);
        }
    }


    IEnumerator DestorySelfIE()
    {
        // Only the owner's client shows the countdown panel.
        if (_BulletData._ID == GameMag._Instant._Id)
        {
            _SPM = Instantiate(PrefableManager._Instance.LoadPrefabsUI("StatePanel")).GetComponent<StatePanelManager>();
            _SPM.SetType("SuperBulletIcon" + "/" + _BulletData._BulletType, _KeepTime, false);
        }

        while (_KeepTime > 0)
        {
            yield return new WaitForSeconds(_DelTime);
            // Example: _KeepTime 6 counts 5, 4, ..., 0 at one-second intervals and explodes after
            // six seconds.
            _KeepTime--;

            if(_SPM != null)
            {
                _SPM.ReSetKeeptime(_KeepTime);
            }
        }

        Booo();
    }

    void Booo()
    {
        // _DelTime is zeroed below, so a second trigger in the same step (the collider goes only
        // at the end of the frame) finds it exploded already.
        if (_DelTime == 0)
        {
            return;
        }
        AudioManager._Instance.BattleSoundEffect("FirecrackerExplode", _Player.transform.position);

        BulletManager._Instance.BulletExtraDamage(_BulletData, _Player.transform);

        if (GetComponent<Collider>() != null)
        {
            // Removing the collider stops trigger events in later steps.
            Destroy(GetComponent<Collider>());
        }

        _KeepTime = 0;
        _DelTime = 0;

        if(_SPM != null)
        {
            _SPM.ReSetKeeptime(0);
        }

        // Restoring before Destroy undoes the list entries, the rotation cut and the hidden
        // headwear set up in Start.
        PlayerState(false);
        PlayerCloth(true);
        Destroy(gameObject);
    }
}
