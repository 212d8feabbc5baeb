/*
 * Checks round trips through the wire format. Each test serialises packets with PacketWriter, or
 * with a raw Writer, joins the frames into one stream and lets PacketReceiver read it from
 * FakeSocket seven bytes at a time. Because of this, every packet is split across several
 * receives. FakeSocket completes each receive inline, so the tests read Received right after Start
 * returns. Received packets are compared with the sent ones field by field through reflection.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Assets.Script.Engine;
using ServerLibrary;
using ServerLibrary.Packets;
using UnityEngine;
using Xunit;

/// <summary>
/// Packets go out through PacketWriter.GetBytes and come back through PacketReceiver, which reads
/// a byte stream from a socket controller in small chunks and builds packets with the streamer.
/// </summary>
public class ProtocolTests
{
	[Fact]
	public void PacketWithArraysAndNestedValuesComesBackEqual()
	{
		// The item carries a nested DynamicOption array and a stack-id array that includes
		// Invalid, so nested structs and arrays are covered.
		var item = new InventoryItem(new ItemID(77), new ItemTableID(1201), EquipIndex.Weapon, 350, 7, 1200,
			new[] { new DynamicOption { DynamicOptionValueID = new ItemDynamicOptionID(9), OptionValuePosition = 2 } },
			new[] { new StackItemTableID(5), StackItemTableID.Invalid });
		// Set to an empty array because AssertSameFields treats null and an empty array as
		// different.
		item.LegendDynamicOptions = new DynamicOption[0];
		var sent = new BattleEndConfirmPacket
		{
			Result = BattleEndConfirmPacket.ResultType.Success,
			IsStageCleared = true,
			Level = new Level(31),
			Exp = new Exp(123456789012L),
			Gold = new Gold(5000),
			Gem = new Gem(12),
			Items = new[] { item },
			StackItems = new[] { new StackInventoryItem(new StackItemTableID(3), 40) },
			RewardItems = new[] { new ItemTableID(1201) },
			RewardStackItems = new StackInventoryItem[0],
			GachaResults = new GachaResult { GachaType = GachaType.Item, Value = 1201, StackCount = 1 },
			MapID = new MapID(1030),
			PotionStackItem = new StackInventoryItem(new StackItemTableID(1), 2),
			PotionStackItem2 = new StackInventoryItem(new StackItemTableID(2), 0),
			MailBoxInfos = new[] { new MailBoxInfo { MailNO = 9000000001L, SenderName = "GM", Msg = null, MailType = MailType.Gold, RegTime = 1500000000L } },
		};

		FakeSocket socket = Receive(PacketWriter.GetBytes(sent));

		Assert.Single(socket.Received);
		AssertSameFields(sent, socket.Received[0]);
	}

	[Fact]
	public void LoginPacketComesBackEqualThroughTheCipher()
	{
		// The client side uses FakeSocket's own Cipher, which starts without a table; IsReady
		// afterwards shows it took the table from the plain CipherPacket frame.
		var table = new byte[] { 0x5A, 0x13, 0xC7, 0x01, 0xEE };
		var serverCipher = new Cipher();
		serverCipher.SetTable(table);
		var sent = new LoginConfirmPacket
		{
			Result = LoginConfirmPacket.ResultType.OK,
			UserID = new UserID(4400000000L),
			UserName = "tester",
			GameServerIP = "127.0.0.1",
			GameServerPort = 40001,
			InstantKey = -7L,
			XignCodeSeed = "",
			PlatformUserID = "guest-1",
			PlatformTypeList = new[] { ServerLibrary.Packets.PlatformID.GUEST, ServerLibrary.Packets.PlatformID.GOOGLE },
			ServerType = LoginConfirmPacket.ServerTypeEnum.IosReview,
		};
		// The table goes out plain; every frame after it is encrypted.
		byte[] cipherFrame = PacketWriter.GetBytes(new CipherPacket { Table = table });
		byte[] loginFrame = PacketWriter.GetBytes(sent);
		// Encrypt changes loginFrame in place, and those encrypted bytes are what is queued after
		// the plain cipher frame.
		serverCipher.Encrypt(loginFrame);

		FakeSocket socket = Receive(cipherFrame, loginFrame);

		Assert.True(socket.Cipher.IsReady());
		Assert.Single(socket.Received);
		AssertSameFields(sent, socket.Received[0]);
		Assert.Equal(LoginConfirmPacket.ResultType.Success, ((LoginConfirmPacket)socket.Received[0]).Result);
	}

	[Fact]
	public void UnknownIdIsDroppedAndTheNextPacketStillArrives()
	{
		const short unknownID = 30000;
		var writer = new Writer();
		// The header space is reserved before the body and filled by WriteHeader after it, giving
		// a well-formed frame with an undefined id and a 4-byte payload.
		writer.ReserveHeaderSpace();
		writer.Write(unknownID);
		writer.Write(12345);
		writer.WriteHeader();
		var known = new MoveDirectionPacket(new NetID(3), new Vector3(1f, 2f, 3f), 90f, true);

		Assert.False(Enum.IsDefined(typeof(PacketID), unknownID));
		// The streamer has no packet for the id, so the receiver must skip the frame's bytes and
		// carry on rather than close.
		Assert.Null(new PacketStreamer().Create((PacketID)unknownID, new Reader(new byte[4])));

		FakeSocket socket = Receive(writer.GetBuffer(), PacketWriter.GetBytes(known));

		Assert.Single(socket.Received);
		AssertSameFields(known, socket.Received[0]);
		// Closed stays false, so the unknown frame did not drop the connection.
		Assert.False(socket.Closed);
	}

	private static FakeSocket Receive(params byte[][] frames)
	{
		// Frames are joined into one stream, so a frame boundary can fall inside a 7-byte chunk.
		var stream = new List<byte>();
		foreach (byte[] frame in frames)
			stream.AddRange(frame);

		var socket = new FakeSocket(stream.ToArray(), 7);
		new PacketReceiver(socket).Start();
		return socket;
	}

	/// <summary>
	/// Null must match null, then the runtime types must be equal. Primitives, enums and strings
	/// are compared by value, arrays by length and then element by element. Any other type is
	/// compared through every instance field, public or private, recursing the same way.
	/// </summary>
	private static void AssertSameFields(object expected, object actual)
	{
		if (expected == null || actual == null)
		{
			Assert.Equal(expected, actual);
			return;
		}

		Type type = expected.GetType();
		Assert.Equal(type, actual.GetType());
		if (type.IsPrimitive || type.IsEnum || type == typeof(string))
		{
			Assert.Equal(expected, actual);
			return;
		}

		if (type.IsArray)
		{
			var expectedArray = (Array)expected;
			var actualArray = (Array)actual;
			Assert.Equal(expectedArray.Length, actualArray.Length);
			for (int i = 0; i < expectedArray.Length; ++i)
				AssertSameFields(expectedArray.GetValue(i), actualArray.GetValue(i));
			return;
		}

		foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			AssertSameFields(field.GetValue(expected), field.GetValue(actual));
	}

	/// <summary>
	/// Hands out the stream a few bytes per receive and completes each receive at once. Once the
	/// stream is used up no receive completes, as on an idle connection.
	/// </summary>
	private class FakeSocket : ISocketController
	{
		/// <summary>
		/// m_stream is the whole byte sequence the receiver will see, and m_position marks how much
		/// of it has been handed out.
		/// </summary>
		private readonly byte[] m_stream;
		private readonly int m_chunkSize;
		private readonly Cipher m_cipher = new Cipher();
		private int m_position;

		public readonly List<IPacket> Received = new List<IPacket>();
		public bool Closed;

		public FakeSocket(byte[] stream, int chunkSize)
		{
			m_stream = stream;
			m_chunkSize = chunkSize;
		}

		public Cipher Cipher
		{
			get { return m_cipher; }
		}

		public void Close()
		{
			Closed = true;
		}

		public void OnPacketReceived(IPacket packet)
		{
			Received.Add(packet);
		}

		public IAsyncResult BeginReceive(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback)
		{
			// Takes the smallest of the chunk size, the room the caller offered and what is left:
			// a 20-byte stream gives 7, 7, 6, then 0.
			int count = Math.Min(Math.Min(m_chunkSize, size), m_stream.Length - m_position);
			Buffer.BlockCopy(m_stream, m_position, buffer, offset, count);
			m_position += count;
			// The completed Task serves as the IAsyncResult, and EndReceive reads the count back
			// from it.
			var result = Task.FromResult(count);
			if (count > 0)
				callback(result);
			return result;
		}

		public int EndReceive(IAsyncResult asyncResult)
		{
			return ((Task<int>)asyncResult).Result;
		}

		public IAsyncResult BeginSend(byte[] buffer, int offset, int size, SocketFlags socketFlags, AsyncCallback callback)
		{
			// The receive-only tests never send, so both send calls throw.
			throw new NotSupportedException();
		}

		public int EndSend(IAsyncResult asyncResult)
		{
			throw new NotSupportedException();
		}
	}
}
