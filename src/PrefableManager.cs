/*
 * Loads assets by name from fixed Resources folders, one method per folder, and for character
 * parts also instantiates the prefab under a parent with a reset local transform. _Instance is set
 * in Awake, so TipManager and EffectManager can use it from Start onward. Resources.Load returns
 * null for a missing path; only the weapon loader falls back to a default prefab.
 */
using UnityEngine;

public class PrefableManager : MonoBehaviour
{
    public static PrefableManager _Instance = null;

    void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// Returns the prefab asset itself, not an instance; TipManager instantiates it.
    /// </summary>
    public GameObject LoadPrefabsUI(string Name)
    {
        string _path = string.Format("Prefabs/UIPanel/{0}", Name);
        return Resources.Load(_path) as GameObject;
    }

    public GameObject LoadPrefabsItem(string Name)
    {
        string _path = string.Format("Prefabs/Item/{0}", Name);
        return Resources.Load(_path) as GameObject;
    }

    /// <summary>
    /// 加载玩家模型
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabsPlayer(string name)
    {
        string _path = string.Format("Prefabs/PlayerModel/{0}", name);
        return Resources.Load(_path) as GameObject;
    }
    /// <summary>
    /// 加载炮台模型
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabsFireGun(string name)
    {
        string _path = string.Format("Prefabs/Turrets/{0}", name);
        return Resources.Load(_path) as GameObject;
    }


    /// <summary>
    /// 加载玩家武器
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabsRoleWeap(string name,Transform parent)
    {
        string _path = string.Format("Prefabs/Weapons/{0}", name);
        GameObject _pre = Resources.Load(_path) as GameObject;
        // A missing weapon name falls back to Prefabs/Weapons/Empty_Weapon, so the caller still
        // receives an object under the parent.
        if (_pre == null)
        {
            _pre = Resources.Load("Prefabs/Weapons/Empty_Weapon") as GameObject;
        }
        GameObject _weapon = Instantiate(_pre);
        // SetParent keeps the world transform, so position, rotation and scale are reset next to
        // seat the weapon exactly at the parent's origin.
        _weapon.transform.SetParent(parent);
        _weapon.transform.localPosition = Vector3.zero;
        _weapon.transform.localEulerAngles = Vector3.zero;
        _weapon.transform.localScale = Vector3.one;
        return _weapon;
    }
    /// <summary>
    /// 加载玩家帽子
    /// </summary>
    /// <returns></returns>
    public GameObject LoadPrefabsRoleHat(string name,Transform parent)
    {
        string _path = string.Format("Prefabs/Hat/{0}", name);

        // No fallback here: the hat prefab must exist under Prefabs/Hat, because the loaded object
        // is instantiated directly.
        GameObject _hat = Instantiate(Resources.Load(_path)) as GameObject;
        _hat.transform.SetParent(parent);
        _hat.transform.localPosition = Vector3.zero;
        _hat.transform.localEulerAngles = Vector3.zero;
        _hat.transform.localScale = Vector3.one;
        return _hat;
    }
    /// <summary>
    /// 加载玩家头发
    /// </summary>
    /// <returns></returns>
    public GameObject LoadPrefabsRoleHair(string name,Transform parent)
    {
        string _path = string.Format("Prefabs/Hair/{0}", name);
        // Hair follows the hat pattern: direct instantiation with no fallback, then a reset local
        // transform.
        GameObject _hair = Instantiate(Resources.Load(_path)) as GameObject;
        _hair.transform.SetParent(parent);
        _hair.transform.localPosition = Vector3.zero;
        _hair.transform.localEulerAngles = Vector3.zero;
        _hair.transform.localScale = Vector3.one;
        return _hair;
    }
    /// <summary>
    /// 加载玩家脸
    /// </summary>
    /// <returns></returns>
    public Material LoadPrefabsRoleFace(string name)
    {
        string _path = string.Format("Materials/Face/{0}",name);
        // The typeof(Material) overload returns only an asset of that type, so a same-named asset
        // of another type under Materials/Face is not returned.
        return Resources.Load(_path,typeof(Material)) as Material;
    }

    /// <summary>
    /// 加载玩家皮肤
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Material LoadPrefabsRoleSkin(string name)
    {
        string _path = string.Format("Materials/Cloth/{0}", name);
        return Resources.Load(_path,typeof(Material)) as Material;
    }

    /// <summary>
    /// 加载衣服配饰
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabsRoleAcc(string name, Transform parent)
    {
        string _path = string.Format("Prefabs/Acc/{0}", name);

        // Instantiated and re-parented like the hat, with local position, rotation and scale reset
        // so the accessory follows the parent.
        GameObject _acc = Instantiate(Resources.Load(_path)) as GameObject;
        _acc.transform.SetParent(parent);
        _acc.transform.localPosition = Vector3.zero;
        _acc.transform.localEulerAngles = Vector3.zero;
        _acc.transform.localScale = Vector3.one;
        return _acc;
    }

    /// <summary>
    /// 加载搭配衣服
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabsRoleMatchCloth(string name, Transform parent)
    {
        string _path = string.Format("Prefabs/MatchCloth/{0}", name);

        GameObject _matchcloth = Instantiate(Resources.Load(_path)) as GameObject;
        _matchcloth.transform.SetParent(parent);
        _matchcloth.transform.localPosition = Vector3.zero;
        _matchcloth.transform.localEulerAngles = Vector3.zero;
        _matchcloth.transform.localScale = Vector3.one;
        return _matchcloth;
    }

    /// <summary>
    /// 加载子弹的预制体
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabsBullet(string name)
    {
        // Bullet prefabs are returned uninstantiated; the caller creates the copies.
        string _path = string.Format("Prefabs/Bullet/{0}",name);
        return Resources.Load(_path) as GameObject;
    }

    /// <summary>
    /// 加载一些特效的预制体
    /// </summary>
    /// <returns></returns>
    public GameObject LoadPrefabsOther(string name)
    {
        string _path = string.Format("Prefabs/Other/{0}",name);
        return Resources.Load(_path) as GameObject;
    }

    /// <summary>
    /// 加载声音
    /// </summary>
    /// <returns>The prefabs audio clip.</returns>
    /// <param name="path">Path.</param>
    public AudioSource LoadPrefabsAudioSource(string path)
    {
        // Unlike most loaders here, this instantiates the audio prefab and returns its
        // AudioSource, so each call adds a new object to the scene; the prefab needs an
        // AudioSource component.
        GameObject _obj = Instantiate(Resources.Load("Prefabs/Audio/" + path)) as GameObject;

        return _obj.GetComponent<AudioSource>();
    }

    public AudioClip LoadPrefabsAudioClip(string path)
    {
        // Clips come from Audio/BattleSoundEffect with the type filter, and no object is created.
        return Resources.Load("Audio/BattleSoundEffect/" + path, typeof(AudioClip)) as AudioClip;
    }

    /// <summary>
    /// 加载特效
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadPrefabsEffect(string name)
    {
        // EffectManager's only source of effect prefabs; it instantiates whatever this returns.
        string _path = string.Format("Prefabs/Effect/{0}", name);
        return Resources.Load(_path) as GameObject;
    }
}
