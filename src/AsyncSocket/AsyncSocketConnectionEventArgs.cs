using System;

namespace AsyncSocket
{
	/// <summary>
	/// Arguments of a connect or close event.
	/// </summary>
	public class AsyncSocketConnectionEventArgs : EventArgs
	{
	}
}
