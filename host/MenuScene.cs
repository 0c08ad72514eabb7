// The main menu stage's part of Unity's data: the wardrobe's outfit-slot radio group (UI package data),
// and the menu avatar's outfit for `show`.
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// ClothPanel's SuitBtn_0..2 form a radio group on controller SuitBtnGround: page 0 is the worn outfit
        /// (ClothPanelManager.ReSetPanel selects it on opening), the buttons select the three saved suits, pages 1..3.
        /// </summary>
        static void RegisterMenu()
        {
            for (int i = 0; i < 3; i++) GButton.PagesByName["SuitBtn_" + i] = new KeyValuePair<string, int>("SuitBtnGround", i + 1);
        }
    }

    public static partial class Scenes
    {
        /// <summary>The visible menu avatars' outfits, one line each ("" when none is shown).</summary>
        public static string AvatarText()
        {
            StringBuilder sb = new StringBuilder();
            MainMneuUIManager m = MainMneuUIManager._Instance;
            if (m == null || m._Player == null) return "";
            foreach (GameObject p in m._Player)
            {
                if (p == null || !p.activeInHierarchy) continue;
                PlayerOptions po = p.GetComponentInChildren<PlayerOptions>();
                PlayerParts pp = po._PlayerParts;
                sb.Append("avatar ").Append(p.name).Append(": skin ").Append(Mat(po._Skin)).Append(", face ").Append(Mat(po._Face))
                  .Append(", weapon ").Append(Part(pp._Weapon)).Append(", hair ").Append(Part(pp._Hair)).Append(", hat ").Append(Part(pp._Hat))
                  .Append(", back ").Append(Part(pp._BackAcc)).Append(", overhead ").Append(Part(pp._OverHeadAcc)).Append('\n');
            }
            return sb.ToString();
        }

        static string Mat(Renderer r) { return r != null && r.material != null ? r.material.name : "-"; }
        static string Part(GameObject g) { return g != null ? g.name.Split('(')[0] : "-"; }
    }
}
