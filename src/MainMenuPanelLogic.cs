/*
 * Main menu behaviour, called by MainMenuPanelManager, which passes in the view's widgets on each
 * call. Mode-list clicks either load NewPlayerScene directly, or record a scene name, reset the
 * player skin and open the role panel. Nickname entry is checked locally and sent to the server.
 * The reply handler then writes GameMag's nickname, and a coroutine waits on that value before it
 * closes the prompt.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Text.RegularExpressions;

public class MainMenuPanelLogic : MonoBehaviour
{

    /// <summary>
    /// Holds the name last submitted until the server reply arrives, so BackNickName can commit or
    /// clear it.
    /// </summary>
    private string _NickName = string.Empty;

    public void OnClickItem(EventContext eventContext, GList gList)
    {
        // The list is virtual and looping, so the clicked child's index is mapped back to an item
        // index (0 to 3) before the switch.
        int index = gList.GetChildIndex((GObject)eventContext.data);
        switch (gList.ChildIndexToItemIndex(index))
        {
            case 0:
                GameMag._Instant.SetCurrentScene("NewPlayerScene");
                GC.Collect();
                SceneManager.LoadScene("NewPlayerScene");
                break;
            case 1:
                // Mode 1 does nothing at all while _IsCanEnter3V3 is false, and no tip is shown.
                if (GameMag._Instant._IsCanEnter3V3)
                {
                    GameMag._Instant.SetCurrentScene("SampleScene");
                    ObjectsList._Instance.ChangePlayerSkinDefult();
                    LoadChangeRole();
                }
                break;
            case 2:
                GameMag._Instant.SetCurrentScene("SoloOneSampleScene");
                ObjectsList._Instance.ChangePlayerSkinDefult();
                LoadChangeRole();
                break;
            case 3:
                GameMag._Instant.SetCurrentScene("OneAndOneScene");
                ObjectsList._Instance.ChangePlayerSkinDefult();
                LoadChangeRole();
                break;
        }
    }

    public void RenderListItem(int index, GObject obj)
    {
        GButton gButton = obj.asButton;
        // Icons are built from the item index, so items 0 to 3 need Model0 to Model3 in the
        // MainMenu package.
        gButton.icon = "ui://MainMenu/Model" + index;
    }

    public void ShowClothPanel(Controller controller)
    {
        controller.selectedIndex = 0;
        MainMneuUIManager._Instance.ShowClothPanel();
        ObjectsList._Instance.ChangePlayerSkinDefult();
    }

    public void ShowStorePanel(Controller controller, Transition transition)
    {
        controller.selectedIndex = 0;
        MainMneuUIManager._Instance.ShowStorePanel();
        ObjectsList._Instance.ChangePlayerSkinDefult();
    }

    private void LoadChangeRole()
    {
        MainMneuUIManager._Instance.ShowChangeRolePanel();
    }

    public void ShowOptions(bool isShow)
    {
        if (isShow)
        {
            // Showing passes 4 and hiding passes 0. FindObjectOfType searches the scene on every
            // call and returns null when no active OptionsPanelManager exists.
            FindObjectOfType<OptionsPanelManager>().ShowOptionsPanel(4);
        }
        else
        {
            FindObjectOfType<OptionsPanelManager>().ShowOptionsPanel(0);
        }
    }

    public void ShowIntitle(Controller controller)
    {
        controller.selectedIndex = 1;
    }

    public void OnClickIntitleButton(Controller controller, GTextInput gTextField, GTextField username)
    {
        // Empty input and input that matches isSpecialChar each show a tip and send nothing.
        if (!string.IsNullOrEmpty(gTextField.text))
        {
            if (!isSpecialChar(gTextField.text))
            {
                // The reply is routed to BackNickName under the "NickName" protocol. The coroutine
                // starts at once and waits for that reply's effect on GameMag.
                NetEvent._Instant.SendData(BackNickName, "NickName", gTextField.text);
                _NickName = gTextField.text;
                StartCoroutine(SuccessIE(controller, username));
            }
            else
            {
                TipManager._Instance.ShowTip("存在非法字符");
            }
        }
        else
        {
            TipManager._Instance.ShowTip("用户名不能为空");
        }
    }

    private void BackNickName(ProtocolBase protocolBase)
    {
        ProtocolBytes protocol = (ProtocolBytes)protocolBase;
        int start = 0;
        // Reads the protocol name and then an int status from the start of the reply, and start
        // advances after each read. The name is read only to reach the int.
        string protoName = protocol.GetString(start, ref start);
        int valid = protocol.GetInt(start, ref start);
        // On -1 a tip is shown and both nicknames are cleared, so any waiting SuccessIE keeps
        // waiting. Any other value commits the name and sends 3000 coins.
        if (valid==-1)
        {
            TipManager._Instance.ShowTip("昵称已存在");
            _NickName = string.Empty;
            GameMag._Instant._NickName = string.Empty;
        }
        else
        {
            GameMag._Instant._NickName = _NickName;
            ObjectsList._Instance.SendAddCoin(3000);
        }
    }

    private IEnumerator SuccessIE(Controller controller, GTextField username)
    {
        // Each submit starts its own coroutine. After a rejection they keep polling every frame,
        // and the next accepted name lets all of them finish together.
        yield return new WaitUntil(() => { return GameMag._Instant._NickName != string.Empty; });
        controller.selectedIndex = 0;
        username.text = _NickName;
    }

    public bool isSpecialChar(string str)
    {
        // The class holds spaces, brackets and both ASCII and full-width punctuation. One matching
        // character rejects the whole name, e.g. "Tom_1" fails on the underscore.
        Regex reg = new Regex("[ \\[ \\] \\^ \\-_*×――(^)$%~!@#$…&%￥—+=<>《》!！??？:：•`·、。，；,.;\"‘’“”-]");
        return reg.IsMatch(str);
    }
}
