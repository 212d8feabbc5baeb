using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Logic.Stage;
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
			{ CombatType.WeekdayDungeon, typeof(SingleBattleLogicScript) },
			{ CombatType.ProofTower, typeof(SingleBattleLogicScript) },
			{ CombatType.InfinityTower, typeof(InfinityTowerLogicScript) },
			{ CombatType.Defence, typeof(CoopLogicScript) },
			{ CombatType.Exploration, typeof(Assets.Script.Logic.Exploration.ExplorationLogicScript) },
		};

		static void RegisterBattles()
		{
			using (MemoryStream maps = new MemoryStream(Encoding.UTF8.GetBytes(Resources.Load<TextAsset>(EngineInitializerScript.TableFolder + "MapTable").text)))
				MapTable.Load(maps);
			// The world map's background of each category (of the first display type).
			StandInHost.RegisterPrefab("DataManager", prefab => prefab.GetComponent<DataManager>().m_worldmapDatas.m_backgrounds = new[] { new DataManager.WorldmapData.Backgrounds { m_names = new[] { "worldmap_bg_01" } } });
			StandInHost.RegisterPrefab("WorldMapDialog", prefab => Icons(prefab.transform));
			// The room dialog's clear stars, cut scene lock and clear reward sit on panels of their own; four
			// blessings; the start button's picture; the story and the rewards scroll; the cut scene toggle is a button.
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
				((Component)Get(room, "_ScrollViewPanel")).gameObject.AddComponent<UIScrollView>();
				((Component)Get(room, "m_skipCutSceneToggle")).gameObject.AddComponent<UIButton>();
				// The tabs line up on the tab bar itself.
				Component tabs = (Component)Get(room, "m_tabContainer");
				Set(tabs, "m_grid", tabs.gameObject.AddComponent<UIGrid>());
				Icons(prefab.transform);
			});
			// The result's three clear stars, the places of its reward items and their slot (an icon).
			StandInHost.RegisterPrefab(nameof(ResultDialog), prefab =>
			{
				ResultDialog result = prefab.GetComponent<ResultDialog>();
				Items(result, "m_clearGradeSprites", 3);
				result.m_equipRendererPositions = new GameObject[4];
				for (int i = 0; i < result.m_equipRendererPositions.Length; i++)
					result.m_equipRendererPositions[i] = Child(prefab.transform, "m_equipRendererPosition" + i);
				result.m_inventoryEquipSlotPrefeb = Resources.Load<InventoryEquipSlot>(nameof(InventoryEquipSlot));
				// The exp bar's glow fades with its tween when the bar has filled.
				result._expGuageEff.gameObject.AddComponent<TweenAlpha>();
				Icons(prefab.transform);
			});
			StandInHost.RegisterPrefab(nameof(InventoryEquipSlot), prefab => Icons(prefab.transform));
			// The sweep's results: a tap closes them.
			StandInHost.RegisterPrefab(nameof(PassRewardDialog), prefab => prefab.AddComponent<UIButton>());
			// The classes' creatures are hit as creatures and carry their name mark (name, title and royal rank over their head).
			for (int classID = 0; classID < 6; classID++)
				StandInHost.RegisterPrefab("pc0" + classID, prefab => { prefab.tag = "Creature"; prefab.AddComponent<CreatureMarkScript>(); });
			// The number that pops up over a marked creature that was hit.
			StandInHost.RegisterPrefab("m_damageMarkPrefab", prefab => prefab.AddComponent<DamageMark>());
			// The pause menu's buttons tell the menu which was clicked; it asks with a normal dialog.
			StandInHost.RegisterPrefab(nameof(SystemDialog), prefab =>
			{
				SystemDialog menu = prefab.GetComponent<SystemDialog>();
				Set(menu, "_NormalDialog", Resources.Load<GameObject>(nameof(NormalDialog)));
				for (int i = 0; i < 5; i++)
				{
					ClickMessage message = ((Component)Get(menu, "_Button" + i)).gameObject.AddComponent<ClickMessage>();
					message.target = menu;
					message.method = "onMouseClick";
				}
			});
			// A creature's fighting: a normal attack of one blow, two skills (the second knocks
			// down), each blow a melee area deal (a trigger sphere around the attacker).
			StandInHost.RegisterPrefab(nameof(DealDefineScript), prefab =>
			{
				prefab.GetComponent<DealDefineScript>().m_dealType = DealDefineScript.DealType.MeleeArea;
				SphereCollider area = prefab.AddComponent<SphereCollider>();
				area.isTrigger = true;
				area.radius = 2.5f;
			});
			StandInHost.RegisterPrefab(nameof(CreatureSkillScript), prefab =>
			{
				CreatureSkillScript skills = prefab.GetComponent<CreatureSkillScript>();
				skills.m_normalAttack = Attack(CombatButtonType.NormalAttack, 100f, DefeatType.Defeat);
				skills.m_skills = new[] { Attack(CombatButtonType.Skill1, 200f, DefeatType.Defeat), Attack(CombatButtonType.Skill2, 150f, DefeatType.Knockdown) };
				skills.m_buttonMapping.Skill1 = 0;
				skills.m_buttonMapping.Skill2 = 1;
			});
			foreach (KeyValuePair<CombatType, Type> logic in s_battleLogic)
			{
				foreach (MapTable.MapInfo map in MapTable.GetCombatTypeToInfos(logic.Key))
				{
					MapTable.MapInfo stage = map;
					StandInHost.RegisterScene(map.SceneName, () => BuildBattle(logic.Value, stage));
				}
			}
		}

		/// <summary>A child panel of the prefab that holds those parts.</summary>
		static void Panel(Transform parent, string name, params Component[] parts)
		{
			GameObject panel = Child(parent, name);
			foreach (Component part in parts)
				part.transform.SetParent(panel.transform, false);
		}

		/// <summary>A tap on a combat button: NGUI's press, then its release.</summary>
		public class Tap : MonoBehaviour
		{
			public CombatHUDButtonScript buttons;

			void OnClick()
			{
				buttons.OnPressButton(gameObject, true);
				buttons.OnPressButton(gameObject, false);
			}
		}

		/// <summary>The combat HUD's left block of each kind of battle (in the order of CombatHUDScene's block types).</summary>
		static readonly Type[] s_leftBlocks = { typeof(CombatHUDLeftBlockMission), typeof(CombatHUDLeftBlockRaid), typeof(CombatHUDLeftBlockMultiBattle),
			typeof(CombatHUDLeftBlockMultiBattle), typeof(CombatHUDLeftBlockExploration), typeof(CombatHUDLeftBlockBase), typeof(CombatHUDLeftBlockBase) };

		static AttackTable.Attack Attack(CombatButtonType button, float damagePercent, DefeatType defeat, float timing = 0.25f)
		{
			AttackTable.Deal deal = new AttackTable.Deal { m_dealPrefab = Resources.Load<GameObject>(nameof(DealDefineScript)), m_defeat = defeat };
			return new AttackTable.Attack { m_combatButtonType = button, m_attackType = button == CombatButtonType.NormalAttack ? AttackType.Normal : AttackType.Skill,
				m_damageAdjustPercent = damagePercent, m_hits = new[] { new AttackTable.Hit { m_timing = timing, m_deals = new[] { deal } } } };
		}

		/// <summary>
		/// The monsters of a stage's waves, by its map type: a pack of two, then one more, or on a
		/// boss map the pack's leader (kind, health, offence, defence).
		/// </summary>
		static (CreatureType type, int hp, int offence, int defence)[][] Waves(MapTable.MapInfo map)
		{
			var wolf = (CreatureType.Monster, 30, 4, 0);
			return new[] { new[] { wolf, wolf }, map.MapType == MapType.Boss ? new[] { (CreatureType.BossMonster, 300, 200, 2) } : new[] { wolf } };
		}

		static void BuildBattle(Type logicType, MapTable.MapInfo map)
		{
			// The stage's spawn manager: its waves stand a few steps ahead of the respawn point; the
			// scene's objects are there when its logic wakes. The tower's logic starts each floor's wave itself.
			GameObject stage = Root("Stage");
			stage.tag = "Stage";
			stage.AddComponent<StageManagerScript>();
			GameObject spawn = Child(stage.transform, "SpawnManager");
			spawn.tag = "SpawnManager";
			MonsterSpawnManagerScript manager = spawn.AddComponent<MonsterSpawnManagerScript>();
			manager.m_groups = Array.ConvertAll(Waves(map), wave => new MonsterSpawnManagerScript.MonsterGroup { m_autoNext = logicType != typeof(InfinityTowerLogicScript), m_monsters = Array.ConvertAll(wave, kind =>
			{
				CreatureScript prefab = (CreatureScript)Prefab(typeof(CreatureScript), kind.type.ToString());
				prefab.gameObject.SetActive(false);
				CreatureScript monster = UnityEngine.Object.Instantiate(prefab);
				monster.transform.SetParent(spawn.transform, false);
				monster.m_archmageOrbScriptInstance = null;
				monster.m_groupActionScript = null;
				Set(monster, "m_shadowDecalPrefab", null);
				monster.tag = "Creature";
				monster.m_creatureType = kind.type;
				monster.m_maxHp = kind.hp;
				monster.m_offence = kind.offence;
				monster.m_defence = kind.defence;
				monster.gameObject.AddComponent<Animator>();
				monster.gameObject.AddComponent<CapsuleCollider>();
				// A monster's blows are slower than a player's: a player's blow stops one that is coming;
				// a boss has a knocking down skill.
				CreatureSkillScript skills = UnityEngine.Object.Instantiate(Resources.Load<CreatureSkillScript>(nameof(CreatureSkillScript)));
				skills.m_normalAttack = Attack(CombatButtonType.NormalAttack, 100f, DefeatType.Defeat, 1.5f);
				skills.m_skills = kind.type == CreatureType.BossMonster ? new[] { Attack(CombatButtonType.Skill1, 200f, DefeatType.Knockdown, 1.5f) } : new AttackTable.Attack[0];
				skills.transform.SetParent(monster.transform, false);
				monster.transform.position = new Vector3(0f, 0f, 2f);
				return monster;
			}) });
			stage.SetActive(true);
			BuildPeace<CombatHUDScene>(logicType, CombatHud);
			// The battle's start starts its timer.
			BattleLogicScript logic = UnityEngine.Object.FindObjectOfType<BattleLogicScript>();
			logic.m_startEvents = new[] { new EventReceiveSocket { m_receiver = logic.GetComponent<CombatTimer>(), m_eventIndex = 0 } };
			PartySpawns(logic);
		}

		/// <summary>A buff list's count of the icons it has no room for sits on a badge of its own, shown only then.</summary>
		static void Buffs(BuffContainer buffs)
		{
			((Component)Get(buffs, "m_buffCountLabel")).transform.SetParent(Child(buffs.transform, "m_buffCountBadge").transform, false);
		}

		/// <summary>The combat HUD's blocks: the left one of each kind of battle, the target gauges of the top one.</summary>
		static void CombatHud(Component component)
		{
			CombatHUDScene hud = (CombatHUDScene)component;
			hud._CombatHudLeftBlocks = Array.ConvertAll(s_leftBlocks, type => (CombatHUDLeftBlockBase)Add(type, hud.transform, type.Name, 1));
			// The buttons: attack, action, command, guard and the two skills; a tap presses and releases one.
			CombatHUDButtonScript buttons = (CombatHUDButtonScript)Get(hud, "m_combatButtonScript");
			buttons.gameObject.AddComponent<UISprite>();
			buttons.m_slots = new CombatHUDButtonScript.ButtonSlot[(int)CombatButtonType.Skill2 + 1];
			for (int i = 0; i < buttons.m_slots.Length; i++)
			{
				CombatHUDButtonScript.ButtonSlot slot = buttons.m_slots[i] = new CombatHUDButtonScript.ButtonSlot { type = (CombatButtonType)i };
				GameObject button = Child(buttons.transform, slot.type.ToString());
				foreach (FieldInfo field in typeof(CombatHUDButtonScript.ButtonSlot).GetFields())
				{
					if (field.FieldType == typeof(GameObject))
						field.SetValue(slot, Child(button.transform, field.Name));
					else if (field.FieldType != typeof(CombatButtonType))
						field.SetValue(slot, field.Name == "button" ? button.AddComponent<UIButton>() : Child(button.transform, field.Name).AddComponent(field.FieldType));
				}
				slot.lockObject.SetActive(false);
				button.AddComponent<Tap>().buttons = buttons;
			}
			// The potion button uses the worn potion.
			Wire(buttons.m_potionButton.AddComponent<UIButton>(), buttons, "OnPotionButtonClick");
			// The pause button opens the pause menu.
			Wire(Child(hud.transform, "m_pauseButton").AddComponent<UIButton>(), hud, "OnPauseButtonClick");
			CombatHUDTopBlock top = (CombatHUDTopBlock)Get(hud, "m_combatTopBlock");
			top.gameObject.AddComponent<UISprite>();
			// The buffs' icons sit on a background that fades with the HUD.
			hud.BuffContainer.gameObject.AddComponent<UISprite>();
			Buffs(hud.BuffContainer);
			top.combatGauges = new CombatHUDTopBlock.CombatGauge[4];
			for (int i = 0; i < top.combatGauges.Length; i++)
			{
				GameObject gauge = Child(top.transform, "gauge" + i);
				top.combatGauges[i] = new CombatHUDTopBlock.CombatGauge { gaugeType = (CombatHUDTopBlock.CombatGaugeType)i, gaugeObject = gauge,
					titleLabel = Child(gauge.transform, "titleLabel").AddComponent<UILabel>(), lightObject = Child(gauge.transform, "lightObject"),
					uiSliders = new[] { Child(gauge.transform, "slider").AddComponent<UISlider>() }, hpGraphNumberLabel = Child(gauge.transform, "hpLabel").AddComponent<UILabel>() };
			}
		}
	}
}
