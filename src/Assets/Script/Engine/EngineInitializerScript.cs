using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// Sets the engine up in every scene (SceneEntryScript) and loads the game's tables in the
	/// start scene. The server connector and the data manager it creates live across scenes until
	/// ClearAll. A table is the text asset "Tables/{name}" (a CSV file); a table without one stays
	/// empty.
	/// </summary>
	public class EngineInitializerScript : MonoBehaviour
	{
		public const string TableFolder = "Tables/";

		public ServerConnectorScript m_serverConnectorPrefab;
		public DataManager m_dataManagerPrefab;
		/// <summary>Started in a scene that was opened directly, without the start scene's login.</summary>
		public GameObject m_dummyStarterPrefab;

		private static ServerConnectorScript s_serverConnector;
		private static DataManager s_dataManager;

		public void InitEngine()
		{
			if (Engine.Instance == null)
			{
				Engine.ReCreate();
			}

			if (s_serverConnector == null)
			{
				s_serverConnector = Instantiate(m_serverConnectorPrefab);
			}
			if (s_dataManager == null)
			{
				s_dataManager = Instantiate(m_dataManagerPrefab);
				DontDestroyOnLoad(s_dataManager.gameObject);
			}

			Engine.Instance.ServerConnector = s_serverConnector;
			Engine.Instance.DataManager = s_dataManager;
		}

		public void TryDummyStarter()
		{
			if (!Engine.Instance.IsRegularStart && m_dummyStarterPrefab != null)
			{
				Instantiate(m_dummyStarterPrefab);
			}
		}

		/// <summary>
		/// Sets the engine up, keeps the start scene's UI for the later scenes and loads the tables,
		/// one a frame.
		/// </summary>
		public IEnumerator InitEngineCoroutine(UIContainerStartScene uiContainer)
		{
			InitEngine();
			DontDestroyOnLoad(uiContainer.transform.root.gameObject);
			yield return null;

			foreach (KeyValuePair<string, Action<Stream>> table in Tables())
			{
				TextAsset asset = Resources.Load<TextAsset>(TableFolder + table.Key);
				if (asset != null && !string.IsNullOrEmpty(asset.text))
				{
					using (MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(asset.text)))
					{
						table.Value(stream);
					}
				}
				yield return null;
			}
		}

		/// <summary>Destroys the objects kept across scenes, for a fresh start of the booting scene.</summary>
		public static void ClearAll()
		{
			if (s_serverConnector != null)
			{
				Destroy(s_serverConnector.gameObject);
				s_serverConnector = null;
			}
			if (s_dataManager != null)
			{
				Destroy(s_dataManager.gameObject);
				s_dataManager = null;
			}
		}

		/// <summary>The tables by asset name with the method that reads each.</summary>
		private static IEnumerable<KeyValuePair<string, Action<Stream>>> Tables()
		{
			yield return Table("AccessoriesSelectTable", GameDefines.AccessoriesSelectTable.Load);
			// Its Load adds to what the table holds: a new start reads it afresh.
			yield return Table("AccumulatedExtinctTable", stream => { AccumulatedExtinctTable.Clear(); AccumulatedExtinctTable.Load(stream); });
			yield return Table("AreaToABTable", AreaToABTable.Load);
			yield return Table("AttendTable", stream => { AttendTable.Clear(); AttendTable.Load(stream); });
			yield return Table("BannerTable", stream => { BannerTable.Clear(); BannerTable.Load(stream); });
			yield return Table("ClearStageDialogTable", ClearStageDialogTable.Load);
			yield return Table("CostumeLevelTable", CostumeLevelTable.Load);
			yield return Table("DayOfWeekTable", DayOfWeekTable.Load);
			yield return Table("DialogTable", DialogTable.Load);
			yield return Table("DisassembleTable", stream => { DisassembleTable.Clear(); DisassembleTable.Load(stream); });
			yield return Table("DynamicOptionGroupTable", DynamicOptionGroupTable.Load);
			yield return Table("EliteCoopMatchingTable", EliteCoopMatchingTable.Load);
			yield return Table("EliteStageTable", EliteStageTable.Load);
			yield return Table("ErrorTable", ErrorTable.Load);
			yield return Table("ExpandExtinctTicketTable", ExpandExtinctTicketTable.Load);
			yield return Table("FormulaTable", FormulaTable.Load);
			yield return Table("GuildAttendRewardTable", GuildAttendRewardTable.Load);
			// Its Load adds to what the table holds: a new start reads it afresh.
			yield return Table("GuildBattleTimeTable", stream => { GuildBattleTimeTable.Clear(); GuildBattleTimeTable.Load(stream); });
			yield return Table("GuildContributionRewardTable", stream => { GuildContributionRewardTable.Clear(); GuildContributionRewardTable.Load(stream); });
			yield return Table("GuildFlagMainMarkTable", GuildFlagMainMarkTable.Load);
			yield return Table("GuildFlagTable", GuildFlagTable.Load);
			yield return Table("GuildFormulaTable", GuildFormulaTable.Load);
			yield return Table("GuildGradeTable", GuildGradeTable.Load);
			yield return Table("GuildLevelTable", GuildLevelTable.Load);
			yield return Table("GuildShopUpgradeTable", GuildShopUpgradeTable.Load);
			yield return Table("GuildWarFareSkillLevelTable", GuildWarFareSkillLevelTable.Load);
			yield return Table("HallOfFameTable", HallOfFameTable.Load);
			yield return Table("ItemDynamicValueTable", ItemDynamicValueTable.Load);
			yield return Table("ItemGradeTable", ItemGradeTable.Load);
			yield return Table("ItemGroupTable", ItemGroupTable.Load);
			yield return Table("ItemLevelTable", ItemLevelTable.Load);
			yield return Table("ItemPrefixCombineTable", ItemPrefixCombineTable.Load);
			yield return Table("ItemProducedGroupTable", ItemProducedGroupTable.Load);
			yield return Table("ItemProducedTable", ItemProducedTable.Load);
			yield return Table("ItemTable", ItemTable.Load);
			yield return Table("KingdomStoneTable", KingdomStoneTable.Load);
			yield return Table("LevelPackageItemTable", LevelPackageItemTable.Load);
			yield return Table("LevelTable", LevelTable.Load);
			yield return Table("LinkShopTable", LinkShopTable.Load);
			yield return Table("LocalFormulaTable", LocalFormulaTable.Load);
			yield return Table("MapTable", MapTable.Load);
			// Its Load adds to what the table holds: a new start reads it afresh.
			yield return Table("MileageTable", stream => { MileageTable.Clear(); MileageTable.Load(stream); });
			yield return Table("MultipleCRMDataTable", MultipleCRMDataTable.Load);
			yield return Table("NameTable", NameTable.Load);
			yield return Table("OptionChoiceTable", OptionChoiceTable.Load);
			yield return Table("OptionDescriptionTable", OptionDescriptionTable.Load);
			yield return Table("OptionTable", OptionTable.Load);
			yield return Table("PackageCommonTable", PackageCommonTable.Load);
			yield return Table("PackageItemTable", PackageItemTable.Load);
			yield return Table("PetGradeTable", PetGradeTable.Load);
			yield return Table("QuestionTable", QuestionTable.Load);
			yield return Table("RewardDescTable", stream => { RewardDescTable.Clear(); RewardDescTable.Load(stream); });
			yield return Table("LeagueRankingRewardTable", RewardDescTable.LoadLeagueRankingReward);
			yield return Table("SceneToABTable", SceneToABTable.Load);
			// Its Load adds to what the table holds: a new start reads it afresh.
			yield return Table("SelectedItemTable", stream => { SelectedItemTable.Clear(); SelectedItemTable.Load(stream); });
			yield return Table("SequentialShopProductTable", SequentialShopProductTable.Load);
			yield return Table("ShopInformationTable", ShopInformationTable.Load);
			yield return Table("ShopTable", ShopTable.Load);
			yield return Table("GuildShopTable", ShopTable.LoadGuildShop);
			yield return Table("BlackMarketTable", ShopTable.LoadBlackMarket);
			yield return Table("SkillGrownLockTable", SkillGrownLockTable.Load);
			yield return Table("SkillMasteryAbilityTable", SkillMasteryAbilityTable.LoadTable);
			// Its Load adds to what the table holds: a new start reads it afresh.
			yield return Table("SkillMasteryTable", stream => { SkillMasteryTable.Clear(); SkillMasteryTable.Load(stream); });
			yield return Table("StackItemTable", stream => { StackItemTable.Clear(); StackItemTable.Load(stream); });
			yield return Table("StrategyRewardTable", StrategyRewardTable.Load);
			yield return Table("TimeOptionIconTable", TimeOptionIconTable.Load);
			yield return Table("TreasureBox_OpenCostTable", TreasureBox_OpenCostTable.Load);
			yield return Table("TreasureBox_RewardTable", stream => { TreasureBox_RewardTable.Clear(); TreasureBox_RewardTable.Load(stream); });
			yield return Table("TutorialGuideTable", TutorialGuideTable.Load);
			yield return Table("UnusableWorldTable", UnusableWorldTable.Load);
			// The quest book and story mode rows need their conditions loaded first.
			yield return Table("MissionStoryModeConditionTable", stream => MissionTable.LoadStroyModeCondition((MemoryStream)stream));
			// The first mission table with a file: the mission lists are read afresh from it on.
			yield return Table("MissionDiaryTable", stream => { MissionTable.Clear(); MissionTable.LoadDiary(stream); });
			yield return Table("MissionGrowthPackageTable", MissionTable.LoadGrowthPackageTable);
			yield return Table("MissionHiddenTable", MissionTable.LoadHiddenMission);
			yield return Table("MissionQuestBookTable", MissionTable.LoadQuestBook);
			yield return Table("MissionRoyalRankTable", MissionTable.LoadRoyalRank);
			yield return Table("MissionTimeLimitTable", MissionTable.LoadTimeLimit);
			yield return Table("MissionTitleTable", MissionTable.LoadTitle);
			yield return Table("AttendEventTable", stream => AttendTable.EventAttendLoad((MemoryStream)stream));
			// Its Load adds to what the table holds: a new start reads it afresh.
			yield return Table("DispatchMapTable", stream => { DispatchMapTable.Clear(); DispatchMapTable.Load((MemoryStream)stream); });
			yield return Table("MissionExplorationTable", stream => MissionTable.LoadExploration((MemoryStream)stream));
			yield return Table("MissionSealedBookTable", stream => MissionTable.LoadSealedBookTable((MemoryStream)stream));
			yield return Table("MissionStoryModeTable", stream => MissionTable.LoadStoryMode((MemoryStream)stream));
		}

		private static KeyValuePair<string, Action<Stream>> Table(string name, Action<Stream> load)
		{
			return new KeyValuePair<string, Action<Stream>>(name, load);
		}
	}
}
