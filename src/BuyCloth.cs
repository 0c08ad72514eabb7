/*
 * Holds the shop list of items not yet owned, as pairs of parallel string lists per category. The
 * entry at index i of a name list such as _Weapon is sold at the price at index i of its matching
 * list, here _WeaponPrice. The lists start empty and are filled only by LoadBuyCloth, which runs
 * each private loader once; calling it a second time appends a second copy of every entry. Prices
 * are kept as text, so readers must parse them before doing arithmetic.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Serializable attribute lets Unity serialize this plain class and its public lists when it is
/// held as a field or written with JsonUtility.
/// </summary>
[System.Serializable]
public class BuyCloth
{
    //没有的服装
    public List<string> _Weapon = new List<string>();
    public List<string> _WeaponPrice = new List<string>();
    public List<string> _Skin = new List<string>();
    public List<string> _SkinPrice = new List<string>();
    public List<string> _Face = new List<string>();
    public List<string> _FacePrice = new List<string>();
    public List<string> _Hair = new List<string>();
    public List<string> _HairPrice = new List<string>();
    public List<string> _Hat = new List<string>();
    public List<string> _HatPrice = new List<string>();
    public List<string> _Item = new List<string>();
    public List<string> _ItemPrice = new List<string>();
    public List<string> _BackAcc = new List<string>();
    public List<string> _BackAccPrice = new List<string>();
    public List<string> _OverAcc = new List<string>();
    public List<string> _OverAccPrice = new List<string>();
    

    private void LoadWeapon()
    {
        // Index 0 of every category is an empty name with an empty price, so real items start at
        // index 1; here MASAS_Weapon sits at index 1 with price "1500".
        _Weapon.Add("");
        _WeaponPrice.Add("");
        _Weapon.Add("MASAS_Weapon");
        _WeaponPrice.Add("1500");
        _Weapon.Add("AWP_Weapon");
        _WeaponPrice.Add("1500");
        _Weapon.Add("ChickenPan_Weapon");
        _WeaponPrice.Add("1500");
        _Weapon.Add("Firecracker_Weapon");
        _WeaponPrice.Add("1500");
    }
    private void LoadSkin()
    {
        _Skin.Add("");
        _SkinPrice.Add("");
        _Skin.Add("Cloth_06");
        _SkinPrice.Add("1000");
        _Skin.Add("Cloth_07");
        _SkinPrice.Add("1000");
        _Skin.Add("Cloth_08");
        _SkinPrice.Add("1000");
        _Skin.Add("Cloth_11");
        _SkinPrice.Add("1000");
        _Skin.Add("Cloth_13");
        _SkinPrice.Add("1000");
        _Skin.Add("Cloth_14");
        _SkinPrice.Add("1000");
        _Skin.Add("Cloth_15");
        _SkinPrice.Add("1000");
    }
    private void LoadFace()
    {
        _Face.Add("");
        _FacePrice.Add("");
        _Face.Add("Face_4");
        _FacePrice.Add("750");
        _Face.Add("Face_8");
        _FacePrice.Add("750");
        _Face.Add("Face_11");
        _FacePrice.Add("750");
        _Face.Add("Face_12");
        _FacePrice.Add("750");
    }
    private void LoadHair()
    {
        _Hair.Add("");
        _HairPrice.Add("");
        _Hair.Add("Hair_3");
        _HairPrice.Add("500");
        _Hair.Add("Hair_5");
        _HairPrice.Add("500");
        _Hair.Add("Hair_9");
        _HairPrice.Add("500");
        _Hair.Add("Hair_11");
        _HairPrice.Add("500");
        _Hair.Add("Hair_12");
        _HairPrice.Add("500");
        _Hair.Add("Hair_13");
        _HairPrice.Add("500");
    }
    private void LoadHat()
    {
        _Hat.Add("");
        _HatPrice.Add("");
        _Hat.Add("Hat_13");
        _HatPrice.Add("500");
        _Hat.Add("Hat_14");
        _HatPrice.Add("500");
        _Hat.Add("Hat_15");
        _HatPrice.Add("500");
        _Hat.Add("Hat_17");
        _HatPrice.Add("500");
    }
    private void LoadOverAcc()
    {
        _OverAcc.Add("");
        _OverAccPrice.Add("");
        _OverAcc.Add("OverHeadAcc_1");
        _OverAccPrice.Add("1000");
        _OverAcc.Add("OverHeadAcc_2");
        _OverAccPrice.Add("1000");
        _OverAcc.Add("OverHeadAcc_4");
        _OverAccPrice.Add("1000");
        _OverAcc.Add("OverHeadAcc_6");
        _OverAccPrice.Add("1000");
        _OverAcc.Add("OverHeadAcc_7");
        _OverAccPrice.Add("1000");
    }
    private void LoadBackAcc()
    {
        _BackAcc.Add("");
        _BackAccPrice.Add("");
        _BackAcc.Add("BackAcc_3");
        _BackAccPrice.Add("1000");
        _BackAcc.Add("BackAcc_5");
        _BackAccPrice.Add("1000");
        _BackAcc.Add("BackAcc_8");
        _BackAccPrice.Add("1000");
        _BackAcc.Add("BackAcc_9");
        _BackAccPrice.Add("1000");
        _BackAcc.Add("BackAcc_14");
        _BackAccPrice.Add("1000");
    }
    private void LoadItem()
    {
        _Item.Add("");
        _ItemPrice.Add("");
        // The item category ends up with only two entries: the empty slot and TItem_0 at "180".
        _Item.Add("TItem_0");
        _ItemPrice.Add("180");
    }
    /// <summary>
    /// Each loader touches only its own pair of lists, so the call order only decides which
    /// category is filled first.
    /// </summary>
    public void LoadBuyCloth()
    {
        LoadWeapon();
        LoadSkin();
        LoadFace();
        LoadHair();
        LoadHat();
        LoadOverAcc();
        LoadBackAcc();
        LoadItem();     
    }
}
