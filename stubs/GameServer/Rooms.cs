// Plain in-memory stand-in of the game server, written for this project from the client's code.
// This file: rooms by mode (1 OneSample, 2 OneAndOne, 3 3v3, 4 solo), the room list, joining, leaving and the Fight push.
// Room size as RoomPanelLogic/RoomPanelManager show it: three name slots a side, so 3+3 in mode 3 and 1+1 in the others.
using System.Collections.Generic;

namespace GameServer
{
    public sealed partial class Server
    {
        bool RoomMessage(Session s, string name, MsgReader r)
        {
            Account a = s.Account;
            switch (name)
            {
                case "GetRoomList": { r.Float(); RoomList(s, r.Int()); return true; }   // f hp (always 0), i mode
                case "CreateRoom": CreateRoom(s, r.Int()); return true;
                case "EnterRoom": { int pos = r.Int(); EnterRoom(s, pos, r.Int()); return true; }
                case "GetRoomInfo": Send(s, RoomInfo(a == null ? null : a.Room)); return true;
                case "LeaveRoom":
                    {
                        bool ok = a != null && a.Room != null && a.Room.Status == 1;
                        if (ok) LeaveRoomAndMatch(a);
                        Send(s, new MsgWriter("LeaveRoom").Str(s.Who).Int(ok ? 0 : 1));
                        return true;
                    }
                case "StartFight": StartFight(a, r.Int()); return true;   // no reply; Fight is pushed
            }
            return false;
        }

        static bool ValidMode(int mode) { return mode >= 1 && mode <= 4; }

        /// <summary>GetRoomList, i n, n x (i players, i status): joinable rooms of the mode, oldest first. EnterRoom names a position in it.</summary>
        void RoomList(Session s, int mode)
        {
            List<Room> list = new List<Room>();
            foreach (Room room in _rooms)
                if (room.Mode == mode && room.Status == 1 && room.Members.Count < room.Capacity && room != (s.Account == null ? null : s.Account.Room))
                    list.Add(room);
            s.LastRoomList = list;
            MsgWriter w = new MsgWriter("GetRoomList").Int(list.Count);
            foreach (Room room in list) w.Int(room.Members.Count).Int(room.Status);
            Send(s, w);
        }

        void CreateRoom(Session s, int mode)
        {
            Account a = s.Account;
            if (a == null || !ValidMode(mode)) { Send(s, new MsgWriter("CreateRoom").Int(1)); return; }
            LeaveRoomAndMatch(a);
            Room room = new Room { Id = _nextRoomId++, Mode = mode };
            _rooms.Add(room);
            Join(room, a);
            Send(s, new MsgWriter("CreateRoom").Int(0));
        }

        void EnterRoom(Session s, int pos, int mode)
        {
            Account a = s.Account;
            Room room = pos >= 0 && pos < s.LastRoomList.Count ? s.LastRoomList[pos] : null;
            bool ok = a != null && room != null && _rooms.Contains(room) && room.Mode == mode && room.Status == 1
                      && room.Members.Count < room.Capacity && !room.Members.Contains(a);
            if (ok)
            {
                LeaveRoomAndMatch(a);
                Join(room, a);
            }
            Send(s, new MsgWriter("EnterRoom").Int(ok ? 0 : 1));
            if (ok) PushRoomInfo(room);
        }

        /// <summary>Joins on the side with fewer members (team 1 on a tie).</summary>
        static void Join(Room room, Account a)
        {
            int t1 = 0, t2 = 0;
            foreach (int t in room.Team.Values) if (t == 1) t1++; else t2++;
            room.Members.Add(a);
            room.Team[a] = t1 <= t2 ? 1 : 2;
            a.Room = room;
        }

        /// <summary>GetRoomInfo, i n, n x (s name, i team, i wins, i losses, i status, s headIcon).
        /// name = login id (unique; the client keys a dictionary on it); status 1 = room owner, 0 = other; headIcon = the worn face.</summary>
        MsgWriter RoomInfo(Room room)
        {
            MsgWriter w = new MsgWriter("GetRoomInfo");
            if (room == null) return w.Int(0);
            w.Int(room.Members.Count);
            foreach (Account m in room.Members)
                w.Str(m.Name).Int(room.Team[m]).Int(m.Wins).Int(m.Losses).Int(m == room.Owner ? 1 : 0).Str(m.Outfit[1]);
            return w;
        }

        void PushRoomInfo(Room room)
        {
            if (room.Status != 1) return;               // the room panel is gone once the match started
            foreach (Account m in room.Members) Send(m, RoomInfo(room));
        }

        /// <summary>Leaves the room (pushing GetRoomInfo to those left) and any match; an empty room is removed.</summary>
        void LeaveRoomAndMatch(Account a)
        {
            Room room = a.Room;
            if (room == null) return;
            LeaveMatch(a);
            room.Members.Remove(a);
            room.Team.Remove(a);
            a.Room = null;
            if (room.Members.Count == 0) _rooms.Remove(room);
            else PushRoomInfo(room);
        }

        /// <summary>Once per room: mode 3 from the Start button with anyone in, modes 1/2 when both are in. Pushes Fight (with the roster) to every member.</summary>
        void StartFight(Account a, int mode)
        {
            Room room = a == null ? null : a.Room;
            if (room == null || room.Status != 1) return;
            if (room.Mode != 3 && room.Members.Count < room.Capacity) return;
            room.Status = 2;
            room.Match = NewMatch(room);
            MsgWriter w = Roster(room, new MsgWriter("Fight"));
            foreach (Account m in room.Members) Send(m, w);
        }
    }
}
