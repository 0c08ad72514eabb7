/*
 * Static publish/subscribe hub that stores handlers per message-type string as one multicast
 * delegate. SendMsg invokes whatever is registered for that type synchronously, in the order the
 * handlers were added.
 */
using System.Collections.Generic;


public class ClientEvent
{
    //事件处理回调delegate
    public delegate void DelMsgHandler(Msg msg);

    //消息事件键值对关系
    static Dictionary<string, DelMsgHandler> mDicMsgs = new Dictionary<string, DelMsgHandler>();


    /// <summary>
    /// 添加事件处理
    /// </summary>
    /// <param name="msgType">消息类型</param>
    /// <param name="handler">事件处理回调</param>
    public static void AddListener(string msgType, DelMsgHandler handler)
    {
        if (null == mDicMsgs)
        {
            mDicMsgs = new Dictionary<string, DelMsgHandler>();
        }
        if (!mDicMsgs.ContainsKey(msgType))
        {
            // Seeding the key with null lets the += below combine the first handler with nothing.
            // Adding the same handler twice makes it run twice per message.
            mDicMsgs.Add(msgType, null);
        }
        mDicMsgs[msgType] += handler;
    }



    /// <summary>
    /// 解除事件处理
    /// </summary>
    /// <param name="msgType"></param>
    /// <param name="handler"></param>
    public static void RemoveListener(string msgType, DelMsgHandler handler)
    {
        if (null != mDicMsgs && mDicMsgs.ContainsKey(msgType))
        {
            // Removes one registration of the handler. The key stays, possibly holding null, which
            // SendMsg then skips.
            mDicMsgs[msgType] -= handler;
        }
    }

    public static void ClearAllListeners()
    {
        if (null != mDicMsgs)
        {
            mDicMsgs.Clear();
        }
    }

    /// <summary>
    /// 发布消息
    /// </summary>
    /// <param name="msgType">消息类型</param>
    /// <param name="msg">消息体</param>
    public static void SendMsg(string msgType, Msg msg)
    {
        DelMsgHandler del = null;
        if ((null != mDicMsgs) && (mDicMsgs.TryGetValue(msgType, out del)))
        {
            if (del != null)
            {
                // An exception thrown by one handler stops the handlers after it from running.
                del(msg);
            }
        }
    }
}
