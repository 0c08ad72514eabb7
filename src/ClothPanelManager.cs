/*
 * Connects the outfit panel's view widgets to ClothPanelLogic. Start registers click handlers on
 * the tab, sub-part, save, suit and skill buttons and binds the virtual part list to the full-suit
 * renderer. OnEnable resets the panel to tab 0 and plays the show-in transition each time the
 * panel becomes active. Awake takes the view and logic components from this same GameObject, so
 * both must sit beside this one.
 */
using UnityEngine;
using FairyGUI;
 
/// <summary>
/// 服装面板的入口类（生成界面的显示内容），生成服装信息
/// </summary>
public class ClothPanelManager : MonoBehaviour
{
	//面板的视图类
	private ClothPanelView _View;
	//面板的逻辑类
	private ClothPanelLogic _Logic;
	
	private void Awake()
	{
		_View = GetComponent<ClothPanelView>();
		_Logic = GetComponent<ClothPanelLogic>();
	}

	private void OnEnable()
	{
		ReSetPanel();
		if(_View._ShowIn!=null)
		{
			_View._ShowIn.Play();
		}
	}

	void Start()
	{
		//返回按钮监听
		_View._ReturnBtn.onClick.Add(OnClickReturn);

		//点击大按钮 时出现细化内容
		for (int i = 0; i < _View._Btn.Length; i++)
		{
			// Copies the loop variable so each closure captures its own index instead of the
			// loop's final value.
			int index = i;
			_View._Btn[i].onClick.Add(() =>
			{
				OnClickDownPart(index,true);
			});
		}
		//点击组件
		SetPartList();
		for (int i = 0; i < _View._PartBtn.Length; i++)
		{
			int index = i;
			_View._PartBtn[i].onClick.Add(() =>
			{
				OnClickPart(index);
			});
		}

		//保存服装按钮监听
		_View._SaveClothBtn.onClick.Add(OnClickSaveCloth);
		//换装按钮监听
		for (int i = 0; i < _View._SuitBtn.Length; i++)
		{
			// All suit buttons share one handler because the logic reads the chosen suit from the
			// controller page, not from the button.
			_View._SuitBtn[i].onClick.Add(OnClickSuitButton);
		}
		//将背景置于3D物体后
		_View._Background.z = 2000;
		//查看技能事件
		_View._CheakSkill.onTouchBegin.Add(OnClickSelectItem);
		// The skill text shows only while the button is held: touch begin fills and shows it, and
		// touch end returns the controller to page 0.
		_View._CheakSkill.onTouchEnd.Add(OnClickSelectItemEnd);
	}

	/// <summary>
	/// 设置列表
	/// </summary>
	private void SetPartList()
	{
		// In a virtual list only visible rows are created and reused, which is why the logic
		// converts child indices to item indices on click.
		_View._PartList.SetVirtual();
		_View._PartList.itemRenderer = _Logic.FullSuitItemRenderer;
		_View._PartList.numItems = ObjectsList._Instance._FullSuit._FullSuit.Count;
		_View._PartList.onClickItem.Add(OnClickPartItem);
	}

	/// <summary>
	/// 重置
	/// </summary>
	private void ReSetPanel()
	{
		// Passing false skips the click sound, so reopening the panel is silent. It also resets
		// the path to "0_0" and the list to full suits.
		OnClickDownPart(0, false);
		_View._PartList.scrollPane.SetPercY(0f, false);
		_View._SuitBtnGround.selectedIndex = 0;
		_View._ShowSkillTxt.selectedIndex = 0;
		_View._CheakSkill.selected = false;
	}
	/// <summary>
	/// 返回按钮
	/// </summary>
	private void OnClickReturn()
	{
		AudioManager._Instance.OnClickSoundEffect("Click");
		_Logic.QuitClothPanel(_View._SelectCon);
	}

	/// <summary>
	/// 具体部位(大)按钮
	/// 换装列表，如头发，帽子等
	/// </summary>
	/// <param name="index"></param>
	/// <param name="isclick"></param>
	void OnClickDownPart(int index,bool isclick)
	{
		if(isclick)
		{
			AudioManager._Instance.OnClickSoundEffect("Click");
		}
		_Logic.OnClickDownPart(_View._SelectCon,index,_View._PartBtn,_View._PartList);
	}
	/// <summary>
	/// 点击部件按钮
	/// 具体如某一个头发
	/// </summary>
	/// <param name="index"></param>
	void OnClickPart(int index)
	{
		AudioManager._Instance.OnClickSoundEffect("Click");
		_Logic.OnClickPart(index, _View._PartList);
	}
	/// <summary>
	/// 点击子物体触发跳转
	/// </summary>
	/// <param name="eventContext"></param>
	void OnClickPartItem(EventContext eventContext)
	{
		_Logic.OnClickItem(eventContext, _View._PartList);
	}
	/// <summary>
	/// 保存服装
	/// </summary>
	void OnClickSaveCloth()
	{
		AudioManager._Instance.OnClickSoundEffect("Click");
		//保存频率
		if (RefreshTime._Instance.ClothSave())
		{
			// The save goes ahead only when RefreshTime allows it; otherwise a wait tip is shown
			// and nothing is sent.
			_Logic.OnClickSaveCloth(_View._SuitBtnGround,_View._SelectCon);
		}
		else
		{
			TipManager._Instance.ShowTip("操作频繁，请稍等!");
		}
	}
	/// <summary>
	/// 换装按钮
	/// </summary>
	void OnClickSuitButton()
	{
		_Logic.OnClickSuitButton(_View._SuitBtnGround);
	}
	/// <summary>
	/// 查看武器技能
	/// </summary>
	void OnClickSelectItem()
	{
		_Logic.OnClickSelectItem(_View._CheakSkill, _View._ShowSkillTxt,_View._SkillTxt);
	}
	void OnClickSelectItemEnd()
	{
		_View._ShowSkillTxt.selectedIndex = 0;
	}
}
