// Plain in-memory stand-in of the game server, written for this project from the client's code.
// This file: what the server keeps in memory (accounts, sessions, rooms, matches). Nothing is saved to disk.
using System.Collections.Generic;
using System.Net.Sockets;

namespace GameServer
{
    /// <summary>One registered player.</summary>
    sealed class Account
    {
        public string Name, Password;
        public int Coins;
        public string Nick = "";
        public bool NickSet;
        public int LastDay;                 // yyyyMMdd from UpdateDateTime, returned by Login
        /// <summary>Bought goods by part, in the order PlayerHasGoods lists them.</summary>
        public readonly List<string>[] Goods = { new List<string>(), new List<string>(), new List<string>(), new List<string>(),
                                                 new List<string>(), new List<string>(), new List<string>() };
        public readonly List<string> Items = new List<string>();   // consumables, one entry per unit
        /// <summary>Suit slots 1..3, each null (never saved) or the 7 slot strings in PlayerSkin order.</summary>
        public readonly string[][] Suits = new string[3][];
        /// <summary>Worn outfit in PlayerSkin send order: skin, face, weapon, hair, hat, backAcc, overHeadAcc.</summary>
        public string[] Outfit = { "Cloth_01", "Face_10", "MachineGun_Weapon", "", "", "", "" };
        public int BestTime;                // longest time (ms) from SetPlayerTime
        public int BestScore, BestScoreTime;// best solo score and its time
        public int Wins, Losses;
        public Session Session;             // the connection it is logged in on, or null
        public Room Room;
    }

    /// <summary>One TCP connection.</summary>
    sealed class Session
    {
        public Socket Socket;
        public Account Account;             // set by Login, cleared by Logout
        public readonly object SendLock = new object();
        public List<Room> LastRoomList = new List<Room>();  // EnterRoom sends a position in this list
        public bool Dead;
        public string Who { get { Account a = Account; return a == null ? "" : a.Name; } }
    }

    /// <summary>A waiting room and, once started, its match.</summary>
    sealed class Room
    {
        public int Id, Mode;
        public int Status = 1;              // 1 preparing (joinable), 2 fighting
        public readonly List<Account> Members = new List<Account>();
        public readonly Dictionary<Account, int> Team = new Dictionary<Account, int>();
        public Match Match;
        public int PerSide { get { return Mode == 3 ? 3 : 1; } }
        public int Capacity { get { return PerSide * 2; } }
        public Account Owner { get { return Members.Count > 0 ? Members[0] : null; } }
    }

    /// <summary>One fighter of a match: a player or a bot run by the room owner's client.</summary>
    sealed class Fighter
    {
        public string Id, Nick;
        public int Team;
        public bool IsAI, Dead;
        public Account Account;             // null for a bot
        public string[] Outfit;
        public string Item = "";            // what its UseBuyItem named on Fight (held), else ""
    }

    sealed class Match
    {
        public int Mode;
        public long StartTicks;             // Stopwatch ticks at Fight
        public long EndTicks;               // 0 while running; the clock stops at the result
        public readonly List<Fighter> Fighters = new List<Fighter>();
        public int Winner;                  // 0 while running, else the winning team
        public int[][] Map;                 // walls, big trees, small trees: rows of 5 ints
        public Fighter Get(string id) { foreach (Fighter f in Fighters) if (f.Id == id) return f; return null; }
    }
}
