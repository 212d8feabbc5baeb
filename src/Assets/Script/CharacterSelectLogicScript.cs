using Assets.Script.Engine;
using ServerLibrary.Packets;
using UnityEngine;

namespace Assets.Script
{
	/// <summary>
	/// The character select scene (Character_Select_Stage): shows the account's characters in the
	/// class slots of the CharacterCreateScene, which creates the new ones, and plays the one
	/// confirmed: selects it on the game server and opens its camp, as the start scene does.
	/// </summary>
	public class CharacterSelectLogicScript : MonoBehaviour
	{
		/// <summary>One slot a class (class id = slot index).</summary>
		private const int SlotCount = 6;

		/// <summary>In Start, after the scene's Awake has set it up.</summary>
		private void Start()
		{
			CharacterCreateScene scene = FindObjectOfType<CharacterCreateScene>();
			// A class without a character is an empty slot: no name, level -1.
			int[] levels = new int[SlotCount];
			string[] names = new string[SlotCount];
			for (int classID = 0; classID < SlotCount; ++classID)
			{
				CreatureInfo info = Engine.Engine.Instance.GetPlayerInfo(classID);
				levels[classID] = info != null ? info.Level.RawValue : -1;
				names[classID] = info != null ? info.CreatureName : string.Empty;
			}
			scene.OnCharacterSelectConfirm += OnCharacterSelectConfirm;
			scene.SetData(Engine.Engine.Instance.PCClassID, levels, names);
		}

		private void OnCharacterSelectConfirm(int classID)
		{
			PacketBoomerangForGameServer<SelectCreatureRequestPacket, SelectCreatureConfirmPacket> boomerang =
				new PacketBoomerangForGameServer<SelectCreatureRequestPacket, SelectCreatureConfirmPacket>(
					new SelectCreatureRequestPacket(new ClassID(classID)),
					UIStringDatas.GetStringData(UIStringDatas.StringData.GameServerConnectingFailed),
					UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterServerNotResponse),
					UIStringDatas.GetStringData(UIStringDatas.StringData.CharacterSelectDenine));
			StartCoroutine(boomerang.Go(this, OnSelectCreatureReceived, true));
		}

		private void OnSelectCreatureReceived(SelectCreatureConfirmPacket packet)
		{
			Engine.Engine.Instance.OnSelectCreatureReceived(packet);
			Engine.Engine.Instance.LoadPeaceLevel("Campfire_Map_R", true);
		}
	}
}
