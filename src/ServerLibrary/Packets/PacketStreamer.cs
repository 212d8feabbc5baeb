using System;
using System.Collections.Generic;

namespace ServerLibrary.Packets
{
	/// <summary>
	/// Both ends of the wire format. Create finds the packet class that reports the given id (every
	/// IPacket class of this assembly is asked once) and reads its fields in declaration order;
	/// it returns null for an id that no class reports. GetBytes is PacketWriter.GetBytes.
	/// </summary>
	public class PacketStreamer : IPacketStreamer
	{
		private static readonly Dictionary<PacketID, CustomSerializer> s_serializers = BuildSerializers();

		public IPacket Create(PacketID packetID, Reader reader)
		{
			CustomSerializer serializer;
			if (!s_serializers.TryGetValue(packetID, out serializer))
				return null;

			return (IPacket)serializer.Read(reader);
		}

		public byte[] GetBytes(IPacket packet)
		{
			return PacketWriter.GetBytes(packet);
		}

		private static Dictionary<PacketID, CustomSerializer> BuildSerializers()
		{
			var serializers = new Dictionary<PacketID, CustomSerializer>();
			foreach (Type type in typeof(IPacket).Assembly.GetTypes())
			{
				if (!type.IsClass || type.IsAbstract || !typeof(IPacket).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null)
					continue;

				var packet = (IPacket)Activator.CreateInstance(type);
				serializers[packet.ID] = new CustomSerializer(type);
			}
			return serializers;
		}
	}
}
