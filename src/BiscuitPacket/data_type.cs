/*
 * Assigns explicit int codes to data types: TYPE_NONE is 0, then four signed and four unsigned
 * integer widths, two floating types, four string kinds, struct, vector, quaternion and two array
 * types.
 */
using System.Net.Sockets;

namespace BiscuitPacket
{
	public enum data_type : int {
		TYPE_NONE			= 0,

		TYPE_SINT8			= 1,
		TYPE_SINT16			= 2,
		TYPE_SINT32			= 3,
		TYPE_SINT64			= 4,
		TYPE_UINT8			= 5,
		TYPE_UINT16			= 6,
		TYPE_UINT32			= 7,
		TYPE_UINT64			= 8,

		TYPE_SINGLE			= 9,
		TYPE_DOUBLE			= 10,

		TYPE_STR8			= 11,
		TYPE_STR16			= 12,
		TYPE_WSTR8			= 13,
		TYPE_WSTR16			= 14,

		TYPE_STRUCT			= 15,

		TYPE_VECTOR2		= 16,
		TYPE_VECTOR3		= 17,
		TYPE_QUATERNION		= 18,

		TYPE_SARRAY			= 19,
		TYPE_DARRAY			= 20
	};
}
