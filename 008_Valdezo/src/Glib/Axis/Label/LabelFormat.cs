/*
 * Turns axis label values into strings using a format type, an optional custom format, a decimals
 * count and a multiplier. GetFormat maps Format, plus the custom text and decimals, to a main type
 * stored in MainType and a .NET format string stored in subType. The CustomFormat, Decimals and
 * Format setters recompute subType, and MainType changes as a side effect of that call. The
 * Convert methods branch on MainType and scale numbers by xUnitScale, then by MultiNumber. They
 * fall back to the input's plain ToString when the main type is unrecognized; Convert also falls
 * back when parsing or formatting throws.
 */
using System;
using System.ComponentModel;
using Valdezo.Glib.Design.TypeConverters;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// Label format.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class LabelFormat:ILabelFormat
	{
		#region Private Variable...
		
		/// <summary>
		/// Custom format text in the form "MainType|SubType", used only when Format is Custom.
		/// </summary>
		private string cformat = string.Empty;
		/// <summary>
		/// Decimals kept as text and appended to standard numeric specifiers by GetFormat. idec
		/// holds the parsed integer.
		/// </summary>
		private string dec;
        private int idec;
        private FormatType format;
		private string mainType = "";
		private string subType = "";
		private decimal multiValue;
		/// <summary>
		/// Extra scale applied before the multiplier in every numeric conversion. It defaults to 1.
		/// </summary>
		internal float xUnitScale = 1.0f;
		#endregion
		
		#region Events...
		public event EventHandler ValueChanged; 
		#endregion
		
		#region .ctor...
		public LabelFormat()
		{
			format = FormatType.General;
			multiValue = new decimal(1);
			dec = "0";	
			// With General and decimals "0", GetFormat sets MainType to Numeric and returns "G0".
			subType = GetFormat();
		}
		#endregion
		
		#region Properties...

		[Description("Selected Format = Custom and Input Format [MainType|SubType] \nMainType = {DateTime,Numeric} \nExample : DateTime|dddd MMMM yy \n\t\tNumeric|F6.")]
		[NotifyParentProperty(true)]
		[TypeConverter(typeof(CustomFormatTypeConverter))]
		[DefaultValue("")]
		public string CustomFormat
		{
			get
			{
				return cformat;
			}
			set
			{
				if(cformat !=value)
				{
					cformat = value;
					subType = GetFormat();
					Value_Changed(EventArgs.Empty);
				}
			}
		}
		
		
		[Description("Define value used to multiply label value.")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(decimal),"1")]
		public decimal MultiNumber
		{
			
			get
			{
				return multiValue;
			}
			set
			{
				if(multiValue!=value)
				{
					multiValue = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}
		
		[Description("Decimals number of the label format.")]
		[NotifyParentProperty(true)]
		[DefaultValue(typeof(string),"0")]
		public string Decimals
		{
			get
			{
				return dec;
			}
			set
			{
				// Valid text updates both dec and hDecimals. Unparsable text such as "abc" empties
				// dec, so no digits are appended, and hDecimals keeps its old value. ValueChanged
				// fires in both branches, even when nothing changed.
				try
				{
					hDecimals = int.Parse(value); 
					dec = value;
					subType = GetFormat();
					Value_Changed(EventArgs.Empty);
				}
				catch
				{
					dec = string.Empty;
					subType = GetFormat();
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int hDecimals 
		{
			get
			{
				return idec;
			}
			set
			{
				if(idec!=value)
				{
					idec=value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}
		

		[Description("Format type.")]
		[NotifyParentProperty(true)]
		[DefaultValue(FormatType.General)]
		public FormatType Format
		{
			get
			{
				return format;
			}
			set
			{
				if(format!=value)
				{
					format = value;
					subType = GetFormat();
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		internal string MainType
		{
			get
			{
				return mainType;
			}
			set
			{
				mainType = value;
			}
		}

		/// <summary>
		/// Returns true for any non-null value, including the empty string.
		/// </summary>
		private bool ShouldSerializeCustomFormat()
		{
			return (cformat == null ? false : true);
		}

		private bool ShouldSerializeFormat()
		{
			return (format == FormatType.None ? false : true);
		}

		private void ResetCustomFormat()
		{
			cformat = "";
		}
		#endregion
		
		#region Instances Methods....

		private void Value_Changed(EventArgs e)
		{
			if(ValueChanged!=null)
				ValueChanged(this,e);
		}

		public string DateTimeConvert(DateTime input)
		{
			if(MainType.Equals("DateTime"))
				return input.ToString(subType);
			else
				return input.ToString();
		}

		/// <summary>
		/// The Decimal main type truncates toward zero before formatting. For example, 2.7 with
		/// both scales at 1 becomes 2, and "D3" gives "002".
		/// </summary>
		public string DoubleConvert(double input)
		{
			if(MainType.Equals("Numeric"))
			{
				input*=xUnitScale;
				input*=(double)multiValue; 
				return input.ToString(subType);
			}
			else if(MainType.Equals("Decimal"))
			{
				input*=xUnitScale;
				input*=(double)multiValue;
				return ((int)input).ToString(subType);
			}
			else
				return input.ToString();
		}

		/// <summary>
		/// Input goes through ToString and is then parsed, so any object whose text parses as a
		/// date or number is accepted.
		/// </summary>
		public string Convert(object input)
		{
			if(MainType.Equals("DateTime"))
			{
				try
				{
					DateTime date = DateTime.Parse(input.ToString());
					return date.ToString(subType);
				}
				catch
				{
					return input.ToString();
				}	
			}
			else if(MainType.Equals("Numeric"))
			{
				try
				{
					// Roundtrip is routed through the double path, because the "r" specifier is
					// meant for double values.
					if(format == FormatType.Roundtrip)
						return DoubleConvert(double.Parse(input.ToString()));
					decimal value = decimal.Parse(input.ToString());
					value*=(decimal)xUnitScale;
					value*=multiValue; 
					return value.ToString(subType);
				}
				catch
				{
					return input.ToString();
				}	
			}
			else if(MainType.Equals("Decimal"))
			{
				try
				{
					decimal value = decimal.Parse(input.ToString());
					value*=(decimal)xUnitScale;
					value*=multiValue;
                    // A scaled value outside the int range throws OverflowException on the cast.
                    // The catch turns that into the raw input text.
                    return ((int)value).ToString(subType);
				}
				catch
				{
					return input.ToString();
				}	
			}
			else
				return input.ToString();
		}

		/// <summary>
		/// In the Custom case, "Numeric|F6" splits so that MainType is "Numeric" and the first 8
		/// characters are removed, leaving "F6". Text without a '|', such as "dd", becomes the
		/// whole MainType with an empty format. Convert then treats that MainType as unrecognized
		/// and returns plain ToString.
		/// </summary>
		public string GetFormat()
		{
			string retFormat = string.Empty;
			
			switch(format)
			{
				case FormatType.None:
				MainType = "Numeric";
				retFormat = "F";
				break;
				case FormatType.ShortDate:
				MainType = "DateTime";
				retFormat = "d";
				break;
				case FormatType.LongDate:
				MainType = "DateTime";
				retFormat = "D";
				break;
				case FormatType.ShortTime:
				MainType = "DateTime";
				retFormat = "t";
				break;
				case FormatType.LongTime:
				MainType = "DateTime";
				retFormat = "T";
				break;
				case FormatType.LongDateShortTime:
				MainType = "DateTime";
				retFormat = "f";
				break;
				case FormatType.LongDateLongTime:
				MainType = "DateTime";
				retFormat = "F";
				break;
				case FormatType.MonthDay:
				MainType = "DateTime";
				retFormat = "M";
				break;
				case FormatType.YearMonth:
				MainType = "DateTime";
				retFormat = "Y";
				break;
				case FormatType.Currency:
				MainType = "Numeric";
				retFormat = "C";
				break;
				case FormatType.Scientific:
				MainType = "Numeric";
				retFormat = "E";
				break;
				case FormatType.Fixed_Point:
				MainType = "Numeric";
				retFormat = "F";
				break;
				case FormatType.Number:
				MainType = "Numeric";
				retFormat = "N";
				break;
				case FormatType.Percent:
				MainType = "Numeric";
				retFormat = "P";
				break;
				case FormatType.General:
				MainType = "Numeric";
				retFormat = "G";
				break;
				case FormatType.Decimal:
				MainType = "Decimal";
				retFormat = "D";
				break;
				case FormatType.Roundtrip:
				MainType = "Numeric";
				retFormat = "r";
				break;
				case FormatType.Custom:
				MainType = "String";
				if(cformat.Equals(string.Empty))
					retFormat = "G";
				else
				{
					string[] types = cformat.Split('|');
					if(types!=null)
					{
						MainType = types[0]; 
						retFormat = cformat.Remove(0,Math.Min(cformat.Length, MainType.Length+1));
                        retFormat = retFormat.Trim();
                        MainType = MainType.Trim();
						
					}
				}
				break;
			default:
				MainType = "String";
				retFormat = "G";
                break;
                
            }

            // Decimals are appended to every standard specifier except None, Custom and date/time
            // types. For example, Fixed_Point with "2" gives "F2" and Currency gives "C2", while
            // ShortDate stays "d".
            if (dec != null && format != FormatType.None && format != FormatType.Custom && dec.Length > 0 && !MainType.Equals("DateTime") )
            {
                retFormat = retFormat.Trim() + dec.Trim();
            }
            return retFormat;
		}
		#endregion
	}
}
