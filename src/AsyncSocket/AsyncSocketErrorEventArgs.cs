using System;

namespace AsyncSocket
{
	/// <summary>
	/// Arguments of a socket error; ID is the id the failing client was made with.
	/// </summary>
	public class AsyncSocketErrorEventArgs : EventArgs
	{
		public readonly int ID;
		public readonly Exception Exception;

		public AsyncSocketErrorEventArgs(int id, Exception exception)
		{
			ID = id;
			Exception = exception;
		}
	}
}
