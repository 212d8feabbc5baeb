/*
 * Partial of the creature component that routes group-action, pet, AI and animation calls to the
 * creature's helper objects, drawing a debug stat overlay, and maintaining the creature's sealed
 * books. The nested hider keeps one combined hide mask and a priority, and fans each change out to
 * renderers, effects, weapon trails, the shadow decal and the pet. The sealed-book methods edit
 * the SealedBookInfos array held in m_creatureInfo in place, and each successful edit hands the
 * whole array to m_sealedBookOptionManager.Refresh. A book must be opened with SealedBookNewerOpen
 * before FindSealedBook can find it, so the stone and socket methods only work after that call.
 */
using ServerLibrary.Packets;
using System;
using System.Collections.Generic;
using Assets.Script.Common;
using Assets.Script.Engine.AI;
using Assets.Script.Engine.Option;
using UnityEngine;

namespace Assets.Script.Engine
{
	public sealed partial class CreatureScript : NetIDScript, IMotionEffectOwner, IMotionSoundOwner, ITransform, IPathAgent, ITarget
	{
		#region GroupAction

		public void OnTriggerEnterMonster(NetID netID, DummyTargetScript dummyTargetScript)
		{
			if (m_groupActionScript != null)
				m_groupActionScript.OnTriggerEnterMonster(netID, dummyTargetScript);
		}

		/// <summary>
		/// Reports the finished animation to the group action, then counts down that monster's
		/// remaining plays, but only when the name matches the animation it is waiting for.
		/// </summary>
		public void OnActingEnd(string animationName)
		{
			if (m_groupActionScript != null)
			{
				m_groupActionScript.Animation(NetID, animationName);
				if (m_groupActionScript.m_monsterInfos[NetID].m_animationName == animationName)
					--m_groupActionScript.m_monsterInfos[NetID].m_animationCount;
			}
		}

		public void ClearPreviousTarget(ITarget target)
		{
			if (m_ai != null)
				m_ai.ClearPreviousTarget(target);
		}

		#endregion

		#region Pet

		public void SetPetInGameMode(bool enable)
		{
			if (m_petManager != null) m_petManager.SetPetInGameMode(enable);
		}

		public void SetPetHideMode(bool visible)
		{
			if (m_petManager != null) m_petManager.HidePet(visible);
		}

		public Transform GetPetTransform()
		{
			return m_petManager != null ? m_petManager.GetTransform() : null;
		}

		public void ForceSetPlayPetAnimation(string animationName)
		{
			if (m_petManager != null) m_petManager.ForceSetPlayAnimation(animationName);
		}

		#endregion

		public bool IsMyTransform(Transform compareTransform)
		{
			return ReferenceEquals(compareTransform, transform);
		}

		public void SwitchToDefaultTargetFinder()
		{
			if (m_ai != null)
				m_ai.CreateDefaultTargetFinder();
		}

		/// <summary>
		/// Returns null outside the attack state. The cast assumes the current state object is an
		/// AttackState whenever CurrentStateType reports Attack.
		/// </summary>
		public AttackTable.Attack GetAttackStateInfo()
		{
			if (CurrentStateType != CreatureStateType.Attack) return null;

			var state = (CreatureStates.AttackState)m_stateManager.CurrentState;
			return state.AttackInfo;
		}
		
		public Vector3 SkillTargetPosition { get; set; }
		public float AnimatorSpeed
		{
			get
			{
				return m_animationManager.AnimaorSpeed;
			}
		}

		public float OneForAllTimeStamp { get; set; }
		public bool CanChangeRaidTarget { get; set; }

		public OptionGroup CurrentOptionGroup { get; set; }

		public List<CreatureScript> HitPossibleTargets
		{
			get { return m_hitPossibleTargets; }
			set { m_hitPossibleTargets = value; }
		}
		public bool IsTankSiegeMode { get; set; }


		/// <summary>
		/// Reloads the equipment assets asynchronously only when the LOD flag actually changes, so
		/// repeated calls with the same value cost nothing.
		/// </summary>
		public void SetEnableLod(bool enable)
		{
			if(m_equipScript != null && m_equipScript.UseLod != enable)
			{
				m_equipScript.UseLod = enable;
				m_equipScript.ReloadPartsAssets(LoadPolicy.AsyncAsset);
			}
		}

		public void ReleaseInTheAir()
		{
			m_stateManager.ReleaseInTheAir();
		}
		
		public void ReleaseFreeze()
		{
			m_stateManager.ReleaseFreeze();
		}



		/// <summary>
		/// Debug overlay drawn each GUI pass while the engine's show flags are set.
		/// </summary>
		void OnGUI()
		{
			if (Engine.Instance.IsShowStatMode)
			{
				// Every creature receives OnGUI, so this check keeps the stat panel to the
				// player's own creature and draws it once.
				if (!ReferenceEquals(Engine.Instance.Player, this)) return;

				CreatureScript player = Engine.Instance.Player;

				float centerX = Screen.width * 0.05f;
				float centerY = Screen.height * 0.2f;

				GUIStyle textStyle = new GUIStyle(GUI.skin.label);

				// Creature Stat
				string buf = string.Format("Attack : [{0}]\nInc Skill Damage Percent : [{1}]\nInc Damage Percent : [{2}]\nAttack Stability Percent: [{3}]\nInc HitRate Percent : [{4}]\nCritical Percent : [{5}]\nInc Critical Damage Percent : [{6}]\nDamage Reflect Percent : [{7}]\nDamage Reflect Short Percent : [{8}]\nDamage Reflect Long Percent : [{9}]\nAttack Speed : [{10}]\nDec Cooltime Percent : [{11}]\nHp : [{12}]"
										   , player.Stat.FinalOffenceValue
										   , player.Stat.IncSkillDamagePercent.Raw
										   , player.Stat.IncDamagePercent.Raw
										   , player.Stat.AttackStabilityPercent.Raw
										   , player.Stat.IncHitRatePercent.Raw
										   , player.Stat.CriticalHitPercent.Raw
										   , player.Stat.IncCriticalDamagePercent.Raw
										   , player.Stat.ReflectPercent.Raw
										   , player.Stat.ReflectShortPercent.Raw
										   , player.Stat.ReflectLongPercent.Raw
										   , player.Stat.AttackSpeed.TotalManPercent
										   , player.Stat.DecCooltimePercent.Raw
										   , player.Hp
											);
				textStyle.fontSize = 17;
				textStyle.normal.textColor = new Color(255, 0, 0);
				GUI.Label(new Rect(centerX, centerY, centerX + 200, centerY + 200), buf, textStyle);

				buf = string.Format("Defence : [{0}]\nDec Damage Percetn : [{1}]\nDec Critical Damage Percent : [{2}]\nCritical Registance Percent : [{3}]\nAvoid Percent : [{4}]\nDebuff Immun Percent : [{5}]"
									, player.Stat.FinalDefenceValue
									, player.Stat.DecDamagePercent.Raw
									, player.Stat.DecCriticalDamagePercent.Raw
									, player.Stat.CriticalResistPercent.Raw
									, player.Stat.AvoidPercent.Raw
									, player.Stat.DebuffImmunPercent.Raw
										);
				textStyle.normal.textColor = new Color(0, 255, 0);
				GUI.Label(new Rect(centerX, centerY + 310, centerX + 200, centerY + 510), buf, textStyle);

				buf = string.Format("Move Speed : [{0}]\nInc Special Rune Percent : [{1}]\nReduce Aggro Percent : [{2}]\nExperience : [{3}]\nInc Gold Percent : [{4}]\nMax Groggy Value : [{5}]\nInc Groggy Percent : [{6}]\nInc Groggy Down Percent : [{7}]",
									player.Stat.MoveSpeed.Float,
									player.Stat.IncSpecialRunePercent.Raw,
									player.Stat.ReduceAggroPercent.Raw,
									player.Stat.Exp.RawValue,
									player.Stat.IncGoldPercent.Raw,
									player.Stat.MaxGroggyValue,
									player.Stat.IncGroggyPercent.Raw,
									player.Stat.IncGroggyDownPercent.Raw
										);
				textStyle.normal.textColor = new Color(0, 0, 255);
				GUI.Label(new Rect(centerX + 350, centerY + 310, centerX + 550, centerY + 510), buf, textStyle);

				buf = string.Format("Inc Konckdown Time : [{0}]\nInc Appear Ridable Percent : [{1}]\nInc Additional Deal Radius : [{2}]\nInc Support Soldier MaxHp Percent : [{3}]\nInc Support Soldier Offence Percent : [{4}]\nInc Support Soldier Defence Percent : [{5}]\nDec Long Damage Percent : [{6}]\nDec Short Damage Percent : [{7}]\n"
									, player.Stat.IncKnockdownTime.Float
									, player.Stat.IncAppearRidablePercent.Raw
									, player.Stat.IncAppearRidablePercent.Raw
									, player.Stat.IncSupportSoldierMaxHpPercent.Raw
									, player.Stat.IncSupportSoldierOffencePercent.Raw
									, player.Stat.IncSupportSoldierDefencePercent.Raw
									, player.Stat.DecLongDamagePercent.Raw
									, player.Stat.DecShortDamagePercent.Raw
										);
				textStyle.normal.textColor = new Color(0, 255, 255);
				GUI.Label(new Rect(centerX + 350, centerY, centerX + 550, centerY + 200), buf, textStyle);
			}

			// Unlike the stat panel, this block is not limited to the player's creature.
			if (Engine.Instance.IsShowCombo)
			{
				float centerX = Screen.width * 0.05f;
				float centerY = Screen.height * 0.2f;
				GUIStyle textStyle = new GUIStyle(GUI.skin.label);
				string currentComboCount = string.Format("ComboCount : [{0}]", Engine.Instance.PlayerCombatUIManager.ComboCount);
				textStyle.fontSize = 22;
				textStyle.normal.textColor = new Color(200, 0, 0);
				GUI.Label(new Rect(centerX + 780, centerY + 160, centerX + 980, centerY + 360), currentComboCount, textStyle);
			}
		}

		/// <summary>
		/// Dispatching hides body, effects, eternal effects, shadow and pet together at Neutral
		/// priority; clearing passes None at the same priority.
		/// </summary>
		public void SetDispatch(bool isDispatch)
		{
			Hide(
				isDispatch
				? CreatureHide.Body | CreatureHide.Effect | CreatureHide.EternalEffect | CreatureHide.Shadow | CreatureHide.Pet
				: CreatureHide.None,
				CreatureHidePriority.Neutral
			);

			if (m_markScript != null)
				m_markScript.SetDispatch(isDispatch);
		}

		/// <summary>
		/// Owns a creature's hide mask. A request with lower priority than the current one is
		/// dropped, so an owner at a higher priority keeps control until it resets the mask to
		/// None.
		/// </summary>
		class CreatureHider
		{
			CreatureHide m_hideState;
			CreatureHidePriority m_curPriority;
			readonly CreatureScript m_creature;
			readonly Renderer[] m_bodyRenderers;
			public CreatureHider(CreatureScript creature)
			{
				m_creature = creature;
				// Renderers are collected once, inactive children included, so renderers added to
				// the hierarchy later are not switched by HideBodies.
				m_bodyRenderers = m_creature.gameObject.GetComponentsInChildren<Renderer>(true);
			}

			public bool IsHide(CreatureHide checkState)
			{
				// True only when every bit of checkState is set in the current mask.
				return (m_hideState & checkState) == checkState;
			}

			/// <summary>
			/// Example: with Body hidden at a priority above Neutral, a Neutral request for None
			/// returns at the priority check and the body stays hidden; the same None request at
			/// the higher priority clears the mask and resets the priority to Neutral.
			/// </summary>
			public void Hide(CreatureHide hideState, CreatureHidePriority priority)
			{
				// A repeated request with the same mask and priority changes nothing, and neither
				// does a repeated None.
				if (m_hideState == hideState)
				{
					if (hideState == CreatureHide.None) return;
					if (m_curPriority == priority) return;
				}

				if (priority < m_curPriority) return;

				// Clearing always drops back to Neutral so any later request of Neutral or higher
				// can take over.
				if (hideState == CreatureHide.None)
					priority = CreatureHidePriority.Neutral;

				m_curPriority = priority;

				// The same mask at a higher priority only takes ownership; nothing is redrawn.
				if (m_hideState == hideState) return;
				m_hideState = hideState;

				if (m_creature.m_decalScript != null)
					m_creature.m_decalScript.Hide(IsHide(CreatureHide.Shadow));

				HideInCreature(IsHide(CreatureHide.Body), IsHide(CreatureHide.Effect), IsHide(CreatureHide.EternalEffect));

				HideWeaponTrail(IsHide(CreatureHide.Effect));

				HidePet(IsHide(CreatureHide.Pet));
			}

			void HideInCreature(bool hideBody, bool hideEffect, bool hideEternalEffect)
			{
				{
					if (hideBody)
						m_creature.ForceAnimationCulling(true);
					else
						m_creature.ForceAnimationCulling(false);
				}

				if (m_creature.m_coopIndicator != null)
					m_creature.m_coopIndicator.Show(!hideBody);

				if (m_creature.m_motionEffectInstance != null)
					m_creature.m_motionEffectInstance.Hide(hideEffect, hideEternalEffect);

				if (m_creature.m_itemEffectManager != null) m_creature.m_itemEffectManager.Hide(hideBody);

				if (m_creature.m_equipScript != null)
					m_creature.m_equipScript.Hide(hideBody);

				if (m_creature.m_optionManager != null) m_creature.m_optionManager.HideEffect(hideEffect);

				if (m_creature.m_buffManager != null) m_creature.m_buffManager.Hide(hideEffect);

				if (m_creature.m_archmageOrbScriptInstance != null) m_creature.m_archmageOrbScriptInstance.m_effectHandle.Hide(hideEffect);

				HideBodies(hideBody);
			}

			/// <summary>
			/// Destroyed renderers compare equal to null in Unity and are skipped.
			/// </summary>
			void HideBodies(bool hideBody)
			{
				if (m_bodyRenderers == null) return;

				for (var i = 0; i < m_bodyRenderers.Length; i++)
				{
					if (m_bodyRenderers[i] == null) continue;
					m_bodyRenderers[i].enabled = !hideBody;
				}
			}

			void HideWeaponTrail(bool isHide)
			{
				foreach (WeaponTrail.IWeaponTrailDrawer weaponTrailDrawer in m_creature.m_weaponTrailDrawers.Values)
				{
					weaponTrailDrawer.Hide(isHide);
				}
			}

			void HidePet(bool isHide)
			{
				PetManager petManager = m_creature.m_petManager;
				if (petManager != null)
				{
					petManager.HidePet(isHide);
				}
			}
		}

		

		/// <summary>
		/// Linear search by ID; returns the first match or null when the creature has no such book.
		/// </summary>
		protected SealedBookInfo FindSealedBook(int bookID)
		{
			for (int i = 0; i < m_creatureInfo.SealedBookInfos.Length; i++)
			{
				SealedBookInfo sealedBookInfo = m_creatureInfo.SealedBookInfos[i];
				if (sealedBookInfo.SealedBookID == bookID)
					return sealedBookInfo;
			}

			return null;
		}

		/// <summary>
		/// Appends a new book, growing the array by one. It does not check whether the ID is
		/// already present, and FindSealedBook would then return the earlier entry.
		/// </summary>
		public void SealedBookNewerOpen(int bookID)
		{
			var emptyIndex = m_creatureInfo.SealedBookInfos.Length;
			// Array.Resize copies into a new array and replaces the field through ref, so the old
			// length is the index of the new slot.
			Array.Resize(ref m_creatureInfo.SealedBookInfos, m_creatureInfo.SealedBookInfos.Length + 1);
			// Socket count and socket types come from the mission table entry for this book.
			var tableInfo = MissionTable.GetSealedBookTableInfo(bookID);

			m_creatureInfo.SealedBookInfos[emptyIndex] = new SealedBookInfo();
			m_creatureInfo.SealedBookInfos[emptyIndex].SealedBookID = bookID;
			m_creatureInfo.SealedBookInfos[emptyIndex].SealedBookSocketCount = (byte)tableInfo.SocketCount;

			var socketTypesLength = tableInfo.SocketTypes.Length;
			m_creatureInfo.SealedBookInfos[emptyIndex].SealedBookSocketType = new int[socketTypesLength];
			for (var i = 0; i < socketTypesLength; i++)
			{
				m_creatureInfo.SealedBookInfos[emptyIndex].SealedBookSocketType[i] = tableInfo.SocketTypes[i];
			}

			// Five stone slots are always allocated, whatever the socket count, and all start as
			// Invalid, meaning empty.
			m_creatureInfo.SealedBookInfos[emptyIndex].SealedBookStones = new StackItemTableID[5];
			for (var i = 0; i < 5; i++)
			{
				m_creatureInfo.SealedBookInfos[emptyIndex].SealedBookStones[i] = StackItemTableID.Invalid;
			}
		}

		public void SealedBookStoneAppend(int bookID, int socketPosition, StackItemTableID stackItemTableID)
		{
			SealedBookInfo sealedBookInfo = FindSealedBook(bookID);
			// Rejects a socket position at or beyond the book's socket count, so unopened slots of
			// the five-slot array stay untouched.
			if (sealedBookInfo != null && sealedBookInfo.SealedBookSocketCount > socketPosition)
			{
				sealedBookInfo.SealedBookStones[socketPosition] = stackItemTableID;
				m_sealedBookOptionManager.Refresh(m_creatureInfo.SealedBookInfos);
			}
			else
			{
				Util.EditorLogErrorFormat("SealedBookStoneAppend - Not found SealedBook or Socket of SealedBook");
			}
		}

		public void SealedBookStoneChange(int bookID, int socketPosition, StackItemTableID stackItemTableID)
		{
			SealedBookInfo sealedBookInfo = FindSealedBook(bookID);
			if (sealedBookInfo != null && sealedBookInfo.SealedBookSocketCount > socketPosition)
			{
				sealedBookInfo.SealedBookStones[socketPosition] = stackItemTableID;
				m_sealedBookOptionManager.Refresh(m_creatureInfo.SealedBookInfos);
			}
			else
			{
				Util.EditorLogErrorFormat("SealedBookStoneChange - Not found SealedBook or Socket of SealedBook");
			}
		}

		/// <summary>
		/// Each listed position is reset to Invalid, then options are refreshed once for the whole
		/// batch.
		/// </summary>
		public void SealedBookStoneRemove(int bookID, int[] socketPosition)
		{
			SealedBookInfo sealedBookInfo = FindSealedBook(bookID);
			if (sealedBookInfo != null)
			{
				for (int i = 0; i < socketPosition.Length; i++)
				{
					sealedBookInfo.SealedBookStones[socketPosition[i]] = StackItemTableID.Invalid;
				}

				m_sealedBookOptionManager.Refresh(m_creatureInfo.SealedBookInfos);
			}
			else
			{
				Util.EditorLogErrorFormat("SealedBookStoneChange - Not found SealedBook or Socket of SealedBook");
			}
		}

		/// <summary>
		/// The same socket-count bound as stone placement applies here before the socket type is
		/// overwritten.
		/// </summary>
		public void SealedBookSocketTypeChange(int bookID, int socketPosition, int socketType)
		{
			SealedBookInfo sealedBookInfo = FindSealedBook(bookID);
			if (sealedBookInfo != null && sealedBookInfo.SealedBookSocketCount > socketPosition)
			{
				sealedBookInfo.SealedBookSocketType[socketPosition] = socketType;
				m_sealedBookOptionManager.Refresh(m_creatureInfo.SealedBookInfos);
			}
			else
			{
				Util.EditorLogErrorFormat("SealedBookSocketChange - Not found SealedBook or Socket of SealedBook");
			}
		}

		public void ClearMotionEffectAndSound()
		{
			// Both motion effects and motion sounds are cleared together, and nothing happens when
			// there is no animation manager.
			if (m_animationManager != null)
			{
				m_animationManager.ClearMotionEffect();
				m_animationManager.ClearMotionSound();
			}
		}

		/// <summary>
		/// Explicit ITarget implementation that exposes the creature's own NetID.
		/// </summary>
		NetID ITarget.NetID
		{
			get { return NetID; }
		}
	} // CreatureScript
}
