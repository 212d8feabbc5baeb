/*
 * Packet carrying one networked object's movement under PacketID.MoveDirection: its NetID, a Unity
 * Vector3 position, a single rotation about the Y axis, and whether it is running.
 */
using UnityEngine;

namespace ServerLibrary.Packets
{
    public class MoveDirectionPacket : IPacket
    {
        public MoveDirectionPacket(NetID netID, Vector3 position, float rotationY, bool isRun)
        {
            NetID = netID;
            Position = position;
            RotationY = rotationY;
            IsRun = isRun;
        }

        public MoveDirectionPacket()
        {
        }

        public PacketID ID
        {
            get { return PacketID.MoveDirection; }
        }

        public NetID NetID;
        public Vector3 Position;
        public float RotationY;
        public bool IsRun;
    }
}
