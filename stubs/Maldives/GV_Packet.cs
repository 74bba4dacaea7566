// Stand-in for the publisher's packet codec Network.GV_Packet: gift check and purchase report (NetworkGO).
// Byte layout, little-endian:
//   header (5 bytes): int16 total length (header included), int16 command, sbyte ack
//                     (0 from the client; from the server 1 = OK, otherwise an error code)
//   text fields are ASCII, zero-padded or cut to a fixed width, as in the publisher's other packets.
// Commands and bodies (the server answers each request with its command + 1, header only unless said):
//   0x0A02 CSRequestConnection: uuid[64] phoneNumber[64] udid[64] phoneModel[20] gameVer[10]
//          byte saleCode, byte companyCode, int32 gameID
//   0x0A04 CSBuyItemReg: byte itemType, itemName[64] itemId[64] int32 price, int32 amount,
//          code[20] int32 balance
//   0x0A06 CSGetExceptionMessage: int32 gameID, int32 ack
//   0x0A08 CSRequestGift: no body
//   0x0A09 SCRequestGift: int32 gift_value (the number of gifts), then gift_value x
//          (int32 item index, int32 amount)
using System;
using System.IO;
using System.Text;

namespace Network
{
	public class GV_Packet
	{
		public const int HeaderSize = 5;

		public static short GetLengthFromHeader(Array receiveData)
		{
			return BitConverter.ToInt16((byte[])receiveData, 0);
		}

		public static short GetCommandFromHeader(byte[] packet)
		{
			return BitConverter.ToInt16(packet, 2);
		}

		public static sbyte GetAckFromHeader(byte[] packet)
		{
			return (sbyte)packet[4];
		}

		/// <summary>The packet as Base64 text in ASCII bytes (the KT carrier's transport).</summary>
		public static byte[] EncodeBase64(byte[] packet)
		{
			return Encoding.ASCII.GetBytes(Convert.ToBase64String(packet));
		}

		/// <summary>Writes the header, then the body that fill() writes, and sets the length.</summary>
		static byte[] Build(short command, Action<BinaryWriter> fill)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write((short)0);
			w.Write(command);
			w.Write((sbyte)0);
			fill(w);
			byte[] packet = ms.ToArray();
			BitConverter.GetBytes((short)packet.Length).CopyTo(packet, 0);
			return packet;
		}

		static void Text(BinaryWriter w, string s, int width)
		{
			byte[] field = new byte[width];
			byte[] text = Encoding.ASCII.GetBytes(s ?? string.Empty);
			Array.Copy(text, field, Math.Min(text.Length, width));
			w.Write(field);
		}

		public class CSRequestConnection
		{
			public byte[] Packet;

			public CSRequestConnection(string uuid, string phoneNumber, string udid, string phoneModel, string gameVer, byte saleCode, byte companyCode, int gameID)
			{
				Packet = Build(0x0A02, w =>
				{
					Text(w, uuid, 64);
					Text(w, phoneNumber, 64);
					Text(w, udid, 64);
					Text(w, phoneModel, 20);
					Text(w, gameVer, 10);
					w.Write(saleCode);
					w.Write(companyCode);
					w.Write(gameID);
				});
			}
		}

		public class CSBuyItemReg
		{
			public byte[] Packet;

			public CSBuyItemReg(byte itemType, string itemName, string itemId, int price, int itemAmount, string code, int balance)
			{
				Packet = Build(0x0A04, w =>
				{
					w.Write(itemType);
					Text(w, itemName, 64);
					Text(w, itemId, 64);
					w.Write(price);
					w.Write(itemAmount);
					Text(w, code, 20);
					w.Write(balance);
				});
			}
		}

		public class CSGetExceptionMessage
		{
			public byte[] Packet;

			public CSGetExceptionMessage(int gameID, int ack)
			{
				Packet = Build(0x0A06, w =>
				{
					w.Write(gameID);
					w.Write(ack);
				});
			}
		}

		public class CSRequestGift
		{
			public byte[] Packet = Build(0x0A08, w => { });
		}

		/// <summary>Another server to connect to.</summary>
		public class SCGetServerInfo
		{
			public string IP;
			public short Port;
		}

		public class SCRequestGift
		{
			public int gift_value;
			public int[] gift_index;
			public int[] gift_amount;

			public SCRequestGift(byte[] packet)
			{
				BinaryReader r = new BinaryReader(new MemoryStream(packet, HeaderSize, packet.Length - HeaderSize));
				gift_value = r.ReadInt32();
				gift_index = new int[gift_value];
				gift_amount = new int[gift_value];
				for (int i = 0; i < gift_value; i++)
				{
					gift_index[i] = r.ReadInt32();
					gift_amount[i] = r.ReadInt32();
				}
			}
		}
	}
}
