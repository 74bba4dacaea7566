using System.Reflection;

namespace BiscuitPacket
{
	/// <summary>
	/// Describes one field of a packet schema: the field, its wire type, and for strings and arrays
	/// the element type, size limits and nested schema.
	/// </summary>
	public class field_info
	{
		public readonly FieldInfo field;
		public readonly data_type type;
		public readonly object default_value;
		public readonly int array_size;
		public readonly int array_offset;
		public readonly data_type content_type;
		public readonly int min_length;
		public readonly int max_length;
		public readonly bool variable_length;
		public readonly field_info[] content_finfo;

		public field_info( FieldInfo field, data_type type, object default_value, int array_size, int array_offset,
			data_type content_type, int min_length, int max_length, bool variable_length, field_info[] content_finfo )
		{
			this.field = field;
			this.type = type;
			this.default_value = default_value;
			this.array_size = array_size;
			this.array_offset = array_offset;
			this.content_type = content_type;
			this.min_length = min_length;
			this.max_length = max_length;
			this.variable_length = variable_length;
			this.content_finfo = content_finfo;
		}
	}
}
