/*
 * ProcessPacket switches on the packet ID, casts the packet to its type and finds the named
 * creature through the engine's repository. Remote filters out creatures that are missing or
 * driven by this client, so these packets never override local control. Place snaps the creature
 * to the sender's position and facing before the action is replayed. Every recognised ID returns
 * true even when no creature is found; other IDs return false, leaving the packet to other
 * handlers.
 */
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// Plays the creature packets of other clients on the creatures they name: moves, stands,
	/// attacks, hit results, damage, deaths, revivals, spawns, guards and buffs. Creatures this
	/// client drives ignore them, except for the damage asked of them.
	/// </summary>
	public class TargetPacketProcessor
	{
		/// <summary>True when the packet was a creature packet (whether or not its creature is here).</summary>
		public bool ProcessPacket(IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.MoveDirection:
				{
					var move = (MoveDirectionPacket)packet;
					CreatureScript creature = Remote(move.NetID);
					if (creature != null)
					{
						// Running sends only a facing, and the creature moves that way; otherwise
						// it walks to the given position.
						if (move.IsRun)
							creature.MoveDirection(move.RotationY);
						else
							creature.MoveToPosition(move.Position);
					}
					return true;
				}
				case PacketID.Stand:
				{
					var stand = (StandPacket)packet;
					CreatureScript creature = Remote(stand.NetID);
					if (creature != null)
					{
						// The creature is snapped to the sender's position and facing first, so it
						// stands exactly where its owner stopped.
						Place(creature, stand.Position, stand.RotationY);
						creature.Stand();
					}
					return true;
				}
				case PacketID.Advance:
				{
					var advance = (AdvancePacket)packet;
					CreatureScript creature = Remote(advance.NetID);
					if (creature != null)
					{
						Place(creature, advance.Position, advance.RotationY);
						creature.Advance();
					}
					return true;
				}
				case PacketID.AttackStart:
				{
					var attack = (AttackStartPacket)packet;
					CreatureScript creature = Remote(attack.NetID);
					if (creature != null)
					{
						Place(creature, attack.Position, attack.RotationY);
						// The target comes straight from the repository and may be null; it is
						// passed on as it is.
						ITarget target = Engine.Engine.Instance.CreatureRepository.Get(attack.TargetNetID);
						if (attack.AttackType == AttackType.Normal)
							creature.NormalAttack(target);
						else
							creature.Skill(attack.SkillIndex, CombatButtonType.Skill1, attack.HitIndex, target);
					}
					return true;
				}
				case PacketID.DealResult:
				{
					var result = (DealResultPacket)packet;
					CreatureScript creature = Remote(result.NetID);
					if (creature != null)
					{
						Place(creature, result.Position, result.RotationY);
						// No attacker object and zero values are passed for the middle arguments;
						// only the fields the packet carries drive the result.
						creature.OnDealResult(result.RotationY, result.DefeatType, result.GroggyType, result.IsLongRange, null,
							0f, 0f, false, result.KnockdownTime, result.StandImmediate, result.FreezeHighPriority,
							result.KnockdownDistance, result.GroggydownDistance);
					}
					return true;
				}
				case PacketID.OnDamaged:
				{
					var damaged = (OnDamagedPacket)packet;
					CreatureScript creature = Remote(damaged.NetID);
					if (creature != null)
						creature.OnDamagedPacket(damaged.AttackerNetID, damaged.IsCritical, (int)damaged.Damage, damaged.Hp, damaged.IsLongRange);
					return true;
				}
				case PacketID.RequestDamage:
				{
					// Damage asked of the creature this client drives.
					var request = (RequestDamagePacket)packet;
					// Get rather than Remote is used, because this packet is meant for the locally
					// driven creature and every other creature ignores it.
					CreatureScript creature = Get(request.NetID);
					if (creature != null && creature.IsUnderMyControl)
						creature.OnRequestDamagePacket(request.AttackerNetID, request.IsCritical, (int)request.Damage, request.IsLongRange);
					return true;
				}
				case PacketID.AttackMiss:
				{
					var miss = (AttackMissPacket)packet;
					CreatureScript creature = Remote(miss.NetID);
					// The attacker may be any creature, including a local one; both must exist for
					// the miss to show.
					CreatureScript attacker = Get(miss.AttackerNetID);
					if (creature != null && attacker != null)
						creature.ShowMiss(attacker);
					return true;
				}
				case PacketID.Dead:
				{
					var dead = (DeadPacket)packet;
					CreatureScript creature = Remote(dead.NetID);
					if (creature != null)
					{
						Place(creature, dead.Position, dead.RotationY);
						// The death is replayed with all three flags set, which includes recording
						// the kill.
						creature.Die(dead.DefeatType, dead.AttackerNetID, true, true, true);
					}
					return true;
				}
				case PacketID.DeepSleep:
				{
					var sleep = (DeepSleepPacket)packet;
					CreatureScript creature = Remote(sleep.NetID);
					if (creature != null)
						creature.DeepSleep(sleep.RotationY, sleep.AttackerNetID);
					return true;
				}
				case PacketID.Revive:
				{
					var revive = (RevivePacket)packet;
					CreatureScript creature = Remote(revive.NetID);
					if (creature != null)
						creature.Revive(revive.Position, revive.RotationY, 10000);
					return true;
				}
				case PacketID.Spawn:
				{
					var spawn = (SpawnPacket)packet;
					CreatureScript creature = Remote(spawn.NetID);
					if (creature != null)
					{
						creature.RespawnCount = spawn.RespawnCount;
						// Health is set before Spawn, so the creature appears with the sender's
						// value.
						creature.Hp = new Hp(spawn.HP);
						creature.Spawn(spawn.Position, spawn.RotationY, null, null, true, false);
					}
					return true;
				}
				case PacketID.GuardStart:
				{
					var guard = (GuardStartPacket)packet;
					CreatureScript creature = Remote(guard.NetID);
					if (creature != null)
					{
						Place(creature, guard.Position, guard.RotationY);
						creature.GuardStart();
					}
					return true;
				}
				case PacketID.Threaten:
				{
					var threaten = (ThreatenPacket)packet;
					CreatureScript creature = Remote(threaten.NetID);
					if (creature != null)
					{
						Place(creature, threaten.Position, threaten.RotationY);
						creature.Threaten();
					}
					return true;
				}
				case PacketID.InTheAir:
				{
					var air = (InTheAirPacket)packet;
					CreatureScript creature = Remote(air.NetID);
					if (creature != null)
						creature.OnDealResult(air.RotationY, DefeatType.FlyingDefeat, GroggyType.None, true, Get(air.AttackerNetID), air.LifeTime, air.HeightOffset);
					return true;
				}
				case PacketID.ChangeHpWithBuffPacket:
				{
					var change = (ChangeHpWithBuffPacket)packet;
					CreatureScript creature = Remote(change.NetID);
					if (creature != null)
						creature.Hp = new Hp(change.Value);
					return true;
				}
				case PacketID.AddBuff:
				{
					var buff = (AddBuffPacket)packet;
					// Buffs use Get, so they also land on creatures this client drives.
					CreatureScript creature = Get(buff.NetID);
					if (creature != null)
						creature.BuffManager.ForceApplyBuff(buff.BuffTypeID, buff.BuffLevel, buff.CurrentGeneration, Get(buff.OriginNetID), buff.SeedDamage);
					return true;
				}
				default:
					// False tells the caller this was not a creature packet.
					return false;
			}
		}

		private static CreatureScript Get(NetID netID)
		{
			// With no repository every lookup returns null, and each case then does nothing.
			if (Engine.Engine.Instance.CreatureRepository == null)
				return null;
			return Engine.Engine.Instance.CreatureRepository.Get(netID);
		}

		/// <summary>The creature, unless it is missing or driven by this client.</summary>
		private static CreatureScript Remote(NetID netID)
		{
			CreatureScript creature = Get(netID);
			// Util.IsNull decides whether the creature counts as missing.
			if (Util.IsNull(creature) || creature.IsUnderMyControl)
				return null;
			return creature;
		}

		/// <summary>Puts a creature where its owner says it is.</summary>
		private static void Place(CreatureScript creature, Vector3 position, float rotationY)
		{
			creature.Position = position;
			creature.RotationY = rotationY;
		}
	}
}
