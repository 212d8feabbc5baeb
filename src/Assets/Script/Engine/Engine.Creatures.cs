using System;
using System.Collections.Generic;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	public partial class Engine
	{
		private const int DynamicNetIDBase = 1000000;
		private const int DynamicNetIDSideRange = 100000;
		private int m_nextDynamicNetID = DynamicNetIDBase;

		#region creatures

		/// <summary>
		/// Creates the playing character (PlayerInfo) at a position with the given net id, makes it
		/// the Player and puts the current time options on it.
		/// </summary>
		public CreatureScript CreateMyPlayer(Vector3 position, float rotationY, int netID, GameObject characterLight, CreatureEventScript creatureEventScript, TimeOptionManagerWrap timeOptionManagerWrap)
		{
			CreatureInfo info = PlayerInfo;
			info.NetID = new NetID(netID);
			CreatureScript player = InstantiateCreature(info.ClassID, position, rotationY);
			player.InitCreature(info, true, true, true, true, characterLight: characterLight);
			player.SetCreatureEventScript(creatureEventScript);
			ApplyStageBless(player, GetStageBlessArray());
			if (timeOptionManagerWrap != null)
			{
				timeOptionManagerWrap.ApplyAll(player);
			}
			Player = player;
			return player;
		}

		/// <summary>
		/// A new creature of a class at a position, with the scene's contents (animator, motion
		/// effects and sounds, skills) of that class put in. The caller initialises it.
		/// </summary>
		public CreatureScript InstantiateCreature(int classID, Vector3 position, float rotationY = 0f)
		{
			CreatureScript prefab = DataManager.GetCreatureScriptPrefab(classID);
			CreatureScript creature = UnityEngine.Object.Instantiate(prefab);
			creature.transform.position = position;
			creature.transform.rotation = Quaternion.Euler(0f, rotationY, 0f);

			CreatureContentsReplacement replacement = GetCreatureContentsReplacement(classID);
			creature.ReplaceAnimatorRelatives(
				LoadAsset<RuntimeAnimatorController>(GetAnimatorPrefabName(replacement, prefab)),
				LoadAsset<MotionEffectScript>(GetMotionEffectPrefabName(replacement, prefab)),
				LoadAsset<MotionSoundScript>(GetMotionSoundPrefabName(replacement, prefab)),
				LoadAsset<CreatureSkillScript>(GetSkillScriptPrefabName(replacement, prefab)));
			return creature;
		}

		/// <summary>A creature for a show window (ranking, waiting room): not in the repository, not fighting.</summary>
		public static CreatureScript CreateShowWindowCreature(CreatureInfo info, Vector3 position, Quaternion rotation, bool isMySelf, bool noPet = false)
		{
			CreatureScript creature = Instance.InstantiateCreature(info.ClassID, position, rotation.eulerAngles.y);
			creature.InitCreature(info, false, isMySelf, true, false, isShowWindowCreature: true, noPet: noPet);
			return creature;
		}

		/// <summary>
		/// A show-window creature placed under a UI object (a preview), wearing the given items
		/// over its own.
		/// </summary>
		public static CreatureScript CreateUIWindowCreature(CreatureInfo info, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale, InventoryItem[] items)
		{
			CreatureScript creature = CreateShowWindowCreature(info, Vector3.zero, Quaternion.identity, true, true);
			creature.transform.parent = parent;
			creature.transform.localPosition = localPosition;
			creature.transform.localRotation = localRotation;
			creature.transform.localScale = localScale;
			if (items != null && items.Length > 0)
			{
				creature.EquipItems(items, LoadPolicy.Block, true);
			}
			return creature;
		}

		private static T LoadAsset<T>(string assetPath) where T : UnityEngine.Object
		{
			if (string.IsNullOrEmpty(assetPath))
			{
				return null;
			}
			IAssetHandle handle = AssetBundleUtil.GetAssetHandle<T>(assetPath, LoadPolicy.Block, false, true, DeleteMode.Delay);
			GameObject prefab = handle != null ? handle.GetAsset<GameObject>() : null;
			return prefab != null && typeof(Component).IsAssignableFrom(typeof(T)) ? prefab.GetComponent(typeof(T)) as T : handle != null ? handle.GetAsset<T>() : null;
		}

		/// <summary>The scene's replacement of a player class (Pc1..Pc3, then their second classes Pc12..Pc32).</summary>
		public CreatureContentsReplacement GetCreatureContentsReplacement(int classID)
		{
			switch (classID)
			{
				case 0: return Pc1Replacement;
				case 1: return Pc2Replacement;
				case 2: return Pc3Replacement;
				case 3: return Pc12Replacement;
				case 4: return Pc22Replacement;
				case 5: return Pc32Replacement;
				default: return null;
			}
		}

		/// <summary>
		/// The scene replacement's name when it gives one, else the default replacement of the
		/// creature's class.
		/// </summary>
		private string PickPrefabName(CreatureContentsReplacement replacement, CreatureScript script, Func<CreatureContentsReplacement, string> name)
		{
			if (replacement != null && !string.IsNullOrEmpty(name(replacement)))
			{
				return name(replacement);
			}
			CreatureContentsReplacement defaults = script != null && DataManager != null ? DataManager.GetCreatureDefaultReplacements(script.ClassID) : null;
			return defaults != null ? name(defaults) : null;
		}

		public string GetAnimatorPrefabName(CreatureContentsReplacement replacement, CreatureScript script)
		{
			return PickPrefabName(replacement, script, r => r.m_animatorControllerPrefabName);
		}

		public string GetMotionEffectPrefabName(CreatureContentsReplacement replacement, CreatureScript script)
		{
			return PickPrefabName(replacement, script, r => r.m_motionEffectPrefabName);
		}

		public string GetMotionSoundPrefabName(CreatureContentsReplacement replacement, CreatureScript script)
		{
			return PickPrefabName(replacement, script, r => r.m_motionSoundPrefabName);
		}

		public string GetCameraAttachmentPrefabName(CreatureContentsReplacement replacement, CreatureScript script)
		{
			return PickPrefabName(replacement, script, r => r.m_cameraAttachmentPrefabName);
		}

		public string GetSkillScriptPrefabName(CreatureContentsReplacement replacement, CreatureScript script)
		{
			return PickPrefabName(replacement, script, r => r.m_skillPrefabName);
		}

		public string GetGiveBirthPrefabName(CreatureContentsReplacement replacement, CreatureScript script)
		{
			return PickPrefabName(replacement, script, r => r.m_giveBirthPrefabName);
		}

		public string GetArchmageOrbScriptPrefabName(CreatureContentsReplacement replacement, CreatureScript script)
		{
			return PickPrefabName(replacement, script, r => r.m_archmageOrbPrefabName);
		}

		/// <summary>
		/// Net ids of creatures made on this side (summons, local monsters): each side (0, 1) gets
		/// its own range so two players' creatures never share an id.
		/// </summary>
		public void InitDynamicCreatureNetID(int side)
		{
			m_nextDynamicNetID = DynamicNetIDBase + side * DynamicNetIDSideRange;
		}

		public int GetDynamicCreatureNetID()
		{
			return m_nextDynamicNetID++;
		}

		/// <summary>Moves a creature onto the stage-clear mark for the result show.</summary>
		public void GotoResultTarget(DummyTargetScript target, bool disableNavMesh, CreatureScript creature)
		{
			if (target == null || creature == null)
			{
				return;
			}
			creature.Position = target.transform.position;
			creature.RotationY = target.transform.rotation.eulerAngles.y;
		}

		/// <summary>Plays the data manager's win or lose camera animation on the player.</summary>
		public void PlayResultCameraAnimation(BattleResultType result, CameraAnimationCasting casting, bool enableCameraLight, float cameraLightIntensity, bool applyCameraLightToBg)
		{
			if (Camera == null || Player == null || DataManager == null)
			{
				return;
			}
			AnimationClip clip = result == BattleResultType.Win ? DataManager.m_winCameraAnimation : DataManager.m_loseCameraAnimation;
			if (clip == null)
			{
				return;
			}
			Camera.SetCameraAnimation(Player, string.Empty, clip, 0f, 0.3f, 0.3f, default(CameraAnimationPriority),
				casting: casting, enableCameraLight: enableCameraLight, cameraLightIntensity: cameraLightIntensity, applyCameraLightToBg: applyCameraLightToBg);
		}

		/// <summary>Makes the player's support summons the ones its creature carries.</summary>
		public void ActivateSupportGiveBirth()
		{
			SupportGiveBirthRepository.Activate(Player != null ? Player.GetComponentInChildren<GiveBirthScript>() : null);
		}

		#endregion

		#region stage blessings

		public bool[] GetStageBlessArray()
		{
			return (bool[])m_stageBlessEnableArray.Clone();
		}

		/// <summary>The blessings chosen for the next stage of a combat type.</summary>
		public void SetStageBlessEnable(bool bless1, bool bless2, bool bless3, bool bless4, CombatType combatType)
		{
			m_stageBlessEnableArray[0] = bless1;
			m_stageBlessEnableArray[1] = bless2;
			m_stageBlessEnableArray[2] = bless3;
			m_stageBlessEnableArray[3] = bless4;
			m_stageBlessCombatType = combatType;
		}

		/// <summary>Records the blessings in use on the info of the creature's class.</summary>
		public void ApplyStageBless(CreatureScript creature, bool[] blessArray)
		{
			CreatureInfo info = GetPlayerInfo(creature.ClassID);
			if (info != null && m_stageBlessCombatType == CombatType)
			{
				info.UsingBless = (bool[])blessArray.Clone();
			}
		}

		private void DisposeStageBless()
		{
			foreach (IDisposable handle in StageBlessOptionHandleArray)
			{
				handle.Dispose();
			}
			StageBlessOptionHandleArray.Clear();
		}

		#endregion
	}
}
