/*
 * Holds a serializable list of preset full outfits, each written as one plus-separated string.
 * LoadFullSuit appends the fixed entries, so the list is empty until it runs, and a second call
 * adds every entry again.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class FullSuit
{
    //優先度順 部位 プレハブ名
    public List<string> _FullSuit = new List<string>();

    //Method
    public void LoadFullSuit()
    {
        //ProtaplateBaseState+Cloth_Set+Face_Set+Hair_Set+Hat_Set+OverheadAcc_Set
        //text ファイルを参考にしながら入力
        _FullSuit.Add("1+Cloth_15+Face_10++Hair_11+++OverHeadAcc_6");
        // Consecutive plus signs leave empty fields, so splitting this entry on '+' gives empty
        // strings for parts left unset.
        _FullSuit.Add("2+Cloth_14+Face_10++Hair_12+++");
        _FullSuit.Add("3+Cloth_13+Face_10++Hair_9+++");
        _FullSuit.Add("4+Cloth_12+Face_10+++++OverHeadAcc_3");
        _FullSuit.Add("5+Cloth_11+Face_10+++Hat_15++");
        _FullSuit.Add("7+Cloth_09+Face_10++Hair_4+++");
        _FullSuit.Add("8+Cloth_08+Face_10++Hair_3+++OverHeadAcc_4");
        _FullSuit.Add("9+Cloth_07+Face_10+++Hat_14++");
        _FullSuit.Add("11+Cloth_06+Face_10+++Hat_13++");
        _FullSuit.Add("12+Cloth_05+Face_10+++Hat_12++");
        _FullSuit.Add("13+Cloth_04+Face_10+++Hat_11++");
    }

}
