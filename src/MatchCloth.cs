/*
 * Records which clothing and weapon names come with extra attached pieces. Each name list has a
 * matching prefab list whose entries read name+piece. LoadMatchCloth fills the skin lists first
 * and then the weapon lists by appending fixed strings, so calling it again duplicates them. One
 * name can own several prefab entries, so each name list and its prefab list differ in length and
 * do not share indices.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MatchCloth
{
    //優先度順 部位 プレハブ名
    public List<string> _MatchSkin = new List<string>();
    public List<string> _MatchSkinPrefab = new List<string>();
    public List<string> _MatchWeapon = new List<string>();
    public List<string> _MatchWeaponPrefab = new List<string>();

    //Method
    public void LoadMatchCloth()
    {
        //各マッチングを格納する
        LoadMatchSkin();
        LoadMatchWeapon();
    }

    //セットそれぞれを呼び出し
    private void LoadMatchSkin()
    {
        //Skinにconbineweightmats2を被るもの（優先度の事情上、combine down-classのものから呼び出していく）
        //text ファイルを参考にしながら入力
        _MatchSkin.Add("Cloth_04");
        _MatchSkinPrefab.Add("Cloth_04+WaistDCloth");
        _MatchSkin.Add("Cloth_05");
        _MatchSkinPrefab.Add("Cloth_05+WaistUCloth");
        _MatchSkin.Add("Cloth_08");
        _MatchSkinPrefab.Add("Cloth_08+WaistDCloth");
        _MatchSkin.Add("Cloth_09");
        _MatchSkinPrefab.Add("Cloth_09+BackCloth");
        // Cloth_09 gets a second prefab entry under its single name entry, which is where the two
        // skin lists stop lining up by index.
        _MatchSkinPrefab.Add("Cloth_09+WaistDCloth");
        _MatchSkin.Add("Cloth_06");
        _MatchSkinPrefab.Add("Cloth_06+ArmLDCloth");
        _MatchSkinPrefab.Add("Cloth_06+ArmRDCloth");
        _MatchSkinPrefab.Add("Cloth_06+WaistDCloth");
        _MatchSkin.Add("Cloth_11");
        _MatchSkinPrefab.Add("Cloth_11+WaistDCloth");
        _MatchSkin.Add("Cloth_13");
        _MatchSkinPrefab.Add("Cloth_13+ArmLDCloth");
        _MatchSkinPrefab.Add("Cloth_13+ArmRDCloth");
        _MatchSkinPrefab.Add("Cloth_13+WaistDCloth");
        _MatchSkin.Add("Cloth_15");
        _MatchSkinPrefab.Add("Cloth_15+WaistDCloth");
    }

    private void LoadMatchWeapon()
    {
        //text ファイルを参考にしながら入力
        _MatchWeapon.Add("MASAS_Weapon");
        // The weapon name list and the weapon prefab list each hold exactly one entry.
        _MatchWeaponPrefab.Add("MASAS_Weapon+LeftHand");
    }
}
