/*
 * Declares an interface whose implementers read their contents from a BinaryReader.
 */
using System.IO;

namespace BiscuitPacket
{
	public interface ReceivedPacket {
		void Read(BinaryReader b);
	}
}
