namespace CyneRa.AwnClient
{
    /// <summary>
    /// Types of two AwnOrderClient fields (the current request and the connection state), which
    /// no code reads.
    /// </summary>
    internal static class OrderClientHelper
    {
        internal sealed class RequestInfo
        {
        }

        internal sealed class ConnectionInfo
        {
        }
    }
}
