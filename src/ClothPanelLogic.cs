/*
 * Drives the outfit panel by combining a category tab index and a sub-part button index into a
 * path string such as "1_2". That path picks the list's item renderer and count, and later decides
 * which ObjectsList change method receives a clicked item's index together with the panel's
 * PlayerOptions. OnClickDownPart and OnClickPart write the path and OnIndexBack reads it, so a
 * category has to be selected before item clicks do anything. Saving first asks ObjectsList for
 * the names of unowned pieces and sends the outfit only when that text is empty. Icon rendering is
 * forwarded to ObjectsList.
 */
using UnityEngine;
using FairyGUI;
using System;

/// <summary>
/// 服装面板的逻辑类（数据处理），处理界面要显示的信息数据
/// </summary>
public class ClothPanelLogic : MonoBehaviour
{
	/// <summary>
	/// The selected category tab; it is the first half of every _PartPath value.
	/// </summary>
	private int _PartIndex = 0;
	/// <summary>
	/// Key of the form "category_part", e.g. tab 3 with part button 1 gives "3_1". It stays null
	/// until a category is chosen, and while null OnIndexBack matches no case.
	/// </summary>
	private string _PartPath;
	/// <summary>
	/// Unowned-item text from the last save check; an empty string means every worn piece is owned.
	/// </summary>
	private string _IsOwn = string.Empty;

	//面板的服装控制类
	private PlayerOptions _PlayerOptions;

	#region 服装信息处理
	public void Awake()
	{
		// Every change and save call passes this PlayerOptions, taken from the first player held
		// by the main menu manager, so the panel only ever edits that player.
		_PlayerOptions = MainMneuUIManager._Instance._Player[0].GetComponentInChildren<PlayerOptions>();
	}

	public void QuitClothPanel(Controller controller)
	{
		// Resetting the caller's controller to page 0 makes the panel reopen on its first page.
		controller.selectedIndex = 0;
		MainMneuUIManager._Instance.ShowMainMenuPanel();
	}

	/// <summary>
	/// 点击大按钮切换功能函数
	/// </summary>
	/// <param name="itemindex"></param>
	/// <param name="gList"></param>
	public void OnClickDownPart(Controller controller, int index, GButton[] gButtons, GList gList)
	{
		controller.selectedIndex = index;
		// ShowPartText retitles the sub-buttons and binds the list to the tab's first part. The
		// path is then set to "index_0" so item clicks map to that same part, e.g. index 1 gives
		// "1_0" and the hair list.
		ShowPartText(gButtons, index,gList);
		_PartIndex = index;
		_PartPath = _PartIndex + "_0";
		// Scrolls to the top without animation because the list content has just been replaced.
		gList.scrollPane.SetPercY(0, false);
		gButtons[0].selected = true;
	}

	/// <summary>
	/// 点击各个部件
	/// </summary>
	/// <param name="index"></param>
	public void OnClickPart(int index,GList gList)
	{
		gList.scrollPane.SetPercY(0f, false);
		// Any combination not listed below, e.g. "2_1", leaves the list as it was, but the path
		// still changes, and OnIndexBack then matches nothing for later item clicks.
		_PartPath = _PartIndex + "_" + index;
		// Each case maps a path to a RefreshItemRenderer list id. OnIndexBack matches the same
		// path strings, so the two switches have to stay in step.
		switch (_PartPath)
		{
			case "0_0":
				RefreshItemRenderer(7, gList);
				break;
			case "1_0":
				RefreshItemRenderer(0, gList);
				break;
			case "1_1":
				RefreshItemRenderer(1, gList);
				break;
			case "1_2":
				RefreshItemRenderer(2, gList);
				break;
			case "2_0":
				RefreshItemRenderer(3, gList);
				break;
			case "3_0":
				RefreshItemRenderer(4, gList);
				break;
			case "3_1":
				RefreshItemRenderer(6, gList);
				break;
			case "4_0":
				RefreshItemRenderer(5, gList);
				break;
		}
	}

	/// <summary>
	/// 点击列表的显示部件 
	/// 得到index，以使效果能够实现
	/// </summary>
	/// <param name="eventContext"></param>
	public void OnClickItem(EventContext eventContext, GList gList)
	{
		GObject g = (GObject)eventContext.data;
		// The clicked object is a child of a virtual list, whose child positions differ from data
		// positions. ChildIndexToItemIndex turns the child position back into the index in the
		// bound data list.
		int i = gList.GetChildIndex(g);
		int itemindex = gList.ChildIndexToItemIndex(i);
		OnIndexBack(itemindex);
	}

	/// <summary>
	/// 保存服装
	/// </summary>
	public void OnClickSaveCloth(Controller controller,Controller controller1)
	{
		// NotOwnName returns text naming the pieces the player does not own; an empty string means
		// all are owned.
		_IsOwn = ObjectsList._Instance.NotOwnName(_PlayerOptions);

		if (_IsOwn == string.Empty)
		{
			// The suit slot saved is the suit controller's selected page. After sending, the panel
			// closes through the second controller.
			ObjectsList._Instance.NetSendPlayerCloth(controller.selectedIndex, _PlayerOptions);
			QuitClothPanel(controller1);
			TipManager._Instance.ShowTip("服装保存成功!");
		}
		else
		{
			TipManager._Instance.ShowTip(_IsOwn + "\n还未购买");
		}
	}
	/// <summary>
	/// 点击按钮换装
	/// </summary>
	/// <param name="controller"></param>
	public void OnClickSuitButton(Controller controller)
	{
		// Suit controller pages 0 to 3 each pick a preset, and any other page changes nothing.
		switch (controller.selectedIndex)
		{
			case 0:
				ObjectsList._Instance.ChangeSuitDefult(_PlayerOptions);
				break;
			case 1:
				ObjectsList._Instance.ChangeSuitOne(_PlayerOptions);
				break;
			case 2:
				ObjectsList._Instance.ChangeSuitTwo(_PlayerOptions);
				break;
			case 3:
				ObjectsList._Instance.ChangeSuitThree(_PlayerOptions);
				break;
		}
	}
	/// <summary>
	/// 点击查看武器技能
	/// </summary>
	/// <param name="gButton"></param>
	/// <param name="controller"></param>
	/// <param name="gTextField"></param>
	public void OnClickSelectItem(GButton gButton, Controller controller,GTextField[] gTextField)
	{
		// Unity appends "(Clone)" to the names of instantiated objects, so the text before the
		// first '(' is taken, e.g. "Sword(Clone)" gives "Sword". That bare name is then looked up
		// among the owned weapons.
		string weapon = _PlayerOptions._PlayerParts._Weapon.name.Split('(')[0];
		int index = ObjectsList._Instance._OwnCloth._Weapon.FindIndex(a => a.Equals(weapon));
		// A weapon that is not in the owned list leaves both the texts and the controller
		// unchanged.
		if(index<0)
		{
			return;
		}
		for (int i = 0; i < gTextField.Length; i++)
		{
			// Each field i gets the description keyed by the weapon name and by i as a string, so
			// the order of the fields decides which entry appears where.
			gTextField[i].text = Sys._Instance.LoadSkillDescription(ObjectsList._Instance._OwnCloth._Weapon[index],i.ToString());
		}
		// Page 1 shows the skill texts; the manager sets the page back to 0 when the touch ends.
		controller.selectedIndex = 1;
	}
	#endregion

	#region 生成服装icon
	/// <summary>
	/// 生成武器的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void WeaponItemRenderer(int index, GObject gObject)
	{
		// Each renderer in this region matches the signature of a FairyGUI list item renderer, so
		// RefreshItemRenderer can assign it, and each forwards to the ObjectsList method of the
		// same name.
		ObjectsList._Instance.WeaponItemRenderer(index, gObject);
	}
	/// <summary>
	/// 生成帽子的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void HatItemRenderer(int index, GObject gObject)
	{
		ObjectsList._Instance.HatItemRenderer(index, gObject);
	}
	/// <summary>
	/// 生成头发的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void HairItemRenderer(int index, GObject gObject)
	{
		ObjectsList._Instance.HairItemRenderer(index, gObject);
	}
	/// <summary>
	/// 生成脸部的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void FaceItemRenderer(int index, GObject gObject)
	{
		ObjectsList._Instance.FaceItemRenderer(index, gObject);
	}
	/// <summary>
	/// 生成上衣的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void ClothItemRenderer(int index, GObject gObject)
	{
		ObjectsList._Instance.ClothItemRenderer(index, gObject);
	}
	/// <summary>
	/// 生成套装的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void FullSuitItemRenderer(int index,GObject gObject)
	{
		ObjectsList._Instance.FullSuitItemRenderer(index, gObject);
	}
	/// <summary>
	/// 生成背部配饰项目的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void BackAccItemRenderer(int index, GObject gObject)
	{
		ObjectsList._Instance.BackAccItemRenderer(index, gObject);
	}
	/// <summary>
	/// 生成头顶配饰项目索引的icon
	/// </summary>
	/// <param name="index"></param>
	/// <param name="gObject"></param>
	public void OverAccItemRenderer(int index, GObject gObject)
	{
		ObjectsList._Instance.OverAccItemRenderer(index, gObject);
	}
	#endregion

	private void ChangeWeapon(int itemindex)
	{
		ObjectsList._Instance.ChangeWeapon(itemindex,_PlayerOptions);
	}
	private void ChangeSkin(int itemindex)
	{
		ObjectsList._Instance.ChangeSkin(itemindex, _PlayerOptions);
	}
	private void ChangeFullSuit(int itemindex)
	{
		ObjectsList._Instance.ChangeFullSuit(itemindex, _PlayerOptions);
	}
	private void ChangeFace(int itemindex)
	{
		ObjectsList._Instance.ChangeFace(itemindex, _PlayerOptions);
	}
	private void ChangeHair(int itemindex)
	{
		ObjectsList._Instance.ChangeHair(itemindex, _PlayerOptions);
	}
	private void ChangeHat(int itemindex)
	{
		ObjectsList._Instance.ChangeHat(itemindex, _PlayerOptions);
	}
	private void ChangeBackAcc(int itemindex)
	{
		ObjectsList._Instance.ChangeBackAcc(itemindex, _PlayerOptions);
	}
	private void ChangeOverHeadAcc(int itemindex)
	{
		ObjectsList._Instance.ChangeOverHeadAcc(itemindex, _PlayerOptions);
	}
	private void ChangeArmRUAccAcc(int itemindex)
	{
	}

	/// <summary>
	/// Sets titles only on as many sub-buttons as the tab uses, then binds the list to that tab's
	/// first part. Buttons that are not retitled keep their earlier titles.
	/// </summary>
	private void ShowPartText(GButton[] gButtons, int index,GList gList)
	{
		switch (index)
		{
			case 0:
				gButtons[0].title = "套装";
				RefreshItemRenderer(7, gList);
				break;
			case 1:
				gButtons[0].title = "发型";
				gButtons[1].title = "帽子";
				gButtons[2].title = "表情";
				RefreshItemRenderer(0, gList);
				break;
			case 2:
				gButtons[0].title = "衣服";
				RefreshItemRenderer(3, gList);
				break;
			case 3:
				gButtons[0].title = "头饰";
				gButtons[1].title = "配饰";
				RefreshItemRenderer(4, gList);
				break;
			case 4:
				gButtons[0].title = "武器";
				RefreshItemRenderer(5, gList);
				break;
		}
	}
	/// <summary>
	/// List ids are 0 hair, 1 hat, 2 face, 3 skin, 4 over-head accessory, 5 weapon, 6 back
	/// accessory and 7 full suit; any other id leaves the list unchanged. The renderer is assigned
	/// before numItems because setting numItems makes the list render with whatever renderer it
	/// currently has. Counts come from the owned lists, except that the full suit count comes from
	/// _FullSuit.
	/// </summary>
	public void RefreshItemRenderer(int i, GList gList)
	{
		switch (i)
		{
			case 0:
				gList.itemRenderer = HairItemRenderer;
				gList.numItems = ObjectsList._Instance._OwnCloth._Hair.Count;
				break;
			case 1:
				gList.itemRenderer = HatItemRenderer;
				gList.numItems = ObjectsList._Instance._OwnCloth._Hat.Count;
				break;
			case 2:
				gList.itemRenderer = FaceItemRenderer;
				gList.numItems = ObjectsList._Instance._OwnCloth._Face.Count;
				break;
			case 3:
				gList.itemRenderer = ClothItemRenderer;
				gList.numItems = ObjectsList._Instance._OwnCloth._Skin.Count;
				break;
			case 4:
				gList.itemRenderer = OverAccItemRenderer;
				gList.numItems = ObjectsList._Instance._OwnCloth._OverAcc.Count;
				break;
			case 5:
				gList.itemRenderer = WeaponItemRenderer;
				gList.numItems = ObjectsList._Instance._OwnCloth._Weapon.Count;
				break;
			case 6:
				gList.itemRenderer = BackAccItemRenderer;
				gList.numItems = ObjectsList._Instance._OwnCloth._BackAcc.Count;
				break;
			case 7:
				gList.itemRenderer = FullSuitItemRenderer;
				gList.numItems = ObjectsList._Instance._FullSuit._FullSuit.Count;
				break;
		}
	}
	private void OnIndexBack(int itemindex)
	{
		// Path "3_1" goes through ChangeOtherAcc, which checks the accessory's type prefix before
		// changing anything.
		switch (_PartPath)
		{
			case "0_0":
				ChangeFullSuit(itemindex);
				break;
			case "1_0":
				ChangeHair(itemindex);
				break;
			case "1_1":
				ChangeHat(itemindex);
				break;
			case "1_2":
				ChangeFace(itemindex);
				break;
			case "2_0":
				ChangeSkin(itemindex);
				break;
			case "3_0":
				ChangeOverHeadAcc(itemindex);
				break;
			case "3_1":
				ChangeOtherAcc(itemindex);
				break;
			case "4_0":
				ChangeWeapon(itemindex);
				break;
		}
	}
	private void ChangeOtherAcc(int itemindex)
	{
		// Item 0 goes straight to ChangeBackAcc without its name being read. Other items are
		// routed by the text before the first '_' in their back-accessory name, e.g. "BackAcc_2"
		// gives "BackAcc". An "ArmRUAcc" prefix or any other prefix causes no change.
		if (itemindex == 0)
		{
			ChangeBackAcc(itemindex);
			return;
		}
		string type = ObjectsList._Instance._OwnCloth._BackAcc[itemindex].Split('_')[0];
		switch (type)
		{
			case "BackAcc":
				ChangeBackAcc(itemindex);
				break;
			case "ArmRUAcc":
				break;
		}
	}
}
