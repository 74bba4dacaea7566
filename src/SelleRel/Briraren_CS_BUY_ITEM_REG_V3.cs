/*
 * Defines the outgoing purchase registration packet with ID 530. It is laid out like the V2 form,
 * with a leading _uuid and the extra fields _appVer, _lvStage and _curSlot. Write emits Length and
 * ID, then the fields in declaration order, with each list written byte by byte.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BiscuitPacket;

namespace SelleRel
{
	public class Briraren_CS_BUY_ITEM_REG_V3 : SendPacket
	{
		////////////////////////////////////////////////////////////////////////////////
		public const UInt16 ID = 530;
		/// <summary>
		/// The first 4 is the UInt16 Length plus the UInt16 ID. With every list at its counted
		/// width the total is 332 bytes, well inside the UInt16 result; Convert.ToUInt16 would
		/// throw OverflowException only above 65535.
		/// </summary>
		public override UInt16 Length
		{
			get { 
				int length = 0;
				length += 4;
				length += 64;	/* _uuid */
				length += 64;	/* _phoneNumber */
				length += 64;	/* _udid */
				length += 20;	/* _phoneModel */
				length += 4;	/* _gid */
				length += 40;	/* _itemName */
				length += 4;	/* _itemPrice */
				length += 12;	/* _itemPayCode */
				length += 1;	/* _saleCode */
				length += 20;	/* _appId */
				length += 10;	/* _appVer */
				length += 20;	/* _lvStage */
				length += sizeof( int );	/* _curSlot */
				length += 1;	/* _companyCode */
				
				return Convert.ToUInt16( length );
			}
		}

		////////////////////////////////////////////////////////////////////////////////
		public List<byte> _uuid = new List<byte>(64);
		/// <summary>
		/// Capacities only reserve space. The sender must fill each list to its width, or the
		/// written body stops matching Length.
		/// </summary>
		public List<byte> _phoneNumber = new List<byte>(64);
		public List<byte> _udid = new List<byte>(64);
		public List<byte> _phoneModel = new List<byte>(20);
		public int _gid = 0;
		public List<byte> _itemName = new List<byte>(40);
		public int _itemPrice = 0;
		public List<byte> _itemPayCode = new List<byte>(12);
		public byte _saleCode = 0;
		public List<byte> _appId = new List<byte>(20);
		public List<byte> _appVer = new List<byte>(10);
		public List<byte> _lvStage = new List<byte>(20);
		public int _curSlot = 0;
		public byte _companyCode = 0; /* Constact Company code */

		public Briraren_CS_BUY_ITEM_REG_V3() 
		{
		}

		public override void Write( System.IO.BinaryWriter w, byte flag  )
		{
			w.Write( Length );
			w.Write( ID );
			
			foreach( byte _uuid in _uuid )
				w.Write(_uuid);
			foreach( byte _phoneNumber in _phoneNumber )
				w.Write(_phoneNumber);
			foreach( byte _udid in _udid )
				w.Write(_udid);	
			foreach( byte _phoneModel in _phoneModel )
				w.Write(_phoneModel);	
			w.Write(_gid);	
			foreach( byte _itemName in _itemName )
				w.Write(_itemName);	
			w.Write(_itemPrice);	
			foreach( byte _itemPayCode in _itemPayCode )
				w.Write(_itemPayCode);	
			w.Write(_saleCode);	
			foreach( byte _appId in _appId )
				w.Write(_appId);	
			foreach( byte _appVer in _appVer )
				w.Write(_appVer);	
			foreach( byte _lvStage in _lvStage )
				w.Write(_lvStage);
			// _curSlot goes out as 4 bytes, matching sizeof(int) in Length, and _companyCode
			// follows as the final single byte.
			w.Write(_curSlot);
			w.Write(_companyCode);	
		}

	}
}
