using System.Collections.Generic;

/// <summary>
/// Hands the messages that the socket thread queues in _MsgList to their listeners on the main
/// thread. A message goes to the listeners of its name (ProtocolBase.GetName).
/// </summary>
public class MsgDistribution
{
    //消息列表 接收线程加锁添加
    public List<ProtocolBase> _MsgList = new List<ProtocolBase>();
    //委托类型
    public delegate void Delegate(ProtocolBase protocol);
    //事件监听表
    private Dictionary<string, Delegate> _EventDict = new Dictionary<string, Delegate>();
    //单次监听表 每条消息只交给最早添加的一个
    private Dictionary<string, List<Delegate>> _OnceDict = new Dictionary<string, List<Delegate>>();

    /// <summary>
    /// 置于主循环内. Takes the queued messages one at a time, in arrival order, under the same lock.
    /// </summary>
    public void Update()
    {
        while (true)
        {
            ProtocolBase protocol;
            lock (_MsgList)
            {
                if (_MsgList.Count == 0)
                {
                    return;
                }
                protocol = _MsgList[0];
                _MsgList.RemoveAt(0);
            }
            DispatchMsgEvent(protocol);
        }
    }

    //消息分发
    private void DispatchMsgEvent(ProtocolBase protocol)
    {
        string name = protocol.GetName();
        if (_EventDict.ContainsKey(name))
        {
            _EventDict[name](protocol);
        }
        if (_OnceDict.ContainsKey(name))
        {
            Delegate cb = _OnceDict[name][0];
            _OnceDict[name].RemoveAt(0);
            if (_OnceDict[name].Count == 0)
            {
                _OnceDict.Remove(name);
            }
            cb(protocol);
        }
    }

    //添加事件监听
    public void AddListener(string name, Delegate cb)
    {
        if (_EventDict.ContainsKey(name))
        {
            _EventDict[name] += cb;
        }
        else
        {
            _EventDict[name] = cb;
        }
    }

    //添加单次监听事件
    public void AddOnceListener(string name, Delegate cb)
    {
        if (!_OnceDict.ContainsKey(name))
        {
            _OnceDict[name] = new List<Delegate>();
        }
        _OnceDict[name].Add(cb);
    }

    /// <summary>
    /// 删除监听事件. A name never added, or a listener already removed, changes nothing; removing a
    /// listener from inside its own call is safe.
    /// </summary>
    public void DelListenter(string name, Delegate cb)
    {
        if (_EventDict.ContainsKey(name))
        {
            _EventDict[name] -= cb;
            if (_EventDict[name] == null)
            {
                _EventDict.Remove(name);
            }
        }
    }
}
