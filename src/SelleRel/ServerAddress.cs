/*
 * Holds a host string and a port; the sockets keep their connect target in it. Its binary form is
 * one byte giving the byte count, then the UTF-8 bytes of _ip, then a two-byte port.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using BiscuitPacket;

namespace SelleRel
{
	public class ServerAddress
	{
		public string _ip = String.Empty;
		public UInt16 _port = 0;
		
		public ServerAddress()
		{}
		
		public ServerAddress( BinaryReader r )
		{
			Read( r );
		}

		/// <summary>
		/// Pairs each field, found by name through reflection, with its data_type tag. Renaming _ip
		/// or _port without updating these strings makes GetField return null.
		/// </summary>
		public static readonly field_info[] finfo = 
		{
			new field_info(
						typeof( ServerAddress ).GetField( "_ip" ),
						data_type.TYPE_STR8,
						null, 0, 
						0,
						data_type.TYPE_NONE,
						4,
						4 + 12,
						true,
						(field_info[])null			/* content_finfo */
						),
						
			new field_info(
						typeof( ServerAddress ).GetField( "_port" ),
						data_type.TYPE_UINT16,
						null, 0, 
						0,
						data_type.TYPE_NONE,
						0,
						0,
						false,
						(field_info[])null
						)
		};


		public void Read( System.IO.BinaryReader r )
		{
			// The count byte is read first and then that many bytes, so a string longer than 255
			// bytes cannot be represented.
			this._ip = Encoding.UTF8.GetString( r.ReadBytes( r.ReadByte() ) );
			this._port = r.ReadUInt16();
		}


		public UInt16 Length
		{
			get { 
				int length = 0;
				
				// For a 9-byte string this gives 1 + 9 + 2 = 12.
				length += 1 + Encoding.UTF8.GetByteCount( this._ip );
				length += 2;/* _port */

				return Convert.ToUInt16( length );
			}
		}

		public void Write( System.IO.BinaryWriter w )
		{
			w.Write( (byte)_ip.Length );
			w.Write( Encoding.UTF8.GetBytes( _ip ) );
			w.Write( _port );
		}
	}
}
