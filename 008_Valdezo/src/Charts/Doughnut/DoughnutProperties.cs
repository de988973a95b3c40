/*
 * Holds the display settings of a doughnut chart: highlight index and colour, start angle, label
 * style, exploded slice and its width, and optional per-series styles. Each setter stores only a
 * value that differs from the current one, then raises OnPropertiesChanged. Changing Series or
 * NumSeries rebuilds the series style collection through MakeSeriesStyle when its count no longer
 * matches. That rebuild reads one colour per series, so SeriesColor should be given at least
 * NumSeries entries before series styles are switched on. GenerateXmlStyle and RetrieveXmlStyle
 * round-trip the highlight index, highlight colour and start angle under the same keys.
 */
using System;
using System.Xml;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI;
using System.Xml.Serialization;

using Valdezo.Charts.Pie;
using Valdezo.Data.DataSet;
using Valdezo.Glib.Styles;
using Valdezo.Elements.Background;
using Valdezo.Utils.Serialization;
using Valdezo.Utils.Debug;

namespace Valdezo.Charts.Doughnut
{
	/// <summary>
	/// Define the property for doughnut graph
	/// </summary>
	public class DoughnutProperties : Properties
	{
				
		/// <summary>
		/// This array can only be written, through SeriesColor. MakeSeriesStyle reads entry i for
		/// each of the nSeries styles it builds.
		/// </summary>
		private System.Drawing.Color[] seriesColor;
		/// <summary>
		/// Stays 0 until NumSeries receives a nonzero value. The NumSeries setter never writes 0
		/// back.
		/// </summary>
		private int nSeries;
		private bool series;
		private int highlight;
		private Color highlightColor;
		private int startAngle;
		private PieLabelStyle labelStyle;
		private int slideToExplod;
		private int explodeWidth;
		private DoughnutSeriesStyleCollection seriesCollection;
		/// <summary>
		/// Excluded from binary serialization. It is created in the constructor and is internal, so
		/// other types in the assembly can reach it.
		/// </summary>
		[NonSerialized()]
		internal ArrayList seriesArrayList;
		
		/// <summary>
		/// labelStyle, series, nSeries and seriesColor keep their default values here:
		/// PieLabelStyle's zero value, false, 0 and null.
		/// </summary>
		public DoughnutProperties()
		{
			highlight = 0;
			slideToExplod  = 0;
			highlightColor = Color.Red;
			startAngle =0;
			seriesArrayList = new ArrayList();
			explodeWidth = 25;
		}
		
		[NotifyParentProperty(true),
		Description("Determines the index in the doughnut that will highlight. -1(No HighLight)."),
		DefaultValue(0)]
		public virtual int HighLight
		{
			get{ return highlight;}
			set
			{
				// Assigning the current value again raises no change notification. The other
				// setters use the same rule.
				if (highlight != value)
				{
					highlight = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		
		[Description("The HightLight Color."),
		NotifyParentProperty(true),
		DefaultValue(typeof(Color),"Red")]
		public virtual Color HightLightColor
		{
			get{ return highlightColor;}
			set
			{
				if (highlightColor != value)
				{
					highlightColor = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		
		[Description("The Value specify start drawing angle."),
		NotifyParentProperty(true),
		DefaultValue(0)]
		public virtual int StartAngle
		{
			get{ return startAngle;}
			set
			{
				if (startAngle != value)
				{
					startAngle = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}			
		}
		
		[NotifyParentProperty(true),
		Description("Indicated used multiseries style."),
		DefaultValue(false)]
		public virtual bool Series
		{
			get{ return series;}
			set
			{
				if (series != value)
				{
					series = value;					
					// The rebuild happens only when there is no collection or its count differs
					// from NumSeries. For example, with NumSeries 3, switching Series on builds 3
					// styles. Switching it off while the collection still holds 3 keeps that
					// collection, because MakeSeriesStyle is not reached.
					if (seriesCollection == null || seriesCollection.Count != this.NumSeries)
					{
						MakeSeriesStyle();
					}					
					OnPropertiesChanged(EventArgs.Empty);
				}				
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		DefaultValue(0)]
		public virtual int SliceToExplode
		{
			get{ return slideToExplod;}
			set
			{
				if (slideToExplod != value)
				{
					slideToExplod = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		DefaultValue(25)]
		public virtual int ExplodeWidth
		{
			get{ return explodeWidth;}
			set
			{
				// A negative width is ignored without an error, so the previous width stays.
				if (explodeWidth != value && value >=0 ) 
				{
					explodeWidth = value;
					OnPropertiesChanged(EventArgs.Empty);
				}				
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		DefaultValue(PieLabelStyle.Inside)]
		public virtual PieLabelStyle LabelStyle
		{
			get{ return labelStyle;}
			set
			{
				if (labelStyle != value)
				{
					labelStyle = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		Editor(typeof(CollectionEditor), typeof(UITypeEditor)),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public virtual DoughnutSeriesStyleCollection SeriesStyle
		{
			get
			{
				// Created on first read. This is why MakeSeriesStyle can call SeriesStyle.Clear
				// even after the collection was set to null.
				if (seriesCollection == null)
					seriesCollection = CreateSeriesCollection();
				return seriesCollection;
			}
		}

		private DoughnutSeriesStyleCollection CreateSeriesCollection()
		{
			return new DoughnutSeriesStyleCollection(this);
		}
		
		
		/// <summary>
		/// Copy parameter for doughnut graph
		/// </summary>
		/// <param name="donutProperties"></param>
		/// <returns></returns>
		public bool Clone(DoughnutProperties donutProperties)
		{
			// Copies only the highlight index, highlight colour, label style and start angle. It
			// goes through the setters, so each differing value raises a change notification. An
			// exception from any setter returns false, and values copied before it stay applied.
			try
			{
				this.HighLight = donutProperties.HighLight;
				this.HightLightColor = donutProperties.HightLightColor;
				this.LabelStyle = donutProperties.LabelStyle;
				this.StartAngle = donutProperties.StartAngle;
				return true;	
			}
			catch
			{
				return false;
			}
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public Color[] SeriesColor
		{
			// Stores the caller's array reference. Nothing is rebuilt here, so the new colours
			// take effect only on the next MakeSeriesStyle.
			set
			{
				if (this.seriesColor != value)
				{
					this.seriesColor = value;					
				}
			}
		}
		
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)]
		internal int NumSeries
		{
			get	{ return nSeries; }
			set
			{
				// A value of zero is ignored. Styles are rebuilt only when the new count differs
				// from the collection's current count.
				if (this.nSeries != value && value != 0)
				{
					this.nSeries = value;
					if (seriesCollection == null || seriesCollection.Count != value)
					{
						MakeSeriesStyle();					
					}
				}				
			}
		}
		
		/// <summary>
		/// When series is on, this empties the collection and adds nSeries new styles, each
		/// coloured from seriesColor[i] on the web fill or the normal fill depending on WebMode.
		/// For example, nSeries 2 with {Red, Blue} gives two styles coloured Red, then Blue. When
		/// series is off, the collection is dropped, and the next SeriesStyle read creates an empty
		/// one.
		/// </summary>
		private void MakeSeriesStyle()
		{
			if ( series)
			{
				BackgroundSeriesStyle[] bg = new BackgroundSeriesStyle[nSeries];
				this.SeriesStyle.Clear();
				for (int i = 0;i<nSeries ;i++)
				{
					bg[i] = new BackgroundSeriesStyle();	
					if (WebMode)
						bg[i].FillObjectWeb.BackColor = seriesColor[i];
					else
						bg[i].FillObject.BackColor = seriesColor[i];
					// Any later edit to a single style is forwarded as a properties change with
					// the style's own event args.
					bg[i].ValueChanged += new EventHandler(CollectionProperties_ItemChanged);
				}
				this.SeriesStyle.AddRange(bg);
				
			}
			else
			{				
				seriesCollection = null;
			}			
		}
		
		private void CollectionProperties_ItemChanged(object sender,EventArgs e)
		{
			OnPropertiesChanged(e );
		}
		
		private void DefaultProp_SereisStyleValueChanged(object sender, EventArgs e)
		{
			OnPropertiesChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Writes the fields directly, so no change notification is raised. Label style, series
		/// colours, series count and the style collection are left unchanged.
		/// </summary>
		public override void Reset()
		{
			highlight = 0;
			slideToExplod = 0;
			highlightColor = Color.Red;
			startAngle = 0;
			explodeWidth = 25;
			series = false;
		}
		
		public override System.Collections.IDictionary GenerateXmlStyle()
		{
			// The collection of name and value properties to generate xml style.
			Hashtable returnHashtable = new Hashtable();
			// These keys are the element names that RetrieveXmlStyle reads back. The colour is
			// stored as an HTML string; a known colour such as Red is written as "Red".
			returnHashtable.Add("Name",this.XmlName);
			returnHashtable.Add("Type",this.GetType());
			returnHashtable.Add("HighLight",this.HighLight);
			returnHashtable.Add("HightLightColor",ColorTranslator.ToHtml(this.HightLightColor));
			returnHashtable.Add("StartAngle",this.StartAngle);
			return returnHashtable;
		}
		
		public override bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				// A missing element makes the indexer return null, and the resulting exception is
				// caught and returns false. Properties set before the failing element keep their
				// new values.
				this.HighLight = Int32.Parse(xmlDoc["HighLight"].InnerXml);
				this.HightLightColor = ColorTranslator.FromHtml(xmlDoc["HightLightColor"].InnerXml);
				this.StartAngle = Int32.Parse(xmlDoc["StartAngle"].InnerXml);
				return true;	
			}
			catch
			{
				return false;	
			}			
		}		
	}
	
}
