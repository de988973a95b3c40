using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.Xml;
using System.Drawing.Imaging;

using Valdezo.Glib.Design;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Glib.Styles;
using Valdezo.Utils.Serialization;

namespace Valdezo.Charts.Area
{
	#region Area properties

	/// <summary>
	/// Area Configuration
	/// </summary>
	public class AreaProperties : Properties
	{
		private bool dropLine;
		private int	seriesDepth;
		private int	thickness;
		private bool series;
		private bool stacked;
		private bool curve;
		private int	nSeries;
		private DashStyle dashStyle;
		private int tension;
		private bool outline;
		private Color dropLineColor;
		private Color[] seriesColor;

		private AreaSeriesStyleCollection seriesCollection;
		[NonSerialized]internal ArrayList seriesArrayList;
		
		public bool Clone(AreaProperties areaProperties)
		{
			try
			{
				this.Curved			=areaProperties.Curved;
				this.DropLine		=areaProperties.DropLine;
				this.DropLineColor	=areaProperties.DropLineColor;
				this.DropLineDashStyle=areaProperties.DropLineDashStyle;
				this.DropLineWidth	=areaProperties.DropLineWidth;
				this.OutLine		=areaProperties.OutLine;
				this.SeriesDepth	=areaProperties.SeriesDepth;
				this.Stacked		=areaProperties.Stacked;
				this.Tension		=areaProperties.Tension;
				return true;
			}
			catch
			{
				return false;
			}
		}

		public AreaProperties()
		{
			seriesDepth			= 90;
			thickness			= 1;
			tension				= 50;
			dropLineColor		= Color.Black;
			outline				= true;
			seriesArrayList		= new ArrayList();
			stacked				= true;
		}

		#region override properties

		/// <summary>
		/// Gets or sets the configuration of line style color
		/// </summary>
		[
		DefaultValue(typeof(Color), "Black"),
		NotifyParentProperty(true),
		Description("Drop Line Color.")
		]
		public virtual Color DropLineColor 
		{
			get 
			{
				return dropLineColor;
			}
			set 
			{
				// Validate that the Value is actually changing
				if(dropLineColor != value)
				{
					dropLineColor = value;

					// Fire event
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating the dash style used for the line.
		/// </summary>
		[
		Editor(typeof(DashStyleEditor), typeof(UITypeEditor)),
		NotifyParentProperty(true),
		DefaultValue(DashStyle.Solid),
		Description("The style used for dashed lines drawn with this dropline.")		
		]
		public virtual DashStyle DropLineDashStyle
		{
			get
			{
				return dashStyle;
			}
			set
			{
				if(dashStyle != value && value != DashStyle.Custom)
				{
					dashStyle = value;

					// Fire event
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <overloads>
		/// Gets or sets the configuration of the line style thickness
		/// </overloads>
		[
		NotifyParentProperty(true),
		DefaultValue(1),
		Description("the width of this dropline.")		
		]
		public virtual int DropLineWidth 
		{
			get 
			{
				return thickness;
			}
			set 
			{
				// Validate that the Value is actually changing
				if(thickness != value)
				{
					thickness = value;

					// Fire event
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the area is outline or no
		/// </summary>
		[
		DefaultValue(false),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual bool OutLine 
		{
			get 
			{
				return outline;
			}
			set 
			{
				// Validate that the Value is actually changing
				if(outline != value)
				{
					outline		= value;
					// Fire event
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the dropline is show or no
		/// </summary>
		[
		DefaultValue(false),
		Description("Determines whether the dropline show or hidden."),
		NotifyParentProperty(true)
		]
		public virtual bool DropLine 
		{
			get 
			{
				return dropLine;
			}
			set 
			{
				// Validate that the Value is actually changing
				if(dropLine != value)
				{
					dropLine = value;

					// Fire event
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
	
		/// <summary>
		/// Gets or sets the configuration of the series depth for real 3D.
		/// </summary>
		[
		Description("The series depth for real3D."),
		DefaultValue(90),
		NotifyParentProperty(true)
		]
		public virtual int SeriesDepth 
		{
			get 
			{
				return seriesDepth;
			}
			set 
			{
				// Validate that the Value is in range
				if(value >=0 && value <= 100)
				{
					if(seriesDepth != value)
					{
						seriesDepth = value;
					
						// Fire event
						OnPropertiesChanged(EventArgs.Empty);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the configuration of the tension
		/// </summary>
		[
		DefaultValue(50),
		Description("Specifies the tension of the curve."),
		NotifyParentProperty(true)
		]
		public virtual int Tension 
		{
			get 
			{
				return tension;
			}
			set 
			{
				// Validate that the Value is actually changing
				if(tension != value)
				{
					if(value >= 0 && value <= 100)
					{
						tension	= value;
						// Fire event
						OnPropertiesChanged(EventArgs.Empty);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the series area stacked or no.
		/// </summary>

		[
		Description("Determines whether the Serie Style stacked."),
		DefaultValue(true),
		NotifyParentProperty(true)
		]
		public virtual bool Stacked
		{
			get 
			{
				return stacked;
			}
			set 
			{
				if(stacked != value)
				{
					stacked = value;
					OnPropertiesChanged(EventArgs.Empty);
					// Fire event
					OnStackedChanged(EventArgs.Empty);

				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the area is curved or line
		/// </summary>
		[
		DefaultValue(false),
		Description("Determines whether used the area is curved or line."),
		NotifyParentProperty(true)
		]
		public virtual bool Curved
		{
			get 
			{
				return curve;
			}
			set 
			{
				if(curve != value)
				{
					curve = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		#region make style

		/// <summary>
		/// Gets or sets a value indicating whether the series style is default or series
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(false),
		Description("Indicated used the series style for the area chart.")
		]
		public virtual bool Series 
		{
			get 
			{
				return series;
			}
			set
			{
				if(series != value)
				{
					series = value;				
					if(seriesCollection == null || seriesCollection.Count != this.NumSeries)
					{					
						MakeSeriesStyle();
					}
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// The configuration of MutliSeriesStyle
		/// </summary>
		[
		Description("MultiSeries Style"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(CollectionEditor), typeof(UITypeEditor)),
		PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty),
		NotifyParentProperty(true)
		]
		public virtual AreaSeriesStyleCollection SeriesStyle
		{
			get
			{
				if(seriesCollection == null)
				{
					seriesCollection = CreateSeriesCollection();
					seriesCollection.Changed	+= new EventHandler(CollectionProperties_ItemChanged);					
				}
				
				return seriesCollection;
			}
		}
		#endregion

		#region not browsable
		private AreaSeriesStyleCollection CreateSeriesCollection()
		{
			return new AreaSeriesStyleCollection(this);
		}

		/// <summary>
		/// The configuration of the series color
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Color[] SeriesColor 
		{
			set 
			{
				if(seriesColor != value)
				{
					seriesColor = value;
				}
			}
		}
		#endregion

		#region From ChartArea
		
		[
		RefreshProperties(RefreshProperties.Repaint),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal int NumSeries 
		{
			get 
			{
				return nSeries;
			}
			set 
			{
				if(nSeries != value && value != 0)
				{
					nSeries = value;
					if(seriesCollection == null || seriesCollection.Count != value)
					{					
						MakeSeriesStyle();
					}
				}
			}
		}
		#endregion

		#region Private methods

		private void MakeSeriesStyle()
		{
			if(series)
			{
				// default
				BackgroundSeriesStyle[] seriesBackStyle = new BackgroundSeriesStyle[nSeries];
					
				for(int i=0;i<nSeries;i++)
				{
					seriesBackStyle[i]					= new BackgroundSeriesStyle();
					if(WebMode)
					{
						seriesBackStyle[i].FillObjectWeb.BackColor	= seriesColor[i];
					}
					else
					{	
						seriesBackStyle[i].FillObject.BackColor	= seriesColor[i];
					}
					seriesBackStyle[i].ValueChanged		+= new EventHandler(CollectionProperties_ItemChanged);			
				}
				SeriesStyle.Clear();
				SeriesStyle.AddRange(seriesBackStyle);
			}
			else
			{
				this.seriesCollection = null;
			}
		}

		#endregion
		#endregion

		#region Events Handlers
		
		private void CollectionProperties_ItemChanged(object sender, EventArgs e)
		{
			OnPropertiesChanged(e);
		}

		private void DefaultProp_SereisStyleValueChanged(object sender, EventArgs e)
		{
			OnPropertiesChanged(EventArgs.Empty);
		}

		protected virtual void AreaProp_BackgroundValueChanged(object sender, EventArgs e)
		{
		}

		#endregion

		#region implement IStyle function
		public override void Reset()
		{
			seriesDepth			= 90;
			thickness			= 1;
			tension				= 50;
			dropLineColor		= Color.Black;
			outline				= true;
			stacked				= true;
			dropLine			= false;
			curve				= false;
			dashStyle			= DashStyle.Solid;
			Series				= false;
		}

		public override System.Collections.IDictionary GenerateXmlStyle()
		{
			Hashtable ht							= new Hashtable();
			ht.Add("Name",XmlName);
			ht.Add("Type",this.GetType());
			ht.Add("Curved",this.Curved);
			ht.Add("DropLine",this.DropLine);
			ht.Add("DropLineColor",ColorTranslator.ToHtml(this.DropLineColor));
			ht.Add("DropLineDashStyle",this.DropLineDashStyle);
			ht.Add("Stacked",this.Stacked);
			ht.Add("Tension",this.Tension);
				
			return ht;
		}

		public override bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				Curved				= bool.Parse(xmlDoc["Curved"].InnerXml);
				DropLine			= bool.Parse(xmlDoc["DropLine"].InnerXml);
				DropLineColor		= ColorTranslator.FromHtml(xmlDoc["DropLineColor"].InnerXml);
				DropLineDashStyle	= (DashStyle)Enum.Parse(typeof(DashStyle),xmlDoc["DropLineDashStyle"].InnerXml);
				Stacked				= bool.Parse(xmlDoc["Stacked"].InnerXml);
				Tension				= int.Parse(xmlDoc["Tension"].InnerXml);

				return true;
			}
			catch
			{
				return false;
			}
		}
		#endregion
	}
	#endregion
}
