using System;
using System.IO;
using Assets.Script;
using Assets.Script.Engine;
using Assets.Script.Engine.Option;
using ServerLibrary.Packets;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Combat rules as a fight runs them: creatures set up as the spawn code sets them, attacks
	/// pressed, their deals' trigger areas touching the target, frames run. Each test starts a
	/// fresh combat scene.
	/// </summary>
	public class CombatTests : IDisposable
	{
		const float Frame = 0.125f;
		readonly TextWriter m_stderr = Console.Error;
		readonly StringWriter m_log = new StringWriter();
		int m_netID = 1000000;

		/// <summary>Runs the scene's frames in the order the logic script does: the engine clock first.</summary>
		class SceneClock : MonoBehaviour
		{
			void Update()
			{
				Engine.Instance.Update();
			}
		}

		public CombatTests()
		{
			Console.SetError(m_log);
			StandInHost.Reset();
			Engine.ReCreate();
			new GameObject("Logic").AddComponent<SceneClock>();
			DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
			data.m_buffTable = data.gameObject.AddComponent<BuffTable>();
			data.m_buffApplyCountOfDeal = 3;
			GameObject camera = new GameObject("Main Camera");
			camera.AddComponent<Camera>();
			Engine.Instance.Camera = camera.AddComponent<CameraScript>();
			Engine.Instance.DataManager = data;
			Engine.Instance.CreatureRepository = new CreatureRepository();
			Engine.Instance.TriggerRepository = new TriggerRepository();
			Engine.Instance.CombatType = CombatType.Normal;
			Engine.Instance.HasToSync = SyncTo.None;
			Engine.Instance.IsHost = true;
		}

		public void Dispose()
		{
			StandInHost.Reset();
			Console.SetError(m_stderr);
		}

		/// <summary>A creature from its prefab, initialised and spawned as MonsterSpawnManagerScript does; the player is the local one.</summary>
		CreatureScript Spawn(CreatureType type, int maxHp, int offence, int defence, float z = 0f, Action<CreatureScript> prefab = null)
		{
			GameObject go = new GameObject(type.ToString());
			go.SetActive(false);
			go.tag = "Creature";
			go.AddComponent<Animator>();
			go.AddComponent<CapsuleCollider>();
			CreatureScript creature = go.AddComponent<CreatureScript>();
			creature.m_noShadow = true;
			creature.m_offence = offence;
			creature.m_defence = defence;
			if (prefab != null)
				prefab(creature);
			go.transform.position = new Vector3(0f, 0f, z);
			go.SetActive(true);
			CreatureSkillScript skills = Resources.Load<CreatureSkillScript>("Skills");
			skills.m_coolTime = new CoolTime();
			creature.ReplaceAnimatorRelatives(null, null, null, skills);
			bool player = type == CreatureType.Player;
			var info = new CreatureInfo(type, string.Empty, type.ToString(), 0, new NetID(++m_netID), maxHp, new Level(1), Exp.Zero, null, new SkillGrownID[0]);
			creature.InitCreature(info, true, player, player);
			if (player)
				Engine.Instance.Player = creature;
			// Full attack stability: every blow does its whole damage, no random spread.
			OptionApply.ApplyStartOption(creature, new OptionValue(OptionType.IncAttackStability_Percent, 10000));
			creature.Spawn(creature.Position, creature.RotationY, creature.DealsWhenSpawn);
			return creature;
		}

		void Run(float seconds)
		{
			for (float t = 0f; t < seconds; t += Frame)
				StandInHost.Step(Frame);
			Assert.DoesNotContain("Exception", m_log.ToString());
		}

		/// <summary>A hit of one melee area deal (a trigger sphere around the attacker) with that reaction, 0.25 s into its attack.</summary>
		static AttackTable.Hit Blow(DefeatType defeat = DefeatType.Defeat)
		{
			DealDefineScript prefab = Resources.Load<DealDefineScript>("Blow");
			prefab.m_dealType = DealDefineScript.DealType.MeleeArea;
			SphereCollider area = prefab.gameObject.AddComponent<SphereCollider>();
			area.isTrigger = true;
			area.radius = 1f;
			var deal = new AttackTable.Deal { m_dealPrefab = prefab.gameObject, m_defeat = defeat };
			return new AttackTable.Hit { m_timing = 0.25f, m_deals = new[] { deal } };
		}

		/// <summary>
		/// The attacker's attack of that one hit, pressed (as its normal attack or as skill 0 on
		/// the button), run to the hit and through its deal's physics steps: the deal's area touches
		/// the target on the first (so the target has reacted for 0.25 s when this returns) and
		/// the deal goes after the second.
		/// </summary>
		void Hit(CreatureScript attacker, Component touched, AttackTable.Hit hit, CombatButtonType button = CombatButtonType.NormalAttack,
			AttackTable.AttackPriority priority = AttackTable.AttackPriority.Normal)
		{
			var attack = new AttackTable.Attack { m_hits = new[] { hit }, m_attackPriority = priority };
			CreatureSkillScript skills = attacker.GetComponentInChildren<CreatureSkillScript>();
			skills.m_normalAttack = attack;
			skills.m_skills = new[] { attack };
			ITarget target = touched.GetComponent<CreatureScript>();
			Assert.True(button == CombatButtonType.NormalAttack ? attacker.NormalAttack(target) : attacker.Skill(0, button, -1, target));
			Run(0.25f);
			Run(3 * Frame);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<DealDefineScript>());
		}

		CreatureScript Fighters(out CreatureScript monster, int monsterHp = 1000, Action<CreatureScript> monsterPrefab = null)
		{
			CreatureScript player = Spawn(CreatureType.Player, 5000, 1000, 0);
			monster = Spawn(CreatureType.Monster, monsterHp, 10, 1000, 1f, monsterPrefab);
			Run(1.25f);
			return player;
		}

		[Theory]
		[InlineData(CreatureDefeatAction.Original, CreatureStateType.Defeat)]
		[InlineData(CreatureDefeatAction.None, CreatureStateType.Stand)]
		public void ABlowTakesOffenceLessDefenceFromHpAndTheTargetReacts(CreatureDefeatAction defeatAction, CreatureStateType state)
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);
			monster.m_defeatAction = defeatAction;

			Hit(player, monster, Blow());

			// Defence equal to offence cuts 0.6 * 1^0.6 = 60% of the offence: 400 of 1000 taken.
			Assert.Equal(600, monster.Hp.RawValue);
			Assert.Equal(state, monster.CurrentStateType);
		}

		[Theory]
		[InlineData(false, AttackTable.WhenEnemyGuard.BlockedByGuard, 400)]
		[InlineData(true, AttackTable.WhenEnemyGuard.IgnoreGuard, 600)]
		[InlineData(true, AttackTable.WhenEnemyGuard.BlockedByGuard, 1000)]
		public void ACriticalAddsHalfButNotOnAGuardWhichBlocksWhatItCan(bool guarding, AttackTable.WhenEnemyGuard whenGuard, int hp)
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);
			OptionApply.ApplyStartOption(player, new OptionValue(OptionType.IncCriticalHit_Percent, 10000));
			if (guarding)
				monster.GuardStart();
			Run(Frame);

			AttackTable.Hit blow = Blow();
			blow.WhenEnemyGuard = whenGuard;
			blow.DisableCounterAttack = true;
			Hit(player, monster, blow);

			Assert.Equal(hp, monster.Hp.RawValue);
		}

		[Theory]
		[InlineData(CreatureType.Monster, 1000)]
		[InlineData(CreatureType.Player, 800)]
		public void WhileSpawningOnlyAPlayerTakesItsShareOfAHit(CreatureType targetType, int hp)
		{
			CreatureScript attacker = Spawn(targetType == CreatureType.Player ? CreatureType.Monster : CreatureType.Player, 5000, 1000, 0);
			Run(1.25f);
			CreatureScript target = Spawn(targetType, 1000, 10, 1000, 1f);
			target.m_damageRateFromOtherPlayerWhenInvincible = 0.5f;

			Hit(attacker, target, Blow());

			Assert.Equal(CreatureStateType.Spawn, target.CurrentStateType);
			Assert.Equal(hp, target.Hp.RawValue);
		}

		[Fact]
		public void AReflectingTargetSendsItsShareOfTheDamageBack()
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);
			OptionApply.ApplyStartOption(monster, new OptionValue(OptionType.Reflect_Percent, 5000));

			Hit(player, monster, Blow());

			Assert.Equal(600, monster.Hp.RawValue);
			Assert.Equal(4800, player.Hp.RawValue);
		}

		[Fact]
		public void AShieldTakesTheBlowFirstAndTheCreatureOnlyStaggers()
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster, 1000, shielded =>
			{
				shielded.m_hasShield = true;
				shielded.m_shieldHpRate = 0.3f;
			});

			// The 300 shield holds 300 of the 400.
			Hit(player, monster, Blow(DefeatType.Knockdown));

			Assert.Equal(900, monster.Hp.RawValue);
			Assert.Equal(CreatureStateType.GuardDefeat, monster.CurrentStateType);
		}

		[Fact]
		public void AKnockdownLaysTheCreatureDownUntilItStandsUp()
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);

			Hit(player, monster, Blow(DefeatType.Knockdown));
			Assert.Equal(CreatureStateType.Knockdown, monster.CurrentStateType);
			Run(1.5f);
			Assert.True(monster.IsLayDown);

			// Start (1 s), the ground time (the given 1 s, and under 1 s more for a monster hit by a player), the end (1 s).
			Run(2.75f);
			Assert.Equal(CreatureStateType.Stand, monster.CurrentStateType);
			Assert.False(monster.IsLayDown);
		}

		[Theory]
		[InlineData(DefeatType.Knockback, CreatureStateType.Knockdown)]
		[InlineData(DefeatType.Stun, CreatureStateType.Stun)]
		public void OnlyAStrongerReactionCutsAKnockdownShort(DefeatType second, CreatureStateType state)
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);

			Hit(player, monster, Blow(DefeatType.Knockdown));
			Hit(player, monster, Blow(second));

			Assert.Equal(state, monster.CurrentStateType);
		}

		[Theory]
		[InlineData(false, CreatureStateType.Dead)]
		[InlineData(true, CreatureStateType.DeepSleep)]
		public void AHitBeyondHpKillsUnlessTheDealMustNotKill(bool doNotKill, CreatureStateType state)
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster, 300);
			AttackTable.Hit blow = Blow();
			blow.m_deals[0].DoNotKill = doNotKill;

			Hit(player, monster, blow);
			Run(Frame);

			Assert.Equal(0, monster.Hp.RawValue);
			Assert.Equal(state, monster.CurrentStateType);
			Assert.Equal(!doNotKill, monster.IsDead);
			Assert.Equal(1, player.KillCount);
		}

		[Theory]
		[InlineData(GroggyInfo.Original, AttackTable.AttackPriority.Skill, CreatureStateType.Groggy)]
		[InlineData(GroggyInfo.Original, AttackTable.AttackPriority.Normal, CreatureStateType.Defeat)]
		[InlineData(GroggyInfo.NeverOccur, AttackTable.AttackPriority.Skill, CreatureStateType.Defeat)]
		public void AGroggyBlowStunsByItsChanceACreatureThatCanGoGroggy(GroggyInfo groggyInfo, AttackTable.AttackPriority priority, CreatureStateType state)
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);
			monster.m_groggyInfo = groggyInfo;
			// A skill's 40% chance on a monster, raised past certainty by the attacker's option; a
			// normal blow has no chance to raise.
			OptionApply.ApplyStartOption(player, new OptionValue(OptionType.IncGroggy_Percent, 10000));
			AttackTable.Hit blow = Blow();
			blow.m_deals[0].m_groggyType = GroggyType.Groggy;

			Hit(player, monster, blow, CombatButtonType.NormalAttack, priority);
			Assert.Equal(state, monster.CurrentStateType);

			// A groggy lasts the creature's groggy time (3 s), a defeat its animation (1 s).
			Run(2.5f);
			Assert.Equal(state == CreatureStateType.Groggy ? state : CreatureStateType.Stand, monster.CurrentStateType);
			Run(0.5f);
			Assert.Equal(CreatureStateType.Stand, monster.CurrentStateType);
		}

		[Theory]
		[InlineData(300, 6.375f)]
		[InlineData(1000, 9.375f)]
		public void AKillCutsTheKillersSkillCooldown(int monsterHp, float remain)
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster, monsterHp);
			OptionApply.ApplyStartOption(player, new OptionValue(OptionType.ReduceSkillCoolTimeOnKill, 3f, 0));

			// The skill starts its 10 s cooldown, of which its hit and the deal's steps take 0.625 s.
			Hit(player, monster, Blow(), CombatButtonType.Skill1);

			Assert.Equal(remain, player.CooltimeManager.GetRemainTime(CombatButtonType.Skill1));
			Assert.False(player.Skill(0, CombatButtonType.Skill1));
		}

		/// <summary>A blow that puts the buff (a type of the scene's buff table) on whom it hits.</summary>
		static AttackTable.Hit BuffingBlow(BuffData buff)
		{
			Engine.Instance.DataManager.m_buffTable.m_buffDatas = new[] { buff };
			AttackTable.Hit blow = Blow(DefeatType.None);
			AttackTable.Deal deal = blow.m_deals[0];
			deal.m_buffTypeID = buff.m_buffTypeID;
			deal.m_buffLevelPerTT = 10000;
			deal.m_buffProbabilityPerTT = 10000;
			deal.m_buffTarget = BuffTarget.To;
			return blow;
		}

		[Fact]
		public void ADebuffLowersAStatStacksWhenRenewedAndWearsOff()
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);
			var armourBreak = new BuffData
			{
				m_buffTypeID = 7,
				m_category = BuffCategory.Debuff_Solo,
				m_maintainTime = 2f,
				m_renewType = BuffRenewType.Add,
				m_options = new[] { new OptionValue(OptionType.IncDefence_Percent, -2500) },
			};

			Hit(player, monster, BuffingBlow(armourBreak));
			Assert.Equal(750, monster.Stat.TotalDefence.Int);
			Hit(player, monster, BuffingBlow(armourBreak));
			Assert.Equal(500, monster.Stat.TotalDefence.Int);

			// The renewal started its 2 s again.
			Run(1.5f);
			Assert.True(monster.BuffManager.HasBuff(armourBreak.TypeID));
			Run(1f);
			Assert.False(monster.BuffManager.HasBuff(armourBreak.TypeID));
			Assert.Equal(1000, monster.Stat.TotalDefence.Int);
		}

		[Fact]
		public void AStunningBuffHoldsTheCreatureForItsTime()
		{
			CreatureScript monster;
			CreatureScript player = Fighters(out monster);
			var shock = new BuffData
			{
				m_buffTypeID = 8,
				m_category = BuffCategory.Debuff_Solo,
				m_maintainTime = 2.5f,
				m_toggleActions = new[] { BuffToggleActionType.Stun },
			};

			Hit(player, monster, BuffingBlow(shock));
			Run(2f);
			Assert.Equal(CreatureStateType.Stun, monster.CurrentStateType);
			Run(0.5f);
			Assert.Equal(CreatureStateType.Stand, monster.CurrentStateType);
		}

		[Fact]
		public void ABreakableTakesOneHitASecondAndBreaksAtZeroDurability()
		{
			CreatureScript player = Spawn(CreatureType.Player, 5000, 1000, 0);
			GameObject barrel = new GameObject("Barrel");
			barrel.SetActive(false);
			barrel.AddComponent<BoxCollider>();
			CrashScript crash = barrel.AddComponent<CrashScript>();
			crash.m_durability = 2;
			crash.m_middle = new GameObject("Cracked");
			crash.m_middle.transform.parent = barrel.transform;
			crash.m_after = new GameObject("Broken");
			crash.m_after.transform.parent = barrel.transform;
			barrel.SetActive(true);
			Run(1.25f);

			Hit(player, crash, Blow());
			Assert.True(crash.m_middle.activeSelf);
			Hit(player, crash, Blow());
			Assert.Equal(1, crash.m_durability);

			Run(1f);
			Hit(player, crash, Blow());
			Run(0.25f);
			Assert.True(crash.IsDead);
			Assert.True(crash.m_after.activeSelf);
		}
	}
}
