/*
 * Wraps a TriggerInvoketPacket together with an ElapsedTime counter that starts at zero whenever a
 * wrapper is built.
 */
using ServerLibrary.Packets;

namespace Assets.Script
{
    public class InvokePacketInfo
    {
        public InvokePacketInfo(TriggerInvoketPacket packet)
        {
            Packet = packet;
            ElapsedTime = 0;
        }
        public TriggerInvoketPacket Packet { get; set; }
        public float ElapsedTime { get; set; }
    }
}
