using System.Collections.Generic;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using Host;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// Item growth, crafting and storage as a player uses them through the host: the inventory's
	/// item information or the HUD's menu opens the dialog, its request is answered by the stand-in
	/// game server from the data file's items, and the result shows on screen and in what the
	/// server keeps. Each test boots and walks into the village as the data file's knight.
	/// </summary>
	public class ItemTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Hud = Ui + "VillageHUDScene/";
		const string Bag = Ui + "InventoryDialog(Clone)/m_scrollView/m_grid/InventoryRenderer(Clone)#";
		const string Information = Ui + "InventoryDialog(Clone)/ItemInformationDialog(Clone)/";

		static ServerData.Character Knight(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("knight").Characters[0];
		}

		/// <summary>Opens the inventory and the information of the bag's item at that place.</summary>
		static void Inspect(GameHost host, int place)
		{
			Assert.Null(host.Press(Hud + "m_inventoryButton"));
			Assert.True(host.StepUntil(() => host.Find(Bag + place) != null, MaxFrames), host.Screen());
			Assert.Null(host.Press(Bag + place));
			Assert.True(host.StepUntil(() => host.Find(Information + "m_exitButton") != null, MaxFrames), host.Screen());
			host.Step(10);
		}

		[Fact]
		public void ALevelUpSpendsItsStonesAndGoldAndTheNextOneLacksGold()
		{
			using (GameHost host = InTheVillage())
			{
				// The steel sword (+1) and the weapon stones: two go on the bench, the level costs 300 gold.
				Inspect(host, 3);
				Assert.Null(host.Press(Information + "m_itemLevelUpButton"));
				string dialog = Ui + "ItemLevelUpDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(dialog + "materialListView/ItemLevelupMaterialRenderer00") != null, MaxFrames), host.Screen());
				Assert.Equal("the button is disabled", host.Press(dialog + "levelupButton"));
				Assert.Null(host.Press(dialog + "materialListView/ItemLevelupMaterialRenderer00"));
				Assert.Contains("m_topLabel: Need item count 2/2", host.Screen());
				Assert.Null(host.Press(dialog + "levelupButton"));

				// ItemLevelup: the server takes the stones and the gold and raises the level.
				string success = Ui + "ItemLevelUpSuccessDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(success + "m_confirmButton") != null, MaxFrames), host.Screen());
				string screen = host.Screen();
				Assert.Contains("m_newLevelLabel: +2", screen);
				Assert.Contains("m_newValueLabel: [9edb1e]26", screen);
				Assert.Equal(2, Knight(host).Items.Find(item => item.ItemID == 10).Level);
				Assert.Equal(3, Knight(host).StackItems[200501]);
				Assert.Equal(12200, Engine.Instance.InventoryManager.CurrentGold.RawValue);

				// The next level costs 20,000 gold: the dialog says so and sends nothing.
				Assert.Null(host.Press(success + "m_confirmButton"));
				Assert.True(host.StepUntil(() => host.Find(dialog + "materialListView/ItemLevelupMaterialRenderer00") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(dialog + "materialListView/ItemLevelupMaterialRenderer00"));
				Assert.Null(host.Press(dialog + "levelupButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough gold"), MaxFrames), host.Screen());
				Assert.Equal(2, Knight(host).Items.Find(item => item.ItemID == 10).Level);
			}
		}

		[Fact]
		public void AnUpgradeGivesTheMaterialsExperienceAndMakesTheNextGradesItem()
		{
			using (GameHost host = InTheVillage())
			{
				// The worn sword (C, +10) is at its grade's top level: the forge menu refuses a level-up.
				Inspect(host, 4);
				Assert.Null(host.Press(Information + "m_itemUpgradeButton"));
				string dialog = Ui + "ItemUpgradeDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(dialog + "_scrollViewGrid/MaterialItemRenderer000") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(dialog + "ForgeMenuBar(Clone)/menu1"));
				Assert.Contains("m_dataLabel: Can not level up notice 2", host.Screen());

				// A tap on the essences picks two (press and click), 1,000 experience for 200 gold: the grade's need.
				Assert.Null(host.Press(dialog + "_scrollViewGrid/MaterialItemRenderer000"));
				Assert.Contains("labels0: 200", host.Screen());
				Assert.Null(host.Press(dialog + "m_upgradeButton/button"));

				// ItemUpgrade: the server makes it the B grade's sword, the knight's blade.
				string success = Ui + "ItemUpgradeSuccessDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(success + "m_newRenderer") != null, MaxFrames), host.Screen());
				Assert.Contains("m_newRenderer (disabled)\n  label  GradeLabel: [4CB4FF]B+10\n  label  NameLabel: [4CB4FF]Knight's Blade", host.Screen());
				ServerData.Item sword = Knight(host).Items.Find(item => item.ItemID == 11);
				Assert.Equal(100102, sword.ItemTableID);
				Assert.Equal(0, sword.Exp);
				Assert.Equal(1, Knight(host).StackItems[200505]);
				Assert.Equal(12300, Engine.Instance.InventoryManager.CurrentGold.RawValue);

				// A tap closes the success dialog.
				host.Step(10);
				Assert.Null(host.Press(Ui + "ItemUpgradeSuccessDialog(Clone)"));
				Assert.True(host.StepUntil(() => host.Find(success + "m_newRenderer") == null, MaxFrames), host.Screen());
			}
		}

		[Fact]
		public void AValueChangeRollsTheValueAgainForAStoneButTheGemsFallShort()
		{
			using (GameHost host = InTheVillage())
			{
				// The steel sword's forge menu (from its level-up) leads to the value change.
				Inspect(host, 3);
				Assert.Null(host.Press(Information + "m_itemLevelUpButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "ItemLevelUpDialog(Clone)/ForgeMenuBar(Clone)/menu3") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "ItemLevelUpDialog(Clone)/ForgeMenuBar(Clone)/menu3"));
				string dialog = Ui + "ValueChangeDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(dialog + "m_confirmUseGemButton") != null, MaxFrames), host.Screen());

				// A roll for gems costs 500: the knight has 300.
				Assert.Null(host.Press(dialog + "m_confirmUseGemButton"));
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.Contains("InfoLabel: Not enough gem", host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/CancelButton"));

				// For the value stone: ItemValueChange rolls a value of the sword's range.
				Assert.Null(host.Press(dialog + "m_materialScrollView/_scrollViewGrid/MaterialItemRenderer000"));
				Assert.Null(host.Press(dialog + "m_confirmButton"));
				Assert.True(host.StepUntil(() => !host.Screen().Contains("m_newItemOptionData: -"), MaxFrames), host.Screen());
				int value = Knight(host).Items.Find(item => item.ItemID == 10).Value;
				Assert.InRange(value, 20, 24);
				Assert.Contains("m_newItemOptionData: " + value, host.Screen());
				Assert.Equal(0, Knight(host).StackItems[200506]);
				Assert.Equal(300, host.Servers.Data.FindByLoginName("knight").Gem);
			}
		}

		[Fact]
		public void AnOptionChangeDrawsTheChosenOptionsAgainForAScroll()
		{
			using (GameHost host = InTheVillage())
			{
				Inspect(host, 3);
				Assert.Null(host.Press(Information + "m_optionChangeButton"));
				string dialog = Ui + "ExistingOptionChagneDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_toggleTitleLabels0: IncOffence"), MaxFrames), host.Screen());
				Assert.Contains("m_toggleDataLabels1: +2%", host.Screen());

				// All options for gems costs 800: the knight has 300.
				Assert.Null(host.Press(dialog + "m_groupChangeUseGemConfirmButton"));
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough gem"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/CancelButton"));

				// The first option's toggle leaves it out (each option kept costs 100 more).
				host.Step(10);
				Assert.Contains("m_costData: 400", host.Screen());
				Assert.Null(host.Press(dialog + "m_toggle0"));
				Assert.Contains("m_costData: 500", host.Screen());

				// The chosen option (the second) for the option scroll: ItemOptionChange draws it from the pool.
				Assert.Null(host.Press(dialog + "m_materialScrollView/_scrollViewGrid/MaterialItemRenderer000"));
				Assert.Null(host.Press(dialog + "m_selectChangeConfirmButton"));
				Assert.True(host.StepUntil(() => Knight(host).StackItems[200507] == 0 && Engine.Instance.InventoryManager.GetStackInventoryItem(new StackItemTableID(200507)) == null, MaxFrames), host.Screen());
				string screen = host.Screen();
				var options = Knight(host).Items.Find(item => item.ItemID == 10).Options;
				Assert.Equal((200701, 0), (options[0].ValueID, options[0].Position));
				for (int i = 0; i < options.Count; i++)
				{
					var value = ItemDynamicValueTable.GetOptionInfo(new ItemDynamicOptionID(options[i].ValueID), options[i].Position);
					Assert.Contains("m_toggleTitleLabels" + i + ": " + value.GetDesc(), screen);
					Assert.Contains("m_toggleDataLabels" + i + ": " + value.GetValue(), screen);
				}
			}
		}

		[Fact]
		public void TheSharedStorageTakesAnItemOutUntilTheBagIsFullWhichGrowsForGemsAndKeepsAnItemAndAPetPutIn()
		{
			using (GameHost host = InTheVillage("keeper"))
			{
				// The data file's keeper holds 29 items and a pet, the bag (Default_Inventory_Count) 30. The menu's storage
				// button: SharedStorageInfo, then the bag and the storage side by side.
				Assert.Null(host.Press(Hud + "m_hideSpriteRight/CommonMenuBar(Clone)/commonButtonsGrid/menuRenderer7/m_button"));
				string dialog = Ui + "StorageDialog(Clone)/";
				string stored = dialog + "m_storageScrollView/m_grid/InventoryRenderer(Clone)";
				string move = dialog + "StorageItemMoveDialog(Clone)/m_moveButton";
				Assert.True(host.StepUntil(() => host.Find(stored) != null, MaxFrames), host.Screen());
				Assert.Contains("m_inventorySizeLabel: 29 / 30", host.Screen());

				// SharedStorageItem POP: the iron sword (+3) comes to the bag.
				Assert.Null(host.Press(stored));
				host.Step(10);
				Assert.Null(host.Press(move));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_inventorySizeLabel: 30 / 30"), MaxFrames), host.Screen());
				Assert.Contains(host.Servers.Data.FindByLoginName("keeper").Characters[0].Items, item => item.ItemID == 20);

				// The bag is full: the worn sword stays in the storage.
				Assert.True(host.StepUntil(() => host.Find(move) == null, MaxFrames), host.Screen());
				Assert.Null(host.Press(stored));
				host.Step(10);
				Assert.Null(host.Press(move));
				Assert.Contains("InfoLabel: Inventory charge notice", host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => host.Find(move) == null, MaxFrames), host.Screen());

				// InventoryExpansion: the bag grows by Inventory_Add_Count for the data file's 100 gems.
				Assert.Null(host.Press(dialog + "m_inventoryExtentionButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_inventorySizeLabel: 30 / 40") && host.Screen().Contains("m_gemLabel: 200"), MaxFrames), host.Screen());
				Assert.Equal(200, host.Servers.Data.FindByLoginName("keeper").Gem);

				// SharedStorageItem PUT: the steel sword (the bag's second) goes to the storage; a click on the third while
				// its move dialog is open changes nothing.
				Assert.Null(host.Press(dialog + "m_inventoryScrollView/m_grid/InventoryRenderer(Clone)#1"));
				host.Step(10);
				Assert.Null(host.Press(dialog + "m_inventoryScrollView/m_grid/InventoryRenderer(Clone)#2"));
				host.Step(10);
				Assert.Null(host.Press(move));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_storageSizeLabel: 2/30"), MaxFrames), host.Screen());
				Assert.Contains("m_storageScrollView/m_grid/InventoryRenderer(Clone)#1\n  label  GradeLabel: [4CB4FF]B+1\n  label  NameLabel: [4CB4FF]Steel Sword", host.Screen());
				Assert.Equal(new long[] { 21, 10 }, host.Servers.Data.FindByLoginName("keeper").Storage.ConvertAll(item => item.ItemID));

				// The bag's pet tab: the pet goes to the storage's pet tab (Default_Pet_Inventory_Count 5); its weapon tab lists the two swords.
				Assert.Null(host.Press(dialog + "m_mainSortButtons5"));
				host.Step(10);
				Assert.Null(host.Press(dialog + "m_inventoryScrollView/m_grid/InventoryRenderer(Clone)"));
				host.Step(10);
				Assert.Null(host.Press(move));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_storageSizeLabel: 1/5"), MaxFrames), host.Screen());
				Assert.Contains("m_storageScrollView/m_grid/InventoryRenderer(Clone)\n  label  GradeLabel: [5EE35E]C\n  label  NameLabel: [5EE35E]Ember fox", host.Screen());
				Assert.Null(host.Press(dialog + "m_storageSortButtons0"));
				host.Step(10);
				Assert.Contains("m_storageSizeLabel: 2/30", host.Screen());
				Assert.Contains("NameLabel: [4CB4FF]Steel Sword", host.Screen());
				Assert.DoesNotContain("Ember fox", host.Screen());
			}
		}

		[Fact]
		public void SellingAndDisassemblingByGradeTakeTheBagsUnwornWeaponsOfThatGrade()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_inventoryButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "InventoryDialog(Clone)/m_gradeSellButton") != null, MaxFrames), host.Screen());
				host.Step(10);

				// Grade C: the worn sword (the iron sword is worn) sells for 200 gold.
				Assert.Null(host.Press(Ui + "InventoryDialog(Clone)/m_gradeSellButton"));
				string sell = Ui + "ItemGradeSellDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(sell + "m_confirmButton") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(sell + "m_gradeToggles1"));
				Assert.Null(host.Press(sell + "m_confirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_goldLabel: 12,700"), MaxFrames), host.Screen());
				Assert.DoesNotContain(Knight(host).Items, item => item.ItemID == 11);

				// Grade B: the steel sword breaks down into three stones; the knight's blade has no
				// parts in the data file, and the server's refusal is shown.
				host.Step(10);
				Assert.Null(host.Press(Ui + "InventoryDialog(Clone)/m_gradeDisassembleButton"));
				string disassemble = Ui + "ItemGradeDisassembleDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(disassemble + "m_confirmButton") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(disassemble + "m_gradeToggles2"));
				Assert.Null(host.Press(disassemble + "m_confirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: That cannot be done."), MaxFrames), host.Screen());
				host.Step(10);
				Assert.DoesNotContain("Steel Sword", host.Screen());
				Assert.Contains("Knight's Blade", host.Screen());
				Assert.Equal(8, Knight(host).StackItems[200501]);
				Assert.Equal(8, Engine.Instance.InventoryManager.GetStackInventoryItem(new StackItemTableID(200501)).Count);
			}
		}

		[Fact]
		public void ARunePickedGoesIntoAnEmptySocketOfTheItemWhoseInformationBreaksItDown()
		{
			using (GameHost host = InTheVillage())
			{
				// The knight's blade has no socket: its forge menu refuses the rune mark.
				Inspect(host, 0);
				Assert.Null(host.Press(Information + "m_itemLevelUpButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "ItemLevelUpDialog(Clone)/ForgeMenuBar(Clone)/menu4") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(Ui + "ItemLevelUpDialog(Clone)/ForgeMenuBar(Clone)/menu4"));
				Assert.Contains("m_dataLabel: Can not item socket notice 2", host.Screen());
				Assert.Null(host.Press(Ui + "ItemLevelUpDialog(Clone)/closeButton"));

				// The steel sword's socket takes a fire rune once one is picked (SocketItemAppend).
				Assert.True(host.StepUntil(() => host.Find(Ui + "ItemLevelUpDialog(Clone)") == null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Bag + 3));
				Assert.True(host.StepUntil(() => host.Find(Information + "m_runeEquipButton") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Information + "m_runeEquipButton"));
				string dialog = Ui + "ItemSocketDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(dialog + "m_sockets0") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Equal("the button is disabled", host.Press(dialog + "m_sockets0"));
				Assert.Null(host.Press(dialog + "m_runeList/_scrollViewGrid/MaterialItemRenderer000"));
				Assert.Null(host.Press(dialog + "m_sockets0"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("ItemLevelLabel: x1\n  label  NameLabel: [4CB4FF][4CB4FF]Fire Rune"), MaxFrames), host.Screen());
				Assert.Equal(new List<int> { 200512 }, Knight(host).Items.Find(item => item.ItemID == 10).Sockets);
				Assert.Equal(1, Knight(host).StackItems[200512]);

				// The sword's information shows the rune.
				Assert.Null(host.Press(Information + "m_exitButton"));
				Assert.True(host.StepUntil(() => host.Find(Information + "m_exitButton") == null, MaxFrames), host.Screen());
				Assert.Null(host.Press(Bag + 3));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_runeDescLabel0: Fire rune"), MaxFrames), host.Screen());
				host.Step(10);
				Assert.Contains("m_runeValueLabel0: +8", host.Screen());

				// Its disassemble button asks, showing DisassembleTable's three stones; the confirm breaks it down (Disassemble).
				Assert.Null(host.Press(Information + "m_disassembleButton"));
				string disassemble = Ui + "ItemDisassembleDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(disassemble + "m_confirmButton") != null, MaxFrames), host.Screen());
				Assert.Contains("m_materialLabels0: Weapon Stone II x3", host.Screen());
				Assert.Null(host.Press(disassemble + "m_confirmButton"));
				Assert.True(host.StepUntil(() => Engine.Instance.InventoryManager.GetBagItem(new ItemID(10)) == null && host.Find(disassemble) == null, MaxFrames), host.Screen());
				Assert.Contains("ItemLevelLabel: x8\n  label  NameLabel: [4CB4FF][4CB4FF]Weapon Stone II", host.Screen());
				Assert.DoesNotContain(Knight(host).Items, item => item.ItemID == 10);
				Assert.Equal(8, Knight(host).StackItems[200501]);
			}
		}

		const string Stack = Ui + "InventoryDialog(Clone)/StackItemInfomationDialog(Clone)/";

		/// <summary>The information of the bag's stack item at that place (the gear's six come first), its button pressed.</summary>
		static void PressOnStackItem(GameHost host, int place, string button)
		{
			Assert.True(host.StepUntil(() => host.Find(Stack + "m_closeButton") == null && host.Find(Bag + place) != null, MaxFrames), host.Screen());
			Assert.Null(host.Press(Bag + place));
			Assert.True(host.StepUntil(() => host.Find(Stack + button) != null, MaxFrames), host.Screen());
			host.Step(10);
			Assert.Null(host.Press(Stack + button));
		}

		[Fact]
		public void TheBagsStackItemsAreSoldUsedWornMovedUpgradedComposedAndMadeFromTheirInformation()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_inventoryButton"));
				InventoryManager inventory = Engine.Instance.InventoryManager;

				// Two of the five healing potions sold, 20 gold each (StackItemSell).
				PressOnStackItem(host, 17, "m_sellButton");
				string count = Ui + "CountEventDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(count + "m_plusButton") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(count + "m_plusButton"));
				Assert.Contains("m_priceLabel: 40", host.Screen());
				Assert.Null(host.Press(count + "m_sellButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_goldLabel: 12,540"), MaxFrames), host.Screen());
				Assert.Equal(3, Knight(host).StackItems[200601]);
				Assert.Contains("ItemLevelLabel: x3\n  label  NameLabel: [5EE35E][5EE35E]Healing Potion", host.Screen());

				// The worn potion taken off, then worn again (StackItemEquip).
				PressOnStackItem(host, 17, "m_unEquipPotionButton");
				Assert.True(host.StepUntil(() => Knight(host).EquipPotion == -1 && inventory.EquipPotionItem == StackItemTableID.Invalid, MaxFrames), host.Screen());
				PressOnStackItem(host, 17, "m_equipPotionButton");
				Assert.True(host.StepUntil(() => Knight(host).EquipPotion == 200601 && inventory.EquipPotionItem.RawValue == 200601, MaxFrames), host.Screen());

				// A might elixir used: its timed option starts (UseBuffItem).
				int options = Engine.Instance.TimeOptionManager.TimeOptionCount;
				PressOnStackItem(host, 18, "m_useButton");
				Assert.True(host.StepUntil(() => Engine.Instance.TimeOptionManager.TimeOptionCount == options + 1, MaxFrames), host.Screen());
				Assert.Equal(OptionType.IncOffence, Engine.Instance.TimeOptionManager.GetTimeOption(options).m_timeOptionInfo.OptionType);
				// Its icon (TimeOptionIconTable) joins the goods bar's buffs.
				Assert.Contains(Engine.Instance.UIContainer.HudScene.villageTypeTopGoodsBar.GetComponentsInChildren<BuffComponent>(), buff => buff.m_sprite.spriteName == "buff_offence");
				Assert.Equal(1, Knight(host).StackItems[200602]);

				// The other goes to the shared storage (after the notice of a first move).
				PressOnStackItem(host, 18, "m_StorageMoveButton");
				string notice = "UI Root_Start/PassTicketNoticeDialog(Clone)/m_confirmButton";
				host.Step(10);
				if (host.Find(notice) != null)
				{
					Assert.Null(host.Press(notice));
					Assert.Null(host.Press(Stack + "m_StorageMoveButton"));
				}
				Assert.True(host.StepUntil(() => host.Find(count + "m_confirmButton") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(count + "m_confirmButton"));
				Assert.True(host.StepUntil(() => inventory.GetStackInventoryItem(new StackItemTableID(200602)) == null, MaxFrames), host.Screen());
				Assert.Equal(1, host.Servers.Data.FindByLoginName("knight").StorageStackItems[200602]);

				// The fire rune and two of the list (its other one, a frost rune) become a fire rune II for 20 honor (RuneUpgrade).
				PressOnStackItem(host, 15, "m_runeUpgradeButton");
				string dialog = Ui + "StackItemChangeDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(dialog + "_scrollViewGrid/MaterialItemRenderer001") != null, MaxFrames), host.Screen());
				Assert.Contains("m_upgradeNextOptionDescLabel: Fire rune II / IncOffence +16", host.Screen());
				Assert.Equal("the button is disabled", host.Press(dialog + "m_changeButton"));
				Assert.Null(host.Press(dialog + "_scrollViewGrid/MaterialItemRenderer000"));
				Assert.Null(host.Press(dialog + "_scrollViewGrid/MaterialItemRenderer001"));
				Assert.Null(host.Press(dialog + "m_changeButton"));
				string reward = Ui + "ItemRewardCompleteDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(reward + "m_confirmButton") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Contains("m_itemRewardLabel: Fire Rune II", host.Screen());
				Assert.Contains("m_honorLabel: 20", host.Screen());
				Assert.Equal(new[] { 0, 2, 1 }, new[] { Knight(host).StackItems[200512], Knight(host).StackItems[200514], Knight(host).StackItems[200513] });
				Assert.Null(host.Press(reward + "m_confirmButton"));

				// Two frost runes (now the bag's #15) turn into a rune of their group for 300 gold (RuneChange).
				PressOnStackItem(host, 15, "m_runeChangeButton");
				Assert.True(host.StepUntil(() => host.Find(dialog + "_scrollViewGrid/MaterialItemRenderer000") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(dialog + "_scrollViewGrid/MaterialItemRenderer000"));
				Assert.Null(host.Press(dialog + "m_changeButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_goldLabel: 12,240"), MaxFrames), host.Screen());
				Assert.Equal(1, Knight(host).StackItems[200512] + Knight(host).StackItems[200514]);

				// A valor shard (the bag's #6) sells at its table price, 10 gold.
				PressOnStackItem(host, 6, "m_sellButton");
				Assert.True(host.StepUntil(() => host.Find(count + "m_sellButton") != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(count + "m_sellButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_goldLabel: 12,250"), MaxFrames), host.Screen());
				Assert.Equal(4, Knight(host).StackItems[2001]);

				// The weapon stone's making opens the crafting dialog on its tab, the making picked.
				PressOnStackItem(host, 7, "m_makingButton");
				Assert.True(host.StepUntil(() => host.Find(Ui + "MakingDialog(Clone)/MakingStackItemDialog(Clone)") != null, MaxFrames), host.Screen());
				Assert.Contains("m_noticeLabel: Weapon Stone II", host.Screen());
			}
		}

		const string Making = Ui + "MakingDialog(Clone)/MakingLegendItemDialog(Clone)/";

		/// <summary>The HUD menu's "Build up item": the crafting dialog, its legend page listing the SS items that can be seeds.</summary>
		static void OpenMaking(GameHost host)
		{
			Assert.Null(host.Press(Hud + "m_hideSpriteRight/CommonMenuBar(Clone)/commonButtonsGrid/menuRenderer3/m_button"));
			Assert.True(host.StepUntil(() => host.Find(Making + "ScrollView/m_wrapContent/Row0") != null, MaxFrames), host.Screen());
		}

		[Fact]
		public void TheBuildUpMenuOpensTheCraftingDialogOnItsLegendPage()
		{
			using (GameHost host = InTheVillage())
			{
				OpenMaking(host);
				string screen = host.Screen();
				Assert.Contains("label: Legend", screen);
				Assert.Contains("label: Stones", screen);
				Assert.Contains("Row0\n  label  GradeLabel: [FF5A5A]SS+10\n  label  NameLabel: [FF5A5A]Dragon Sword", screen);
				Assert.Equal("the button is disabled", host.Press(Making + "m_makingFreeButton"));
			}
		}

		[Fact]
		public void CraftingMakesTheRecipesItemFromTheSeedWithThePickedOption()
		{
			using (GameHost host = InTheVillage())
			{
				// The dragon sword (SS +10) offers two makings; the frost blade's 50,000 gold is too much.
				OpenMaking(host);
				Assert.Null(host.Press(Making + "ScrollView/m_wrapContent/Row0"));
				string recipe = Making + "m_attributeUiGrid/MakingAttributeRenderer(Clone)";
				Assert.True(host.StepUntil(() => host.Find(recipe + "#1") != null, MaxFrames), host.Screen());
				Assert.Null(host.Press(recipe + "#1"));
				Assert.Null(host.Press(Making + "m_optionUiGrid/Renderer0/m_toggle"));
				Assert.Null(host.Press(Making + "m_makingButton"));
				Assert.Null(host.Press("UI Root_Start/MakingLegendItemResultPopup(Clone)/m_makingButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Not enough gold"), MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				// One notice: its confirm clears it.
				Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)") == null, MaxFrames), host.Screen());

				// The flame blade, with the critical option: ItemProduced takes the seed, a special stone and 1,000 gold.
				Assert.Null(host.Press(recipe));
				Assert.Null(host.Press(Making + "m_optionUiGrid/Renderer1/m_toggle"));
				Assert.Contains("m_optionLabel: IncCriticalHit +1%", host.Screen());
				Assert.Null(host.Press(Making + "m_makingButton"));
				host.Step(10);
				Assert.Contains("m_selectedOptionLabels2: IncCriticalHit +1%", host.Screen());
				Assert.Null(host.Press("UI Root_Start/MakingLegendItemResultPopup(Clone)/m_makingButton"));
				Assert.True(host.StepUntil(() => host.Find(Ui + "ItemBuyResultDialog(Clone)/m_itemRenderer") != null, MaxFrames), host.Screen());
				Assert.Contains("NameLabel: [FF5A5A]Flame Blade", host.Screen());
				ServerData.Item made = Knight(host).Items.Find(item => item.ItemTableID == 200104);
				Assert.Equal(200702, made.Options[0].ValueID);
				Assert.InRange(made.Value, 50, 60);
				Assert.DoesNotContain(Knight(host).Items, item => item.ItemID == 12);
				Assert.Equal(1, Knight(host).StackItems[200503]);
				Assert.Equal(11500, Engine.Instance.InventoryManager.CurrentGold.RawValue);

				// The SS blade's information (ItemGradeTable's SS row) goes on to its option tabs.
				Inspect(host, 5);
				Assert.Contains("NameLabel: [FF5A5A]Flame Blade", host.Screen());
				Assert.Contains("m_itemLegendDescValueLabel: Unique option locked", host.Screen());

				// Its upgrade button opens the kingdom stone it belongs to (Valor), whose two shards raise it to level 2.
				Assert.Null(host.Press(Information + "m_itemUpgradeButton"));
				string stone = Ui + "KingdomStoneCreateDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)") != null, MaxFrames), host.Screen());
				Assert.Contains("m_kingdomStoneTitleLabel: Stone of Valor", host.Screen());
				Assert.Null(host.Press(stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)"));
				Assert.Null(host.Press(stone + "m_uiGridForOwnMaterial/MaterialItemRenderer(Clone)"));
				host.Step(5);
				Assert.Contains("m_kingdomStoneLevelLabel: Kingdomstone level : Lv.2", host.Screen());
				Assert.Null(host.Press(stone + "m_changeConfirmButton"));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_nameLabel: Stone of Valor"), MaxFrames), host.Screen());
				Assert.Equal(2, host.Servers.Data.FindByLoginName("knight").KingdomStones[0].Level);
				Assert.Equal(3, Knight(host).StackItems[2001]);
				Assert.Equal(11300, Engine.Instance.InventoryManager.CurrentGold.RawValue);
			}
		}

		[Fact]
		public void AnAccessoryChoiceMailAndASelectedItemMailGiveTheItemPicked()
		{
			using (GameHost host = InTheVillage("jeweler"))
			{
				// The data file's jeweler (immortal gear) has a ticket for a C grade necklace or ring, and one for a piece of immortal gear.
				Assert.Null(host.Press(Hud + "m_mailBoxButton"));
				string receive = Ui + "MailBoxDialog(Clone)/ScrollView/scrollViewWrap/Row0/m_receiveButton";
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_rewardTypeInfo: Accessory choice info"), MaxFrames), host.Screen());
				Assert.Null(host.Press(receive));
				string kind = Ui + "JewelryItemSelectDialog(Clone)/m_ItemSelectRenderers1";
				Assert.True(host.StepUntil(() => host.Find(kind) != null, MaxFrames), host.Screen());
				Assert.Null(host.Find(Ui + "JewelryItemSelectDialog(Clone)/m_ItemSelectRenderers2"));

				// The rings of grade C; the choice waits for one to be picked.
				Assert.Null(host.Press(kind));
				string pick = Ui + "ItemSelectDialog(Clone)/";
				Assert.True(host.StepUntil(() => host.Find(pick + "m_UiGrid/InventoryRenderer001") != null, MaxFrames), host.Screen());
				Assert.Equal("the button is disabled", host.Press(pick + "m_ComfirmButton"));
				Assert.Null(host.Press(pick + "m_UiGrid/InventoryRenderer001"));
				Assert.Null(host.Press(pick + "m_ComfirmButton"));

				// AccessoriesSelect: the ruby ring comes, the mail goes.
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: [EA9841FF]Ruby Ring[-] / Accessory choice finished"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				ServerData.Account jeweler = host.Servers.Data.FindByLoginName("jeweler");
				Assert.Contains(jeweler.Characters[0].Items, item => item.ItemTableID == 200112);
				Assert.Contains(Engine.Instance.InventoryManager.ExtractItems(ItemCategory.Accessory), item => item.ItemTableID.RawValue == 200112);

				// The selected item mail (SelectedItemTable) asks the kind; ItemSelected: the boots of its gear come, the mail goes.
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_rewardTypeInfo: Immortal gear of your choice"), MaxFrames), host.Screen());
				Assert.Null(host.Press(receive));
				string boots = Ui + "EquipItemTypeSelectDialog(Clone)/m_typeButtons4";
				Assert.True(host.StepUntil(() => host.Find(boots) != null, MaxFrames), host.Screen());
				Assert.Contains("m_typeButtons4\n  label  label: Boots", host.Screen());
				Assert.Null(host.Press(boots));
				Assert.True(host.StepUntil(() => host.Screen().Contains("NameLabel: [FFFFFFFF]Immortal Boots"), MaxFrames), host.Screen());
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_emptyLabel: Mail box empty str"), MaxFrames), host.Screen());
				Assert.Empty(jeweler.Mail);
				Assert.Contains(jeweler.Characters[0].Items, item => item.ItemTableID == 200125);
				Assert.Contains(Engine.Instance.InventoryManager.ExtractItems(ItemCategory.DefenceGear), item => item.ItemTableID.RawValue == 200125);
			}
		}

		[Fact]
		public void SynthesisTurnsFiveImmortalItemsIntoOneForGold()
		{
			using (GameHost host = InTheVillage("jeweler"))
			{
				Inspect(host, 0);
				Assert.Null(host.Press(Information + "m_itemSynthesisButton"));
				string dialog = Ui + "SyntheticDialog(Clone)/";
				string first = dialog + "ScrollView/m_uiWrapContentExForCreate/Row0";
				Assert.True(host.StepUntil(() => host.Find(first) != null, MaxFrames), host.Screen());
				host.Step(10);

				// Five go in (the list's first each time); one is upgraded (+1), which the dialog warns of.
				Assert.Equal("the button is disabled", host.Press(dialog + "m_syntheticButton"));
				for (int i = 0; i < 5; i++)
					Assert.Null(host.Press(first));
				Assert.Null(host.Press(dialog + "m_syntheticButton"));
				Assert.Contains("InfoLabel: Upgrade item check synthetic", host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));

				// ItemCompose: the five go, 800 gold is paid, one of the data file's synthesis items comes.
				Assert.True(host.StepUntil(() => host.Find(Ui + "RewardImmortalItemDialog(Clone)") != null, MaxFrames), host.Screen());
				ServerData.Item made = Assert.Single(host.Servers.Data.FindByLoginName("jeweler").Characters[0].Items);
				Assert.Equal(6, made.ItemID);
				Assert.Contains("NameLabel: [FFFFFFFF]" + ItemTable.GetItemInfo(new ItemTableID(made.ItemTableID)).Name, host.Screen());
				Assert.Single(Engine.Instance.InventoryManager.ExtractItems(ItemCategory.Equip));
				Assert.Equal(200, Engine.Instance.InventoryManager.CurrentGold.RawValue);

				// The reveal shows its value and its unique option, one of the pool's.
				var unique = ItemDynamicValueTable.GetOptionInfo(new ItemDynamicOptionID(Assert.Single(made.LegendOptions).ValueID), made.LegendOptions[0].Position);
				Assert.True(host.StepUntil(() => host.Screen().Contains("uniqueOptionLabel: " + unique.GetDesc() + " " + unique.GetValue(false)), MaxFrames), host.Screen());
				Assert.Matches("itemValueLabel: \\w+ power " + made.Value + "\n", host.Screen());
			}
		}
	}
}
