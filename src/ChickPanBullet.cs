/*
 * Builds a short-lived hit volume that attaches to its owner's shoot position, lives _KeepTime
 * seconds, and checks on each trigger contact whether the other object lies within _Angle degrees
 * of its forward. Enemy non-super bullets in that cone are destroyed, and the owner's client
 * spawns the same bullet type turned around as its own. Enemy players and standing buildings in
 * the cone are damaged through BulletManager. The owner's client also plays the "DoAnim" DOTween
 * target on each accepted hit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//子弹
public class ChickPanBullet : MonoBehaviour {

    BulletData _BulletData;
    
    //被碰撞子弹的角度
    public float _Angle;

    public float _KeepTime = 0.1f;

    Transform _SameIDPlayerShootPos;

    void Start() {
        //设置GO身上的子弹属性值
        _BulletData = GetComponent<BulletData>();

        //_KeepTime秒后销毁GO
        Destroy(gameObject, _KeepTime);

        // FindOwn runs before the shoot sound, so the sound plays at the attached position.
        FindOwn();

        _BulletData.SetShootAudio();
    }

    void FindOwn() {

        if (BattleManager._Instance != null) {
            GameObject SameIDPlayer = BattleManager._Instance.GetSameIDPlayer(_BulletData._ID);

            if (SameIDPlayer != null) {
                _SameIDPlayerShootPos = SameIDPlayer.transform.Find("PlayerRotation/ShootPosition");
                if (_SameIDPlayerShootPos != null) {
                    // Parenting makes the volume follow the owner's aim. Without a BattleManager,
                    // an owner or a shoot position it stays where it spawned.
                    transform.SetParent(_SameIDPlayerShootPos);
                    transform.localPosition = Vector3.zero;
                }
            }
        }
    }

    //碰撞器
    void OnTriggerEnter(Collider other) {

        if (other.gameObject.layer == 11) {
            
            BulletData otherBullet = other.GetComponent<BulletData>();

            // Only layer-11 colliders carrying BulletData are considered, and same-team and
            // LevelSuper bullets are never deflected.
            if (otherBullet != null && otherBullet._Team != _BulletData._Team && otherBullet._BulletLevelType != BulletLevelType.LevelSuper) {
                
                //被碰撞子弹方向量减去自己子弹的方向量
                Vector3 hitBulletVector3 = other.transform.position - transform.position;

                // Vector3.Angle returns 0 to 180 whatever the side, so the cone is symmetric. With
                // _Angle 45, a target straight ahead (0) passes and one directly beside (90) does
                // not.
                float angle = Vector3.Angle(hitBulletVector3, transform.forward);
                
                if (angle <= _Angle) {

                    //被碰撞GO产生的子弹
                    Quaternion GO_Qua = Quaternion.Euler(0, other.transform.localEulerAngles.y + 180, 0);

                    //如果是我创建的GO引起的碰撞则发创建消息
                    if (_BulletData._ID == GameMag._Instant._Id) {
                        // The replacement keeps the hit bullet's type and position but turns its
                        // yaw by 180, so 30 becomes 210. Only the owner's client sends it, so it
                        // spawns once.
                        BulletManager._Instance.SendNetCreateObtject(_BulletData._ID, _BulletData._Team, otherBullet._BulletType, other.transform.position, GO_Qua);
                    }

                    //碰撞特效
                    AudioManager._Instance.BattleSoundEffect("BulletHit", transform.position);

                    EffectManager._Instance.Effect("RoundHitYellow", other.transform.position);

                    if (_BulletData._ID == GameMag._Instant._Id) {
                        DOTween.Goto("DoAnim", 0, true);
                    }
                    
                    //销毁直接的
                    Destroy(other.gameObject);
                }

            }
        }

        // The tag sits on a child model, so the Player is read from its parent. Dead players and
        // those with _IsCollisionBullet set are skipped.
        if (other.gameObject.tag == "PlayerModelTag") {

            //玩家脚本
            Player otherPlayer = other.transform.parent.GetComponent<Player>();

            //自己的ID不等于被碰撞的ID 与 双方不能再是空壳子,双方不能是无敌
            if (otherPlayer._Team != _BulletData._Team && !otherPlayer._PlayerState._IsDie && !otherPlayer._PlayerState._IsCollisionBullet) {

                Vector3 hitBulletVector3 = other.transform.position - transform.position;

                float angle = Vector3.Angle(hitBulletVector3, transform.forward);

                if (angle <= _Angle) {
                    AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackName, otherPlayer.transform.position);
                    //碰撞特效
                    BulletManager._Instance.PlayerDamage(_BulletData, otherPlayer, _BulletData._Damage);

                    EffectManager._Instance.Effect("RoundHitYellow", otherPlayer.transform.position);

                    if (_BulletData._ID == GameMag._Instant._Id) {
                        DOTween.Goto("DoAnim", 0, true);
                    }
                }
            }
        }

        if (other.gameObject.layer == 10) {


            BuildingAction otherBuilding = other.GetComponent<BuildingAction>();

            // Layer-10 colliders must carry BuildingAction, and damage uses the bullet's own
            // _Damage and owner ID.
            if (!otherBuilding._IsDie) {

                //被碰撞子弹方向量减去自己子弹的方向量
                Vector3 hitBulletVector3 = other.transform.position - transform.position;

                float angle = Vector3.Angle(hitBulletVector3, transform.forward);

                    if (angle <= _Angle) {
                    AudioManager._Instance.BattleSoundEffect(_BulletData._AudioAttackBuildName, otherBuilding.transform.position);

                    BulletManager._Instance.BuildDamage(_BulletData, otherBuilding);
                            //碰撞特效
                    EffectManager._Instance.Effect("RoundHitYellow", otherBuilding.transform.position);

                    if (_BulletData._ID == GameMag._Instant._Id) {
                        DOTween.Goto("DoAnim", 0, true);
                    }
                }

            }

        }
    }


}
