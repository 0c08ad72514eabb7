using UnityEngine;
/// <summary>
/// 协议组
/// </summary>

public class ProtocolBase
{
    /// <summary>
    /// 编码 解码 获得协议名 协议内容
    /// </summary>
    /// <param name="readbuff"></param>
    /// <param name="start"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    // 解码
    public virtual ProtocolBase Decode(byte[] readbuff, int start, int length)
    {
        // Decode is called on a prototype instance (_Protocol) and returns a new message. The base
        // versions return empty values.
        return new ProtocolBase();
    }
    // 编码
    public virtual byte[] Encode()
    {
        return new byte[] { };
    }
    // 协议名称(用于消息分发)
    public virtual string GetName()
    {
        return "";
    }
    // 描述(调试用)
    public virtual string GetDesc()
    {
        return "";
    }
}
