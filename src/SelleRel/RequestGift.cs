/*
 * Defines the outgoing gift request, ID 771. After the UInt16 Length and ID come the 64-byte
 * _uuid, the 4-byte _gameId and the 1-byte _saleCode.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BiscuitPacket;

namespace SelleRel
{
	public class RequestGift: BiscuitPacket.SendPacket
	{
		////////////////////////////////////////////////////////////////////////////////
		public const ushort ID = 771;
		/// <summary>
		/// 4 + 64 + 4 + 1 gives 73 bytes, which is right only when _uuid holds exactly 64 bytes.
		/// </summary>
		public override UInt16 Length
		{
			get { 
				int length = 0;
				length += 4;
				length += 64;	/* _uuid */
				length += 4;	/* _gameId */
				length += 1;	/* _saleCode */
				return Convert.ToUInt16( length );
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		public int _gameId = 0;
		public byte _saleCode = 0;
		public List<byte> _uuid = new List<byte>(64);


		public RequestGift() {
		}
		public override void Write( System.IO.BinaryWriter w, byte flag  )
		{
			w.Write( Length );
			w.Write( ID );	

			// The fields go out in wire order rather than declaration order, so _uuid comes first
			// even though it is declared last.
			foreach( byte _uuid in _uuid )
				w.Write(_uuid);	
			w.Write(_gameId);
			w.Write(_saleCode);
		}
	}
}
