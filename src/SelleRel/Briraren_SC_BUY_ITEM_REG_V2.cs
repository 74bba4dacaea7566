/*
 * Decodes the server's reply to the V2 purchase registration, ID 529. It holds a single signed
 * byte, _ack, read while the packet is built from the stream, and the socket closes whatever its
 * value.
 */
using System;
using System.IO;
using BiscuitPacket;

namespace SelleRel
{
	public class Briraren_SC_BUY_ITEM_REG_V2: ReceivedPacket
	{
		////////////////////////////////////////////////////////////////////////////////
		public const UInt16 ID = 529;

		////////////////////////////////////////////////////////////////////////////////
		public sbyte _ack = 0;

		public Briraren_SC_BUY_ITEM_REG_V2() 
		{
		}

		public Briraren_SC_BUY_ITEM_REG_V2( System.IO.BinaryReader r ) {
			Read( r );
		}

		public void Read( System.IO.BinaryReader r )
		{
			_ack = r.ReadSByte();
		}
	}
}
