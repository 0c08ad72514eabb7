/*
 * Moves an ordinary bullet and resolves its hits. Start parents it under BulletParent, sets its
 * height to 0.5, spawns a muzzle impact effect at the shooter's weapon, and plays the shoot sound.
 * Update moves it forward while _IsCanMove is set. Hitting a living building on layer 10, or an
 * enemy player who is alive and not flagged _IsCollisionBullet, sends damage and extra damage
 * through BulletManager, then spawns the explosion and destroys the bullet. Leaving PlanelModel
 * moves it to the point mirrored through the origin and counts the loop.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    private BulletData _BulletData;
    private GameObject _Impact;

    private GameObject _Explosion;
    private Transform _ImpactPos;
    /// <summary>
    /// IDs of players already reported to MissRange by this bullet, so each enemy is reported at
    /// most once per bullet.
    /// </summary>
    List<string> _MissRangePlayer = new List<string>();

    void Start()
    {
        _BulletData = GetComponent<BulletData>();//获取子弹数据

        transform.SetParent(GameObject.Find("BulletParent").transform); //父物体
        // Height is forced to 0.5 whatever the spawn height, keeping every bullet in one
        // horizontal plane.
        transform.position = new Vector3(transform.position.x, 0.5f, transform.position.z);
        FindOwn();
        _BulletData.SetShootAudio();
    }
    void Update()
    {
        if (_BulletData._IsCanMove)
        {
            transform.Translate(Vector3.forward * _BulletData._Speed * Time.deltaTime);
        }
    }
    /// <summary>
    /// 获取发射武器
    /// </summary>
    void FindOwn()
    {
        if (BattleManager._Instance != null)
        {
            GameObject go = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID);
            // The shooter lookup and the impact prefab are both optional. If either is missing, no
            // muzzle effect is made.
            if (go != null && _BulletData._ImpactPre != null)
            {
                _ImpactPos = go.GetComponent<PlayerOptions>()._PlayerParts._Weapon.transform.Find("ImpactPos");
                _Impact = Instantiate(_BulletData._ImpactPre);
                // _Impact has no parent, so setting its local position to ImpactPos's world
                // position places it at the weapon's ImpactPos.
                _Impact.transform.localPosition = _ImpactPos.position;
                _Impact.transform.localEulerAngles = transform.eulerAngles;
            }
        }
    }

    #region 碰撞检测
    /// <summary>
    /// 子弹碰撞检测
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 10)
        {
            BuildingAction ba = other.GetComponent<BuildingAction>();
            //建筑碰撞
            if (!ba._IsDie)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackBuildName, transform.position);
                BulletManager._Instance.BuildDamage(_BulletData , ba);
                BulletManager._Instance.BulletExtraDamage(_BulletData, ba.transform);
                BulletDestroyHaveEffect(null);
            }
        }

        if (other.gameObject.tag == "PlayerModelTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            // Teammates, dead players and players flagged _IsCollisionBullet let the bullet pass
            // without destroying it.
            if (player._Team != _BulletData._Team && !player._PlayerState._IsDie && !player._PlayerState._IsCollisionBullet)
            {
                AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName, player.transform.position);
                //其他玩家碰撞
                BulletManager._Instance.PlayerDamage(_BulletData, player, _BulletData._Damage);
                BulletManager._Instance.BulletExtraDamage(_BulletData, player.transform);
                BulletDestroyHaveEffect(player.transform);

            }
        }
    }

    private void BulletDestroyHaveEffect(Transform parent)
    {
        _Explosion = Instantiate(_BulletData._ExplosionPre, transform.position, Quaternion.identity);
        // On a player hit, the explosion is parented to the player so it follows them. For
        // buildings the parent is null, so it stays in world space.
        _Explosion.transform.SetParent(parent);
        Destroy(gameObject);
    }

    /// <summary>
    /// 瞬移crash2
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "PlanelModel")
        {
            if (_BulletData._Team.ToString() == GameMag._Instant._Team)
            {
                // The child count is read once into i before the loop.
                for (int i = transform.childCount, a = 0; a < i; a++)
                {
                    transform.GetChild(a).gameObject.SetActive(false);
                }
            }
            // Example: leaving at (10, 0.5, -4) puts the bullet at (-10, 0.5, 4), with the same
            // height.
            transform.position = new Vector3(-transform.position.x, transform.position.y, -transform.position.z);
            _BulletData._LoopCount += 1;//子弹发射循环次数
        }
        // A miss is reported only when an enemy's MissRange collider is left, not when it is
        // entered.
        if (other.tag == "MissRangeTag")
        {
            Player player = other.transform.parent.GetComponent<Player>();
            if (player._Team != _BulletData._Team  && !_MissRangePlayer.Contains(player._Id))
            {
                BulletManager._Instance.MissRange(player);
                _MissRangePlayer.Add(player._Id);
            }
        }
    }
    #endregion

}
