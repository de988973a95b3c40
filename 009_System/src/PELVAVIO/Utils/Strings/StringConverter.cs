using System;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;

// explicit references

namespace PELVAVIO.Utils.Strings
{
	/// <summary>
	/// string converter.
	/// </summary>
	/// <remarks>
	/// If not done explicitly, PELVAVIO.Utils must be added to your references.
	/// PELVAVIO.Utils.Strings is a namespace used in PELVAVIO.Utils.
	/// </remarks>
	public static class StringConverter
	{
		#region TryConvert

		/// <summary>
		/// Converts the specified value to the framework type.
		/// </summary>
		/// <remarks>
		/// The following datatypes are tried in this order:
		/// byte, short, int, long, ulong, float, double, decimal, bool, char
		/// if not one of these datatypes then it is returned as a string
		/// </remarks>
		/// <param name="sValue">The value.</param>
		public static Type Convert(string sValue, out object oConvertedValue)
		{
			Type dl_type = null;

			if(byte.TryParse(sValue, out byte dl_byte))
			{
				dl_type = typeof(byte);

				oConvertedValue = dl_byte;
				return dl_type;
			}	
			if(short.TryParse(sValue, out short dl_short))
			{
				dl_type = typeof(short);

				oConvertedValue = dl_short;
				return dl_type;
			}
			if(int.TryParse(sValue, out int dl_int))
			{
				dl_type = typeof(int);

				oConvertedValue = dl_int;
				return dl_type;
			}
			if(long.TryParse(sValue, out long dl_long))
			{
				dl_type = typeof(long);

				oConvertedValue = dl_long;
				return dl_type;
			}
			if(ulong.TryParse(sValue, out ulong dl_ulong))
			{
				dl_type = typeof(ulong);

				oConvertedValue = dl_ulong;
				return dl_type;
			}
			if(float.TryParse(sValue, out float dl_float))
			{
				dl_type = typeof(float);

				oConvertedValue = dl_float;
				return dl_type;
			}
			if(double.TryParse(sValue, out double dl_double))
			{
				dl_type = typeof(double);

				oConvertedValue = dl_double;
				return dl_type;
			}
			if(decimal.TryParse(sValue, out decimal dl_decimal))
			{
				dl_type = typeof(decimal);

				oConvertedValue = dl_decimal;
				return dl_type;
			}

			if(bool.TryParse(sValue, out bool dl_bool))
			{
				dl_type = typeof(bool);

				oConvertedValue = dl_bool;
				return dl_type;
			}
			if(char.TryParse(sValue, out char dl_char))
			{
				dl_type = typeof(char);

				oConvertedValue = dl_char;
				return dl_type;
			}
			
			// Return the source string if all conversions fail.
			oConvertedValue = sValue;
			dl_type = typeof(string);
			return dl_type;
		}

		#endregion TryConvert

		#region FromString
		/// <summary>
		/// Converts a string to the framework type given by its full name.
		/// </summary>
		public static object FromString(string oSrValue, string oSrType)
		{
			switch (oSrType)
			{
				case "System.Boolean":
					if (bool.TryParse(oSrValue, out bool lB))
						return lB;
					break;
				case "System.Char":
					if (char.TryParse(oSrValue, out char lC))
						return lC;
					break;
				case "System.SByte":
					if (sbyte.TryParse(oSrValue, out sbyte lSB))
						return lSB;
					break;
				case "System.Byte":
					if (byte.TryParse(oSrValue, out byte lUB))
						return lUB;
					break;
				case "System.Int16":
					if (Int16.TryParse(oSrValue, out Int16 lI16))
						return lI16;
					break;
				case "System.UInt16":
					if (UInt16.TryParse(oSrValue, out UInt16 lUI16))
						return lUI16;
					break;
				case "System.Int32":
					if (int.TryParse(oSrValue, out int lIvalue))
						return lIvalue;
					break;
				case "System.UInt32":
					if (UInt32.TryParse(oSrValue, out UInt32 lUI32))
						return lUI32;
					break;
				case "System.Int64":
					if (Int64.TryParse(oSrValue, out Int64 lI64))
						return lI64;
					break;
				case "System.UInt64":
					if (UInt64.TryParse(oSrValue, out UInt64 lUI64))
						return lUI64;
					break;
				case "System.Single":
					if (float.TryParse(oSrValue, out float lSEvalue))
						return lSEvalue;
					break;
				case "System.Double":
					if (double.TryParse(oSrValue, out double lDblValue))
						return lDblValue;
					break;
				case "System.Decimal":
					if (decimal.TryParse(oSrValue, out decimal lDecValue))
						return lDecValue;
					break;
				case "System.DateTime":
					if (DateTime.TryParse(oSrValue, out DateTime lDTValue))
						return lDTValue;
					break;
				case "System.String":
					return oSrValue;
				default:
					break;
			}			
			return null;
		}
		#endregion FromString

		#region ToUTF8
		/// <summary>
		/// Converts a string to an UTF-8 encoded byte array.
		/// </summary>
		/// <param name="value">The source string.</param>
		/// <returns>The resulting UTF8 encoded byte array.</returns>
		public static byte[] ToUTF8(string value)
		{
			UTF8Encoding lE = new UTF8Encoding();
			return lE.GetBytes(value);
		}
		#endregion ToUTF8

		#region SafeFileName
		/// <summary>
		/// Remove all strings that are unsafe for file names.
		/// </summary>
		/// <param name="value">The source string.</param>
		/// <returns>A string that is safe for file names.</returns>
		public static string SafeFileName(string value)
		{
			string lSReItems = new string(Path.GetInvalidFileNameChars()) +
												new string(Path.GetInvalidPathChars());

            Regex lER = new Regex(string.Format("[{0}]", 
					Regex.Escape(lSReItems)));
			return lER.Replace(value, "_");
		}
		#endregion SafeFileName
	}
}
