using System;
using System.Net.Sockets;

namespace AsyncSocket
{
	/// <summary>
	/// TCP client over System.Net.Sockets. Events are raised from socket threads. Close, or the
	/// server closing the connection, raises OnClose once; a failure raises OnError instead.
	/// </summary>
	public class AsyncSocketClient : AsyncSocketInterface
	{
		public event AsyncSocketConnectEventHandler OnConnet;
		public event AsyncSocketCloseEventHandler OnClose;
		public event AsyncSocketSendEventHandler OnSend;
		public event AsyncSocketReceiveEventHandler OnReceive;
		public event AsyncSocketErrorEventHandler OnError;

		private const int BufferSize = 4096;

		private readonly int _id;
		private Socket _socket;
		private bool _closing = false;
		private bool _closed = false;

		public AsyncSocketClient(int id)
		{
			_id = id;
		}

		/// <summary>
		/// appID names the caller to the server only in its packets; the connection needs host and
		/// port.
		/// </summary>
		public void Connect(string appID, string host, short port)
		{
			_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			// The port is 16 bits on the wire; ushort keeps ports above 32767 positive.
			_socket.ConnectAsync(host, (ushort)port).ContinueWith(t => {
				if (t.Exception != null) {
					RaiseError(t.Exception.GetBaseException());
					return;
				}
				if (OnConnet != null) OnConnet(this, new AsyncSocketConnectionEventArgs());
				Receive();
			});
		}

		public void Send(byte[] data)
		{
			try {
				_socket.Send(data);
			} catch (Exception e) {
				RaiseError(e);
				return;
			}
			if (OnSend != null) OnSend(this, new AsyncSocketSendEventArgs());
		}

		public void Close()
		{
			_closing = true;
			if (_socket != null) {
				try { _socket.Shutdown(SocketShutdown.Both); } catch (Exception) {}
				_socket.Close();
			}
			// Raised a moment later from a socket thread, as every other event, so the caller's
			// Close and what follows it on the caller's thread are done first.
			System.Threading.Tasks.Task.Delay(20).ContinueWith(t => RaiseClose());
		}

		private void Receive()
		{
			if (_closing) return;
			byte[] buffer = new byte[BufferSize];
			_socket.ReceiveAsync(new ArraySegment<byte>(buffer), SocketFlags.None).ContinueWith(t => {
				if (t.Exception != null) {
					if (!_closing) RaiseError(t.Exception.GetBaseException());
					return;
				}
				if (t.Result == 0) {
					// After our own Close the end of the stream is ours; Close raises OnClose itself.
					if (!_closing) RaiseClose();
					return;
				}
				if (OnReceive != null) OnReceive(this, new AsyncSocketReceiveEventArgs(t.Result, buffer));
				Receive();
			});
		}

		private void RaiseClose()
		{
			lock (this) {
				if (_closed) return;
				_closed = true;
			}
			if (OnClose != null) OnClose(this, new AsyncSocketConnectionEventArgs());
		}

		private void RaiseError(Exception e)
		{
			if (OnError != null) OnError(this, new AsyncSocketErrorEventArgs(_id, e));
		}
	}
}
