/*
 * Keeps one TCP link to the server. It receives data asynchronously into a fixed buffer, cuts the
 * byte stream into frames made of a 4-byte length prefix and a body, and turns each body into a
 * message with _Protocol.Decode. Decoded messages are queued, under a lock, on _MsgDist._MsgList,
 * and Update hands them out from the main loop. Send writes frames in the same layout. A one-shot
 * timer, restarted from its own handler, sends a "HeatBeat" message about every 10 seconds and
 * stamps _LastTickTime. Update logs out when the gap since that stamp exceeds _HeartBeatTime.
 * _Protocol must be assigned before data arrives, because ProcessData calls Decode on it.
 */
using System;
using System.Net.Sockets;
using System.Linq;
using UnityEngine;
using System.Timers;

public class Connection
{
    // 长连接客户端
    public Socket _Socket { get; private set; }
    /// <summary>
    /// Caps a whole frame, so the largest body that fits is 2048 - 4 = 2044 bytes.
    /// </summary>
    private const int BUFFER_SIZE = 2048;
    /// <summary>
    /// Bytes from index 0 up to _BuffCount are received but not yet parsed; each receive appends
    /// after them.
    /// </summary>
    public byte[] _ReadBuff = new byte[BUFFER_SIZE];
    public int _BuffCount { get; private set; }

    /// <summary>
    /// Scratch copy of the current frame's 4-byte length prefix.
    /// </summary>
    public byte[] _LenBytes = new byte[4];
    public int _MsgLength { get; private set; }
    // 协议组
    public ProtocolBase _Protocol;

    /// <summary>
    /// Set by the heartbeat timer on a thread-pool thread and read by Update on the main thread, in
    /// the units that Sys.GetTimeStamp returns.
    /// </summary>
    public long _LastTickTime;
    /// <summary>
    /// 连接服务器(IP+端口号)
    /// </summary>
    /// <param name="host"></param>
    /// <param name="port"></param>
    /// <returns></returns>
    public bool Connect(string host, int port)
    {
        try
        {
            _Time.Elapsed += new System.Timers.ElapsedEventHandler(HandleMainTimer);
            // The timer fires only once per start, so HandleMainTimer calls Start again to make it
            // repeat.
            _Time.AutoReset = false;
            _Time.Enabled = true;
            // Socket
            _Socket = new Socket(AddressFamily.InterNetwork,
            SocketType.Stream, ProtocolType.Tcp);
            // Connect
            _Socket.Connect(host, port);
            // BeginReceive
            _Socket.BeginReceive(_ReadBuff, _BuffCount, BUFFER_SIZE - _BuffCount, SocketFlags.None, ReceiveCb, _ReadBuff);
            Debug.Log("[连接成功]");
            _Status = Status.Connected;
            return true;
        }
        catch (Exception e)
        {
            Debug.LogError("[服务器连接失败：]" + e.Message);
            return false;
        }
    }
    private  System.Timers.Timer _Time = new System.Timers.Timer(10 * 1000);
    
    /// <summary>
    /// Runs on a thread-pool thread, not on Unity's main thread.
    /// </summary>
    public void HandleMainTimer(object sender, System.Timers.ElapsedEventArgs args)
    {
        _LastTickTime = Sys.GetTimeStamp();
        NetEvent._Instant.SendData("HeatBeat");
        _Time.Start();
    }
    /// <summary>
    /// 关闭连接
    /// </summary>
    /// <returns></returns>
    public bool Close()
    {
        try
        {
            _Socket.Close();
            return true;
        }
        catch (Exception e)
        {
            Debug.Log("[关闭连接：]" + e.Message);
            return false;
        }
    }
    private void ReceiveCb(IAsyncResult asyncResult)
    {
        try
        {
            // Reading fewer bytes than were sent is normal; ProcessData waits until a whole frame
            // is buffered.
            int count = _Socket.EndReceive(asyncResult);
            // Zero bytes means the server closed the link: end the loop as for any other failure.
            if (count == 0)
            {
                throw new SocketException((int)SocketError.ConnectionReset);
            }
            // The next BeginReceive appends at offset _BuffCount with only BUFFER_SIZE -
            // _BuffCount bytes of room, so unparsed bytes are kept.
            _BuffCount = _BuffCount + count;
            ProcessData();
            // 继续接收, 继续做异步
            _Socket.BeginReceive(_ReadBuff, _BuffCount, BUFFER_SIZE - _BuffCount, SocketFlags.None, ReceiveCb, _ReadBuff);
        }
        catch (Exception e)
        {
            // Any failure here, including an invalid length thrown by ProcessData or a closed link,
            // ends the receive loop, because BeginReceive is not called again.
            TipManager._Instance.ShowTip("已断开与服务器的链接");
            Debug.LogError("[ReceiveCb]失败" + e.Message);
            _Status = Status.None;
        }
    }
    /// <summary>
    /// Example with _BuffCount 12 and prefix 5: the 9-byte frame is decoded from bytes 4 to 8,
    /// count = 12 - 5 - 4 = 3, bytes 9 to 11 move to index 0, and the recursive call returns
    /// because 3 &lt; 4.
    /// </summary>
    private void ProcessData()
    {
        if (_BuffCount < sizeof(Int32))
        {
            return;
        }
        Array.Copy(_ReadBuff, _LenBytes, sizeof(Int32));
        // The prefix is read in the host byte order, as BitConverter does, and must match the
        // order Send writes.
        _MsgLength = BitConverter.ToInt32(_LenBytes, 0);
        // Rejecting lengths above 2044 keeps every frame within the buffer, because a larger one
        // could never finish arriving.
        if (_MsgLength < 0 || _MsgLength > BUFFER_SIZE - sizeof(Int32))
        {
            throw new InvalidOperationException("[消息长度无效：]" + _MsgLength);
        }
        if (_BuffCount < _MsgLength + sizeof(Int32))
        {
            return;
        }
        // 解析协议组
        ProtocolBase protocol = _Protocol.Decode(_ReadBuff, sizeof(Int32), _MsgLength);
        // The lock is needed because this runs on the receive callback thread, while
        // _MsgDist.Update reads the list from the main thread.
        lock (_MsgDist._MsgList)
        {
            _MsgDist._MsgList.Add(protocol);
        }
        int count = _BuffCount - _MsgLength - sizeof(Int32);
        // Shifts the bytes after the frame to the start of the buffer, so the next prefix is
        // always at index 0.
        Array.Copy(_ReadBuff, sizeof(Int32) + _MsgLength, _ReadBuff, 0, count);
        _BuffCount = count;
        if (_BuffCount > 0)
        {
            ProcessData();
        }
    }

    public MsgDistribution _MsgDist = new MsgDistribution();

    // 发送数据
    public bool Send(ProtocolBase protocol)
    {
        // Frames are written only while _Status is Connected, which Connect sets and ReceiveCb and
        // LogOut clear.
        if (_Status != Status.Connected)
        {
            Debug.LogError("[客户端还没有连接，无法发送数据]");
            return true;
        }
        byte[] body = protocol.Encode();
        // The body length becomes the 4-byte prefix that ProcessData on the other side expects.
        byte[] length = BitConverter.GetBytes(body.Length);
        byte[] sendbuff = length.Concat(body).ToArray();
        _Socket.Send(sendbuff);
        return true;
    }
    /// <summary>
    /// 心跳时间
    /// </summary>
    public float _HeartBeatTime = 20f;
    /// <summary>
    /// The once-listener is registered before the frame goes out, so a reply under cbName has a
    /// handler waiting; when not connected, nothing is registered.
    /// </summary>
    public bool Send(ProtocolBase protocol, string cbName, MsgDistribution.Delegate cb)
    {
        if (_Status != Status.Connected)
        {
            return false;
        }
        _MsgDist.AddOnceListener(cbName, cb);
        return Send(protocol);
    }
    /// <summary>
    /// The listener key is the protocol's own name, which for ProtocolBytes is the first string in
    /// the body.
    /// </summary>
    public bool Send(ProtocolBase protocol, MsgDistribution.Delegate cb)
    {
        string name = protocol.GetName();
        return Send(protocol, name, cb);
    }
    public enum Status
    {
        None,
        Connected,
    }
    public Status _Status = Status.None;
    /// <summary>
    /// Makes the first connected Update seed _LastTickTime, so the first gap is not measured from
    /// 0.
    /// </summary>
    int timeIni = 0;
    public void Update()
    {
        _MsgDist.Update();
        if (_Status == Status.Connected )
        {
            if (timeIni==0)
            {
                timeIni++;
                _LastTickTime = Sys.GetTimeStamp();
            }
            long timeNow = Sys.GetTimeStamp();
            float sinceLastTick = timeNow - _LastTickTime;//当前时间减去上一次发送心跳的时间
            // Uses the same timestamp units as _LastTickTime, so _HeartBeatTime is in those units.
            if (timeNow - _LastTickTime > _HeartBeatTime)
            {
                Debug.LogError("timeNow :" + timeNow + "_LastTickTime: " + _LastTickTime + "差值：" + sinceLastTick);
                // Stops the heartbeat timer, which keeps rearming itself otherwise, before logging
                // out.
                _Time.Stop();
                ProtocolBase protocol= NetMgr.GetHeatBeatProtocol();
                Send(protocol);
                // 断开连接
               Debug.LogError("断开连接" + Time.time);
                LogOut();
            }
        }
    }

    /// <summary>
    /// 登出 服务器主动登出 不用重连以及清除数据
    /// </summary>
    public void LogOut()
    {
        // The logout frame is sent while the status is still Connected; setting None afterwards
        // makes later sends refuse.
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("Logout");
        // Goes through the shared NetMgr._SrvConn instance, not necessarily this object.
        NetMgr._SrvConn.Send(protocol);
        System.GC.Collect();
        NetMgr._SrvConn._Status = Status.None;
        ObjectsList._Instance._SuitCloth._SuitDefult.Clear();
        ObjectsList._Instance._SuitCloth._SuitOne.Clear();
        ObjectsList._Instance._SuitCloth._SuitTwo.Clear();
        ObjectsList._Instance._SuitCloth._SuitThree.Clear();
        SMGameEnvironment.Instance.SceneManager.LoadScreen(GameMag._SceneLogin);
    }
}
