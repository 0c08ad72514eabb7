// The room panel's part of Unity's data: the "Team" package's button modes.
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

namespace Host
{
    public static partial class Prefabs
    {
        /// <summary>
        /// Package data of the ChangeRole panel: the rank button and the seven part tabs are check buttons (the
        /// room code reads `selected` after the click); the three suit buttons are radio buttons of the
        /// "ButtonGroup" controller, pages 1..3 (page 0, the worn outfit, is the page the panel opens on).
        /// </summary>
        static void RegisterRoom()
        {
            GButton.ModesByName["RankBtn"] = ButtonMode.Check;
            for (int i = 0; i < 7; i++) GButton.ModesByName["PartBtn_" + i] = ButtonMode.Check;
            for (int i = 0; i < 3; i++)
            {
                GButton.ModesByName["RadioBtn_" + i] = ButtonMode.Radio;
                GButton.PagesByName["RadioBtn_" + i] = new KeyValuePair<string, int>("ButtonGroup", i + 1);
            }
        }
    }
}
