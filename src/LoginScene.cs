/*
 * Runs the login screen. Start binds the buttons and inputs by child name and pre-fills the stored
 * values, and the LoginController pages 0, 1 and 2 are reached through the return, first and
 * to-register buttons. Login and register both validate the input, connect if not already
 * connected, and send a ProtocolBytes message of name, user, password and client version. Each
 * reply is handled in a callback that reads the fields in the order they were written. A result of
 * 0 is success and 2 shows the version notice; on a login success the player's data goes into
 * GameMag and ToMainMenu asks for the main menu.
 */
using FairyGUI;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
///登录界面逻辑 
/// </summary>
public class LoginScene : MonoBehaviour
{
	private GComponent _LoginCom;
	private Controller _Con;
	//登录界面下的登录玩家名和密码组件
	private GTextInput _UserNameLogin;
	private GTextInput _PassWordLogin;
	//登录界面下的注册玩家名和密码和确认密码组件
	private GTextInput _UserNameRegist;
	private GTextInput _PassWordRegist;
	private GTextInput _RePassWordRegist;

	private Controller _ShowVersionCon;

	/// <summary>
	/// Handed to GameMag after login to decide whether 3v3 can be entered; nothing in this class
	/// changes it.
	/// </summary>
	private bool _IsEnter3v3 = true;
	/// <summary>
	/// Client version sent with every login and register request. A reply result of 2 shows the
	/// version notice.
	/// </summary>
	private float _Version = 0.4f;
	//服务器地址和端口
	public string _Host = "203.0.113.10";
	public int _Port = 6688;

	private void Start()
	{
		_LoginCom = GetComponent<UIPanel>().ui;
		//初始菜单状态
		_LoginCom.GetChild("FirstBtn").asButton.onClick.Add(OnToLoginButtonClick);
		_LoginCom.GetChild("ToRegistButton").asButton.onClick.Add(OnToRegistButtonButtonClick);
		_LoginCom.GetChild("QuitButton").asButton.onClick.Add(OnQuitButtonClick);
		// The two buttons ReturnButton0 and ReturnButton1 both lead back to page 0.
		for (int i = 0; i < 2; i++)
		{
			_LoginCom.GetChild("ReturnButton" + i).asButton.onClick.Add(OnReturnButtonClick);
		}
		_LoginCom.GetChild("LoginButton").asButton.onClick.Add(OnLoginButtonClick);
		_LoginCom.GetChild("RegistButton").asButton.onClick.Add(OnRegistButtonClick);
		_Con = _LoginCom.GetController("LoginController");
		//用户名和密码
		_UserNameLogin = _LoginCom.GetChild("UserNameLogin").asTextInput;
		_PassWordLogin = _LoginCom.GetChild("PassWordLogin").asTextInput;
		_UserNameRegist = _LoginCom.GetChild("UserNameRegist").asTextInput;
		_PassWordRegist = _LoginCom.GetChild("PassWordRegist").asTextInput;
		_RePassWordRegist = _LoginCom.GetChild("RePassWordRegist").asTextInput;
		//读取储存的值
		if (PlayerPrefs.HasKey("name"))
		{
			_UserNameLogin.text = PlayerPrefs.GetString("name");
		}
		// A value stored under this key is still loaded into the field. OnLoginButtonClick deletes
		// the key once a login request gets past the connection step.
		if (PlayerPrefs.HasKey("password"))
		{
			_PassWordLogin.text = PlayerPrefs.GetString("password");
		}
		//显示版本控制器
		_ShowVersionCon = _LoginCom.GetController("ShowVersion");
	}
	/// <summary>
	/// 显示版本提示
	/// </summary>
	/// <param name="index"></param>
	public void ShowVersionIE(int index)
	{
		// Both the login and the register replies call this with 1 when their result is 2.
		_ShowVersionCon.selectedIndex = index;
	}

	/// <summary>
	/// 登录按钮
	/// </summary>
	private void OnLoginButtonClick()
	{
		// Both empty checks always run, so a single tip can list every missing field.
		string msg = string.Empty;
		//用户名为空
		if (string.IsNullOrEmpty(_UserNameLogin.text))
		{
			msg += "用户名不能为空；";
		}
		//密码为空
		if (string.IsNullOrEmpty(_PassWordLogin.text))
		{
			msg += "密码不能为空；";
		}
		//两个必有值都未满足
		if (msg != string.Empty)
		{
			AudioManager._Instance.OnClickSoundEffect("Click");
			TipManager._Instance.ShowTip(msg);
			return;
		}
		//检测当前连接状态
		if (NetMgr._SrvConn._Status != Connection.Status.Connected)
		{
			// The connection is only opened when it is not already connected. If the connect
			// fails, the method stops before the name is saved or anything is sent.
			NetMgr._SrvConn._Protocol = new ProtocolBytes();
			//Connect(IP，端口)
			if (!(NetMgr._SrvConn.Connect(_Host, _Port)))
			{
				AudioManager._Instance.OnClickSoundEffect("Click");
				TipManager._Instance.ShowTip("连接服务器失败！");
				return;
			}
		}
		//储存登录的user; the password is not kept, and one that an earlier login kept is removed
		PlayerPrefs.SetString("name", _UserNameLogin.text);
		PlayerPrefs.DeleteKey("password");
		//消息组合
		ProtocolBytes protocol = new ProtocolBytes();
		//消息名字
		protocol.AddString("Login");
		//内容 user
		protocol.AddString(_UserNameLogin.text);
		//内容 password
		protocol.AddString(_PassWordLogin.text);
		//内容 version
		protocol.AddFloat(_Version);

		//发送已组合的消息, 执行成功返回回调(发回的消息)
		NetMgr._SrvConn.Send(protocol, OnLoginBack);

	}

	/// <summary>
	/// 处理服务器返回的登录信息
	/// </summary>
	/// <param name="protocol"></param>
	public void OnLoginBack(ProtocolBase protocol)
	{
		// Fields must be read in the order the reply wrote them. Each Get call advances start
		// through ref, so reading one out of order misaligns every later field.
		ProtocolBytes proto = (ProtocolBytes)protocol;
		//默认开始点
		int start = 0;
		//得到服务器消息 消息名
		string protoType = proto.GetString(start, ref start);
		//消息结果
		int result = proto.GetInt(start, ref start);
		//玩家金币
		int money = proto.GetInt(start, ref start);
		//玩家是否购买了角色名
		int isName = proto.GetInt(start, ref start);
		//玩家角色名
		string playerName = proto.GetString(start, ref start);
		//玩家最后一次登录时间
		int lastDay = proto.GetInt(start, ref start);

		//登录结果 成功
		if (result == 0)
		{
			//显示登录成功的消息
			TipManager._Instance.ShowTip("登录成功！");
			//把玩家ID储存到游戏中心
			GameMag._Instant._Id = _UserNameLogin.text;
			GameMag._Instant._Money = money;
			// The nickname is taken only when isName is 1; otherwise GameMag keeps whatever
			// nickname it already had.
			if (isName == 1)
			{
				GameMag._Instant._NickName = playerName;
			}
			GameMag._Instant._LastDay = lastDay;

			ToMainMenu();
		}
		else if (result == 2)//版本低
		{
			AudioManager._Instance.OnClickSoundEffect("Click");
			ShowVersionIE(1);
		}
		else
		{
			AudioManager._Instance.OnClickSoundEffect("Click");
			TipManager._Instance.ShowTip("用户名或密码错误,请重新输入。");
		}

	} 

	/// <summary>
	/// 注册按钮
	/// </summary>
	private void OnRegistButtonClick()
	{
		// Unlike login, the click sound here plays before validation, so it sounds on every press.
		AudioManager._Instance.OnClickSoundEffect("Click");
		string msg = string.Empty;
		//用户名和密码以及确认密码是否为空
		if (string.IsNullOrEmpty(_UserNameRegist.text))
		{
			msg += "用户名不能为空；";
		}
		if (string.IsNullOrEmpty(_PassWordRegist.text))
		{
			msg += "密码不能为空；";
		}
		// Two empty password fields are equal and skip this message; the empty check above still
		// reports them.
		if (_PassWordRegist.text != _RePassWordRegist.text)
		{
			msg += "密码不一致；";
		}
		// The pattern accepts only ASCII letters and digits and needs at least one character, so
		// an empty name also fails here. For example "abc12" passes and "ab_1" fails.
		if (!IsNumAndEnCh(_UserNameRegist.text) || !IsNumAndEnCh(_PassWordRegist.text))
		{
			msg += "存在非法字符；";
		}
		// A string with a character in the range that checkString tests already fails the
		// letters-and-digits check, so these two checks only add a more specific message on top.
		if (checkString(_UserNameRegist.text))
		{
			msg += "用户名不能有中文；";
		}
		if (checkString(_PassWordRegist.text))
		{
			msg += "密码不能有中文；";
		}
		//以上信息有一个不完整，则跳出注册
		if (msg != string.Empty)
		{
			TipManager._Instance.ShowTip(msg);
			return;
		}
		//检测网络连接是否正常
		if (NetMgr._SrvConn._Status != Connection.Status.Connected)
		{
			NetMgr._SrvConn._Protocol = new ProtocolBytes();
			if (!(NetMgr._SrvConn.Connect(_Host, _Port)))
			{
				TipManager._Instance.ShowTip("连接服务器失败！");
				return;
			}
		}
		//注册消息组合
		ProtocolBytes protocol = new ProtocolBytes();
		//消息名
		protocol.AddString("Register");
		//内容 user
		protocol.AddString(_UserNameRegist.text);
		//内容 password
		protocol.AddString(_PassWordRegist.text);
		//内容 version
		protocol.AddFloat(_Version);
		//发送已组合的消息, 执行成功返回回调(发回的消息)
		NetMgr._SrvConn.Send(protocol, OnRegisterBack);
	}
	/// <summary>
	/// 处理服务器返回的注册信息
	/// </summary>
	/// <param name="protocol"></param>
	private void OnRegisterBack(ProtocolBase protocol)
	{
		string msg = string.Empty;
		//默认开始点
		int start = 0;
		// Only the message name and the result are read from a register reply.
		ProtocolBytes proto = (ProtocolBytes)protocol;
		//获取消息名
		string protoName = proto.GetString(start, ref start);
		//获取注册的结果
		int result = proto.GetInt(start, ref start);
		//注册成功
		if (result == 0)
		{
			msg = "注册成功！";
			//注册返回登录界面
			_Con.selectedIndex = 0;
		}
		else if (result == 2)
		{
			// The version notice replaces the tip, so no message is shown for this result.
			ShowVersionIE(1);
			return;
		}
		else
		{
			msg = "用户名已存在！";
		}
		//显示注册状态信息
		TipManager._Instance.ShowTip(msg);
	}

	#region 注册账号检测非法文字
	/// <summary>
	/// 密码字母数字检验（非中文的所有字符）
	/// </summary>
	/// <param name="input"></param>
	/// <returns></returns>
	public static bool IsNumAndEnCh(string input)
	{
		// A new Regex is built on each call; because of the + in the pattern, empty input returns
		// false.
		string pattern = "^[A-Za-z0-9]+$";
		Regex regex = new Regex(pattern);
		return regex.IsMatch(input);
	}
	/// <summary>
	/// 是否为中文字符检测
	/// </summary>
	/// <param name="c"></param>
	/// <returns></returns>
	public bool isChinese(char c)  //是中文字返回真
	{
		//根据字符的Unicode码判断其是否为汉字
		return c >= 0x4E00 && c <= 0x9FA5;
	}
	/// <summary>
	/// 字符串的里有中文字符
	/// </summary>
	/// <param name="str"></param>
	/// <returns></returns>
	public bool checkString(string str) // 字符串中含有一个中文字返回真
	{
		//把字符串转为字符数组
		char[] ch = str.ToCharArray();

		//判断字符串是否为空
		if (str != null)
		{
			//遍历该字符数组
			for (int i = 0; i < ch.Length; i++)
			{
				//如果该字符数组中存在中文字符
				if (isChinese(ch[i]))
				{
					// Returns at the first character in the range, e.g. "ab中" returns true at
					// index 2.
					return true;
				}
			}
		}
		// An empty string, or a string with no character in the range, gives false.
		return false;
	}
	#endregion

	//登录成功后进入主菜单操作
	public void ToMainMenu()
	{
		// Requests the owned goods before leaving the login screen.
		ObjectsList._Instance.SendPlayerHasGoods ();
		//是否可以进入3V3
		GameMag._Instant.SetIsCanEnter3V3(_IsEnter3v3);
		// Calls any method named LoadMenu on this object or its ancestors; CreateLogin defines one
		// that loads the main menu scene.
		SendMessageUpwards("LoadMenu");
	}

	/// <summary>
	/// 登录到注册界面
	/// </summary>
	private void OnToLoginButtonClick()
	{
		AudioManager._Instance.OnClickSoundEffect("Click");
		_Con.selectedIndex = 1;
	}
	/// <summary>
	/// 注册到输入界面
	/// </summary>
	private void OnToRegistButtonButtonClick()
	{
		AudioManager._Instance.OnClickSoundEffect("Click");
		_Con.selectedIndex = 2;
	}
	/// <summary>
	/// 返回初始界面
	/// </summary>
	private void OnReturnButtonClick()
	{
		AudioManager._Instance.OnClickSoundEffect("Click");
		_Con.selectedIndex = 0;
	}
	/// <summary>
	/// 退出游戏按钮
	/// </summary>
	private void OnQuitButtonClick() 
	{
		AudioManager._Instance.OnClickSoundEffect("Click");
		// Application.Quit has no effect when running in the editor.
		Application.Quit();
	}
}
