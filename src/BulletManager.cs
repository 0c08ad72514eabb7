/*
 * Serves as the single point through which bullet scripts apply hits and effects. Methods either
 * forward to Player or BuildingAction, or turn a hit or spawn into a NetEvent message. In
 * networked scenes a hit is announced only by the bullet owner's client or on behalf of a computer
 * shooter. Spawns go out as an "St" message with owner ID, team, fixed-point x, z and yaw, and the
 * name from Sys.MarryName.
 */
using System;
using UnityEngine;

public class BulletManager : MonoBehaviour {

    public static BulletManager _Instance;

    void Awake() {
        // The last Awake wins, and every bullet reaches the manager through this field.
        _Instance = this;
    }

    //子弹传入数据,被碰撞的对象,要伤害的值
    public void PlayerDamage(BulletData bulletData, Player beAttackPlayer, float damage) {

        // The solo scene applies damage locally. An invincible target there drops into the else
        // branch, where every send also checks invincibility, so nothing happens.
        if(GameMag.SelectScene() == GameMag._SoloOneSampleScene && !beAttackPlayer._PlayerState._IsInvincible) {
            beAttackPlayer.NetDamage(damage);
        } else {
            //因为各客户端已经自行碰撞渲染,只需要通知服务器一声扣血
            //但是给我的子弹可以扣血

            //玩家子弹被碰撞的时候的玩家判断
            if (bulletData._ID == GameMag._Instant._Id) {
                if (!beAttackPlayer._PlayerState._IsInvincible) {
                    // The message is tag, shooter ID, target ID and damage, and it carries the
                    // passed damage value rather than bulletData._Damage.
                    NetEvent._Instant.SendData(new object[] { "Hit", bulletData._ID, beAttackPlayer._Id, damage });
                }
            }

            //机器人自己判断
            GameObject shooter = GameObject.Find(bulletData._ID);
            if (shooter != null && shooter.GetComponent<Player>()._CtrlType == Player.CtrlType.Computer && !beAttackPlayer._PlayerState._IsInvincible) {
                // Computer-controlled shooters report their own hits; this lookup finds the scene
                // object named exactly as the bullet's _ID, which is gone once that shooter has left.
                NetEvent._Instant.SendData(new object[] { "Hit", bulletData._ID, beAttackPlayer._Id, damage });
            }
        }
    }

    public void BuildDamage(BulletData bulletData,BuildingAction buildingAction)

    {
        // Uses the bullet's own damage and owner ID; the overload below lets the caller supply
        // both.
        buildingAction.GetHurt(bulletData._Damage, bulletData._ID);
    }

    public void BuildDamage(float damage,BuildingAction buildingAction, string id)

    {
        buildingAction.GetHurt(damage,id);
    }

    //其他的方式伤害,需要子弹挂MonoB并且另外写方法判断传入
    public void BulletExtraDamage(BulletData bulletData,Transform other) {
        // This is null when nothing on the bullet registered a hook, and then the call does
        // nothing.
        if(bulletData._OtherDamage != null) {
            bulletData._OtherDamage(other);
        }
    }

    public void MissRange(Player player) {
        player.MissRange();
    }

    public void SpeedBuff(Player otherPlayer, string keyDic, float valueDic, float keepTime) {
        otherPlayer.BuffSpeedList(keyDic, valueDic, keepTime);
    }

    //到达玩家光环是Buff与DeBuff加速
    public void SpeedBuff(Player otherPlayer, bool isadd, string keyDic, float valueDic) {
        otherPlayer.BuffSpeedList(isadd, keyDic, valueDic);
    }

    public void MKBDiaup(Player beAttackPlayer, Vector3 pos, BulletData bulletData) {
        if (bulletData._ID == GameMag._Instant._Id) {
            if(!beAttackPlayer._PlayerState._IsInvincible) {
                // On the owner's client only, and only against a non-invincible target, this sends
                // "BigMonkey" with the hit point, then a "Hit" using the bullet's stored _Damage,
                // then plays the attack sound locally.
                NetEvent._Instant.SendData(new object[] { "BigMonkey", beAttackPlayer._Id, pos.x, pos.y, pos.z });
                NetEvent._Instant.SendData(new object[] { "Hit", bulletData._ID, beAttackPlayer._Id, bulletData._Damage });
                AudioManager._Instance.BattleSoundEffect(bulletData._AudioAttackName, beAttackPlayer.transform.position);
            }
        }
    }

    /// <summary>
    /// Both flags are passed inverted: isCanRotation true becomes CanRotationList(false, type), and
    /// shooting works the same way.
    /// </summary>
    public void IceWandSuperBulletDebuff(Player otherPlayer,bool isCanRotation,bool isCanShoot,string type) {
        //不能转动炮筒
        otherPlayer.CanRotationList(!isCanRotation, type);
        //不能射击
        otherPlayer.CanShootList(!isCanShoot, type);
    }

    //冰镐子弹3减速
    public void IceWandBullet3Speed(string id, int team, GameObject obj, Vector3 pos, Quaternion qua) {
        SendNetCreateObtject(id, team, obj, pos, qua);
    }

    //鸡盘超级子弹给玩家挂buff
    public void ChickenPanSuperBulletBuff(Player player,string type,float keeptime) {
        player.SkillBuffList(keeptime, type);
    }

    public void LaserGunSuperBulletEffect(string id,float keeptime) {
        NetEvent._Instant.SendData(new object[] { "LaserGun", id, keeptime });
    }

    // 闪电冲锋 加速移动
    public void Dash(float keeptime) {
        NetEvent._Instant.SendData(new object[] { "PlayerDash", keeptime});
    }

    //传入要创建物体的相关参数
    public void SendNetCreateObtject(string id, int team, GameObject obj, Vector3 pos, Quaternion qua) {
        // Position is reduced to x and z and rotation to yaw, so height, pitch and roll are not
        // sent. Each value is scaled by 10000 and truncated: x = 1.23456 gives 12345, and yaw 90
        // gives 900000.
        Vector3 eur = qua.eulerAngles;
        string objPath = string.Format("{0}/{1}", obj.name.Split('_')[0], obj.name);
        string objMarryName = Sys._Instance.MarryName(obj.name);

        NetEvent._Instant.SendData(new object[] { "St", id, team, (int)(pos.x * 10000), (int)(pos.z * 10000), (int)(eur.y * 10000), objMarryName });
    }

    public void SendTurretNetCreateObject(GameObject obj, Vector3 pos, Quaternion qua) {
        Vector3 eur = qua.eulerAngles;
        string objPath = string.Format("{0}/{1}", obj.name.Split('_')[0], obj.name);
        string id = GameMag._Instant._Id;
        // Turret spawns go out under the local player's ID with team -1.
        int team = -1;
        string objMarryName = Sys._Instance.MarryName(obj.name);

        NetEvent._Instant.SendData(new object[] { "St", id, team, (int)(pos.x * 10000), (int)(pos.z * 10000), (int)(eur.y * 10000), objMarryName });
    }

    /// <summary>
    /// This sends the same message as the GameObject overload, for callers that have only a prefab
    /// name such as a bullet's _BulletType.
    /// </summary>
    public void SendNetCreateObtject(string id,int team,string objstr,Vector3 pos, Quaternion qua) {

        Vector3 eur = qua.eulerAngles;
        string objPath = string.Format("{0}/{1}", objstr.Split('_')[0], objstr);

        string objMarryName = Sys._Instance.MarryName(objstr);

        NetEvent._Instant.SendData(new object[] { "St", id, team, (int)(pos.x * 10000), (int)(pos.z * 10000), (int)(eur.y * 10000), objMarryName });
    }
}
