using System;
using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The village's requests made from its UI: the hall of fame buff and the refresh of the
	/// missions.
	/// </summary>
	public class VillageUI : MonoBehaviour
	{
		/// <summary>
		/// Lets the ranker choose the hall of fame blessing of that ranking and its message, when
		/// the player may still use one, and activates it; onSuccess runs once the server has
		/// granted it.
		/// </summary>
		public void OnClickUseBuffEvent(int ranking, bool canActivate, Action onSuccess)
		{
			if (!canActivate)
				return;
			Engine.Engine.Instance.UIContainer.CreateBlessSelectDialog(ranking, (buff, message) => ActivateBlessing(buff, message, onSuccess));
		}

		void ActivateBlessing(int buff, string message, Action onSuccess)
		{
			var packet = new HallOfFameActivateHalidomRequestPacket();
			packet.SelectedBuff = buff;
			packet.Message = message;
			var boomerang = new PacketBoomerangForGameServer<HallOfFameActivateHalidomRequestPacket, HallOfFameActivateHalidomConfirmPacket>(packet);
			StartCoroutine(boomerang.Go(this, received =>
			{
				if (!received.IsSuccess)
					return;
				Engine.Engine.Instance.UIContainer.CreateBlessNotice(false, UIStringDatas.GetStringData(UIStringDatas.StringData.RankingBlessActiveBuffNotice), null, string.Empty, NoticeWindow.CloseType.Timer, 1.5f);
				if (onSuccess != null)
					onSuccess();
			}));
		}

		/// <summary>Asks the server for the missions' states and takes them over.</summary>
		public void RequestMissionUpdate()
		{
			var packet = new MissionStatusUpdateRequestPacket();
			var boomerang = new PacketBoomerangForGameServer<MissionStatusUpdateRequestPacket, MissionStatusUpdateConfirmPacket>(packet);
			StartCoroutine(boomerang.Go(this, received => Engine.Engine.Instance.MissionManager.AppendOrRefreshSyncData(received.UpdatedMissions)));
		}
	}
}
