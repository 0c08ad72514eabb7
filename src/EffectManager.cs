/*
 * Spawns effect prefabs loaded through PrefableManager from Prefabs/Effect: where the prefab
 * itself is placed, at a world point, or attached to a parent.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour
{
    public static EffectManager _Instance;

    //在玩家身上播放的特效
    //在相同位置播放的特效
    //在哪个物体上特效的特效
    public void Effect(string effect)
    {
        GameObject _Newobj = Instantiate(PrefableManager._Instance.LoadPrefabsEffect(effect));
    }

    public void Effect(string effect,Vector3 pos)
    {
        GameObject _Newobj = Instantiate(PrefableManager._Instance.LoadPrefabsEffect(effect));
        _Newobj.transform.position = pos;
    }

    public void Effect(string effect, Transform parent)
    {
        GameObject _Newobj = Instantiate(PrefableManager._Instance.LoadPrefabsEffect(effect));
        // SetParent keeps the world position, so the local position is zeroed next to put the
        // effect at the parent's origin.
        _Newobj.transform.SetParent(parent);
        _Newobj.transform.localPosition = Vector3.zero;
    }

    private void Awake()
    {
        _Instance = this;
    }
}
