namespace AsyncSocket
{
	/// <summary>
	/// A TCP client whose results arrive as events. OnConnet keeps its historical spelling.
	/// </summary>
	public interface AsyncSocketInterface
	{
		event AsyncSocketConnectEventHandler OnConnet;
		event AsyncSocketCloseEventHandler OnClose;
		event AsyncSocketSendEventHandler OnSend;
		event AsyncSocketReceiveEventHandler OnReceive;
		event AsyncSocketErrorEventHandler OnError;

		void Connect(string appID, string host, short port);
		void Send(byte[] data);
		void Close();
	}
}
