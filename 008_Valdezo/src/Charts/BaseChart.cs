/*
 * Abstract Windows Forms control that turns a tabular data set into a chart: it works out a data
 * range from the data, lays the axes out inside the client area, chooses a 2D or 3D plot object
 * from the style's view, and paints the chart in layers (background, grid, series, data point
 * labels, axes, scrollbars, guide line, tooltips). Subclasses supply MapData and the three Render
 * methods, which BindData and PaintChart call at fixed points. The currentDataRange field is the
 * shared working range: axis zoom and scrollbar events rewrite it, and DataRangeManager pushes it
 * into Plot.WorldBound, while originalDataRange is the target every reset returns to. Construction
 * runs component setup, tooltip setup, style, data and labels in that order, and the init flag
 * keeps OnResize from laying out until EndInit or InitializeRuntimeControl clears it. Mouse and
 * key handlers drive scrollbars, guide-line focus, hit testing and 3D rotation.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.IO;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

using System.Windows.Forms;

using Valdezo.Data.DataSet;
using Valdezo.Utils.Debug;
using Valdezo.Utils.HitTest;

using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Drawing.Drawing3D;
using Valdezo.Glib.Styles;

using Valdezo.Glib.Container.Layout;

using Valdezo.Glib.Axis;

using Valdezo.Advanced;
using Valdezo.Elements;
using Valdezo.Elements.Background;
using Valdezo.Elements.GuideLine;
using Valdezo.Elements.Legend;

using Valdezo.Elements.ToolTip;
using Valdezo.Elements.Navigator;

using Valdezo.Elements.Markers;

using Valdezo.Charts.Line;

using System.Collections.Generic;

using ToolTip = Valdezo.Elements.ToolTip.ToolTip;

namespace Valdezo.Charts
{
	/// <summary>
	/// Hidden from the designer and the toolbox; concrete chart types derive from it and must
	/// implement MapData plus one render method for each view.
	/// </summary>
	[DesignTimeVisible(false)]
    [ToolboxItem(false)]
	public abstract class BaseChart : Control, IElement, IDrawable
	{
		#region Components Element

		private System.ComponentModel.Container components;

		/// <summary>
		/// Passed as the length argument to ViewTransformMatrix3D each time the 3D transform is
		/// rebuilt, in InitializePlot, BaseChart_PlotChanged and Real3DTransformChanged; nothing in
		/// this class assigns it again.
		/// </summary>
		private Size real3DLength = new Size(9, 9);
		/// <summary>
		/// Passed on to XYZAxis.DrawXYZAllElement by Check3DElement when the Real3D walls, axes and
		/// grid are painted.
		/// </summary>
		private float wall3DTick = 0.1f;
		
		#endregion

		#region Data Source
		
		/// <summary>
		/// InitializeData replaces a null value with demo data, so the constructor always leaves a
		/// data set here.
		/// </summary>
		protected ValdezoDataSet chartData = null;
		/// <summary>
		/// When non-null, PreData wraps the data set in a filter built from this layout, and its
		/// DataSeriesInRows flag decides which label array feeds each axis.
		/// </summary>
		protected ValdezoDataLayout chartDataLayout = null;

		#endregion

		#region Data Information

		/// <summary>
		/// SeriesCount takes the column count and CategoryCount the row count, but InitializeData
		/// fills them only while both are still zero, so later data loads keep the counts from the
		/// first load unless a subclass resets them.
		/// </summary>
		private int _seriesCount;
		private int _valueCount;

		#endregion

		#region Plot
        
		/// <summary>
		/// Created on demand by the Plot getter through InitializePlot; BindData sets it to null to
		/// force a rebuild, and BaseChart_PlotChanged swaps it between Graphics2D and Graphics3D
		/// when the view changes.
		/// </summary>
		private Plot plot;

		private bool supportsToolTips;
		private DemoDataType demoDataType = DemoDataType.Normal;

		/// <summary>
		/// X and Width hold the horizontal world range and Y and Height the vertical one; axis
		/// data-bound events, the scrollbars and the Horizontal/Vertical min and max properties all
		/// edit this copy.
		/// </summary>
		private RectangleF currentDataRange;				// Represents user working data range
		/// <summary>
		/// Copied from currentDataRange at the end of InitializeData; restores, ResetFocus and the
		/// scrollbar limits all read it, and zooming never changes it.
		/// </summary>
		private RectangleF originalDataRange;			// Represents chart's DataSource max range

		// 3D Utility member

		private Real3DView			real3DView;
		/// <summary>
		/// X and Y hold the two ends of the depth range, which PreAxis3D takes from the vertical
		/// data range; the Z axis receives them in Y, X order, and SetWorld3DBound receives them in
		/// X, Y order.
		/// </summary>
		private PointF				currentZDataRange;
		private PointF				originalZDataRange;

		// Internal Member
		private RectangleF oldOrigin2DBound;

		// utility
		private bool init;
		/// <summary>
		/// initState is true between BeginInit and EndInit and makes the key handlers return at
		/// once; init is also set by the constructor and keeps OnResize from running layout until
		/// it is cleared.
		/// </summary>
		private bool initState;

		#endregion

		#region Style

		/// <summary>
		/// Both smoothing settings are applied to every Graphics used for painting, export and axis
		/// measurement before anything is drawn.
		/// </summary>
		private TextRenderingHint chartTextSmoothing;
		private SmoothingMode chartSmoothing;

		/// <summary>
		/// Created as a ChartStyle in the constructor; BaseChartStyle casts it back, so a
		/// replacement must also be a ChartStyle or that cast throws.
		/// </summary>
		private ElementStyle elementStyle;

		#endregion

		#region Double Buffered

		/// <summary>
		/// Assigned once in the constructor; when true, OnPaint first renders into an off-screen
		/// bitmap and then copies it to the screen, optionally through a colour matrix.
		/// </summary>
		private readonly bool doublebuffer;
		
		#endregion

		#region Debug Mode

		/// <summary>
		/// When set, PaintChart draws the data range, series counts, plot state and tooltip counts
		/// as text over the chart.
		/// </summary>
		private bool debugMode = false;
		
		#endregion

		#region Label

		/// <summary>
		/// Filled by InitializeLabel; CheckLabelType hands one array or the other to an axis
		/// depending on its label type and on DataSeriesInRows.
		/// </summary>
		private string[] seriesLabels;
		private string[] categoriesLabels;

		#endregion
        
		#region ClientArea and Space
		
		/// <summary>
		/// Rewritten on each read of DrawableArea: it is reset to ClientRectangle and DoLayout
		/// shrinks it to the area left after spanning, axes and depth.
		/// </summary>
		private RectangleF drawableArea;                             // Represent this control's drawable Area on screen.
		/// <summary>
		/// These four rectangles are only cleared by ClearSpace and shaded by DrawLevelSpace.
		/// </summary>
		private RectangleF topSpace;
		private RectangleF bottomSpace;
		private RectangleF leftSpace;
		private RectangleF rightSpace;
		
		/// <summary>
		/// When true and the view is not Real3D, PaintChart draws the series inside a graphics
		/// container clipped to GetClipArea instead of relying on the plot's own clipping.
		/// </summary>
		private bool clipChartArea = false;

		#endregion

		#region DataPoint Label
		
		/// <summary>
		/// Collects the DataPoint entries that AddDataPoint creates; UpdateToolTip looks points up
		/// here by column and row, and PaintChart empties it before each render.
		/// </summary>
		protected IDataPointLabel datapointLabel;

		#endregion

		#region GuideLine

		/// <summary>
		/// Created in InitializeComponent; its events reach this control only after BindingGuidLine
		/// or the GuideLine setter has run.
		/// </summary>
		protected GuideLine guideLine; 

		#endregion

		#region Axis

		private XYAxis xAxis;
		private XYAxis yAxis;
		private XYZAxis zAxis;
		/// <summary>
		/// Created on the first read of AdditionalAxis; layout and drawing check this field for
		/// null first so that a plain chart never creates the collection.
		/// </summary>
		private AxisCollection additionalAxis;

		#endregion
		
		#region ToolTip Utility
		
		private ToolTip tooltip;
		/// <summary>
		/// Render methods add hit regions here through UpdateToolTip; mouse-down hit testing and
		/// the tooltip both read the same list, which PaintChart clears before each render.
		/// </summary>
		private HitTest chartHitTest;
		private ArrayList toolTipObjects = new ArrayList();

		#endregion

		#region MouseAction
		
		/// <summary>
		/// startRotatedCenter is the pointer position where a 3D rotation drag began; mouseState is
		/// Track while that drag is in progress.
		/// </summary>
		private Point startRotatedCenter;
		private MouseState mouseState = MouseState.Normal;
		/// <summary>
		/// Set to Hold by the rotate key in Real3D and back to Normal on any key release;
		/// MouseRotate3D acts only while it is Hold.
		/// </summary>
		private KeyState keyState = KeyState.Normal;
		/// <summary>
		/// Fixed by the constructor; when true, the guide line, scrollbars, tooltip mouse handling
		/// and hit testing are skipped, and DoLayout syncs axis inversion into the plot on every
		/// layout.
		/// </summary>
		protected readonly bool WebMode;

		#endregion

		#region Navigator
		private Navigator navigator;

		/// <summary>
		/// Creates a Navigator on first read if none was assigned.
		/// </summary>
		protected virtual Navigator Navigator
		{
			get 
			{
				if (navigator == null)
					navigator = new Navigator();
				return navigator; 
			}
			set { navigator = value; }
		}

		#endregion

		#region Abstract method
		
		/// <summary>
		/// PaintChart calls exactly one of these per paint: Render3D for Real3D, RenderView3D for
		/// View3D, and Render for View2D or any other view.
		/// </summary>
		protected abstract void Render(Graphics g, Plot plot);
		protected abstract void RenderView3D(Graphics g, Plot plot);
		protected abstract void Render3D(Graphics g, Plot plot);

		/// <summary>
		/// Receives the data as returned by PreData, meaning the filtered view when a layout is
		/// set; the parameterless MapData wrapper calls it from BindData.
		/// </summary>
		protected abstract void MapData(IValdezoData data);
		
		#endregion

		// Constructor
		protected BaseChart(bool webMode)
		{
			// The order below matters: InitializeComponent creates the axes that InitializeData
			// sets data bounds on, and the labels are built from the data that InitializeData may
			// have just replaced with demo data.
			WriteLog(" ( BaseChart ) OnConstructor WebMode " + this.GetType().ToString() + " WebMode : "+ webMode.ToString());
			
			WebMode = webMode;

			// User painting with all painting done in WM_PAINT and double buffering lets OnPaint
			// draw every layer without flicker; ResizeRedraw is off, so resizing does not repaint
			// by itself and OnResize redoes layout instead.
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.ResizeRedraw, false);
			
			this.SuspendLayout();
			// Stays true until BeginInit/EndInit or InitializeRuntimeControl clear it, so OnResize
			// does no layout while the control is still being built.
			init = true;

			InitializeComponent();
			
			InitializeToolTip();
			
			elementStyle = new ChartStyle(webMode);

			// Update information
			InitializeData();

			// Map Label
			InitializeLabel(PreData(ChartData, ChartDataLayout));
			
			Pre_AxisProperties();
			
			doublebuffer = false;

			this.ResumeLayout(false);
		}

		/// <summary>
		/// The parameterless constructor creates the chart in web mode, which turns off the guide
		/// line, scrollbars and interactive mouse handling.
		/// </summary>
		protected BaseChart() : this(true)
		{
			WriteLog(" ( BaseChart ) OnConstructor " );
		}

		/// <summary>
		/// Sets the default 450 by 350 size and antialiasing and creates the three axes, the 3D
		/// view and the guide line; no event handlers are bound here.
		/// </summary>
		private void InitializeComponent()
		{
			WriteLog(" ( BaseChart ) InitializeComponent ");
			
			Name = "BaseChart";
			this.Location = new System.Drawing.Point(0,0);
			this.Size = new System.Drawing.Size(450, 350);
			components = new System.ComponentModel.Container();
				
			chartSmoothing = SmoothingMode.AntiAlias;
			TextSmoothing = TextRenderingHint.AntiAlias;

			xAxis = new XYAxis("X Axis", AxisTypes.Horizontal);
			yAxis = new XYAxis("Y Axis", AxisTypes.Vertical);
			zAxis = new XYZAxis("Z Axis");

			real3DView = new Real3DView();
			demoDataType = DemoDataType.Normal;

			guideLine = new GuideLine();
		}

		/// <summary>
		/// Refreshes axis labels for types other than pie and doughnut and, outside Real3D, pushes
		/// the current data range into the plot only when it differs, then updates the viewport so
		/// the next paint uses that range; reading Plot here creates the plot if none exists yet.
		/// </summary>
		protected void PostInitializeComponent()
		{
			WriteLog(" (BaseChart) PostInitializeComponent");
			this.SuspendLayout();
			if (isNotIgnorChartType(BaseChartStyle.ChartType))
			{
				UpdateAxisLabel();
			}
			if (!IsReal3D())
			{
			
			if (!Plot.WorldBound.Equals(CurrentDataRange)) 
			{
				Plot.WorldBound = CurrentDataRange;
				UpdateViewport();
			}
			}

			this.ResumeLayout(true);
		}

		/// <summary>
		/// Each call adds another subscription to every event below, so calling it twice would run
		/// each handler twice per event; BindAllEvent is the path that calls it.
		/// </summary>
		private void BindingAxis()
		{
			WriteLog(" ( BaseChart ) BindingAxis ");
			XAxis.Invalidated			+= new EventHandler(XAxisInvalidated);
			YAxis.Invalidated			+= new EventHandler(YAxisInvalidated);
			zAxis.Invalidated			+= new EventHandler(ZAxisInvalidated);

			XAxis.AxisDataBoundChanged	+= new AxisDataBoundEventHandler(XYZAxis_DataBoundChanged);
			YAxis.AxisDataBoundChanged	+= new AxisDataBoundEventHandler(XYZAxis_DataBoundChanged);
			zAxis.AxisDataBoundChanged	+= new AxisDataBoundEventHandler(XYZAxis_DataBoundChanged);

			XAxis.PositionChanged		+= new EventHandler(BaseChart_X_PositionChanged);
			YAxis.PositionChanged		+= new EventHandler(BaseChart_Y_PositionChanged);

			XAxisStyle.ScrollBar.ValueChanged	+= new EventHandler(BaseChart_X_ScrollBarValueChanged);
			YAxisStyle.ScrollBar.ValueChanged	+= new EventHandler(BaseChart_Y_ScrollBarValueChanged);

			XAxisStyle.ScrollBar.VisibleChanged += new EventHandler(BaseChart_X_ScrollBarVisibleChanged);
			YAxisStyle.ScrollBar.VisibleChanged	+= new EventHandler(BaseChart_Y_ScrollBarVisibleChanged);

			XAxisStyle.ScrollBar.ResetChanged += new EventHandler(BaseChart_X_ScrollBarResetChanged);
			YAxisStyle.ScrollBar.ResetChanged += new EventHandler(BaseChart_Y_ScrollBarResetChanged);
		}

		/// <summary>
		/// The GuideLine setter detaches these handlers from the old instance before calling this
		/// for the new one, so replacing the guide line does not double the subscriptions.
		/// </summary>
		private void BindingGuidLine()
		{
			guideLine.StyleChanged += new EventHandler(BaseChart_GuidLineStyleChanged);
			guideLine.FocusChanged += new GuideLineEventHandler(BaseChart_GuideLineFocusChanged);
			guideLine.ResetChanged += new EventHandler(BaseChart_GuideLineResetChanged);
		}

		#region Event Binding
		/// <summary>
		/// Style handlers stay bound to the style objects that exist when this runs; a Style or
		/// Real3DView object assigned later is not subscribed here.
		/// </summary>
		public virtual void BindingStyle()
		{
			WriteLog(" ( BaseChart ) BindingStyle ");
			Style.PaletteChanged							+= new EventHandler(BaseChart_PaletteChanged);
			Style.ColorPalette.ValueChanged					+= new EventHandler(BaseChart_PaletteValueChanged);
			Style.StyleChanged								+= new EventHandler(BaseChart_StyleChanged);

			BaseChartStyle.PlotChanged						+= new EventHandler(BaseChart_PlotChanged);
			real3DView.ValueChanged							+= new EventHandler(BaseChart_Real3DViewChanged);
		
			BaseChartStyle.DataPointLabel.VisibleChanged	+= new EventHandler(OnDataPointVisibleChanged);

		}
	
		/// <summary>
		/// The constructor hooks none of these handlers, so style, axis and guide-line changes have
		/// no effect on the chart until this has run once.
		/// </summary>
		protected void BindAllEvent()
		{
			WriteLog(" ( BaseChart ) BindAllEvent ");
			BindingStyle();
			BindingAxis();
			BindingGuidLine();
		}
		#endregion

		// additional axisCollection
		#region Axis Collection Components
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
		public AxisCollection AdditionalAxis
		{
			get 
			{
				// Created lazily so a chart without extra axes never allocates the collection; any
				// style change inside it repaints the chart through OnAdditionalAxisChanged.
				if (additionalAxis == null)
				{
					additionalAxis = CreateItemsCollection();
					additionalAxis.InnerStyleChanged += new EventHandler(OnAdditionalAxisChanged);
				}

				return additionalAxis; 
			}
		}
		private AxisCollection CreateItemsCollection()
		{
			return new AxisCollection();
		}
		#endregion

		public event EventHandler ElementStyleChanged;

		public event EventHandler LegendStyleChanged;

		public event EventHandler DataRangeChanged;

		public event LegendRequestEventHandler PrimaryLegendRequestData;

		public event LegendRequestEventHandler SecondaryLegendRequestData;

		[Category("Chart Behavior")]
		public event HitTestEventHandler DataPointClicked;

		public event ChartViewEventHandler ChartViewChanged;

		public event ValdezoChartRenderErrorEventHandler OnChartRenderError;

		/// <summary>
		/// True only when at least one handler is subscribed to OnChartRenderError.
		/// </summary>
		public bool ThrowEventOnErrors
		{
			get 
			{
				return (OnChartRenderError != null);
			}
		}

		#region XYZAxis Property

		protected XYAxis XAxis							{ get { return xAxis; }		}
		protected XYAxis YAxis							{ get { return yAxis; }		}
		protected XYZAxis ZAxis							{ get { return zAxis; }		}

		/// <summary>
		/// The setters replace the style object on the axis itself; the getters cast it, so it must
		/// be an XYAxisStyle or XYZAxisStyle.
		/// </summary>
		public XYAxisStyle XAxisStyle		{ get { return (XYAxisStyle)xAxis.Style; } set { xAxis.Style = value; } }
		public XYAxisStyle YAxisStyle		{ get { return (XYAxisStyle)yAxis.Style; } set { yAxis.Style = value; } }
		public XYZAxisStyle ZAxisStyle		{ get { return (XYZAxisStyle)ZAxis.Style; } set { ZAxis.Style = value; } }

		#endregion

		#region iChart properties

		public virtual ElementStyle Style					{ get { return elementStyle; } set { elementStyle = value; } }
		
		/// <summary>
		/// Rebinds only when a different object is assigned, whereas the layout setter below
		/// rebinds on every assignment; both discard the success result of BindData.
		/// </summary>
		public ValdezoDataSet ChartData						{ get { return chartData; } set { if (!ReferenceEquals(chartData, value)) { chartData = value; BindData(); } } }
		public ValdezoDataLayout ChartDataLayout			{ get { return chartDataLayout; }
															   set { chartDataLayout = value; BindData(); } }

		/// <summary>
		/// False whenever no layout is set, so series are then taken from rows.
		/// </summary>
		public bool IsDataSeriesInRows					{ get { return (ChartDataLayout != null && ChartDataLayout.DataSeriesInRows == true); } }

		protected int SeriesCount							{ get { return _seriesCount; } set { _seriesCount = value; } }
		protected int CategoryCount							{ get { return _valueCount; } set { _valueCount = value; } }

		protected string[] RowsLabel						{ get { return seriesLabels; } }
		protected string[] ColumnsLabel						{ get { return categoriesLabels; } }
		
		public SmoothingMode SmoothingMode
		{
			get { return chartSmoothing; }
			// Repaints only on a real change; the new mode takes effect on the next Graphics that
			// painting, export or axis measurement sets up.
			set { if (chartSmoothing != value) { chartSmoothing = value; Invalidate(); } }
		}

		public TextRenderingHint TextSmoothing
		{
			get { return chartTextSmoothing; }
			set { if (chartTextSmoothing != value) { chartTextSmoothing = value; Invalidate(); } }
		}

		protected virtual IDataPointLabel DataPointLabel
		{
			get 
			{
				if (datapointLabel == null)
					datapointLabel = new DataPointLabel();

				return datapointLabel; 
			}
		}

		public virtual GuideLine GuideLine
		{
			get { return guideLine; }
			set
			{
				// Detaches from the old instance before replacing it; assigning null leaves no
				// guide line bound, but painting and mouse handling still read guideLine.
				if (guideLine != null)
				{
					guideLine.StyleChanged -= new EventHandler(BaseChart_GuidLineStyleChanged);
					guideLine.FocusChanged -= new GuideLineEventHandler(BaseChart_GuideLineFocusChanged);
					guideLine.ResetChanged -= new EventHandler(BaseChart_GuideLineResetChanged);
				}
				guideLine = value;
				if (guideLine != null)
					BindingGuidLine();
			}
		}

		protected bool ClipChartArea
		{
			get { return clipChartArea; } 
			set { clipChartArea = value;}
		}
		
		public ToolTip ToolTip 
		{ 
			get { return tooltip; } 
			set { if (tooltip != value) tooltip = value; } 
		}

		protected HitTest ChartHitTest
		{
			get 
			{ 
				if (chartHitTest == null) 
					chartHitTest = new HitTest();

				return chartHitTest; 
			}
		}

		public Real3DView Real3DView
		{
			get { return real3DView; }
			// Rebuilds the 3D transform at once (only in Real3D) and repaints.
			set { real3DView = value; Real3DTransformChanged(); Invalidate(); }
		}
		
		protected ChartStyle BaseChartStyle
		{
			// Every style-dependent decision in this class goes through this cast.
			get { return (ChartStyle)Style; }
		}

		/// <summary>
		/// Reading Plot while it is null builds it for the current view, so code that sets plot to
		/// null only needs to read Plot again to get a fresh one.
		/// </summary>
		public virtual Plot Plot
		{ 
			get 
			{ 
				if (plot == null) 
					InitializePlot();

				return plot; 
			}
			set { plot = value; }
		}

		/// <summary>
		/// Each read resets drawableArea to the client rectangle and reruns DoLayout, which
		/// measures axes and may move the viewport; use InternalDrawableArea to read the last
		/// result without that work.
		/// </summary>
		private RectangleF DrawableArea						
		{
			get 
			{
				drawableArea = ClientRectangle;
				DoLayout();
				return drawableArea;
			}
		}

		/// <summary>
		/// Returns the area from the most recent layout; mouse-down uses it to decide whether a
		/// click falls inside the plot.
		/// </summary>
		protected RectangleF InternalDrawableArea			{ get { return drawableArea; } }
		
		#endregion

		#region Data Range
		// Current DataRange or DataMax and Min
		protected virtual RectangleF CurrentDataRange
		{
			get { return currentDataRange; }
			set { currentDataRange = value; }
		}

		protected virtual PointF CurrentZDataRange
		{
			get { return currentZDataRange; }
			set { currentZDataRange = value; }
		}

		protected virtual PointF OriginalZDataRange
		{
			get { return originalZDataRange; }
			set { originalZDataRange = value; }
		}
		protected virtual RectangleF OriginalDataRange		
		{ 
			get { return originalDataRange; } 
			set { originalDataRange = value; }
		}

		// this Chart type Demo Data
		protected virtual DemoDataType DemoDataType
		{
			get { return demoDataType; } 
			set { if (demoDataType != value) demoDataType = value; }
		}

		public virtual bool SupportsToolTips
		{
			get { return supportsToolTips; }
			// Turns the tooltip on or off together with the flag, so tooltip must already exist,
			// as InitializeToolTip ensures in the constructor.
			set { if (supportsToolTips != value) {supportsToolTips = value; tooltip.Active = value; }}
		}

		#endregion

		#region Space

		protected virtual RectangleF LeftSpace						{ get { return leftSpace; } set { leftSpace = value; } }
		protected virtual RectangleF RightSpace						{ get { return rightSpace; } set { rightSpace = value; } }
		protected virtual RectangleF TopSpace						{ get { return topSpace; } set { topSpace = value; } }
		protected virtual RectangleF BottomSpace					{ get { return bottomSpace; } set { bottomSpace = value; } }

		#endregion
		
		#region debug property
		public bool DebugMode
		{
			get { return debugMode; }
			set { debugMode = value; Invalidate(); }
		}
		#endregion

        #region Utility
		/// <summary>
		/// Each min setter keeps the opposite edge fixed by changing the size before the position:
		/// with X 0 and Width 10, setting HorizontalMin to 2 gives Width 10 - 2 = 8 and X 2, so
		/// Right stays 10; setting HorizontalMax to 12 then gives Width 12 - 2 = 10. These only
		/// edit the field; the plot and axes see the change the next time DataRangeManager or
		/// PostInitializeComponent runs.
		/// </summary>
		public float HorizontalMin	{ get { return currentDataRange.Left;   } set { if (currentDataRange.Left != value)   { currentDataRange.Width = currentDataRange.Right - value; currentDataRange.X = value; } } }
		public float HorizontalMax  { get { return currentDataRange.Right;  } set { if (currentDataRange.Right != value)  currentDataRange.Width = (value - currentDataRange.X); } }
		public float VerticalMin	{ get { return currentDataRange.Y;		} set { if (currentDataRange.Y != value)	 { currentDataRange.Height = currentDataRange.Bottom - value; currentDataRange.Y = value; } } }
		public float VerticalMax	{ get { return currentDataRange.Bottom; } set { if (currentDataRange.Bottom != value) currentDataRange.Height = (value - currentDataRange.Y); } }
		#endregion

		/// <summary>
		/// Does nothing when a plot already exists. View2D and any other view except Real3D get a
		/// Graphics2D with an identity view transform, so View3D is painted on a 2D plot with depth
		/// offsets. Real3D gets a Graphics3D whose spherical transform is built from the horizontal
		/// angle and 180 minus the vertical angle, both converted to radians, and then PreAxis3D
		/// switches the data ranges to their 3D form.
		/// </summary>
		protected virtual void InitializePlot()
		{
			WriteLog(" ( BaseChart ) InitializePlot" + BaseChartStyle.View.ToString());
            if (plot == null)
            {
			switch (BaseChartStyle.View)
			{
				case ChartViews.View2D:
					plot = new Glib.Drawing.Drawing2D.Graphics2D(ClientRectangle);
                    ((Graphics2D)Plot).Transform = GraphicsUtil.ViewTransformMatrix2D(0, 0, new PointF(0,0), 0);
					break;
				case ChartViews.Real3D:
					plot = new Graphics3D(ClientRectangle);
					
					((Graphics3D)plot).Transform = GraphicsUtil.ViewTransformMatrix3D(Coordinate.Spherical, 
						GraphicsUtil.ToRadians(real3DView.Horizontal_Rotate), GraphicsUtil.ToRadians(180 - real3DView.Vertical_Rotate), real3DView.z, real3DLength, real3DView.RealCamera);
					((Graphics3D)plot).FixBound = true;
					
					this.PreAxis3D();
					break;
				default:
					plot = new Graphics2D(ClientRectangle);
					((Graphics2D)Plot).Transform = GraphicsUtil.ViewTransformMatrix2D(0, 0, new PointF(0,0), 0);

					break; 
			}
		}
        }

		#region Utility
		/// <summary>
		/// Pie and doughnut are the two types that skip axes, grids, axis labels and axis layout;
		/// DoLayout gives them a centred square instead.
		/// </summary>
		internal bool isNotIgnorChartType(ChartTypes ct)
		{
			if ( ( ct != ChartTypes.Doughnut ) && ( ct != ChartTypes.Pie ) )
				return true;
			
			return false;
		}

		#endregion

		#region Some Ignor properties
		/// <summary>
		/// These helpers compare the style's current view, or the view passed in, against one value
		/// each; View3D and Real3D are different views.
		/// </summary>
		protected bool IsReal3D() 
		{
			return IsReal3D(this.BaseChartStyle.View);
		}
		protected bool IsReal3D(ChartViews view) 
		{
			return view == ChartViews.Real3D;
		}
		
		protected bool IsView3D() 
		{
			return IsView3D(this.BaseChartStyle.View);
		}		
		protected bool IsView3D(ChartViews view) 
		{
			return view == ChartViews.View3D;
		}
		
		protected bool IsView2D() 
		{
			return IsView2D(this.BaseChartStyle.View);
		}		
		protected bool IsView2D(ChartViews view) 
		{
			return view == ChartViews.View2D;
		}

		#endregion


		#region Public Interact Method
		/// <summary>
		/// Draws with the chart's own background style.
		/// </summary>
		public void Draw(Graphics g)
		{
			WriteLog(" (BaseChart) Draw");
			Draw(g, null);
		}
		/// <summary>
		/// Runs the same pipeline as OnPaint but onto a Graphics supplied by the caller; a failure
		/// is written as red text over the client area and passed to OnChartRenderError, and is not
		/// rethrown.
		/// </summary>
		public void Draw(System.Drawing.Graphics g, BackgroundStyle background)
		{
			WriteLog(" (BaseChart) Draw with the Background");
			try
			{
				// Pre Render
				PreRender();

				g.SmoothingMode = chartSmoothing;
				g.TextRenderingHint = chartTextSmoothing;

				// Layout in OnDrawChart
				RectangleF drawableArea = DrawableArea;

				// The viewport is set to the laid-out area before Pre_Layout so that the
				// background, grid and series all map world values into the same rectangle.
				UpdateViewport(Rectangle.Round(drawableArea));

				// Layout Handler
				Pre_Layout();
				
				// Background
				if (background == null)
					CheckChartBackground(g, drawableArea);
				else
					CheckChartBackground(g, background, drawableArea);

				// Layout in OnDrawChart
				PaintChart(g);
				// Drawn after the chart so the notice sits on top of it.
				DrawEvaluationText(g);

				// Layout Handler
				Post_Layout();
			}
			catch (System.Exception ex) 
			{
				// Clears any clip left by the failed paint so the error text is shown across the
				// whole client area.
				g.ResetClip();
				g.DrawString("Error Occured : \n" + ex.Message.ToString() + " Stack Dump " + ex.StackTrace.ToString() , new Font("Tahoma",10), Brushes.Red, ClientRectangle);
			
				if (OnChartRenderError != null) OnChartRenderError(this, ex);
			}
		}

		#endregion

		#region Paint (milestone)

		/// <summary>
		/// In View3D the region is a six-sided outline of the front rectangle plus its depth offset
		/// up and to the right. For an area at (0, 20) of size 100 by 50 and depth (10, 10) the
		/// corners are (0,20), (10,10), (110,10), (110,60), (100,70) and (0,70). Other views use
		/// the area grown by one pixel on each side so that strokes along the edge stay visible.
		/// </summary>
		private Region GetClipArea()
		{
			WriteLog(" (BaseChart) GetClipArea ");
			RectangleF rec;
			GraphicsPath gp;
			if (this.IsView3D())
			{
				rec = drawableArea;
				
				gp = new GraphicsPath();
				gp.AddLine(rec.Location, DetectDepth(rec.Location, BaseChartStyle.Depth));
				gp.AddLine(gp.GetLastPoint(), DetectDepth(new PointF(rec.Right, rec.Top), BaseChartStyle.Depth));
				gp.AddLine(gp.GetLastPoint(), DetectDepth(new PointF(rec.Right, rec.Bottom), BaseChartStyle.Depth));
				gp.AddLine(gp.GetLastPoint(), new PointF(rec.Right, rec.Bottom));
				gp.AddLine(gp.GetLastPoint(), new PointF(rec.Left, rec.Bottom));
				gp.CloseFigure();
				return new Region(gp);
			}
			else
			{
				rec = drawableArea;
				rec.Inflate(1,1);
				return new Region(rec);
			}
		}
		
		#endregion

		#region   ***** Paint *****

		/// <summary>
		/// Layers are painted back to front: grid or 3D elements, series, data point labels, then
		/// axis labels, axes, scrollbars and the guide line, so later layers cover earlier ones.
		/// </summary>
		private void PaintChart(System.Drawing.Graphics g)
		{
			WriteLog(" (BaseChart) PaintChart");
			
			#region Draw Grid layer

			// Draw the back space
			
			if (isNotIgnorChartType(BaseChartStyle.ChartType))
			{
				if (!IsReal3D())
					CheckDrawGrid(g);
				else
					Check3DElement(g);
			}

			#endregion
			
			
			#region Draw Series layer

			// prepare data point
			
			DataPointLabel.Clear();
			// Render methods refill both lists through AddDataPoint and UpdateToolTip, so they are
			// emptied first to keep points and hit regions from the previous paint out of this
			// one.
			ChartHitTest.Clear();

			// By default the plot clips to its own world bound; in the ClipChartArea path the
			// Graphics clip does that job instead and plot clipping is turned off.
			plot.ClipBound = plot.WorldBound;
			
			plot.Clipping = true;

			GraphicsContainer container = null;

			if (this.ClipChartArea && (!IsReal3D()))
			{
				// EndContainer restores the clip and settings in effect before this call, so the
				// chart-area clip applies only to the series drawn inside the container.
				container = g.BeginContainer();

				g.SmoothingMode = chartSmoothing;
				g.TextRenderingHint = chartTextSmoothing;
				
				g.Clip = GetClipArea();
				
				// Keeps tooltip output inside the same region as the clipped series.
				if (ToolTip != null)
					ToolTip.ClipBound = g.Clip;
				
				plot.Clipping = false;
			}

			// draw series
			if (this.BaseChartStyle.View == ChartViews.Real3D)
			{
				// Real3D series are drawn on the Graphics3D that InitializePlot or
				// BaseChart_PlotChanged created for that view.
				Render3D(g, Plot);

			}
			else if (this.BaseChartStyle.View == ChartViews.View3D)
			{
				RenderView3D(g, Plot);
			}
			else
			{
				Render(g, Plot);
			}

			// deep clip
			if (this.ClipChartArea && (!IsReal3D()))
			{
				g.EndContainer(container);
			}

			// Draw data point
			CheckDrawDataPoint(g);

			// deep clip
			plot.Clipping = false;

			#endregion


			#region Axis Layer

			// Real3D axes and grids were already drawn by Check3DElement, and View3D skips the
			// flat axis lines but still gets tick labels, scrollbars and the guide line.
			if (isNotIgnorChartType(BaseChartStyle.ChartType) && !this.IsReal3D(BaseChartStyle.View))
			{
				// Draw axis Label
				CheckDrawAxisLabel(g);

				// Draw Axes
				if (!this.IsView3D(BaseChartStyle.View))
					CheckDrawAxis(g);

				// Draw scroll if necessary
				CheckDrawScroll(g);

				// cross hair
				CheckDrawGuideLine(g);
			}
		

			#endregion

			#region ToolTip

			// Runs after the render methods have filled the hit-test list, so the tooltip sees
			// this paint's regions.
			UpdateToolTip();

			#endregion

			#region Debug

			// Debug overlays are drawn last, over everything else.
			if (debugMode) 
			{
				DrawDataRange(g);
				DrawSeries(g);
				DrawPlotInformation(g);
				DrawToolTipInformation(g);
			}

			#endregion
		}

		#endregion

		#region OnPaint
		/// <summary>
		/// Any exception in the pipeline is caught so the control shows an error message instead of
		/// failing the paint message.
		/// </summary>
		protected override void OnPaint(PaintEventArgs pe)
		{
			WriteLog(" ( BaseChart ) OnPaint ");
			
			try 
			{
				// Pre Render
				PreRender();

				// chart's canvas
				// layer and double buffered
				System.Drawing.Graphics g;
				Bitmap canvas = null;

				if (doublebuffer)
				{
					// The off-screen canvas is filled white only when the style draws no
					// background, so an empty area of the bitmap never shows through as
					// transparent.
					canvas = new Bitmap(this.ClientRectangle.Width, this.ClientRectangle.Height);
					g = Graphics.FromImage(canvas);
					if (!this.Style.BackgroundObject.IsDraw)
						g.FillRectangle(Brushes.White, ClientRectangle);
				}
				else
					g = pe.Graphics;

				g.SmoothingMode = chartSmoothing;
				g.TextRenderingHint = chartTextSmoothing;

				// Layout in OnDrawChart
				RectangleF drawableArea = DrawableArea;

				UpdateViewport(Rectangle.Round(drawableArea));

				// Layout Handler
				Pre_Layout();

				// Background

				CheckChartBackground(g, drawableArea);

				// Layout in OnDrawChart
				PaintChart(g);

				// Unevaluation
				DrawEvaluationText(g);

				// Double Buffered
				if (doublebuffer)
				{
					// The buffered image is drawn through a ColorMatrix when the palette's
					// GrayScale flag is set; otherwise it is copied unchanged.
					if (BaseChartStyle.ColorPalette.GrayScale)
					{
						ImageAttributes imageAttributes = new ImageAttributes();
						float[][] colorMatrixElements = 
							{
								new float[] {0,       0,       0,  0,  0},
								new float[] {0,       0,       0,  0,  0},
								new float[] {0,       0,       0,  0,  0},
								new float[] {0,       0,       0,  1,  0},
								new float[] {0.5f,  0.5f,  0.5f,  0,  1}
							};
						ColorMatrix grayMatrix = new ColorMatrix(colorMatrixElements);
						
						imageAttributes.SetColorMatrix(grayMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

						pe.Graphics.DrawImage(canvas, ClientRectangle, 0, 0, canvas.Width, canvas.Height, GraphicsUnit.Pixel, imageAttributes);
					}
					else
					{
						pe.Graphics.DrawImage(canvas, 0,0);
					}
					// The canvas and its Graphics belong to this paint only and are released once
					// copied to the screen.
					canvas.Dispose();
					g.Dispose();
				}
	
				// Layout Handler
				Post_Layout();
			}
			catch (System.Exception ex) 
			{
				// Here the event is raised before the error text is drawn; the text and stack
				// trace also go to the debug error channel unless its showMessage flag is set.
				if (OnChartRenderError != null)
					this.OnChartRenderError(this, ex);

				pe.Graphics.ResetClip();
				pe.Graphics.DrawString("Error Occured : \n" + ex.Message.ToString() + " Stack Dump " + ex.StackTrace.ToString() , new Font("Tahoma",10), Brushes.Red, ClientRectangle);
                
                if (!MDebug.showMessage)
					MDebug.SendError(ex.Message.ToString() + " Stack Dump " + ex.StackTrace.ToString(), MDebug.Level.Red);
			}
		}
		
		protected override void OnSizeChanged(System.EventArgs e)
		{
			base.OnSizeChanged(e);
		}
		/// <summary>
		/// Once init is cleared, layout and viewport are recomputed on every resize. DoLayout
		/// starts from the drawableArea field as it stands; UpdateViewport then rereads
		/// DrawableArea, which starts again from ClientRectangle, whenever the viewport differs
		/// from the stored area.
		/// </summary>
		protected override void OnResize(System.EventArgs e)
		{
			WriteLog(" ( BaseChart ) OnResize ");
			base.OnResize (e);
			
			if (!this.init)
			{
				this.SuspendLayout();
				DoLayout();
				UpdateViewport();
				this.ResumeLayout(false);
			}
		}

		#endregion

		#region ExportImage 
		
		/// <summary>
		/// Without a background style the bitmap starts white.
		/// </summary>
		public void ExportImage(string filename, System.Drawing.Imaging.ImageFormat format)
		{
			ExportImage(filename, format, null);
		}

		public void ExportImage(Stream stream, System.Drawing.Imaging.ImageFormat format)
		{
			ExportImage(stream, format, null);
		}
		
		/// <summary>
		/// Renders into a bitmap the size of the client area and saves it in the given format. The
		/// background argument only paints the whole bitmap first; the chart area still gets the
		/// style's own background from CheckChartBackground. Exceptions are not caught here and
		/// reach the caller.
		/// </summary>
		public void ExportImage(Stream stream, System.Drawing.Imaging.ImageFormat format, BackgroundStyle background)
		{
			System.Drawing.Graphics g;
			Rectangle	ClientSize;
			Bitmap canvas = null;

			RectangleF drawableArea;
		
			ClientSize = this.ClientRectangle;
			canvas = new Bitmap(ClientSize.Width, ClientRectangle.Height);
			g = Graphics.FromImage(canvas);

			// Background Behavior
			if (background == null)
				g.FillRectangle(Brushes.White, ClientRectangle);
			else
			{
				background.ApplyBackgroundStyle(g, ClientRectangle);
				background.BorderObject.ApplyBorder(g, background.Alpha, ClientRectangle);
			}

			g.SmoothingMode = chartSmoothing;
			g.TextRenderingHint = chartTextSmoothing;

			// Layout in OnDrawChart
			drawableArea = DrawableArea;

			UpdateViewport(Rectangle.Round(drawableArea));

			// Layout Handler
			Pre_Layout();

			// Background
			CheckChartBackground(g, drawableArea);

			// Layout in OnDrawChart
			PaintChart(g);

			canvas.Save(stream, format);
			canvas.Dispose();
			g.Dispose();
			
			// Layout Handler
			Post_Layout();
		}

		/// <summary>
		/// FileMode.Create creates the file or truncates an existing one; the finally block closes
		/// the stream even when rendering fails.
		/// </summary>
		public void ExportImage(string filename, System.Drawing.Imaging.ImageFormat format, BackgroundStyle background)
		{
			Stream stream;

			stream = new System.IO.FileStream(filename, System.IO.FileMode.Create);
			try
			{

			ExportImage(stream, format, background);
			
			stream.Flush();
			}
			finally
			{
			stream.Close();
			}
		}

		#endregion

		#region Initialize Data
		
		/// <summary>
		/// Used by the constructor and by both BindData overloads; each call recomputes the working
		/// range from the data and then copies it into originalDataRange, so any zoom is dropped.
		/// </summary>
		internal void InitializeData()
		{
			WriteLog(" ( BaseChart ) InitializeData ");
			if (chartData == null)
				chartData = InitializeDemoData();

			// prepare layout if it's null
			IValdezoData data = PreData(chartData, chartDataLayout);

			// update data area
			currentDataRange = this.InitializeDataRange(data);

			if (SeriesCount == 0 && CategoryCount == 0)
			{
				SeriesCount = data.GetColumnCount();
				CategoryCount = data.GetRowCount();
			}
			
			InitializeAxisDataRange(currentDataRange);

			originalDataRange = currentDataRange;
		}


		/// <summary>
		/// InitializeData passes currentDataRange, which is the same value the body reads from the
		/// field.
		/// </summary>
		protected virtual void InitializeAxisDataRange(RectangleF dataRange)
		{
			xAxis.SetDataBound(currentDataRange);
			yAxis.SetDataBound(currentDataRange);
		}

		/// <summary>
		/// With a negative minimum both X and Y start at that minimum, the width is the column
		/// count minus one and the height is max minus min, then ApproximateValue pads it; min -20,
		/// max 80 and 5 columns give (-20, -20, 4, 100), padded to (-20.02, -20.5, 4.02, 100.5).
		/// Otherwise the range starts at 0, 0 with 90% of the row count as width and 105% of the
		/// maximum as height: 10 rows and maximum 200 give (0, 0, 9, 210).
		/// </summary>
		protected virtual RectangleF InitializeDataRange(IValdezoData data)
		{
			RectangleF rect;
			if (data.GetDataMin() < 0)
			{
				rect
					= ApproximateValue(new RectangleF( 
					(float)data.GetDataMin(), (float)data.GetDataMin(), 
					(data.GetColumnCount() - 1), (float)data.GetDataMax() - (float)data.GetDataMin())
					);
			}
			else
			{
				rect 
					= new RectangleF(0, 0
					, ApproximateSize(data.GetRowCount(), 90f), ApproximateSize((float)data.GetDataMax(), 105f) 
					);
			}
			
			return rect;
		}

		/// <summary>
		/// Data with no columns or no rows is rejected, and both BindData overloads then draw an
		/// empty chart.
		/// </summary>
		private bool IsValidData(IValdezoData mds)
		{
			if (mds.GetColumnCount() == 0 || mds.GetRowCount() == 0)
				return false;

			return true;
		}

		/// <summary>
		/// Fields are assigned directly instead of through the property setters, so binding runs
		/// once here instead of once per setter.
		/// </summary>
		public void BindData(ValdezoDataSet dataset, ValdezoDataLayout dataLayout)
		{
			WriteLog(" (BaseChart) BindData with dataset and dataLayout");
			this.chartData = dataset;
			this.chartDataLayout = dataLayout;

			// InitializeData must come before the labels, and the labels before UpdateAxisLabel;
			// the plot is dropped and rebuilt after MapData so it matches the current view, and
			// DataRangeManager then pushes the new range into it.
			if (IsValidData(PreData(dataset, dataLayout)))
			{
				// just precaution (mostly call before)
				InitializeData();

				// have data so we redraw label data here
				InitializeLabel(PreData(dataset, dataLayout));

				UpdateAxisLabel();
				InvalidateLegend();

				// which is redraw data at least once
				plot = null;
				MapData();	
				InitializePlot();
				
				// fire range if fit border
				DataRangeManager();

				// redraw
				Invalidate();

			}
			else
			{
				// Invalid data clears the control to white at once through CreateGraphics and
				// shows the data range; failures while drawing that are swallowed.
				try
				{
					using (Graphics g = CreateGraphics())
					{
						g.Clear(Color.White);
						DrawDataRange(g);
					}
				}
				catch {}
			}
		}
		/// <summary>
		/// Returns true only when the data was valid and every step succeeded; any exception,
		/// including one rethrown from MapData, becomes false.
		/// </summary>
		public bool BindData()
		{
			WriteLog(" (BaseChart) BindData ");
			try
			{
				if (IsValidData(PreData(ChartData, ChartDataLayout)))
				{
					// just precaution (mostly call before)
					InitializeData();

					// have data so we redraw label data here
					InitializeLabel(PreData(ChartData, ChartDataLayout));

					UpdateAxisLabel();
					InvalidateLegend();

					// which is redraw data at least once
					plot = null;
					MapData();	
					InitializePlot();
	
					// fire range if fit border
					DataRangeManager();

					// redraw
					Invalidate();
					return true;
				}
				else
				{
					using (Graphics g = CreateGraphics())
					{
						g.Clear(Color.White);
						DrawDataRange(g);
					}
					return false;
				}
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Each edge moves out by 0.5% of the size while the size grows by the same amount, so only
		/// the left and top edges move and Right and Bottom stay where they were; width 4 and
		/// height 100 become 4.02 and 100.5.
		/// </summary>
		protected virtual RectangleF ApproximateValue(RectangleF data)
		{
			// mostly at his point, axis hit to nearest integer or lost some interger.
			// this is inhert from double/floatead to true integer.

			// approximate 0.5% for aleviate it.
			float scaleWidth	= data.Width * 0.005f;
			float scaleHeight	= data.Height * 0.005f;

			return new RectangleF(data.X - scaleWidth, data.Y - scaleHeight, data.Width + scaleWidth, data.Height + scaleHeight);
		}		
		
		/// <summary>
		/// Returns percent of the value: ApproximateSize(10, 90) is 9.
		/// </summary>
		protected virtual float ApproximateSize(float data, float percent)
		{
			return (data * percent) / 100;
		}
		
		/// <summary>
		/// Replaces the data only when no layout is set.
		/// </summary>
		protected virtual void InitializeDemoData(DemoDataType dataType)
		{
			if (ChartDataLayout == null)
				chartData = new AutoDataSet().GetValdezoDemoDataSet(dataType);
		}

		protected virtual ValdezoDataSet InitializeDemoData()
		{
			return new AutoDataSet().GetValdezoDemoDataSet(DemoDataType.Normal);
		}

		/// <summary>
		/// Logs and rethrows, so BindData() sees the failure and returns false.
		/// </summary>
		protected virtual void MapData()
		{
			try 
			{			
				MapData(PreData(chartData, chartDataLayout));
			}
			catch (System.Exception ex)
			{
				MDebug.Log("(BaseChartChart) Can't Map Data " + ex.Message);
				throw;
			}
		}

		protected virtual IValdezoData PreData(ValdezoDataSet dataset, ValdezoDataLayout dataLayout)
		{
			// if layout present we should use it
			if (dataLayout != null) return new ValdezoDataFilter(dataset, dataLayout) ;
			return dataset;
		}
		
		#endregion

		#region Layout

		/// <summary>
		///	Layout Process
		/// </summary>
		protected virtual void PreRender()
		{}
		protected virtual void Pre_Layout() 
		{}
		protected virtual void Post_Layout()
		{}
		/// <summary>
		/// Spanning values are percentages of the current drawableArea, with Left and Top as start
		/// points and Width and Height as end points. For a 400 by 300 area and spanning (5, 5, 95,
		/// 95) the result is (20, 15, 360, 270). The axes then take their space, and the depth size
		/// is removed with the area shifted down by the depth height, which leaves room for the
		/// extrusion that DetectDepth draws up and to the right.
		/// </summary>
		protected virtual void DoLayout() 
		{
			WriteLog(" ( BaseChart ) DoLayout ");
			
			RectangleF rec;
			
			float withPercent = drawableArea.Width * 0.01f;
			float heightPercent = drawableArea.Height * 0.01f;
			
			rec = new RectangleF(BaseChartStyle.Spanning.Left * withPercent, BaseChartStyle.Spanning.Top * heightPercent, 
				(BaseChartStyle.Spanning.Width * withPercent)-(BaseChartStyle.Spanning.Left * withPercent),
				(BaseChartStyle.Spanning.Height * heightPercent)-(BaseChartStyle.Spanning.Top * heightPercent));

			
			if (isNotIgnorChartType(BaseChartStyle.ChartType))
			{
				if (!IsReal3D())
				{
					// In web mode inversion is synced here on every layout; otherwise the axis
					// PositionChanged handlers are what copy it into the plot.
					if (WebMode)
						PlotInvertedDetected();
					
					// Out Layout Space
					rec = DoAxisLayout(rec);
					rec.Width = rec.Width - BaseChartStyle.Depth.Width;
					rec.Height = rec.Height - BaseChartStyle.Depth.Height;
					rec.Y = rec.Y + BaseChartStyle.Depth.Height;
				}
				else
				{
					// Real3D only collects each visible axis's measurement info here; the area
					// itself is left as spanning produced it.
					Graphics g = CreateGraphics();
					g.SmoothingMode = SmoothingMode;
					g.TextRenderingHint = TextSmoothing;

					// getting each axis spaceinfo
					if (XAxisStyle.Visible)
						XAxis.PreRenderInfo(Plot, g, RectangleF.Empty);
					if (YAxisStyle.Visible)
						YAxis.PreRenderInfo(Plot, g, RectangleF.Empty);
					if (ZAxisStyle.Visible)
						ZAxis.PreRenderInfo(Plot, g, RectangleF.Empty);

					g.Dispose();
				}
			}
			else
			{
				// Pie and doughnut charts get the largest centred square.
				rec = DoIgnoreLayout(rec);
			}

			drawableArea = rec;
		}

		/// <summary>
		/// Each axis's Inverted flag flips the plot in that direction and is passed to the opposite
		/// axis, which needs it to place itself.
		/// </summary>
		private void PlotInvertedDetected()
		{
			if (Plot.VerticalInvert != YAxisStyle.Inverted)
			{
				Plot.VerticalInvert = YAxisStyle.Inverted;
				XAxis.OpppositeAxisInverted =  YAxisStyle.Inverted;
			}

			if (Plot.HorizontalInvert != XAxisStyle.Inverted)
			{
				Plot.HorizontalInvert = XAxisStyle.Inverted;
				YAxis.OpppositeAxisInverted = XAxisStyle.Inverted;
			}
		}

		/// <summary>
		/// A 400 by 300 bound at the origin gives side 300, x = 200 - 150 = 50 and y = 150 - 150 =
		/// 0, so the square is (50, 0, 300, 300).
		/// </summary>
		private RectangleF DoIgnoreLayout(RectangleF bound)
		{
			WriteLog(" (BaseChart) DoIgnoreLayout ");
			float min = Math.Min(bound.Width, bound.Height) ;
			float x = (bound.Left + bound.Right) / 2 - min / 2;
			float y = (bound.Top + bound.Bottom) / 2 - min / 2; 

			return new RectangleF(x, y, min, min);
		}

		/// <summary>
		/// Compares against the stored area and, on a mismatch, rereads DrawableArea, which reruns
		/// the whole layout before the viewport is set.
		/// </summary>
		private void UpdateViewport()
		{
			WriteLog(" (BaseChart) UpdateViewport ");
			if (!Plot.ViewportBound.Equals(Rectangle.Round(drawableArea)))
				Plot.ViewportBound = Rectangle.Round(DrawableArea);
		}

		private void UpdateViewport(Rectangle newViewport)
		{
			WriteLog(" (BaseChart) UpdateViewport " + newViewport.ToString());
			Plot.ViewportBound = newViewport;
		}
		/// <summary>
		///	Layout a Axis Object in this rectangle space.
		/// </summary>
		/// <returns>
		///	Return rest of unused Space in this Rectangle.
		/// </returns>
		private RectangleF DoAxisLayout(RectangleF oldBound)
		{
			// Text measurement needs a Graphics; a small private bitmap supplies one without using
			// the control's window handle.
			Bitmap layoutBitmap = new Bitmap(100, 100);
			Graphics g = Graphics.FromImage(layoutBitmap);
			g.SmoothingMode = SmoothingMode;
			g.TextRenderingHint = TextSmoothing;
			RectangleF bound = new RectangleF(oldBound.Location, oldBound.Size);
			
			// getting space from Axis
			AxisSpaceInfo spaceH, spaceV;
			// An axis that is not visible keeps an empty space info and takes no room in the
			// layout.
			spaceH = spaceV = AxisSpaceInfo.Empty;

			bool getOption = false;
			bool isHSpace, isVSpace;
			isHSpace = isVSpace = false;

			// getting each axis spaceinfo
			if (XAxisStyle.Visible)
				spaceH = XAxis.PreRenderInfo(Plot, g, RectangleF.Empty);
			if (YAxisStyle.Visible)
				spaceV = YAxis.PreRenderInfo(Plot, g, RectangleF.Empty);
			
			if (additionalAxis != null && this.AdditionalAxis.Count > 0) 
			{
				// Additional axes take their space first, from last to first, each narrowing bound
				// through the ref argument before the X and Y axes are placed; each axis is
				// positioned relative to where world point (0, 0) falls on screen.
				for(int i = AdditionalAxis.Count - 1;  i >= 0; i--)
				{
					if (additionalAxis[i].Visible)
					{
					// coordinate conversion
					additionalAxis[i].SetDataBound(this.CurrentDataRange);

					AxisSpaceInfo spaceA = additionalAxis[i].PreRenderInfo(Plot, g, RectangleF.Empty);
					PointF laidPoint = new PointF(0, 0);

					// calculate layout space
					additionalAxis[i].Bound
						= LayoutUtils.CalculateAxisSpace(Plot.World2Screen(laidPoint), ref bound, spaceA);
					
					getOption = true;
					}
				}
			}

			// Calculate layout space
			if (!spaceH.IsEmpty)
			{
				PointF laidupPoint = new PointF(0, 0);
				xAxis.Bound
					= LayoutUtils.CalculateAxisSpace(Plot.World2Screen(laidupPoint), ref bound, spaceH);
					
				isHSpace = true;
			}

			// Calculate layout space
			if (!spaceV.IsEmpty)
			{
				PointF laidupPoint = new PointF(0, 0);
				yAxis.Bound 
					= LayoutUtils.CalculateAxisSpace(Plot.World2Screen(laidupPoint), ref bound, spaceV);
				
				isVSpace = true;
			}

			// recalculate if AxisPosition == Center
			if (XAxisStyle.Position == AxisPosition.Center || YAxisStyle.Position == AxisPosition.Center)
			{
				UpdateViewport((Rectangle.Round(bound)));

				if (!spaceH.IsEmpty && (XAxisStyle.Position == AxisPosition.Center))
				{
					PointF laidupPoint = new PointF(0, 0);
					xAxis.Bound 
						= LayoutUtils.CalculateAxisSpace(Plot.World2Screen(laidupPoint), ref bound, spaceH);

					isHSpace = true;
				}

				// Calculate layout space
				if (!spaceV.IsEmpty && (YAxisStyle.Position == AxisPosition.Center))
				{
					PointF laidupPoint = new PointF(0, 0);
					yAxis.Bound 
						= LayoutUtils.CalculateAxisSpace(Plot.World2Screen(laidupPoint), ref bound, spaceV);

					isVSpace = true;
				}
			}
			
			// Safe Boundary
			if (getOption)
			{
				for (int i = 0; i < AdditionalAxis.Count; i++)
				{
					if (additionalAxis[i].Visible)
					LayoutUtils.CrossIntersect(ClientRectangle, bound, additionalAxis[i]);
				}
			}
			if (isHSpace)
			{
				LayoutUtils.CrossIntersect(ClientRectangle, bound, xAxis);
			}
			if (isVSpace)
			{
				LayoutUtils.CrossIntersect(ClientRectangle, bound, yAxis);
			}

			g.Dispose();
			layoutBitmap.Dispose();
			return bound;
		}

		protected virtual void ClearSpace()
		{
			TopSpace = RectangleF.Empty;
			BottomSpace = RectangleF.Empty;
			LeftSpace = RectangleF.Empty;
			RightSpace = RectangleF.Empty;
		}

		#endregion

		#region CheckBeforeDraw
		
		/// <summary>
		///	Checking is it require background object then draw the background field if required.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="bound"></param>
		protected virtual void CheckChartBackground(Graphics g, RectangleF bound)
		{
			// Nothing is drawn unless the background is on and walls are shown, so with ShowWall
			// off even pie charts get no fill. View3D fills the walls with depth, Real3D draws 3D
			// walls of thickness WallWidth / 50 when the plot is a Graphics3D, and every other
			// case fills the area flat.
			WriteLog(" ( BaseChart ) CheckChartBackground " + BaseChartStyle.ChartType.ToString());
			if (elementStyle.BackgroundObject.IsDraw) 
			{
				if (!BaseChartStyle.ShowWall) return;
				
				if (this.isNotIgnorChartType(BaseChartStyle.ChartType)) 
				{
					if (this.IsView3D()) 
					{
						Wall.FillWall(g, BaseChartStyle.Wall, BaseChartStyle.BackgroundObject, bound,  BaseChartStyle.Depth, BaseChartStyle.WallWidth, XAxisStyle.Inverted, YAxisStyle.Inverted);
					}
					else if (this.IsReal3D() && plot.GetType() == typeof(Graphics3D)) 
					{
						Wall.DrawWall3D(g, (Graphics3D)plot, (int)BaseChartStyle.BackgroundObject.Alpha, BaseChartStyle.BackgroundObject.FillObject.BackColor, BaseChartStyle.WallWidth / 50f);
					}
					else
					{
						Style.BackgroundObject.ApplyBackgroundStyle(g, bound);
					}
				}
				else 
				{
					Style.BackgroundObject.ApplyBackgroundStyle(g, bound);
				}
			}
		}
		protected virtual void CheckChartBackground(Graphics g, BackgroundStyle background, RectangleF bound)
		{
			// Uses the supplied background instead of the style's, and in Real3D takes the wall
			// colour from its web fill object.
			if (background.IsDraw) 
			{
				WriteLog(" ( BaseChart ) CheckChartBackground 3 Param " + BaseChartStyle.ChartType.ToString());
				if (!BaseChartStyle.ShowWall) return;
				
				if (this.isNotIgnorChartType(BaseChartStyle.ChartType)) 
				{
					if (this.IsView3D()) 
					{
						Wall.FillWall(g, BaseChartStyle.Wall, background, bound,  BaseChartStyle.Depth, BaseChartStyle.WallWidth, XAxisStyle.Inverted, YAxisStyle.Inverted);
					}
					else if (this.IsReal3D()) 
					{
						Wall.DrawWall3D(g, (Graphics3D)plot, (int)background.Alpha, background.FillObjectWeb.BackColor, BaseChartStyle.WallWidth / 50f);
					}
					else
					{
						background.ApplyBackgroundStyle(g, bound);
					}
				}
				else 
				{
					background.ApplyBackgroundStyle(g, bound);
				}
			}
		}

		protected virtual void CheckDrawGuideLine(Graphics g)
		{
			// Bottom on and Left off are set on every paint, and the focus flags come from the
			// style, so changes made directly on the guide line do not outlast a paint.
			if (!WebMode)
			{
				guideLine.Bottom = true;
				guideLine.Left = false;

				guideLine.Plot = Plot;
				
				guideLine.XFocus = BaseChartStyle.Focus.X;
				guideLine.YFocus = BaseChartStyle.Focus.Y;

				guideLine.Bound = drawableArea;
				guideLine.DrawGuideLine(g);
			}
		}

		protected virtual void CheckDrawScroll(Graphics g)
		{
			// Scrollbars appear only when axes are on and the chart is not in web mode.
			if (BaseChartStyle.Axis && !WebMode)
			{
				XAxis.DrawScrollBar(g);
				YAxis.DrawScrollBar(g);
			}
		}

		private void CheckDrawDataPoint(Graphics g)
		{
			// True in every case except a pie or doughnut chart in Real3D.
			if ((!IsReal3D(BaseChartStyle.View) || isNotIgnorChartType(BaseChartStyle.ChartType)))
				OnDrawDataPoint(g, BaseChartStyle.DataPointLabel);
		}

		protected virtual void CheckDrawAxis(System.Drawing.Graphics g)
		{
			WriteLog("(BaseChart) CheckDrawAxis");
			// Additional axes are drawn after X and Y, in collection order.
			if (this.BaseChartStyle.Axis)
			{
				XAxis.DrawAxis(g);
				YAxis.DrawAxis(g);

				if (additionalAxis != null) 
					for (int i = 0; i < AdditionalAxis.Count; i++)
					{
						additionalAxis[i].Draw(g);
					}
			}
		}

		protected virtual void CheckDrawAxisLabel(System.Drawing.Graphics g)
		{
			if (BaseChartStyle.Axis)
			{
				XAxis.DrawTickMarkLabel(Plot, g);
				YAxis.DrawTickMarkLabel(Plot, g);
				
				// Minor tick marks come after the labels; additional axes draw labels only.
				XAxis.DrawMinorThickMark(Plot, g);
				YAxis.DrawMinorThickMark(Plot, g);

				if (additionalAxis != null)
					for (int i = 0; i < AdditionalAxis.Count; i++)
					{
						additionalAxis[i].DrawTickMarkLabel(Plot, g);
					}
			}
		}
		
		protected virtual void CheckDrawGrid(Graphics g)
		{
			// Only View2D gets flat grids; any other view reaching here, which PaintChart limits
			// to View3D, gets perspective grids using depth and wall settings.
			if (BaseChartStyle.Grid) 
			{
				if (IsView2D())
				{
					XAxis.DrawMajorGrid(Plot, g);
					YAxis.DrawMajorGrid(Plot, g);

					if (additionalAxis != null)
					for (int i = 0; i < AdditionalAxis.Count; i++)
					{
						additionalAxis[i].DrawMajorGrid(Plot, g);
					}
				}
				else
				{
					XAxis.DrawPerspectiveMajorGrid(Plot, g, BaseChartStyle.Depth, BaseChartStyle.Wall);
					YAxis.DrawPerspectiveMajorGrid(Plot, g, BaseChartStyle.Depth, BaseChartStyle.Wall);
					
					if (additionalAxis != null)
					for (int i = 0; i < AdditionalAxis.Count; i++)
					{
						additionalAxis[i].DrawPerspectiveMajorGrid(Plot, g, BaseChartStyle.Depth, BaseChartStyle.Wall);
					}
				}
			}
		}

		protected virtual void Check3DElement(Graphics g)
		{
			// Real3D draws walls, axes and grid in one call; the cast relies on the Real3D plot
			// being a Graphics3D, as InitializePlot and BaseChart_PlotChanged create it.
			XYZAxis.DrawXYZAllElement((Graphics3D)plot, g, XAxis, YAxis, zAxis, 
				wall3DTick, BaseChartStyle.Axis, BaseChartStyle.Grid
				);
		}

		/// <summary>
		///	Update axis label according to a data label type. 
		///	Function will update only any axis that its type is not Value (Number)
		///	It means axis which type are Category and Series will be updated.
		/// </summary>
		protected void UpdateAxisLabel()
		{
			// Pie and doughnut axes are left as they are.
			if (this.isNotIgnorChartType(BaseChartStyle.ChartType))
			{
				if (XAxis.StringLabelType != StringLabelTypes.Value)
					CheckLabelType(XAxis);
				if (YAxis.StringLabelType != StringLabelTypes.Value)
					CheckLabelType(YAxis);
				if (zAxis.StringLabelType != StringLabelTypes.Value)
					CheckLabelType(zAxis);
			}
		}

		/// <summary>
		///	Call this method when we need to change a stringLabel type of Y-Axis;
		/// </summary>
		/// <param name="stringLabel">
		///	If stringLabel is true then change type into Series otherwise change type into Custom
		/// </param>
		public void SetYAxisLabel(bool stringLabel)
		{
			if (stringLabel)
				YAxis.StringLabelType = StringLabelTypes.Series;
			else
				YAxis.StringLabelType = StringLabelTypes.Custom;

			UpdateAxisLabel();
		}

		/// <summary>
		///	Call this method when we need to change a string label of Y-Axis;
		/// </summary>
		/// <param name="labels">
		///	A array string of user custom labels
		/// </param>
		public void SetYAxisLabel(string[] labels)
		{
			// No relabelling follows, because CheckLabelType leaves Custom labels as given.
			YAxis.StringLabels = labels;
			YAxis.StringLabelType = StringLabelTypes.Custom;
		}


		/// <summary>
		///	Call this method when we need to change a stringLabel type of X-Axis;
		/// </summary>
		/// <param name="stringLabel">
		///	If stringLabel is true then change type into Series otherwise change type into Custom
		/// </param>
		public void SetXAxisLabel(bool stringLabel)
		{
			if (stringLabel)
				XAxis.StringLabelType = StringLabelTypes.Series;
			else
				XAxis.StringLabelType = StringLabelTypes.Custom;

			UpdateAxisLabel();
		}

		/// <summary>
		///	Call this method when we need to change a string label of X-Axis;
		/// </summary>
		/// <param name="labels">
		///	A array string of user custom labels
		/// </param>
		public void SetXAxisLabel(string[] labels)
		{
			XAxis.StringLabels = labels;
			XAxis.StringLabelType = StringLabelTypes.Custom;
		}

		protected void CheckLabelType(Glib.Axis.Axis axis)
		{
			WriteLog(" (BaseChart) CheckLabelType LabelType = " + axis.StringLabelType.ToString());
			// A Category axis takes the category labels and a Series axis the series labels,
			// swapped when DataSeriesInRows is set; any other label type is left untouched. The
			// arrays come from InitializeLabel, which the constructor and BindData run first.
			switch (axis.StringLabelType)
			{
				case StringLabelTypes.Category:
				{
					string[] labels;
					int headerSpace = 0;
					if (ChartDataLayout != null && ChartDataLayout.DataSeriesInRows)
						labels = this.seriesLabels;
					else
						labels = this.categoriesLabels;

					float[] values = new float[labels.Length];
					for (int i = 0; i < values.Length; i++)
					{
						WriteLog(" (BaseChart) CheckLabelType " + i.ToString() +" = " + labels[i]);
						values[i] = i  + headerSpace;
					}

					axis.StringLabels = labels;

					break;
				}	
				case StringLabelTypes.Series:
				{
					string[] labels;
					int headerSpace = 0;
					if (ChartDataLayout != null && ChartDataLayout.DataSeriesInRows)
						labels = this.categoriesLabels;
					else
						labels = this.seriesLabels;

					float[] values = new float[labels.Length];
					for (int i = 0; i < values.Length; i++)
					{
						values[i] = i + headerSpace;
					}

					axis.StringLabels = labels;
					
					break;
				}
			}
		}
		
		protected virtual void InitializeLabel(IValdezoData data)
		{
			WriteLog(" (BaseChart) InitializeLabel");
			int max = 0;
			try
			{
				// With a layout, the DataSeriesInRows flag decides whether the column or the row
				// count sizes the series array.
				if (chartDataLayout != null) 
				{
					if (ChartDataLayout.DataSeriesInRows)
					{
						// get series label
						max = data.GetColumnCount();
						seriesLabels = new String[max];
						for (int i = 0; i < max; i++)
							this.seriesLabels[i] = data.GetRowLabel(i);

						// get category label
						max = data.GetRowCount();
						categoriesLabels = new string[max];
						for (int i = 0; i < max; i++)
							categoriesLabels[i] = data.GetColumnLabel(i);
					}
					else
					{
						// Get SeriesLabel
						max = data.GetRowCount();
						// This array always has room for at least three labels; with two rows the
						// third entry stays null.
						seriesLabels = new string[ (max > 3) ? max:3 ];
						for (int i = 0; i < max; i++)
							seriesLabels[i] = data.GetRowLabel(i);

						// get category label
						max = data.GetColumnCount();
						categoriesLabels = new string[max];
						for (int i = 0; i < max; i++)
							categoriesLabels[i] = data.GetColumnLabel(i);
					}
				}
				else 
				{
					// Get the seriesLabels
					max = data.GetRowCount();
					seriesLabels = new string[max];
					for (int i = 0; i < max; i++) 
						seriesLabels[i] = data.GetRowLabel(i);
				
					// Get the categories labels
					max = data.GetColumnCount();
					categoriesLabels = new string[max];
					for (int i = 0; i < max; i++) 
						categoriesLabels[i] = data.GetColumnLabel(i);
				}
			}
			catch (System.Exception ex)
			{
				// broadcast error
				Graphics g = CreateGraphics();
				string dbgstr = "(BaseChart) Initialize Label \n\n number of Label : " + max.ToString() 
					+ "\n Columns : " + data.GetColumnCount()
					+ "\n Rows : "  + data.GetRowCount()
					+ "\nError message : " + ex.Message.ToString()  
					+ "\n Stack Dump : " + ex.StackTrace.ToString();
				g.DrawString(dbgstr, new Font("Tahoma",10), Brushes.Red, ClientRectangle);
				g.Dispose();
				
				throw new Exception("Get Label Error");
			}

		}

		/// <summary>
		/// Shifts a point right by the depth width and up by the depth height: (100, 50) with depth
		/// (10, 8) becomes (110, 42).
		/// </summary>
		protected virtual PointF DetectDepth(PointF point, SizeF depth)
		{
			PointF	newPoint = new PointF(point.X, point.Y);
			
			newPoint.X += depth.Width;
			newPoint.Y -= depth.Height;
			return newPoint;
		}

		protected virtual PointF DetectDepth(PointF point)
		{
			PointF newPoint = new PointF(point.X, point.Y);
			newPoint.X += BaseChartStyle.Depth.Width;
			newPoint.Y-= BaseChartStyle.Depth.Height;
			return newPoint;
		}

		/// <summary>
		/// Applies half of the style depth: (100, 50) with depth (10, 8) becomes (105, 46).
		/// </summary>
		protected virtual PointF DetectHalfDepth(PointF point)
		{
			PointF newPoint = new PointF(point.X, point.Y);
			newPoint.X += BaseChartStyle.Depth.Width / 2f;
			newPoint.Y -= BaseChartStyle.Depth.Height / 2f;
			return newPoint;
		}

		protected virtual System.Drawing.Color GetStyleColor(int index)
		{
			// Wraps the index around the palette: with 8 colours, series 10 uses colour 2.
			index %= Style.ColorPalette.Palettes.Length;	// Befall to collide out of bounds error
			return System.Drawing.Color.FromArgb(Style.ColorPalette.Alpha, Style.ColorPalette.Palettes[index]);
		}

		// Detect Log
		#region DetectLog

		protected virtual double DetectXLog(double number)
		{
			double converted = number;

			// The logarithm is taken only for a Log scale, a number that is not negative and a
			// base above zero other than one; base 10 turns 1000 into 3, and anything else passes
			// through unchanged. Math.Log of zero with a base above one gives negative infinity.
			if (XAxisStyle.ScaleType == AxisScaleTypes.Log && number >= 0 && XAxisStyle.Logbase > 0 && XAxisStyle.Logbase != 1) 
			{
				converted = Math.Log(number, XAxisStyle.Logbase);
			}

			return converted;
		}

		protected virtual double DetectYLog(double number)
		{
			double converted = number;

			// Same rule as DetectXLog, using the Y axis scale and base.
			if (YAxisStyle.ScaleType == AxisScaleTypes.Log && number >= 0 && YAxisStyle.Logbase > 0 && YAxisStyle.Logbase != 1) 
			{
				converted = Math.Log(number, YAxisStyle.Logbase);
			}

			return converted;
		}

		protected virtual double DetectZLog(double number)
		{
			double converted = number;

			// Same rule as DetectXLog, using the Z axis scale and base.
			if (ZAxisStyle.ScaleType == AxisScaleTypes.Log && number >= 0 && ZAxisStyle.Logbase > 0 && ZAxisStyle.Logbase != 1) 
			{
				converted = Math.Log(number, ZAxisStyle.Logbase);
			}

			return converted;
		}
		
		protected virtual double DetectAdditionalAxisLog(double number, AdditionalAxis additionalAxis)
		{
			double converted = number;

			// Same rule as DetectXLog, using the given additional axis.
			if (additionalAxis.ScaleType == AxisScaleTypes.Log && number >= 0 && additionalAxis.Logbase > 0 && additionalAxis.Logbase != 1) 
			{
				converted = Math.Log(number, additionalAxis.Logbase);
			}

			return converted;
		}
		#endregion

		#endregion

		#region Axis Layout Event

		private void XYZAxis_DataBoundChanged(object sender, DataBoundEventArgs e)
		{
			// In Real3D a restore sets the axis back to the original range, with a non-value Y
			// axis getting 0 to SeriesCount and Z getting its stored ends; otherwise only the
			// sending axis's part of the working range is replaced. Views other than Real3D go to
			// XYAxis_DataBoundChanged.
			WriteLog(" (BaseChart) XYZAxis_DataBoundChanged Name : " + ((Glib.Axis.Axis)sender).Style.Name + "Data :" + e.DataBound.ToString() + e.ScaleType.ToString() + e.AxisType.ToString());
			RectangleF oldDataRange = this.CurrentDataRange;
			
			if (IsReal3D()) 
			{
				if (e.RestoreOriginal)
				{
					if (sender.Equals(XAxis))
						XAxis.SetDataBound(OriginalDataRange);
					if (sender.Equals(YAxis))
					{
						if (e.LabelType == AxisLabelTypes.ValueLabel)
							YAxis.SetDataBound(OriginalDataRange);
						else
							YAxis.SetDataBound(new RectangleF(0, 0, SeriesCount, SeriesCount));
					}
					if (sender.Equals (zAxis))
						zAxis.SetDataBound(OriginalZDataRange.Y, OriginalZDataRange.X);
				}
				else
				{
					if (sender.Equals(XAxis))
						CurrentDataRange = new RectangleF(e.DataBound.Left, oldDataRange.Top, e.DataBound.Width, oldDataRange.Height);
					if (sender.Equals(YAxis))
						CurrentDataRange = new RectangleF(oldDataRange.Left, e.DataBound.Top, oldDataRange.Width, e.DataBound.Height);
					if (sender.Equals(zAxis))
						CurrentZDataRange = new PointF(e.DataBound.Left, e.DataBound.Right);
				}

				DataRangeManager();
			}
			else
			{
				XYAxis_DataBoundChanged(sender, e);
			}
		}

		private void XYAxis_DataBoundChanged(object sender, DataBoundEventArgs e)
		{
			// An X change keeps the vertical part and a Y change keeps the horizontal part: with a
			// working range (0, 0, 10, 100) and an X bound starting at 2 with width 5, the result
			// is (2, 0, 5, 100).
			WriteLog(" (BaseChart) XYAxis_DataBoundChanged " + e.DataBound.ToString());
			RectangleF oldDataRange = this.CurrentDataRange;
			if (e.RestoreOriginal)
			{
				if (sender.Equals(XAxis))
					XAxis.SetDataBound(OriginalDataRange);
				if (sender.Equals(YAxis))
					YAxis.SetDataBound(OriginalDataRange);
			}
			else
			{
				if (sender.Equals(XAxis))
					CurrentDataRange = new RectangleF(e.DataBound.Left, oldDataRange.Top, e.DataBound.Width, oldDataRange.Height);
				if (sender.Equals(YAxis))
					CurrentDataRange = new RectangleF(oldDataRange.Left, e.DataBound.Top, oldDataRange.Width, e.DataBound.Height);
			}

			DataRangeManager();
		}

		/// <summary>
		/// 2D and View3D plots get the rectangle as their world bound; a Real3D plot gets six
		/// values with the depth ends taken from currentZDataRange. DataRangeChanged is raised
		/// either way.
		/// </summary>
		protected virtual void DataRangeManager()
		{
			WriteLog(" (BaseChart) OnDataRangeManager ");
			if (IsView2D()||IsView3D())
				Plot.WorldBound = CurrentDataRange;
			else if (plot is Graphics3D)
				((Graphics3D)Plot).SetWorld3DBound(CurrentDataRange.Left, CurrentDataRange.Right, CurrentDataRange.Top, CurrentDataRange.Bottom, currentZDataRange.X, currentZDataRange.Y);

			OnDataRangeChanged();
		}

		#endregion

		#region Virtual event pre axis handlers (callBack)

		/// <summary>
		/// Default auto ranges return the original ends unchanged, Left and Right for X and Top and
		/// Bottom for Y.
		/// </summary>
		protected virtual PointF XAutoRange(RectangleF originRange, RectangleF currentRange)
		{
			return new PointF(originRange.Left, originRange.Right);
		}

		protected virtual PointF YAutoRange(RectangleF originRange, RectangleF currentRange)
		{
			return new PointF(originRange.Top, originRange.Bottom);
		}

		protected virtual PointF ZAutoRange(PointF originRange, PointF currentRange)
		{
			return new PointF(originRange.X, originRange.Y);
		}

		/// <summary>
		/// Called last in the constructor.
		/// </summary>
		protected virtual void Pre_AxisProperties()
		{
			WriteLog(" ( BaseChart ) Pre_AxisProperties ");
		}
		#endregion

		#region Event Pre transitions

		protected virtual void PreAxis3D()
		{
			WriteLog(" (BaseChart) PreAxis3D");
			// The vertical range becomes the depth range and the working range becomes the
			// original horizontal range by SeriesCount rows starting at 0: original (0, 0, 9, 210)
			// with 3 series gives depth 0 to 210 and working range (0, 0, 9, 3). The original is
			// kept in oldOrigin2DBound for the way back to 2D.
			currentZDataRange = new PointF(originalDataRange.Top, originalDataRange.Bottom);
			originalZDataRange = currentZDataRange;
			
			CurrentDataRange = new RectangleF(originalDataRange.Left, 0, originalDataRange.Width, SeriesCount);

			ZAxis.SetDataBound(CurrentZDataRange.Y, CurrentZDataRange.X);
			this.XAxis.SetDataBound(this.CurrentDataRange);
			this.YAxis.SetDataBound(this.CurrentDataRange);

			// Transition of domain
			oldOrigin2DBound = OriginalDataRange;
			
			PreXAxis3D();
			PreYAxis3D();
			PreZAxis3D();
			
			DataRangeManager();
		}
		protected virtual void PreXAxis3D()
		{
		}
		protected virtual void PreYAxis3D()
		{
		}
		protected virtual void PreZAxis3D()
		{
		}

		/// <summary>
		/// Returns both axes to the original range and pushes the working range into the plot;
		/// BaseChart_PlotChanged calls this when leaving Real3D.
		/// </summary>
		protected virtual void PreAxis2D(RectangleF oldOrigin)
		{
			XAxis.SetDataBound(OriginalDataRange);
			YAxis.SetDataBound(OriginalDataRange);
			
			DataRangeManager();
		}

		#endregion

		#region Event handler for Axis Collection
		protected void OnAdditionalAxisChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region Event Zoom

		private void UpdateScale()
		{
		}

		/// <summary>
		/// Scale types go back to Auto, axes return to the original range, and the scrollbars are
		/// hidden.
		/// </summary>
		protected void ResetFocus()
		{
			XAxisStyle.ScaleType = AxisScaleTypes.Auto;
			YAxisStyle.ScaleType = AxisScaleTypes.Auto;

			YAxis.SetDataBound(OriginalDataRange);
			XAxis.SetDataBound(OriginalDataRange);

			XAxisStyle.ScrollBar.Visible = false;
			YAxisStyle.ScrollBar.Visible = false;
		}

		protected void SetFocusOnAxisX(RectangleF focusBound)
		{
			if (!IsReal3D(BaseChartStyle.View))
			{
			// Bounds are truncated to integers and the scrollbar page is the span, at least 2:
			// focus 3.7 to 9.2 gives left 3, right 9, LargeChange 6 and Value 3, and setting Value
			// lets BaseChart_X_ScrollBarValueChanged zoom the X axis.
			int left = (int)focusBound.Left;
			int right = (int)focusBound.Right;

			MDebug.Log(" ( BaseChart ) Set X - Axis Focus from " + left.ToString() + " To " + right.ToString() );
			XAxisStyle.ScrollBar.Visible = true;

			if ((right - left) > 2)
				XAxisStyle.ScrollBar.LargeChange = (right - left);
			else
				XAxisStyle.ScrollBar.LargeChange = 2;

			XAxisStyle.ScrollBar.Value = left;
			}
		}

		protected void SetFocusOnAxisY(RectangleF focusBound)
		{
			if (!IsReal3D(BaseChartStyle.View))
			{
			// Top and Bottom are truncated; LargeChange is Top minus Bottom when that is above 2
			// and otherwise 2, and Value is set to Bottom.
			int left = (int)focusBound.Top;
			int right = (int)focusBound.Bottom;

			YAxisStyle.ScrollBar.Visible = true;
			
			MDebug.Log(" ( BaseChart ) Set Y - Axis Focus from " + right.ToString() + " To " + left.ToString() );
			if ((left - right) > 2)
				YAxisStyle.ScrollBar.LargeChange = (left - right);
			else
				YAxisStyle.ScrollBar.LargeChange = 2;

			YAxisStyle.ScrollBar.Value = right;
			}
		}

		#endregion

		#region Line Series

		protected System.Drawing.Pen SetSeriesPen(LineSeriesStyle style, Color color)
		{
			// The caller owns the returned pen and must dispose it.
			Pen pen = new System.Drawing.Pen(color, style.Thickness);
			pen.EndCap = style.EndCapStyle;
			pen.DashStyle = style.DashStyle;
			pen.LineJoin = style.LineJoin;

			return pen;
		}

		#endregion

		#region Series Marker
		
		protected Marker SetSeriesMarker(MarkerProperties marker)
		{
			// The marker keeps the given properties object itself.
			Marker m = MarkerFactory.MakeMarker(marker.MarkerType);
			m.markerProperties = marker;
			return m;
		}

		protected Marker SetSeriesMarker(MarkerType markerType)
		{
			Marker m = MarkerFactory.MakeMarker(markerType);
			m.markerProperties = new MarkerProperties();

			return m;
		}

		protected System.Drawing.Size SetMarkerSize(System.Drawing.SizeF input, float factor)
		{
			// Marker size scales with the larger side of the laid-out area: size 4 with factor
			// 0.0025 on a 400 by 300 area gives 4 pixels. Each read of DrawableArea reruns layout.
			return new Size((int)(input.Width * factor * Math.Max(DrawableArea.Width, DrawableArea.Height)), (int)(input.Height * factor * Math.Max(DrawableArea.Width, DrawableArea.Height)));
		}

		protected System.Drawing.Size SetMarkerSize(float input, float factor)
		{
			return new Size((int)(input * factor * Math.Max(DrawableArea.Width, DrawableArea.Height)), (int)(input * factor * Math.Max(DrawableArea.Width, DrawableArea.Height)));
		}
		
		#endregion

		#region Data Point Label

		protected virtual void OnDrawDataPoint(Graphics g, DataPointLabelStyle style)
		{
			DataPointLabel.DrawDataPoint(g, Plot, BaseChartStyle.DataPointLabel);
		}
		
		/// <summary>
		/// Stacked values add rows 0 to r in the same column, so column values 2, 3 and 4 put row 2
		/// at 9. In 2D the point sits at column c and the summed value; in Real3D the row is
		/// centred by adding 0.5 and the sum goes on Z. The last value is the share of dataMax[c]
		/// in percent, and a zero maximum gives infinity or NaN from float division. columns is
		/// indexed by row and rows by column.
		/// </summary>
		protected virtual void AddDataPoint(float[,] data, float[] dataMax, string[] columns, string[] rows, bool stacked)
		{
			WriteLog(" ( BaseChart ) AddDataPoint(float[,] data, float[] dataMax... ::: Stacked = "  + stacked.ToString());
			if (data == null) 
				return;

			float sum = 0;
			int row = data.GetLength(0);
			int col = data.GetLength(1);
			bool view3D = IsReal3D();

			PointF	dataPointF;
			Point3DF dataPoint3DF = Point3DF.Empty;

			for (int r = 0; r < row; r++) 
			{
				for (int c = 0; c < col; c++) 
				{
					sum = 0;
					if (stacked)
					{
						for (int z = 0; z <= r; z++)
							sum += data[z, c];
					}
					else 
						sum = data[r, c];

					if (view3D) 
					{
						dataPoint3DF.X = (float)XAxis.MapValue(c);
						dataPoint3DF.Y = (float)YAxis.MapValue(r) + (0.5f);	// Center Point : 0.5f
						dataPoint3DF.Z = (float)ZAxis.MapValue(sum);
                        DataPointLabel.Add(new DataPoint(dataPoint3DF, dataPoint3DF, columns[r], r, rows[c], c, data[r, c], (data[r, c] / dataMax[c] * 100)));
					}
					else 
					{
						dataPointF = new PointF((float)XAxis.MapValue(c), (float)YAxis.MapValue(sum));
						DataPointLabel.Add(new DataPoint(dataPointF, dataPointF, columns[r], r, rows[c], c, data[r, c], (data[r, c] / dataMax[c] * 100)));
					}
				}
			}
		}

		/// <summary>
		/// Same stacking as AddDataPoint, but the sum goes on X and the column index on Y (on Z in
		/// Real3D), and the raw value is stored in the percentage slot as well.
		/// </summary>
		protected virtual void AddHorizontalDataPoint(float[,] data, string[] columns, string[] rows, bool stacked)
		{
			if (data == null) 
				return;

			float sum = 0;
			int row = data.GetLength(0);
			int col = data.GetLength(1);
			bool view3D = IsReal3D();

			PointF dataPointF = PointF.Empty;
			Point3DF dataPoint3DF = Point3DF.Empty;

			for (int r = 0; r < row; r++) 
			{
				for (int c = 0; c < col; c++) 
				{
					sum = 0;
					if (stacked)
					{
						for (int z = 0; z <= r; z++)
							sum += data[z, c];
					}
					else 
						sum = data[r, c];

					if (view3D) 
					{
						dataPoint3DF.X = (float)XAxis.MapValue(sum);
						dataPoint3DF.Y = (float)YAxis.MapValue(r) + (0.5f);	// Center Point : 0.5f
						dataPoint3DF.Z = (float)ZAxis.MapValue(c);
						DataPointLabel.Add(new DataPoint(dataPoint3DF, dataPoint3DF, columns[r], r, rows[c], c, data[r, c], data[r, c]));
					}
					else 
					{
						dataPointF.X = (float)XAxis.MapValue(sum);
						dataPointF.Y = (float)YAxis.MapValue(c);
						DataPointLabel.Add(new DataPoint(dataPointF, dataPointF, columns[r], r, rows[c], c, data[r, c], data[r, c]));
					}
				}
			}
		}

		#endregion

		#region Event ToolTip

		private void InitializeToolTip()
		{
			WriteLog(" (BaseChart) InitializeToolTip");

			tooltip = new ToolTip();

			// The hit-test list is created here as well, so the tooltip and mouse handling never
			// see a null list.
			tooltip.Control = this;
			chartHitTest = new HitTest();
		}

		private void UpdateToolTip()
		{
			// Update ToolTip if Requried
			if (tooltip.Active || this.ToolTip.HighLightDataPoint)
			{
				if (this.Site == null || !this.Site.DesignMode)
				{
					tooltip.Clear();
					tooltip.AddRange(chartHitTest.ToArray());
				}
			}
		}

		protected internal void UpdateToolTip(System.Drawing.RectangleF rec, int col, int row)
		{
			DataPoint dataPoint;
			HitTestInfo hti = new HitTestInfo();

			// A region is registered only when DataPointLabel already holds a point for this
			// column and row, so AddDataPoint must run before rendering calls these overloads.
			dataPoint = DataPointLabel.GetDataPoint(col, row);
			if (!dataPoint.IsEmpty)
			{
				hti.SetRegion(rec);
				hti.ColumnNumber = dataPoint.ColumnNumber;
				hti.RowNumber = dataPoint.RowNumber;
				hti.ColumnLabel = dataPoint.ColumnLabel;
				hti.RowLabel = dataPoint.RowLabel;
				hti.Value = dataPoint.Value;

				ChartHitTest.Add(hti);
			}
		}
		protected internal void UpdateToolTip(System.Drawing.PointF[] polygon, int col, int row)
		{
			DataPoint dataPoint;
			HitTestInfo hti = new HitTestInfo();

			dataPoint = DataPointLabel.GetDataPoint(col, row);
			if (!dataPoint.IsEmpty)
			{
				hti.SetRegion(polygon);
				hti.ColumnNumber = dataPoint.ColumnNumber;
				hti.RowNumber = dataPoint.RowNumber;
				hti.ColumnLabel = dataPoint.ColumnLabel;
				hti.RowLabel = dataPoint.RowLabel;
				hti.Value = dataPoint.Value;

				ChartHitTest.Add(hti);
			}
		}
		protected internal void UpdateToolTip(System.Drawing.Drawing2D.GraphicsPath gp, int col, int row)
		{
			DataPoint dataPoint;
			HitTestInfo hti = new HitTestInfo(gp);
		
			dataPoint = DataPointLabel.GetDataPoint(col, row);
			if (!dataPoint.IsEmpty)
			{
				hti.ColumnNumber = dataPoint.ColumnNumber;
				hti.RowNumber = dataPoint.RowNumber;
				hti.ColumnLabel = dataPoint.ColumnLabel;
				hti.RowLabel = dataPoint.RowLabel;
				hti.Value = dataPoint.Value;
			
				ChartHitTest.Add(hti);
			}
		}
		protected internal void UpdateToolTip(System.Drawing.Drawing2D.GraphicsPath gp, int col, int row, bool useLabel)
		{
			DataPoint dataPoint;
			HitTestInfo hti = new HitTestInfo(gp);
	
			dataPoint = DataPointLabel.GetDataPoint(col, row);
			if (!dataPoint.IsEmpty)
			{
				hti.ColumnNumber = dataPoint.ColumnNumber;
				hti.RowNumber = dataPoint.RowNumber;
				hti.ColumnLabel = dataPoint.ColumnLabel;
				hti.RowLabel = dataPoint.RowLabel;
				hti.Value = dataPoint.Value;

				// Only this overload copies the data point's own label into the hit region.
				if (useLabel)
					hti.Label = dataPoint.Label;
			
				ChartHitTest.Add(hti);
			}
		}

		#endregion

		#region Legend Event
		
		/// <summary>
		///	this function tells whether a handler is subscribed to the <c> PrimaryLegendRequestData </c> event
		/// </summary>
		/// <returns>
		/// True if a handler is subscribed otherwise false.
		/// </returns>
		public bool BindedLegendEvent()
		{
			if (PrimaryLegendRequestData == null)
				return false;
			
			return true;
		}

		public LegendItemsEventArgs GetLegendItems(int number)
		{
			// 0 asks for the primary legend items, 1 for the secondary ones, and any other number
			// returns null.
			if (number == 0)
				return GetPrimaryLegendItems();
			if (number == 1)
				return GetSecondaryLegendItems();

			return null;
		}
		
		/// <summary>
		/// The base class has no legend items; chart types that have legends override these.
		/// </summary>
		protected virtual LegendItemsEventArgs GetPrimaryLegendItems()
		{
			WriteLog(" ( BaseChart ) GetPrimaryLegendItems ");
			return null;
		}

		protected virtual LegendItemsEventArgs GetSecondaryLegendItems()
		{
			WriteLog(" ( BaseChart ) GetSecondaryLegendItems ");
			return null;
		}
		
		internal void BaseChart_LegendChanged(EventArgs e)
		{
			if (LegendStyleChanged != null) LegendStyleChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Raises both legend request events, each carrying the current items.
		/// </summary>
		public void InvalidateLegend()
		{
			OnPrimaryLegendVisibleChanged(null, EventArgs.Empty);
			OnSecondaryLegendVisibleChanged(null, EventArgs.Empty);
		}
		
		public void OnPrimaryLegendVisibleChanged(object sender, EventArgs e)
		{
			WriteLog(" ( BaseChart ) OnPrimaryLegendVisibleChanged ");
			OnPrimaryLegendRequestData(GetPrimaryLegendItems());
		}

		public void OnSecondaryLegendVisibleChanged(object sender, EventArgs e)
		{
			WriteLog(" ( BaseChart ) OnSecondaryLegendVisibleChanged ");
			OnSecondaryLegendRequestData(GetSecondaryLegendItems());
		}

		protected virtual void OnPrimaryLegendRequestData(LegendItemsEventArgs liea)
		{
			WriteLog(" ( BaseChart ) OnPrimaryLegendRequestData ");
			if (PrimaryLegendRequestData != null) PrimaryLegendRequestData(this, liea);
		}

		protected virtual void OnSecondaryLegendRequestData(LegendItemsEventArgs liea)
		{
			WriteLog(" ( BaseChart ) OnSecondaryLegendRequestData ");
			if (SecondaryLegendRequestData != null) SecondaryLegendRequestData(this, liea);
		}

		#endregion

		#region Example Series

		// Line Series Paint
		protected void Draw2DLineSeries(Graphics g, LineProperties prop, int numofSeries, PointF[] pts, InternalConnectedStyle[] connectedStyles)
		{
			Pen pen = new Pen(BaseChartStyle.ForeColor, prop.Thickness);
			Color color = BaseChartStyle.ForeColor;
			Size markerSize = new Size(0, 0);
			// The cast gives null when the plot is not a Graphics2D, so this method works only in
			// 2D views. Pen settings come from the properties, are replaced per series when Series
			// is set, and the colour comes from the palette unless OutLineSameColor is on.
			Graphics2D graph2D = Plot as Graphics2D;
			
			pen.EndCap = prop.EndCapStyle;
			pen.DashStyle = prop.DashStyle;
			pen.LineJoin = prop.LineJoin;
			
			if (prop.Series)
			{
				pen.EndCap			= prop.SeriesStyle[numofSeries].EndCapStyle;
				pen.DashStyle		= prop.SeriesStyle[numofSeries].DashStyle;
				pen.LineJoin		= prop.SeriesStyle[numofSeries].LineJoin;
				pen.Width			= prop.SeriesStyle[numofSeries].Thickness;
			}
			if (!BaseChartStyle.OutLineSameColor)
				pen.Color = color = GetStyleColor(numofSeries);
			
			
			// In per-series mode only visible series are drawn; without per-series styles the line
			// is always drawn.
			if (prop.Series && prop.SeriesStyle[numofSeries].Visible)
			{
				if (prop.LineSeriesType == LineSeriesType.StepLine)
					graph2D.DrawStepLines(g, pen, pts);
				else if (prop.LineSeriesType == LineSeriesType.Line)
					graph2D.DrawLines(g, pen, pts, connectedStyles);
				else 
					graph2D.DrawCurve(g, pen, pts, prop.Tension/100); // x / 100 because x in range 0 to 1
			}
			else if (!prop.Series)
			{
				if (prop.LineSeriesType == LineSeriesType.StepLine)
					graph2D.DrawStepLines(g, pen, pts);
				else if (prop.LineSeriesType == LineSeriesType.Line)
					graph2D.DrawLines(g, pen, pts, connectedStyles);
				else 
					graph2D.DrawCurve(g, pen, pts, prop.Tension/100); // x / 100 because x in range 0 to 1
			}


			Marker m;
			// The last point gets no marker unless the end cap is Flat. With MultiMarker the
			// marker type cycles through the enum names by series: with 5 types, series 7 gets
			// type 2.
			if (BaseChartStyle.Marker)
			{
				string[] marker = Enum.GetNames(typeof(MarkerType));
				if (prop.Series)
				{
					m = SetSeriesMarker(prop.SeriesStyle[numofSeries].MarkerType);
					markerSize = SetMarkerSize((float)prop.SeriesStyle[numofSeries].MarkerSize, 0.0025f);

					for (int z = 0; z < pts.Length; z++)
						if (z != (pts.Length - 1) || prop.EndCapStyle == LineCap.Flat)
							m.Draw(g, markerSize, Point.Round(pts[z]), color);
				}
				else
				{
					if (prop.MultiMarker)
					{
						m = SetSeriesMarker((MarkerType)Enum.Parse(typeof(MarkerType), marker[numofSeries % marker.Length]));
						m.markerProperties = BaseChartStyle.MarkerProperties;
					}
					else
					m = SetSeriesMarker(BaseChartStyle.MarkerProperties);

					markerSize = SetMarkerSize((float)m.markerProperties.MarkerSize.Width, 0.0025f);
						
					for (int i = 0; i < pts.Length; i++)
						if (i != (pts.Length - 1) || prop.EndCapStyle == LineCap.Flat)
							m.Draw(g, markerSize, Point.Round(pts[i]), color);

				}
			}
			
			pen.Dispose();
		}

		protected void Draw3DCurveSeries(Graphics g, Graphics3D plot, System.Drawing.Color fillColor, System.Drawing.Color edgeColor, Point3DF[] points, float tension, float lineWidth, int col, int row)
		{
			// The curve is drawn as a 3D object and its projected outline becomes the hit region
			// for this column and row.
			Object3D rc = new BezierCurve(points, row, 10, lineWidth, tension);
			rc.EdgeColor = edgeColor;
			rc.FillColor = fillColor;

			plot.DrawObject3D(g, rc, this.Style.ColorPalette.Wireframe);
			UpdateToolTip(plot.GetObject3DPath(rc), col, row);
		}

		protected void Draw3DLine(Graphics g, Graphics3D plot, System.Drawing.Color fillColor, System.Drawing.Color edgeColor, Point3DF pt1, Point3DF pt2, float tickness, float lineWidth, int col, int row)
		{
			// The line is placed inside its row slot: with pt1.Y = 2 and width 0.3, pt2.Y becomes
			// 2.3 and pt1.Y becomes 2.7.
			pt2.Y = pt1.Y + lineWidth;
			pt1.Y += 1 - lineWidth;

			Object3D rc = new Line3D(pt1, pt2, tickness);
			rc.EdgeColor = edgeColor;
			rc.FillColor = fillColor;

			plot.DrawObject3D(g, rc, this.Style.ColorPalette.Wireframe);
			UpdateToolTip(plot.GetObject3DPath(rc), col, row);
		}

		protected void Draw3DLineStep(Graphics g, Graphics3D plot, System.Drawing.Color fillColor, System.Drawing.Color edgeColor, Point3DF pt1, Point3DF pt2, float tickness, float lineWidth, int col, int row)
		{
			pt2.Y = pt1.Y + lineWidth;
			pt1.Y += 1 - lineWidth;
			// Two segments make the step: pt1 to pt3 (pt2's X and Y at pt1's depth), then pt3
			// moved back to pt1's Y and on to pt2; both outlines join into one hit region.
			Point3DF pt3 = new Point3DF(pt2.X, pt2.Y, pt1.Z);

			GraphicsPath gp = new GraphicsPath();

			Object3D rc = new Line3D(pt1, pt3, tickness);
			rc.EdgeColor = edgeColor;
			rc.FillColor = fillColor;

			plot.DrawObject3D(g, rc, this.Style.ColorPalette.Wireframe);
			gp.AddPath(plot.GetObject3DPath(rc), true);

			pt3.Y = pt1.Y;
			rc = new Line3D(pt3, pt2, tickness);
			rc.EdgeColor = edgeColor;
			rc.FillColor = fillColor;

			plot.DrawObject3D(g, rc, this.Style.ColorPalette.Wireframe);
			gp.AddPath(plot.GetObject3DPath(rc), true);

			UpdateToolTip(gp, col, row);
		}

		protected void Draw2DCylinderShadow(Graphics g, RectangleF bound, bool vertical)
		{
			// Vertical bars use a -180 degree gradient and horizontal ones -90; the bell shape
			// puts the full white peak at 70% of the way across.
			float linearDegree = -180;
			if (!vertical) linearDegree = -90;

			
			LinearGradientBrush	lgb = new LinearGradientBrush(bound, Color.FromArgb(100, Color.Gray), Color.FromArgb(100, Color.White), linearDegree);
			lgb.SetSigmaBellShape(0.7f);

			g.FillRectangle(lgb, bound);
			lgb.Dispose();
		}

		protected virtual void CheckBackColorViewer(ChartViews view)
		{
			// Switching to View3D turns a transparent solid-colour background silver, and
			// switching to View2D turns silver back to transparent; web mode edits the web fill
			// object, desktop mode the other one, and Real3D changes neither.
			if (view == ChartViews.View3D) 
			{
				if (this.isNotIgnorChartType(BaseChartStyle.ChartType)) 
				{
					if (WebMode) 
					{
						if (BaseChartStyle.BackgroundObject.FillObjectWeb.BackColor == Color.Transparent && 
							BaseChartStyle.BackgroundObject.FillStyle == Valdezo.Elements.Background.FillStyle.Color) 
						{
							BaseChartStyle.BackgroundObject.FillObjectWeb.BackColor = Color.Silver;
						}
					}
					else 
					{
						if (BaseChartStyle.BackgroundObject.FillObject.BackColor == Color.Transparent && 
							BaseChartStyle.BackgroundObject.FillStyle == Valdezo.Elements.Background.FillStyle.Color) 
						{
							BaseChartStyle.BackgroundObject.FillObject.BackColor = Color.Silver;
						}
					}
				}
			}
			else if (view == ChartViews.View2D) 
			{
				if (WebMode) 
				{
					if (BaseChartStyle.BackgroundObject.FillObjectWeb.BackColor == Color.Silver &&
						BaseChartStyle.BackgroundObject.FillStyle == Valdezo.Elements.Background.FillStyle.Color )
						BaseChartStyle.BackgroundObject.FillObjectWeb.BackColor = Color.Transparent;
				}
				else 
				{
					if (BaseChartStyle.BackgroundObject.FillObject.BackColor == Color.Silver &&
						BaseChartStyle.BackgroundObject.FillStyle == Valdezo.Elements.Background.FillStyle.Color )
					BaseChartStyle.BackgroundObject.FillObject.BackColor = Color.Transparent;
				}
			}
		}

		#endregion

		#region Event Handler

		#region KeyBoard

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			ChartKeyDown(e);
		}
		
		internal void ChartKeyDown(KeyEventArgs e)
		{
			// Keys are ignored between BeginInit and EndInit.
			if (InitState) return;
			KeyboardCheck3DRotate(e);
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			ChartKeyUp(e);
		}
		
		internal void ChartKeyUp(KeyEventArgs e)
		{
			if (InitState) return;
			KeyboardReset();
		}

		#endregion

		#region Key - shortcut method

		private void KeyboardCheck3DRotate(KeyEventArgs e)
		{
			if (this.IsReal3D(BaseChartStyle.View))
			{
				// In Real3D the configured key, or any Alt press when the configured key is Alt,
				// puts the chart into Hold; any key release ends it.
				if ((real3DView.KeyControl == Keys.Alt && e.Alt) || real3DView.KeyControl == e.KeyCode)
				{
					if (keyState == KeyState.Normal)
						keyState = KeyState.Hold;
				}
			}
		}

		private void KeyboardReset()
		{
			keyState = KeyState.Normal;
		}

		#endregion

		#region Mouse Down / Up Event ( Key Action Support )
		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			ChartMouseDown(e);
		}

		internal void ChartMouseDown(MouseEventArgs e)
		{
			// Ignored when the control is sited in a designer.
			if (ChartDesignMode) return;

			if (e.Button == MouseButtons.Left)
			{
				// Rotate 3D
				MouseRotate3D(e);

				if (!WebMode)
				{
					// Each helper reports whether it changed something; the chart repaints and
					// raises Validated only when at least one did. Hit testing runs only when
					// DataPointClicked has subscribers, and the tooltip acts only when the guide
					// line did not take the click and no rotation drag is active.
					bool hDirty = false;
					bool vDirty = false;
					bool cDirty = false;

					if (XAxisStyle.ScrollBar.Visible)
						hDirty = XAxisStyle.ScrollBar.MouseDown(this, e);
					if (YAxisStyle.ScrollBar.Visible)
						vDirty = YAxisStyle.ScrollBar.MouseDown(this, e);

					RectangleF bound = this.InternalDrawableArea;
					if (bound.Contains(e.X, e.Y))
					{
						if (BaseChartStyle.Focus.X || BaseChartStyle.Focus.Y)
							cDirty = GuideLine.MouseDown(this, e);
					}

					if (DataPointClicked != null)
						HitTest(e.X, e.Y);

					if (ToolTip.Active || ToolTip.HighLightDataPoint)
						if (!cDirty && mouseState == MouseState.Normal)
							ToolTip.MouseAction(this, e);

					if (IsDirty(hDirty, vDirty, cDirty))
					{
						Invalidate();
						OnValidated(EventArgs.Empty);
					}
				}
			}
			else if (e.Button == MouseButtons.Right)
			{
				// A right click drops any zoom, except in Real3D.
				if (!IsReal3D())
					ResetFocus();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			ChartMouseMove(e);
		}
		
		internal void ChartMouseMove(MouseEventArgs e)
		{
			if (ChartDesignMode) return;

			// A left drag drives 3D rotation; the rest of the mouse handling is skipped in web
			// mode.
			if (e.Button == MouseButtons.Left)
			{
				MouseRotate3D(e);
			}

			bool hDirty = false;
			bool vDirty = false;
			bool cDirty = false;

			// Web Mode force remove Interactive Acction
			if (!WebMode)
			{

			if (XAxisStyle.ScrollBar.Visible)
				hDirty = XAxisStyle.ScrollBar.MouseMove(this, e);
			if (YAxisStyle.ScrollBar.Visible)
				vDirty = YAxisStyle.ScrollBar.MouseMove(this, e);

			cDirty = GuideLine.MouseMove(this, e);

			if (ToolTip.Active || ToolTip.HighLightDataPoint)
				if (!cDirty && mouseState == MouseState.Normal)
					ToolTip.MouseAction(this, e);

			if (IsDirty(hDirty, vDirty, cDirty))
				Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			ChartMouseUp(e);
		}
		
		internal void ChartMouseUp(MouseEventArgs e)
		{
			if (this.DesignMode) return;
			
			// Releasing the button always ends a rotation drag.
			MouseReset();	

			bool hDirty = false;
			bool vDirty = false;
			bool cDirty = false;

			// Web Mode force remove Interactive Acction
			if (!WebMode)
			{

			if (XAxisStyle.ScrollBar.Visible)
				hDirty = XAxisStyle.ScrollBar.MouseUp(this, e);
			if (YAxisStyle.ScrollBar.Visible)
				vDirty = YAxisStyle.ScrollBar.MouseUp(this, e);

			cDirty = GuideLine.MouseUp(this, e);

			if (IsDirty(hDirty, vDirty, cDirty))
				Invalidate();
			}
		}

		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);
			if (DesignMode) return;
			MouseRotate3D(e);
		}

		internal void ChartMouseWheel(MouseEventArgs e)
		{
			if (DesignMode) return;
			MouseRotate3D(e);
		}

		/// <summary>
		/// True as soon as any flag is set; no flags gives false.
		/// </summary>
		private bool IsDirty(params bool[] flags)
		{
			for (int i = 0; i < flags.Length; i++)
				if (flags[i])
					return true;

			return false;
		}

		private void MouseRotate3D(MouseEventArgs e)
		{
			// The first call while Hold is set starts a drag at the pointer. Later calls zoom by
			// one step per wheel direction, or otherwise set each angle to the pointer's offset
			// from the start modulo 180: starting at x 100, the pointer at 350 gives 250 % 180 =
			// 70, and at 0 gives -100.
			if (keyState == KeyState.Hold && mouseState != MouseState.Track)
			{
				mouseState = MouseState.Track;
				startRotatedCenter = new Point(e.X, e.Y);
			}
			else if (keyState == KeyState.Hold && mouseState == MouseState.Track)
			{
				if (e.Delta < 0)
					this.Real3DView.Zoom--;
				else if (e.Delta > 0)
					this.Real3DView.Zoom++;
				else
				{
					this.Real3DView.Horizontal_Rotate = (e.X - startRotatedCenter.X) % 180;
					this.Real3DView.Vertical_Rotate = (e.Y - startRotatedCenter.Y) % 180;
				}
			}
		}

		private void MouseReset()
		{
			mouseState = MouseState.Normal;
		}

		#endregion

		#region Event handler for Axis

		/// <summary>
		/// Any axis change repaints the chart.
		/// </summary>
		private void XAxisInvalidated(object sender, EventArgs e)
		{
			Invalidate();
		}
		private void YAxisInvalidated(object sender, EventArgs e)
		{
			Invalidate();
		}
		private void ZAxisInvalidated(object sender, EventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region Event DataPointLabel

		protected virtual void OnDataPointVisibleChanged(object sender, EventArgs e)
		{
			WriteLog(" (BaseChart) OnDataPointVisibleChanged ");
			
		}

		#endregion

		#region Event DataRange

		protected virtual void OnDataRangeChanged()
		{
			WriteLog(" (BaseChart) Fire OnDataRangeChanged ");
			if (DataRangeChanged != null) DataRangeChanged(this, EventArgs.Empty);
		}
		
		#endregion

		#region Event Guide Line

		private void BaseChart_GuideLineResetChanged(object sender, EventArgs e)
		{
			WriteLog(" ( BaseChart ) GuideLine Reset");
			ResetFocus();
		}

		private void BaseChart_GuidLineStyleChanged(object sender, EventArgs e)
		{
			// The sender becomes the stored guide line without binding its events again.
			guideLine = (GuideLine)sender;
			Invalidate();
		}

		private void BaseChart_GuideLineFocusChanged(object sender, GuideLineEventArgs gle)
		{
			// The guide line's world value becomes the scrollbar focus on whichever axes the style
			// allows.
			if (BaseChartStyle.Focus.X)
				SetFocusOnAxisX(gle.WorldValue);
			
			if (BaseChartStyle.Focus.Y)
				SetFocusOnAxisY(gle.WorldValue);
		}

		#endregion

		#region event Style

		protected virtual void BaseChart_PaletteValueChanged(object sender, EventArgs e)
		{
			Invalidate();
		}
	
		public virtual void BaseChart_PaletteChanged(object sender, EventArgs e)
		{
			// The sender becomes the chart style, then legends and chart are refreshed.
			Style = (ElementStyle)sender;
			InvalidateLegend();
			Invalidate();
		}

		private void BaseChart_StyleChanged(object sender, EventArgs e)
		{
			MDebug.Log("( BaseChart ) ChartStyle Changed");
			InvalidateLegend();
			Invalidate();

			// Subscribers hear about the change after the repaint has been requested.
			if (ElementStyleChanged != null) ElementStyleChanged(this, e);
		}

		private void BaseChart_PlotChanged(object sender, EventArgs e)
		{
			WriteLog(" (BaseChart) BaseChart_PlotChanged ");
			// Without a plot there is nothing to swap; the next read of Plot builds one for the
			// new view.
			if (this.plot == null) return;
			switch (BaseChartStyle.View)
			{
				case ChartViews.View2D:
					if (plot.GetType() != typeof(Graphics2D))
					{
						// Leaving Real3D first returns the axes to the 2D range. View2D and View3D
						// share Graphics2D, so switching between them keeps the plot and only
						// adjusts the background colour.
						if (plot.GetType() == typeof(Graphics3D))
							PreAxis2D(oldOrigin2DBound);

						Plot = new Graphics2D(Rectangle.Round(DrawableArea));
						UpdateViewport();
						Plot.WorldBound = this.CurrentDataRange;
						((Graphics2D)Plot).Transform = GraphicsUtil.ViewTransformMatrix2D(0, 0, new PointF(0,0), 0);
					}
					CheckBackColorViewer(ChartViews.View2D);
					break;
				case ChartViews.View3D:
					if (plot.GetType() != typeof(Graphics2D))
					{
						if (plot.GetType() == typeof(Graphics3D))
							PreAxis2D(oldOrigin2DBound);

						plot = new Graphics2D(Rectangle.Round(DrawableArea));
						UpdateViewport();
						plot.WorldBound = this.CurrentDataRange;
						((Graphics2D)Plot).Transform = GraphicsUtil.ViewTransformMatrix2D(0, 0, new PointF(0,0), 0);
					}
					CheckBackColorViewer(ChartViews.View3D);
					break;
				case ChartViews.Real3D:
					if (plot.GetType() != typeof(Graphics3D))
					{
						// Entering Real3D builds the 3D plot with the current rotation and
						// switches the ranges with PreAxis3D.
						plot = new Graphics3D(Rectangle.Round(DrawableArea));
					
						((Graphics3D)plot).Transform = GraphicsUtil.ViewTransformMatrix3D(Coordinate.Spherical, GraphicsUtil.ToRadians(real3DView.Horizontal_Rotate), 
							GraphicsUtil.ToRadians(180 - real3DView.Vertical_Rotate), real3DView.z, real3DLength, real3DView.RealCamera);
						((Graphics3D)plot).FixBound = true;
				
						PreAxis3D();
					}
					CheckBackColorViewer(ChartViews.Real3D);
					break;
				default:
					if (plot.GetType() != typeof(Graphics2D))
					{
						plot = new Graphics2D(Rectangle.Round(DrawableArea));
						plot.WorldBound = this.CurrentDataRange;
						((Graphics2D)Plot).Transform = GraphicsUtil.ViewTransformMatrix2D(0, 0, new PointF(0,0), 0);
					}
					break;
			} // End Switch

			// The view event and repaint happen on every style plot change, even when the plot was
			// kept.
			OnChartViewChanged(new ChartViewEventArgs(BaseChartStyle.View));
			Invalidate();
		}

		protected virtual void BaseChart_X_ScrollBarVisibleChanged(object sender, EventArgs e)
		{
			// Limits come from the original range with Right rounded up and one unit added unless
			// FitBorder: Left 0 and Right 9.2 without FitBorder give 0 to 11, with a page of 3.
			if (XAxisStyle.ScrollBar.Visible)
			{
				int sum = 0;
				if (!XAxisStyle.FitBorder)
					sum = 1;

				XAxisStyle.ScrollBar.Minimum = (int)OriginalDataRange.Left;
				XAxisStyle.ScrollBar.Maximum = (int)Math.Ceiling(OriginalDataRange.Right) + sum;
				XAxisStyle.ScrollBar.LargeChange = 3;
			}
		}
		protected virtual void BaseChart_Y_ScrollBarVisibleChanged(object sender, EventArgs e)
		{
			if (YAxisStyle.ScrollBar.Visible)
			{
				int sum = 0;
				if (!YAxisStyle.FitBorder)
					sum = 1;

				YAxisStyle.ScrollBar.Minimum = (int)OriginalDataRange.Top;
				YAxisStyle.ScrollBar.Maximum = (int)Math.Ceiling(OriginalDataRange.Bottom) + sum;
				YAxisStyle.ScrollBar.LargeChange = 3;
			}
		}

		protected virtual void BaseChart_X_ScrollBarResetChanged(object sender, EventArgs e)
		{
			// Hides the bar, restores its limits and value, and gives the axis the original range
			// again.
			XAxisStyle.ScrollBar.Visible = false;
			XAxisStyle.ScrollBar.Minimum = (int)OriginalDataRange.Left;
			XAxisStyle.ScrollBar.Maximum = (int)Math.Ceiling(OriginalDataRange.Right);
			XAxisStyle.ScrollBar.LargeChange = 2;
			XAxisStyle.ScrollBar.Value = 0;

			XAxis.SetAxisDataRange(OriginalDataRange.Left, OriginalDataRange.Right);
		}
		protected virtual void BaseChart_Y_ScrollBarResetChanged(object sender, EventArgs e)
		{
			YAxisStyle.ScrollBar.Visible = false;
			YAxisStyle.ScrollBar.Minimum = (int)OriginalDataRange.Top;
			YAxisStyle.ScrollBar.Maximum = (int)Math.Ceiling(OriginalDataRange.Bottom);
			YAxisStyle.ScrollBar.LargeChange = 3;
			YAxisStyle.ScrollBar.Value = 0;

			YAxis.SetAxisDataRange(OriginalDataRange.Top, OriginalDataRange.Bottom);
		}

		protected virtual void BaseChart_X_ScrollBarValueChanged(object sender, EventArgs e)
		{
			// The visible range runs from the bar value to value plus 1.5 pages, capped at the
			// original end (plus one without FitBorder): value 3, page 6 and Right 9 without
			// FitBorder give 3 + 9 = 12, capped to 10. A value below the original start falls back
			// to the working range start.
			float min = XAxisStyle.ScrollBar.Value;
			if (min < OriginalDataRange.Left) 
				min = currentDataRange.Left;

			int sum = 0;
			if (!XAxisStyle.FitBorder)
				sum = 1;

			float max;
			if ((XAxisStyle.ScrollBar.Value + XAxisStyle.ScrollBar.LargeChange * 1.5f) <= OriginalDataRange.Right + sum)
				max = XAxisStyle.ScrollBar.Value + XAxisStyle.ScrollBar.LargeChange * 1.5f;
			else
				max = OriginalDataRange.Right + sum;

			WriteLog(" (BaseChart) X ScrollBar Value changed Min = " + min.ToString() + ", Max = " + max.ToString() + originalDataRange.ToString());

			XAxis.SetAxisDataRange(min, max);
		}
		
		protected virtual void BaseChart_Y_ScrollBarValueChanged(object sender, EventArgs e)
		{
			// Same rule as the X handler, using Top and Bottom.
			float min = YAxisStyle.ScrollBar.Value;
			if (min < OriginalDataRange.Top) 
				min = currentDataRange.Top;

			int sum = 0;
			if (!YAxisStyle.FitBorder)
				sum = 1;

			float max;
			if ((YAxisStyle.ScrollBar.Value + YAxisStyle.ScrollBar.LargeChange * 1.5f) <= OriginalDataRange.Bottom + sum)
				max = YAxisStyle.ScrollBar.Value + YAxisStyle.ScrollBar.LargeChange * 1.5f;
			else
				max = OriginalDataRange.Bottom + sum;

			WriteLog(" (BaseChart) Y ScrollBar Value changed Min = " + min.ToString() + ", Max = " + max.ToString() + originalDataRange.ToString());

			YAxis.SetAxisDataRange(min, max);
		}
		
		protected virtual void BaseChart_X_PositionChanged(object sender, EventArgs e)
		{
			WriteLog(" (BaseChart) BaseChart_X_PositionChanged ");

			// The plot flips horizontally with the X axis, and the Y axis is told so it can place
			// itself.
			Plot.HorizontalInvert = XAxisStyle.Inverted;										// Plot inverted;
			YAxis.OpppositeAxisInverted = XAxisStyle.Inverted;									// opposite axis inverted
			Invalidate();
		}
		protected virtual void BaseChart_Y_PositionChanged(object sender, EventArgs e)
		{
			WriteLog(" (BaseChart) BaseChart_Y_PositionChanged ");

			// The plot flips vertically with the Y axis, and the X axis is told so it can place
			// itself.
			Plot.VerticalInvert = YAxisStyle.Inverted;										// Plot inverted;
			XAxis.OpppositeAxisInverted = YAxisStyle.Inverted;									// opposite axis inverted
			Invalidate();
		}

		protected virtual void BaseChart_DataPointLabelStyleChanged(object sender, EventArgs e)
		{
			Invalidate();
		}

		#endregion

		#region event Real 3D

		void BaseChart_Real3DViewChanged(object sender, EventArgs e)
		{
			// Rebuilds the 3D transform and repaints.
			Real3DTransformChanged();
			Invalidate();
		}

		private void Real3DTransformChanged()
		{
			WriteLog(" (BaseChart) Real3DTransformChanged Real3D :" + this.IsReal3D().ToString() );
			// Only Real3D has a 3D transform to rebuild; the vertical angle is applied as 180
			// minus its value, the same as in InitializePlot.
			if (IsReal3D())
				((Graphics3D)Plot).Transform = GraphicsUtil.ViewTransformMatrix3D(Coordinate.Spherical, GraphicsUtil.ToRadians(real3DView.Horizontal_Rotate), 
					GraphicsUtil.ToRadians(180 - real3DView.Vertical_Rotate), real3DView.z, this.real3DLength, this.real3DView.RealCamera);
		}

		#endregion

		#region Event ChartViewChanged

		protected virtual void OnChartViewChanged(ChartViewEventArgs vea)
		{
			if (ChartViewChanged != null) ChartViewChanged(this, vea);
		}

		#endregion

		#region FIT BORDER - DIRTY HACK
		
		protected virtual void OnAxisXFitBorderChanged(object sender, EventArgs e)
		{
		}
		protected virtual void OnAxisYFitBorderChanged(object sender, EventArgs e)
		{
		}

		#endregion

		// Hit Test
		private void HitTest(int x, int y)
		{
			// Only clicks inside the viewport are tested, and every region that contains the point
			// raises its own DataPointClicked event.
			if (plot.ViewportBound.Contains(x, y))
			{
				for (int i = 0; i < chartHitTest.Count; i++)
				{
					if (chartHitTest[i].HitTest(new Point(x, y)))
						OnChartDataPointClicked(new HitTestEventArgs(chartHitTest[i]));
				}
			}
		}

		protected void OnChartDataPointClicked(HitTestEventArgs hte)
		{
			if (DataPointClicked != null)
				DataPointClicked(this, hte);
		}

		#endregion

		#region Init

		public virtual void BeginInit()
		{
			// Both flags stay set until EndInit, suspending resize layout and key handling.
			init = true;
			initState = true;
		}

		public virtual void EndInit()
		{
			init = false;
			initState = false;
		}

		protected bool InitState	{ get { return initState; } }

		/// <summary>
		/// Clears the same flags as EndInit, for controls created without BeginInit and EndInit.
		/// </summary>
		public void InitializeRuntimeControl()
		{
			init = false;
			initState = false;
		}

		#endregion

		#region Web Support
		
		/// <summary>
		/// True only when the control is sited in a designer.
		/// </summary>
		private bool ChartDesignMode { get { return this.Site != null && this.Site.DesignMode; } }

		#endregion

		#region helper for evaluation

		protected void DrawUserNotifyText(System.Drawing.Graphics g, String text)
		{
			// draw a message what if we do wrong thing
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;

			g.DrawString(text
					,new Font("Tahoma", 10, FontStyle.Bold), Brushes.DarkRed, ClientRectangle, format
				);

			format.Dispose();
		}

		#endregion

		#region debug

		internal void DrawToolTipInformation(Graphics g)
		{
			// This and the next three helpers draw their text in grey at different places in the
			// client area, for debug mode.
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Near;
			format.LineAlignment = StringAlignment.Far;

			string str = "DataPointLabel Count : " + DataPointLabel.Count.ToString() + "\n ToolTip Count : " + ToolTip.Count.ToString(); 
			g.DrawString(str ,new Font("Tahoma", 8), Brushes.DarkGray, ClientRectangle, format);

			format.Dispose();
		}

		internal void DrawPlotInformation(Graphics g)
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Near;


			string str = Plot.ToString();

			g.DrawString(str ,new Font("Tahoma", 8), Brushes.DarkGray, ClientRectangle, format);

			format.Dispose();
		}

		internal void DrawDataRange(Graphics g)
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Center;


			string str = " OriginalDataRange : " + OriginalDataRange.ToString() + " \n CurrentDataRange : " + CurrentDataRange.ToString();
			g.DrawString(str ,new Font("Tahoma", 8), Brushes.DarkGray, ClientRectangle, format);

			format.Dispose();
		}

		internal void DrawSeries(Graphics g)
		{
			StringFormat format = new StringFormat();
			format.Alignment = StringAlignment.Center;
			format.LineAlignment = StringAlignment.Far;

				string str = "\n Series : " + SeriesCount + "\n Cetagories : " + CategoryCount;
				g.DrawString(str , new Font("Tahoma", 8), Brushes.DarkGray, ClientRectangle, format);
			
			format.Dispose();
		}

		private void DrawLevelSpace(Graphics g)
		{
			// Shades the four space rectangles with translucent white.
			TestDrawAxisSpace(g, LeftSpace);
			TestDrawAxisSpace(g, RightSpace);
			TestDrawAxisSpace(g, TopSpace);
			TestDrawAxisSpace(g, BottomSpace);
		}

		private void TestDrawAxisSpace(Graphics g, RectangleF axisSpace)
		{
			SolidBrush brush = new SolidBrush(Color.FromArgb(150, Color.White));
			g.FillRectangle(brush, axisSpace);
		
			brush.Dispose();
		}

		#endregion

		#region consoleHandler
		/// <summary>
		/// While this is true, every WriteLog call goes to the debug log.
		/// </summary>
		private bool outLog = true;
		protected void WriteLog(String txt)
		{
			if (outLog)
				MDebug.Log(txt);
		}

		#endregion
		
		/// <summary>
		/// Starts true, so Draw and OnPaint overlay the notice until UnEvaluation clears the flag.
		/// </summary>
		internal bool showEvaluationText = true;

        #region Extended Methods

        internal void UnEvaluation(String txt)
        {
            // Only an exact, case-sensitive match clears the flag; any other text leaves it
            // unchanged.
            if (txt.Equals("<EVALUATION-UNLOCK-KEY>"))
                showEvaluationText = false;
        }

        internal void DrawEvaluationText(System.Drawing.Graphics g)
        {
            // The notice is centred over the whole client area after the chart has been painted.
            if (showEvaluationText) {
                StringFormat sb = new StringFormat();
                sb.Alignment = StringAlignment.Center;
                sb.LineAlignment = StringAlignment.Center;

                string str = " Valdezo Charts .NET For  Evaluation Purposes Only.";			
                g.DrawString(str, new Font("Tahoma", 8), Brushes.Gray, ClientRectangle, sb);
            }
        }

        #endregion
	}

}
