using System;
using Assets.Script;
using Assets.Script.Engine;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Unity's part of the multiplayer battles: the scenes of the party maps (the elite raid's)
		/// with the party logic, of the league's arena with the league logic and its two sides'
		/// spawn places, of the free-for-all's maps and of the guild battle's with their logic; the
		/// party room's dialog (its places and ready marks, the ready and exit buttons) and the guild
		/// battle's window (its two guilds' panels, a row each, and its exit button).
		/// </summary>
		static void RegisterMulti()
		{
			foreach (MapTable.MapInfo map in MapTable.GetCombatTypeToInfos(CombatType.EliteRaid))
			{
				MapTable.MapInfo stage = map;
				StandInHost.RegisterScene(map.SceneName, () => BuildParty(typeof(EliteRaidLogicScript), stage));
			}
			foreach (MapTable.MapInfo map in MapTable.GetCombatTypeToInfos(CombatType.PvPLeague))
			{
				MapTable.MapInfo arena = map;
				StandInHost.RegisterScene(map.SceneName, () => BuildArena(arena));
			}
			foreach (MapTable.MapInfo map in MapTable.GetCombatTypeToInfos(CombatType.FreeForAll))
				StandInHost.RegisterScene(map.SceneName, BuildFreeForAll);
			foreach (MapTable.MapInfo map in MapTable.GetCombatTypeToInfos(CombatType.GuildBattle))
				StandInHost.RegisterScene(map.SceneName, () => BuildFreeForAll(typeof(GuildBattleLogicScript), 3));
			StandInHost.RegisterPrefab(nameof(GuildBattleInGameDialog), prefab =>
			{
				GuildBattleInGameDialog window = prefab.GetComponent<GuildBattleInGameDialog>();
				GuildBattleInGameDialog.GuildInfo[] guilds = { new GuildBattleInGameDialog.GuildInfo(), new GuildBattleInGameDialog.GuildInfo() };
				for (int i = 0; i < guilds.Length; i++)
				{
					Transform panel = Child(prefab.transform, "Guild" + i).transform;
					foreach (System.Reflection.FieldInfo field in typeof(GuildBattleInGameDialog.GuildInfo).GetFields())
					{
						if (typeof(Component).IsAssignableFrom(field.FieldType))
							field.SetValue(guilds[i], Add(field.FieldType, panel, field.Name, 1));
					}
					guilds[i].FlagMark.gameObject.AddComponent<UITexture>();
					guilds[i].BattleMemberList = new[] { (GuildBattlePlayerRanderer)Add(typeof(GuildBattlePlayerRanderer), panel, "Row0", 1) };
				}
				Set(window, "m_GuildInfos", guilds);
				GameObject flags = (GameObject)Get(window, "m_flagObject");
				Child(flags.transform, "Anchor1");
				Child(flags.transform, "Anchor2");
				Wire((UIButton)Get(window, "m_exitButton"), window, "onButtonClick");
			});
			StandInHost.RegisterPrefab(nameof(MultiPlayDialog), prefab =>
			{
				MultiPlayDialog room = prefab.GetComponent<MultiPlayDialog>();
				Items(room, "m_playerNameLabels", 4);
				room.m_waitingMarks = new GameObject[4];
				for (int i = 0; i < room.m_waitingMarks.Length; i++)
					room.m_waitingMarks[i] = Child(room.m_playerNameLabels[i].transform, "m_waitingMark");
				Wire(room.m_startButton, room, "OnButtonClick");
				Wire(room.m_exitButton, room, "OnButtonClick");
			});
		}

		/// <summary>A party's map: the battle's scene with the party logic, its waiting room.</summary>
		static void BuildParty(Type logicType, MapTable.MapInfo map)
		{
			BuildBattle(logicType, map);
			WaitingRoom();
		}

		/// <summary>The league's arena: the league logic with the combat HUD, the two sides' places a few steps apart.</summary>
		static void BuildArena(MapTable.MapInfo map)
		{
			BuildPeace<CombatHUDScene>(typeof(PvpLogicScript), CombatHud);
			WaitingRoom();
			// The data manager's prefab: a match's common health is twice the fighters' mean offence.
			Engine.Instance.DataManager.m_pvpHpOffenceFactor = 2f;
			GameObject sides = Root("Sides");
			Child(sides.transform, "RespawnA").tag = "RespawnA";
			GameObject b = Child(sides.transform, "RespawnB");
			b.tag = "RespawnB";
			b.transform.position = new Vector3(0f, 0f, 3f);
			sides.SetActive(true);
		}

		/// <summary>
		/// The free-for-all's map (or the guild battle's, with its logic and its HUD's left block): its
		/// logic with the combat HUD (whose score board's rows are a blank score row), the fighters'
		/// places a few steps apart in a row (the guild battle's two sides in two rows facing each other,
		/// a blow's reach apart), the match's minute and (as the league's) its common health.
		/// </summary>
		static void BuildFreeForAll() => BuildFreeForAll(typeof(FreeForAllLogicScript), 2);

		static void BuildFreeForAll(Type logicType, int leftBlock)
		{
			BuildPeace<CombatHUDScene>(logicType, hud =>
			{
				CombatHud(hud);
				PartyScoreContainer board = ((CombatHUDLeftBlockMultiBattle)((CombatHUDScene)hud)._CombatHudLeftBlocks[leftBlock]).m_partyScoreContainer;
				board.itemObj = Add(typeof(PartyScoreItem), board.transform, "itemObj", 1).gameObject;
				board.itemObj.SetActive(false);
			});
			WaitingRoom();
			BattleLogicScript logic = (BattleLogicScript)UnityEngine.Object.FindObjectOfType(logicType);
			PartySpawns(logic);
			Transform[] places = (Transform[])Get(logic, "m_spawnPositions");
			for (int i = 0; i < places.Length; i++)
				places[i].position = logicType == typeof(GuildBattleLogicScript) ? new Vector3(2f * (i % 2), 0f, 2f * (i / 2)) : new Vector3(0f, 0f, 2f * i);
			CombatTimer timer = logic.GetComponent<CombatTimer>();
			timer.m_gameTime = 60f;
			timer.CheckTimerType();
			Engine.Instance.DataManager.m_pvpHpOffenceFactor = 2f;
		}

		/// <summary>
		/// The combat HUD waits hidden until the battle's UI starts (after the waiting room).
		/// </summary>
		static void WaitingRoom()
		{
			CombatHUDScene hud = Engine.Instance.UIContainer.CombatHUDScene;
			// Its virtual pad (which these battles show and hide).
			Set(hud, "m_joyStick", Child(hud.transform, "m_joyStick").AddComponent<UISprite>());
			Icons(hud.transform);
			hud.gameObject.SetActive(false);
		}
	}
}
