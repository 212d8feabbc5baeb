using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using ServerLibrary.Packets.Guild;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The camp (forge) scene: the player stands by its camp fire, with the characters of the
	/// camp's owner around it when visiting someone else's camp. It keeps the village server link
	/// (in the CAMP state) for chat and notices; nobody fights here.
	/// </summary>
	public class CampFireLogicScript : PeaceLogicScript
	{
		/// <summary>Where the camp owner's characters stand, one each.</summary>
		public Transform[] m_visitorPositions = new Transform[0];
		public GuildFlagBindScript m_guildFlag;

		private readonly List<CreatureScript> m_visitors = new List<CreatureScript>();

		public override VillageUserState CurrentVillageUserState
		{
			get { return VillageUserState.CAMP; }
		}

		protected override SceneLogicType GetSceneLogicType()
		{
			return SceneLogicType.Camp;
		}

		protected override HUDScene InitUI()
		{
			CampFireHUDScene hud = FindObjectOfType<CampFireHUDScene>();
			if (hud != null)
				hud.OnTownEnter = () => Engine.Engine.Instance.LoadPeaceLevel("SceneVillage_R", true);
			return hud;
		}

		protected override void InitInherit()
		{
			Engine.Engine.Instance.HasToSync = SyncTo.None;
			InitPlayerAtRespawn();
			ShowVisitedCreatures();
			CampFireGuildUpDate(Engine.Engine.Instance.PlayerInfo.GuildName, Engine.Engine.Instance.PlayerInfo.GuildEmblemMiniInfo);
		}

		/// <summary>The camp owner's characters, as show-window creatures at the visitor spots.</summary>
		private void ShowVisitedCreatures()
		{
			CreatureInfo[] infos = s_visitedCreatureInfos;
			s_visitedCreatureInfos = null;
			if (infos == null)
				return;
			for (int i = 0; i < infos.Length && i < m_visitorPositions.Length; i++)
			{
				if (infos[i] == null || m_visitorPositions[i] == null)
					continue;
				CreatureScript creature = Engine.Engine.CreateShowWindowCreature(infos[i], m_visitorPositions[i].position, m_visitorPositions[i].rotation, false);
				creature.Stand();
				m_visitors.Add(creature);
			}
		}

		/// <summary>The camp's guild flag shows the guild; an emblem of -1s shows none.</summary>
		protected override void CampFireGuildUpDate(string name, GuildEmblemMiniInfo markInfo)
		{
			if (m_guildFlag != null)
				m_guildFlag.gameObject.SetActive(!string.IsNullOrEmpty(name) && markInfo.MainIndex >= 0);
			if (!Util.IsNull(Engine.Engine.Instance.Player))
			{
				Engine.Engine.Instance.Player.SetMyGuildName(name, string.Empty);
				Engine.Engine.Instance.Player.SetMyGuildMark(markInfo);
			}
		}

		protected override void OnDestoryInherit()
		{
			foreach (CreatureScript visitor in m_visitors)
			{
				if (!Util.IsNull(visitor))
					visitor.DestroyNow();
			}
			m_visitors.Clear();
			base.OnDestoryInherit();
		}
	}
}
