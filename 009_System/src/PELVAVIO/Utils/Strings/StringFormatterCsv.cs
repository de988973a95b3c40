using System;

namespace PELVAVIO.Utils.Strings
{
	/// <summary>
	/// Format provider for csv field values.
	/// </summary>
	public class StringFormatterCsv : 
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
        return arg.ToString();

	  switch(format)
	  {
		case "csv-mask":
		  return this._CsvMask(arg.ToString());
		case "csv-unmask":
		  return this._CsvUnMask(arg.ToString());
		case "csv-quote":
		  return this._CsvQuote(arg.ToString());
		case "csv-clearEscapes":
		  return this._CsvClearEscapes(arg.ToString());
		default:
		  Tracer.Developer(@"Unknown string Format [ " +
			format + " ] ", Result.Values.ErrType);
		  break;
	  }
      return arg.ToString(); 
    }
    #endregion

	#region Methods
	/// <summary>
	/// Converts forbidden literum by an alternative representation 
	/// e.g. inside csv-data fields are limited by quotation marks ["]
	/// so a literum [,] must be replaced by an alternative 
	/// representation
	/// </summary>
	string _CsvMask(
		    string sValue)
	{
	  string sReturn = "";

	  System.CharEnumerator oCE = sValue.GetEnumerator();

	  char cC;
	  bool bIsInCsvDataSection = false;
	  while(oCE.MoveNext())
	  {
		bool bIsAllowedChar = true;
		cC = oCE.Current;
		if(cC == '"')
		{
		  if(!bIsInCsvDataSection)
			bIsInCsvDataSection = true;
		  else
			bIsInCsvDataSection = false;
		}
		else if(cC == ',')
		{
		  if(bIsInCsvDataSection)
		  {
			bIsAllowedChar = false;			
			sReturn += "_x2C_";
		  }
		}

		if(bIsAllowedChar)
		  sReturn += cC;
	  }
	  return sReturn;
	}

	/// <summary>
	/// Converts alternative representation back 
	/// e.g. inside csv-data fields are limited by quotation marks ["]
	/// so a literum [,] mustbe replaced by an alternative 
	/// representation
	/// </summary>
	string _CsvUnMask(
		    string sValue)
	{
	  return sValue.Replace("_x2C_", ",");
	}

	/// <summary>
	/// If value contains illegal characters literals
	/// field content is wrapped between double quotes
	/// and containing quotes are doubled.
	/// </summary>
	string _CsvQuote(
		    string sValue)
	{
	  if (sValue.IndexOfAny("\",\n\r".ToCharArray()) > -1)
		return "\"" +sValue.Replace("\"", "\"\"") + "\"";
	  else
		return "\"" + sValue + "\"";
	}

	/// <summary>
	/// Some unprintable escape characters are replaced by blanks.
	/// </summary>
	string _CsvClearEscapes(
		    string sValue)
	{
	  string sReturn = "";

	  System.CharEnumerator oCE = sValue.GetEnumerator();

	  while(oCE.MoveNext())
	  {
		bool bIsEscapeChar = false;
		char cC = oCE.Current;
		switch(cC)
		{
		  case '\r':
		  bIsEscapeChar = true;
		  break;
		  case '\n':
		  bIsEscapeChar = true;
		  break;
		  case '\0':
		  bIsEscapeChar = true;
		  break;
		  case '\b':
		  bIsEscapeChar = true;
		  break;
		  case '\t':
		  bIsEscapeChar = true;
		  break;
		  case '\v':
		  break;
		  case '\f':
		  break;
		  default:
		  break;
		}
		if(!bIsEscapeChar)
		  sReturn += cC;
		else
		  sReturn += ' ';
	  }
	  return sReturn;
	}
	#endregion Methods
  }
}
