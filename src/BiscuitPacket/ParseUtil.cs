/*
 * Lists a received packet's public instance fields as "name = value" lines found by reflection; a
 * collection value prints its elements inside brackets, separated by commas.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace BiscuitPacket
{
	public class ParseUtil
	{
		/// <summary>
		/// One "name = value" line per public field of the packet; a list prints its elements.
		/// </summary>
		public static List<string> Print( ReceivedPacket packet )
		{
			List<string> lines = new List<string>();
			foreach( FieldInfo f in packet.GetType().GetFields( BindingFlags.Public | BindingFlags.Instance ) )
			{
				object value = f.GetValue( packet );
				IEnumerable list = value as IEnumerable;
				// Strings are enumerable too, so they are excluded to print whole rather than char
				// by char.
				if( null != list && !( value is string ) )
				{
					List<string> items = new List<string>();
					foreach( object item in list )
						items.Add( null == item ? "null" : item.ToString() );
					// A field ids holding 1 and 2 gives "ids = [1, 2]".
					lines.Add( string.Format( "{0} = [{1}]", f.Name, string.Join( ", ", items.ToArray() ) ) );
				}
				else
				{
					lines.Add( string.Format( "{0} = {1}", f.Name, value ) );
				}
			}
			return lines;
		}
	}
}
