using UnityEngine;

namespace Host
{
	/// <summary>
	/// What the prefabs of the missions, skills, kingdom stones, treasure chests, pets, dispatch and
	/// auction dialogs hold beyond a blank placeholder: their lists' row prefabs and scroll views,
	/// and the rows' buttons wired as the prefabs wire them.
	/// </summary>
	public static partial class Scenes
	{
		static void RegisterMissionPrefabs()
		{
			StandInHost.RegisterPrefab("MissionTimeLimitDialog", prefab =>
			{
				MissionTimeLimitDialog dialog = prefab.GetComponent<MissionTimeLimitDialog>();
				dialog._scrollViewPanel.gameObject.AddComponent<UIScrollView>();
				dialog.MissionListRenderer = RowPrefab(dialog.MissionListRenderer);
			});
			// The kingdom: achievements, titles, royal ranks and kingdom stones, a tab each.
			StandInHost.RegisterPrefab("MissionDiaryDialog", prefab =>
			{
				MissionDiaryDialog dialog = prefab.GetComponent<MissionDiaryDialog>();
				// The worn title's window is a part of the dialog.
				dialog.m_titleTopRenderer = Add<TitleInfoAndEquipWindow>(prefab.transform, "m_titleTopRenderer");
				Icons(prefab.transform);
				dialog._scrollViewPanelAchievement.gameObject.AddComponent<UIScrollView>();
				dialog._scrollViewPanelTitleKingdomStone.gameObject.AddComponent<UIScrollView>();
				dialog.MissionListRenderer = RowPrefab(dialog.MissionListRenderer);
				dialog.TitleRenderer = RowPrefab(dialog.TitleRenderer);
				dialog.m_royalRankRenderer = RowPrefab(dialog.m_royalRankRenderer);
				Wire(dialog.m_royalRankLevelUpButton, dialog, "OnRankUpButtonClick");
				dialog.m_newIconSprites = new[] { Child(prefab.transform, "m_newIconSprite0"), Child(prefab.transform, "m_newIconSprite1"), Child(prefab.transform, "m_newIconSprite2"), Child(prefab.transform, "m_newIconSprite3") };
			});
			StandInHost.RegisterPrefab("TitleRenderer", prefab =>
			{
				Icons(prefab.transform);
				prefab.AddComponent<UIButton>();
			});
			StandInHost.RegisterPrefab("RoyalRankRenderer", prefab => Icons(prefab.transform));
			// A tap anywhere on it confirms.
			StandInHost.RegisterPrefab("GrownSuccessDialog", prefab =>
			{
				Icons(prefab.transform);
				prefab.AddComponent<UIButton>();
			});
			// A rank's two skills, a name and a button each.
			StandInHost.RegisterPrefab("RoyalRankSkillSelectDialog", prefab =>
			{
				Items(prefab.GetComponent<RoyalRankSkillSelectDialog>(), "m_skillNameLabels", 2);
				Items(prefab.GetComponent<RoyalRankSkillSelectDialog>(), "m_skillButtons", 2);
			});
			StandInHost.RegisterPrefab("KingdomStoneRenderer", prefab =>
			{
				Icons(prefab.transform);
				Wire(prefab.AddComponent<UIButton>(), prefab.GetComponent<KingdomStoneRenderer>(), "OnButtonClick");
			});
			StandInHost.RegisterPrefab("KingdomStoneCreateDialog", prefab =>
			{
				KingdomStoneCreateDialog dialog = prefab.GetComponent<KingdomStoneCreateDialog>();
				// The five gear slots of a stone's creation, each with its place and minus mark.
				dialog.m_createEquipSlots = new KingdomStoneCreateDialog.EquipSlot[5];
				for (int i = 0; i < 5; i++)
				{
					dialog.m_createEquipSlots[i].pos = Child(dialog.m_createContainer.transform, "pos" + i);
					dialog.m_createEquipSlots[i].minus = Child(dialog.m_createContainer.transform, "minus" + i);
				}
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab("InventoryEquipSlot", prefab => Icons(prefab.transform));
			// A material is an item slot: a tap presses it, picking a unit.
			StandInHost.RegisterPrefab("MaterialItemRenderer", prefab => Wire(ItemSlot(prefab.GetComponent<MaterialItemRenderer>()), prefab.GetComponent<MaterialItemRenderer>(), "OnClickEvent"));
			// The chests' storage (five) and release slots (three); a chest's slot is its button.
			StandInHost.RegisterPrefab("TreasureChestDialog", prefab =>
			{
				TreasureChestDialog dialog = prefab.GetComponent<TreasureChestDialog>();
				Items(dialog, "m_ReleaseSlots", 3);
				Items(dialog, "m_ChestInvenSlots", 5);
				foreach (TreasureChestInvenSlot slot in dialog.m_ChestInvenSlots)
					Wire(slot.m_slotButton, slot, "OnSlotClick");
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab("m_openEffectPrefab", prefab => Fill(prefab.AddComponent<TreasureChest_OpenEffect>(), 0));
			// Its buttons: start opening (a free slot), or open at once with gems and throw away (the slots full).
			StandInHost.RegisterPrefab("TreasureChestOpenPopupDialog", prefab =>
			{
				TreasureChestOpenPopupDialog popup = prefab.GetComponent<TreasureChestOpenPopupDialog>();
				Wire(Child(popup.m_freeSlotTypeGO.transform, "m_confirmButton").AddComponent<UIButton>(), popup, "OnClickConfirm");
				Wire(Child(popup.m_fullSlotTypeGO.transform, "m_immediatelyOpenButton").AddComponent<UIButton>(), popup, "OnClickImmediatelyOpen");
				Wire(Child(popup.m_fullSlotTypeGO.transform, "m_throwAwayButton").AddComponent<UIButton>(), popup, "OnClickThrowAway");
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab("m_friendMarkPrefab", prefab => Fill(prefab.AddComponent<CharacterMark>(), 0));
			StandInHost.RegisterPrefab("m_enemyMarkPrefab", prefab => Fill(prefab.AddComponent<CharacterMark>(), 0));
			// The sealed books: the keeper's picture, the books' list; a book is its button.
			StandInHost.RegisterPrefab("SealedBookDialog", prefab => Icons(prefab.transform));
			StandInHost.RegisterPrefab("SealedBookRenderer", prefab =>
			{
				Icons(prefab.transform);
				prefab.AddComponent<UIButton>();
			});
			// The rebirth's celebration closes at a tap.
			StandInHost.RegisterPrefab("RebornDialog", prefab => prefab.AddComponent<UIButton>());
			// A level-up's notice: two lines of what opens, three layouts by the number of lines; its close button closes it.
			StandInHost.RegisterPrefab("LevelupNoticeDialog", prefab =>
			{
				LevelupNoticeDialog notice = prefab.GetComponent<LevelupNoticeDialog>();
				Items(notice, "m_openDescLabel1s", 2);
				Items(notice, "m_openDescLabel2s", 2);
				notice.m_descObjects = new[] { Child(prefab.transform, "m_descObjects0"), Child(prefab.transform, "m_descObjects1"), Child(prefab.transform, "m_descObjects2") };
				Wire(notice.m_closeButton, notice, "OnClickClose");
			});
			// A dispatch's return shows two rewards and closes at a tap.
			StandInHost.RegisterPrefab("DispatchFinishDialog", prefab =>
			{
				Items(prefab.GetComponent<DispatchFinishDialog>(), "m_rewardRenderers", 2);
				Icons(prefab.transform);
				prefab.AddComponent<UIButton>();
			});
			// A book's five sockets; a socket's animations carry their event triggers.
			StandInHost.RegisterPrefab("SealedBookSocketDialog", prefab =>
			{
				SealedBookSocketDialog dialog = prefab.GetComponent<SealedBookSocketDialog>();
				Items(dialog, "m_socketRenderers", 5);
				foreach (SealedBookSocketRenderer socket in dialog.m_socketRenderers)
				{
					socket.m_changeAnimation.gameObject.AddComponent<UIAnimationEventTrigger>();
					socket.m_equipAnimation.gameObject.AddComponent<UIAnimationEventTrigger>();
				}
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab("MissionListRenderer", prefab =>
			{
				MissionListRenderer row = prefab.GetComponent<MissionListRenderer>();
				Child(row.m_rewardItemContainer2.transform, "IconImage").AddComponent<UITextureLoaderFromAssetBundle>();
				Child(prefab.transform, "IconImageBG2");
				Icons(prefab.transform);
				Wire(row.m_receiveButton, row, "RewardRecieveButtonClick");
			});
		}

		/// <summary>The village HUD's rebirth and elite raid buttons glow with particle effects; its goods bar shows the character's picture and the buffs.</summary>
		static void VillageHud(Component hud)
		{
			if (!(hud is VillageHUDScene))
				return;
			((GameObject)Get(hud, "m_rebornButtonEffect")).AddComponent<UIParticleSystem>();
			((GameObject)Get(hud, "m_EliteRaidEffectObj")).AddComponent<UIParticleSystem>();
			Icons(((Component)Get(hud, "m_TopGoodsBarPrefab")).transform);
			Buffs((BuffContainer)Get(Get(hud, "m_TopGoodsBarPrefab"), "m_buffContainer"));
		}

		/// <summary>A list's row is a prefab of its own, not a child of the dialog: the blank child goes.</summary>
		static T RowPrefab<T>(T child) where T : Component
		{
			Object.DestroyImmediate(child.gameObject);
			return Prefab<T>();
		}
	}
}
