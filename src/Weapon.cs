/*
 * Declares the serializable data a weapon carries (WeaponData and BulletLevel) and a Weapon
 * component. The component holds three bullet levels plus a super bullet and forwards each shoot
 * call to a delegate field. Each delegate must be assigned before its ShootLeve method runs,
 * because invoking an unassigned one throws NullReferenceException.
 */
using UnityEngine;

[System.Serializable]
public class WeaponData
{
    public string _ID;
    public int _Team;
    public string _WeaponType;
    public float _PlayerHp;
    public float _PlayerMoveSpeed;
    public SkillAreaType _SkillAreaType;
    public float _DefultSize = 10;
    public float _InnerSize = 2;
    public float _Angle = 60;
}

[System.Serializable]
public class BulletLevel
{
    /// <summary>
    /// Each level pairs a bullet prefab with its shooting speeds and the ammo one charge uses.
    /// </summary>
    public GameObject _BulletPre;//子弹的预设
    public float _ShootSpeed;//拉枪的速度 
    public float _ShootAniSpeed;//发射速度
    public float _AniAttacks;//拉枪时消耗的子弹数
}

public class Weapon : MonoBehaviour {
    public WeaponData _WeaponData;    
    public BulletLevel _Level1;
    public BulletLevel _Level2;
    public BulletLevel _Level3;
    public BulletLevel _SuperBullet;

    GameObject BulletGo;//子弹缓存对象

    #region 等级武器的具体实现

    #region #1 型武器模版

    //攻击1型武器代理
    public delegate void Level1(Transform pos, Quaternion qua);
    public Level1 _ShootLevell;
    /// <summary>
    /// Passes the shoot position and rotation unchanged to _ShootLevell; the other three shoot
    /// methods do the same with their own delegate.
    /// </summary>
    public void ShootLeve1(Transform pos, Quaternion qua)
    {
       _ShootLevell(pos, qua);
    }
    #endregion

    #region #2 型武器模版

    //攻击2型武器代理
    public delegate void Level2(Transform pos, Quaternion qua);
    public Level2 _ShootLevel2;
    public void ShootLeve2(Transform pos, Quaternion qua)
    {
        _ShootLevel2(pos, qua);
    }

  
    #endregion

    #region #3 型武器模版

    //攻击3型武器代理
    public delegate void Level3(Transform pos, Quaternion qua);
    public Level3 _ShootLevel3;

    public void ShootLeve3(Transform pos, Quaternion qua)
    {       
        _ShootLevel3(pos, qua);
    }
    #endregion

    #region #4 型武器模版
    public delegate void LevelSuperBullet(Transform pos, Quaternion qua);
    public LevelSuperBullet _ShootLevelSuperBullet;
    public void ShootLevelSuperBullet(Transform pos, Quaternion qua)
    {
        _ShootLevelSuperBullet(pos, qua);
    }

    #endregion

    #endregion
}
