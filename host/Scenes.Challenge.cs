using System;
using Assets.Script;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// What the prefabs of the challenge modes' dialogs hold beyond a blank placeholder: the
		/// challenge menu's mode buttons (one a ChallengeType), the level choices' buttons with the
		/// maps they stand for, the day dungeons' buttons, the blessing toggles, the first maps of
		/// the gold and day dungeons and the elite raid's map (those of MapTable.csv), and the
		/// pictures of the texture loaders.
		/// </summary>
		static void RegisterChallengePrefabs()
		{
			StandInHost.RegisterPrefab("ChallengeDialog", prefab =>
			{
				Items(prefab.GetComponent<ChallengeDialog>(), "m_challengeModeRenderers", 8);
				// A mode is a button; its lock's title, icon and open condition sit on the lock.
				foreach (ChallengeModeRenderer mode in prefab.GetComponent<ChallengeDialog>().m_challengeModeRenderers)
				{
					mode.gameObject.AddComponent<UIButton>();
					foreach (Component part in new Component[] { mode.m_lockTitleLabel, mode.m_lockIcon, mode.m_requireLevelLabel })
						part.transform.SetParent(mode.m_lockContainer.transform, false);
				}
				Icons(prefab.transform);
			});
			LevelChoice("AbyssDungeonChoiceDialog", 160101, 160102);
			LevelChoice("InfinityTowerChoiceDialog", 160801, 160802);
			LevelChoice("ExplorationChoiceDialog", 160501);
			StandInHost.RegisterPrefab("DayModeSelectDialog", prefab =>
			{
				DayModeSelectDialog dialog = prefab.GetComponent<DayModeSelectDialog>();
				Items(dialog, "m_dayButtons", 2);
				Items(dialog, "m_countLabels", 2);
				for (int i = 0; i < 2; i++)
					dialog.m_countLabels[i].transform.SetParent(dialog.m_dayButtons[i].transform, false);
			});
			StandInHost.RegisterPrefab("DayChoiceDialog", prefab => Items(prefab.GetComponent<DayChoiceDialog>(), "m_levelButtons", 2));
			StandInHost.RegisterPrefab("GoldDungeonDialog", prefab => Blessings(prefab).GetComponent<GoldDungeonDialog>().m_firstMapID = 160400);
			StandInHost.RegisterPrefab("DayDungeonDialog", prefab =>
			{
				DayDungeonDialog dialog = Blessings(prefab).GetComponent<DayDungeonDialog>();
				dialog.m_firstMapID = 160410;
				dialog.m_levelCount = 2;
			});
			StandInHost.RegisterPrefab("EliteRaidDialog", prefab => Blessings(prefab).GetComponent<EliteRaidDialog>().m_mapID = 160601);
			foreach (string name in new[] { "AbyssDungeonDialog", "InfinityTowerDialog" })
				StandInHost.RegisterPrefab(name, prefab => Blessings(prefab));
			// The proof tower shows the player's character and the companion, and the companion's state (none, chosen).
			StandInHost.RegisterPrefab("ProofTowerDialog", prefab =>
			{
				ProofTowerDialog dialog = Blessings(prefab).GetComponent<ProofTowerDialog>();
				Items(dialog, "m_characterInfos", 2);
				Set(dialog, "m_subClassStates", new[] { Child(prefab.transform, "m_subClassStates0"), Child(prefab.transform, "m_subClassStates1") });
				Icons(prefab.transform);
			});
			// A floor of the proof tower is a button.
			StandInHost.RegisterPrefab(nameof(ProofTowerRenderer), prefab => prefab.AddComponent<UIButton>());
			StandInHost.RegisterPrefab("AsyncPVPDialog", prefab => Icons(prefab.transform));
			// The free-for-all's join button has its picture; its rankings' grids sit in the scroll view's panel.
			StandInHost.RegisterPrefab("FreeForAllDialog", prefab =>
			{
				FreeForAllDialog dialog = prefab.GetComponent<FreeForAllDialog>();
				Child(dialog.m_confirmButton.transform, "Sprite").AddComponent<UISprite>();
				dialog.m_scrollViewPanel.gameObject.AddComponent<UIScrollView>();
				dialog.m_scrollViewGrid.transform.SetParent(dialog.m_scrollViewPanel.transform, false);
				dialog.m_scrollViewFriendGrid.transform.SetParent(dialog.m_scrollViewPanel.transform, false);
			});
			StandInHost.RegisterPrefab("AbyssDungeonPopupDialog", prefab => Child(prefab.transform, "m_closeButton").AddComponent<UIButton>());
			// A ranking reward's row: its title's colour, the three grade badges with their labels, and five rewards (an icon or a picture, a count).
			StandInHost.RegisterPrefab(nameof(RewardDescRenderer), prefab =>
			{
				RewardDescRenderer row = prefab.GetComponent<RewardDescRenderer>();
				row.gradeTypeColor = Color.white;
				row.gradeGameOjects = Array.ConvertAll(new int[3], i => Child(prefab.transform, "gradeGameOjects"));
				row.gradeLabels = Array.ConvertAll(row.gradeGameOjects, badge => Child(badge.transform, "gradeLabel").AddComponent<UILabel>());
				for (int i = 0; i < row.rewardInfo.Length; i++)
					row.rewardInfo[i] = new RewardDescRenderer.RewardIcon { iconSprite = Add<UISprite>(prefab.transform, "iconSprite" + i),
						iconTexture = Picture(prefab.transform, "iconTexture" + i), descLabel = Add<UILabel>(prefab.transform, "descLabel" + i) };
			});
		}

		/// <summary>The UI container's result screen of the tower and party battles, shown by its logic; its exit button leaves.</summary>
		static void PvpResult(Transform container)
		{
			PVPResultScene result = Add<PVPResultScene>(container, "ScenePVPResult");
			Wire(Child(result.transform, "m_exitButton").AddComponent<UIButton>(), result, "Exit");
			result.gameObject.SetActive(false);
		}

		/// <summary>A party battle's scene has a place for each of its four members to start at (and to meet its boss at).</summary>
		static void PartySpawns(BattleLogicScript logic)
		{
			foreach (string field in new[] { "m_spawnPositions", "m_bossEncounterPositions" })
			{
				if (logic.GetType().GetField(field) != null)
					Set(logic, field, Array.ConvertAll(new int[4], i => Child(logic.transform, field).transform));
			}
		}

		/// <summary>A level choice: a button a map, with a label.</summary>
		static void LevelChoice(string name, params int[] mapIDs)
		{
			StandInHost.RegisterPrefab(name, prefab =>
			{
				DungeonLevelChoiceDialog dialog = prefab.GetComponent<DungeonLevelChoiceDialog>();
				dialog.m_mapIDs = mapIDs;
				Items(dialog, "m_levelButtons", mapIDs.Length);
				Items(dialog, "m_levelLabels", mapIDs.Length);
				for (int i = 0; i < mapIDs.Length; i++)
					dialog.m_levelLabels[i].transform.SetParent(dialog.m_levelButtons[i].transform, false);
			});
		}

		/// <summary>The four blessing toggles of the stage blessing selectors.</summary>
		static GameObject Blessings(GameObject prefab)
		{
			foreach (StageBlessSelector selector in prefab.GetComponentsInChildren<StageBlessSelector>(true))
				Items(selector, "buttons", 4);
			return prefab;
		}
	}
}
