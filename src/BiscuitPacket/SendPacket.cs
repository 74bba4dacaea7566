using System;
using System.IO;

namespace BiscuitPacket
{
	/// <summary>
	/// A packet the client sends. Length is the whole packet with its 4-byte header; Write puts the
	/// header (Length, then the packet ID) and the fields. flag is passed on from the socket.
	/// </summary>
	public abstract class SendPacket
	{
		public abstract UInt16 Length { get; }

		public abstract void Write( BinaryWriter w, byte flag );
	}
}
