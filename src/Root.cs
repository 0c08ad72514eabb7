/*
 * Sets up FairyGUI's common package, a default font and a 60 fps target at startup. Each frame it
 * drives NetMgr.Update, which dispatches queued messages and checks the heartbeat.
 */
using FairyGUI;
using UnityEngine;

public class Root : MonoBehaviour
{
    private void Awake()
    {
        //添加引用配置 Common页面
        UIPackage.AddPackage("FGUI/Common");
        //修改配置文件信息。默认字体
        UIConfig.defaultFont = "FZCuYuan";
        //设置目标帧率为每秒60帧
        Application.targetFrameRate = 60;
    }
    void Start()
    {
       
    }
    private void CheckVerion()
    {

    }
    private void Update()
    {
        NetMgr.Update();
    }
    /// <summary>
    /// 游戏退出的时候调用
    /// </summary>
    void OnApplicationQuit()
    {
        // Send skips this unless the connection is in the Connected state.
        ProtocolBytes protocol = new ProtocolBytes();
        protocol.AddString("Logout");
        NetMgr._SrvConn.Send(protocol);
    }
    
    void RecvLogout( ProtocolBase protocolBase)
    {

    }
}
