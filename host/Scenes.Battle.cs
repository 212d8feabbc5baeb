using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Assets.Script;
using Assets.Script.Engine;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Unity's part of the battles: a builder for each battle scene that the map table names (its
	/// SceneName), built as the village's is, with the logic script of the map's combat type, the
	/// combat HUD, the camera, the respawn point and the monster spawn manager with its waves.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>The logic script that a combat type's scenes carry.</summary>
		static readonly Dictionary<CombatType, Type> s_battleLogic = new Dictionary<CombatType, Type>
		{
			{ CombatType.Normal, typeof(SingleBattleLogicScript) },
		};

		static void RegisterBattles()
		{
			using (MemoryStream maps = new MemoryStream(Encoding.UTF8.GetBytes(Resources.Load<TextAsset>(EngineInitializerScript.TableFolder + "MapTable").text)))
				MapTable.Load(maps);
			// The world map's background of each category (of the first display type).
			StandInHost.RegisterPrefab("DataManager", prefab => prefab.GetComponent<DataManager>().m_worldmapDatas.m_backgrounds = new[] { new DataManager.WorldmapData.Backgrounds { m_names = new[] { "worldmap_bg_01" } } });
			StandInHost.RegisterPrefab("WorldMapDialog", prefab => Icons(prefab.transform));
			// The room dialog's clear stars, cut scene lock and clear reward sit on panels of their own; four
			// blessings; the start button's picture; the story scrolls; the cut scene toggle is a button.
			StandInHost.RegisterPrefab("CreateRoomDialog", prefab =>
			{
				CreateRoomDialog room = prefab.GetComponent<CreateRoomDialog>();
				Items(room, "m_mapClearStar", 3);
				Panel(prefab.transform, "m_starPanel", room.m_mapClearStar);
				Panel(prefab.transform, "m_skipPanel", ((GameObject)Get(room, "m_skipToggleLockIcon")).transform);
				Panel(prefab.transform, "m_clearRewardPanel", room.m_stageClearRewardGetButton);
				Items(room.stageBlessSelector, "buttons", 4);
				Child(room.startButton.transform, "Sprite").AddComponent<UISprite>();
				((GameObject)Get(room, "m_storyLabelContainer")).AddComponent<UIScrollView>();
				((Component)Get(room, "m_skipCutSceneToggle")).gameObject.AddComponent<UIButton>();
				// The tabs line up on the tab bar itself.
				Component tabs = (Component)Get(room, "m_tabContainer");
				Set(tabs, "m_grid", tabs.gameObject.AddComponent<UIGrid>());
				Icons(prefab.transform);
			});
			foreach (KeyValuePair<CombatType, Type> logic in s_battleLogic)
			{
				foreach (MapTable.MapInfo map in MapTable.GetCombatTypeToInfos(logic.Key))
					StandInHost.RegisterScene(map.SceneName, () => BuildBattle(logic.Value));
			}
		}

		/// <summary>A child panel of the prefab that holds those parts.</summary>
		static void Panel(Transform parent, string name, params Component[] parts)
		{
			GameObject panel = Child(parent, name);
			foreach (Component part in parts)
				part.transform.SetParent(panel.transform, false);
		}

		static void BuildBattle(Type logicType)
		{
			BuildPeace<CombatHUDScene>(logicType);
		}
	}
}
