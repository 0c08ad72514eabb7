/*
 * Stores outfit sets as dictionaries keyed by part slot index. LoadSuitNull fills only the no-suit
 * set, with slots 0 to 6, and leaves the other four dictionaries empty.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SuitCloth
{
    //優先度順 部位 プレハブ名
    public Dictionary<int, string> _SuitDefult = new Dictionary<int, string>();
    public Dictionary<int, string> _SuitOne = new Dictionary<int, string>();
    public Dictionary<int, string> _SuitTwo = new Dictionary<int, string>();
    public Dictionary<int, string> _SuitThree = new Dictionary<int, string>();
    public Dictionary<int, string> _SuitNull = new Dictionary<int, string>();
    
    //スートセット

    //スートなし
    public void LoadSuitNull()
    {
        //裸の状態の入力
        _SuitNull.Add(0, "Cloth_01");
        _SuitNull.Add(1, "Face_10");
        _SuitNull.Add(2, string.Empty);
        _SuitNull.Add(3, string.Empty);
        _SuitNull.Add(4, string.Empty);
        _SuitNull.Add(5, string.Empty);
        _SuitNull.Add(6, string.Empty);
    }

}
