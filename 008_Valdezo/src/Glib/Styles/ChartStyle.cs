/*
 * Holds the chart-wide drawing settings of a web chart and turns edits to them into change events
 * for the chart that owns it. Most setters compare the new value, store it and call
 * OnStyleChanged. The child objects wired by BindingStyle in the constructor, the lazily created
 * Series and the per-chart-type property objects report their own changes through the same path.
 * View changes go out separately through PlotChanged, and series changes through SeriesChanged.
 * GenerateXmlStyle flattens the settings into a Hashtable and RetrieveXmlStyle reads them back
 * from an XmlNode; both pick the one per-type property block that matches the current chartType.
 */
namespace Valdezo.Glib.Styles
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Collections;
	using Valdezo.Charts.Multiple;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using Valdezo.Charts;
	using Valdezo.Glib;
	using Valdezo.Charts.Line;
	using Valdezo.Charts.Custom;
	using Valdezo.Charts.Pie;
	using Valdezo.Charts.Bar;
	using Valdezo.Charts.Bubble; 
	using Valdezo.Charts.Area;
	using Valdezo.Charts.Scatter;
	using Valdezo.Charts.HightLowOpenClose;
	using Valdezo.Charts.Doughnut;
	using Valdezo.Elements.Markers;
	using Valdezo.Glib.Design.Attributes;
	using Valdezo.Glib.Design.TypeConverters;
	using Valdezo.Utils.Serialization;
	using System.Xml;

	/// <summary>
	/// DefaultProperty makes Series the entry a property grid selects first, and the type converter
	/// named here governs how the style is shown and converted in designers.
	/// </summary>
	[DefaultPropertyAttribute("Series")]
	[TypeConverter(typeof(Valdezo.Glib.Design.TypeConverters.ChartStyleWebTypeConverter))]	
	public class ChartStyle:Valdezo.Glib.Styles.ElementStyle,IStyleSerializer 
	{
		#region Constructor
		/// <summary>
		/// The webmode flag is kept in the readonly WebMode field and copied into each lazily
		/// created Series collection and per-type property object, so it is fixed for the life of
		/// this instance.
		/// </summary>
		public ChartStyle(bool webmode)
		{	
			Valdezo.Utils.Debug.MDebug.Log(" (ChartStyle) Constructor with Webmode");
			// Fields are assigned directly rather than through the properties, so no StyleChanged
			// or other event fires while the object is being built.
			WebMode = webmode;
			// gap is in percent units, and each of its four components must stay within 0..100 for
			// the Spanning setter to accept later changes.
			gap = new Rectangle(5,5,95,95);
			useAxis = true;
			useGrid = true;
			zeroAxis=true;
			// This 10 by 10 depth is reported by Depth only while View is View3D; in any other
			// view the getter returns Size.Empty.
			depth = new Size(10 , 10);
			wallWidth  = 5;
			cluster = true;

			multiDataBinding= false;
			stacked = false;
			showWall = true;
			
			focus  = new Focus();
			font = new Font("Tahoma",8);

			markerProperties = new MarkerProperties();
			wall = new Valdezo.Elements.Background.WallStyle();

			datapointStyle = new DataPointLabelStyle();
			BackgroundObject.FillObject.DefaultImageName = "default1";
			// BindingStyle must run after focus, markerProperties, wall and datapointStyle exist,
			// since it subscribes to their events; calling it earlier would dereference null
			// fields.
			BindingStyle();
		}
	
		/// <summary>
		/// Defaults to web mode, so child collections and property objects are created with WebMode
		/// true.
		/// </summary>
		public ChartStyle():this(true)
		{

		}
		/// <summary>
		/// Copies another style's settings into this one through the public properties, so each
		/// value that actually changes raises StyleChanged as a manual edit would. Wall flags,
		/// Focus coordinates and marker size and type are written into this style's existing
		/// objects member by member. The nine per-chart-type property objects are copied with their
		/// own Clone methods. Any exception is swallowed and reported as false, and the values
		/// copied up to that point stay in place.
		/// </summary>
		public bool Clone(ChartStyle chartStyle)
		{
			try
			{
				ChartType = chartStyle.ChartType;
				// View is assigned before Depth because the Depth setter ignores values unless the
				// view is already View3D; reversing the order would drop a 3D source's depth.
				View = chartStyle.View;

				Axis = chartStyle.Axis;
				BackgroundObject.Clone(chartStyle.BackgroundObject);
				ChartPalette = chartStyle.ChartPalette;
				DataPointLabel.Clone(chartStyle.DataPointLabel);
				Depth = chartStyle.Depth;
				Grid = chartStyle.Grid;
				Marker = chartStyle.Marker;
				MarkerProperties.MarkerSize = chartStyle.MarkerProperties.MarkerSize;
				MarkerProperties.MarkerType = chartStyle.MarkerProperties.MarkerType;
				OutLineSameColor = chartStyle.OutLineSameColor;
				Spanning = chartStyle.Spanning;
				View = chartStyle.View;
				Wall.Back = chartStyle.Wall.Back;
				Wall.Bottom = chartStyle.Wall.Bottom;
				Wall.Left = chartStyle.Wall.Left;
				Wall.Right = chartStyle.Wall.Right;
				Wall.Top = chartStyle.Wall.Top;
				WallWidth = chartStyle.WallWidth;
				Focus.X  = chartStyle.Focus.X;
				Focus.Y = chartStyle.Focus.Y;

				// Each getter here creates its property object on first access, on both this style
				// and the source, before that object's Clone runs.
				AreaProperties.Clone(chartStyle.AreaProperties);
				BarProperties.Clone(chartStyle.BarProperties);
				BubbleProperties.Clone(chartStyle.BubbleProperties);
				CandleStickProperties.Clone(chartStyle.CandleStickProperties);
				DoughnutProperties.Clone(chartStyle.DoughnutProperties);
				HightLowOpenCloseProperties.Clone(chartStyle.HightLowOpenCloseProperties);
				LineProperties.Clone(chartStyle.LineProperties);
				PieProperties.Clone(chartStyle.PieProperties);
				ScatterProperties.Clone(chartStyle.ScatterProperties);
				
				return true;
			}
			catch {
				return false;
			}
		}
		
		/// <summary>
		/// With optimized true, copies the same general settings as Clone(ChartStyle) but leaves
		/// the nine per-chart-type property objects alone, so none of them is created or
		/// overwritten. With optimized false it delegates to the full Clone. Errors again yield
		/// false and keep the partial copy.
		/// </summary>
		public bool Clone(ChartStyle chartStyle,bool optimized)
		{
			try
			{
				if(optimized==false)
				{
					return Clone(chartStyle);
				}
      
				ChartType = chartStyle.ChartType;
				View = chartStyle.View;

				Axis = chartStyle.Axis;
				BackgroundObject.Clone(chartStyle.BackgroundObject);
				ChartPalette = chartStyle.ChartPalette;
				DataPointLabel.Clone(chartStyle.DataPointLabel);
				Depth = chartStyle.Depth;
				Grid = chartStyle.Grid;
				Marker = chartStyle.Marker;
				MarkerProperties.MarkerSize = chartStyle.MarkerProperties.MarkerSize;
				MarkerProperties.MarkerType = chartStyle.MarkerProperties.MarkerType;
				OutLineSameColor = chartStyle.OutLineSameColor;
				Spanning = chartStyle.Spanning;
				View = chartStyle.View;
				Wall.Back = chartStyle.Wall.Back;
				Wall.Bottom = chartStyle.Wall.Bottom;
				Wall.Left = chartStyle.Wall.Left;
				Wall.Right = chartStyle.Wall.Right;
				Wall.Top = chartStyle.Wall.Top;
				WallWidth = chartStyle.WallWidth;
				Focus.X = chartStyle.Focus.X;
				Focus.Y = chartStyle.Focus.Y;
				return true;
			}
			catch {
				return false;
			}
		}
		#endregion

		#region Events
		
		/// <summary>
		/// PlotChanged fires only from the View setter, after the new view is stored, and is
		/// separate from StyleChanged.
		/// </summary>
		[
		Description("Occurs when Plot(Views) was Changed."),
		]
		public event System.EventHandler PlotChanged;
		/// <summary>
		/// When Cluster actually changes, ClusterChanged fires after StyleChanged.
		/// </summary>
		[
		Description("Occures when Cluster was Changed."),
		]
		public event System.EventHandler ClusterChanged;

		/// <summary>
		/// When forwarded from the collection, SeriesChanged carries the collection's sender and
		/// arguments; OnSeriesChanged raises it with this style as sender.
		/// </summary>
		[
		Description("Occurs when Series was Changed."),
		]
		public event System.EventHandler SeriesChanged;
		/// <summary>
		/// MultiDataBindingChanged is the only notification of a MultiDataBinding change; that
		/// setter does not call OnStyleChanged.
		/// </summary>
		[
		Description("Occurs when MultiDataBindingChanged Value was Changed."),
		]
		public event System.EventHandler MultiDataBindingChanged;

		#endregion

		#region Public Properies
		
		/// <summary>
		/// Only adds designer attributes; the value itself is stored by the base class.
		/// </summary>
		[
		NotifyParentProperty(true),
		ChartBrowsableProperties(false),
		Description("The forground color used to display text and graphics in the chart."),
		DefaultValue(typeof(Color) ,"ControlText")
		]
		public override Color ForeColor
		{
			get{
				return base.ForeColor ;
			}
			set{
				base.ForeColor =value ;
			}
		}
		

		/// <summary>
		/// Setting Font only stores the value. Unlike most setters here it raises no StyleChanged,
		/// so a font change alone does not notify the owner.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(typeof(Font) ,"Tahoma, 8"),
		Description("The font style."),
		ChartBrowsableProperties(false)
		]
		public Font Font {
			get { return font; }
			set {       
				if (font != value)
				{
					font = value;
				}
			}
		}
		
		[
		NotifyParentProperty(true),
		DefaultValue(true),
		ChartBrowsableProperties(true)
		]
		public virtual bool Cluster 
		{
			get{ return cluster;} 
			set{
				if (cluster != value) {
					cluster = value;
					OnStyleChanged();
					if(ClusterChanged!=null)
					{
						this.ClusterChanged(this,EventArgs.Empty);
					}
				}
			}
		}

		[
		NotifyParentProperty(true),
		DefaultValue(false),
		ChartBrowsableProperties(true),
		Description("A stacked value.")
		]
		public virtual bool Stacked
		{
			get {return stacked; } 
			set{
				if (stacked != value) 
				{
					stacked = value;
					OnStyleChanged();
				}
			}
		}
		
		/// <summary>
		/// The setter replaces the Focus instance and always raises StyleChanged, even when given
		/// the same instance. BindingStyle subscribed only the Focus created in the constructor,
		/// and this setter subscribes nothing.
		/// </summary>
		[
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		ChartBrowsableProperties(false),
		DefaultValue(true)
		]
		public virtual Focus Focus 
		{
			get{return focus;}
			set{focus = value;
				OnStyleChanged();
			}
		}

		/// <summary>
		/// The setter compares by reference and neither raises StyleChanged nor subscribes to the
		/// new instance. Clone and RetrieveXmlStyle instead change the existing instance's flags,
		/// so its ValueChanged handler set up in BindingStyle keeps reporting.
		/// </summary>
		[
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		Description("Determines wall control."),
		ChartBrowsableProperties(false)
		]
		public virtual Valdezo.Elements.Background.WallStyle Wall 
		{
			get{return this.wall;} 
			set{
				if((object)wall != (object)value) 
				{
					wall = value;              
				}
			}
		}

		[
		NotifyParentProperty(true),
		Description("The Wall tickness in view3D."),
		DefaultValue(5f),
		ChartBrowsableProperties(false)
		]
		public virtual float WallWidth 
		{
			get{return wallWidth;} 
			set{
				if (wallWidth != value)
				{
					wallWidth = value;
					OnStyleChanged();
				}
			}
		}

		/// <summary>
		/// Depth only has meaning in View3D. The getter returns Size.Empty in any other view, and
		/// the setter ignores assignments unless View is already View3D. Example: in View2D,
		/// setting Depth to 20,20 leaves depth at 10,10 and Depth reads 0,0; after View becomes
		/// View3D it reads 10,10. ShouldSerializeDepth follows the same rule.
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("Depth Properites of Perspective Only."),
		DefaultValue(typeof(Size),"0,0"),
		ChartBrowsableProperties(false)
		]
		public virtual Size Depth
		{
			get{ 
				if(view == ChartViews.View3D)
					return depth; 
				else
					return Size.Empty;
			} 
			set{
				if (depth != value && view == ChartViews.View3D) 
				{
					depth = value;
					OnStyleChanged();
				}
			}
		}

		[
		NotifyParentProperty(true),
		ChartBrowsableProperties(false),
		DefaultValue(false),
		Description("Indicated whether all the series is outline same color.")
		]
		public virtual bool OutLineSameColor
		{
			get{ return outlineSameColor; }
			set { 
				if(outlineSameColor != value) 
				{
					outlineSameColor = value; 
					OnStyleChanged();
				}
			}
		}

		[
		NotifyParentProperty(true),
		Description("A value indicating whether the Wall is shon or hidden."),
		DefaultValue(true),
		ChartBrowsableProperties(false)
		]
		public virtual bool ShowWall 
		{
			get{ return showWall; } 
			set{
				if (showWall != value) 
				{
					showWall = value;
					OnStyleChanged();
				}
			}
		}


		/// <summary>
		/// Marker also controls persistence: ShouldSerializeMarkerProperties returns this flag, so
		/// marker settings are persisted by the designer only while markers are shown.
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("Indicates whether or not to draw the marker."),
		DefaultValue(false),
		ChartBrowsableProperties(false)
		]
		public virtual bool Marker 
		{
			get{ return showMarker; } 
			set{
				if (showMarker != value) 
				{
					showMarker = value;
					OnStyleChanged();
				}
			}
		}

		[
		NotifyParentProperty(true),
		Description("Indicates whether or not to draw the Axis."),
		DefaultValue(true),
		ChartBrowsableProperties(false)
		]
		public virtual bool Axis 
		{
			get{ return useAxis; } 
			set{
				if (useAxis != value) 
				{
					useAxis = value;
					OnStyleChanged();
				}
			}
		}


		[
		NotifyParentProperty(true),
		DefaultValue(true),
		Description("Indicates whether or not to draw the Zero Axis."),
		ChartBrowsableProperties(false)
		]
		public virtual bool ZeroAxis 
		{
			get{ return zeroAxis; } 
			set{
				if (zeroAxis!= value) 
				{
					zeroAxis = value;
					OnStyleChanged();
				}
			}
		}

		[
		NotifyParentProperty(true),
		Description("Indicates whether or not to draw the Grid."),
		DefaultValue(true),
		ChartBrowsableProperties(false)
		]
		public virtual bool Grid 
		{
			get{ return useGrid; } 
			set{
				if (useGrid != value) 
				{
					useGrid = value;
					OnStyleChanged();
				}
			}
		}

		
		/// <summary>
		/// Spanning is the chart-area margin in percent. A value with any of X, Y, Width or Height
		/// outside 0..100 is silently ignored, with no event and no exception. For example,
		/// 10,10,90,110 keeps the old value, while 0,0,100,100 is stored and raises StyleChanged.
		/// RetrieveXmlStyle goes through this check as well.
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("Margin of the chart space."),
		DefaultValue(typeof(Rectangle),"5,5,95,95"),
		ChartBrowsableProperties(false)
		]
		public virtual Rectangle Spanning
		{
			get{ return gap; }
			set {
				if (gap != value)
				{
					if (value.X < 0 || value.X > 100 || 
						value.Y < 0 || value.Y > 100 ||
						value.Width < 0 || value.Width > 100 ||
						value.Height< 0 || value.Height > 100 ) return;

					gap = value;
					OnStyleChanged();
				}
			}
		}

		[
		NotifyParentProperty(true),
		Description("A value indicating whether multiple data can be binding(used for MultipleChart and HorizontalMultitleChart Only)."),
		DefaultValue(false),
		ChartBrowsableProperties(true)
		]
		public virtual bool MultiDataBinding
		{
			get{return multiDataBinding;}
			set{
				if(multiDataBinding !=value)
				{
					multiDataBinding = value;
					if(MultiDataBindingChanged!=null)
					{
						this.MultiDataBindingChanged(this,EventArgs.Empty);
					}
				}
			}
		}

		/// <summary>
		/// Created on first read using WebMode. The collection's Changed event is routed to
		/// StyleChanged, and its SeriesChanged is re-raised through this style's SeriesChanged.
		/// Because the wiring happens only when seriesCols is null, a subclass that assigns the
		/// protected field directly gets no such routing.
		/// </summary>
		[
		ChartBrowsableProperties(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public virtual SeriesCollection Series {
			get { 
				if (seriesCols == null) {
					seriesCols = CreateItemsCollection();
					seriesCols.Changed += new EventHandler(Series_StyleChanged);
					// The anonymous handler checks SeriesChanged at raise time, so subscribers
					// added after the collection exists still receive events.
					seriesCols.SeriesChanged += delegate(object s, EventArgs e) {
						if(SeriesChanged != null)
						{
							SeriesChanged(s, e);
						}
					};

				}
				return seriesCols; 
			}
		}

		private SeriesCollection CreateItemsCollection() {
			return new SeriesCollection(WebMode);
		}

		/// <summary>
		/// The setter compares by reference and raises StyleChanged on replacement; BindingStyle
		/// subscribed only the instance created in the constructor.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Description("Indicates whether or not to draw the Label at DataPoint.")
		]
		public virtual DataPointLabelStyle DataPointLabel
		{
			get{return datapointStyle;} 
			set {
				if ((object)datapointStyle != (object)value)
				{
					datapointStyle = value;
					OnStyleChanged();
				}
			}
		}
		/// <summary>
		/// Created lazily, and its StyleChanged is given this style's StyleChanged handlers. Since
		/// += on a delegate takes the invocation list as it is at that moment, only handlers
		/// already attached here when the getter first runs, or when a new instance is assigned,
		/// receive empty-point changes.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public virtual Valdezo.Advanced.EmptyDataPointStyle EmptyDataPointStyle 
		{
			get {
				if (emptyDataPointStyle==null) {
					emptyDataPointStyle = new Valdezo.Advanced.EmptyDataPointStyle(); 
					emptyDataPointStyle.StyleChanged += StyleChanged;
				}
				return emptyDataPointStyle; 
			}
			set {
				if ((object)emptyDataPointStyle != (object)value) {
					emptyDataPointStyle = value;
					emptyDataPointStyle.StyleChanged += StyleChanged;
				}
			}
		}

		/// <summary>
		/// Stored without any event. GenerateXmlStyle and RetrieveXmlStyle read the field to choose
		/// which per-type block to write or read, so it must be set before calling them.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)
		]
		public virtual ChartTypes ChartType 
		{
			get{return chartType;} 
			set {
				chartType = value;
			}
		}



		/// <summary>
		/// View changes raise PlotChanged rather than StyleChanged. Changing View also switches
		/// what Depth reports between Size.Empty and the stored depth.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		DefaultValue(ChartViews.View2D),
		RefreshProperties(RefreshProperties.Repaint),
		Browsable(false)
		]
		public virtual ChartViews View 
		{
			get{return view;} 
			set{
				if (view != value) 
				{
					view = value;
					ChartStyle_PlotChanged();
				}
			}
		}



		#endregion

		#region Overridable Properties
		[
		NotifyParentProperty(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override Valdezo.Elements.Background.BackgroundStyle
			BackgroundObject
		{
			get
			{
				return base.BackgroundObject;
			}
			set
			{
				base.BackgroundObject = value;
			}
		}

		/// <summary>
		/// The Palettes of this palette seed SeriesColor on the Area, Pie, Doughnut, Bar and
		/// Scatter property objects when each is first created.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public override ColorPalette ColorPalette
		{
			get
			{
				return base.ColorPalette;
			}
			set
			{
				base.ColorPalette = value;
			}
		}

		/// <summary>
		/// The setter compares by reference and raises StyleChanged on replacement; Clone copies
		/// marker size and type into the existing instance instead.
		/// </summary>
		[
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		TypeConverter(typeof(ExpandableObjectConverter)),
		ChartBrowsableProperties(false)
		]
		public virtual MarkerProperties MarkerProperties
		{
			get{return markerProperties;}
			set{
				if((object)markerProperties != (object)value) {
					markerProperties =value ;
					OnStyleChanged();
				}
			}
		}
		
		

		/// <summary>
		/// Each per-type property object from here on is created on the first get, receives
		/// WebMode, and has PropertiesChanged routed through OnPropertiesChanged to StyleChanged.
		/// An object assigned through a setter is stored as given, without that setup and without
		/// raising StyleChanged.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual CustomProperties CustomProperties{
			get{
				if(null == customProp) {
					customProp = new CustomProperties();
					customProp.WebMode = WebMode;
					customProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return customProp;}
			set{ customProp = value;}
		}
		
		
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual LineProperties LineProperties 
		{
			get{ 
				if(null == lineChartProp) {
					lineChartProp = new LineProperties();
					lineChartProp.WebMode = WebMode;
					lineChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return lineChartProp;
			} 
			set{lineChartProp = value;}
		}
		
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual CandleStickProperties CandleStickProperties 
		{
			get{ 
				if(null == candleChartProp) {
					candleChartProp = new CandleStickProperties();
					candleChartProp.WebMode = WebMode;
					candleChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return candleChartProp;
			} 
			set{candleChartProp = value;}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual AreaProperties AreaProperties
		{
			get{ 
				if(null == areaChartProp) {
					areaChartProp = new AreaProperties();
					areaChartProp.WebMode = WebMode;
					// SeriesColor is read from the palette once, when the object is created.
					areaChartProp.SeriesColor = this.ColorPalette.Palettes;

					areaChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return areaChartProp; 
			}
			set{areaChartProp = value;}
		}

		
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual PieProperties PieProperties
		{
			get{ 
				if(null == pieChartProp) {
					pieChartProp = new PieProperties();
					pieChartProp.SeriesColor = this.ColorPalette.Palettes;
					pieChartProp.WebMode = WebMode;
					pieChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return pieChartProp;
			}
			set{pieChartProp = value;}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual DoughnutProperties DoughnutProperties
		{
			get{ 
				if(null == doughnutChartProp) {
					doughnutChartProp = new DoughnutProperties();
					doughnutChartProp.WebMode = WebMode;
					doughnutChartProp.SeriesColor = this.ColorPalette.Palettes;
					doughnutChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return doughnutChartProp;
			}
			set{doughnutChartProp = value;}
		}
		
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual BarProperties	 BarProperties{
			get{
				
				if(null == barChartProp) {
					barChartProp = new BarProperties();
					barChartProp.WebMode = WebMode;
					barChartProp.SeriesColor = this.ColorPalette.Palettes;

					barChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return barChartProp;}
			set{barChartProp = value;}
		}
      
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual BubbleProperties BubbleProperties
		{
			get{
				if(null == bubbleChartProp) {
					bubbleChartProp = new BubbleProperties();
					bubbleChartProp.WebMode = WebMode;
					bubbleChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return bubbleChartProp;
			}
			set{bubbleChartProp = value;}

		}
      
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual ScatterProperties ScatterProperties
		{
			get{
				if(null == scatterPlotChartProp) {
					scatterPlotChartProp = new ScatterProperties();
					scatterPlotChartProp.WebMode = WebMode;
					scatterPlotChartProp.SeriesColor = this.ColorPalette.Palettes;
					scatterPlotChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return scatterPlotChartProp;
			}
			set{scatterPlotChartProp = value;}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty),
		NotifyParentProperty(true),
		ChartBrowsableProperties(true)
		]
		public virtual HightLowOpenCloseProperties HightLowOpenCloseProperties
		{
			get{
				if(null == hightLowOpenCloseChartProp) {
					hightLowOpenCloseChartProp = new HightLowOpenCloseProperties();
					hightLowOpenCloseChartProp.WebMode = WebMode;
					hightLowOpenCloseChartProp.PropertiesChanged +=new EventHandler(OnPropertiesChanged);
				}
				return hightLowOpenCloseChartProp;
			}
			set{hightLowOpenCloseChartProp = value;}
		}
		
		#endregion	

		#region Internal Methods

		/// <summary>
		/// These handlers all funnel into OnStyleChanged, so any child change reaches the owner as
		/// a StyleChanged with this style as sender, whichever object changed.
		/// </summary>
		void Series_StyleChanged(object sender, EventArgs e) 
		{
			OnStyleChanged();
		}		
		
		/// <summary>
		/// Subscribes to the four child objects created in the constructor. Calling it a second
		/// time would add each handler again and double every resulting StyleChanged.
		/// </summary>
		protected void BindingStyle()
		{
			markerProperties.PropertiesChanged +=new EventHandler(MarkerProp_Changed);
			wall.ValueChanged +=new EventHandler(Wall_ValueChanged);
			focus.ValueChanged +=new EventHandler(ChartStyle_FocusValueChanged);
			datapointStyle.ValueChanged +=new EventHandler(ChartStyle_DataPointChanged);

		}

		protected virtual void  ChartStyle_DataPointChanged(object sender, EventArgs e)
		{
			OnStyleChanged();
		}

		void ChartStyle_FocusValueChanged(object sender, EventArgs e)
		{
			OnStyleChanged();
		}

		protected virtual void MarkerProp_Changed(object sender, EventArgs e)
		{
			OnStyleChanged();
		}

		protected virtual void Wall_ValueChanged(object sender, EventArgs e)
		{
			OnStyleChanged();
		}
		
		protected virtual  void OnPropertiesChanged(object sender, EventArgs e)
		{
			OnStyleChanged();
		}

		/// <summary>
		/// Raises StyleChanged with this as sender and does nothing when no handler is attached. It
		/// is internal, so code elsewhere in the assembly can also trigger it.
		/// </summary>
		internal  void OnStyleChanged()
		{			
			if(StyleChanged !=null)
			{
				this.StyleChanged(this,EventArgs.Empty);
			}
		}

		protected virtual  void ChartStyle_PlotChanged()
		{
			if(PlotChanged!=null)
			{
				this.PlotChanged(this,EventArgs.Empty);
			}
		}

		/// <summary>
		/// Always passes this and EventArgs.Empty, whatever e was given.
		/// </summary>
		protected virtual void OnSeriesChanged(EventArgs e)
		{
			if(SeriesChanged != null)
			{
				SeriesChanged(this, EventArgs.Empty);
			}
		}
	
		/// <summary>
		/// Follows the ShouldSerialize&lt;Property&gt; pattern the designer serializer looks for:
		/// MarkerProperties is persisted only while Marker is true.
		/// </summary>
		protected bool ShouldSerializeMarkerProperties()
		{
			return showMarker;
		}
    
		/// <summary>
		/// Depth is persisted only in View3D, matching its getter.
		/// </summary>
		protected bool ShouldSerializeDepth()
		{
			return view == ChartViews.View3D;
		}		
		#endregion

		#region Generate Xml

		/// <summary>
		/// Flattens the style into a Hashtable keyed by setting name. Compound values are split
		/// into separate keys such as Spanning-X or Wall-Left, and ForeColor is written as an HTML
		/// colour string. MarkerProperties and the matching per-type block are nested as their own
		/// dictionaries. Type records the runtime type, so a subclass reports its own type. In 2D
		/// both Depth keys are 0 because the getter returns Size.Empty. A chart type not listed in
		/// the switch adds no per-type block.
		/// </summary>
		public virtual IDictionary GenerateXmlStyle()
		{
			Hashtable t = new Hashtable();
			t.Add("Name","ChartStyle");
			t.Add("Type",this.GetType());
			t.Add("Axis",Axis);
			t.Add("Depth-Width",Depth.Width);
			t.Add("Depth-Height",Depth.Height);
			t.Add("ForeColor",ColorTranslator.ToHtml(ForeColor));
			t.Add("Grid",Grid);
			t.Add("Marker",Marker);
			t.Add("OutLineSameColor",OutLineSameColor);
			t.Add("ShowWall",ShowWall);
			t.Add("Spanning-X",Spanning.X);
			t.Add("Spanning-Y",Spanning.Y);
			t.Add("Spanning-Width",Spanning.Width);
			t.Add("Spanning-Height",Spanning.Height);
			t.Add("Wall-Left",Wall.Left);
			t.Add("Wall-Right",Wall.Right);
			t.Add("Wall-Bottom",Wall.Bottom);
			t.Add("Wall-Top",Wall.Top);
			t.Add("Wall-Back",Wall.Back);
			t.Add("WallWidth",WallWidth);
			t.Add("ZeroAxis",ZeroAxis);

			t.Add("MarkerProperties",MarkerProperties.GenerateXmlStyle());

			// Reading a per-type property here creates it lazily if nothing accessed it before.
			switch(chartType) {
				case ChartTypes.Area:
				case ChartTypes.StackedArea100:
					t.Add("AreaProperties",AreaProperties.GenerateXmlStyle());
					break;
				case ChartTypes.Bubble:
				case ChartTypes.BubbleWithX:
					t.Add("BubbleProperties",BubbleProperties.GenerateXmlStyle());
					break;
				case ChartTypes.HorizontalBar:
				case ChartTypes.HorizontalStackedBar100:
				case ChartTypes.VerticalBar:
				case ChartTypes.VerticalStackedBar100:
					t.Add("BarProperties",BarProperties.GenerateXmlStyle());
					break;
				case ChartTypes.Line:
					t.Add("LineProperties",LineProperties.GenerateXmlStyle());
					break;
				case ChartTypes.Doughnut:
					t.Add("DoughnutProperties",DoughnutProperties.GenerateXmlStyle());
					break;
				case ChartTypes.CandleStick:
					t.Add("CandleStickProperties",CandleStickProperties.GenerateXmlStyle());
					break;
				case ChartTypes.HighLowOpenClose:
					t.Add("HightLowOpenCloseProperties",HightLowOpenCloseProperties.GenerateXmlStyle());
					break;
				case ChartTypes.Pie:
					t.Add("PieProperties",PieProperties.GenerateXmlStyle());
					break;
				case ChartTypes.Scatter:
					t.Add("ScatterProperties",ScatterProperties.GenerateXmlStyle());
					break;
			}
			

			return t;
		}
	
		/// <summary>
		/// Reads back what GenerateXmlStyle wrote, taking each value from the child element of the
		/// same name and assigning it through the public property, so setter rules and events
		/// apply. Depth is kept only if View is already View3D, and an out-of-range Spanning is
		/// ignored. A missing element or unparsable text throws inside the try, which returns false
		/// and keeps every value assigned before the failure. View and ChartType are not read here;
		/// the current chartType decides which per-type block SerializeUtils.QueryXml is asked for.
		/// </summary>
		public virtual bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try 
			{
				// The XmlNode indexer returns null when the named child element is absent, so the
				// InnerXml read then throws and ends the load.
				Axis=bool.Parse(xmlDoc["Axis"].InnerXml);
				int width = int.Parse(xmlDoc["Depth-Width"].InnerXml);
				int height = int.Parse(xmlDoc["Depth-Height"].InnerXml);
				Depth=new Size(width,height);

				// ColorTranslator.FromHtml reads back the form ToHtml writes, either a #RRGGBB
				// value or a colour name.
				ForeColor = ColorTranslator.FromHtml(xmlDoc["ForeColor"].InnerXml);
				Grid = bool.Parse(xmlDoc["Grid"].InnerXml);
				Marker = bool.Parse(xmlDoc["Marker"].InnerXml);
				OutLineSameColor = bool.Parse(xmlDoc["OutLineSameColor"].InnerXml);
				ShowWall = bool.Parse(xmlDoc["ShowWall"].InnerXml);

				int X = int.Parse(xmlDoc["Spanning-X"].InnerXml);
				int Y = int.Parse(xmlDoc["Spanning-Y"].InnerXml);
				int Width = int.Parse(xmlDoc["Spanning-Width"].InnerXml);
				int Height = int.Parse(xmlDoc["Spanning-Height"].InnerXml);
				Spanning = new Rectangle(X,Y,Width,Height);


				Wall.Left = bool.Parse(xmlDoc["Wall-Left"].InnerXml);
				Wall.Right = bool.Parse(xmlDoc["Wall-Right"].InnerXml);
				Wall.Bottom = bool.Parse(xmlDoc["Wall-Bottom"].InnerXml);
				Wall.Top= bool.Parse(xmlDoc["Wall-Top"].InnerXml);
				Wall.Back = bool.Parse(xmlDoc["Wall-Back"].InnerXml);


				// float.Parse uses the current culture, so the decimal separator in the text must
				// match the culture in effect when it is read.
				WallWidth = float.Parse(xmlDoc["WallWidth"].InnerXml);
				ZeroAxis = bool.Parse(xmlDoc["ZeroAxis"].InnerXml);
				MarkerProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,MarkerProperties));

				switch(chartType) {
					case ChartTypes.Area:
					case ChartTypes.StackedArea100:
						AreaProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,AreaProperties));
						break;
					case ChartTypes.Bubble:
					case ChartTypes.BubbleWithX:
						BubbleProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,BubbleProperties));
						break;
					case ChartTypes.HorizontalBar:
					case ChartTypes.HorizontalStackedBar100:
					case ChartTypes.VerticalBar:
					case ChartTypes.VerticalStackedBar100:
						BarProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,BarProperties));
						break;
					case ChartTypes.Line:
						LineProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,LineProperties));
						break;
					case ChartTypes.Doughnut:
						DoughnutProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,DoughnutProperties));
						break;
					case ChartTypes.CandleStick:
						CandleStickProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,CandleStickProperties));
						break;
					case ChartTypes.HighLowOpenClose:
						HightLowOpenCloseProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,HightLowOpenCloseProperties));
						break;
					case ChartTypes.Pie:
						PieProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,PieProperties));
						break;
					case ChartTypes.Scatter:
						ScatterProperties.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc,ScatterProperties));
						break;
				}
				return true;
			} catch {
				return false;
			}
		}
		/// <summary>
		/// XmlName and IgnoreNode are plain stored values with no validation or events, hidden from
		/// the designer.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string XmlName
		{get{return name;}set{name = value;}}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object[] IgnoreNode
		{get{return ignoreNode;}set{ignoreNode=value;}}
		#endregion

		#region Fields
		
		private ChartTypes chartType;
		private ChartViews view;
		private bool useGrid;
		private bool useAxis;
		private bool showMarker;
		/// <summary>
		/// Backs Spanning, in percent of the chart space.
		/// </summary>
		private Rectangle gap;
		private Focus focus;
		private bool cluster;
		private bool multiDataBinding;
		private bool stacked;
		private bool showWall;

		private Font font;


		
		private LineProperties lineChartProp;
		private CustomProperties customProp;
		private PieProperties pieChartProp;
		private BarProperties barChartProp;
		private BubbleProperties bubbleChartProp;
		private AreaProperties areaChartProp;
		private ScatterProperties scatterPlotChartProp ;
		private HightLowOpenCloseProperties hightLowOpenCloseChartProp;
		private DoughnutProperties doughnutChartProp;
		private CandleStickProperties candleChartProp;



		private MarkerProperties markerProperties;
		
		private DataPointLabelStyle datapointStyle;
		private Valdezo.Advanced.EmptyDataPointStyle emptyDataPointStyle;
		/// <summary>
		/// Filled lazily by the Series getter, which also wires its events.
		/// </summary>
		protected SeriesCollection seriesCols;
		private Valdezo.Elements.Background.WallStyle wall;



		private float wallWidth; 

		/// <summary>
		/// depth keeps its value while the view is 2D, so switching back to View3D restores it.
		/// </summary>
		private Size depth;
		private bool outlineSameColor;
		private bool zeroAxis;
      
		/// <summary>
		/// Fixed at construction and passed to every child object created lazily.
		/// </summary>
		protected readonly bool WebMode;
		private string name;
		private object[] ignoreNode;
		#endregion
	}
}
