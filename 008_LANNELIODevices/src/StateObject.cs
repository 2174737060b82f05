using System.Net.Sockets;
using System.Runtime.CompilerServices;

namespace LANNELIO.Devices
{
    public class StateObject
    {
        // Client socket.  
        public Socket workSocket;
        // Size of buffer  
        public const int MAX_BUFFERSIZE = 65635;
        // Receive buffer.  
        public byte[] buffer = new byte[MAX_BUFFERSIZE];
        // Received bytes  
        public uint stillRead;
        // Command is finished  
        public StreamPacket result;
    }
}
