using System;
using System.Collections.Generic;
using Assets.Script.Engine;
using ServerLibrary;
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
	public class CampFireLogicScript : BaseLogicScript
	{
		/// <summary>Seconds the item level-up show plays.</summary>
		public float m_itemLevelupPlaySec = 3f;
		public float m_royalRankUpPlaySec = 5f;
		public float m_royalRankUpBlockCancelSec = 1f;
		public EventReceiveSocket[] m_royalRankUpEvents = new EventReceiveSocket[0];
		public string m_creditSceneName = "Credit";
		/// <summary>Where the camp owner's characters stand, one each.</summary>
		public Transform[] m_visitorPositions = new Transform[0];
		public GuildFlagBindScript m_guildFlag;

		/// <summary>The characters of the camp being visited, kept from the move confirm until the camp scene shows them.</summary>
		private static CreatureInfo[] s_visitedCreatureInfos;

		private readonly List<CreatureScript> m_visitors = new List<CreatureScript>();
		private Action<bool> m_onCampMoved;

		public override VillageUserState CurrentVillageUserState
		{
			get { return VillageUserState.CAMP; }
		}

		protected override SceneLogicType GetSceneLogicType()
		{
			return SceneLogicType.Camp;
		}

		protected override bool GetCanFight()
		{
			return false;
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

			Vector3 position = Vector3.zero;
			float rotationY = 0f;
			GameObject respawn = GetRespawnGameObject();
			if (respawn != null)
			{
				position = respawn.transform.position;
				rotationY = respawn.transform.rotation.eulerAngles.y;
			}
			InitPlayer(position, rotationY, Engine.Engine.Instance.PlayerInfo.NetID);
			Engine.Engine.Instance.Player.Stand();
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

		protected override void UpdateInherit()
		{
			CheckQuitButton();
		}

		protected override bool ProcessPacketInherit(IPacket packet)
		{
			return false;
		}

		protected override void OnEndGame()
		{
			OnGotoSelectPC();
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

		#region Requests from the dialogs

		/// <summary>
		/// Asks to visit another player's camp; on success the camp scene is loaded again with
		/// that player's characters. The callback hears whether the server agreed.
		/// </summary>
		public void SendOtherPlayerCampFire(UserID userId, Action<bool> onReceived = null)
		{
			m_onCampMoved = onReceived;
			var request = new UserCampMoveRequestPacket();
			request.UserID = userId;
			var boomerang = new PacketBoomerangForGameServer<UserCampMoveRequestPacket, UserCampMoveConfirmPacket>(request);
			StartCoroutine(boomerang.Go(this, OnUserCampMoveConfirm, true, OnUserCampMoveFail));
		}

		private void OnUserCampMoveConfirm(UserCampMoveConfirmPacket packet)
		{
			if (m_onCampMoved != null)
				m_onCampMoved(packet.Success);
			m_onCampMoved = null;
			if (!packet.Success)
				return;
			SetVisitedCreatureInfos(packet.CreatureInfos);
			Engine.Engine.Instance.LoadPeaceLevel("Campfire_Map_R", true);
		}

		private void OnUserCampMoveFail(PacketBoomerangResult result)
		{
			if (m_onCampMoved != null)
				m_onCampMoved(false);
			m_onCampMoved = null;
		}

		/// <summary>Keeps the characters of the camp about to be visited for the next camp scene.</summary>
		public static void SetVisitedCreatureInfos(CreatureInfo[] creatureInfos)
		{
			s_visitedCreatureInfos = creatureInfos;
		}

		/// <summary>Plays the royal rank show, then calls back.</summary>
		public void OnRoyalRankUpSuccess(Action onComplete)
		{
			StartCoroutine(StartScenePlay(m_royalRankUpPlaySec, m_royalRankUpBlockCancelSec, onComplete, m_royalRankUpEvents));
		}

		public void LoadCreditScene()
		{
			Engine.Engine.Instance.LoadPeaceLevel(m_creditSceneName, true);
		}

		#endregion
	}
}
