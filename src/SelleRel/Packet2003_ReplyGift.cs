/*
 * Decodes the server's gift reply, ID 772. It holds a signed result byte and an item count byte,
 * then that many ItemInfo records of two 4-byte ints each. The reader must hold the whole packet,
 * or BinaryReader throws EndOfStreamException partway through the records.
 */
using System.IO;
using System.Collections.Generic;
using BiscuitPacket;

namespace SelleRel
{
	public class ItemInfo
	{
		////////////////////////////////////////////////////////////////////////////////

		public int _itemIndex = 0;
		public int _itemAmount = 0;


		public ItemInfo() {
		}
		public ItemInfo( System.IO.BinaryReader r ) {
			Read( r );
		}
		public void Read( System.IO.BinaryReader r )
		{
			this._itemIndex = r.ReadInt32();
			this._itemAmount = r.ReadInt32();
		}

		/// <summary>
		/// Mirrors Read: the index, then the amount, 4 bytes each.
		/// </summary>
		public void Write( System.IO.BinaryWriter w )
		{
			w.Write(_itemIndex);
			w.Write(_itemAmount);
		}
	}

	public class ReplyGift: BiscuitPacket.ReceivedPacket
	{
		////////////////////////////////////////////////////////////////////////////////

		public const ushort ID = 772;

		////////////////////////////////////////////////////////////////////////////////

		public sbyte _result = 0;
		public byte _itemCount = 0;
		public List<ItemInfo> _itemList= new List<ItemInfo>();
		

		public ReplyGift() {
		}
		public ReplyGift( System.IO.BinaryReader r ) {
			Read( r );
		}
		public void Read( BinaryReader r )
		{
			_result = r.ReadSByte();
			_itemCount = r.ReadByte();
			// The count is one byte, so a reply carries at most 255 items; for example, a count of
			// 3 consumes 24 more bytes.
			for (byte recvcount = 0; recvcount < _itemCount; recvcount++)
			{
				_itemList.Add(new ItemInfo(r));
			}
		}
	}
}
