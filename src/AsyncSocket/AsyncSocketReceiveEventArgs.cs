using System;

namespace AsyncSocket
{
	/// <summary>
	/// One chunk of received data: the first ReceiveBytes bytes of ReceiveData. A packet may come
	/// in several chunks.
	/// </summary>
	public class AsyncSocketReceiveEventArgs : EventArgs
	{
		public readonly int ReceiveBytes;
		public readonly byte[] ReceiveData;

		public AsyncSocketReceiveEventArgs(int receiveBytes, byte[] receiveData)
		{
			ReceiveBytes = receiveBytes;
			ReceiveData = receiveData;
		}
	}
}
