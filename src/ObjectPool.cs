using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools objects by the prefab they were made from. DestoryObject hides an object and keeps it;
/// SwpanObject hands a kept object of that prefab back, started again, before it instantiates a new one. The
/// prefab is remembered per object, so a spawned object may be renamed.
/// </summary>
public class ObjectPool
{
    //回收的对象 按预制分开
    public Dictionary<GameObject, List<GameObject>> _Pools = new Dictionary<GameObject, List<GameObject>>();
    //对象池产生的对象和它的预制
    private Dictionary<GameObject, GameObject> _Prefabs = new Dictionary<GameObject, GameObject>();
    private static ObjectPool _Instance;

    public static ObjectPool GetInstance()
    {
        if (_Instance == null)
        {
            _Instance = new ObjectPool();
        }
        return _Instance;
    }

    /// <summary>
    /// 产生对象
    /// </summary>
    public GameObject SwpanObject(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        if (_Pools.ContainsKey(prefab) && _Pools[prefab].Count > 0)
        {
            GameObject obj = _Pools[prefab][0];
            _Pools[prefab].RemoveAt(0);
            obj.transform.position = pos;
            obj.transform.rotation = rot;
            obj.SetActive(true);
            obj.SendMessage("Start");
            return obj;
        }
        GameObject go = Object.Instantiate(prefab, pos, rot);
        _Prefabs[go] = prefab;
        return go;
    }

    /// <summary>
    /// 回收对象 (one that SwpanObject made)
    /// </summary>
    public void DestoryObject(GameObject gameObject)
    {
        gameObject.SetActive(false);
        GameObject prefab = _Prefabs[gameObject];
        if (!_Pools.ContainsKey(prefab))
        {
            _Pools.Add(prefab, new List<GameObject>());
        }
        _Pools[prefab].Add(gameObject);
    }

    /// <summary>
    /// 销毁所有回收的对象. The lists stay; callers clear _Pools afterwards.
    /// </summary>
    public void DestroyAll()
    {
        foreach (List<GameObject> list in _Pools.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                _Prefabs.Remove(list[i]);
                Object.Destroy(list[i]);
            }
        }
    }
}
