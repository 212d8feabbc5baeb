using System;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// What the peaceful scenes (the village and the camp) share: the player stands at the respawn
	/// point, nobody fights, back asks to quit, the end of the game goes to the character select;
	/// the dialogs ask from here to visit another player's camp and to play the item level-up,
	/// royal rank and credit shows.
	/// </summary>
	public abstract class PeaceLogicScript : BaseLogicScript
	{
		/// <summary>Seconds the item level-up show plays.</summary>
		public float m_itemLevelupPlaySec = 3f;
		public float m_royalRankUpPlaySec = 5f;
		public float m_royalRankUpBlockCancelSec = 1f;
		public EventReceiveSocket[] m_royalRankUpEvents = new EventReceiveSocket[0];
		public string m_creditSceneName = "Credit";

		/// <summary>The characters of the camp being visited, kept from the move confirm until the camp scene shows them.</summary>
		protected static CreatureInfo[] s_visitedCreatureInfos;

		private Action<bool> m_onCampMoved;

		protected override bool GetCanFight()
		{
			return false;
		}

		/// <summary>Makes the player at the respawn point (at the origin without one) and stands it.</summary>
		protected void InitPlayerAtRespawn()
		{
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

		#region Requests from the dialogs

		/// <summary>
		/// Asks to visit another player's camp; on success the camp scene is loaded (again, from the
		/// camp) with that player's characters. The callback hears whether the server agreed.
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
			s_visitedCreatureInfos = packet.CreatureInfos;
			Engine.Engine.Instance.LoadPeaceLevel("Campfire_Map_R", true);
		}

		private void OnUserCampMoveFail(PacketBoomerangResult result)
		{
			if (m_onCampMoved != null)
				m_onCampMoved(false);
			m_onCampMoved = null;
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
