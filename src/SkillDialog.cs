/*
 * Builds the skill tree view from SkillMasteryTable and from the player state kept on
 * Engine.Instance, and keeps both in step with the server. Start sorts the class's tab indices,
 * labels the tab buttons and ties tab selection to Refresh, which redraws the rows of the selected
 * tab. Learning, buying points and resetting each send a request through a
 * PacketBoomerangForGameServer coroutine. Only the confirm callback writes the result back into
 * the shared player and inventory state, and it then calls Refresh again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

/// <summary>
/// The skill tree: the class's mastery tabs (SkillMasteryTable), each with its slots, a skill
/// point cost each, and the masteries of a slot to pick from. A mastery is learned for its slot's
/// skill points into the mastery set in use (SkillMasteryRegistRequest); a slot holds one. The
/// skill points held show; the buy button buys more with gems (SkillPointPurchaseRequest), the
/// reset button gives back the points of the tab or of all tabs for gold
/// (SkillMasteryInitRequest); the shop button opens the shop through ShowShopDialog.
/// </summary>
public class SkillDialog : DialogComponent
{
	/// <summary>
	/// This is the number of slots shown per tab and the length of Learned's array. Learn's request
	/// always carries exactly four IDs.
	/// </summary>
	const int SlotCount = 4;

	public UIButton m_shopButton;
	public UIButton m_buyButton;
	public UIButton m_resetButton;
	public UILabel m_spLabel;
	public TabContainer m_tabContainer;
	public UIGrid m_grid;
	public SkillMasteryRenderer m_rendererPrefab;

	/// <summary>
	/// If this is left null, the shop button only returns.
	/// </summary>
	public Action<int> ShowShopDialog;

	/// <summary>
	/// Renderers are reused across refreshes: they are made on demand, never destroyed, and extra
	/// rows are only hidden.
	/// </summary>
	readonly List<SkillMasteryRenderer> m_renderers = new List<SkillMasteryRenderer>();
	/// <summary>
	/// This stays empty until Start fills it, so CurrentTab gives 0 before then.
	/// </summary>
	int[] m_tabs = new int[0];

	static ClassID PlayerClass
	{
		get { return new ClassID(Engine.Instance.PCClassID); }
	}

	int CurrentTab
	{
		// Turns the selected button into a tab index. With tabs {2, 5} and button 1 selected, it
		// gives 5.
		get { return m_tabs.Length > 0 ? m_tabs[m_tabContainer.selectedTabbuttonIndex] : 0; }
	}

	protected override void Start()
	{
		base.Start();
		m_tabs = SkillMasteryTable.GetTabIndices(PlayerClass);
		// Sorted so that button order follows tab index, which CurrentTab depends on.
		Array.Sort(m_tabs);
		// Each button's text is the MasteryTypeDesc of the first mastery in the tab's lowest-keyed
		// slot, so every tab needs at least one slot holding a mastery.
		m_tabContainer.SetTabbuttonText(Array.ConvertAll(m_tabs, tab => Slots(tab)[0].Value.Values.First().MasteryTypeDesc));
		m_tabContainer.OnTabSelected += index => Refresh();
		// Button 0 is chosen before the first Refresh, so the first tab is the one shown.
		m_tabContainer.selectedTabbuttonIndex = 0;
		Refresh();
	}

	/// <summary>The slots of a tab, by their skill point cost.</summary>
	static List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>> Slots(int tab)
	{
		List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>> slots = SkillMasteryTable.GetSlots(PlayerClass, tab);
		// Sorts the returned list in place by ascending key; for example, keys 30, 10, 20 become
		// 10, 20, 30. Refresh and Learn treat the i-th entry in this order as slot i.
		slots.Sort((x, y) => x.Key.CompareTo(y.Key));
		return slots;
	}

	/// <summary>The masteries learned in a tab's slots in the mastery set in use (-1: none).</summary>
	static int[] Learned(int tab)
	{
		CreatureInfo player = Engine.Instance.PlayerInfo;
		// A null mastery list counts as empty.
		ServerSkillMasteryInfo[] infos = player.SkillMasteryInfos ?? new ServerSkillMasteryInfo[0];
		// Only the entry for the mastery set in use and this tab is read; entries of other sets
		// are ignored.
		int index = Array.FindIndex(infos, info => info.SkillMasteryType == player.CurrentSkillMastery && info.TabIndex == tab);
		int[] ids = Enumerable.Repeat(-1, SlotCount).ToArray();
		if (index >= 0 && infos[index].SkillMasteryIDs != null)
		{
			// Copies at most SlotCount IDs. A list of 6 fills all 4 slots; a list of 2 leaves
			// slots 2 and 3 at -1.
			Array.Copy(infos[index].SkillMasteryIDs, ids, Math.Min(SlotCount, infos[index].SkillMasteryIDs.Length));
		}
		return ids;
	}

	void Refresh()
	{
		int sp = Engine.Instance.InventoryManager.CurrentSP;
		m_spLabel.text = sp.ToString();
		int[] learned = Learned(CurrentTab);
		List<KeyValuePair<int, Dictionary<int, SkillMasteryTable.SkillMasteryData>>> slots = Slots(CurrentTab);
		int row = 0;
		// Slots past SlotCount are not drawn, because learned holds only that many entries.
		for (int i = 0; i < slots.Count && i < SlotCount; i++)
		{
			// Each slot gets its own copy of i, so each row's Learn callback keeps its slot rather
			// than the loop's last value.
			int slot = i;
			// One row per mastery, in Mastery_ID order; row keeps counting across all slots of the
			// tab.
			foreach (SkillMasteryTable.SkillMasteryData data in slots[slot].Value.Values.OrderBy(mastery => mastery.Mastery_ID))
			{
				// A renderer is added only once every pooled one is in use, and it is named by
				// row; row 7 gives SkillMasteryRenderer007.
				if (row == m_renderers.Count)
				{
					SkillMasteryRenderer renderer = NGUITools.AddChild(m_grid.gameObject, m_rendererPrefab.gameObject).GetComponent<SkillMasteryRenderer>();
					renderer.name = string.Format("SkillMasteryRenderer{0:000}", row);
					m_renderers.Add(renderer);
				}
				m_renderers[row].gameObject.SetActive(true);
				// The second argument marks the mastery this slot holds. The third allows learning
				// only while the slot is empty (-1) and the points held reach Require_SP, so 5
				// points allow a cost of 5 but not 6.
				m_renderers[row].SetData(data, learned[slot] == data.Mastery_ID, learned[slot] < 0 && data.Require_SP <= sp, mastery => Learn(mastery, slot));
				row++;
			}
		}
		// Hides the rows left over from a tab that had more masteries.
		for (; row < m_renderers.Count; row++)
		{
			m_renderers[row].gameObject.SetActive(false);
		}
		m_grid.Reposition();
	}

	void Learn(SkillMasteryTable.SkillMasteryData data, int slot)
	{
		// Starts from the tab's learned IDs so the other slots go out unchanged. For example, {7,
		// -1, -1, -1} with slot 1 set to 12 sends {7, 12, -1, -1}.
		int[] ids = Learned(data.TabIndex);
		ids[slot] = data.Mastery_ID;
		SkillMasteryRegistRequestPacket packet = new SkillMasteryRegistRequestPacket { TabIndex = data.TabIndex, SkillMasteryID_0 = ids[0], SkillMasteryID_1 = ids[1], SkillMasteryID_2 = ids[2], SkillMasteryID_3 = ids[3] };
		PacketBoomerangForGameServer<SkillMasteryRegistRequestPacket, SkillMasteryRegistConfirmPacket> boomerang = new PacketBoomerangForGameServer<SkillMasteryRegistRequestPacket, SkillMasteryRegistConfirmPacket>(packet);
		StartCoroutine(boomerang.Go(this, confirm =>
		{
			CreatureInfo player = Engine.Instance.PlayerInfo;
			List<ServerSkillMasteryInfo> infos = new List<ServerSkillMasteryInfo>(player.SkillMasteryInfos ?? new ServerSkillMasteryInfo[0]);
			// Replaces any entry of the same set and tab with the server's, or simply adds it if
			// there was none.
			infos.RemoveAll(info => info.SkillMasteryType == confirm.SkillMasteryInfo.SkillMasteryType && info.TabIndex == confirm.SkillMasteryInfo.TabIndex);
			infos.Add(confirm.SkillMasteryInfo);
			player.SkillMasteryInfos = infos.ToArray();
			// SP is lowered locally by the mastery's Require_SP before the redraw.
			Engine.Instance.InventoryManager.CurrentSP -= data.Require_SP;
			Refresh();
		}));
	}

	void BuySkillPoint(int count)
	{
		InventoryManager inventory = Engine.Instance.InventoryManager;
		// The cost is count times the SkillPoint_Purchase_Gem value; 3 points at 10 gems each
		// checks 30. If CanBuy refuses, no request is sent.
		if (!inventory.CanBuy(count * FormulaTable.Get(FormulaDataTitle.SkillPoint_Purchase_Gem).Value, PurchaseType.Gem))
		{
			return;
		}
		PacketBoomerangForGameServer<SkillPointPurchaseRequestPacket, SkillPointPurchaseConfirmPacket> boomerang =
			new PacketBoomerangForGameServer<SkillPointPurchaseRequestPacket, SkillPointPurchaseConfirmPacket>(new SkillPointPurchaseRequestPacket { SkillPoint = count });
		StartCoroutine(boomerang.Go(this, confirm =>
		{
			// Points and gems are taken from the confirm, then the inventory and the dialog are
			// redrawn.
			inventory.CurrentSP = confirm.RemainSP;
			inventory.CurrentGem = confirm.Gem;
			inventory.Refresh();
			Refresh();
		}));
	}

	void ResetSkillTree(SkillInitType type)
	{
		// A tab reset is priced by Skill_Group_Init_Gold and any other type by
		// Skill_All_Init_Gold. A reset the player cannot afford sends nothing.
		FormulaDataTitle cost = type == SkillInitType.Tab ? FormulaDataTitle.Skill_Group_Init_Gold : FormulaDataTitle.Skill_All_Init_Gold;
		if (!Engine.Instance.InventoryManager.CanBuy(FormulaTable.Get(cost).Value, PurchaseType.Gold))
		{
			return;
		}
		PacketBoomerangForGameServer<SkillMasteryInitRequestPacket, SkillMasteryInitConfirmPacket> boomerang =
			new PacketBoomerangForGameServer<SkillMasteryInitRequestPacket, SkillMasteryInitConfirmPacket>(new SkillMasteryInitRequestPacket { SkillInitType = type, TabIndex = CurrentTab });
		StartCoroutine(boomerang.Go(this, confirm =>
		{
			// The server's mastery list replaces the local one whole. The rest of the confirm's
			// client data is applied through ClientDataUpdater before the redraw.
			Engine.Instance.PlayerInfo.SkillMasteryInfos = confirm.SkillMasteryInfos;
			ClientDataUpdater.ClientDataUpdate(confirm._ClientUpdater);
			Refresh();
		}));
	}

	public void OnButtonClick(GameObject target)
	{
		if (target == m_shopButton.gameObject)
		{
			if (ShowShopDialog != null)
			{
				ShowShopDialog(0);
			}
			return;
		}
		if (target == m_buyButton.gameObject)
		{
			// BuySkillPoint is handed to the buy dialog as its callback, with 1 as the first
			// argument.
			Engine.Instance.UIContainer.CreateSkillBuyDialog(1, BuySkillPoint);
			return;
		}
		if (target == m_resetButton.gameObject)
		{
			// The first callback resets the current tab, the second resets all tabs.
			Engine.Instance.UIContainer.createSkillTreeResetDialog(() => ResetSkillTree(SkillInitType.Tab), () => ResetSkillTree(SkillInitType.ALL));
			return;
		}
		// Any other target fades the dialog out, passing 0.
		fadeOutEffect(0f);
	}
}
