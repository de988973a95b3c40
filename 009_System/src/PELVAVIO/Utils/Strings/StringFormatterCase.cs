using System;
using System.Text;

namespace PELVAVIO.Utils.Strings
{
	/// <summary>
	/// Format provider for the case of words: "camel-space" breaks
	/// aCamelCaseWord into "a Camel Case Word", "upper-first-only"
	/// gives "Word" for "wORD".
	/// </summary>
	public class StringFormatterCase :
	  System.IFormatProvider, System.ICustomFormatter
	{
    #region IFormatProvider & ICustomFormatter Members
    public object GetFormat(System.Type formatType)
    {
      return formatType == typeof(System.ICustomFormatter)? this: null;
    }
    public string Format(string format, object arg,
			System.IFormatProvider formatProvider)
    {
      if(arg == null)
		  return null;
	  string sValue = arg.ToString();
	  if(sValue == null || sValue == "")
		  return null;

      // If nothing provided, just use default formatter
      if (String.IsNullOrEmpty(format))
        return sValue;

	  switch(format)
	  {
		case "camel-space":
		  return this._CamelSpace(sValue);
		case "upper-first-only":
		  return sValue.Substring(0, 1).ToUpper() + sValue.Substring(1).ToLower();
		default:
		  Tracer.Developer(@"Unknown string Format [ " +
			format + " ] ", Result.Values.ErrType);
		  break;
	  }
      return sValue;
    }
    #endregion

	#region Methods
	/// <summary>
	/// Puts a blank before each upper case letter that follows a lower case letter or digit.
	/// </summary>
	string _CamelSpace(
		    string sValue)
	{
	  StringBuilder oSB = new StringBuilder();
	  for(int i = 0; i < sValue.Length; i++)
	  {
		if(i > 0 && char.IsUpper(sValue[i]) && char.IsLetterOrDigit(sValue[i - 1]) && !char.IsUpper(sValue[i - 1]))
		  oSB.Append(' ');
		oSB.Append(sValue[i]);
	  }
	  return oSB.ToString();
	}
	#endregion Methods
  }
}
