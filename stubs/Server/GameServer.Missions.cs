// Stand-in for the game's game server: the requests of missions, quest book, skills, kingdom
// stones, treasure chests, pets, dispatch and auction. The mission status is the account's
// missions of the data file, as they stand.
using System;
using ServerLibrary;
using ServerLibrary.Packets;

namespace StandInServer
{
	public partial class GameServer
	{
		bool HandleMissions(Connection connection, ServerData.Account account, IPacket packet)
		{
			switch (packet.ID)
			{
				case PacketID.MissionStatusUpdateRequest:
					MissionStatusUpdateConfirmPacket status = new MissionStatusUpdateConfirmPacket();
					status.UpdatedMissions = account.Missions.ConvertAll(ToMissionSyncData).ToArray();
					connection.Send(status);
					return true;
			}
			return false;
		}

		static MissionSyncData ToMissionSyncData(ServerData.Mission mission)
		{
			MissionSyncData data = new MissionSyncData();
			data.RootKey = new MissionInfoKey { MissionType = Enum.Parse<MissionType>(mission.Type), ID = new MissionTableID(mission.RootID) };
			data.CurrentID = new MissionTableID(mission.CurrentID);
			data.RepeatCount = new MissionRepeatCount(mission.RepeatCount);
			data.MissionStatus = Enum.Parse<MissionStatusType>(mission.Status);
			return data;
		}
	}
}
