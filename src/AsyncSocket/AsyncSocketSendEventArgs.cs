using System;

namespace AsyncSocket
{
	/// <summary>
	/// Arguments of a completed send.
	/// </summary>
	public class AsyncSocketSendEventArgs : EventArgs
	{
	}
}
