/*
 * Declares one callback that takes a village entry confirm packet, a village ID and a notice flag.
 */
using ServerLibrary.Packets;

public interface IVillageServerObserver
{
	void OnEnterVillageConfirm(AuthorizeVillageConfirmPacket confirm, int villageId, bool showNotice);
}
