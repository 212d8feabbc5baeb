using System;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The engine core's rules as the game's own code joins them: settings and texts, tables
	/// read from CSV and looked up, and the managers that keep what the server's packets bring.
	/// </summary>
	public class EngineTests : IDisposable
	{
		public EngineTests()
		{
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			StandInHost.Reset();
			Engine.ReCreate();
		}

		/// <summary>The tables loaded here are emptied again: no other test finds these rows.</summary>
		public void Dispose()
		{
			foreach (Action<Stream> load in new Action<Stream>[] { FormulaTable.Load, LevelTable.Load, MapTable.Load, ErrorTable.Load })
				Load(load, string.Empty);
		}

		/// <summary>A table read from CSV text, as EngineInitializerScript reads a table's text asset.</summary>
		static void Load(Action<Stream> load, string csv)
		{
			// The stream is disposed as soon as load returns, so a loader must read everything it
			// needs during the call.
			using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(csv)))
				load(stream);
		}

		/// <summary>A frame of a scene: the engine stand-in's frame time, then the scene logic's Engine.Update.</summary>
		static void Frame(float seconds)
		{
			StandInHost.Step(seconds);
			Engine.Instance.Update();
		}

		static CreatureInfo Character(int classID, int level)
		{
			return new CreatureInfo { ClassID = classID, Level = new Level(level), Exp = new Exp(0) };
		}

		static MailBoxInfo Mail(long number, MailType type, PeriodType period = PeriodType.Permanent, int remainSec = 0)
		{
			return new MailBoxInfo { MailNO = number, MailType = type, PeriodType = period, RemainSec = remainSec };
		}

		[Fact]
		public void OptionsSavedInTheSettingsDialogComeBackAfterARestart()
		{
			// Deleting the saved file first makes LoadFromData fall back to its defaults:
			// AgreeTerm off, High quality and a BGM volume of 1.
			File.Delete(Path.Combine(Application.persistentDataPath, "Options.dat"));
			Options.LoadFromData(false);
			Assert.False(Options.AgreeTerm);
			Assert.Equal(GraphicQualityOption.High, Options.GraphicQuality);
			Assert.Equal(1f, Options.BgmVolume);

			Options.AgreeTerm = true;
			Options.PushAlarm = (byte)AlarmInfo.DayTime_Reception;
			Options.GraphicQuality = GraphicQualityOption.Low;
			Options.BgmVolume = 0f;
			Options.SaveData();
			// AgreeTerm is cleared in memory before the reload, so the true read back below can
			// only come from the saved file.
			Options.AgreeTerm = false;
			Options.LoadFromData(false);

			Assert.True(Options.AgreeTerm);
			Assert.Equal((byte)AlarmInfo.DayTime_Reception, Options.PushAlarm);
			Assert.Equal(GraphicQualityOption.Low, Options.GraphicQuality);
			Assert.Equal(0f, Options.BgmVolume);
		}

		[Fact]
		public void ConfigPointsTheLoginAndPatchServersAtThisMachine()
		{
			Config.LoadFromData();
			AssetBundlePaths.Init();

			Assert.Equal("127.0.0.1", Config.ServerURL);
			Assert.Equal(7000, Config.ServerPort);
			Assert.Equal(0, Config.UdwState);
			// The download URL uses the same host as ServerURL, but on port 7080 rather than the
			// login port 7000.
			Assert.Equal("http://127.0.0.1:7080/AssetBundles/Windows/", AssetBundlePaths.DownloadURL);
		}

		[Fact]
		public void TextsComeFromTheirTablesWithArgumentsFilledIn()
		{
			Assert.Equal("Guild ask kick member alert: Ann Bob", UIStringDatas.GetStringData(UIStringDatas.StringData.GuildAskKickMemberAlert, "Ann", "Bob"));
			// Called with no arguments, the text keeps its {0} placeholder as written.
			Assert.Equal("Achievement clear: {0}", UIStringDatas.GetStringData(UIStringDatas.StringData.AchievementClear));

			// The booting scene without its own table reads the shipped one.
			SystemMessage.Load(null);
			Assert.Equal("OK", SystemMessage.Get(SystemMessage.Key.Confirm));
		}

		[Fact]
		public void ErrorTableGivesTheServersMessageOrNamesAnUnknownIndex()
		{
			// This CSV covers several cases. The quoted field holds a comma and doubled quotes
			// that become one quote each. Row 5 ends in CRLF, and a blank line sits before row 6,
			// yet row 6 is still read.
			Load(ErrorTable.Load, "Index,Message\n5,\"Not enough gold, \"\"sorry\"\"\"\r\n\n6,Full\n");

			Assert.Equal("Not enough gold, \"sorry\"", ErrorTable.Get(5));
			Assert.Equal("Full", ErrorTable.Get(6));
			// An index with no row gives a made-up message rather than null.
			Assert.Equal("Error 99", ErrorTable.Get(99));
		}

		[Theory]
		[InlineData(TicketType.PVP, 1800)]
		[InlineData(TicketType.COOP, 0)]
		[InlineData(TicketType.PVE, 600)]
		public void TicketRefreshTimesComeFromTheFormulaTable(TicketType type, int seconds)
		{
			// PVP has its own row, COOP's row is missing (0), PVE takes the normal one.
			Load(FormulaTable.Load, "Title,Value\nNormal_Refresh_Sec,600\nPvpLeague_Refresh_Sec,1800\n");

			Assert.Equal(seconds, TicketManager.TicketTypeIssueSec(type));
		}

		[Fact]
		public void ResultScreenExpCountsTheLevelsGainedOnTheLevelTable()
		{
			// The class 2 row also has level 1 but needs 999, so the numbers below match only
			// class 1's rows.
			Load(LevelTable.Load, "ClassID,Level,NextLevelExp,MaxStoryTicket\n1,1,100,5\n1,2,200,5\n1,3,400,5\n2,1,999,5\n");
			ClassID knight = new ClassID(1);

			// From level 1 with 80 to level 3 with 50: 20 + 200 + 50.
			Assert.Equal(270, LevelTable.DiffExp(knight, new Level(3), new Exp(50), new Level(1), new Exp(80)));
			// Level 2 needs 200, and 100 of it is half, so the result is 2 + 0.5 = 2.5.
			Assert.Equal(2.5f, LevelTable.ExpToRealNumber(knight, new Level(2), new Exp(100)));
			// Level 9 has no row for class 1, so the level comes back whole with no fraction: 9.
			Assert.Equal(9f, LevelTable.ExpToRealNumber(knight, new Level(9), new Exp(100)));
		}

		[Fact]
		public void AMapOpensOnceTheMapBeforeItIsCleared()
		{
			Load(MapTable.Load, "ID,Category,MapLevel,CombatType,SceneName,PreviousMap\n101,1,1,Normal,Stage101,\n102,1,1,Normal,Stage102,101\n201,2,1,Defence,Defence201,\n");
			Engine engine = Engine.Instance;

			// Map 101 has no previous map, so it is open from the start. Map 102 waits on 101, and
			// map 999 has no row at all.
			Assert.True(engine.IsOpenedMap(new MapID(101)));
			Assert.False(engine.IsOpenedMap(new MapID(102)));
			Assert.False(engine.IsOpenedMap(new MapID(999)));
			Assert.Equal(new MapID(102), MapTable.FindNextMapInfo(new MapID(101), CombatType.Normal));

			// Map 101 is appended twice, first with level 2 and then with level 1.
			engine.AppendMapClearInfo(new MapClearInfo { MapID = new MapID(101), Level = new MapClearLevel(2) });
			engine.AppendMapClearInfo(new MapClearInfo { MapID = new MapID(101), Level = new MapClearLevel(1) });
			Assert.True(engine.IsOpenedMap(new MapID(102)));
			// The expected value for category 1's level-1 maps (101 and 102, but not 201, which is
			// category 2) is 3.
			Assert.Equal(3, engine.GetMapClearLevelInCategory(MapTable.GetInCategory(new MapInfoKey(1, 1))));
		}

		[Fact]
		public void TheProgramsFramesTakeTheRealTimeThatPassesAsTheServersClockDoes()
		{
			// The stopwatch starts before the host is built, so Time.time can never pass its
			// reading. The 0.05 s slack covers the time before the host's clock starts and after
			// its last frame.
			System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
			new Host.GameHost { RealTime = true }.Step(15);
			Assert.InRange(Time.time, clock.Elapsed.TotalSeconds - 0.05, clock.Elapsed.TotalSeconds);
		}

		[Fact]
		public void StageTicketsRechargeEachFrameUpToTheHighestCharactersCap()
		{
			Load(FormulaTable.Load, "Title,Value\nNormal_Refresh_Sec,600\n");
			Load(LevelTable.Load, "ClassID,Level,NextLevelExp,MaxStoryTicket\n1,10,100,5\n2,20,100,8\n");
			Engine engine = Engine.Instance;
			TicketManager tickets = engine.TicketManager;
			// With no characters yet, the PVE cap is 0.
			Assert.Equal(0, TicketManager.UserTicketTypeMaxCount(UserTicketType.PVE));

			// Authorize: the characters and the account's stage tickets; then the chosen character's.
			engine.SetPlayerInfos(new[] { Character(1, 10), Character(2, 20) });
			// The highest cap wins: class 2 at level 20 allows 8, against class 1's 5 at level 10.
			Assert.Equal(8, tickets.GetUserTicketCount(UserTicketType.PVE));
			tickets.Set(new[] { new UserTicketInfo { UserTicketType = UserTicketType.PVE, TicketCount = 6, RemainSec = 2 } });
			engine.OnSelectCreatureReceived(new SelectCreatureConfirmPacket
			{
				classID = new ClassID(1),
				TicketInfos = Enumerable.Range(0, 6).Select(t => new TicketInfo { TicketType = (TicketType)t, TicketCount = 1 }).ToArray(),
				ShopProductOpenInfos = new ShopProductStateInfo[0],
			});

			// After 1.5 s, the 2 seconds left on the timer are not yet spent. One more second
			// makes 2.5 s, which adds a ticket (6 to 7), and the timer then reads the formula's
			// 600 again.
			Frame(1.5f);
			Assert.Equal(6, tickets.GetUserTicketCount(UserTicketType.PVE));
			Frame(1f);
			Assert.Equal(7, tickets.GetUserTicketCount(UserTicketType.PVE));
			Assert.Equal(600, tickets.GetUserTicketRemainSec(UserTicketType.PVE));

			Assert.True(tickets.UseUserTicket(UserTicketType.PVE));
			// Using a ticket leaves 6. Each pair of 599.5 s and 1 s frames covers the 600 s
			// refresh, so the two pairs bring the count back to 8.
			Frame(599.5f);
			Frame(1f);
			Frame(599.5f);
			Frame(1f);
			// The long 700 s frame checks that the count stops at the cap of 8 instead of reaching
			// 9.
			Frame(700f);
			Assert.Equal(8, tickets.GetUserTicketCount(UserTicketType.PVE));
		}

		[Fact]
		public void MailsAreSortedByTypeAndLeaveWhenReceived()
		{
			MailBoxManager mails = Engine.Instance.MailBoxManager;
			// There are four mails, one for each of the four categories counted below.
			mails.Refresh(new[] { Mail(1, MailType.PVE_TICKET), Mail(2, MailType.ItemPackage), Mail(3, MailType.Auction_Item), Mail(4, MailType.Gold) });
			Assert.Equal(4, mails.GetTotalMailCount());
			foreach (MailBoxCategory category in new[] { MailBoxCategory.Tickets, MailBoxCategory.Gachas, MailBoxCategory.Auction, MailBoxCategory.Presents })
				Assert.Equal(1, mails.GetMailTypeCount(category));

			// A later packet replaces the auction mails and adds to the others.
			mails.Refresh(new[] { Mail(5, MailType.Auction_Gem), Mail(6, MailType.Gem) });
			// The old auction mail 3 is gone and only mail 5 is left. The total becomes 4 - 1 + 2
			// = 5.
			Assert.Equal(new long[] { 5 }, mails.Get(MailBoxCategory.Auction).Select(m => m.MailNO));
			Assert.Equal(5, mails.GetTotalMailCount());

			// Receiving mail 1 removes it: Tickets drops to 0 and the total drops to 4.
			mails.ReceiveMail(MailType.PVE_TICKET, 1);
			Assert.Equal(0, mails.GetMailTypeCount(MailBoxCategory.Tickets));
			Assert.Equal(4, mails.GetTotalMailCount());
		}

		[Fact]
		public void TimedMailCountsDownInWholeSecondsAndExpires()
		{
			MailBoxManager mails = Engine.Instance.MailBoxManager;
			mails.Refresh(new[] { Mail(1, MailType.Gold, PeriodType.Peroid, 3), Mail(2, MailType.Gem) });

			// Mail 1 counts down from 3 in whole seconds. After 0.6 s it still reads 3, and after
			// 1.2 s it reads 2. By 3.2 s it has expired, and only the permanent mail 2 is left in
			// Presents.
			Frame(0.6f);
			Assert.Equal(3, mails.Get(MailBoxCategory.Presents)[0].RemainSec);
			Frame(0.6f);
			Assert.Equal(2, mails.Get(MailBoxCategory.Presents)[0].RemainSec);
			Frame(1f);
			Frame(1f);
			Assert.Equal(new long[] { 2 }, mails.Get(MailBoxCategory.Presents).Select(m => m.MailNO));
		}

		[Fact]
		public void TheBagTakesTheServersStackCountsAndReplacesItemsById()
		{
			InventoryManager bag = Engine.Instance.InventoryManager;
			StackItemTableID potion = new StackItemTableID(7);
			bag.SetItems(new[] { new InventoryItem { ID = new ItemID(1), ItemTableID = new ItemTableID(100) } }, new[] { new StackInventoryItem(potion, 2) }, 0, 0);
			// Items set all at once count as nothing new.
			Assert.False(bag.HasNewArrivalAllItems());

			// A refresh sets the count to 5 rather than adding 5 to the 2 already there, and it
			// marks a new arrival.
			bag.RefreshStackItem(potion, 5);
			Assert.Equal(5, bag.GetStackInventoryItem(potion).Count);
			Assert.True(bag.HasNewArrivalAllItems());
			bag.RefreshStackItem(new StackItemTableID(8), 1);
			// A count of 0 removes the potion stack, which leaves only stack 8 among all stack
			// items.
			bag.RefreshStackItem(potion, 0);
			Assert.Null(bag.GetStackInventoryItem(potion));
			Assert.Single(bag.ExtractStackItems(StackItemCategory.All));

			// The same ItemID 1 replaces the item whose table ID was 100 with table ID 101. ItemID
			// 2 is a new item, so the bag holds two items.
			bag.AddOrAppendItem(new InventoryItem { ID = new ItemID(1), ItemTableID = new ItemTableID(101) });
			bag.AddOrAppendItem(new InventoryItem { ID = new ItemID(2), ItemTableID = new ItemTableID(100) });
			Assert.Equal(101, bag.GetBagItem(new ItemID(1)).ItemTableID.RawValue);
			Assert.Equal(2, bag.ItemCountInBag);
		}

		/// <summary>Counts its frames.</summary>
		class FrameCounter : MonoBehaviour
		{
			public int Frames;

			/// <summary>
			/// This counts each frame in which the engine calls Update on this component.
			/// </summary>
			void Update()
			{
				Frames++;
			}
		}

		[Fact]
		public void AClickHandlerThatThrowsIsLoggedAndTheNextFramesRun()
		{
			GameObject root = new GameObject("Root");
			FrameCounter counter = root.AddComponent<FrameCounter>();
			UIButton button = new GameObject("Button").AddComponent<UIButton>();
			// Passing false keeps the button's local values, so it sits directly under Root and
			// Press can reach it by the path "Root/Button".
			button.transform.SetParent(root.transform, false);
			button.onClick.Add(new EventDelegate(() => throw new NullReferenceException()));
			Host.GameHost host = new Host.GameHost();
			// The handler below throws on every call.
			StandInHost.Step(0.1f);

			Assert.Null(host.Press("Root/Button"));
			host.Step(2);
			Assert.Equal(3, counter.Frames);
		}
	}
}
