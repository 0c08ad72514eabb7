/*
 * Carries a whole message as one UTF-8 string with no inner length prefixes, framed only by the
 * connection's length prefix. The name is the text before the first comma, so "Login,abc" gives
 * "Login".
 */
using UnityEngine;
using System;
using System.Text;

public class ProtocolStr : ProtocolBase
{
    //字符串
    public string str;
    public override ProtocolBase Decode(byte[] readbuff, int start, int length)
    {
        ProtocolStr protocol = new ProtocolStr();
        protocol.str = System.Text.Encoding.UTF8.GetString(readbuff, start, length);
        return protocol;
    }
    public override byte[] Encode()
    {
        return System.Text.Encoding.UTF8.GetBytes(this.str);
    }
    public override string GetName()
    {
        if (str.Length == 0)
        {
            return "";
        }
        return str.Split(',')[0];
    }
    public override string GetDesc()
    {
        return this.str;
    }
}
