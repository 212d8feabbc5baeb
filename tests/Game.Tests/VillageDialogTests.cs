using System.Text.RegularExpressions;
using Assets.Script.Engine;
using Host;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// The village's dialogs as a player uses them through the host: a HUD button opens the dialog,
	/// its job runs against the stand-in servers, and the result shows on screen, in the managers
	/// and in what the servers keep. Each test boots and walks into the village as the data file's
	/// knight.
	/// </summary>
	public class VillageDialogTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Hud = Ui + "VillageHUDScene/";

		static ServerData.Account Knight(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("knight");
		}

		[Fact]
		public void TheMailboxHandsOutTheGoldOfAMail()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_mailBoxButton"));
				string receive = Ui + "MailBoxDialog(Clone)/ScrollView/scrollViewWrap/Row0/m_receiveButton";
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_rewardTypeInfo: Gold 500"), MaxFrames), host.Screen());
				Assert.Contains("m_mailInfoLabel: [D1D3D2]Welcome to the realm, knight.", host.Screen());

				// MailItemReceive: the server takes the mail out and adds its gold to the account.
				Assert.Null(host.Press(receive));
				Assert.True(host.StepUntil(() => Engine.Instance.MailBoxManager.GetTotalMailCount() == 0, MaxFrames), host.Screen());
				host.Step(5);
				string screen = host.Screen();
				Assert.Contains("m_emptyLabel", screen);
				Assert.Contains("m_goldLabel: 13,000", screen);
				Assert.Equal(2, Regex.Matches(screen, "m_akkadLabel: 100").Count);
				Assert.DoesNotContain("m_mailBoxCount", screen);
				Assert.Equal(13000, Engine.Instance.InventoryManager.CurrentGold.RawValue);
				Assert.Equal(13000, Knight(host).Gold);
				Assert.Empty(Knight(host).Mail);

				// Two mails come to the account: the refresh (NewMail) lists them, the tab's receive-all takes both.
				Knight(host).Mail.Add(new ServerData.Mail { MailNO = 2, Sender = "Castle", Message = "Gold for the road.", Value = 300 });
				Knight(host).Mail.Add(new ServerData.Mail { MailNO = 3, Sender = "Castle", Message = "Gems for the road.", MailType = 2, Value = 20 });
				Assert.Null(host.Press(Ui + "MailBoxDialog(Clone)/refreshButton"));
				Assert.True(host.StepUntil(() => Engine.Instance.MailBoxManager.GetTotalMailCount() == 2, MaxFrames), host.Screen());
				host.Step(5);
				screen = host.Screen();
				Assert.Contains("m_mailInfoLabel: [D1D3D2]Gems for the road.", screen);
				Assert.Contains("m_mailInfoLabel: [D1D3D2]Gold for the road.", screen);
				Assert.Null(host.Press(Ui + "MailBoxDialog(Clone)/receiveAllButton"));
				Assert.True(host.StepUntil(() => Engine.Instance.MailBoxManager.GetTotalMailCount() == 0, MaxFrames), host.Screen());
				host.Step(5);
				screen = host.Screen();
				Assert.Contains("m_emptyLabel", screen);
				Assert.Contains("m_goldLabel: 13,300", screen);
				Assert.Contains("m_gemLabel: 320", screen);
				Assert.Contains("m_ticketLabel: 10/", screen);
				Assert.Equal(2, Regex.Matches(screen, "m_akkadLabel: 100").Count);
				Assert.Equal(13300, Knight(host).Gold);
				Assert.Equal(320, Knight(host).Gem);
				Assert.Empty(Knight(host).Mail);
			}
		}

		[Fact]
		public void TheInventoryEquipsTheChosenItemInItsSlot()
		{
			using (GameHost host = InTheVillage())
			{
				// The bag's first item is the knight's blade; the iron sword (item 1) is the weapon worn.
				Assert.Null(host.Press(Hud + "m_inventoryButton"));
				string blade = Ui + "InventoryDialog(Clone)/m_scrollView/m_grid/InventoryRenderer(Clone)";
				Assert.True(host.StepUntil(() => host.Find(blade) != null, MaxFrames), host.Screen());
				Assert.Equal(1, Engine.Instance.InventoryManager.GetEquippedItem(EquipIndex.Weapon).ID.RawValue);
				// After the gear, the stack items: stones, runes, the potions.
				Assert.Contains("ItemLevelLabel: x5\n  label  NameLabel: [5EE35E][5EE35E]Healing Potion", host.Screen());

				// Its information's equip button: ItemEquip request and confirm.
				Assert.Null(host.Press(blade));
				string equip = Ui + "InventoryDialog(Clone)/ItemInformationDialog(Clone)/m_equipButton";
				Assert.True(host.StepUntil(() => host.Find(equip) != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(equip));
				Assert.True(host.StepUntil(() => Engine.Instance.InventoryManager.GetEquippedItem(EquipIndex.Weapon).ID.RawValue == 3, MaxFrames), host.Screen());
				host.Step(5);

				// The set's tag has gone from the sword to the blade.
				string screen = host.Screen();
				Assert.Contains("Knight's Blade\n  label  m_setTagLabel: A", screen);
				Assert.DoesNotContain("Iron Sword\n  label  m_setTagLabel: A", screen);
				Assert.True(Knight(host).Characters[0].Items.Find(item => item.ItemID == 3).Equip);
				Assert.False(Knight(host).Characters[0].Items.Find(item => item.ItemID == 1).Equip);

				// The worn blade's information offers unequip (ItemUnEquip): the weapon's slot is empty.
				Assert.True(host.StepUntil(() => host.Find(equip) == null, MaxFrames), host.Screen());
				Assert.Null(host.Press(blade));
				Assert.True(host.StepUntil(() => host.Screen().Contains("m_titleLabel: Current equiped item"), MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(equip));
				Assert.True(host.StepUntil(() => Engine.Instance.InventoryManager.GetEquippedItem(EquipIndex.Weapon) == null, MaxFrames), host.Screen());
				host.Step(5);
				Assert.DoesNotContain("Knight's Blade\n  label  m_setTagLabel: A", host.Screen());
				Assert.False(Knight(host).Characters[0].Items.Find(item => item.ItemID == 3).Equip);

				// Its sell button asks, and the sale pays the blade's 400 gold.
				Assert.True(host.StepUntil(() => host.Find(equip) == null, MaxFrames), host.Screen());
				Assert.Null(host.Press(blade));
				string sell = Ui + "InventoryDialog(Clone)/ItemInformationDialog(Clone)/m_sellButton";
				Assert.True(host.StepUntil(() => host.Find(sell) != null, MaxFrames), host.Screen());
				host.Step(10);
				Assert.Null(host.Press(sell));
				Assert.True(host.StepUntil(() => host.Screen().Contains("InfoLabel: Knight's Blade"), MaxFrames), host.Screen());
				Assert.Null(host.Press(Ui + "NormalDialog(Clone)/ConfirmButton"));
				Assert.True(host.StepUntil(() => Engine.Instance.InventoryManager.GetBagItem(new ItemID(3)) == null, MaxFrames), host.Screen());
				host.Step(5);
				screen = host.Screen();
				Assert.DoesNotContain("NameLabel: [4CB4FF]Knight's Blade", screen);
				Assert.Contains("m_goldLabel: 12,900", screen);
				Assert.Equal(12900, Knight(host).Gold);
				Assert.DoesNotContain(Knight(host).Characters[0].Items, item => item.ItemID == 3);
			}
		}

		[Fact]
		public void AShopPurchaseStaysUnpaidShowsItsFailureAndGrantsNothing()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_shopButton"));
				string buy = Ui + "ShopDialog(Clone)/ScrollView/m_wrappedContentEx/Row0/buyButton/button";
				Assert.True(host.StepUntil(() => host.Find(buy) != null, MaxFrames), host.Screen());
				Assert.Contains("m_itemNameLabel: Pouch of gems", host.Screen());

				// The gems are sold for money: no store pays on this machine.
				Assert.Null(host.Press(buy));
				Assert.True(host.StepUntil(() => host.Find(Ui + "NormalDialog(Clone)") != null, MaxFrames), host.Screen());
				host.Step(30);
				string screen = host.Screen();
				Assert.Contains("InfoLabel: Failed", screen);
				Assert.Contains("m_gemLabel: 300", screen);
				Assert.Equal(300, Engine.Instance.InventoryManager.CurrentGem.RawValue);
				Assert.Equal(300, Knight(host).Gem);
			}
		}

		[Fact]
		public void AChatLineShowsInTheChatListAndReachesTheVillage()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_hideSpriteRight/VillageTypeTopGoodsBar(Clone)/m_chatButton"));
				Assert.True(host.StepUntil(() => Engine.Instance.UIContainer.GetChatDialog.WindowActivate, MaxFrames), host.Screen());

				// VillageSendChat: the village server keeps the line in its chat history.
				Assert.Null(host.Type(Ui + "m_chatObjContainer/ChatDialog(Clone)/m_chatInputField", "Well met, travellers!"));
				Assert.True(host.StepUntil(() => host.Servers.Village.Chat[0].Name == "Lionheart", MaxFrames), host.Screen());
				host.Step(5);
				string screen = host.Screen();
				Assert.Single(Regex.Matches(screen, "m_mesasgeLabel_r: Well met, travellers!"));
				Assert.Contains("m_userName_r: Lionheart", screen);
				Assert.Equal("Lionheart", host.Servers.Village.Chat[0].Name);
				Assert.Equal("Well met, travellers!", host.Servers.Village.Chat[0].Msg);
			}
		}
	}
}
