namespace CyneRa.PelleRio
{
	/// <summary>
	/// Available service state identifiers.
	/// </summary>
	public enum AwnServiceState : int
	{
		/// <summary>
		/// Default value. Indicates unknown.
		/// </summary>
		Invalid = 0x0000,
		/// <summary>
		/// The broadcast state happens when the stack send out a broadcast package to find all nodes in the network.
		/// </summary>
		Broadcast = 0x0001,
		/// <summary>
		/// The not connected state happens when the stack can't find the remote node.
		/// </summary>
		NotConnected = 0x0002,
		/// <summary>
		/// The connected state happens when the stack find the remote node and has established a connection.
		/// </summary>
		Connected = 0x0003,
		/// <summary>
		/// The logged in state happens when the stack chal_resp_login has been successful.
		/// </summary>
		LoggedIn = 0x0004,
		/// <summary>
		/// The data waiting state happens when the stack has data to send, and are ready to send.
		/// </summary>
		DataWaiting = 0x0005,
		/// <summary>
		/// The connection lost state happens when the stack has lost connection for external reasons.
		/// </summary>
		ConnectionLost = 0x0006,
	}
}
