using System;

namespace LANNELIO.Devices
{
    /// <summary>
    /// Event data for a queued stream packet; handlers set Handled to stop later handlers from
    /// processing the same packet.
    /// </summary>
    public class PacketEventArgs : EventArgs
    {
        /// <summary>
        /// The BSM Packet to queue
        /// </summary>
        public StreamPacket Packet { get; private set; }

        /// <summary>
        /// Determines if the BsmPacketQueued event handler has handled the queue event already 
        /// and further handling can be canceled.
        /// </summary>
        /// <remarks>
        /// False means the queue event is not yet or not at all handeled.
        /// Set this to True if you have completely handled the queue event and want to prevent
        /// further queue event processing
        /// </remarks>
        public bool Handled { get; set; } 

        public PacketEventArgs(StreamPacket packet)
        {
            Packet = packet;
        }

        public PacketEventArgs(StreamPacket packet, bool handled) : this(packet)
        {
            Handled = handled;
        }
    }
}
