// Stand-in for the screen editor's SDK (BradeVel.BaseClasses.EditDriver), which can't be had here:
// the driver's API, a settings store by key and the driver's address conversion.
using System;
using System.Collections.Generic;

namespace BradeVel.BaseClasses.EditDriver
{
	/// <summary>
	/// アドレスは機器名と4桁のワード番号、ビット使用時は "." と2桁のビット番号 ("C00012.05").
	/// デバイスアイテムはワード番号 (byte 0,1)、種別コード (byte 2,3)、ビット番号 (byte 4).
	/// 各変換は成功時 0 を返します.
	/// </summary>
	public class DriverAPI
	{
		// 種別コード 0x80 から順. "A" は 0x00.
		private static readonly string[] DeviceNames = { "C0", "C1", "C3", "C4", "C5", "C6", "C7", "C8", "C9",
			"CA", "CB", "CC", "CD", "CE", "CF", "D0", "D1", "D2", "D3" };

		public readonly SortedDictionary<string, object> Settings = new SortedDictionary<string, object>();

		public object this[string strKey]
		{
			get
			{
				object value;
				Settings.TryGetValue( strKey, out value );
				return value;
			}
			set { Settings[strKey] = value; }
		}

		public uint StringToDeviceItem( ushort DriverId, string Address, out byte[] DeviceItem, bool bit )
		{
			DeviceItem = null;
			if ( Address == null )
				return 1;

			string name = Address.StartsWith( "A" ) ? "A" : Address.Substring( 0, Math.Min( 2, Address.Length ) );
			int code = name == "A" ? 0x00 : Array.IndexOf( DeviceNames, name ) + 0x80;
			string[] numbers = Address.Substring( name.Length ).Split( '.' );
			if ( code == 0x7f || numbers.Length != ( bit ? 2 : 1 ) || !IsNumber( numbers[0], 4 ) || ( bit && !IsNumber( numbers[1], 2 ) ) )
				return 1;

			ushort word = ushort.Parse( numbers[0] );
			DeviceItem = new byte[] { (byte)word, (byte)( word >> 8 ), (byte)code, (byte)( code >> 8 ), bit ? byte.Parse( numbers[1] ) : (byte)0 };
			return 0;
		}

		public uint DeviceItemToString( ushort DriverId, byte[] DeviceItem, out string Address, bool bit )
		{
			Address = null;
			int code = DeviceItem[2] | ( DeviceItem[3] << 8 );
			if ( code != 0x00 && ( code < 0x80 || code >= 0x80 + DeviceNames.Length ) )
				return 1;

			Address = ( code == 0x00 ? "A" : DeviceNames[code - 0x80] ) + ( DeviceItem[0] | ( DeviceItem[1] << 8 ) ).ToString( "0000" );
			if ( bit )
				Address += "." + DeviceItem[4].ToString( "00" );
			return 0;
		}

		/// <summary>
		/// どのグループでも C0 0000.
		/// </summary>
		public uint GetDefaultAddress( ushort DriverId, byte whereUse, out byte[] DeviceItem )
		{
			DeviceItem = new byte[] { 0, 0, 0x80, 0, 0 };
			return 0;
		}

		private static bool IsNumber( string strNumber, int iMaxDigits )
		{
			if ( strNumber.Length == 0 || strNumber.Length > iMaxDigits )
				return false;
			foreach ( char c in strNumber )
				if ( c < '0' || c > '9' )
					return false;
			return true;
		}
	}
}
