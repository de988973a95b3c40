using System;
using PELVAVIO.Utils.Strings;

namespace PELVAVIO.Utils.Extensions.EnumExtensions
{
	/// <summary>
	/// Extends enumerations by their display string.
	/// </summary>
	public static class EnumDisplayExtensions
	{
		/// <summary>
		/// Breaks the value's name apart at its camel case: ThisWeek gives "This Week".
		/// </summary>
		public static string ToDisplayString(this Enum value)
		{
			return string.Format(new StringFormatterCase(), "{0:camel-space}", value.ToString());
		}
	}
}
