/*
 * Decodes the server's reply to the V3 purchase registration, ID 531. It holds a single signed
 * byte, _ack, read while the packet is built from the stream, and the socket closes whatever its
 * value.
 */
using System;
using System.IO;
using BiscuitPacket;

namespace SelleRel
{
	public class Briraren_SC_BUY_ITEM_REG_V3: ReceivedPacket
	{
		////////////////////////////////////////////////////////////////////////////////
		public const UInt16 ID = 531;

		////////////////////////////////////////////////////////////////////////////////
		public sbyte _ack = 0;

		public Briraren_SC_BUY_ITEM_REG_V3() 
		{
		}

		public Briraren_SC_BUY_ITEM_REG_V3( System.IO.BinaryReader r ) {
			Read( r );
		}

		public void Read( System.IO.BinaryReader r )
		{
			_ack = r.ReadSByte();
		}
	}
}
