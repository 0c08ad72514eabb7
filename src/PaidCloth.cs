/*
 * Groups per-part name lists, from weapon to overhead accessory, in a serializable container with
 * no logic of its own; every list starts empty and nothing here fills it.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class PaidCloth
{
    //優先度順 部位 プレハブ名
    public List<string> _Weapon = new List<string>();
    public List<string> _Skin = new List<string>();
    public List<string> _Face = new List<string>();
    public List<string> _Hair = new List<string>();
    public List<string> _Hat = new List<string>();
    public List<string> _Item = new List<string>();
    public List<string> _BackAcc = new List<string>();
    public List<string> _OverAcc = new List<string>();
}
