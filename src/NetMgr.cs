using System.Net.Sockets;
using UnityEngine;

public class NetMgr
{
    /// <summary>
    /// One shared connection used by every sender.
    /// </summary>
    public static Connection _SrvConn = new Connection();
    /// <summary>
    /// 置于主循环内
    /// </summary>
    public static void Update()
    {
        _SrvConn.Update();
    }
    public static ProtocolBase GetHeatBeatProtocol()
    {
        // The body is the single string "HeatBeat", the name the heartbeat timer sends.
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("HeatBeat");
        return protocol;
    }
}
