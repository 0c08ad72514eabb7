// Plain in-memory stand-in of the game server, written for this project from the client's code.
// This file: the battle part. The client's receive side of battle (BattleManager/OneBattleManager) is the
// project's own new code, so these layouts are this server's definition (fields after the name string):
//   Fight (push, once per room) and GetRoster (request -> reply), same payload:
//       i mode, i n, n x (s id, i team, s nick, i isAI, i isOwner, s skin, s face, s weapon, s hair, s hat, s backAcc, s overHeadAcc, s item)
//       id = login id or "AI_k" for bots (3v3 is filled to 3 a side); isOwner 1 = the room owner, whose client runs the bots;
//       item = what the player's UseBuyItem named on Fight (so "" in Fight itself; GetRoster is asked after it).
//   IsCreateBuild -> IsCreateBuild, i 0.   CreateBuild[, i map] -> CreateBuild, i 0, then pushes to the asker
//       Build, BuildBigTree, BuildCommonTree: i n, n x (i type 0..2, i x, i z, i rotY, i scale x10); one map per match.
//   Timeing (push, 10 Hz to every member while the match runs): i hour, i min, i sec, i ms since Fight.
//   Relays, sent to every room member including the sender. The sender's id is put first when the message names no fighter:
//       UI, PlayerDash, AddHp, ResetOwnHp, RoleDie, RoleRevive, BuildCreateItem, DestroyFireGun -> name, s senderId, original fields
//       UA, St, Hit, BigMonkey, LaserGun, OneCollidePos, OneCollidePosition, SheduleRevive, AIRoleDie, AIRevive -> unchanged
//       Hit whose shooter is a bot is taken only from the room owner (every client reports it). AIRoleDie/AIRevive are relayed
//       only when they change the bot's state (every client sends them).
//   FightResult (push, modes 2 and 3): i winnerTeam, when every fighter of one team is down at once; wins/losses are counted.
//   LeaveFirght -> LeaveFirght, s id, i 0; the player leaves room and match; the others get RoleDie, s id if it was alive
//       and the result is not out yet.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public sealed partial class Server
    {
        static readonly string[] BotWeapons = { "MachineGun_Weapon", "FireWand_Weapon", "IceWand_Weapon", "LaserGun_Weapon",
                                                "MKB_Weapon", "AntimatterGun_Weapon", "Archer_Weapon" };
        static readonly HashSet<string> AddSender = new HashSet<string>
            { "UI", "PlayerDash", "AddHp", "ResetOwnHp", "RoleDie", "RoleRevive", "BuildCreateItem", "DestroyFireGun" };
        static readonly HashSet<string> AsIs = new HashSet<string>
            { "UA", "St", "Hit", "BigMonkey", "LaserGun", "OneCollidePos", "OneCollidePosition", "SheduleRevive", "AIRoleDie", "AIRevive" };

        Match NewMatch(Room room)
        {
            Match m = new Match { Mode = room.Mode, StartTicks = Now() };
            foreach (Account a in room.Members)
                m.Fighters.Add(new Fighter { Id = a.Name, Nick = a.NickSet ? a.Nick : a.Name, Team = room.Team[a], Account = a,
                                             Outfit = (string[])a.Outfit.Clone() });
            if (room.Mode == 3)
            {
                int k = 1;
                for (int team = 1; team <= 2; team++)
                {
                    int have = 0;
                    foreach (Fighter f in m.Fighters) if (f.Team == team) have++;
                    for (; have < room.PerSide; have++, k++)
                        m.Fighters.Add(new Fighter { Id = "AI_" + k, Nick = "Bot" + k, Team = team, IsAI = true, Item = "",
                                                     Outfit = new[] { "Cloth_01", "Face_10", BotWeapons[(k - 1) % BotWeapons.Length], "", "", "", "" } });
                }
            }
            m.Map = MakeMap(room.Id);
            return m;
        }

        MsgWriter Roster(Room room, MsgWriter w)
        {
            Match m = room == null ? null : room.Match;
            if (m == null) return w.Int(room == null ? 0 : room.Mode).Int(0);
            w.Int(m.Mode).Int(m.Fighters.Count);
            foreach (Fighter f in m.Fighters)
            {
                w.Str(f.Id).Int(f.Team).Str(f.Nick).Int(f.IsAI ? 1 : 0).Int(f.Account != null && f.Account == room.Owner ? 1 : 0);
                foreach (string part in f.Outfit) w.Str(part);
                w.Str(f.Item);
            }
            return w;
        }

        /// <summary>Walls, big trees, small trees: counts and ranges as the client's own offline generator (OneCreateLodingBuild).</summary>
        static int[][] MakeMap(int seed)
        {
            Random rnd = new Random(seed * 7919 + 17);
            int[] counts = { 20, 13, 13 };
            int[][] map = new int[3][];
            for (int g = 0; g < 3; g++)
            {
                List<int> l = new List<int>();
                for (int i = 0; i < counts[g]; i++)
                {
                    int x, z;
                    do { x = rnd.Next(-40, 40); z = rnd.Next(-40, 40); } while (x * x + z * z >= 40 * 40);
                    l.Add(rnd.Next(0, 3)); l.Add(x); l.Add(z); l.Add(rnd.Next(0, 180)); l.Add(rnd.Next(6, 10));
                }
                map[g] = l.ToArray();
            }
            return map;
        }

        bool BattleMessage(Session s, string name, MsgReader r)
        {
            Account a = s.Account;
            Room room = a == null ? null : a.Room;
            Match m = room == null ? null : room.Match;
            switch (name)
            {
                case "GetRoster": Send(s, Roster(room, new MsgWriter("GetRoster"))); return true;
                case "IsCreateBuild": Send(s, new MsgWriter("IsCreateBuild").Int(0)); return true;
                case "CreateBuild":
                    {
                        Send(s, new MsgWriter("CreateBuild").Int(0));
                        int[][] map = m != null ? m.Map : MakeMap(Environment.TickCount);
                        string[] names = { "Build", "BuildBigTree", "BuildCommonTree" };
                        for (int g = 0; g < 3; g++)
                        {
                            MsgWriter w = new MsgWriter(names[g]).Int(map[g].Length / 5);
                            foreach (int v in map[g]) w.Int(v);
                            Send(s, w);
                        }
                        return true;
                    }
                case "LeaveFirght":
                    if (a != null) LeaveRoomAndMatch(a);
                    Send(s, new MsgWriter(name).Str(s.Who).Int(0));
                    return true;
            }
            if (!AddSender.Contains(name) && !AsIs.Contains(name)) return false;
            if (m == null) return true;                 // not in a match: nothing to relay to
            MsgReader peek = new MsgReader(r.Bytes) { Pos = r.Pos };
            switch (name)
            {
                case "Hit":
                    {
                        Fighter shooter = m.Get(peek.Str());
                        if (shooter != null && shooter.IsAI && a != room.Owner) return true;
                        break;
                    }
                case "RoleDie": if (!SetDead(m, a.Name, true)) return true; break;
                case "RoleRevive": SetDead(m, a.Name, false); break;
                case "AIRoleDie": if (!SetDead(m, peek.Str(), true)) return true; break;
                case "AIRevive": if (!SetDead(m, peek.Str(), false)) return true; break;
            }
            MsgWriter relay = new MsgWriter(name);
            if (AddSender.Contains(name)) relay.Str(a.Name);
            relay.Raw(r.Bytes, r.Pos);
            foreach (Account member in room.Members) Send(member, relay);
            if (name == "RoleDie" || name == "AIRoleDie") CheckResult(room, m);
            return true;
        }

        /// <summary>Marks a fighter down or up; false when that changes nothing (duplicate report) or the id is unknown.</summary>
        static bool SetDead(Match m, string id, bool dead)
        {
            Fighter f = m.Get(id);
            if (f == null || f.Dead == dead) return false;
            f.Dead = dead;
            return true;
        }

        void CheckResult(Room room, Match m)
        {
            if (m.Winner != 0) return;
            for (int team = 1; team <= 2; team++)
            {
                bool allDown = true;
                foreach (Fighter f in m.Fighters) if (f.Team == team && !f.Dead) allDown = false;
                if (!allDown) continue;
                m.Winner = 3 - team;
                m.EndTicks = Now();
                foreach (Fighter f in m.Fighters)
                    if (f.Account != null && f.Account.Room == room) { if (f.Team == m.Winner) f.Account.Wins++; else f.Account.Losses++; }
                MsgWriter w = new MsgWriter("FightResult").Int(m.Winner);
                foreach (Account member in room.Members) Send(member, w);
                return;
            }
        }

        /// <summary>Called when a player leaves room or match: counted as down, the others see RoleDie for it.</summary>
        void LeaveMatch(Account a)
        {
            Room room = a.Room;
            Match m = room == null ? null : room.Match;
            if (m == null) return;
            if (m.Winner != 0) return;                  // the result is out: leaving it kills no one
            if (!SetDead(m, a.Name, true)) return;
            MsgWriter w = new MsgWriter("RoleDie").Str(a.Name);
            foreach (Account member in room.Members) if (member != a) Send(member, w);
            CheckResult(room, m);
        }

        /// <summary>Every 100 ms: Timeing to the members of each running match.</summary>
        void ClockTick()
        {
            lock (_gate)
            {
                long now = Now();
                foreach (Room room in _rooms)
                {
                    Match m = room.Match;
                    if (m == null || m.EndTicks != 0) continue;
                    int ms = Ms(now - m.StartTicks);
                    MsgWriter w = new MsgWriter("Timeing").Int(ms / 3600000).Int(ms / 60000 % 60).Int(ms / 1000 % 60).Int(ms % 1000);
                    foreach (Account member in room.Members) Send(member, w);
                }
            }
        }
    }
}
