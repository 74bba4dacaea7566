// Stand-in for the maker's Network.GameSocket: a TCP client for BiscuitPacket packets.
// Built with the game (Game.csproj), since it uses the game's BiscuitPacket types. A packet on the wire is
// UInt16 total length (the 4-byte header included), UInt16 command, then the body, little-endian,
// as SendPacket.Write writes it; received ones are read the same way and built by createPacket.
// Connect blocks (the callers run it on a thread of their own) and calls onConnected there; a reader
// thread builds each received packet, hands it to onAsyncHandlePacket at once and queues it for
// onHandlePacket, which Update calls on the game's thread, as it does onDisconnected. The cryptor is
// off in every caller (_useCryptor = false), so packets go as they are. (System.Action is written out: the
// game has a global class named Action.)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using BiscuitPacket;

namespace Network
{
	public class GameSocket
	{
		protected bool _useCryptor;

		readonly string _name;
		readonly Queue<System.Action> _events = new Queue<System.Action>();
		readonly object _sendLock = new object();
		TcpClient _client;
		NetworkStream _stream;

		public GameSocket(string name)
		{
			_name = name;
		}

		/// <summary>Connects to ip:port, starts reading and calls onConnected (with null, or with
		/// the failure), then onEndAuthenticated once connected.</summary>
		public void Connect(string ip, ushort port)
		{
			Exception error = null;
			try
			{
				TcpClient client = new TcpClient();
				client.Connect(ip, port);
				_client = client;
				_stream = client.GetStream();
				Thread reader = new Thread(() => ReadLoop(client));
				reader.IsBackground = true;
				reader.Start();
			}
			catch (Exception e)
			{
				error = e;
			}
			Guard(() => onConnected(error));
			if (error == null)
				Guard(onEndAuthenticated);
		}

		public void Send(SendPacket packet)
		{
			MemoryStream ms = new MemoryStream();
			packet.Write(new BinaryWriter(ms), (byte)(_useCryptor ? 1 : 0));
			byte[] bytes = ms.ToArray();
			lock (_sendLock)
			{
				if (_stream == null)
					throw new InvalidOperationException(_name + ": not connected");
				_stream.Write(bytes, 0, bytes.Length);
			}
		}

		/// <summary>Closes the connection; onDisconnected follows from Update.</summary>
		public void Close()
		{
			TcpClient client = _client;
			_client = null;
			lock (_sendLock)
				_stream = null;
			if (client != null)
				client.Close();
		}

		/// <summary>Delivers the queued packets and the disconnection on the calling (game) thread.</summary>
		public virtual void Update()
		{
			while (true)
			{
				System.Action next;
				lock (_events)
				{
					if (_events.Count == 0)
						return;
					next = _events.Dequeue();
				}
				next();
			}
		}

		void ReadLoop(TcpClient client)
		{
			Exception end;
			try
			{
				NetworkStream stream = client.GetStream();
				byte[] header = new byte[4];
				while (true)
				{
					ReadExactly(stream, header);
					ushort length = BitConverter.ToUInt16(header, 0);
					ushort cmd = BitConverter.ToUInt16(header, 2);
					if (length < 4)
						throw new IOException(string.Format("{0}: bad packet length {1}", _name, length));
					byte[] body = new byte[length - 4];
					ReadExactly(stream, body);
					ReceivedPacket packet;
					try
					{
						packet = createPacket(cmd, new BinaryReader(new MemoryStream(body)));
					}
					catch (Exception e)
					{
						UnityEngine.Debug.Log(string.Format("{0}: dropped packet {1}: {2}", _name, cmd, e.Message));
						continue;
					}
					Guard(() => onAsyncHandlePacket(cmd, packet));
					lock (_events)
						_events.Enqueue(() => onHandlePacket(cmd, packet));
				}
			}
			catch (Exception e)
			{
				end = e;
			}
			lock (_events)
				_events.Enqueue(() => onDisconnected(end));
		}

		void ReadExactly(NetworkStream stream, byte[] buffer)
		{
			int read = 0;
			while (read < buffer.Length)
			{
				int n = stream.Read(buffer, read, buffer.Length - read);
				if (n == 0)
					throw new IOException(_name + ": connection closed");
				read += n;
			}
		}

		/// <summary>Runs a callback on a socket thread; what it throws is logged, so that it does
		/// not end the process.</summary>
		void Guard(System.Action callback)
		{
			try
			{
				callback();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.Log(string.Format("{0}: {1}", _name, e));
			}
		}

		protected virtual void onConnected(Exception e) { }

		protected virtual void onDisconnected(Exception e) { }

		protected virtual void onEndAuthenticated() { }

		/// <summary>Called on the reader thread as each packet arrives.</summary>
		protected virtual void onAsyncHandlePacket(ushort cmd, ReceivedPacket packet) { }

		/// <summary>Called from Update on the game's thread.</summary>
		protected virtual void onHandlePacket(ushort cmd, ReceivedPacket packet) { }

		protected virtual ReceivedPacket createPacket(ushort cmd, BinaryReader b)
		{
			return null;
		}
	}
}
