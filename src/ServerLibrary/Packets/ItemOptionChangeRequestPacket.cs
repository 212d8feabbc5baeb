/*
 * Request tagged ItemOptionChangeRequest that picks an item, a stack table item and a change mode.
 * It also carries byte option positions, a gem-use flag and a DynamicOptionPrefixType.
 */
using Assets.Script.Engine;

namespace ServerLibrary.Packets
{
	public class ItemOptionChangeRequestPacket : AbstractRequestPacket, IPacket
	{
		/// <summary>
		/// Byte-sized change modes: Select is 0, Group is 1 and Choice is 2.
		/// </summary>
		public enum OptionChangeType : byte
		{
			Select,
			Group,
			Choice,
		}

		public ItemID ItemID;
		public StackItemTableID StackItemTableID;
		public OptionChangeType ChangeType;
		public byte[] OptionPositions;
		public bool UseGem;
		public DynamicOptionPrefixType MagicOptionType;

		public PacketID ID
		{
			get { return PacketID.ItemOptionChangeRequest; }
		}
	}
}
