// Plain in-memory stand-in of the game server, written for this project from the client's code.
// This file: the client's wire layout (Connection.cs framing, ProtocolBytes.cs fields), written anew.
// Frame = int32 little-endian body length (not counting itself) + body. Body = fields back to back:
// string = int32 LE UTF-8 byte count + bytes; int = int32 LE; float = IEEE single LE. The first field is the message name.
using System;
using System.Collections.Generic;
using System.Text;

namespace GameServer
{
    /// <summary>Builds one message body; Frame() adds the length prefix.</summary>
    public sealed class MsgWriter
    {
        /// <summary>The client rejects (and stops reading after) bodies above 2048 - 4 bytes.</summary>
        public const int MaxBody = 2044;
        readonly List<byte> _body = new List<byte>();

        public MsgWriter(string name) { Str(name); }
        public int Length { get { return _body.Count; } }

        public MsgWriter Str(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? "");
            Int(b.Length);
            _body.AddRange(b);
            return this;
        }
        public MsgWriter Int(int v) { Put(BitConverter.GetBytes(v)); return this; }
        public MsgWriter Float(float v) { Put(BitConverter.GetBytes(v)); return this; }
        public MsgWriter Raw(byte[] b, int offset) { for (int i = offset; i < b.Length; i++) _body.Add(b[i]); return this; }

        void Put(byte[] b)
        {
            if (!BitConverter.IsLittleEndian) Array.Reverse(b);
            _body.AddRange(b);
        }

        public byte[] Body() { return _body.ToArray(); }

        public byte[] Frame()
        {
            byte[] len = BitConverter.GetBytes(_body.Count);
            if (!BitConverter.IsLittleEndian) Array.Reverse(len);
            byte[] f = new byte[4 + _body.Count];
            Array.Copy(len, f, 4);
            _body.CopyTo(f, 4);
            return f;
        }
    }

    /// <summary>Reads fields in order. Like the client, a short or bad field gives ""/0 and does not move on.</summary>
    public sealed class MsgReader
    {
        readonly byte[] _b;
        public int Pos;
        public MsgReader(byte[] body) { _b = body ?? new byte[0]; }
        public byte[] Bytes { get { return _b; } }
        public int Remaining { get { return _b.Length - Pos; } }

        public string Str()
        {
            if (_b.Length < Pos + 4) return "";
            int n = I32(Pos);
            if (n < 0 || n > _b.Length - Pos - 4) return "";
            string s = Encoding.UTF8.GetString(_b, Pos + 4, n);
            Pos += 4 + n;
            return s;
        }
        public int Int()
        {
            if (_b.Length < Pos + 4) return 0;
            int v = I32(Pos);
            Pos += 4;
            return v;
        }
        public float Float()
        {
            if (_b.Length < Pos + 4) return 0f;
            byte[] t = new byte[4];
            Array.Copy(_b, Pos, t, 0, 4);
            if (!BitConverter.IsLittleEndian) Array.Reverse(t);
            Pos += 4;
            return BitConverter.ToSingle(t, 0);
        }
        int I32(int at)
        {
            return _b[at] | (_b[at + 1] << 8) | (_b[at + 2] << 16) | (_b[at + 3] << 24);
        }
    }
}
