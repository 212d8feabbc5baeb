/*
 * Handles the combat side of a creature: ending attacks, taking damage, choosing how it reacts to
 * a hit, groggy rolls, dying and riding notifications. A computed hit runs through OnDamaged into
 * ProcessDamage, where Judge sets the amount, the shield or HP is reduced, an OnDamagedPacket is
 * sent, marks are shown and damage is reflected. ProcessDealResult then either ends the creature
 * (kill, deep sleep or tank sleep) or picks a defeat or groggy type for OnDealResult, which passes
 * it to the state manager and applies option buffs. Other clients apply the same hit through
 * OnDamagedPacket. Reflected damage for creatures not under local control is sent to their owner
 * as a RequestDamagePacket.
 */
using System;
using System.Linq;
using UnityEngine;
using ServerLibrary.Packets;
using Assets.Script.Common;
using Assets.Script.Engine.Option;
using ApplyCondition = Assets.Script.Engine.Option.OptionBuff.ApplyCondition;

namespace Assets.Script.Engine
{
	public sealed partial class CreatureScript : NetIDScript, IMotionEffectOwner, IMotionSoundOwner, ITransform, IPathAgent, ITarget
	{
		/// <summary>
		/// Clears the attack flags and skill index first, so the listeners notified below already
		/// see the creature as not attacking. The AI is told whether the finished attack had Avoid
		/// priority, and a monster's cooldown for the skill starts only now that the attack has
		/// ended.
		/// </summary>
		public void OnAttackEnd(int skillIndex, CombatButtonType buttonType, AttackTable.AttackPriority attackPriority)
		{
			IsNormalAttacking = false;
			IsSkilling = false;
			m_skillingIndex = -1;

			if (m_ai != null)
				m_ai.OnAttackEnd(skillIndex, attackPriority == AttackTable.AttackPriority.Avoid);

			// 몬스터의 스킬 사용시 해당 스킬 쿨타임 시작
			if (m_monsterSkillCooltimeManager != null)
				m_monsterSkillCooltimeManager.StartCooling(skillIndex);

			if (IsMySelf)
				Engine.Instance.PlayerCombatUIManager.EndAttack();

			if ( m_ridableScript != null)
				m_ridableScript.OnAttackEnd(skillIndex);

			if (m_groupActionScript != null)
				m_groupActionScript.Skill(NetID, skillIndex);
		}

		public void GuardStart()
		{
			m_stateManager.GuardStart();
		}

		/// <summary>
		/// Unless forceDoIt is set, the guard is kept while a state program is running, so only a
		/// forced call can end it during one.
		/// </summary>
		public void GuardEnd(bool forceDoIt = false)
		{
			if (!forceDoIt && IsDoingStateProgram())
			{
				return;
			}
			m_stateManager.GuardEnd();
		}

		public bool IsDead
		{
			get { return m_isDead; }
			// The player death count rises only for the local player's own creature and only on a
			// false-to-true change. StartFalling and OnDie both set this flag, but a death is
			// counted once.
			set
			{
				if (IsMySelf && !m_isDead && value)
				{
					Engine.Instance.CombatRecorder.IncPlayerDeadCount();
				}
				m_isDead = value;
			}
		}

		public bool IsFalling { get; private set; }

		public bool IsRidable
		{
			get
			{
				if (m_ridableScript == null)
					return false;

				return m_ridableScript.IsRidable;
			}
		}

		public bool ExcludeToBeTarget
		{
			get { return m_excludeToBeTarget; }
			set { m_excludeToBeTarget = value; }
		}

		public int MinHp { get; set; }

		public int AccDamageToMonsters { get; set; }

		public bool DisableCounterAttack { get; set; }

		public Transform RideBone
		{
			get 
			{
				if ( m_ridableScript == null)
					return null;

				return GetBone( m_ridableScript.m_bone);
			}
		}


		public Hp Hp
		{
			get { return m_hp; }
			// Under VillageServer sync, any value lower than the current HP is ignored, so HP can
			// rise but never fall there; this also holds for Die, which sets HP to zero through
			// this setter. Every accepted value is checked against the total max HP stat before HP
			// events, HP-based dialogs and the golden toad HP record run.
			set
			{
				if (Engine.Instance.HasToSync == SyncTo.VillageServer && value < m_hp)
				{
					return;
				}

				m_hp = value;
				m_hp.Check(Stat.TotalMaxHp.Int);
				if (m_eventScript != null)
					m_eventScript.TryActivateHpEvent(this, gameObject);

				if (m_battleDialogScript != null)
					m_battleDialogScript.CreateDialogByHp();

				// 전투 레코드 체크
				if (Engine.Instance.CombatType == CombatType.Normal &&
					(CreatureType == CreatureType.GoldenToad ) )
				{
					Engine.Instance.CombatRecorder.SetGoldenToadLeftHpRate(HpRate);
				}
			}
		}

		public AttackSequencer AttackSequencer { get { return m_attackSequencer; } }

		public IMaskCondition HitMaskCondition
		{
			get { return m_hitMaskCondition; }
		}

		public IMaskCondition DealMaskCondition
		{
			get { return m_dealMaskCondition; }
		}

		public int SpawnIndex { get; set; }

		/// <summary>
		/// Applies a fixed amount of damage without Judge, shields, AI notification or reflection.
		/// Zero damage, a dead creature or the global damage halt end the call with nothing sent.
		/// The deal result is always treated as long range with no shield hit, and counts as a
		/// groggy attack whenever groggyType is not None.
		/// </summary>
		public void OnDamaged(int damage, AttackTable.AttackPriority attackPriority, DefeatType defeat, GroggyType groggyType, CreatureScript attacker, bool killRecording)
		{
			if (CurrentStateType == CreatureStateType.Dead)
				return;
			
			if (Engine.Instance.NoDamage.Halt)
				return;

			if (damage == 0)
				return;

			SetHpWithDamage(damage, null);

			NetID attackerNetID = NetID.Invalid;					// 공격한 객체의 NetID
			if (!Util.IsNull(attacker))
				attackerNetID = attacker.NetID;

			if (m_groupActionScript != null)
				m_groupActionScript.OnDamaged(NetID);

			OnDamagedPacket onDamagedPacket = new OnDamagedPacket(NetID, attackerNetID, false, damage, Hp.RawValue, true, m_explorationCreatureID);
			SendPacket(onDamagedPacket);

			ShowDamagedProcess(attackerNetID, false, damage, true);
			ProcessDealResult(attacker, attackPriority, defeat, groggyType, false, 0, true, false,
				groggyType != GroggyType.None, 0, 0, false, false, killRecording, true, false, 0, 0);
		}

		/// <summary>
		/// Returns the final damage, which is 0 when the creature is dead, damage is halted, or
		/// ProcessDamage rejects or misses the hit. The group action script is notified before
		/// damage is computed, so a missed hit still counts as a hit for it. The deal result is
		/// applied even when the damage is 0.
		/// </summary>
		public int OnDamaged(CreatureScript attacker, int offence, float damageAdjustPercent, AttackTable.AttackPriority attackPriority, DefeatType defeat, GroggyType groggyType, int additionalGroggyPercent, bool isLongRange, bool rotateByAttackerOppositeSide, bool doNotKill, out bool isCritical, bool isGroggyAttack = false, float flyingTimeRate = 0f, float flyingHeight = 0, bool isFlyingSmash = false, bool killRecording = true, bool ignoreCreatureDefeatAction = false, bool disableCounterAttack = true, float finalDamageRate = 1, bool rotateToDealPosition = false, float knockdownDistance = 0, float groggydownDistance = 0)
		{
			isCritical = false;
			if (CurrentStateType == CreatureStateType.Dead)
				return 0;

			if (Engine.Instance.NoDamage.Halt)
				return 0;
			
			if (m_groupActionScript != null)
				m_groupActionScript.OnDamaged(NetID);

			int damageResultValue;
			bool shieldDamaged = ProcessDamage(attacker, offence, damageAdjustPercent, isLongRange, disableCounterAttack, attackPriority, finalDamageRate, out damageResultValue, out isCritical);
			ProcessDealResult(attacker, attackPriority, defeat, groggyType, doNotKill, additionalGroggyPercent, isLongRange, rotateByAttackerOppositeSide, isGroggyAttack, flyingTimeRate, flyingHeight, isFlyingSmash, shieldDamaged, killRecording, ignoreCreatureDefeatAction, rotateToDealPosition, knockdownDistance, groggydownDistance);

			return damageResultValue;
		}

		/// <summary>
		/// Either ends the creature's life or picks the defeat and groggy types for OnDealResult. A
		/// lethal hit that kills or puts the creature to sleep returns early, and OnDealResult is
		/// skipped.
		/// </summary>
		private void ProcessDealResult(CreatureScript attacker, AttackTable.AttackPriority attackPriority, DefeatType defeat, 
			GroggyType groggyType, bool doNotKill, int additionalGroggyPercent, bool isLongRange, bool rotateByAttackerOppositeSide,
			bool isGroggyAttack, float flyingTimeRate, float flyingHeight, bool isFlyingSmash, bool shieldDamaged, bool killRecording,
			bool ignoreCreatureDefeatAction, bool rotateToDealPosition, float knockdownDistance, float groggydownDistance)
		{
			DefeatType defeatType = DefeatType.None;
			GroggyType groggyTypeForResult = GroggyType.None;

			float rotationY;
			// With rotateToDealPosition the creature keeps its current facing, and the attacker's
			// position is ignored.
			if (rotateToDealPosition)
			{
				rotationY = RotationY;
			}
			else
			{
				rotationY = GetDefeatRotationY(attacker, rotateByAttackerOppositeSide);
			}

			// At zero HP, a ridable monster with no rider gets GroggyRidable instead of dying. A
			// creature already in the groggy ridable state only gets a plain Defeat.
			if (Hp.IsZero())
			{
				// 쓰러지는 상태이면서 라이딩 몬스터를 타고 있을 경우 툭 알박는다.
				if (m_stateManager.IsGroggyRidableState())
				{
					defeatType = DefeatType.Defeat;
				}
				else
				{
					if (m_ridableScript == null
					    || IsRiderOn)
					{
						// OnKill is not called when the creature is already in deep sleep, so
						// finishing a sleeping creature gives the attacker no second kill.
						if (!Util.IsNull(attacker) && !IsDeepSleep)
						{
							attacker.OnKill(isGroggyAttack);
						}

						NetID nonNullAttackerNetID = (Util.IsNull(attacker) ? NetID.Invalid : attacker.NetID);

						// Tanks always sleep instead of dying. Massive creatures always die, even
						// when doNotKill is set. Other creatures die unless doNotKill is set, in
						// which case they fall into deep sleep facing rotationY.
						if (CreatureType == CreatureType.Tank)
						{
							TankDeepSleep();
						}
						else if (CreatureTypeHelper.IsMassive(CreatureType) || !doNotKill)
						{
							Die(defeat, attacker, killRecording);
						}
						else
						{
							DeepSleep(rotationY, nonNullAttackerNetID);
						}
						return;
					}
					else
					{
						groggyTypeForResult = GroggyType.GroggyRidable;
					}
				}
			}
			else if (ignoreCreatureDefeatAction)
			{
				// The given defeat and groggy types are used as they are, with no groggy roll and
				// no defeat-action lookup.
				defeatType = defeat;
				groggyTypeForResult = groggyType;
			}
			else
			{
				// 내가 그로기 먹인 직후에 다른 그로기 스킬을 맞는 경우 때문에
				// 타이밍 문제가 발생한다. (그로기는 무조건 돌을 맞았던 순간에 처리하면 되는데, 너무 타이밍 별로임)
				// 따라서, 현재 그로기 상태일 때는 굳이 여기서 처리하지 않아도 된다.
				if (!CreatureStateTypeHelper.IsGroggyState(CurrentStateType))
				{
					if (CurrentStateType == CreatureStateType.GroggyDown && attackPriority == AttackTable.AttackPriority.Groggy)
					{
						// 넉백상태에서 그로기 걸리면 무시
						// (공중에 뜬 상태에서 넉백 맞다가 그로기 떨어지면 피해가 많은 문제)
					}
					else
					{
						groggyTypeForResult = CheckGroggyOccur(attacker, attackPriority, groggyType, additionalGroggyPercent);
					}
				}

				// A groggy result replaces any defeat reaction, so defeatType stays None. A hit
				// with no attacker uses the given defeat type as it is, and a hit absorbed by the
				// shield becomes GuardDefeat.
				if (groggyTypeForResult == GroggyType.None)
				{
					if (Util.IsNull(attacker))
					{
						defeatType = defeat;			// 히트되지 않은 외부요인에 의한 공격
					}
					else
					{
						if (shieldDamaged)
						{
							defeatType = DefeatType.GuardDefeat;
						}
						else
						{
							CreatureDefeatAction defeatAction = m_defeatAction;	// 내가 대상에게 피격 당했을 경우 나는 어떻게 반응할 것인가...
							if ((m_ridableScript != null) && IsRiderOn)
							{
								defeatAction = m_ridableScript.DefeatAction;		// 라이딩 중일 때는 라이딩 몬스터에 설정된 맞기액션에 따른다.
							}
							defeatType = Judge.GetDefeatResult(attackPriority, defeatAction, defeat);
						}
					}
				}
			}

			// Only logs an error for a player hitting a player who is not an enemy; the hit result
			// is still applied below.
			if (!Util.IsNull(attacker) && attacker.CreatureType == CreatureType.Player && CreatureType == CreatureType.Player && !attacker.IsEnemy(this))
			{
				Debug.LogErrorFormat("{0} is try to attack {1}. current skil index {2}, current hit index {3}", attacker.Name, Name, attacker.CurrentSkillIndex, attacker.CurrentHitIndex);
			}

			float actualKnockdownDistance = knockdownDistance;
			float actualGroggydownDistance = groggydownDistance;
			OnDealResult(rotationY, defeatType, groggyTypeForResult, isLongRange, attacker, flyingTimeRate, flyingHeight, isFlyingSmash, 0, false, false, actualKnockdownDistance, actualGroggydownDistance);
		}

		private void TankDeepSleep()
		{
			IsDeepSleep = true;
			m_stateManager.TankDeepSleep();
		}

		/// <summary>
		/// Returns the rotation the hit creature should take. With no attacker, or when a summon's
		/// owner cannot be found, the creature keeps its current facing.
		/// </summary>
		private float GetDefeatRotationY(CreatureScript attacker, bool rotateByAttackerOppositeSide)
		{
			float rotationY = RotationY;

			if (Util.IsNull(attacker))
				return rotationY;

			CreatureScript creatureScript = attacker;
			if (attacker.IsChild && attacker.CreatureType == CreatureType.Friend)	// 친화 소환몬은 주인의 위치를...
			{
				NetID parentNetID = attacker.ParentNetID;
				creatureScript = Engine.Instance.CreatureRepository.Get(parentNetID);
			}

			if (!Util.IsNull(creatureScript))
			{
				// When the opposite-side option is set and this creature stands ahead of the
				// attacker, it takes the attacker's facing turned by 180 degrees. Otherwise
				// CommonMath works out the rotation from the two positions.
				if (rotateByAttackerOppositeSide && IsFrontOf(creatureScript))
				{
					rotationY = creatureScript.RotationY + 180;
				}
				else
				{
					rotationY = CommonMath.GetRotationY(this, creatureScript);
				}
			}
			return rotationY;
		}

		/// <summary>
		/// Tests the sign of the dot product of the attacker's facing vector with the
		/// attacker-to-victim vector on the XZ plane. For example, with a facing vector of (0,1), a
		/// victim offset of (3,2) gives 2, which is in front, while (3,-1) gives -1, which is
		/// behind; zero counts as not in front.
		/// </summary>
		private bool IsFrontOf(CreatureScript attacker)
		{
			Vector2 attackerRotationVec = CommonMath.RotateToVec2(attacker.RotationY);
			Vector2 positionAttackerToVictim = new Vector2(attacker.Position.x, attacker.Position.z);
			Vector2 positionVictim = new Vector2(Position.x, Position.z);
			Vector2 adjust = positionVictim - positionAttackerToVictim;

			var angle = Vector2.Dot(attackerRotationVec, adjust);
			return angle > 0;
		}

		/// <summary>
		/// Reflected damage is reported under the reflector's ParentNetID. The creature under local
		/// control applies it, sends the packet and shows the mark. Any other client asks the owner
		/// to apply it, and the owner handles that request in OnRequestDamagePacket by calling this
		/// method again.
		/// </summary>
		public void OnReflectDamage(CreatureScript reflector, int reflectDamage)
		{
			if (reflectDamage == 0)
				return;

			NetID reflectorNetID = NetID.Invalid;
			if (!Util.IsNull(reflector))
				reflectorNetID = reflector.ParentNetID;	//밤대발바닥 소환시 이와같이 처리 필수

			if (IsUnderMyControl)
			{
				SetHpWithDamage(reflectDamage, reflector);
				OnDamagedPacket onDamagedPacket = new OnDamagedPacket(NetID, reflectorNetID, false, reflectDamage, Hp.RawValue, true, m_explorationCreatureID);
				SendPacket(onDamagedPacket);
				ShowDamagedProcess(reflectorNetID, false, reflectDamage, true);
			}
			else
			{
				RequestDamagePacket requestDamagePacket = new RequestDamagePacket(NetID, reflectorNetID, false, reflectDamage, true);
				Engine.Instance.SendCreaturePacket(requestDamagePacket);
			}
		}

		/// <summary>
		/// Returns true only when the damage went to the shield. It returns false with zero damage
		/// when damage is halted, when either side cannot deal or take damage, or when the AI
		/// reports a miss. In each of those cases HP, packets and reflection are left untouched.
		/// </summary>
		public bool ProcessDamage(CreatureScript attacker, int offence, float damageAdjustPercent, bool isLongRange, bool disableCounterAttack, AttackTable.AttackPriority attackPriority, float finalDamageRate, out int damage, out bool isCritical)
		{
			damage = 0;
			isCritical = false;

			// No Damage
			if (Engine.Instance.NoDamage.Halt) { return false; }

			bool attackerCanDamage = true;
			if (!Util.IsNull(attacker))
			{
				attackerCanDamage = attacker.CanDamage();
			}
			if (!CanBeDamaged() || !attackerCanDamage)
			{
				return false;
			}


			// 상태에 따른 데미지 계산 (강한 타격 공식 적용)
			damage = Judge.GetDamage(offence, damageAdjustPercent, attacker, this, isLongRange, attackPriority, IsGuarding, out isCritical);
			// The scaled damage is truncated and capped. For example, 500 damage with a rate of
			// 1.5 gives 750, and a cap of 600 lowers it to 600.
			damage = (int)Math.Min(damage * finalDamageRate, m_maxDamageValue);

			if (isCritical == true)
			{
				attacker.OptionBuffContainer.Apply(OptionBuff.ApplyCondition.CriticalAttack, this, damage);
				OptionBuffContainer.Apply(OptionBuff.ApplyCondition.CriticalDefeat, attacker, damage);
			}
		
			// The shield takes the hit only if the creature has a shield with HP left and is not
			// in the Attack state; otherwise HP is reduced.
			bool hasShieldDamaged = m_hasShield && (m_shieldHp.RawValue > 0 && CurrentStateType != CreatureStateType.Attack);
			bool damageMissed = false;

			// Notify
			if (m_ai != null)
			{
				// The AI sees the final damage and can cancel the whole hit by reporting a miss.
				damageMissed = m_ai.OnDamaged(attacker, damage, disableCounterAttack);
				if (damageMissed)
					return false;
			}
			{	// Damage
				bool shieldDamaged = false;
				if (hasShieldDamaged)
					shieldDamaged = SetShieldHpWithDamage(damage, attacker);
				else
					SetHpWithDamage(damage, attacker);

				// Packet
				NetID attackerNetID = NetID.Invalid;
				if (!Util.IsNull(attacker))
					attackerNetID = attacker.ParentNetID;	//밤대발바닥 소환시 이와같이 처리 필수

				// The packet carries the HP after the change, which other clients set directly in
				// OnDamagedPacket.
				OnDamagedPacket onDamagedPacket = new OnDamagedPacket(NetID, attackerNetID, isCritical, damage, Hp.RawValue, isLongRange, m_explorationCreatureID);
				SendPacket(onDamagedPacket);
				ShowDamagedProcess(attackerNetID, isCritical, damage, isLongRange);

				// 반사 데미지
				ReflectDamageToAttacker(attacker, damage, isLongRange);

				return shieldDamaged;
			}
		}

		// 회피성공?
		public bool CanAvoid(CreatureScript attacker)
		{
			bool isAvoid = Judge.IsAvoid(this, attacker);
			return isAvoid;
		}

		public void ShowMiss(CreatureScript attacker)
		{
			Debug.Log("-------------- Show Miss");
			if(m_markScript != null)
				m_markScript.ShowAvoid(attacker.NetID);

			AttackMissPacket attackMissPacket = new AttackMissPacket(NetID, attacker.NetID);
			SendPacket(attackMissPacket);
		}

		/// <summary>
		/// Reflection goes to a summoned attacker's owner, found by ParentNetID, and nothing is
		/// reflected if that owner cannot be found. A reflect amount of 0 is dropped inside
		/// OnReflectDamage.
		/// </summary>
		private void ReflectDamageToAttacker(CreatureScript attacker, int damage, bool isLongRange)
		{
			// 반사 데미지
			// 지속시간이 설정된 buff는 피격 시점에 시전되면 지속시간이 '0' 이므로, 버프가 적용되지 않는다. 
			// 수락버프 따로 정의해서 처리하지 말고 그냥 적용시켜서 내가 버프 시작전까지만 상대가 때리면 꼼짝 못하게 지뢰버프로 ..
			if (Util.IsNull(attacker))
				return;

			int reflectDamage = Judge.GetReflectDamage(attacker, this, damage, isLongRange);
			if (attacker.IsChild)	//밤대발바닥 소환시 이와같이 처리 필수
			{
				CreatureScript parent = Engine.Instance.CreatureRepository.Get(attacker.ParentNetID);
				if (!Util.IsNull(parent))
				{
					parent.OnReflectDamage(this, reflectDamage);
				}
			}
			else
			{
				attacker.OnReflectDamage(this, reflectDamage);
			}
		}

		/// <summary>
		/// Returns the groggy type to apply, or None. Only hits from players or Friend creatures
		/// can cause groggy, and creatures with a ridable script always get GroggyRidable in its
		/// place.
		/// </summary>
		public GroggyType CheckGroggyOccur(CreatureScript attacker, AttackTable.AttackPriority attackPriority, GroggyType groggyType, int additionalGroggyPercent)
		{
			if (groggyType == GroggyType.None)
				return GroggyType.None;

			if (Util.IsNull(attacker))
				return GroggyType.None;

			if (attacker.CreatureType != CreatureType.Player && attacker.CreatureType != CreatureType.Friend)
			{
				return GroggyType.None;
			}

			// AlwaysOccur returns without a roll and NeverOccur always blocks. The two "only"
			// settings let just their matching type through to the roll below.
			switch (GroggyInfo)
			{
				case GroggyInfo.AlwaysOccur:
					{
						if (m_ridableScript != null)
						{
							groggyType = GroggyType.GroggyRidable;
						}
						return groggyType;
					}

				case GroggyInfo.NeverOccur:
					return GroggyType.None;

				case GroggyInfo.GroggyOnly:
					if (groggyType != GroggyType.Groggy)
						return GroggyType.None;
					break;

				case GroggyInfo.GroggyDownOnly:
					if (groggyType != GroggyType.GroggyDown)
						return GroggyType.None;
					break;
			}
			
			// Creatures that use a groggy gauge never roll: they turn Groggy only once the gauge
			// built up in ShowDamagedProcess reaches its maximum.
			if (m_useGroggyValue)
			{
				if (m_groggyValue >= m_groggyMaxValue)
				{
					//그로기가 증가하다가 이벤트로 인해 상태값이 바뀌어 그로기 상태로 전환 되는 방식
					return GroggyType.Groggy;
				}

				return GroggyType.None;
			}

			// Outside the tutorial, no groggy occurs once the combat recorder reports that the
			// maximum number of groggy creatures has been reached.
			if (Engine.Instance.CombatType != CombatType.Tutorial)
			{
				if (Engine.Instance.CombatRecorder.IsOverMaxGroggCreatureCount())
				{
					return GroggyType.None;
				}
			}

			if (groggyType == GroggyType.None)
				return GroggyType.None;

			// The chance is on a 0 to 10000 scale, and additionalGroggyPercent is multiplied by
			// 100 to fit it. For example, a table value of 3000 plus an extra value of 500 plus an
			// additional 2 gives 3700. An attacker bonus of 1000 then makes the roll 4700.
			int groggyPercent = GroggyTable.GetGroggyManPercent(attackPriority != AttackTable.AttackPriority.Normal, CreatureType, groggyType);
			if (groggyType == GroggyType.Groggy)
			{
				groggyPercent += m_extraGroggyPercentManValue;
			} else if (groggyType == GroggyType.GroggyDown)
			{
				groggyPercent += m_extraGroggyDownPercentManValue;
			}

			groggyPercent += (additionalGroggyPercent * 100);

			CheckGroggyMinMax(ref groggyPercent);
			
			if (groggyPercent == 0) return GroggyType.None;

			// The attacker bonus is added as a long after the base is clamped. GroggyDown uses the
			// attacker's groggy-down bonus in place of the general one.
			long groggyPlusPercent = groggyPercent + attacker.Stat.IncGroggyPercent.Raw;

			CheckGroggyMinMax(ref groggyPercent);

			if (groggyType == GroggyType.GroggyDown)
			{
				groggyPlusPercent = groggyPercent + attacker.Stat.IncGroggyDownPercent.Raw;
			}

			CheckGroggyMinMax(ref groggyPercent);

			if (Util.RandomSuccessMan(groggyPlusPercent))
			{
				if (m_ridableScript != null)
				{
					groggyType = GroggyType.GroggyRidable;
				}
				return groggyType;
			}
			return GroggyType.None;
		}

		/// <summary>
		/// Clamps a chance into the 0 to 10000 range used by the groggy roll.
		/// </summary>
		private void CheckGroggyMinMax(ref int groggyPercent)
		{
			if (groggyPercent > 10000) groggyPercent = 10000;
			if (groggyPercent < 0) groggyPercent = 0;
		}

		/// <summary>
		/// Monsters can always be pulled. Players can be pulled unless they are guard-countering or
		/// using a skill; plain attacks are allowed. Every other creature type can never be pulled.
		/// </summary>
		public bool CanBePulled()
		{
			if (CreatureType == CreatureType.Monster)
			{
				return true;
			}
			if (CreatureType == CreatureType.Player)
			{
				if (CurrentStateType == CreatureStateType.GuardCounter)
					return false;
				if (CurrentStateType == CreatureStateType.Attack && !IsNormalAttacking)
					return false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Outside Coop, Defence, EliteRaid and Exploration every damage mark is shown. In those
		/// modes a mark is shown only when the local player dealt the hit or received it.
		/// </summary>
		private bool ShowDamageMark(NetID attackerNetID)
		{
			if (Engine.Instance.CombatType != CombatType.Coop &&
				Engine.Instance.CombatType != CombatType.Defence &&
				Engine.Instance.CombatType != CombatType.EliteRaid &&
				Engine.Instance.CombatType != CombatType.Exploration)
			{
				return true;
			}

			return Engine.Instance.Player.NetID == attackerNetID || IsMySelf;
		}

		/// <summary>
		/// Runs on both the hitting client and other clients, so the gauge and damage tallies it
		/// keeps are updated on each client. Marks need a positive damage value, while the material
		/// effect plays even for zero damage.
		/// </summary>
		private void ShowDamagedProcess(NetID attackerNetID, bool critical, int damage, bool isLongRange)
		{
			// 공격받은 곳에 데미지 mark 표시
			CreatureScript attacker = Engine.Instance.CreatureRepository.Get(attackerNetID);
			if (m_markScript != null && 0 < damage)
			{
				Vector3 damageMarkPosition = Vector3.zero;
				bool needToShowDamageMarkOnPoint = false;

				// When the creature is set to show damage at the hit position, the mark is placed
				// at the attacker's position. The attacker may be missing, because the NetID
				// passed in may be invalid.
				if ((m_showDamageOnHitPosition) && (attacker != null))
				{
					needToShowDamageMarkOnPoint = true;
					damageMarkPosition = attacker.Position;
				}

				if (ShowDamageMark(attackerNetID))
				{
					m_markScript.ShowDamageMark(critical, damage, needToShowDamageMarkOnPoint, damageMarkPosition);
				}
			}

			float effectExtensionRate = 1;
			if (CreatureType == CreatureType.ChapterBossMonster || CreatureType == CreatureType.RaidBossMonster)
			{
				effectExtensionRate = 3.0f;
			}
			m_hitOrInvincibleIndicator.PlayDamageMaterialEffect(IsMyTeam, critical, effectExtensionRate);

			if (m_useGroggyValue)
			{
				// The gauge is clamped at its maximum and does not grow while the creature is
				// Groggy. For example, with a maximum of 1000, a gauge of 900 and 300 damage, the
				// gauge ends at 1000.
				if (GroggyType != GroggyType.Groggy)
				{
					// 초 ~ max 사이로 유지시켜 주어야 한다 (이벤트로 처리하기 때문)
					m_groggyValue = Math.Min(m_groggyMaxValue, m_groggyValue + damage);
                }
			}

			// Damage to monsters is added to the attacker's total only in Coop, EliteRaid and
			// Defence.
			if (CreatureTypeHelper.IsMonsterType(CreatureType))
			{
				if (Engine.Instance.CombatType == CombatType.Coop ||
					Engine.Instance.CombatType == CombatType.EliteRaid ||
					Engine.Instance.CombatType == CombatType.Defence)
				{
					attacker = Engine.Instance.CreatureRepository.Get(attackerNetID);
					if (attacker != null)
					{
						attacker.AccDamageToMonsters += damage;
					}
				}
			}
		}

		public void NotifyRiderToRun()
		{
			if (m_ridableScript == null)
				return;

			if (m_ridableScript.Rider == null)
				return;

			m_ridableScript.Rider.OnRidableRun();
		}

		public void NotifyRiderToStand()
		{
			if (m_ridableScript == null)
				return;

			if (m_ridableScript.Rider == null)
				return;

			m_ridableScript.Rider.OnRidableStand();
		}

		public void OnRidableRun()
		{
			m_stateManager.OnRidableRun();
		}

		public void OnRidableStand()
		{
			m_stateManager.OnRidableStand();
		}

		public void OnRidableAttack()
		{
			m_stateManager.OnRidableAttack();
		}

		public void HideDecal(bool hide)
		{
			if (m_decalScript == null)
				return;

			m_decalScript.Hide(hide);
		}

		public void ShowHideCoreTargetingEffect(bool shouldShow)
		{
			if( m_coreTargetingEffectManager != null)
				m_coreTargetingEffectManager.ShowHide(shouldShow);
		}
		/// <summary>
		/// Applies a hit computed on another client by taking the HP value from the packet instead
		/// of subtracting the damage again. The attacker's heal runs only on the client that
		/// controls that attacker.
		/// </summary>
		public void OnDamagedPacket(NetID attackerNetID, bool isCritical, int damage, int hp, bool isLongRange)			// 공격받는 케릭터의 Hp를 최신의 값으로 변경
		{
			Hp = new Hp(hp);

			CreatureScript attacker = Engine.Instance.CreatureRepository.Get(attackerNetID);
			if (attacker != null)
			{
				attacker.CureHpWithAttackDamage(damage, this);
			}

			ShowDamagedProcess(attackerNetID, isCritical, damage, isLongRange);
		}

		public void OnRequestDamagePacket(NetID attackerNetID, bool isCritical, int damage, bool isLongRange)	// 반사데미지에 대한 처리
		{
			CreatureScript attacker = Engine.Instance.CreatureRepository.Get(attackerNetID);
			OnReflectDamage(attacker, damage);
		}

		/// <summary>
		/// The heal is the damage scaled by the per-hit HP rate, plus the groggy-hit rate when the
		/// target has a groggy type. Nothing is sent when the sum is zero.
		/// </summary>
		public void CureHpWithAttackDamage(int damage, CreatureScript target)
		{
			if (!IsUnderMyControl)
				return;

			int originalDamage = 0;
			if (target.GroggyType != GroggyType.None)
			{
				originalDamage += Stat.IncHpPerGroggyHitPercent.RateInt(damage);
			}
			originalDamage += Stat.IncHpPerHitDamagePercent.RateInt(damage);

			if (originalDamage != 0)
			{
				CureHpAndSendPacket(originalDamage, true);
			}
		}

		/// <summary>
		/// Creatures that keep their facing while turning, and golden toads hit by a defeat type
		/// ordered below Groggy, keep their current rotation. Any other hit turns the creature to
		/// rotationY.
		/// </summary>
		public void OnDealResult(float rotationY, DefeatType defeatType, GroggyType groggyType, bool isLongRange,
			CreatureScript attacker, float flyingTimeRate = 0, float flyingHeight = 0, bool isFlyingSmash = false, 
			float groundTime = 0, bool standImmediate = false, bool freezeHighPriority = false, float knockdownDistance = 0, float groggydownDistance = 0)
		{
			if (HasTurn)
				rotationY = RotationY;

			if (CreatureType == CreatureType.GoldenToad && defeatType < DefeatType.Groggy)
			{
				rotationY = RotationY;
			}

			m_stateManager.OnDealResult(rotationY, defeatType, groggyType, isLongRange, attacker, flyingTimeRate, flyingHeight, isFlyingSmash, groundTime, standImmediate, freezeHighPriority, knockdownDistance, groggydownDistance);

			if (ShouldShowBlood() && DefeatTypeHelper.ShouldShowBlood(defeatType))
			{
				// 피격 출혈 이펙트
				int invokerClassID = -1;
				// Blood takes an attack position only from melee hits. Long-range hits and hits
				// with no attacker pass null, and an invoker class of -1 when there is no
				// attacker.
				Vector3? attackPosition = null;
				if (!Util.IsNull(attacker))
				{
					invokerClassID = attacker.ClassID;

					if (!isLongRange)
					{
						attackPosition = attacker.Position;
					}
				}
				m_animationManager.PlayBloodEffect(attacker, invokerClassID, attackPosition, Height);
			}

			// The Defeat option buffs apply on every call, even when defeatType is None. Extra
			// buffs apply when the attacker is a boss or a raid boss.
			OptionBuffContainer.ApplyFrom(ApplyCondition.Defeat, 0);

			if (attacker != null)
			{
				if (attacker.CreatureType == CreatureType.BossMonster)
				{
					OptionBuffContainer.ApplyFrom(ApplyCondition.DefeatFromBoss, 0);
				}
				else if(attacker.CreatureType == CreatureType.RaidBossMonster)
				{
					OptionBuffContainer.ApplyFrom(ApplyCondition.DefeatFromRaidBoss, 0);
				}
			}

			if (m_buffManager != null)
			{
				m_buffManager.CountingDefeat();
			}
		}

		private bool ShouldShowBlood()
		{
			if (CreatureType == CreatureType.Statue)
				return false;

			if (m_disableBloodEffect)
				return false;

			return true;
		}

		public float CurrentAttackNonInvincibleRadius {get; set;}

		public bool IsLayDown { get; set; }

		public bool NoBeHit
		{
			get { return m_noBeHit; }
			set { m_noBeHit = value; }
		}

		/// <summary>
		/// Sets the deep sleep flag before handing off to the state manager. Blood plays only if
		/// the attacker can still be found from its NetID.
		/// </summary>
		public void DeepSleep(float rotationY, NetID attackerNetID)
		{
			IsDeepSleep = true;
	
			CreatureScript attacker = Engine.Instance.CreatureRepository.Get(attackerNetID);
			if (attacker != null)
			{
				int hittedClassID = attacker.ClassID;
				if (ShouldShowBlood())
				{
					m_animationManager.PlayBloodEffect(attacker, hittedClassID, null, Height);
				}
			}

			m_stateManager.DeepSleep(rotationY, attackerNetID);
		}

		/// <summary>
		/// Does nothing for a creature already dead. Otherwise HP is set to zero through the Hp
		/// setter, so HP events and dialogs run before the state manager switches to death. The
		/// state manager gets the attacker's ParentNetID.
		/// </summary>
		public void Die(DefeatType defeatType = DefeatType.None, CreatureScript attacker = null, bool killRecording = true, bool playAnimation = true, bool showBloodEffect = true)
		{
			if (CurrentStateType == CreatureStateType.Dead)
				return;

			Hp = new Hp(0);

			int hitClassID = -1;
			NetID attackerNetID = NetID.Invalid;
			{
				if (!Util.IsNull(attacker))
				{
					hitClassID = attacker.ClassID;
					attackerNetID = attacker.ParentNetID;	// 밤대발바닥
				}

				if (showBloodEffect && ShouldShowBlood())
				{
					m_animationManager.PlayBloodEffect(attacker, hitClassID, null, Height);
				}
			}

			if (m_groupActionScript != null)
				m_groupActionScript.OnDie(NetID);

			m_stateManager.Die(defeatType, attackerNetID, killRecording, playAnimation);
		}

		/// <summary>
		/// If the NetID no longer resolves to a creature, the death goes ahead as if there were no
		/// attacker.
		/// </summary>
		public void Die(DefeatType defeatType, NetID attackerId, bool killRecording, bool playAnimation, bool showBloodEffect)
		{
			CreatureScript attacker = Engine.Instance.CreatureRepository.Get(attackerId);
			Die(defeatType, attacker, killRecording, playAnimation, showBloodEffect);
		}

		/// <summary>
		/// Falling marks the creature dead without entering the death state: navigation is stopped,
		/// buffs are cleared and the decal object is returned to the pool. Clearing the decal field
		/// makes later HideDecal calls do nothing.
		/// </summary>
		public void StartFalling()
		{
			if (m_navMeshAgent != null)
			{
				m_navMeshAgent.enabled = false;
			}
			MarkDisabled = true;
			HideIndicator = true;

			IsFalling = true;
			IsDead = true;
			BuffManager.Clear(CreatureType == CreatureType.Player);

			if (m_giveBirthScript != null) m_giveBirthScript.OnDead();

			if (m_decalScript != null)
			{
				GameObjectPool.Destroy(m_decalScript.gameObject);
				m_decalScript = null;
			}
		}

		public void OnDie()
		{
			IsDead = true;
			MarkDisabled = true;
			HideIndicator = true;
			BuffManager.Clear(CreatureType == CreatureType.Player);
			EnableAvoidance(false);

			PlayDieCameraAnimation();

			KillEternalEffectForMonster();

			if (m_eventScript != null)
				m_eventScript.OnDie(this);

			if (m_buffEventScript != null)
				m_buffEventScript.OnDie(this);

			if (m_battleDialogScript != null)
				m_battleDialogScript.CreateDialogWhenDead();

			if (m_giveBirthScript != null)
				m_giveBirthScript.OnDead();

			OptionBuffContainer.ApplyFrom(ApplyCondition.Die, 0);

			// The respawn count goes down once per death handled here.
			RespawnCount--;

			SprayBlood();

			if (CreatureType == CreatureType.Player)
			{
				string message = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.PlayerIsDeath), Name);
				Util.ShowRaidMessage(message, false, 2.0f, NoticeDialogType.Type1);
			}
			else if (CreatureTypeHelper.IsBoss(CreatureType) && m_mosterKillComplete)
			{
				string message = string.Format(UIStringDatas.GetStringData(UIStringDatas.StringData.MonsterKillComplete), RealName);
				Util.ShowRaidMessage(message, false, 2.0f, NoticeDialogType.Type1);
				Engine.Instance.UIContainer.CombatHUDScene.respawnGaugeDestroy();
			}
		}

		private void SprayBlood()
		{
			if (m_disableBloodEffectDead)
				return;

			if (Engine.Instance.BloodDecalMaker == null)
				return;
			// The decal is placed above the creature's center, raised by its volume, and faces
			// away from the creature's facing.
			Engine.Instance.BloodDecalMaker.AddBloodDecal(Center + Vector3.up * Volume,
													  Quaternion.Euler(0, RotationY + 180, 0), Volume);
		}

		/// <summary>
		/// Sets the rescued flag before the event and dialog scripts react, so they already see the
		/// creature as rescued.
		/// </summary>
		public void SetRescued()
		{
			Rescued = true;

			if (m_eventScript != null)
				m_eventScript.OnRescued(this);

			if (m_battleDialogScript != null)
				m_battleDialogScript.CreateDialogWhenRescued();
		}

		public bool RescueCompleted { get; set; }

		public bool Rescued
		{
			get { return m_hostageRescued; }
			set { m_hostageRescued = value; }
		}

		public SelfDestroyScript GetSelfDestroyScript()
		{
			return m_selfDestoryScript;
		}

		public GiveBirthScript GetGiveBirthScript()
		{
			return m_giveBirthScript;
		}
	}
}
