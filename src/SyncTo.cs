/// <summary>
/// None at 0, then GameServer, VillageServer and GameServerSendSomePackets at 1 to 3.
/// </summary>
public enum SyncTo
{
    None,
    GameServer,
    VillageServer,
	GameServerSendSomePackets
}
