/*
 * Describes one series of a combined chart as a designer-editable settings object. Every property
 * setter stores a new value only when it differs from the old one and passes its own range check,
 * then calls OnPropertiesChanged so listeners are told. The fill style and the data collection are
 * both created lazily on first read, and changes made inside the fill style are forwarded through
 * the same notification. Private ShouldSerialize methods use the chosen chart kind and the marker
 * switch to decide which style values are persisted, so settings for other chart kinds are left
 * out. Values come in through BindData into SeriesData and go out as a plain array through
 * InnerData.
 */
using System;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using Valdezo.Glib.Design.UIEditors;
using Styles = Valdezo.Glib.Styles;
using Valdezo.Glib.Design.TypeConverters;
using Valdezo.Charts;
using Valdezo.Charts.Bar;
using Valdezo.Charts.Line;
using Valdezo.Charts.Area;
using Valdezo.Charts.Pie;
    using Valdezo.Elements.Markers;
using System.Xml;

using Valdezo.Data;
using System.Web.UI;


namespace Valdezo
{
    #region << Multiple Properties >>
    /// <summary>
    /// Defines a set of properties to create a Serie.
    /// </summary>
    [ParseChildren(true)]
    [PersistChildren(false)]
	[TypeConverter(typeof(MultiplePropertiesTypeConverter))]
	public class MultipleProperties: Valdezo.Glib.Styles.Properties
	{
		#region << Private members >>
		private string name;
		private MultipleChartType seriesChartType;
		private string mappingDataSeries;
		private bool multiColor;
		private string labelAxis;
		private string valueAxis;
		private int tension;
		/// <summary>
		/// Stays null until FillStyle is first read; the getter creates it there.
		/// </summary>
		private BackgroundSeriesStyle fillObject;
		/// <summary>
		/// Stays null until Data is first read, so code inside this class reaches it only through
		/// that property.
		/// </summary>
		private SeriesData data;
		private int tickness;
		private Valdezo.Charts.Line.LineSeriesType lineType;
		private System.Drawing.Drawing2D.DashStyle dashStyle;

		// BAR
        private int barSpacing;
        private bool cylinder;

        private bool areaCurved;

        //marker
        private bool showMarker;
        private bool markerShadow;
        private MarkerType markerType;
        private int markerSize;
        #endregion
		#region << Constructor/Destructor >>
			/// <summary>
			///  Creates an new MultipleProperties
			/// </summary>
        public MultipleProperties()
		{
			// These defaults match the DefaultValue attributes on MapDataSeries, ValueAxis,
			// LabelAxis, Tickness, Tension, BarSpacing, MarkerSize and MarkerShadow, so the
			// designer treats a fresh object as unchanged. Every field not set here starts at its
			// type's zero value.
			this.mappingDataSeries = "Auto";
			this.valueAxis="Default";
			this.labelAxis="Default";
            this.tickness = 2;
			this.tension = 50;
            this.barSpacing = 10;
            this.markerSize = 10;
            this.markerShadow = true;
        }
		#endregion
		#region << Properties >>

		/// <summary>
		/// You can define a Name for this object.
		/// </summary>
		[Category("Design")]
		public string Name 
		{ 
			get
			{
				return this.name;
			}
			set
			{
				// Assigning the name it already has raises no notification; every setter in this
				// class follows the same compare-then-notify pattern.
				if( this.name != value )
				{
					this.name = value;
					this.OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}

        /// <summary>
        /// X Axis to use with the chart. With this you can use several X Axis over the same chart.
        /// </summary>
        [Category("Reference Axis")]
        [NotifyParentProperty(true)]
        [DefaultValue("Default")]
        public string LabelAxis
        {
            get
            {
                return this.labelAxis;
            }
            set
            {
                // An empty string is ignored and the axis keeps its previous name, which starts as
                // Default.
                if (this.labelAxis != value && !value.Equals(string.Empty))
                {
                    this.labelAxis = value;
                    this.OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// Y Axis to use with the chart. With this you can use several Y Axis over the same chart.
        /// </summary>
		[Category("Reference Axis")]
		[NotifyParentProperty(true)]
		[DefaultValue("Default")]
		public string ValueAxis
		{
			get
			{
				return this.valueAxis;
			}
			set
			{
				// Same rule as LabelAxis: an empty name is dropped without error and the current
				// axis is kept.
				if( this.valueAxis != value && !value.Equals(string.Empty) )
				{
					this.valueAxis = value;
					this.OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}

		/// <summary>
		/// The output chart you want to create with this sereis.
		/// </summary>
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Category("Chart Type")]
		public MultipleChartType Chart
		{
			get
			{
				return this.seriesChartType;
			}
			set
			{
				// Changing the chart kind also changes what gets persisted, because several
				// ShouldSerialize methods below test Chart.
				if( this.seriesChartType != value )
				{
					this.seriesChartType = value;
					this.OnPropertiesChanged( EventArgs.Empty );
				}
			}
		}

        /// <summary>
        /// The numeric series to use to create this serie. When value is Auto, Glib try to find an appropriate data series from User Data.
        /// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue("Auto")]
		[Category("Data")]
		public string MapDataSeries
		{
			get
			{
				return this.mappingDataSeries;
			}
			set
			{
				// An empty string is refused, so the mapping never becomes empty and keeps its
				// previous value, starting at Auto.
				if( this.mappingDataSeries != value && !value.Equals(string.Empty) )
				{
					this.mappingDataSeries = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// If its true, Glib will use different color for each cell in the Serie.
		/// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[Category("Series Style")]
		public bool MultiColor
		{
			get
			{
				return this.multiColor;
			}
			set
			{
				if( this.multiColor != value )
				{
					this.multiColor = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
				
		/// <summary>
		/// The background object for fill this Serie. Also you can use this object to fill a bar or a pie portion.
		/// </summary>
		[NotifyParentProperty(true)]
		[Description( "The background object for fill this object." )]
		[PersistenceMode(PersistenceMode.InnerProperty)]
		[Category("Series Style")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]//Make sure it does serialize
		public BackgroundSeriesStyle FillStyle
		{
			get
			{
				// Creating the style here also subscribes FillStyle_ValueChanged, so an edit to
				// any property inside the style raises this object's change notification too.
				if (this.fillObject == null)
				{
					this.fillObject = new BackgroundSeriesStyle();
					this.fillObject.ValueChanged += new EventHandler(FillStyle_ValueChanged);
				}
				return this.fillObject;
			}
			set
			{
				// Compared by reference, so assigning the same instance again raises nothing.
				if (this.fillObject != value)
				{
					if (this.fillObject != null)
						this.fillObject.ValueChanged -= new EventHandler(FillStyle_ValueChanged);
					this.fillObject = value;
					if (this.fillObject != null)
						this.fillObject.ValueChanged += new EventHandler(FillStyle_ValueChanged);
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// This percentage specify the tension over each piece of the Spline or Quadratic curve. Only for Spline and Quadratic.
        /// </summary>
		[DefaultValue(50)]
		[Category("Series Style")]
		[NotifyParentProperty(true)]
		public int Tension
		{
			get
			{
				return this.tension;
			}
			set
			{
				// Values outside 0 to 100 are dropped without error; for example, setting 120
				// leaves the previous value, such as the default 50, in place.
				if( this.tension != value  && value >= 0 && value <= 100)
				{
					this.tension = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// If its true, show markers for each point. Only for line.
        /// </summary>
        [Category("Maker Properites")]
        [NotifyParentProperty(true)]
        [DefaultValue(false)]
        public bool ShowMarker
        {
            get
            {
                return this.showMarker;
            }
            set
            {
                if (this.showMarker != value)
                {
                    this.showMarker = value;
                    this.OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The marker shape. Markers will be only paint if chart is Line.
        /// </summary>
        [DefaultValue(MarkerType.Star)]
        [NotifyParentProperty(true)]
        [Category("Maker Properites")]
        public MarkerType MarkerType
        {
            get
            {
                return this.markerType;
            }
            set
            {
                if (this.markerType != value)
                {
                    this.markerType = value;
                    this.OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// The Maker size. Markers will be only paint if chart is Line.
        /// </summary>
        [Category("Maker Properites")]
        [NotifyParentProperty(true)]
        [DefaultValue(typeof(int), "10")]
        public int MarkerSize
        {
            get
            {
                return this.markerSize;
            }
            set
            {
                if (this.markerSize != value)
                {
                    this.markerSize = value;
                    this.OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// If its true, show a shadow for markers. Markers will be only paint if chart is Line.
        /// </summary>
        [NotifyParentProperty(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Maker Properites")]
        [DefaultValue(true)]
        public bool MarkerShadow
        {
            get
            {
                return this.markerShadow;
            }
            set
            {
                if (this.markerShadow != value)
                {
                    this.markerShadow = value;
                    this.OnPropertiesChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Marker type is persisted whenever markers are switched on, whatever its value, and never
        /// when they are off.
        /// </summary>
        private bool ShouldSerializeMarkerType()
        {
            return showMarker;
        }

        /// <summary>
        /// The shadow defaults to true, so it is written only when markers are on and the shadow
        /// has been turned off.
        /// </summary>
        private bool ShouldSerializeMarkerShadow()
        {
            return showMarker && !markerShadow;
        }

        /// <summary>
        /// Example: with markers on, a size of 12 is persisted and 10, the constructor default, is
        /// omitted; with markers off no size is written.
        /// </summary>
        private bool ShouldSerializeMarkerSize()
        {
            return showMarker && !( markerSize == 10);
        }

        /// <summary>
        /// The dash style for lines of this Serie.
        /// </summary>
        [DefaultValue(DashStyle.Solid)]
        [Description( "The style used for dashed lines drawn with this Serie." )]
		[NotifyParentProperty(true)]
		[Editor(typeof(DashStyleEditor),typeof(System.Drawing.Design.UITypeEditor))]
		[Category("Series Line Style")]
		public System.Drawing.Drawing2D.DashStyle DashStyle
		{
			get
			{
				return this.dashStyle;
			}
			set
			{
				// Custom is refused and the previous style is kept; any other DashStyle member is
				// accepted if it differs.
				if( this.dashStyle != value && value != DashStyle.Custom)
				{
					this.dashStyle = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// The thickness of the lines. Only for spline, quadratic and simple lines.
        /// </summary>
		[NotifyParentProperty(true)]
		[Category("Series Line Style")]
		[DefaultValue(2)]
		public int Tickness
		{
			get
			{
				return this.tickness;
			}
			set
			{
				// A negative thickness is refused, while zero is accepted.
				if( this.tickness != value  && value >= 0)
				{
					this.tickness = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// You can define a fancy type for you lines: line, arrow, point or sketch : for line serie. 
        /// </summary>
		[Category("Series Line Style")]
		[DefaultValue(LineSeriesType.Line)]
		[NotifyParentProperty(true)]
		public Valdezo.Charts.Line.LineSeriesType LineType
		{
			get
			{
				return this.lineType;
			}
			set
			{
				if( this.lineType != value )
				{
					this.lineType = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		private bool ShouldSerializeDashStyle()
		{
			// Line settings persist only for Line charts and only when they differ from the
			// defaults; for example, a Bar series with a Dash style writes nothing for DashStyle.
			if( this.Chart == MultipleChartType.Line )
				return this.dashStyle != System.Drawing.Drawing2D.DashStyle.Solid;
			else
				return false;
		}

		private bool ShouldSerializeLineType()
		{
			// Same rule as DashStyle: written only for Line charts whose line type is not plain
			// Line.
			if( this.Chart == MultipleChartType.Line )
				return this.lineType != LineSeriesType.Line;
			else
				return false;
		}

		private bool ShouldSerializeTickness()
		{
			// The value 2 matches the constructor default, so only other thicknesses on Line
			// charts are written.
			if( this.Chart == MultipleChartType.Line )
				return this.tickness != 2;
			else
				return false;
		}
        
        /// <summary>
        /// If it is true, this serie will be drawed as cylinders. Only works for bar.
        /// </summary>
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		[Category("Series Bar Style")]
		public bool CylinderBar
		{
			get
			{
				return this.cylinder;
			}
			set
			{
				if( this.cylinder != value )
				{
					this.cylinder = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// This percentage specify the spacing between bars. Only works for bars.
		/// </summary>
		[DefaultValue(10)]
		[NotifyParentProperty(true)]
		[Category("Series Bar Style")]
        public int BarSpacing
		{
			get
			{
				return this.barSpacing;
			}
			set
			{
				// Same 0 to 100 range as Tension; a value outside it is ignored silently.
				if( this.barSpacing != value  && value >= 0 && value <= 100)
				{
					this.barSpacing = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		private bool ShouldSerializeCylinderBar()
		{
			// Bar settings persist only on Bar charts, and CylinderBar is written only when it is
			// true.
			if( this.Chart == MultipleChartType.Bar )
				return this.cylinder;
			else
				return false;
		}
        private bool ShouldSerializeBarSpacing()
		{
			// A spacing of 10, the default, is skipped, while 25 on a Bar series is written; on
			// any other chart kind spacing is never written.
			if( this.Chart == MultipleChartType.Bar )
                return this.barSpacing != 10;
			else
				return false;
		}

		/// <summary>
		/// If its true, the top of the Serie will remains curved. Only for Area chart.
		/// </summary>
		[Category("Series Area Style")]
		[NotifyParentProperty(true)]
		[DefaultValue(false)]
		public bool CurvedArea
		{
			get
			{
				return this.areaCurved;
			}
			set
			{
				if( this.areaCurved != value)
				{
					this.areaCurved = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		private bool ShouldSerializeCurvedArea()
		{
			// The curved flag is written only for Area charts and only when it is switched on.
			if( this.Chart == MultipleChartType.Area)
				return this.areaCurved;
			else
				return false;
		}
        #endregion
        #region << Data managment >>

        /// <summary>
        /// Returns all original values for this serie
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        internal object[] InnerData
        {
            get
            {
                // An empty series gives null rather than an empty array, so callers must check for
                // null.
                if (this.Data.Count == 0)
                    return null;

                // Any exception raised while copying is swallowed and also returned as null, so
                // null covers both no data and a failed copy.
                try
                {
                    return this.Data.InnerArray.ToArray();
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// The data handled by this serie.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Valdezo.Data.SeriesData Data
        {
            get
            {
                // Created on first access, so BindData works on a new object without any setup.
                if( data == null)
                    data = new SeriesData();
                return this.data;
            }
        }

        /// <summary>
        /// Adds an array of values to this serie.
        /// </summary>
        public void BindData(double[] values)
        {
            // Both overloads hand the values straight to SeriesData.AddRange through the lazily
            // created Data property.
            this.Data.AddRange(values);
        }

        /// <summary>
        /// Adds a collection of values to this serie.
        /// </summary>
        public void BindData(System.Collections.ICollection c)
        {
            // Takes any non-generic collection, so element types are left for SeriesData to
            // handle.
            this.Data.AddRange(c);
        }
        #endregion
        #region << Events >>
        private void FillStyle_ValueChanged(object sender, EventArgs e)
		{
			// The sender is stored back as the fill object before notifying, so the field holds
			// the instance that raised the event.
			this.fillObject = (BackgroundSeriesStyle) sender;
			this.OnPropertiesChanged( e );
		}

        #endregion
        #region << Force override >>
        public override string ToString()
		{
			// A null Name is treated as empty by string concatenation, so the result is " (Bar)";
			// with Name Sales and Chart Bar it is "Sales (Bar)".
			return this.Name + " (" + this.Chart.ToString() + ")";
		}
        #endregion
        #region << Xml Managment >>
        /// <summary>
        /// Returns a Hashtable with current style.
        /// </summary>
        public override System.Collections.IDictionary GenerateXmlStyle()
        {
            // Only the XmlName and the runtime type are recorded; none of the series style values
            // go into this table.
            System.Collections.Hashtable ret = new System.Collections.Hashtable();
            ret.Add("Name", this.XmlName);
            ret.Add("Type", this.GetType());
            return ret;
        }

        /// <summary>
        /// Retrieve a Xml Style node for the component
        /// </summary>
        public override bool RetrieveXmlStyle(XmlNode xmlDoc)
        {
            try
            {
                return true;
            }
            catch { return false; }
        }
        #endregion
    }
    #endregion

}
