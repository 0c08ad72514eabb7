/*
 * Deals area damage once: Start lowers the object to y 0.1, scans a sphere a single time, and
 * destroys it after _DestroyTime. Enemy living players are sorted into open targets and, at level
 * 4, MASAS players facing the blast. SendAoe damages the open targets, and when any such MASAS
 * players exist it damages only those standing in front of them. Building colliders in range are
 * damaged during the scan.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FirecrackerAOEBullet : MonoBehaviour {

    BulletData _BulletData;
    public int _Level;

    public float _DestroyTime = 5f;

    /// <summary>
    /// Lists enemy players the blast can hit, each once even when several of its colliders are in
    /// range.
    /// </summary>
    public List<Player> _BAPlayr = new List<Player>();
    /// <summary>
    /// Lists MASAS players who block the blast; they take no damage here and gate the damage to
    /// others in SendAoe.
    /// </summary>
    public List<Player> _BAMASASPlayr = new List<Player>();

    private void Awake() {
        _BulletData = GetComponent<BulletData>();
    }

    void Start() {
        transform.position = new Vector3(transform.position.x, 0.1f, transform.position.z);

        AOE();

        Destroy(gameObject,_DestroyTime);
    }

    void AOE() {
        // The radius is the capsule radius times the x scale, so radius 1.5 at scale 2 gives 3.
        Collider[] colliders = Physics.OverlapSphere(transform.position, transform.localScale.x * GetComponent<CapsuleCollider>().radius);//计算碰撞器
        for (int i = 0; i < colliders.Length; i++) {
            if (colliders[i].tag == "PlayerModelTag") {
                Player otherPlayer = colliders[i].transform.parent.GetComponent<Player>();

                //自己的ID不等于被碰撞的ID 与 双方不能再是空壳子
                if (otherPlayer._Team != _BulletData._Team && !otherPlayer._PlayerState._IsDie) {

                    if (IsBeAttackPlayer(otherPlayer)) {
                        if (!_BAPlayr.Contains(otherPlayer)) {
                            _BAPlayr.Add(otherPlayer);
                        }
                    } else {
                        if (!_BAMASASPlayr.Contains(otherPlayer)) {
                            _BAMASASPlayr.Add(otherPlayer);
                        }
                    }

                }
            }

            // Each layer-10 collider in range leads to its own BuildDamage call.
            if(colliders[i].gameObject.layer == 10) {
                BuildingAction otherBuild = colliders[i].transform.GetComponent<BuildingAction>();
                BulletManager._Instance.BuildDamage(_BulletData,otherBuild);
            }
        }

        SendAoe();
        
    }

    void SendAoe() {
        //被攻击的方位中有剑盾并且有大招那么只有在剑盾前面的人才能受伤害
        if (_BAPlayr.Count <= 0) {
            return;
        }
        if (_BAMASASPlayr.Count <= 0) {

            for (int i = 0; i < _BAPlayr.Count; i++) {
                    BulletManager._Instance.PlayerDamage(_BulletData, _BAPlayr[i], _BulletData._Damage);
            }
            
        } else {
            // Each open player takes one hit for every blocker it stands in front of, measured on
            // the ground plane against the blocker's first child's forward. Forward (0,0,1) and
            // offset (1,0,1) give a dot of about 0.71, which means damage. A player behind every
            // blocker takes none, and one in front of two blockers takes two hits.
            for (int i = 0; i < _BAPlayr.Count; i++) {
                for (int j = 0; j < _BAMASASPlayr.Count; j++) {
                        Vector3 toothers = _BAPlayr[i].transform.position - _BAMASASPlayr[j].transform.position;
                        toothers = new Vector3(toothers.x, 0f, toothers.z);
                        Vector3 forward = _BAMASASPlayr[j].transform.GetChild(0).forward;

                        //向量相乘的计算值
                        float dotvalue = Vector3.Dot(forward.normalized, toothers.normalized);

                        //大于零是在正面有伤害,小于零就在后面没有伤害
                        if (dotvalue > 0) {
                            Debug.LogError("在前面,是受伤害的");
                            BulletManager._Instance.PlayerDamage(_BulletData, _BAPlayr[i], _BulletData._Damage);
                        }
                    }
                }

            }
    }

    bool IsBeAttackPlayer(Player baPlayer) {
        //不是最大级别那么所有方位都能受伤
        if(_Level != 4) {
            return true;
        }

        bool canBeAttacked ;
        string strSend = string.Empty;

        //如果对方是剑盾
        if(baPlayer._Weapon._WeaponData._WeaponType == "MASAS") {

            //子弹产生并碰撞时候判断
            BulletData bulletData = baPlayer.transform.Find("PlayerRotation/ShootPosition").GetComponentInChildren<BulletData>();

            if(bulletData != null) {

                // The temporary object looks from the target toward the blast, so its yaw is the
                // bearing of the blast. The target blocks when its own facing yaw lies within 60
                // degrees of that bearing.
                GameObject obj = new GameObject();
                obj.transform.position = baPlayer.transform.position;
                obj.transform.eulerAngles = baPlayer.transform.GetChild(0).eulerAngles;
                obj.transform.LookAt(transform.position);

                float otherPlRotationY = obj.transform.eulerAngles.y;
                float mineRotationY = baPlayer.transform.GetChild(0).localEulerAngles.y;

                strSend += otherPlRotationY + "'-60'<=" + mineRotationY + "<=" + otherPlRotationY + "'+60';\n";

                float otherPlRotationYSub60 = otherPlRotationY - 60f;
                float otherPlRotationYAdd60 = otherPlRotationY + 60f;

                bool isCross = false;
                // The window is wrapped into 0..360. Bearing 20 gives -40..80, stored as 320 and
                // 80 with isCross set, so facing 350 or 50 blocks and 200 does not.
                if (otherPlRotationYSub60 < 0) {
                    otherPlRotationYSub60 += 360;
                    isCross = true;
                }

                if (otherPlRotationYAdd60 > 360) {
                    otherPlRotationYAdd60 -= 360;
                    isCross = true;
                }

                if (isCross) {
                    if ((mineRotationY >= 0 && mineRotationY <= otherPlRotationYAdd60) || (mineRotationY >= otherPlRotationYSub60 && mineRotationY <= 360)) {

                        strSend += otherPlRotationYSub60 + "<=" + mineRotationY + "<=" + otherPlRotationYAdd60 + ";\n";
                        canBeAttacked = false;
                    } else {
                        strSend += mineRotationY + "不在" + otherPlRotationYSub60 + "~" + otherPlRotationYAdd60 + ";\n";
                        canBeAttacked = true;
                    }

                } else {
                    if (mineRotationY <= otherPlRotationYAdd60 && mineRotationY >= otherPlRotationYSub60) {
                        strSend += otherPlRotationYSub60 + "<=" + mineRotationY + "<=" + otherPlRotationYAdd60 + ";\n";
                        canBeAttacked = false;
                    } else {
                        strSend += mineRotationY + "不在" + otherPlRotationYSub60 + "~" + otherPlRotationYAdd60 + ";\n";
                        canBeAttacked = true;
                    }

                }

                // Parenting to the AOE means it is destroyed along with it.
                obj.transform.SetParent(transform);
            } else {
                strSend += "没有大招;\n";
                canBeAttacked = true;
            }

        } else {
            strSend += "不是剑盾;\n";
            canBeAttacked = true;
        }

        Debug.LogError(strSend);


        return canBeAttacked;
        

    }


}
