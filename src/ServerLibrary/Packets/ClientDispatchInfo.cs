/*
 * Change set for dispatch maps: entries to upsert and map ids to delete.
 */
namespace ServerLibrary.Packets
{
	public struct ClientDispatchInfo
	{
		public DispatchMapInfo[] _UpsertItem;
		public MapID[] _DeleteItem;
	}
}
