/*
 * Opens and closes the options panel and handles leaving a battle. Opening and closing set the
 * page of a FairyGUI controller and pass true or false, under the key "Options", to the player's
 * move, shoot and rotation lists. Leaving depends on the current scene. The solo scene clears the
 * object pool and loads MainMenu at once. The other scenes send a network request, and the
 * matching reply handler loads MainMenu only when the reply's result is zero. The slider handler
 * turns a slider value into a volume and a percent label.
 */
using System;
using UnityEngine;
using FairyGUI;
public class OptionPanelLogic : MonoBehaviour
{
    /// <summary>
    /// Set to true only when a leave reply has result 0. OptionsPanelManager reads and resets it.
    /// </summary>
    public bool _IsLeaveF = false;
    /// <summary>
    /// Passes true under the "Options" key, and every quit overload passes false under the same
    /// key, so show and quit calls should be paired.
    /// </summary>
    public void ShowOptionsPanel(Controller controller,int index){
        controller.selectedIndex = index;
        if(GameMag._Instant._RoleObj != null){
            GameMag._Instant._RoleObj.GetComponent<Player>().CanMoveList(true,"Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanShootList(true,"Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanRotationList(true,"Options");
        }
    }
    public void QuitOptionsPanel(Transition showout,Controller controller){
        // The page goes back to 0 only after the ShowOut transition ends, but the player lists are
        // updated at once.
        showout.Play(()=>{controller.selectedIndex = 0;});
        
        if(GameMag._Instant._RoleObj != null){
            GameMag._Instant._RoleObj.GetComponent<Player>().CanMoveList(false,"Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanShootList(false,"Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanRotationList(false,"Options");
        }
    }
    /// <summary>
    /// This overload has no animation. The manager calls it just before leaving a battle, so the
    /// page is already reset when the scene changes.
    /// </summary>
    public void QuitOptionsPanel(Controller controller){
        controller.selectedIndex = 0;
        
        if(GameMag._Instant._RoleObj != null){
            GameMag._Instant._RoleObj.GetComponent<Player>().CanMoveList(false,"Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanShootList(false,"Options");
            GameMag._Instant._RoleObj.GetComponent<Player>().CanRotationList(false,"Options");
        }
    }
    public void OnQuitBattleClick(){
        // The OneSample scene sends a server notice; the pool is cleared, the timers stopped and
        // the scene changed only when the reply accepts.
        if(GameMag.SelectScene() == GameMag._OneSampleScene){
            GC.Collect();
            // The method is passed as the reply callback, so OneLeaveFirghtBack runs when the
            // server answers.
            NetEvent._Instant.SendData(OneLeaveFirghtBack,new object[]{"LeaveOneFirght"});
        }else if (GameMag.SelectScene() == GameMag._SoloOneSampleScene)
        {     
            // The solo scene waits for no server reply, so the pool is emptied and the scene
            // changed right here.
            ObjectPool.GetInstance().DestroyAll(); 
            ObjectPool.GetInstance()._Pools.Clear();
            GC.Collect(); 
            SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
        }else{
            GC.Collect();
            NetEvent._Instant.SendData(OnLeavFirghtBack,new object[]{"LeaveFirght"});
        }
    }
    public void OneLeaveFirghtBack(ProtocolBase protocolBase){
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        // Each read moves start forward by ref, so the fields must be read in the order they were
        // sent. The proto name and user name are read only to get past them to the result.
        string protoName = protocol.GetString(start,ref start);
        string userName = protocol.GetString(start,ref start);
        int result = protocol.GetInt(start,ref start);
        if(result == 0){//设置表明退出游戏 后续会销毁游戏相关类
            _IsLeaveF = true;
            ObjectPool.GetInstance().DestroyAll();
            ObjectPool.GetInstance()._Pools.Clear();
            // Unlike OnLeavFirghtBack, this handler also empties the pool and stops the timers
            // before loading the scene.
            OneBattleManager.timers.Stop();
            GC.Collect();
            SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
        }
    }
    public void OnLeavFirghtBack(ProtocolBase protocolBase){
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        string protoName = protocol.GetString(start, ref start);
        string userName = protocol.GetString(start, ref start);
        int result = protocol.GetInt(start, ref start);
        if(result == 0){//设置表明退出游戏 后续会销毁游戏相关类
            _IsLeaveF = true;
            SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
        }
    }
    public void OnLeaveNewFirght(){
        SMGameEnvironment.Instance.SceneManager.LoadScreen("MainMenu");
    }
    public void OnChangeSlider(GSlider gSlider,int index,GTextField gTextField){
        // The value is divided by 100 for the volume. For example, 75 becomes 0.75, and the label
        // shows "75%". The int cast truncates, so 37.6 shows "37%".
        double value = gSlider.value / 100;
        gTextField.text = (int)gSlider.value + "%";
        AudioManager._Instance.SetVolume(index,(float)value);
    }
}
