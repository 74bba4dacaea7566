// Stands in for the game maker's TCP servers: the publisher's gift and purchase-report server (GV_Packet,
// NetworkGO) and the receipt server (BiscuitPacket frames, BrirarenSocket / LinkageSocket).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

static class Wire
{
	public static byte[] ReadExactly(Stream s, int count)
	{
		var b = new byte[count];
		int got = 0;
		while (got < count) {
			int n = s.Read(b, got, count - got);
			if (n <= 0) throw new IOException("closed");
			got += n;
		}
		return b;
	}

	/// <summary>Fixed-width ASCII field, zero-padded.</summary>
	public static string Text(BinaryReader r, int width) { return Encoding.ASCII.GetString(r.ReadBytes(width)).TrimEnd('\0'); }
}

/// <summary>
/// The publisher server (GV_Packet, as NetworkGO's codec writes it): Int16 total length, Int16 command and
/// SByte ack (little-endian), then the body, text fields ASCII and zero-padded. Each request is answered
/// with command + 1 and ack 1. The connection request names the user, the gift request is answered with
/// SCRequestGift (0x0A09) listing and removing the gifts queued for that user, a purchase report is logged.
/// </summary>
sealed class PublisherSession
{
	const short CS_REQUEST_CONNECTION = 0x0A02, CS_BUY_ITEM_REG = 0x0A04, CS_GET_EXCEPTION_MESSAGE = 0x0A06, CS_REQUEST_GIFT = 0x0A08;

	readonly ServerStub _server;
	readonly NetworkStream _stream;
	string _uuid = "";

	public PublisherSession(ServerStub server, TcpClient client) { _server = server; _stream = client.GetStream(); }

	public void Run()
	{
		while (true) {
			byte[] head = Wire.ReadExactly(_stream, 5);
			short length = BitConverter.ToInt16(head, 0), command = BitConverter.ToInt16(head, 2);
			var r = new BinaryReader(new MemoryStream(Wire.ReadExactly(_stream, length - 5)));
			var reply = new MemoryStream();
			var w = new BinaryWriter(reply);
			string note;
			switch (command) {
			case CS_REQUEST_CONNECTION: {
				_uuid = Wire.Text(r, 64);
				string phone = Wire.Text(r, 64), udid = Wire.Text(r, 64), model = Wire.Text(r, 20), ver = Wire.Text(r, 10);
				byte sale = r.ReadByte(), company = r.ReadByte();
				note = string.Format("CSRequestConnection uuid={0} phone={1} udid={2} model={3} gameVer={4} saleCode={5} companyCode={6} gameID={7}",
					_uuid, phone, udid, model, ver, sale, company, r.ReadInt32());
				break;
			}
			case CS_REQUEST_GIFT: {
				List<int[]> gifts = _server.TakeGifts(_uuid);
				w.Write(gifts.Count);
				foreach (int[] g in gifts) { w.Write(g[0]); w.Write(g[1]); }
				note = "CSRequestGift uuid=" + _uuid + " gifts=" + string.Join(",", gifts.Select(g => g[0] + "x" + g[1]));
				break;
			}
			case CS_BUY_ITEM_REG: {
				byte type = r.ReadByte();
				string item = Wire.Text(r, 64), itemId = Wire.Text(r, 64);
				int price = r.ReadInt32(), amount = r.ReadInt32();
				note = string.Format("CSBuyItemReg uuid={0} type={1} item={2} id={3} price={4} amount={5} code={6} balance={7}",
					_uuid, type, item, itemId, price, amount, Wire.Text(r, 20), r.ReadInt32());
				break;
			}
			case CS_GET_EXCEPTION_MESSAGE: {
				int gameId = r.ReadInt32(), ack = r.ReadInt32();
				note = "CSGetExceptionMessage gameID=" + gameId + " ack=" + ack;
				w.Write(Encoding.UTF8.GetBytes("error " + ack));
				break;
			}
			default:
				note = "unknown command " + command;
				break;
			}
			_server.Log("TCP publisher " + note);
			byte[] body = reply.ToArray();
			var answer = new BinaryWriter(new MemoryStream());
			answer.Write((short)(5 + body.Length));
			answer.Write((short)(command + 1));
			answer.Write((sbyte)1);
			answer.Write(body);
			_stream.Write(((MemoryStream)answer.BaseStream).ToArray());
		}
	}
}

/// <summary>
/// The receipt server (BiscuitPacket frames: UInt16 total length, UInt16 id, payload; little-endian, no
/// cryptor). RequestGift (771) is answered with ReplyGift (772) and the user's queued gifts; the buy-item
/// receipts V2 (528) and V3 (530) are recorded and answered with ack 1 (529 / 531).
/// </summary>
sealed class ReceiptSession
{
	const sbyte GIFT_SUCCESS = 1;

	readonly ServerStub _server;
	readonly NetworkStream _stream;

	public ReceiptSession(ServerStub server, TcpClient client) { _server = server; _stream = client.GetStream(); }

	public void Run()
	{
		while (true) {
			byte[] head = Wire.ReadExactly(_stream, 4);
			ushort length = BitConverter.ToUInt16(head, 0), id = BitConverter.ToUInt16(head, 2);
			var r = new BinaryReader(new MemoryStream(Wire.ReadExactly(_stream, length - 4)));
			var reply = new MemoryStream();
			var w = new BinaryWriter(reply);
			string note;
			switch (id) {
			case 771: {
				string uuid = Wire.Text(r, 64);
				int gameId = r.ReadInt32();
				List<int[]> gifts = _server.TakeGifts(uuid);
				w.Write(GIFT_SUCCESS);
				w.Write((byte)gifts.Count);
				foreach (int[] g in gifts) { w.Write(g[0]); w.Write(g[1]); }
				note = string.Format("RequestGift uuid={0} gameId={1} saleCode={2} gifts={3}", uuid, gameId, r.ReadByte(), string.Join(",", gifts.Select(g => g[0] + "x" + g[1])));
				break;
			}
			case 528:
			case 530: {
				string uuid = id == 530 ? Wire.Text(r, 64) : "";
				string phone = Wire.Text(r, 64), udid = Wire.Text(r, 64), model = Wire.Text(r, 20);
				int gid = r.ReadInt32();
				string item = Wire.Text(r, 40);
				int price = r.ReadInt32();
				string payCode = Wire.Text(r, 12);
				byte sale = r.ReadByte();
				string appId = Wire.Text(r, 20), appVer = id == 530 ? Wire.Text(r, 10) : "", stage = id == 530 ? Wire.Text(r, 20) : "";
				note = string.Format("BUY_ITEM_REG_V{0} uuid={1} phone={2} model={3} gid={4} item={5} price={6} payCode={7} saleCode={8} appId={9} appVer={10} lvStage={11}",
					id == 530 ? 3 : 2, uuid, phone, model, gid, item, price, payCode, sale, appId, appVer, stage);
				w.Write((sbyte)1);
				break;
			}
			default:
				_server.Log("TCP receipt unknown packet " + id);
				continue;
			}
			_server.Log("TCP receipt " + note);
			byte[] body = reply.ToArray();
			var answer = new BinaryWriter(new MemoryStream());
			answer.Write((ushort)(4 + body.Length));
			answer.Write((ushort)(id + 1));
			answer.Write(body);
			_stream.Write(((MemoryStream)answer.BaseStream).ToArray());
		}
	}
}
