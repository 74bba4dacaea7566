/*
 * Maps incoming command IDs to the packet classes that decode them. CreatePacket builds the
 * matching reply packet straight from the reader and throws ArgumentOutOfRangeException for any
 * other ID, so every decodable reply type needs a case here.
 */
using System;
using System.IO;

namespace SelleRel
{
	internal class PacketList
	{
		/// <summary>
		/// Lists the packet types this protocol sends; ReceivePackets below lists the types it
		/// decodes.
		/// </summary>
		public static Type[] SendPackets = 
		{
			typeof( SelleRel.RequestGift ),
			typeof( SelleRel.Briraren_CS_BUY_ITEM_REG_V2 ),
			typeof( SelleRel.Briraren_CS_BUY_ITEM_REG_V3 )
		};
	
		public static Type[] ReceivePackets =
		{
			typeof( SelleRel.ReplyGift ),
			typeof( SelleRel.Briraren_SC_BUY_ITEM_REG_V2 ),
			typeof( SelleRel.Briraren_SC_BUY_ITEM_REG_V3 )
		};
		
		static public BiscuitPacket.ReceivedPacket CreatePacket( UInt16 cmd, System.IO.BinaryReader b )
		{
			switch( cmd )
			{
				case SelleRel.ReplyGift.ID: return new SelleRel.ReplyGift(b);
				case SelleRel.Briraren_SC_BUY_ITEM_REG_V2.ID: return new SelleRel.Briraren_SC_BUY_ITEM_REG_V2(b);
				case SelleRel.Briraren_SC_BUY_ITEM_REG_V3.ID: return new SelleRel.Briraren_SC_BUY_ITEM_REG_V3(b);
				default:
					throw new System.ArgumentOutOfRangeException( String.Format( "invalid packet cmd:{0}", cmd ) );
			}
		}
	}
}
