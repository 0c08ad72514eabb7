// Plain in-memory stand-in of the game server, written for this project from the client's code.
// This file: dispatch, accounts, inventory, coins, store, records and leaderboard.
// Result codes as the client reads them: 0 ok, 1 refused, 2 client older than the minimum version, -1 nickname taken.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public sealed partial class Server
    {
        /// <summary>Store request name -> goods part index (PlayerHasGoods order: Hat, Hair, Face, Skin, BackAcc, Weapon, OverAcc).</summary>
        static readonly string[] BuyNames = { "BuyHat", "BuyHair", "BuyFace", "BuySkin", "BuyBackAcc", "BuyWeapon", "BuyOverAcc" };

        void Dispatch(Session s, string name, MsgReader r)
        {
            Account a = s.Account;
            switch (name)
            {
                case "Register": Register(s, r); return;
                case "Login": Login(s, r); return;
                case "HeatBeat": return;                        // no listener on the client; nothing to answer
                case "Logout": Logout(s); return;               // no reply; the socket stays open
                case "PlayerHasGoods": HasGoods(s); return;
                case "PlayerHasItem": HasItem(s); return;
                case "PlayerHasSuit": HasSuit(s); return;
                case "PlayerOutSkin": OutSkin(s); return;
                case "NickName": SetNick(s, r.Str()); return;
                case "AddCoin": Coins(s, name, r.Int()); return;
                case "ReduceCoin": Coins(s, name, -r.Int()); return;
                case "PlayerSkin": if (a != null) a.Outfit = Seven(r); return;
                case "PlayerSuitOne": Suit(a, 0, r); return;
                case "PlayerSuitTwo": Suit(a, 1, r); return;
                case "PlayerSuitThree": Suit(a, 2, r); return;
                case "BuyItem": BuyItem(s, r.Str()); return;
                case "UseBuyItem": UseItem(a, r.Str()); return;
                case "SetPlayerTime": SetTime(a, r); return;
                case "UpdateDateTime": if (a != null) a.LastDay = r.Int(); return;
                case "SoloRoleDie":
                    Send(s, new MsgWriter(name).Str(s.Who).Int(a == null ? 0 : a.BestTime).Int(a == null ? 0 : a.BestScore));
                    return;
                case "RankTime": Rank(s); return;
            }
            int part = Array.IndexOf(BuyNames, name);
            if (part >= 0) { BuyGood(s, name, part, r.Str()); return; }
            if (RoomMessage(s, name, r)) return;
            if (BattleMessage(s, name, r)) return;
            Say("unknown message '" + name + "' from '" + s.Who + "'");
        }

        bool OldVersion(float v) { return v < _minVersion; }

        void Register(Session s, MsgReader r)
        {
            string user = r.Str(), pass = r.Str();
            float ver = r.Float();
            int result;
            if (OldVersion(ver)) result = 2;
            else if (user.Length == 0 || pass.Length == 0 || _accounts.ContainsKey(user)) result = 1;
            else
            {
                _accounts[user] = new Account { Name = user, Password = pass };
                result = 0;
            }
            Send(s, new MsgWriter("Register").Int(result));
        }

        /// <summary>Reply: Login, i result, i money, i hasNick (1/0), s nick, i lastDay.</summary>
        void Login(Session s, MsgReader r)
        {
            string user = r.Str(), pass = r.Str();
            float ver = r.Float();
            Account a;
            int result;
            if (OldVersion(ver)) result = 2;
            else if (!_accounts.TryGetValue(user, out a) || a.Password != pass) result = 1;
            else
            {
                if (s.Account != null && s.Account != a) Logout(s);
                if (a.Session != null && a.Session != s)
                {
                    // Logged in again from a new socket (the client opens one without closing the old).
                    LeaveRoomAndMatch(a);
                    a.Session.Account = null;
                }
                a.Session = s;
                s.Account = a;
                Send(s, new MsgWriter("Login").Int(0).Int(a.Coins).Int(a.NickSet ? 1 : 0).Str(a.NickSet ? a.Nick : "").Int(a.LastDay));
                return;
            }
            Send(s, new MsgWriter("Login").Int(result).Int(0).Int(0).Str("").Int(0));
        }

        void Logout(Session s)
        {
            Account a = s.Account;
            if (a == null) return;                      // the client sends Logout twice on a timeout
            LeaveRoomAndMatch(a);
            if (a.Session == s) a.Session = null;
            s.Account = null;
        }

        /// <summary>The socket closed or failed.</summary>
        void Gone(Session s)
        {
            Logout(s);
            _sessions.Remove(s);
        }

        /// <summary>7 groups (Hat, Hair, Face, Skin, BackAcc, Weapon, OverAcc), each i n + n strings.</summary>
        void HasGoods(Session s)
        {
            MsgWriter w = new MsgWriter("PlayerHasGoods");
            for (int i = 0; i < 7; i++) List(w, s.Account == null ? null : s.Account.Goods[i]);
            Send(s, w);
        }

        void HasItem(Session s)
        {
            MsgWriter w = new MsgWriter("PlayerHasItem");
            List(w, s.Account == null ? null : s.Account.Items);
            Send(s, w);
        }

        /// <summary>3 groups (suit slots 1..3), each i 0 (never saved) or i 7 + skin, face, weapon, hair, hat, backAcc, overHeadAcc.</summary>
        void HasSuit(Session s)
        {
            MsgWriter w = new MsgWriter("PlayerHasSuit");
            for (int i = 0; i < 3; i++) List(w, s.Account == null || s.Account.Suits[i] == null ? null : s.Account.Suits[i]);
            Send(s, w);
        }

        /// <summary>PlayerOutSkin, s id, then backAcc, face, hair, hat, overHeadAcc, skin, weapon (alphabetical, unlike PlayerSkin).</summary>
        void OutSkin(Session s)
        {
            Account a = s.Account;
            string[] o = a == null ? new Account().Outfit : a.Outfit;
            Send(s, new MsgWriter("PlayerOutSkin").Str(s.Who).Str(o[5]).Str(o[1]).Str(o[3]).Str(o[4]).Str(o[6]).Str(o[0]).Str(o[2]));
        }

        static void List(MsgWriter w, IList<string> l)
        {
            if (l == null) { w.Int(0); return; }
            w.Int(l.Count);
            foreach (string x in l) w.Str(x);
        }

        /// <summary>PlayerSkin order: skin, face, weapon, hair, hat, backAcc, overHeadAcc.</summary>
        static string[] Seven(MsgReader r)
        {
            string[] o = new string[7];
            for (int i = 0; i < 7; i++) o[i] = r.Str();
            return o;
        }

        static void Suit(Account a, int slot, MsgReader r)
        {
            if (a == null) return;
            int n = r.Int();
            if (n != 7) return;                         // the client indexes slots 0..6, so keep only whole suits
            a.Suits[slot] = Seven(r);
        }

        void SetNick(Session s, string nick)
        {
            Account a = s.Account;
            int result;
            if (a == null || nick.Length == 0) result = 1;
            else
            {
                result = 0;
                foreach (Account o in _accounts.Values)
                    if (o != a && o.NickSet && o.Nick == nick) { result = -1; break; }
                if (result == 0) { a.Nick = nick; a.NickSet = true; }
            }
            Send(s, new MsgWriter("NickName").Int(result));
        }

        /// <summary>AddCoin / ReduceCoin: apply the amount (0 only asks), reply the new balance. A deduction larger than the balance is refused (balance unchanged).</summary>
        void Coins(Session s, string name, int delta)
        {
            Account a = s.Account;
            if (a != null && a.Coins + delta >= 0) a.Coins += delta;
            Send(s, new MsgWriter(name).Int(a == null ? 0 : a.Coins));
        }

        /// <summary>Buy*: 0 and owned from now on; 1 if already owned (or no item / not logged in). Coins move only by the ReduceCoin that follows.</summary>
        void BuyGood(Session s, string name, int part, string item)
        {
            Account a = s.Account;
            int result = 1;
            if (a != null && item.Length > 0 && !a.Goods[part].Contains(item))
            {
                a.Goods[part].Add(item);
                result = 0;
            }
            Send(s, new MsgWriter(name).Int(result));
        }

        /// <summary>Consumables stack: one entry per unit.</summary>
        void BuyItem(Session s, string item)
        {
            Account a = s.Account;
            int result = 1;
            if (a != null && item.Length > 0) { a.Items.Add(item); result = 0; }
            Send(s, new MsgWriter("BuyItem").Int(result));
        }

        /// <summary>Uses one held unit; only a held item goes into the battle that has just started (the client names its
        /// selection, held or not, on Fight).</summary>
        static void UseItem(Account a, string item)
        {
            if (a == null) return;
            string used = item.Length > 0 && a.Items.Remove(item) ? item : "";
            Fighter f = a.Room?.Match?.Fighters.Find(x => x.Account == a);
            if (f != null) f.Item = used;
        }

        /// <summary>SetPlayerTime, i ms (OneSample: keep the longest) or i ms, i score (solo: keep the best score and its time).</summary>
        static void SetTime(Account a, MsgReader r)
        {
            if (a == null) return;
            int ms = r.Int();
            bool hasScore = r.Remaining >= 4;
            int score = r.Int();
            if (ms > a.BestTime) a.BestTime = ms;
            if (hasScore && score > a.BestScore) { a.BestScore = score; a.BestScoreTime = ms; }
        }

        /// <summary>RankTime, i n, n x (s nick, i timeMs, i score): accounts with a record, best score first, then longest time.</summary>
        void Rank(Session s)
        {
            List<Account> l = new List<Account>();
            foreach (Account a in _accounts.Values) if (a.BestTime > 0 || a.BestScore > 0) l.Add(a);
            l.Sort((x, y) => x.BestScore != y.BestScore ? y.BestScore.CompareTo(x.BestScore)
                           : x.BestTime != y.BestTime ? y.BestTime.CompareTo(x.BestTime) : string.CompareOrdinal(x.Name, y.Name));
            MsgWriter w = new MsgWriter("RankTime");
            int n = 0;
            MsgWriter rowsW = new MsgWriter("");
            int rowsStart = rowsW.Length;
            foreach (Account a in l)
            {
                string shown = a.NickSet ? a.Nick : a.Name;
                int rowLen = 4 + System.Text.Encoding.UTF8.GetByteCount(shown) + 8;
                if (w.Length + 4 + (rowsW.Length - rowsStart) + rowLen > MsgWriter.MaxBody) break;  // keep the body within the client's limit
                rowsW.Str(shown).Int(a.BestScore > 0 ? a.BestScoreTime : a.BestTime).Int(a.BestScore);
                n++;
            }
            w.Int(n).Raw(rowsW.Body(), rowsStart);
            Send(s, w);
        }
    }
}
