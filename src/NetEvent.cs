/*
 * Packs loose int, string and float arguments, in the order given, into one ProtocolBytes message
 * and sends it on the shared connection. Arguments of other types are skipped. The callback
 * overload also registers a one-time reply handler. _Instant is set in Awake, so it is only usable
 * after this component has awoken.
 */
using UnityEngine;
using System;
// 向服务器发送数据
public class NetEvent : MonoBehaviour
{
    public static NetEvent _Instant;
    void Awake()
    {
        _Instant = this;
    }

    public void SendData(params object[] datas) 
    {
        ProtocolBytes p = new ProtocolBytes();
        for (int i = 0; i < datas.Length; i++)
        {
            // The exact type must match, so a boxed long, short or double is dropped and not
            // converted.
            if (datas[i].GetType() == typeof(int))
                p.AddInt((int)datas[i]);
            else if (datas[i].GetType() == typeof(string))
                p.AddString(datas[i].ToString());
            else if (datas[i].GetType() == typeof(float))
                p.AddFloat((float)datas[i]);
        }

     NetMgr._SrvConn.Send(p);
    }
    public void SendData(MsgDistribution.Delegate cb,params object[] datas)
    {
        ProtocolBytes p = new ProtocolBytes();
        //循环所有传递过来 数据并添加在 ProtocolBytes 
        for (int i = 0; i < datas.Length; i++)
        {
            if (datas[i].GetType() == typeof(int))
                p.AddInt((int)datas[i]);
            else if (datas[i].GetType() == typeof(string))
                p.AddString(datas[i].ToString());
            else if (datas[i].GetType() == typeof(float))
                p.AddFloat((float)datas[i]);
        }
        // The name is the string at byte 0, so the first argument is expected to be the message
        // name string.
        string name = p.GetName();
        NetMgr._SrvConn.Send(p, name, cb);
    }
}
