/*
 * Moves a fired bullet forward each frame and resolves what it touches through trigger events.
 * Start parents it under BulletParent, spawns an impact effect at the shooting side's muzzle and
 * plays its shot sound. BulletData supplies the team, speed, damage, effect prefabs and sound
 * names. Entering a building, a player model or the CeHurt zone applies damage or tutorial
 * reactions. Leaving the graze range triggers a graze, and leaving the play-area model mirrors the
 * bullet to the opposite side and counts a loop.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 子弹脚本
/// </summary>
public class NewPlayerBullet : MonoBehaviour
{
    private BulletData _BulletData;
    private GameObject _Impact;
    private GameObject _Explosion;
    private Transform _ImpactPos;

    private List<string> _MissRangePlayer = new List<string>();
    void Start()
    {
        _BulletData = this.GetComponent<BulletData>();
        transform.SetParent(GameObject.Find("BulletParent").transform);
        _Impact = GameObject.Instantiate(_BulletData._ImpactPre);
        // Team 0 bullets take their impact position from the player's muzzle, and all others from
        // the enemy's.
        if (_BulletData._Team == 0)
        {
            _ImpactPos = GameObject.Find("NewPlayerManger").transform.Find("PlayerRotation/ShootPosition");
        }
        else
        {
            _ImpactPos = GameObject.Find("PlayerMangerEenemy").transform.Find("PlayerRotation/ShootPosition");
        }
        _Impact.transform.localPosition = _ImpactPos.position;
        _Impact.transform.localEulerAngles = transform.eulerAngles;

        _BulletData.SetShootAudio();
    }

    // Update is called once per frame
    void Update()
    {
        if (_BulletData._IsCanMove)
        {
            this.transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Layer 10 is treated as buildings; a building that is already dead lets the bullet pass.
        if (other.gameObject.layer == 10)
        {
            NewBuildingAction newBuilding = other.GetComponent<NewBuildingAction>();
            if (newBuilding._IsDie)
            {
                return;
            }
            newBuilding.GetHurt(_BulletData._Damage);
            // Destroy takes effect at the end of the frame, so the sound below can still read the
            // building's position.
            BulletDestroyHaveEffect(null);
            AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackBuildName,newBuilding.transform.position);
        }

        if (other.gameObject.tag == "PlayerModelTag")
        {
            // The model's parent decides the side. With a NewPlayer, only non-team-0 bullets deal
            // 1 damage; otherwise the parent is taken as a NewEnemy, and only non-team-1 bullets
            // hurt it.
            NewPlayer newPlayer =  other.transform.parent.GetComponent<NewPlayer>();
            if (newPlayer != null)
            {
                if (0 != _BulletData._Team)
                {
                    other.transform.parent.gameObject.GetComponent<NewPlayer>().PlayerLife(-1);
                    BulletDestroyHaveEffect(other.transform);
                    AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName,newPlayer.transform.position);
                    // Before any graze, a hit makes the enemy start shooting. After a graze, the
                    // first hit shows the hurt tip once and clears _IsCloseChaDan.
                    if (newPlayer._IsCloseHurt)
                    {
                        GameObject.Find("PlayerMangerEenemy").GetComponent<NewEnemy>()._IsShoot = true;
                    }

                    if (!newPlayer._IsCloseHurt && newPlayer._IsCloseChaDan)
                    {
                        newPlayer._IsCloseChaDan = false;
                        newPlayer._UIObj.GetComponent<NewGameMainPanel>().OnShowHurt();
                    }
                }
            }
            else
            {
                if (1 != _BulletData._Team)
                {
                    other.transform.parent.gameObject.GetComponent<NewEnemy>().DeHp();
                    BulletDestroyHaveEffect(other.transform);
                    AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName, other.transform.parent.transform.position);
                }
            }

        }

        if (other.gameObject.name == "CeHurt")
        {
            // The first bullet of any team to enter CeHurt shows the taunt and clears both
            // _IsNoHurt and _IsCloseHurt; later ones do nothing here.
            bool _IsNoHurt = GameObject.Find("NewPlayerManger").GetComponent<NewPlayer>()._IsNoHurt;
            if (_IsNoHurt)
            {
                NewPlayer newPlayer = GameObject.Find("NewPlayerManger").GetComponent<NewPlayer>();
                newPlayer._IsNoHurt = false;
                newPlayer._IsCloseHurt = false;
                newPlayer._UIObj.GetComponent<NewGameMainPanel>().HaHa();
                Debug.LogError("嘲笑嘲笑");

            }

        }
    }

    //子弹销毁特效
    private void BulletDestroyHaveEffect(Transform parent)
    {
        _Explosion = Instantiate(_BulletData._ExplosionPre, transform.position, Quaternion.identity);
        // The explosion is parented to the hit model so it follows it; a null parent leaves it at
        // the scene root.
        _Explosion.transform.SetParent(parent);
        Destroy(gameObject);
    }

    private void OnTriggerExit(Collider other)
    {
        // A non-player bullet leaving a player's graze range counts as a near miss while _IsCaDan
        // is set. It also clears _IsCloseHurt, which changes how the next hit is handled.
        if (other.gameObject.tag == "MissRangeTag" && _BulletData._Team != 0)
        {
            NewPlayer player = other.transform.parent.GetComponent<NewPlayer>();
            if (player._IsCaDan)
            {
                player.MissRange();
                player._IsCloseHurt = false;
            }
        }

        if (other.gameObject.name == "NewPlayerPlanelModel")
        {
            // Comparing the ToString forms amounts to testing for team 0, so player bullets hide
            // their children when they wrap.
            if (_BulletData._Team.ToString() == 0.ToString())
            {
                int _BulletChildCount = transform.childCount;
                for (int i = 0; i < _BulletChildCount; i++)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
            // Negating x and z mirrors the position through the vertical axis at the origin, e.g.
            // (3, 0, -4) becomes (-3, 0, 4), so a bullet leaving one edge reappears at the
            // opposite one.
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);
            _BulletData._LoopCount++;
        }
    }

}
