/*
 * Keeps the wardrobe catalogues (owned, on sale, paid, matching pieces, saved suits and full
 * suits) and turns them both into FairyGUI list cells and into parts worn by a player model. Awake
 * publishes the instance and loads the catalogues. List renderers read those lists by index, and
 * the Change methods take the same index: they destroy the part the PlayerOptions currently wears,
 * load a replacement through PrefableManager and return the name picked. Matching pieces are
 * stored as "name+slot" strings and are added or removed together with a skin or weapon. Server
 * replies fill the paid and owned lists and the suit dictionaries, and NetSendPlayerCloth reads
 * the worn names back off the model to send and store them.
 */
using UnityEngine;
using System;
using FairyGUI;
using System.Collections.Generic;

public class ObjectsList : MonoBehaviour
{
    /// <summary>
    /// Catalogue components assigned in the Inspector. Awake calls a loader on every one of them
    /// except _PaidCloth, which is filled only by the reply handlers below and shrunk by
    /// UseBuyItem.
    /// </summary>
    public OwnCloth _OwnCloth;
    public BuyCloth _BuyCloth;
    public PaidCloth _PaidCloth;
    public MatchCloth _MatchCloth;
    public SuitCloth _SuitCloth;
    public FullSuit _FullSuit;
    /// <summary>
    /// Name of the weapon last equipped by CreateSkin, or empty while that call is between clearing
    /// and loading.
    /// </summary>
    public string _LastWeapon = string.Empty;
    /// <summary>
    /// Set by UseBuyItem to the item name when that item was in the paid list, otherwise to an
    /// empty string.
    /// </summary>
    public string SoloBattleUseItem = string.Empty;//-----beauty season 2 point:choose suit;game start both players wear weapon
    public int Score = 0;//beauty season 2
    /// <summary>
    /// Points at whichever copy ran Awake last, so callers reach the catalogues through this static
    /// field.
    /// </summary>
    public static ObjectsList _Instance;
    static Dictionary<string, int> eq;
    /// <summary>
    /// Fills the catalogues that every renderer and Change method indexes into. Those methods don't
    /// check bounds, so they must not run before this.
    /// </summary>
    void Awake()
    {
        _Instance = this;
        _OwnCloth.LoadOwnCloth();
        _BuyCloth.LoadBuyCloth();
        _MatchCloth.LoadMatchCloth();
        _SuitCloth.LoadSuitNull();
        _FullSuit.LoadFullSuit();
    }

    #region 看套装
    public void FullSuitItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        // Each full-suit entry is a '+' separated record. Field 0 names the icon, and fields 1 to
        // 7 are the parts ChangeFullSuit reads. For "A+B+C+D+E+F+G+H" the cell shows icon A.
        label.icon = "Textures/FullSuitIcon/" + _FullSuit._FullSuit[index].Split('+')[0];
    }
    #endregion


    #region 服饰
    /// <summary>
    /// Weapon names carry a suffix after '_', which the icon path drops, so "MachineGun_Weapon"
    /// uses icon "MachineGun". This list has no empty cell at index 0, unlike the hat and hair
    /// lists.
    /// </summary>
    public void WeaponItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        label.icon = "Textures/WeaponIcon/" + _OwnCloth._Weapon[index].Split('_')[0];
    }
    /// <summary>
    /// Index 0 is the "wear nothing" cell, drawn with the empty icon no matter what _Hat[0] holds;
    /// ChangeHat treats index 0 the same way. Title and the ShowPaid page are reset on every call
    /// because the list can hand the same cell object to different indexes.
    /// </summary>
    public void HatItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
        }
        else
        {
            label.icon = "Textures/HatIcon/" + _OwnCloth._Hat[index];
        }
        label.title = string.Empty;
        label.GetController("ShowPaid").selectedIndex = 0;
    }
    /// <summary>
    /// Same layout as the hat list: index 0 is the bare cell, matching ChangeHair, which leaves the
    /// head without hair for index 0.
    /// </summary>
    public void HairItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
        }
        else
        {
            label.icon = "Textures/HairIcon/" + _OwnCloth._Hair[index];
        }
        label.title = string.Empty;
        label.GetController("ShowPaid").selectedIndex = 0;
    }
    /// <summary>
    /// Faces have no empty cell, because the face is a material that must always be set, so index 0
    /// shows _Face[0].
    /// </summary>
    public void FaceItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        label.icon = "Textures/FaceIcon/" + _OwnCloth._Face[index];
        label.title = string.Empty;
        label.GetController("ShowPaid").selectedIndex = 0;
    }
    /// <summary>
    /// Like faces, the body skin is a material and has no empty cell; each index maps straight to
    /// _Skin.
    /// </summary>
    public void ClothItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        label.icon = "Textures/ClothIcon/" + _OwnCloth._Skin[index];
        label.title = string.Empty;
        label.GetController("ShowPaid").selectedIndex = 0;
    }
    /// <summary>
    /// Index 0 stands for no back accessory, which is what ChangeBackAcc does with it.
    /// </summary>
    public void BackAccItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
        }
        else
        {            
            label.icon = "Textures/AccIcon/" + _OwnCloth._BackAcc[index];
        }
        label.title = string.Empty;
        label.GetController("ShowPaid").selectedIndex = 0;
    }
    /// <summary>
    /// Index 0 stands for no over-head accessory. Real entries share the AccIcon folder with back
    /// accessories.
    /// </summary>
    public void OverAccItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
        }
        else
        {
            label.icon = "Textures/AccIcon/" + _OwnCloth._OverAcc[index];
        }
        label.title = string.Empty;
        label.GetController("ShowPaid").selectedIndex = 0;
    }
    #endregion

    #region 购买
    /// <summary>
    /// Shows owned state by switching the ShowPaid controller to page 1, while keeping the price as
    /// the title. The Buy... renderers below instead replace the title text.
    /// </summary>
    public void ItemItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/ItemIcon/" + _BuyCloth._Item[index];
            label.title = _BuyCloth._ItemPrice[index];
            // Membership is tested by exact name against the paid item list, which
            // BackPlayerHasItem fills.
            if (_PaidCloth._Item.Contains(_BuyCloth._Item[index]))
            {
                label.GetController("ShowPaid").selectedIndex = 1;
            }
            else
            {
                label.GetController("ShowPaid").selectedIndex = 0;
            }
        }
    }
    /// <summary>
    /// The price is written first and then rewritten by the paid check, so the cell ends with
    /// either the price or the bought marker. The paid test uses the full weapon name, whereas the
    /// icon uses the name stripped at '_'.
    /// </summary>
    public void BuyWeaponItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/WeaponIcon/" + _BuyCloth._Weapon[index].Split('_')[0];
            label.title = _BuyCloth._WeaponPrice[index];
            // For example, if _PaidCloth._Weapon holds "MachineGun_Weapon" and this cell's entry
            // is the same string, the title becomes the bought marker instead of the price.
            if (_PaidCloth._Weapon.Contains(_BuyCloth._Weapon[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._WeaponPrice[index];
            }
        }
    }
    /// <summary>
    /// Shop hat cell. Index 0 is the "take it off" cell with no price, and any other index shows
    /// the price unless the hat is already paid for.
    /// </summary>
    public void BuyHatItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/HatIcon/" + _BuyCloth._Hat[index];
            label.title = _BuyCloth._HatPrice[index];
            if (_PaidCloth._Hat.Contains(_BuyCloth._Hat[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._HatPrice[index];
            }
        }
    }
    /// <summary>
    /// Shop hair cell with the same index 0 and price-or-bought rules as the hat cell.
    /// </summary>
    public void BuyHairItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/HairIcon/" + _BuyCloth._Hair[index];
            label.title = _BuyCloth._HairPrice[index];
            if (_PaidCloth._Hair.Contains(_BuyCloth._Hair[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._HairPrice[index];
            }
        }        
    }
    /// <summary>
    /// Shop face cell. Index 0 still gets the empty icon here, and ChangeBuyFace maps that choice
    /// to a fixed default face.
    /// </summary>
    public void BuyFaceItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/FaceIcon/" + _BuyCloth._Face[index];
            label.title = _BuyCloth._FacePrice[index];
            if (_PaidCloth._Face.Contains(_BuyCloth._Face[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._FacePrice[index];
            }
        }
    }
    /// <summary>
    /// Shop skin cell. As with faces, index 0 is shown empty and ChangeBuySkin turns it into a
    /// fixed default cloth.
    /// </summary>
    public void BuyClothItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/ClothIcon/" + _BuyCloth._Skin[index];
            label.title = _BuyCloth._SkinPrice[index];
            if (_PaidCloth._Skin.Contains(_BuyCloth._Skin[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._SkinPrice[index];
            }
        }
    }
    /// <summary>
    /// Shop back-accessory cell, with the same price-or-bought rule, checked against
    /// _PaidCloth._BackAcc.
    /// </summary>
    public void BuyBackAccItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/AccIcon/" + _BuyCloth._BackAcc[index];
            label.title = _BuyCloth._BackAccPrice[index];
            if (_PaidCloth._BackAcc.Contains(_BuyCloth._BackAcc[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._BackAccPrice[index];
            }
        }
    }
    /// <summary>
    /// Shop over-head accessory cell, checked against _PaidCloth._OverAcc.
    /// </summary>
    public void BuyOverAccItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/AccIcon/" + _BuyCloth._OverAcc[index];
            label.title = _BuyCloth._OverAccPrice[index];
            if (_PaidCloth._OverAcc.Contains(_BuyCloth._OverAcc[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._OverAccPrice[index];
            }
        }
    }
    /// <summary>
    /// Reads the same item lists as ItemItemRenderer, but marks paid items through the title text
    /// and leaves ShowPaid on page 0.
    /// </summary>
    public void BuyItemItemRenderer(int index, GObject gObject)
    {
        GLabel label = gObject.asLabel;
        if (index == 0)
        {
            label.icon = "Textures/Other/EmptyIcon";
            label.title = string.Empty;
            label.GetController("ShowPaid").selectedIndex = 0;
        }
        else
        {
            label.icon = "Textures/ItemIcon/" + _BuyCloth._Item[index];
            label.title = _BuyCloth._ItemPrice[index];
            if (_PaidCloth._Item.Contains(_BuyCloth._Item[index]))
            {
                label.title = "已购";
            }
            else
            {
                label.title = _BuyCloth._ItemPrice[index];
            }
        }
    }

    #endregion

    #region 搭配
    //搭配衣服
    public void FindMatchCloth(bool isRemove, string clothName, PlayerOptions _PlayerOptions)
    {
        // The Contains test skips the scan for skins with no matching pieces. After it, every
        // "skin+slot" entry whose first field equals clothName is applied, so one skin can add
        // several pieces. For example, with entries "S+BackCloth" and "S+ArmLUCloth", putting on S
        // loads two prefabs, one under _Back and one under _ArmLU.
        if (_MatchCloth._MatchSkin.Contains(clothName))
        {
            for (int i = 0; i < _MatchCloth._MatchSkinPrefab.Count; i++)
            {
                // Split runs on each entry per pass. An entry with no '+' would throw when field 1
                // is read below.
                if (clothName == _MatchCloth._MatchSkinPrefab[i].Split('+')[0])
                {
                    // A Face entry is recognised but does nothing, and any slot name not listed
                    // here is ignored.
                    switch (_MatchCloth._MatchSkinPrefab[i].Split('+')[1])
                    {
                        case "Face":
                            break;
                        case "WaistUCloth":
                            // The PlayerParts field goes by ref so MatchCloth can destroy the old
                            // piece and store the new one in that same field. The whole entry
                            // string, slot suffix included, is the prefab name.
                            MatchCloth(isRemove, _MatchCloth._MatchSkinPrefab[i], _PlayerOptions._WaistU, ref _PlayerOptions._PlayerParts._WaistUCloth);
                            break;
                        case "WaistDCloth":
                            MatchCloth(isRemove, _MatchCloth._MatchSkinPrefab[i], _PlayerOptions._WaistD, ref _PlayerOptions._PlayerParts._WaistDCloth);
                            break;
                        case "ArmRUCloth":
                            MatchCloth(isRemove, _MatchCloth._MatchSkinPrefab[i], _PlayerOptions._ArmRU, ref _PlayerOptions._PlayerParts._ArmRUCloth);
                            break;
                        case "ArmRDCloth":
                            MatchCloth(isRemove, _MatchCloth._MatchSkinPrefab[i], _PlayerOptions._ArmRD, ref _PlayerOptions._PlayerParts._ArmRDCloth);
                            break;
                        case "ArmLUCloth":
                            MatchCloth(isRemove, _MatchCloth._MatchSkinPrefab[i], _PlayerOptions._ArmLU, ref _PlayerOptions._PlayerParts._ArmLUCloth);
                            break;
                        case "ArmLDCloth":
                            MatchCloth(isRemove, _MatchCloth._MatchSkinPrefab[i], _PlayerOptions._ArmLD, ref _PlayerOptions._PlayerParts._ArmLDCloth);
                            break;
                        case "BackCloth":
                            MatchCloth(isRemove, _MatchCloth._MatchSkinPrefab[i], _PlayerOptions._Back, ref _PlayerOptions._PlayerParts._BackCloth);
                            break;
                    }
                }
            }
        }
    }

    //搭配武器
    public void FindMatchWeapon(bool isRemove, string clothName, PlayerOptions _PlayerOptions)
    {
        // Same scan as FindMatchCloth over "weapon+slot" entries. The only slot acted on is
        // LeftHand, which fills _WeaponLeftAcc under the left-hand anchor.
        if (_MatchCloth._MatchWeapon.Contains(clothName))
        {
            for (int i = 0; i < _MatchCloth._MatchWeaponPrefab.Count; i++)
            {
                if (clothName == _MatchCloth._MatchWeaponPrefab[i].Split('+')[0])
                {
                    switch (_MatchCloth._MatchWeaponPrefab[i].Split('+')[1])
                    {
                        case "LeftHand":
                            MatchWeapon(isRemove, _MatchCloth._MatchWeaponPrefab[i], _PlayerOptions._LeftHand, ref _PlayerOptions._PlayerParts._WeaponLeftAcc);
                            break;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Always clears the slot first, so a remove and a replace both start from an empty slot. With
    /// isRemove the method stops there and returns empty. Otherwise it loads aName under the given
    /// anchor and returns aName.
    /// </summary>
    public string MatchCloth(bool isRemove, string aName, Transform playerOptions, ref GameObject playerParts)
    {
        if (playerParts != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the field is set to null
            // right away to make later checks in the same frame see an empty slot.
            GameObject.Destroy(playerParts.gameObject);
            playerParts = null;
        }
        if (isRemove)
        {
            return string.Empty;
        }
        playerParts = PrefableManager._Instance.LoadPrefabsRoleMatchCloth(aName, playerOptions);
        return aName;
    }
    /// <summary>
    /// Weapon variant of MatchCloth. It clears the slot, then loads through the weapon loader
    /// unless isRemove is set.
    /// </summary>
    public string MatchWeapon(bool isRemove, string aName, Transform playerOptions, ref GameObject playerParts)
    {
        if (playerParts != null)
        {
            GameObject.Destroy(playerParts.gameObject);
            playerParts = null;
        }
        if (isRemove)
        {
            return string.Empty;
        }
        playerParts = PrefableManager._Instance.LoadPrefabsRoleWeap(aName, playerOptions);
        return aName;
    }
    #endregion


    #region 正常角色更换服饰
    /// <summary>
    /// The current weapon's matching pieces must be removed while its name can still be read, so
    /// this happens before the weapon object is destroyed. There is no index 0 check, so index 0
    /// equips _OwnCloth._Weapon[0].
    /// </summary>
    public string ChangeWeapon(int index, PlayerOptions _PlayerOptions)
    {
        if (_PlayerOptions._PlayerParts._Weapon != null)
        {
            // Keeps the text before '(', turning a name such as "MachineGun_Weapon(Clone)" into
            // "MachineGun_Weapon", which is the key the match lists use.
            string name = _PlayerOptions._PlayerParts._Weapon.name.Split('(')[0];
            FindMatchWeapon(true, name, _PlayerOptions);
            GameObject.Destroy(_PlayerOptions._PlayerParts._Weapon.gameObject); _PlayerOptions._PlayerParts._Weapon = null;
        }

        string clothName = _OwnCloth._Weapon[index];

        // The main weapon goes under the right hand. Its matching pieces, loaded next, go under
        // the left hand.
        _PlayerOptions._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(clothName, _PlayerOptions._RightHand);
        FindMatchWeapon(false, clothName, _PlayerOptions);
        return clothName;
    }
    public string ChangeSkin(int index, PlayerOptions _PlayerOptions)
    {
        // Unity names per-renderer material copies with " (Instance)" appended, so splitting at
        // the space gives back the catalogue name, e.g. "Cloth_01 (Instance)" gives "Cloth_01".
        string name = _PlayerOptions._Skin.material.name.Split(' ')[0];
        // The old skin's matching pieces are removed before the material changes, because the old
        // name is read from that material.
        FindMatchCloth(true, name, _PlayerOptions);

        string clothName = _OwnCloth._Skin[index];
        _PlayerOptions._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(clothName);
        FindMatchCloth(false, clothName, _PlayerOptions);
        return clothName;
    }
    //一键换装
    public string ChangeFullSuit(int index, PlayerOptions _PlayerOptions)
    {
        // CreateSkin clears the parts again itself. The entry needs at least eight '+' fields, or
        // the Split indexes below throw.
        _PlayerOptions.ClearPlayerParts();
        string skinName = _FullSuit._FullSuit[index].Split('+')[1];
        string faceName = _FullSuit._FullSuit[index].Split('+')[2];
        string weaponName = _FullSuit._FullSuit[index].Split('+')[3];
        string hairName = _FullSuit._FullSuit[index].Split('+')[4];
        string hatName = _FullSuit._FullSuit[index].Split('+')[5];
        string backaccName = _FullSuit._FullSuit[index].Split('+')[6];
        string overheadaccName = _FullSuit._FullSuit[index].Split('+')[7];
        // Field order 1 to 7 is skin, face, weapon, hair, hat, back accessory, over-head
        // accessory, the same order CreateSkin takes. The result is always empty, so callers get
        // no name back from this path.
        CreateSkin(_PlayerOptions, skinName, faceName, weaponName, hairName, hatName, backaccName, overheadaccName);
        return string.Empty;
    }

    public string ChangeFace(int index, PlayerOptions _PlayerOptions)
    {
        // The face is a material swap, so no part object is destroyed or created.
        string clothName = _OwnCloth._Face[index];
        _PlayerOptions._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(clothName);
        return clothName;
    }
    public string ChangeHair(int index, PlayerOptions _PlayerOptions)
    {
        // The old hair is removed before the index check, which is how index 0 ends up with no
        // hair.
        if (_PlayerOptions._PlayerParts._Hair != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._Hair.gameObject); _PlayerOptions._PlayerParts._Hair = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        // Hair and hat sit on the same _OverHead anchor and are kept exclusive. ChangeHat(0) only
        // destroys the hat and returns early, so it never calls back into ChangeHair.
        ChangeHat(0, _PlayerOptions);
        string clothName = _OwnCloth._Hair[index];
        _PlayerOptions._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(clothName, _PlayerOptions._OverHead);
        return clothName;
    }
    public string ChangeHat(int index, PlayerOptions _PlayerOptions)
    {
        // The old hat is removed first, so index 0 leaves the head bare.
        if (_PlayerOptions._PlayerParts._Hat != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._Hat.gameObject); _PlayerOptions._PlayerParts._Hat = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        // A hat drops both hair and the over-head accessory. Both calls use index 0, so each
        // returns after its own destroy and the calls don't recurse.
        ChangeHair(0, _PlayerOptions);
        ChangeOverHeadAcc(0, _PlayerOptions);
        string clothName = _OwnCloth._Hat[index];
        _PlayerOptions._PlayerParts._Hat = PrefableManager._Instance.LoadPrefabsRoleHat(clothName, _PlayerOptions._OverHead);
        return clothName;
    }
    public string ChangeBackAcc(int index, PlayerOptions _PlayerOptions)
    {
        // Clear-then-load for the back slot. Index 0 leaves the back empty.
        if (_PlayerOptions._PlayerParts._BackAcc != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._BackAcc.gameObject); _PlayerOptions._PlayerParts._BackAcc = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        string clothName = _OwnCloth._BackAcc[index];
        _PlayerOptions._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(clothName, _PlayerOptions._Back);
        return clothName;
    }
    /// <summary>
    /// Over-head accessory and hat also exclude each other: picking an accessory clears the hat,
    /// just as picking a hat clears the accessory.
    /// </summary>
    public string ChangeOverHeadAcc(int index, PlayerOptions _PlayerOptions)
    {
        if (_PlayerOptions._PlayerParts._OverHeadAcc != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._OverHeadAcc.gameObject); _PlayerOptions._PlayerParts._OverHeadAcc = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        // ChangeHat(0) only destroys the hat, so hair worn with the accessory stays on.
        ChangeHat(0, _PlayerOptions);
        string clothName = _OwnCloth._OverAcc[index];
        _PlayerOptions._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(clothName, _PlayerOptions._OverHead);

        return clothName;
    }
    public string ChangeWaistSkirt(int index, PlayerOptions _PlayerOptions)
    {
        // Clear-then-load for the _WaistDCloth slot under the _WaistD anchor. Index 0 leaves the
        // slot empty.
        if (_PlayerOptions._PlayerParts._WaistDCloth != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._WaistDCloth.gameObject); _PlayerOptions._PlayerParts._WaistDCloth = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        string clothName = _OwnCloth._Hair[index];
        _PlayerOptions._PlayerParts._WaistDCloth = PrefableManager._Instance.LoadPrefabsRoleHair(clothName, _PlayerOptions._WaistD);
        return clothName;
    }
    public string ChangeArmRUAcc(int index, PlayerOptions _PlayerOptions)
    {
        // Clear-then-load for the _ArmRUAcc slot under the _ArmRU anchor. Index 0 leaves the slot
        // empty.
        if (_PlayerOptions._PlayerParts._ArmRUAcc != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._ArmRUAcc.gameObject); _PlayerOptions._PlayerParts._ArmRUAcc = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        string clothName = _OwnCloth._BackAcc[index];
        _PlayerOptions._PlayerParts._ArmRUAcc = PrefableManager._Instance.LoadPrefabsRoleHair(clothName, _PlayerOptions._ArmRU);
        return clothName;
    }
    /// <summary>
    /// Items are not worn, so this only maps the cell index to the item name.
    /// </summary>
    public string ChangeItem(int index)
    {
        return _BuyCloth._Item[index];
    }
    /// <summary>
    /// Returns the given name unchanged, for callers that already hold the name.
    /// </summary>
    public string ChangeItem(string aName)
    {
        return aName;
    }
    #endregion


    #region 购买更换服饰
    /// <summary>
    /// Unlike ChangeWeapon, index 0 here is the shop's empty cell and leaves the right hand empty
    /// once the old weapon and its matching pieces are gone.
    /// </summary>
    public string ChangeBuyWeapon(int index, PlayerOptions _PlayerOptions)
    {
        if (_PlayerOptions._PlayerParts._Weapon != null)
        {
            string name = _PlayerOptions._PlayerParts._Weapon.name.Split('(')[0];
            FindMatchWeapon(true, name, _PlayerOptions);
            GameObject.Destroy(_PlayerOptions._PlayerParts._Weapon.gameObject); _PlayerOptions._PlayerParts._Weapon = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        string clothName = _BuyCloth._Weapon[index];
        _PlayerOptions._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(clothName, _PlayerOptions._RightHand);
        FindMatchWeapon(false, clothName, _PlayerOptions);
        return clothName;
    }
    /// <summary>
    /// Removes the old skin's matching pieces first, then the new skin's pieces are added once its
    /// material is set.
    /// </summary>
    public string ChangeBuySkin(int index, PlayerOptions _PlayerOptions)
    {
        string name = _PlayerOptions._Skin.material.name.Split(' ')[0];
        FindMatchCloth(true, name, _PlayerOptions);
        string clothName = string.Empty;
        // Index 0 is the empty shop cell, but the body still needs a material, so a fixed cloth
        // name is loaded in its place.
        if (index == 0)
        {
            clothName = "Cloth_01";//服饰防止报错
        }
        else
        {
            clothName = _BuyCloth._Skin[index];
        }
        _PlayerOptions._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(clothName);
        FindMatchCloth(false, clothName, _PlayerOptions);
        return clothName;
    }

    public string ChangeBuyFace(int index, PlayerOptions _PlayerOptions)
    {
        string clothName = string.Empty;
        // Index 0 maps to a fixed face name, because the face material can't be left unset.
        if (index == 0)
        {
            clothName = "Face_10";//服饰防止报错
        }
        else
        {
            clothName = _BuyCloth._Face[index];
        }
        _PlayerOptions._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(clothName);
        return clothName;
    }
    public string ChangeBuyHair(int index, PlayerOptions _PlayerOptions)
    {
        // Shop version of ChangeHair. It reads _BuyCloth and clears the hat through
        // ChangeBuyHat(0).
        if (_PlayerOptions._PlayerParts._Hair != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._Hair.gameObject); _PlayerOptions._PlayerParts._Hair = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        ChangeBuyHat(0, _PlayerOptions);
        string clothName = _BuyCloth._Hair[index];
        _PlayerOptions._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(clothName, _PlayerOptions._OverHead);
        return clothName;
    }
    public string ChangeBuyHat(int index, PlayerOptions _PlayerOptions)
    {
        // Shop version of ChangeHat. The index 0 calls below each destroy one part and return, so
        // there is no recursion.
        if (_PlayerOptions._PlayerParts._Hat != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._Hat.gameObject); _PlayerOptions._PlayerParts._Hat = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        ChangeBuyHair(0, _PlayerOptions);
        ChangeBuyOverHeadAcc(0, _PlayerOptions);
        string clothName = _BuyCloth._Hat[index];
        _PlayerOptions._PlayerParts._Hat = PrefableManager._Instance.LoadPrefabsRoleHat(clothName, _PlayerOptions._OverHead);
        return clothName;
    }
    public string ChangeBuyBackAcc(int index, PlayerOptions _PlayerOptions)
    {
        if (_PlayerOptions._PlayerParts._BackAcc != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._BackAcc.gameObject); _PlayerOptions._PlayerParts._BackAcc = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        string clothName = _BuyCloth._BackAcc[index];
        _PlayerOptions._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(clothName, _PlayerOptions._Back);
        return clothName;
    }
    public string ChangeBuyOverHeadAcc(int index, PlayerOptions _PlayerOptions)
    {
        // Shop version of ChangeOverHeadAcc. It calls ChangeHat(0) rather than ChangeBuyHat(0);
        // with index 0 both only destroy the hat, so the effect is the same.
        if (_PlayerOptions._PlayerParts._OverHeadAcc != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._OverHeadAcc.gameObject); _PlayerOptions._PlayerParts._OverHeadAcc = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        ChangeHat(0, _PlayerOptions);
        string clothName = _BuyCloth._OverAcc[index];
        _PlayerOptions._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(clothName, _PlayerOptions._OverHead);
        return clothName;
    }
    public string ChangeBuyWaistSkirt(int index, PlayerOptions _PlayerOptions)
    {
        // Clear-then-load on _WaistDCloth, reading names from _BuyCloth.
        if (_PlayerOptions._PlayerParts._WaistDCloth != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._WaistDCloth.gameObject); _PlayerOptions._PlayerParts._WaistDCloth = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        string clothName = _BuyCloth._Hair[index];
        _PlayerOptions._PlayerParts._WaistDCloth = PrefableManager._Instance.LoadPrefabsRoleHair(clothName, _PlayerOptions._WaistD);
        return clothName;
    }
    public string ChangeBuyArmRUAcc(int index, PlayerOptions _PlayerOptions)
    {
        // Clear-then-load on _ArmRUAcc, reading names from _BuyCloth.
        if (_PlayerOptions._PlayerParts._ArmRUAcc != null)
        {
            GameObject.Destroy(_PlayerOptions._PlayerParts._ArmRUAcc.gameObject); _PlayerOptions._PlayerParts._ArmRUAcc = null;
        }
        if (index == 0)
        {
            return string.Empty;
        }
        string clothName = _BuyCloth._BackAcc[index];
        _PlayerOptions._PlayerParts._ArmRUAcc = PrefableManager._Instance.LoadPrefabsRoleHair(clothName, _PlayerOptions._ArmRU);
        return clothName;
    }
    /// <summary>
    /// Maps the shop cell index to the item name. Nothing is put on the model.
    /// </summary>
    public string ChangeBuyItem(int index)
    {
        return _BuyCloth._Item[index];
    }
    /// <summary>
    /// Returns the given name unchanged.
    /// </summary>
    public string ChangeBuyItem(string aName)
    {
        return aName;
    }
    #endregion

    #region 换装
    #region 默认
    public void ChangePlayerSkinDefult()
    {
        // Dresses the first menu player in the default suit. GetComponentInChildren searches that
        // object and its children, so PlayerOptions may sit below the root.
        ChangeSuitDefult(MainMneuUIManager._Instance._Player[0].GetComponentInChildren<PlayerOptions>());
    }

    public void ChangeSuitDefult(PlayerOptions _PlayerOptions)
    {
        // Suit dictionaries use keys 0 to 6 in the order skin, face, weapon, hair, hat, back
        // accessory, over-head accessory, the order ReSetSuitDic writes. A missing key throws
        // KeyNotFoundException.
        CreateSkin(_PlayerOptions, _SuitCloth._SuitDefult[0], _SuitCloth._SuitDefult[1], _SuitCloth._SuitDefult[2],
            _SuitCloth._SuitDefult[3], _SuitCloth._SuitDefult[4], _SuitCloth._SuitDefult[5], _SuitCloth._SuitDefult[6]);
    }
    //风华初露
    public void ChangeSuitOne(PlayerOptions _PlayerOptions)
    {
        // Same key order as the default suit, read from the first saved suit, which
        // BackPlayerHasSuit fills.
        CreateSkin(_PlayerOptions,_SuitCloth._SuitOne[0], _SuitCloth._SuitOne[1], _SuitCloth._SuitOne[2],
            _SuitCloth._SuitOne[3], _SuitCloth._SuitOne[4], _SuitCloth._SuitOne[5], _SuitCloth._SuitOne[6]);
    }
    //清新调味 
    public void ChangeSuitTwo(PlayerOptions _PlayerOptions)
    {
        // Same key order, read from the second saved suit.
        CreateSkin(_PlayerOptions,_SuitCloth._SuitTwo[0], _SuitCloth._SuitTwo[1], _SuitCloth._SuitTwo[2],
            _SuitCloth._SuitTwo[3], _SuitCloth._SuitTwo[4], _SuitCloth._SuitTwo[5], _SuitCloth._SuitTwo[6]);
    }
    //骄阳似火
    public void ChangeSuitThree (PlayerOptions _PlayerOptions)
    {
        // Same key order, read from the third saved suit.
        CreateSkin(_PlayerOptions,_SuitCloth._SuitThree[0], _SuitCloth._SuitThree[1], _SuitCloth._SuitThree[2], 
            _SuitCloth._SuitThree[3], _SuitCloth._SuitThree[4], _SuitCloth._SuitThree[5], _SuitCloth._SuitThree[6]);
    }
    #endregion
    public void CreateSkin(PlayerOptions _PlayerOptions, string skin, string face, string weapon, string hair, string hat, string backacc, string overheadacc)
    {
        #region 武器
        // Cleared before loading, so the field is empty if the load below throws, and it is set
        // only after a weapon has loaded.
        _LastWeapon = string.Empty;
        //重置所有服饰
        _PlayerOptions.ClearPlayerParts();
        // The weapon is loaded even when its name is empty. Every other part below is skipped when
        // its name is empty.
        _PlayerOptions._PlayerParts._Weapon = PrefableManager._Instance.LoadPrefabsRoleWeap(weapon, _PlayerOptions._RightHand);
        _LastWeapon = weapon;
        FindMatchWeapon(false, weapon, _PlayerOptions);
        // Switches the idle animation after the weapon swap. It needs a ChangeAni on the
        // PlayerOptions object, or GetComponent returns null and the call throws.
        _PlayerOptions.gameObject.GetComponent<ChangeAni>().ChangeIdle();
        #endregion

        #region 换头发
        // An empty name leaves the slot as ClearPlayerParts left it. A null name would throw on
        // Equals, so callers must pass empty strings rather than nulls.
        if (!hair.Equals(string.Empty))
        {
            _PlayerOptions._PlayerParts._Hair = PrefableManager._Instance.LoadPrefabsRoleHair(hair, _PlayerOptions._OverHead);
        }
        #endregion

        #region 帽子            
        // Unlike ChangeHat, nothing here removes hair, so a suit that names both hair and hat
        // wears both.
        if (!hat.Equals(string.Empty))
        {
            _PlayerOptions._PlayerParts._Hat = PrefableManager._Instance.LoadPrefabsRoleHat(hat, _PlayerOptions._OverHead);
        }
        #endregion

        #region 脸
        // An empty face name leaves the current face material as it is.
        if (!face.Equals(string.Empty))
        {
            _PlayerOptions._Face.material = PrefableManager._Instance.LoadPrefabsRoleFace(face);
        }
        #endregion

        #region 身体(衣服、裤子等)
        // The skin's matching pieces are loaded right after its material, the same pairing
        // ChangeSkin uses.
        if (!skin.Equals(string.Empty))
        {
            _PlayerOptions._Skin.material = PrefableManager._Instance.LoadPrefabsRoleSkin(skin);
            FindMatchCloth(false, skin, _PlayerOptions);
        }
        #endregion

        #region 背饰
        // Back accessory goes under the _Back anchor.
        if (!backacc.Equals(string.Empty))
        {
            _PlayerOptions._PlayerParts._BackAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(backacc, _PlayerOptions._Back);
        }
        #endregion

        #region 头部饰品
        // Over-head accessory shares the _OverHead anchor with hair and hat.
        if (!overheadacc.Equals(string.Empty))
        {
            _PlayerOptions._PlayerParts._OverHeadAcc = PrefableManager._Instance.LoadPrefabsRoleAcc(overheadacc, _PlayerOptions._OverHead);
        }
        #endregion
    }

    /// <summary>
    /// Upserts keys 0 to 6 in the fixed part order the ChangeSuit methods read back, and leaves any
    /// other keys untouched. For example, an empty dictionary ends with seven entries, and a full
    /// one has its seven values overwritten.
    /// </summary>
    public void ReSetSuitDic(Dictionary<int, string> suit, string skin, string face, string weapon, string hair, string hat, string backacc, string overheadacc)
    {
        if (suit.ContainsKey(0))
        {
            suit[0] = skin;
        }
        else
        {
            suit.Add(0, skin);
        }

        if (suit.ContainsKey(1))
        {
            suit[1] = face;
        }
        else
        {
            suit.Add(1, face);
        }

        if (suit.ContainsKey(2))
        {
            suit[2] = weapon;
        }
        else
        {
            suit.Add(2, weapon);
        }

        if (suit.ContainsKey(3))
        {
            suit[3] = hair;
        }
        else
        {
            suit.Add(3, hair);
        }

        if (suit.ContainsKey(4))
        {
            suit[4] = hat;
        }
        else
        {
            suit.Add(4, hat);
        }

        if (suit.ContainsKey(5))
        {
            suit[5] = backacc;
        }
        else
        {
            suit.Add(5, backacc);
        }

        if (suit.ContainsKey(6))
        {
            suit[6] = overheadacc;
        }
        else
        {
            suit.Add(6, overheadacc);
        }
    }

    public void NetSendPlayerCloth(int index, PlayerOptions _PlayerOptions)
    {
        // Names are read off the model rather than from the catalogues, so this sends what is
        // actually worn. Material names lose their " (Instance)" tail at the space.
        string skin = _PlayerOptions._Skin.material.name.Split(' ')[0];
        string face = _PlayerOptions._Face.material.name.Split(' ')[0];
        string weapon = ReturnName(_PlayerOptions._PlayerParts._Weapon);
        // No weapon, or the placeholder weapon, is sent and stored as MachineGun_Weapon, so a
        // saved suit always names a real weapon.
        if (weapon == string.Empty || weapon == "Empty_Weapon")
        {
            weapon = "MachineGun_Weapon";
        }
        string hair = ReturnName(_PlayerOptions._PlayerParts._Hair);
        string hat = ReturnName(_PlayerOptions._PlayerParts._Hat);
        string backacc = ReturnName(_PlayerOptions._PlayerParts._BackAcc);
        string overheadacc = ReturnName(_PlayerOptions._PlayerParts._OverHeadAcc);
        // The index picks both the message and the local dictionary that gets the same names. Suit
        // messages put the part count 7 before the names and the default message doesn't. Any
        // index outside 0 to 3 sends and stores nothing.
        switch (index)
        {
            case 0:
                NetEvent._Instant.SendData(new object[] { "PlayerSkin", skin, face, weapon, hair, hat, backacc, overheadacc });
                ReSetSuitDic(_SuitCloth._SuitDefult, skin, face, weapon, hair, hat, backacc, overheadacc);
                break;
            case 1:
                NetEvent._Instant.SendData(new object[] { "PlayerSuitOne", 7, skin, face, weapon, hair, hat, backacc, overheadacc });
                ReSetSuitDic(_SuitCloth._SuitOne, skin, face, weapon, hair, hat, backacc, overheadacc);
                break;
            case 2:
                NetEvent._Instant.SendData(new object[] { "PlayerSuitTwo", 7, skin, face, weapon, hair, hat, backacc, overheadacc });
                ReSetSuitDic(_SuitCloth._SuitTwo, skin, face, weapon, hair, hat, backacc, overheadacc);
                break;
            case 3:
                NetEvent._Instant.SendData(new object[] { "PlayerSuitThree", 7, skin, face, weapon, hair, hat, backacc, overheadacc });
                ReSetSuitDic(_SuitCloth._SuitThree, skin, face, weapon, hair, hat, backacc, overheadacc);
                break;
        }
    }

    /// <summary>
    /// A null part gives an empty name. Otherwise the text before '(' is kept, e.g. "Hat_01(Clone)"
    /// gives "Hat_01".
    /// </summary>
    string ReturnName(GameObject go)
    {
        if (go == null)
        {
            return string.Empty;
        }
        return go.name.Split('(')[0];
    }
    #endregion

    #region 网络消息
    /// <summary>
    /// Sends four queries, each with its own reply handler. Each handler parses only its own
    /// message, so their order doesn't matter.
    /// </summary>
    public void SendPlayerHasGoods()
    {
        NetEvent._Instant.SendData(BackPlayerHasGoods, new object[] { "PlayerHasGoods" });
        NetEvent._Instant.SendData(BackPlayerHasItem, new object[] { "PlayerHasItem" });
        NetEvent._Instant.SendData(BackPlayerHasSuit, new object[] { "PlayerHasSuit" });
        NetEvent._Instant.SendData(BackPlayerSkin, new object[] { "PlayerOutSkin" });
    }

    /// <summary>
    /// Reply layout: the message name, then seven blocks in the order hat, hair, face, skin, back
    /// accessory, weapon, over-head accessory, each an int count followed by that many names. The
    /// reads advance start by ref, so this order must match the sender field for field.
    /// </summary>
    private void BackPlayerHasGoods(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);

        int hatCount = protocol.GetInt(start, ref start);
        string goodName = string.Empty;
        if (hatCount > 0)
        {
            for (int i = 0; i < hatCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                // Paid names are appended without a duplicate check, while owned names below are
                // added only when missing. A second reply therefore doubles the paid entries but
                // not the owned ones.
                _PaidCloth._Hat.Add(goodName);

                if (!_OwnCloth._Hat.Contains(goodName))
                {
                    _OwnCloth._Hat.Add(goodName);
                }
            }
        }
        // A count of zero or less skips its block without reading any names, and the next count is
        // read straight after.
        int hairCount = protocol.GetInt(start, ref start);
        if (hairCount > 0)
        {
            for (int i = 0; i < hairCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                _PaidCloth._Hair.Add(goodName);
                if (!_OwnCloth._Hair.Contains(goodName))
                {
                    _OwnCloth._Hair.Add(goodName);
                }
            }
        }
        int faceCount = protocol.GetInt(start, ref start);
        if (faceCount > 0)
        {
            for (int i = 0; i < faceCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                _PaidCloth._Face.Add(goodName);
                if (!_OwnCloth._Face.Contains(goodName))
                {
                    _OwnCloth._Face.Add(goodName);
                }
            }
        }
        int skinCount = protocol.GetInt(start, ref start);
        if (skinCount > 0)
        {
            for (int i = 0; i < skinCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                _PaidCloth._Skin.Add(goodName);
                if (!_OwnCloth._Skin.Contains(goodName))
                {
                    _OwnCloth._Skin.Add(goodName);
                }
            }
        }
        // Back accessories come before weapons in the reply, which is not the order the renderers
        // or Change methods list them.
        int BackAccCount = protocol.GetInt(start, ref start);
        if (BackAccCount > 0)
        {
            for (int i = 0; i < BackAccCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                _PaidCloth._BackAcc.Add(goodName);
                if (!_OwnCloth._BackAcc.Contains(goodName))
                {
                    _OwnCloth._BackAcc.Add(goodName);
                }
            }
        }
        
        int WeaponCount = protocol.GetInt(start, ref start);
        if (WeaponCount > 0)
        {
            for (int i = 0; i < WeaponCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                _PaidCloth._Weapon.Add(goodName);
                if (!_OwnCloth._Weapon.Contains(goodName))
                {
                    _OwnCloth._Weapon.Add(goodName);
                }
            }
        }
        // Over-head accessories are the last block read from the reply.
        int OverAccCount = protocol.GetInt(start, ref start);
        if (OverAccCount > 0)
        {
            for (int i = 0; i < OverAccCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                _PaidCloth._OverAcc.Add(goodName);
                if (!_OwnCloth._OverAcc.Contains(goodName))
                {
                    _OwnCloth._OverAcc.Add(goodName);
                }
            }
        }
    }

    /// <summary>
    /// Items are only recorded as paid. There is no owned item list to update.
    /// </summary>
    private void BackPlayerHasItem(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);

        // Same count-then-names layout as the goods reply, with a single block.
        int itemCount = protocol.GetInt(start, ref start);
        string goodName = string.Empty;
        if (itemCount > 0)
        {
            for (int i = 0; i < itemCount; i++)
            {
                goodName = protocol.GetString(start, ref start);
                _PaidCloth._Item.Add(goodName);
            }
        }
    }

    /// <summary>
    /// Reply layout: three blocks, for suits one, two and three, each an int count followed by that
    /// many part names, stored at keys 0 to count-1. A count of zero or less fills the suit from
    /// _SuitNull instead.
    /// </summary>
    private void BackPlayerHasSuit(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);

        int suitCount = protocol.GetInt(start, ref start);
        string suitName = string.Empty;
        if (suitCount > 0)
        {
            for (int i = 0; i < suitCount; i++)
            {
                suitName = protocol.GetString(start, ref start);
                // Keys at or past the received count keep their earlier values. With count 7, keys
                // 0 to 6 are overwritten, matching the seven-part layout CreateSkin expects.
                if (_SuitCloth._SuitOne.ContainsKey(i))
                {
                    _SuitCloth._SuitOne[i] = suitName;
                }else
                {
                    _SuitCloth._SuitOne.Add(i, suitName);
                }
            }
        }
        else
        {
            // Copies _SuitNull position by position, so the suit gets exactly _SuitNull.Count keys
            // from 0 up.
            for (int i = 0; i < _SuitCloth._SuitNull.Count; i++)
            {
                if (_SuitCloth._SuitOne.ContainsKey(i))
                {
                    _SuitCloth._SuitOne[i] = _SuitCloth._SuitNull[i];
                }
                else
                {
                    _SuitCloth._SuitOne.Add(i, _SuitCloth._SuitNull[i]);
                }
            }
        }
        // The second suit's block starts right where the first block's names ended.
        suitCount = protocol.GetInt(start, ref start);
        if (suitCount > 0)
        {
            for (int i = 0; i < suitCount; i++)
            {
                suitName = protocol.GetString(start, ref start);
                if (_SuitCloth._SuitTwo.ContainsKey(i))
                {
                    _SuitCloth._SuitTwo[i] = suitName;
                }
                else
                {
                    _SuitCloth._SuitTwo.Add(i, suitName);
                }
            }
        }
        else
        {
            for (int i = 0; i < _SuitCloth._SuitNull.Count; i++)
            {
                if (_SuitCloth._SuitTwo.ContainsKey(i))
                {
                    _SuitCloth._SuitTwo[i] = _SuitCloth._SuitNull[i];
                }
                else
                {
                    _SuitCloth._SuitTwo.Add(i, _SuitCloth._SuitNull[i]);
                }
            }
        }
        // The third suit's block is read last.
        suitCount = protocol.GetInt(start, ref start);
        if (suitCount > 0)
        {
            for (int i = 0; i < suitCount; i++)
            {
                suitName = protocol.GetString(start, ref start);
                if (_SuitCloth._SuitThree.ContainsKey(i))
                {
                    _SuitCloth._SuitThree[i] = suitName;
                }
                else
                {
                    _SuitCloth._SuitThree.Add(i, suitName);
                }
            }
        }
        else
        {
            for (int i = 0; i < _SuitCloth._SuitNull.Count; i++)
            {
                if (_SuitCloth._SuitThree.ContainsKey(i))
                {
                    _SuitCloth._SuitThree[i] = _SuitCloth._SuitNull[i];
                }
                else
                {
                    _SuitCloth._SuitThree.Add(i, _SuitCloth._SuitNull[i]);
                }
            }
        }
    }

    private void BackPlayerSkin(ProtocolBase protocolBase)
    {
        int start = 0;
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        string protoName = protocol.GetString(start, ref start);
        // The reply carries a player id. A reply for any other player is dropped before any of its
        // part names are read.
        string id = protocol.GetString(start, ref start);
        
        if (id != GameMag._Instant._Id)
        {
            return;
        }
        // The parts arrive in the order back accessory, face, hair, hat, over-head accessory,
        // skin, weapon, which differs from the order NetSendPlayerCloth sends. ReSetSuitDic below
        // puts them into the standard key order.
        string backAcc = protocol.GetString(start, ref start);
        string face = protocol.GetString(start, ref start);
        string hair = protocol.GetString(start, ref start);
        string hat = protocol.GetString(start, ref start);
        string overHeadAcc = protocol.GetString(start, ref start);
        string skin = protocol.GetString(start, ref start);
        string weapon = protocol.GetString(start, ref start);
        // Only the stored default suit changes. The model isn't redressed here.
        ReSetSuitDic(_SuitCloth._SuitDefult, skin, face, weapon, hair, hat, backAcc, overHeadAcc);
        
    }
    #region beauty season 2
    /// <summary>
    /// 化妆盛宴第二赛季使用道具
    /// </summary>
    /// <param name="type">类型</param>
    public void UseBuyItem(string type)
    {
        // The request goes out before the local list changes, and no reply handler is passed.
        NetEvent._Instant.SendData(new object[] { "UseBuyItem", type});
        // Only an item that is held goes into the solo battle, as the server does for the others.
        SoloBattleUseItem = _PaidCloth._Item.Remove(type) ? type : string.Empty;
    }

    #region 金币
    #region 添加金币
    public void SendAddCoin(int addCoin)
    {
        // The server answers with the new total, and BackAddCoin writes that total over the local
        // one. SendAddCoin(0) therefore works as a balance refresh.
        NetEvent._Instant.SendData(BackAddCoin, new object[] { "AddCoin", addCoin });
    }

    private void BackAddCoin(ProtocolBase protocol)
    {
        ProtocolBytes pro = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = pro.GetString(start, ref start);

        int newCoin = pro.GetInt(start, ref start);
        // The server's total replaces the local value outright, with no local arithmetic.
        GameMag._Instant._Money = newCoin;
    }
    #endregion

    #region 减少金币
    public void SendReduceCoin(int reduceCoin)
    {
        NetEvent._Instant.SendData(BackReduceCoin, new object[] { "ReduceCoin", reduceCoin });
    }

    private void BackReduceCoin(ProtocolBase protocol)
    {
        ProtocolBytes pro = (ProtocolBytes)protocol;
        int start = 0;
        string protoName = pro.GetString(start, ref start);

        int newCoin = pro.GetInt(start, ref start);
        // If the local balance doesn't match the server's new total, a zero add is sent to fetch
        // the balance again, and the server value is still stored now. For example, with local 50
        // and a reduce of 10 the reply is 40; 50 differs from 40, so a refresh is sent and _Money
        // becomes 40.
        if (GameMag._Instant._Money != newCoin)
        {
            SendAddCoin(0);
        }
        GameMag._Instant._Money = newCoin;
    }
    #endregion

    /// <summary>
    /// Holding 7 and pressing P requests 100 more coins. Holding 7 and pressing O requests a
    /// reduction of 10, but only when the balance is above 10, so it never goes below 1 through
    /// this path.
    /// </summary>
    void Update()
    {
        //add money for debug
        if (Input.GetKeyDown("p") && Input.GetKey(KeyCode.Alpha7))
        {
            Debug.LogError("press 7+p");
            SendAddCoin(100);
        }
        //reduce money for debug
        if (Input.GetKeyDown("o") && Input.GetKey(KeyCode.Alpha7))
        {
            Debug.LogError("press 7+o");
            if (GameMag._Instant._Money > 10)
            {
                SendReduceCoin(10);
            }
                
        }
    }
    #endregion
    #endregion
    #endregion
    #region 黑名单
    /// <summary>
    /// Builds a list of category labels for each worn part missing from the owned lists. An empty
    /// result means everything worn is owned, and each label ends with a full-width semicolon. For
    /// example, wearing an unowned hair and hat gives the hair label followed by the hat label.
    /// </summary>
    public string NotOwnName(PlayerOptions _PlayerOptions)
    {
        string reuslt = string.Empty;
        // The names are read the same way NetSendPlayerCloth reads them, so the check covers what
        // would be sent.
        string skin = _PlayerOptions._Skin.material.name.Split(' ')[0];
        string face = _PlayerOptions._Face.material.name.Split(' ')[0];
        string weapon = ReturnName(_PlayerOptions._PlayerParts._Weapon);
        string hair = ReturnName(_PlayerOptions._PlayerParts._Hair);
        string hat = ReturnName(_PlayerOptions._PlayerParts._Hat);
        string backacc = ReturnName(_PlayerOptions._PlayerParts._BackAcc);
        string overheadacc = ReturnName(_PlayerOptions._PlayerParts._OverHeadAcc);

        if (skin != string.Empty && !_OwnCloth._Skin.Contains(skin))
        {
            reuslt += "服饰；";
        }
        if (face != string.Empty && !_OwnCloth._Face.Contains(face))
        {
            reuslt += "表情；";
        }
        // The placeholder weapon counts as wearing nothing, so it is never reported as not owned.
        if (weapon != string.Empty && weapon != "Empty_Weapon" && !_OwnCloth._Weapon.Contains(weapon))
        {
            reuslt += "武器；";
        }
        if (hair != string.Empty && !_OwnCloth._Hair.Contains(hair))
        {
            reuslt += "发型；";
        }
        if (hat != string.Empty && !_OwnCloth._Hat.Contains(hat))
        {
            reuslt += "帽子；";
        }
        if (backacc != string.Empty && !_OwnCloth._BackAcc.Contains(backacc))
        {
            reuslt += "配饰；";
        }
        if (overheadacc != string.Empty && !_OwnCloth._OverAcc.Contains(overheadacc))
        {
            reuslt += "头饰；";
        }
        return reuslt;
    }
    #endregion
}
