/*
 * Tests the client's wire layer on its own, without Harness's game. ProtocolBytes must read fields
 * back in the order they were written. Connection reads length-prefixed frames from a local
 * TcpListener on its receive loop and queues them as messages, and MsgDistribution.Update hands
 * queued messages to listeners by their leading name. The tests add messages to _MsgList under its
 * lock, as the receive loop does, and call Update themselves, so dispatch runs on the test thread.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FairyGUI;
using UnityEngine;
using Xunit;

// The wire layer as the server feeds it: ProtocolBytes fields, Connection framing, MsgDistribution dispatch.
public class ProtocolTests
{
    /// <summary>
    /// A message is a name string followed by one int; every listener here reads that shape.
    /// </summary>
    static ProtocolBytes Message(string name, int number)
    {
        ProtocolBytes p = new ProtocolBytes();
        p.AddString(name);
        p.AddInt(number);
        return p;
    }

    /// <summary>
    /// A 4-byte BitConverter length that counts the body only, then the body: a body of n bytes
    /// gives a frame of n + 4 bytes.
    /// </summary>
    static byte[] Frame(ProtocolBytes p)
    {
        byte[] body = p.Encode();
        byte[] frame = new byte[body.Length + 4];
        System.BitConverter.GetBytes(body.Length).CopyTo(frame, 0);
        body.CopyTo(frame, 4);
        return frame;
    }

    [Fact]
    public void FieldsRoundTripInOrder()
    {
        ProtocolBytes p = new ProtocolBytes();
        p.AddString("Login");
        p.AddInt(-7);
        p.AddFloat(2.5f);
        p.AddString("名字é");
        p.AddInt16(300);
        byte[] wire = p.Encode();
        ProtocolBytes back = (ProtocolBytes)new ProtocolBytes().Decode(wire, 0, wire.Length);
        int end = 0;
        // GetName reads the leading string without an offset, so the same name is then read again
        // from offset 0.
        Assert.Equal("Login", back.GetName());
        Assert.Equal("Login", back.GetString(end, ref end));
        Assert.Equal(-7, back.GetInt(end, ref end));
        Assert.Equal(2.5f, back.GetFloat(end, ref end));
        Assert.Equal("名字é", back.GetString(end, ref end));
        Assert.Equal(300, back.GetInt16(end, ref end));
        // The offset ends exactly at the array's length: Encode adds nothing after the last field.
        Assert.Equal(wire.Length, end);
        // A read past the end gives "" and leaves the offset where it was.
        Assert.Equal("", back.GetString(end, ref end));
        Assert.Equal(wire.Length, end);
    }

    [Fact]
    public void ConnectionSplitsJoinedAndPartialFramesAndStopsOnABadLength()
    {
        // The receive loop's error path shows a tip, so the tip prefab and its manager are set up first.
        EngineHost.Reset();
        GameObject tipPanel;
        using (EngineHost.AssetScope())
        {
            tipPanel = new GameObject("TipUIPanel");
            tipPanel.AddComponent<UIPanel>();
            tipPanel.AddComponent<TipPanelManager>();
        }
        EngineHost.RegisterResource("Prefabs/UIPanel/TipUIPanel", tipPanel);
        new GameObject("PrefableManager").AddComponent<PrefableManager>();
        new GameObject("TipManager").AddComponent<TipManager>();
        EngineHost.Step(0.02f);
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        Connection conn = new Connection();
        conn._Protocol = new ProtocolBytes();
        Assert.True(conn.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        using (Socket server = listener.AcceptSocket())
        {
            List<string> seen = new List<string>();
            // Records each message as its name and number, for example "A1", in dispatch order.
            MsgDistribution.Delegate record = proto =>
            {
                ProtocolBytes p = (ProtocolBytes)proto;
                int end = 0;
                string name = p.GetString(0, ref end);
                seen.Add(name + p.GetInt(end));
            };
            conn._MsgDist.AddListener("A", record);
            conn._MsgDist.AddListener("B", record);

            // Two messages in one read.
            List<byte> two = new List<byte>(Frame(Message("A", 1)));
            two.AddRange(Frame(Message("B", 2)));
            server.Send(two.ToArray());
            WaitFor(() => Pump(conn, seen) >= 2);
            Assert.Equal(new[] { "A1", "B2" }, seen);

            // One message split over two reads.
            byte[] split = Frame(Message("A", 3));
            // Only the 4-byte length and 2 body bytes are sent, so the frame is incomplete and
            // must not be dispatched yet.
            server.Send(split, 0, 6, SocketFlags.None);
            Thread.Sleep(100);
            // After 100 ms the count is still 2: half a frame is held until the rest arrives.
            Assert.Equal(2, Pump(conn, seen));
            server.Send(split, 6, split.Length - 6, SocketFlags.None);
            WaitFor(() => Pump(conn, seen) >= 3);
            Assert.Equal("A3", seen[2]);

            // A length past the buffer ends the receive loop: nothing after it is read.
            server.Send(System.BitConverter.GetBytes(5000));
            // The length 5000 arrives with no body after it; the test waits for the link to drop
            // to Status.None.
            WaitFor(() => conn._Status == Connection.Status.None);
            Assert.Equal(Connection.Status.None, conn._Status);
            server.Send(Frame(Message("B", 4)));
            Thread.Sleep(200);
            // The frame sent after the bad length is never dispatched, so the count stays at 3.
            Assert.Equal(3, Pump(conn, seen));
        }
        conn.Close();
        // The connection's heartbeat timer is disposed after Close, as Harness does for each
        // game's link.
        Harness.EndHeartbeat(conn);

        // The server closing the link ends the loop too.
        Connection closed = new Connection();
        closed._Protocol = new ProtocolBytes();
        Assert.True(closed.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port));
        // Accepts the link and closes it at once, from the server's side.
        listener.AcceptSocket().Close();
        WaitFor(() => closed._Status == Connection.Status.None);
        Assert.Equal(Connection.Status.None, closed._Status);
        closed.Close();
        Harness.EndHeartbeat(closed);
        listener.Stop();
    }

    /// <summary>
    /// Dispatches the queued messages on the test thread and returns how many have been recorded so
    /// far.
    /// </summary>
    static int Pump(Connection conn, List<string> seen)
    {
        conn._MsgDist.Update();
        return seen.Count;
    }

    /// <summary>
    /// Polls up to 100 times, 20 ms apart (about 2 s), and returns quietly on timeout; callers
    /// assert afterwards.
    /// </summary>
    static void WaitFor(System.Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Thread.Sleep(20);
        }
    }

    [Fact]
    public void OnceListenersFireOnceAndPersistentOnesStayInOrder()
    {
        MsgDistribution dist = new MsgDistribution();
        List<string> calls = new List<string>();
        dist.AddListener("Fight", p => calls.Add("persistent"));
        dist.AddOnceListener("Login", p => calls.Add("once"));
        // _MsgList is shared with a connection's receive thread, so additions take its lock.
        lock (dist._MsgList)
        {
            dist._MsgList.Add(Message("Login", 0));
            dist._MsgList.Add(Message("Fight", 0));
            dist._MsgList.Add(Message("Login", 0));
            dist._MsgList.Add(Message("Fight", 0));
        }
        dist.Update();
        for (int i = 0; i < 4; i++)
        {
            dist.Update();
        }
        // The once listener fires only for the first Login, and the second Login finds no
        // listener. Fight reaches its persistent listener both times, in queue order.
        Assert.Equal(new[] { "once", "persistent", "persistent" }, calls);
    }

    [Fact]
    public void RemovalInsideAHandlerAndOfUnknownNamesIsSafe()
    {
        MsgDistribution dist = new MsgDistribution();
        int calls = 0;
        MsgDistribution.Delegate handler = null;
        // The handler removes itself while it is being dispatched.
        handler = p => { calls++; dist.DelListenter("Build", handler); };
        dist.AddListener("Build", handler);
        // Removing a listener from a name that has none does not throw.
        dist.DelListenter("Item", handler);
        lock (dist._MsgList)
        {
            dist._MsgList.Add(Message("Build", 0));
            dist._MsgList.Add(Message("Build", 0));
        }
        for (int i = 0; i < 4; i++)
        {
            dist.Update();
        }
        // The second Build message found no listener left, so the handler ran once.
        Assert.Equal(1, calls);
        // Removing an already removed handler does not throw either.
        dist.DelListenter("Build", handler);
    }
}
