using System;

namespace AsyncSocket
{
	/// <summary>
	/// Arguments of an accepted connection; a client socket raises none.
	/// </summary>
	public class AsyncSocketAcceptEventArgs : EventArgs
	{
	}
}
