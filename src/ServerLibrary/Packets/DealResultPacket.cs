/*
 * Packet carrying the outcome of a hit on a creature: position, facing, defeat and groggy types,
 * knockdown timing and distances, and flags for long range, standing up at once and freeze
 * priority.
 */
using Assets.Script.Engine;
using UnityEngine;


namespace ServerLibrary.Packets
{
	public class DealResultPacket : IPacket
	{
		public NetID		NetID;
		public Vector3		Position;
		public float		RotationY;
		public DefeatType	DefeatType;
		public GroggyType	GroggyType;
		public int			KnockdownTimeMan;		// 단위 : 0.0001 초
		public bool			IsLongRange;
		public bool			StandImmediate;
		public bool			FreezeHighPriority = false;	// 우선순위가 높습니다. Freeze는 여러 Buff에 영향을 주는 Debuff입니다.
		public float		KnockdownDistance;
		public float		GroggydownDistance;

		public DealResultPacket(NetID netId, Vector3 position, float rotationY, DefeatType defeatType, GroggyType groggyType, bool isLongRange, float knockdownTime = 0f, bool standImmediate = false, bool freezeHighPriority = false, float knockdownDistance = 0, float groggydownDistance = 0)
		{
			NetID				= netId;
			Position			= position;
			RotationY			= rotationY;
			DefeatType			= defeatType;
			GroggyType			= groggyType;
			IsLongRange			= isLongRange;
			StandImmediate		= standImmediate;
			// Time is stored as a whole count of 0.0001-second units; the cast truncates toward
			// zero, so 1.25 s becomes 12500 and 0.00005 s becomes 0.
			KnockdownTimeMan	= (int)(knockdownTime * 10000);
			FreezeHighPriority	= freezeHighPriority;
			KnockdownDistance	= knockdownDistance;
			GroggydownDistance	= groggydownDistance;
		}

		public DealResultPacket()
		{
		}

		/// <summary>
		/// Converts back to seconds; 12500 gives 1.25.
		/// </summary>
		public float KnockdownTime
		{
			get
			{
				return (KnockdownTimeMan / 10000f);
			}
		}

		public PacketID ID
		{
			get { return PacketID.DealResult; }
		}
	}
}
