using Assets.Script.Engine;
using Host;
using ServerLibrary.Packets;
using StandInServer;
using Xunit;
using static Game.Tests.StartFlowTests;

namespace Game.Tests
{
	/// <summary>
	/// The shops beyond the main shop as a player uses them through the host, as the data file's
	/// knight (12,500 gold, 300 gems, 100 akkad, 1,200 mileage points): what is bought for gold,
	/// gems or akkad is paid to and granted by the stand-in game server, what is sold for money
	/// stays unpaid, and a shortfall shows the code's own notice.
	/// </summary>
	public class ShopTests
	{
		const string Ui = "UI Root_Start/UIContainerStartScene/";
		const string Hud = Ui + "VillageHUDScene/";
		const string GoodsBar = Hud + "m_hideSpriteRight/VillageTypeTopGoodsBar(Clone)/";
		const string Confirm = Ui + "NormalDialog(Clone)/ConfirmButton";

		static ServerData.Account Knight(GameHost host)
		{
			return host.Servers.Data.FindByLoginName("knight");
		}

		static string Row(string dialog, int row)
		{
			return Ui + dialog + "/ScrollView/m_wrappedContentEx/Row" + row + "/buyButton/button";
		}

		/// <summary>Presses the product's buy button and confirms the price.</summary>
		static void Buy(GameHost host, string dialog, int row)
		{
			Assert.Null(host.Press(Row(dialog, row)));
			Assert.True(host.StepUntil(() => host.Find(Confirm) != null, MaxFrames), host.Screen());
			host.Step(5);
			Assert.Null(host.Press(Confirm));
			Assert.True(host.StepUntil(() => host.Find(Confirm) == null, MaxFrames), host.Screen());
		}

		static void Shows(GameHost host, string text)
		{
			Assert.True(host.StepUntil(() => host.Screen().Contains(text), MaxFrames), host.Screen());
		}

		[Fact]
		public void TheGachaDrawsOnceAndTenTimesForGemsIntoTheBag()
		{
			using (GameHost host = InTheVillage())
			{
				int bag = Engine.Instance.InventoryManager.ItemCountInBag;
				Assert.Null(host.Press(Hud + "m_GachaShopButton"));
				Shows(host, "m_itemNameLabel: Draw ten times");

				Buy(host, "GachaMenuDialog(Clone)", 0);
				Shows(host, "ItemBuyResultDialog");
				Buy(host, "GachaMenuDialog(Clone)", 1);
				Assert.True(host.StepUntil(() => host.Find(Ui + "ItemMultiBuyResultDialog(Clone)/m_itemRenderers9") != null, MaxFrames), host.Screen());
				Shows(host, "m_gemLabel: 0");
				Assert.Equal(bag + 11, Engine.Instance.InventoryManager.ItemCountInBag);
				Assert.Equal(17, Knight(host).Characters[0].Items.Count);
				Assert.Equal(0, Knight(host).Gem);

				// No gems are left for another draw: the code's own notice, and nothing is sent.
				Assert.Null(host.Press(Row("GachaMenuDialog(Clone)", 0)));
				Shows(host, "InfoLabel: Not enough gem");
				Assert.Equal(17, Knight(host).Characters[0].Items.Count);
			}
		}

		[Fact]
		public void TheGrowthPackageGivesTheRewardsOfTheLevelReached()
		{
			using (GameHost host = InTheVillage())
			{
				// Opening the menu asks the missions' states; the knight (level 12) has reached level 10.
				Assert.Null(host.Press(Hud + "m_hideSpriteRight/CommonMenuBar(Clone)/slideGripToggle"));
				Assert.Null(host.Press(Hud + "m_grownPackageButton"));
				string rows = Ui + "GrowthPackagePopupDialog(Clone)/m_freeChargeGrid/FreeDatas";
				Assert.True(host.StepUntil(() => host.Press(rows + "0/m_receiveButton") == null, MaxFrames), host.Screen());
				Assert.Equal("the button is disabled", host.Press(rows + "1/m_receiveButton"));

				Shows(host, "m_gemLabel: 310");
				Assert.Contains("m_goldLabel: 13,500", host.Screen());
				Assert.Contains("Growth package reward receive complete", host.Screen());
				Assert.Equal("the button is disabled", host.Press(rows + "0/m_receiveButton"));
				ServerData.Mission growth = Knight(host).Missions.Find(mission => mission.RootID == 17001);
				Assert.Equal(17002, growth.CurrentID);
				Assert.Equal("MISSION_STATUS_TYPE_IN_PROGRESS", growth.Status);
			}
		}

		[Fact]
		public void TheFlatRateOfferIsSoldForMoneyAndStaysUnpaid()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_flatRateButton"));
				string buy = Ui + "NoticeShopDialog(Clone)/m_buyButton/button";
				Assert.True(host.StepUntil(() => host.Find(buy) != null, MaxFrames), host.Screen());
				Assert.Contains("¥1200", host.Screen());

				Assert.Null(host.Press(buy));
				Shows(host, "InfoLabel: Failed");
				Assert.Equal(300, Engine.Instance.InventoryManager.CurrentGem.RawValue);
				Assert.Equal(300, Knight(host).Gem);
			}
		}

		[Fact]
		public void TheBlackMarketSellsForAkkadUntilItRunsShort()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_blackMarketButton"));
				Shows(host, "m_itemNameLabel: Explorer's purse");
				Assert.Contains("m_akkadLabel: 100", host.Screen());

				Buy(host, "ShopDialog(Clone)", 0);
				Shows(host, "m_akkadLabel: 40");
				Assert.Contains("m_goldLabel: 17,500", host.Screen());
				Assert.Equal(40, Knight(host).Akkad);
				Assert.Equal(17500, Knight(host).Gold);

				Assert.Null(host.Press(Row("ShopDialog(Clone)", 0)));
				Shows(host, "InfoLabel: Not enough akkad");
				Assert.Equal(40, Knight(host).Akkad);
			}
		}

		[Fact]
		public void TheGoodsBarOpensTheTicketGoldAndGemShops()
		{
			using (GameHost host = InTheVillage())
			{
				// Tickets for gems: the bar's ticket count follows.
				Assert.Null(host.Press(GoodsBar + "m_ticketShopButton"));
				Shows(host, "m_itemNameLabel: Battle tickets");
				Buy(host, "ShopDialog(Clone)", 0);
				Shows(host, "m_ticketLabel: 20/25");
				Assert.Equal(20, Engine.Instance.TicketManager.GetUserTicketCount(UserTicketType.PVE));
				Assert.Equal(20, Knight(host).PveTickets);
				Assert.Equal(250, Knight(host).Gem);

				// The chest of gold costs more gems than are left.
				Assert.Null(host.Press(GoodsBar + "m_goldShopButton"));
				Shows(host, "m_itemNameLabel: Chest of gold");
				Assert.Null(host.Press(Row("ShopDialog(Clone)", 1)));
				Shows(host, "InfoLabel: Not enough gem");
				Assert.Equal(12500, Knight(host).Gold);

				Assert.Null(host.Press(GoodsBar + "m_gemShopButton"));
				Shows(host, "m_itemNameLabel: Chest of gems");
			}
		}

		[Fact]
		public void MileageMailsItsRewardAndThePurchaseAttendanceShowsItsDays()
		{
			using (GameHost host = InTheVillage())
			{
				Assert.Null(host.Press(Hud + "m_purchaseAttendButton"));
				// Three of its seven days are attended.
				Shows(host, "m_checkCompleteLabels2: Reward complete");
				Assert.Contains("m_titleDataLabel: Gem pack attendance", host.Screen());
				Assert.DoesNotContain("m_checkCompleteLabels3", host.Screen());

				// The mileage shows on the gold tab: 1,200 points reach the first step.
				Assert.Null(host.Press(GoodsBar + "m_goldShopButton"));
				Shows(host, "m_currentMileageLabel: 1,200");
				Assert.Null(host.Press(Ui + "ShopDialog(Clone)/m_mileageRewardButton"));
				Shows(host, "m_dataLabel: Reward receive mail info");
				Assert.Equal("the button is disabled", host.Press(Ui + "ShopDialog(Clone)/m_mileageRewardButton"));
				Assert.Equal(2, Engine.Instance.MailBoxManager.GetTotalMailCount());
				Assert.Equal(1, Knight(host).MileageRewardStep);
				Assert.Equal(50, Knight(host).Mail[1].Value);
			}
		}
	}
}
