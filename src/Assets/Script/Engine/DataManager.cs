/*
 * Holds inspector-assigned references and tuning values for combat and the world map. The
 * per-class and per-groggy-type getters all read through one bounds-checked helper, so a missing
 * or short array gives null instead of an exception. The world-map background lookup indexes its
 * array directly. Callers read the values straight from the public fields or through these
 * getters; nothing here changes them at run time.
 */
using System;
using Assets.Script.Engine.Effect;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script.Engine
{
	/// <summary>
	/// The prefabs, tables, sounds and numbers of combat and the world map that every scene
	/// shares: one object made from a prefab by EngineInitializerScript and kept across scenes.
	/// Arrays by class are indexed by the player class id.
	/// </summary>
	public class DataManager : MonoBehaviour
	{
		/// <summary>The backgrounds of the world map's categories, one list a display type (in its order).</summary>
		[Serializable]
		public class WorldmapData
		{
			[Serializable]
			public class Backgrounds
			{
				public string[] m_names;
			}

			public Backgrounds[] m_backgrounds;

			/// <summary>
			/// The display type's integer value is the index, with no bounds or null check. The
			/// value must lie within m_backgrounds, and the array must be assigned, or the lookup
			/// throws.
			/// </summary>
			public string[] GetMapBackgroundArray(WorldMapDisplayType displayType)
			{
				return m_backgrounds[(int)displayType].m_names;
			}
		}

		[Header("creatures")]
		public CreatureScript[] m_creatureScriptPrefabs;
		public CreatureContentsReplacement[] m_creatureDefaultReplacements;
		public GameObject[] m_groggyEffectPrefabs;
		public DummyItem[] m_teamWeaponItems;
		public DummyItem[] m_teamCostumeItems;
		public DummyItem[] m_guildBattleMyTeamCostumeItems;
		public DummyItem[] m_guildBattleEnemyTeamCostumeItems;

		[Header("marks and decals")]
		public GameObject m_damageMarkPrefab;
		public GameObject m_friendMarkPrefab;
		public GameObject m_enemyMarkPrefab;
		public GameObject m_characterLockPrefab;
		public GameObject m_characterDispatchPrefab;
		public Vector3 m_characterDispatchOffset;
		public SpeechBubbleContainer m_speechBubbleContainer;
		public SpeechBubbleContainer m_enemySpeechBubbleContainer;
		public GameObject m_shadowDecal;
		public GameObject m_allieDecal;
		public GameObject m_enemyDecal;

		[Header("effects and tables")]
		public MultiKillComponent m_multiKillEffect;
		public GameObject m_invalidHitEffect;
		public GameObject m_levelUpEffect;
		public EffectPrefabTableScript m_effectPrefabTable;
		public BuffTable m_buffTable;
		public TagBuffTable m_tagBuffTable;
		public int m_buffApplyCountOfDeal;

		[Header("camera")]
		public float[] m_cameraDistanceOffsets;
		public float[] m_cameraFovOffsets;
		public AnimationClip m_counterAttackCameraAnimation;
		public float m_counterAttackCameraFadeTime;
		public AnimationClip m_winCameraAnimation;
		public AnimationClip m_loseCameraAnimation;

		[Header("sounds")]
		public string m_bossClearSound1;
		public string m_bossClearSound2;
		public string m_pvpWinSound1;
		public string m_pvpWinSound2;
		public string m_pvpLoseSound1;
		public string m_pvpLoseSound2;

		[Header("numbers")]
		public float m_tagChangeTime;
		public float m_tagDelayTime;
		public float m_multiBattlePingInterval = 1f;
		public float m_pvpOffenceFactor = 1f;
		public float m_pvpDefenceFactor = 1f;
		public float m_pvpHpOffenceFactor = 1f;
		public int m_monsterHitRatePercent;
		public int m_semiBossMonsterHitRatePercent;
		public int m_bossMonsterHitRatePercent;
		public int m_chapterBossMonsterHitRatePercent;
		public int m_raidBossMonsterHitRatePercent;

		[Header("world map")]
		public string[] m_worldmapNames;
		public int m_worldmapNamesLength;
		public WorldmapData m_worldmapDatas;

		public int PcCreatureCount
		{
			// Returns 0 when the array is unassigned. Null slots still count.
			get { return m_creatureScriptPrefabs != null ? m_creatureScriptPrefabs.Length : 0; }
		}

		public WorldmapData WorldmapDatas
		{
			get { return m_worldmapDatas; }
		}

		public string[] GetMapNames()
		{
			return m_worldmapNames;
		}

		/// <summary>
		/// Gives null for a null array, a negative index or an index past the end. For example,
		/// index 3 on a three-element array returns null. An assigned slot that holds null also
		/// gives null, so callers cannot tell a missing slot from an empty one.
		/// </summary>
		private static T At<T>(T[] array, int index) where T : class
		{
			return array != null && index >= 0 && index < array.Length ? array[index] : null;
		}

		/// <summary>
		/// The class id is used directly as the index, so the order of the inspector array must
		/// follow the class ids; the other per-class getters rely on the same order.
		/// </summary>
		public CreatureScript GetCreatureScriptPrefab(int classID)
		{
			return At(m_creatureScriptPrefabs, classID);
		}

		public CreatureContentsReplacement GetCreatureDefaultReplacements(int classID)
		{
			return At(m_creatureDefaultReplacements, classID);
		}

		public GameObject GetGroggyEffectPrefab(GroggyType groggyType)
		{
			// The groggy type's integer value is the index, so m_groggyEffectPrefabs must be
			// ordered like GroggyType.
			return At(m_groggyEffectPrefabs, (int)groggyType);
		}

		public DummyItem GetTeamWeaponItem(int classID)
		{
			return At(m_teamWeaponItems, classID);
		}

		public DummyItem GetTeamCostumeItem(int classID)
		{
			return At(m_teamCostumeItems, classID);
		}

		public DummyItem GetGuildBattleTeamCostumeItem(bool isMyTeam, int classID)
		{
			// Picks the own-team or enemy costume array by team, then takes the class slot. If the
			// chosen array is unassigned, the result is null.
			return At(isMyTeam ? m_guildBattleMyTeamCostumeItems : m_guildBattleEnemyTeamCostumeItems, classID);
		}
	}
}
