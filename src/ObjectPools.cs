/*
 * Keeps inactive objects in lists keyed by an integer index for reuse. SwpanObject reactivates and
 * repositions the first pooled object for that index, or instantiates a new one named after the
 * index. DestoryObject deactivates an object and files it under the key parsed from its name, so
 * pooled objects must keep that numeric name. IEDestroy delays recycling and must be started as a
 * coroutine by some MonoBehaviour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPools : MonoBehaviour
{
    private Dictionary<int, List<GameObject>> _Pools;//分开获取子弹类型  
    private static ObjectPools _Instaces;
    public ObjectPools()
    {
        // The dictionary is built in the constructor so the instance that GetInstace creates with
        // new has one.
        _Pools = new Dictionary<int, List<GameObject>>();
    }
    /// <summary>
    /// 外部获取子弹单例
    /// </summary>
    public static ObjectPools GetInstace()
    {
        // A component made with new has no object behind it and compares equal to null, so the
        // reference itself is tested.
        if (ReferenceEquals(_Instaces, null))
        {
            _Instaces = new ObjectPools();
        }
        return _Instaces;
    }
    /// <summary>
    /// 产生对象  --> 获取子弹
    /// </summary>
    public GameObject SwpanObject(GameObject prefab, Vector3 pos, Quaternion rot, int index)
    {
        if (_Pools.ContainsKey(index) && _Pools[index].Count > 0)
        {
            // Taking index 0 while DestoryObject appends means the object returned earliest is
            // reused first.
            GameObject pooled = _Pools[index][0];
            pooled.SetActive(true);
            _Pools[index].Remove(pooled);
            pooled.transform.position = pos;
            pooled.transform.rotation = rot;
            return pooled;
        }
        GameObject spawned = Instantiate(prefab, pos, rot);
        // This name becomes the key on return. Renaming the object makes int.Parse in
        // DestoryObject fail.
        spawned.name = index.ToString();
        return spawned;
    }
    /// <summary>
    /// 回收对象  --》 回收子弹
    /// </summary>
    public void DestoryObject(GameObject gameObject)
    {
        gameObject.SetActive(false);
        // Example: an object named "7" goes to list 7, while one named "Bullet(Clone)" makes
        // int.Parse throw.
        int key = int.Parse(gameObject.name);
        if (!_Pools.ContainsKey(key))
        {
            _Pools.Add(key, new List<GameObject>());
        }
        _Pools[key].Add(gameObject);
    }
    public IEnumerator IEDestroy(GameObject gameObject, float time)
    {
        yield return new WaitForSeconds(time);
        // Recycling goes through GetInstace rather than this, so objects always land in the shared
        // pool.
        GetInstace().DestoryObject(gameObject);
    }
}
