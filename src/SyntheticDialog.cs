/*
 * Lets the player pick five material items from the inventory and asks the game server to combine
 * them into one new item. SetData picks the item whose category, gear or accessory, decides which
 * pool of materials is offered. Start then builds the slots, the filter menu and the scrollable
 * list. Clicking a listed item moves it from m_itemList into m_useItemList and a slot, clicking a
 * slot moves it back, and every change runs UIReflash to redraw the slots, the list, the
 * expected-result preview and the button. Composing checks gold, then warns about socketed runes
 * and enhanced items, then sends one request whose reply updates the inventory and shows the
 * reward.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

public class SyntheticDialog : DialogComponent, ForgeLinker
{
	#region attach animation clip
	private const string Syntheticnormal_Animation = "Syntheticnormal_Animation";
	private const string SyntheticChoice_Animation = "SyntheticChoice_Animation";
	private const string SyntheticRandom_Animation = "SyntheticRandom_Animation";
	private const string SyntheticText_Animation = "SyntheticText_Animation";
	#endregion
	
	public ForgeMenuBar m_forgeMenubarPrefab;
	private ForgeMenuBar m_forgeMenuBar;

	[HeaderAttribute("Synthetic")]
	public InventoryEquipSlot m_InventoryEquipSlotPrefeb;
	public GameObject[] m_materialSlots;
	public GameObject[] m_minusButtonGOs;
	public UISprite m_resultSprite;
	public UILabel m_resultLabel;
	public GameObject[] m_resultIcons;
	public UILabel m_costLabel;
	public UIButton m_syntheticButton;
	public Animation m_expectAnim;
	public Animation m_expectTextAnim;
	public UILabel m_shopButtonLabel;

	[HeaderAttribute("Inven")]
	public InventoryRenderer m_ownedInventoryItemRendererPrefab;
	public UIScrollView m_itemScrollView;
	public UIWrapContentEx m_uiWrapContentExForCreate;
	public DropDownMenu m_dropDownMenu;	
	[HeaderAttribute("BG")]
	public UITextureLoaderFromAssetBundle m_BGTextureLoader;

	private ItemType	m_selectFillerType;
	/// <summary>
	/// Number of materials one compose needs; the button, the preview and the click handler all
	/// test against it.
	/// </summary>
	private const int SyntheticCount = 5;

	/// <summary>
	/// Item passed to SetData; IsGear reads it, so it must be set before Start runs or
	/// GetMaterialList fails on a null item.
	/// </summary>
	private InventoryItem m_selectedItem;
	private InventoryItem m_rewardInventoryItem;
	private bool IsGear
	{
		get { return ItemTypeHelper.IsInCategory(m_selectedItem.Info.Category, ItemCategory.Gear); }
	}

	/// <summary>
	/// Candidate materials shown in the scroll view; an item is in this list or in m_useItemList,
	/// never both.
	/// </summary>
	private readonly List<InventoryItem> m_itemList = new List<InventoryItem>();
	/// <summary>
	/// Chosen materials in click order; index i is drawn in slot i and sent in that order to the
	/// server.
	/// </summary>
	private readonly List<InventoryItem> m_useItemList = new List<InventoryItem>();
	private readonly List<InventoryEquipSlot> m_useEquipSlotList = new List<InventoryEquipSlot>();

	#region for boomerang packet
	/// <summary>
	/// True while a compose request is in flight, so a second click cannot send a duplicate
	/// request.
	/// </summary>
	private bool m_isSignalling;
	#endregion


	#region mono method
	/// <summary>
	/// Subscribes here and unsubscribes in OnDestroy; without the pair the inventory manager would
	/// keep a delegate to a destroyed dialog.
	/// </summary>
	private void Awake()
	{
		OnAttachEvent();
		m_BGTextureLoader.SetTextureName("SyntheticBack");
	}
	
	private void Start()
	{
		CreateEquipSlot();
		SetInvenItem();
		DisableUseEquipSlot();
		m_expectTextAnim.gameObject.SetActive(false);
		SetSyntheticButton();
		SetDropDownMenu();
		UIReflash();
	}

	private void OnDestroy()
	{
		OnDettachEvent();
	}
	#endregion
	
	#region public and private method
	public void SetData(InventoryItem item)
	{
		m_selectedItem = item;
		CreateMenuBar();
	}

	/// <summary>
	/// Builds the menu bar once and reuses it on later SetData calls, parenting it with zero offset
	/// and unit scale.
	/// </summary>
	private void CreateMenuBar()
	{
		if (m_forgeMenuBar == null)
		{
			m_forgeMenuBar = Instantiate(m_forgeMenubarPrefab);
			m_forgeMenuBar.transform.parent = transform;
			m_forgeMenuBar.transform.localPosition = Vector3.zero;
			m_forgeMenuBar.transform.localScale = Vector3.one;
		}

		m_forgeMenuBar.SetData(ForgeMenuDialogType.Synthetic, m_selectedItem,this);
	}

	private void SetText()
	{
		if (IsGear)
		{
			m_shopButtonLabel.text = UIStringDatas.GetString(UIStringDatas.StringData.BuyEquipItem);
		}
		else
		{
			m_shopButtonLabel.text = UIStringDatas.GetString(UIStringDatas.StringData.BuyAccessory);
		}
	}

	/// <summary>
	/// Subscribes only when no handler is set yet, so calling this again does not make one filter
	/// change fire twice.
	/// </summary>
	private void SetDropDownMenu()
	{
		if (null == m_dropDownMenu.OnDropDownChange)
		{	
			m_dropDownMenu.OnDropDownChange += OnFillterTypeChange;
		}
		
		m_dropDownMenu.ClearScrollView();
		m_dropDownMenu.UnusedList = true;
		m_dropDownMenu.UsePanelDepth = true;
		m_dropDownMenu.m_directionType = SortDirection.UpDirection;
		m_dropDownMenu.SetData(UIDefines.GetSyntheticDropDownMnue(IsGear), true);
	}

	private void OnFillterTypeChange(int index)
	{
		m_selectFillerType = GetdropDownMenuItemtype(index);
		SetInvenItem();
		CreateInvenItemList();
		UIReflash();
	}

	/// <summary>
	/// Index 0, or any index outside the cases, means no filter; for example index 3 gives Armor
	/// for gear and Belt for accessories.
	/// </summary>
	private ItemType GetdropDownMenuItemtype(int index)
	{
		if(IsGear)
		{
			switch(index)
			{
			case 1 : return ItemType.Weapon;
			case 2 : return ItemType.Helmet;
			case 3 : return ItemType.Armor;
			case 4 : return ItemType.Glove;
			case 5 : return ItemType.Boots;
			}
		}
		else
		{
			switch(index)
			{
			case 1 : return ItemType.Ring;
			case 2 : return ItemType.Necklace;
			case 3 : return ItemType.Belt;
			case 4 : return ItemType.Bracelet;
			}
		}

		return ItemType.All;
	}

	private void OnAttachEvent()
	{
		Engine.Instance.InventoryManager.OnRefreshInventory += OnRefresh;
	}

	private void OnDettachEvent()
	{
		Engine.Instance.InventoryManager.OnRefreshInventory -= OnRefresh;
	}

	/// <summary>
	/// Any inventory refresh empties the chosen slots and rebuilds the candidates from the current
	/// inventory.
	/// </summary>
	private void OnRefresh()
	{
		m_useItemList.Clear();
		SetInvenItem();
		UIReflash();
	}

	/// <summary>
	/// isLockPosition is passed to the wrap content so adding or removing a material keeps the
	/// list's scroll position.
	/// </summary>
	private void UIReflash(bool isLockPosition=false)
	{
		DisableUseEquipSlot();
		UseItemList();
		CreateInvenItemList(isLockPosition);
		SetExpectResult();
		SetSyntheticButton();
	}

	private void SetExpectResult()
	{
		HideAllResultIcon();
		// With fewer than five materials only the idle animation plays and the result text is
		// hidden.
		if (m_useItemList.Count < SyntheticCount)
		{
			m_expectAnim.Play(Syntheticnormal_Animation);
			m_expectTextAnim.gameObject.SetActive(false);
			return;
		}

		string resultString = String.Empty;
		// All five of one type plays the choice animation with that type's sprite and name; mixed
		// types play the random animation with a fixed label.
		if (SameItemType())
		{
			ItemInfo itemInfo = m_useItemList[0].Info;
			m_resultSprite.spriteName = GetItemTypeName(itemInfo.Type);
			m_expectAnim.Play(SyntheticChoice_Animation);
			resultString = UIStringDatas.GetStringData(UIStringDatas.StringData.SyntheticRewardSelect);
			m_resultLabel.text = string.Format(resultString,
				UIUnitConverter.GetItemTypeString(itemInfo.Type));
	
		}
		else
		{
			m_expectAnim.Play(SyntheticRandom_Animation);
			resultString = UIStringDatas.GetStringData(UIStringDatas.StringData.SyntheticRewardRandom);
			m_resultLabel.text = resultString;
		}

		m_expectTextAnim.gameObject.SetActive(true);
		m_expectTextAnim.Play();
	}

	/// <summary>
	/// Only the five gear types have a slot sprite; any other type returns string.Empty.
	/// </summary>
	private string GetItemTypeName(ItemType type)
	{
		switch (type)
		{
				case ItemType.Helmet :
					return "slot_empty_01";
				case ItemType.Armor :
					return "slot_empty_02";
				case ItemType.Glove :
					return "slot_empty_03";
				case ItemType.Boots :
					return "slot_empty_04";
				case ItemType.Weapon :
					return "slot_empty_05";
		}	
		return string.Empty;
	}

	private void HideAllResultIcon()
	{
		m_resultSprite.gameObject.SetActive(false);
		for (int i =0 ; i <m_resultIcons.Length ; i++)
		{
			m_resultIcons[i].SetActive(false);
		}
	}

	/// <summary>
	/// The first item's type is the reference; Helmet, Helmet, Armor returns false at index 2. An
	/// empty list returns true.
	/// </summary>
	private bool SameItemType()
	{
		ItemType type = ItemType.All;
		for (int i = 0 ; i < m_useItemList.Count ; i++)
		{
			ItemType currtype = m_useItemList[i].Info.Type;
			if (0 == i)
			{
				type = currtype;
				continue;
			}

			if (type != currtype)
			{
				return false;
			}
		}
		return true;
	}

	private void SetSyntheticButton()
	{
		m_syntheticButton.isEnabled = IsSyntheticCount;
		// The cost is grouped with commas, so 12000 shows as "12,000"; a cost of 0 shows as an
		// empty label.
		m_costLabel.text = FormulaTable.Get(FormulaDataTitle.ImmortalEquip_Synthetic_Cost).Value.ToString("##,###");
	}

	private bool IsSyntheticCount
	{
		get { return m_useItemList.Count >= SyntheticCount; }
	}
	
	public void OnForgeMenuClick()
	{
		fadeOutEffect();
	}

	/// <summary>
	/// Rebuilds candidates from the material pool, applies the type filter, then drops anything
	/// already chosen.
	/// </summary>
	private void SetInvenItem()
	{
		m_itemList.Clear();
		List<InventoryItem> itemList = GetMaterialList();
		itemList = Filtering(itemList);
		for (int i = 0; i < itemList.Count; ++i)
		{
			if (CheckUserItemList(itemList[i].ID))
			{
				m_itemList.Add(itemList[i]);
			}
		}
	}
	
	/// <summary>
	/// Returns true when the ID is not among the chosen materials.
	/// </summary>
	private bool CheckUserItemList(ItemID id)
	{
		for(int i=0; m_useItemList.Count > i; ++i)
		{
			if(m_useItemList[i].ID == id)
			{
				return false;
			}
		}
		return true;
	}

	private List<InventoryItem> Filtering(List<InventoryItem> itemList)
	{
		if (ItemType.All != m_selectFillerType)
		{
			return itemList.FindAll(x=> x.Info.Type == m_selectFillerType);
		}
		return itemList;
	}
		
	private List<InventoryItem> GetMaterialList()
	{
		List<InventoryItem> itemList;
		if (IsGear)
		{
			itemList = Engine.Instance.InventoryManager.ExtractItems(ItemCategory.Gear);
		}
		else
		{
			itemList = Engine.Instance.InventoryManager.ExtractItems(ItemCategory.Accessory);
		}

		// The loop body returns on its first pass, so it acts as an if: materials are grade X
		// items that are neither equipped nor locked.
		while (itemList.Count>0)
		{
			return itemList.FindAll(x=> x.Info.Grade==GradeType.X && !x.IsEquip && !x.ItemLock);
		}

		return itemList.FindAll(x=> x.Info.Grade==GradeType.SS && x.Info.Type!=ItemType.Cloak && !x.IsEquip && !x.ItemLock);
	}

	/// <summary>
	/// One slot per material anchor; UseItemList and DisableUseEquipSlot index m_minusButtonGOs
	/// with the same index, so both arrays need at least this length.
	/// </summary>
	private void CreateEquipSlot()
	{
		for (int i = 0; i < m_materialSlots.Length; i++)
		{
			InventoryEquipSlot equipSlot = Instantiate(m_InventoryEquipSlotPrefeb);
			equipSlot.transform.parent = m_materialSlots[i].transform;
			equipSlot.transform.localScale = Vector3.one;
			equipSlot.transform.localPosition = Vector3.zero;
			equipSlot.EmptyData();

			m_useEquipSlotList.Add(equipSlot);
		}
	}

	private void CreateInvenItemList(bool isLockPosition = false)
	{
		m_uiWrapContentExForCreate.onInitializeItem = OnInitializeInventoryItem;
		m_uiWrapContentExForCreate.SetDatas(m_itemList,isLockPosition);
	}

	protected virtual void OnInitializeInventoryItem(GameObject go, int wrapIndex, int realIndex, object data)
	{
		go.GetComponent<InventoryRenderer>().setData(data as InventoryItem, OnClickSyntheticMaterial);
	}

	/// <summary>
	/// Clicks are ignored once five materials are chosen, which keeps m_useItemList within the slot
	/// count.
	/// </summary>
	private void OnClickSyntheticMaterial(ItemID itemId)
	{
		if (IsSyntheticCount)
		{
			return;
		}

		InventoryItem item = m_itemList.Find(x => x.ID == itemId);
		if (null == item)
		{
			return;
		}
		
		AdduseItem(item);
	}

	private void AdduseItem(InventoryItem item)
	{
		m_itemList.Remove(item);
		m_useItemList.Add(item);
		UIReflash(true);
	}

	private void RemoveUseItem(InventoryItem item)
	{
		if (null == item)
		{
			return;
		}

		// An item goes back to the candidate list only if it matches the active filter, so the
		// list stays consistent with the menu. It is appended at the end, not at its old position.
		if (m_selectFillerType == ItemType.All ||
		   item.Info.Type == m_selectFillerType)
		{
			m_itemList.Add(item);
		}
		
		m_useItemList.Remove(item);
		UIReflash(true);
	}

	/// <summary>
	/// Hides every slot first, then shows one slot and its minus button per chosen material.
	/// </summary>
	private void UseItemList()
	{
		DisableUseEquipSlot();
		for (int i = 0; i < m_useItemList.Count; i++)
		{
			m_useEquipSlotList[i].SetData(m_useItemList[i], OnClickSlot);
			m_useEquipSlotList[i].gameObject.SetActive(true);
			m_minusButtonGOs[i].SetActive(true);	
		}
	}

	private void OnClickSlot(InventoryItem item)
	{
		RemoveUseItem(item);
	}

	private void DisableUseEquipSlot()
	{
		for (int i = 0; i < m_useEquipSlotList.Count; i++)
		{
			m_useEquipSlotList[i].gameObject.SetActive(false);
			m_minusButtonGOs[i].SetActive(false);
		}
	}

	/// <summary>
	/// Checks run in order: gold, socketed runes, enhanced items. A check that opens a dialog
	/// returns true, so the request is sent only from that dialog's confirm callback. Cancelling
	/// passes null, so nothing is sent.
	/// </summary>
	private void RequestItemCompose()
	{
		if (false == Engine.Instance.InventoryManager.CanBuy(FormulaTable.Get(FormulaDataTitle.ImmortalEquip_Synthetic_Cost).Value))
		{
			return;
		}
		
		if (CheckEquipRune())
		{
			return;
		}
		
		if (CheckEngant())
		{
			return;
		}
	
		SendRequestItemCompose();	
	}
	
	private bool CheckEquipRune()
	{
		if (IsEquipRune())
		{
			Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(0,
				UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.RuneSlotCheckSynthetic),
				() => 
				{ 
					// Confirming the rune warning still leads to the enhancement warning, so both
					// can appear in turn before the request is sent.
					if (CheckEngant())
					{
						return;
					}
					SendRequestItemCompose();
				},
				null);
			
			return true;	
		}

		return false;
		
	}

	private bool CheckEngant()
	{
		if(IsEnhance())
		{
			Engine.Instance.UIContainer.CreateConfirmCancelNoticeDialog(0,
				UIStringDatas.GetStringData(UIStringDatas.StringData.Notice),
				UIStringDatas.GetStringData(UIStringDatas.StringData.Confirm),
				UIStringDatas.GetStringData(UIStringDatas.StringData.UpgradeItemCheckSynthetic),
				() =>
				{
					SendRequestItemCompose();
				},
				null);
			return true;
		}
		
		return false;	
	}

	/// <summary>
	/// A material counts as enhanced when its Level is above 0.
	/// </summary>
	private bool IsEnhance()
	{
		for (int i=0; i<m_useItemList.Count; i++)
		{
			if( 0 < m_useItemList[i].Level)
			{
				return true;
			}	
		}	
		return false;
	}

	private void SendRequestItemCompose()
	{
		ItemComposeRequestPacket packet = new ItemComposeRequestPacket();
		packet.ItemID = new ItemID[m_useItemList.Count];
		
		for (int i = 0; i < m_useItemList.Count; i++)
		{
			packet.ItemID[i] = m_useItemList[i].ID;
		}

		RunBoomerang<ItemComposeRequestPacket, ItemComposeConfirmPacket>(packet);
	}

	/// <summary>
	/// A material counts as socketed when any socket entry differs from StackItemTableID.Invalid.
	/// </summary>
	private bool IsEquipRune()
	{
		for(int i=0; i<m_useItemList.Count; i++)
		{
			InventoryItem item = m_useItemList[i];
			for(int j=0; j<item.SocketInfos.Length; j++)
			{
				if(item.SocketInfos[j] != StackItemTableID.Invalid)
				{
					return true;
				}
			}
		}
		return false;
	}

	private void CreateResultEffectDialog()
	{
		Engine.Instance.UIContainer.CreateMakingResultEffectDialog(CreateRewardItemDialog);
	}

	private void CreateRewardItemDialog()
	{
		Engine.Instance.UIContainer.CreateItemBuyResultDialog(m_rewardInventoryItem, 
			UIDefines.ItemRecieveType.Making, 
			null, 
			-1, 
			PurchaseType.None);
		m_rewardInventoryItem = null;
	}
	
	#region boomerang

	/// <summary>
	/// The catch clears the flag when starting the coroutine throws, then rethrows, so the dialog
	/// is not left blocked.
	/// </summary>
	private void RunBoomerang<TSend, TReceive>(TSend send)
		where TSend : AbstractRequestPacket, IPacket
		where TReceive : ISuccessCheckPacket
	{
		if (m_isSignalling)
		{
			Util.EditorLogWarning("Signalling...");
			return;
		}

		try
		{
			m_isSignalling = true;
			StartCoroutine(Go<TSend, TReceive>(send));
		}
		catch (Exception e)
		{
			Util.EditorLogWarning("Exception " + e);
			m_isSignalling = false;
			throw;
		}
	}

	/// <summary>
	/// Waits for the exchange to finish, clears the flag, and processes the reply only on Success;
	/// on failure OnFailBoomerang clears the flag too.
	/// </summary>
	private IEnumerator Go<TSend, TReceive>(TSend send)
		where TSend : AbstractRequestPacket, IPacket
		where TReceive : ISuccessCheckPacket
	{

		var boo = new PacketBoomerangForGameServer<TSend, TReceive>
			(send
			, UIStringDatas.GetStringData(UIStringDatas.StringData.ServerConnectingFailed)
			, UIStringDatas.GetStringData(UIStringDatas.StringData.ServerNotResponse)
			, UIStringDatas.GetStringData(UIStringDatas.StringData.Failed));

		yield return StartCoroutine(boo.Go(this, onFail: OnFailBoomerang));

		m_isSignalling = false;
		if (boo.Result == PacketBoomerangResult.Success)
		{
			ProcessBoomerangPacket((ISuccessCheckPacket)boo.receivedPacket);
		}
	}

	private void OnFailBoomerang(PacketBoomerangResult obj)
	{
		m_isSignalling = false;
	}
	
	private void ProcessBoomerangPacket(ISuccessCheckPacket packet)
	{
		if (!packet.IsSuccess)
		{
			Util.EditorLogWarning("can not received Packet");
			return;
		}

		// Only ItemComposeConfirm is handled; any other packet ID is ignored.
		switch (packet.ID)
		{
			case PacketID.ItemComposeConfirm:
				ConfirmItemCompose((ItemComposeConfirmPacket)packet);
				break;
		}
	}

	private void ConfirmItemCompose(ItemComposeConfirmPacket packet)
	{
		if (!packet.IsSuccess)
		{
			return;
		}

		InventoryManager inventoryManager = Engine.Instance.InventoryManager;
		
		//재료 아이템 삭제 (at once: the inventory's refresh clears m_useItemList through OnRefresh)
		inventoryManager.RemoveItem(m_useItemList.ConvertAll(item => item.ID).ToArray());
		m_useItemList.Clear();

		// Kept until the result effect finishes, when CreateRewardItemDialog shows it and then
		// clears it.
		m_rewardInventoryItem = packet.InventoryItem;
		inventoryManager.AddOrAppendItem(packet.InventoryItem);
		inventoryManager.CurrentGold = packet.Gold;
		// The new item is appended to the candidates so the list redrawn by UIReflash includes it.
		m_itemList.Add(packet.InventoryItem);
		
		UIReflash();
		// The effect dialog receives CreateRewardItemDialog as its callback, so the reward dialog
		// appears after the effect.
		CreateResultEffectDialog();
		fadeOutEffect();
	}
	
	#endregion

	public void OnClickClose()
	{
		fadeOutEffect();
	}

	public void OnClickSyntheic()
	{
		RequestItemCompose();
	}

	public void OnClickQuestion()
	{
		Engine.Instance.UIContainer.CreateHelpDialog(HelpType.Help_Equip, SubHelpType.Help_Equip_12);
	}

	/// <summary>
	/// Opens the equipment shop tab for gear and the accessory tab otherwise, matching the material
	/// pool.
	/// </summary>
	public void OnClickShop()
	{
		if (IsGear)
		{
			Engine.Instance.UIContainer.CreateShopDialog((byte)Shop.SubTabType.EquipItem);
		}
		else
		{
			Engine.Instance.UIContainer.CreateShopDialog((byte) Shop.SubTabType.Accesory);
		}
		
	}
	#endregion
}
