/*
 * Holds the list of owned items per category as plain name lists, filled only by LoadOwnCloth,
 * which runs each loader once and appends again if called twice. Apart from the empty entry, no
 * name here appears in BuyCloth's lists. For skins and faces the two classes together cover the
 * numbers 1 to 15 (Cloth_01 to Cloth_15 and Face_1 to Face_15).
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class OwnCloth
{
    //拥有的服装
    public List<string> _Weapon = new List<string>();
    public List<string> _Skin = new List<string>();
    public List<string> _Face = new List<string>();
    public List<string> _Hair = new List<string>();
    public List<string> _Hat = new List<string>();
    public List<string> _Item = new List<string>();
    public List<string> _OverAcc = new List<string>();
    public List<string> _BackAcc = new List<string>();

    private void LoadWeapon()
    {
        // The weapon, skin and face lists have no empty first entry, so index 0 is a real item
        // such as MachineGun_Weapon; the other categories start with "".
        _Weapon.Add("MachineGun_Weapon");
        _Weapon.Add("FireWand_Weapon");
        _Weapon.Add("IceWand_Weapon");
        _Weapon.Add("LaserGun_Weapon");
        _Weapon.Add("MKB_Weapon");
        _Weapon.Add("AntimatterGun_Weapon");
        _Weapon.Add("Archer_Weapon");       
    }
    private void LoadSkin()
    {
        _Skin.Add("Cloth_01");
        _Skin.Add("Cloth_02");
        _Skin.Add("Cloth_03");
        _Skin.Add("Cloth_04");
        _Skin.Add("Cloth_05");
        _Skin.Add("Cloth_09");
        _Skin.Add("Cloth_10");
        _Skin.Add("Cloth_12");
    }
    private void LoadFace()
    {
        _Face.Add("Face_1");
        _Face.Add("Face_2");
        _Face.Add("Face_3");
        _Face.Add("Face_5");
        _Face.Add("Face_6");
        _Face.Add("Face_7");
        _Face.Add("Face_9");
        _Face.Add("Face_10");
        _Face.Add("Face_13");
        _Face.Add("Face_14");
        _Face.Add("Face_15");
    }     
    private void LoadHair()
    {
        _Hair.Add("");
        _Hair.Add("Hair_1");
        _Hair.Add("Hair_2");
        _Hair.Add("Hair_4");
        _Hair.Add("Hair_6");
        _Hair.Add("Hair_10");
    }
    private void LoadHat()
    {
        _Hat.Add("");
        _Hat.Add("Hat_1");
        _Hat.Add("Hat_2");
        _Hat.Add("Hat_3");
        _Hat.Add("Hat_4");
        _Hat.Add("Hat_5");
        _Hat.Add("Hat_6");
        _Hat.Add("Hat_7");
        _Hat.Add("Hat_8");
        _Hat.Add("Hat_9");
        _Hat.Add("Hat_10");
        _Hat.Add("Hat_11");
        _Hat.Add("Hat_12");
        _Hat.Add("Hat_16");
    }
    private void LoadOverAcc()
    {
        _OverAcc.Add("");
        _OverAcc.Add("OverHeadAcc_3");
        _OverAcc.Add("OverHeadAcc_5");       
    }
    private void LoadBackAcc()
    {
        _BackAcc.Add("");
        _BackAcc.Add("BackAcc_1");
        _BackAcc.Add("BackAcc_2");
        _BackAcc.Add("BackAcc_4");
        _BackAcc.Add("BackAcc_6");
        _BackAcc.Add("BackAcc_7");
        _BackAcc.Add("BackAcc_10");
        _BackAcc.Add("BackAcc_11");
        _BackAcc.Add("BackAcc_12");
        _BackAcc.Add("BackAcc_13");
    }
    /// <summary>
    /// After loading, the item list holds only the empty slot, so no item is owned.
    /// </summary>
    private void LoadItem()
    {
        _Item.Add("");
    }         
    public void LoadOwnCloth()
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
