/*
 * Holds how data point labels look (alignment, colour, font, background, visibility, line flag)
 * and which points they map to. Each setter raises ValueChanged only on a real change, and
 * background changes are forwarded through the same event, so one subscription covers every edit.
 * Setting MappingSeries parses the text into MappingRange, an array of zero-based indexes.
 */
using System;
using Valdezo.Glib;
using Valdezo.Glib.Design.TypeConverters;
using Valdezo.Glib.Styles;
using System.Drawing;
using System.ComponentModel;
using Valdezo.Elements.Background;

namespace Valdezo
{
	
	[TypeConverter(typeof(DataPointStyleTypeConverter))]	
	public class DataPointStyle 
	{

		public event EventHandler ValueChanged;
		ValdezoContentAlignment align;		
		BackgroundStyle backgroundObject;
		Color foreColor;
		Font font;
		string mappingSeries;
		bool visible;
		bool directLine;
		
		int [] mappingRange;

		public DataPointStyle()
		{
			foreColor = Color.Black;			
			backgroundObject = new BackgroundStyle();
			// Forwards edits of the background style as ValueChanged.
			backgroundObject.ValueChanged += new EventHandler ( Datapoint_BackgroundChanged );
			visible = false;
		}

		[DefaultValue(false)]
		[Category("Style")]
		public bool DirectLine
		{
			get
			{
				return directLine;
			}
			set
			{
				if(directLine != value)
				{
					directLine = value;
					OnValueChanged(this, EventArgs.Empty);
				}
			}
		}
		
		[DefaultValue(ValdezoContentAlignment.Auto)]
		[Category("Style")]
		public ValdezoContentAlignment Alignment
		{
			get
			{
				return align;
			}
			set
			{
				if(align != value)
				{
					align = value;				
					OnValueChanged(this, EventArgs.Empty);	
				}
				
			}
		}
			

		
		[DefaultValue(typeof(Color), "Black")]
		[Category("Style")]
		public Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				if(foreColor != value)
				{
					foreColor = value;
					OnValueChanged(this, EventArgs.Empty);
				}
			}
		}

		
		[Category("Style")]
		public Font Font
		{
			get
			{
				// The font is created on first read, so the getter never returns null.
				if(font == null)
					font = new Font("Tahoma" , 8f );
				return font;
			}
			set
			{
				// Compares by reference, so an equal but separate Font instance still counts as a
				// change.
				if(!Object.ReferenceEquals(font , value))
				{
					font = value;
					OnValueChanged(this, EventArgs.Empty);
				}
			}
		}

		[DefaultValue(false)]
		[Category("Style")]
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				if(visible != value)
				{
					visible=value;	
					OnValueChanged(this,EventArgs.Empty);
				}					
			}
		}	


		[Category("Background")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public BackgroundStyle BackgroundObject
		{
			get
			{
				return backgroundObject;
			}
			set
			{
				// Replacing the object raises ValueChanged, and only the new object's changes are
				// forwarded.
				if(!Object.ReferenceEquals(backgroundObject , value))
				{
					if(backgroundObject != null)
						backgroundObject.ValueChanged -= new EventHandler ( Datapoint_BackgroundChanged );
					backgroundObject = value;
					if(backgroundObject != null)
						backgroundObject.ValueChanged += new EventHandler ( Datapoint_BackgroundChanged );
					OnValueChanged(this, EventArgs.Empty);
				}
			}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int [] MappingRange
		{
			get
			{
				return mappingRange;
			}			
		}

		
		[Category("Mapping")]
		[DefaultValue(null)]
		public string MappingSeries
		{
			get
			{
				return mappingSeries;
			}
			set
			{
				if(mappingSeries != value)
				{
					// A null or empty series clears the range; any other text is parsed at once
					// and may throw.
					if(string.IsNullOrEmpty(value))	
						mappingRange =null;						
					else	
						mappingRange = CalculateRange(value);	
					mappingSeries = value;
					OnValueChanged(this, EventArgs.Empty);
				}																	
			}
		}
			
		/// <summary>
		/// Each piece returned by FindRangeWord is either a range or a single number, and every
		/// value is made zero-based. "2-4" adds 1, 2 and 3, and "5" adds 4. A piece that passes the
		/// loose digit-dash test but lacks a second number, such as "3-", fails reg2 and throws.
		/// Any parse error is rethrown as the same generic Exception.
		/// </summary>
		private int [] CalculateRange(string input)
		{
            string [] pieces = Valdezo.Utils.TxtFormat.CustomFormat.FindRangeWord(input);
            int [] indexes;			
			System.Collections.ArrayList indexList = new System.Collections.ArrayList();
			System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(@"(\d)-(\d)?");
			System.Text.RegularExpressions.Regex reg2 = new System.Text.RegularExpressions.Regex(@"(?<start>[\d]+)-(?<stop>[\d]+)");
			System.Text.RegularExpressions.Match m;
			int from=0;
			int to=0;
			try
			{
				if(pieces.Length>0)
				{
					for(int i=0; i<pieces.Length ; i++)
					{
						if(reg.IsMatch(pieces[i]))
						{
							m = reg2.Match(pieces[i]);
							if(m.Success)
							{
								from = int.Parse(  m.Groups["start"].Value );
								to = int.Parse( m.Groups["stop"].Value);
								for(int j =from; j<=to; j++)
									indexList.Add(j-1);
							}
							else
								throw new Exception("Can't Convert this Statment to Data Range ");
						}
						else
							indexList.Add( int.Parse(pieces[i].Trim()) -1 );					
					}
				}				
				
			}
			catch
			{
				throw new Exception("Can't Convert this Statment to Data Range ");
			}						
			indexes = new int[indexList.Count];
			indexList.CopyTo(indexes);
			return indexes;
			
		}

		

		private void Datapoint_BackgroundChanged(object sender , EventArgs e)
		{
			OnValueChanged(this , EventArgs.Empty);
		}

		private void OnValueChanged(object sender, EventArgs e)
		{
			if(ValueChanged != null)
				ValueChanged(this , e);
		}
					

		
		/// <summary>
		/// Designer hook: the font is serialized only when it differs from the default 8-point
		/// font.
		/// </summary>
		private bool ShouldSerializeFont()
		{
			Font f = new Font("Tahoma",8.0f);
			bool differs = font != null && !font.Equals(f);
			f.Dispose();
			return differs;
		}
		
	
	}
}
