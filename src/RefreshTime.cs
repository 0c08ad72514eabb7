/*
 * Throttles repeated actions using Unity's Time.time. Rank returns true when more than 5 seconds
 * have passed since its last true, and ClothSave when more than 2 have. Calls to Rank at 6.0, 8.0
 * and 11.1 give true, false and true.
 */
using UnityEngine;

public class RefreshTime : MonoBehaviour
{
    public static RefreshTime _Instance;

    void Awake()
    {
        _Instance = this;
    }

    /// <summary>
    /// These start at 0, so the first true comes only after Time.time passes the interval.
    /// </summary>
    private float _Rank = 0;
    private float _ClothSave = 0;

    private int _RankDel = 5;
    private int _ClothSaveDel = 2;

    /// <summary>
    /// 距上次返回true的时间超过间隔时返回true并记录当前时间，否则返回false
    /// </summary>
    /// <returns></returns>
    public bool Rank()
    {
        if (Time.time - _Rank > _RankDel)
        {
            _Rank = Time.time;
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool ClothSave()
    {
        if (Time.time - _ClothSave > _ClothSaveDel)
        {
            _ClothSave = Time.time;
            return true;
        }
        else
        {
            return false;
        }
    }
}
