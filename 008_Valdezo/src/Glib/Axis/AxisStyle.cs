/*
 * Holds the settings of one chart axis and turns each real change into an event for the chart that
 * listens. Every setter compares the new value with the stored one and does nothing when they
 * match, so assigning the same value again raises no event. The ScaleType, Max, Min and StepScale
 * setters also keep the DefaultScale flag up to date. The label, format and title objects are
 * created on first read, and their ValueChanged events are passed on as StyleChanged. While
 * SuspendLayout is in effect the On... raisers drop their events, and ResumeLayout(true) raises
 * StyleChanged and PositionChanged once so listeners can catch up.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Web.UI;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Axis.Label;
using Valdezo.Glib.Axis.Title;

#endregion

namespace Valdezo.Glib.Axis
{
    /// <summary>
    /// Represents the style of a Axis.
    /// </summary>
    [Category("Axes"), TypeConverter(typeof(ExpandableObjectConverter)), Description("Represents the style of a Axis.")]
    public class AxisStyle : IAxisStyle
    {
        #region Private Attributes

        /// <summary>
        /// Manual scale limits, both 0 at start. Listeners hear of a change only through
        /// ScaleChanged, and that event is raised only when the scale type is not Auto.
        /// </summary>
        private decimal max;
        private decimal min;
        /// <summary>
        /// Base for a logarithmic scale. The Logbase setter never stores 0 or 1, because a
        /// logarithm has no meaning in those bases, so the value starts at 10.
        /// </summary>
        private int logbase;
        /// <summary>
        /// Step between scale values chosen by the user; 0 at start.
        /// </summary>
        private double stepscale;

        private AxisScaleTypes axisScaleType;
        private AxisTypes axisType;
        private bool fitBorder;
        /// <summary>
        /// When true, every On... raiser except OnVisibleChange drops its event instead of raising
        /// it. It is protected, so derived types can read and set it.
        /// </summary>
        protected bool suspendLayout;

        /// <summary>
        /// True until Max, Min or StepScale takes a new value, and set back to true whenever
        /// ScaleType changes; exposed read-only through DefaultScale.
        /// </summary>
        private bool defaultScale;

        private string name;
        private TickMark majorTickmark;
        private TickMark minorTickmark;

        private Int32 majorTickmarkWidth;
        private Int32 minorTickmarkWidth;

        private AxisPosition position;
        private bool visible;

        private Color color;
        private Int32 thickness;

        private DashStyle dashStyle;
        private LineCap endCapStyle;
        private LineCap startCapStyle;

        /// <summary>
        /// These nested style objects are created on first read by their property getters. The
        /// getters also hook each object's ValueChanged event, so edits inside them come out as
        /// StyleChanged of the axis.
        /// </summary>
        private AxisLabelStyle labelStyle;
        private LabelFormat labelFomat;

        private TitleStyle titleStyle;
        private CustomAxisLabelStyle customLabel;
        /// <summary>
        /// Never created here: it stays null until a caller assigns it through CustomLabelFormat.
        /// </summary>
        private ILabelFormat iLabelFormat;

        #endregion Private Attributes

        #region Events

        /// <summary>
        /// Raised through OnScaleChanged, which stays silent while the scale type is Auto or layout
        /// is suspended.
        /// </summary>
        [Description("Occurs when the Axis Scale has changed."), Category("Behavior")]
        public event EventHandler ScaleChanged;

        /// <summary>
        /// The AxisScaleEventArgs carries the scale type that was just set.
        /// </summary>
        [Description("Occurs when type of the Axis Scale has changed."), Category("Behavior")]
        public event AxisScaleEventHandler ScaleTypeChanged;

        /// <summary>
        /// Shared by all appearance changes, including changes passed on from the custom label,
        /// label style, label format and title objects.
        /// </summary>
        [Category("Behavior"), Description("Occurs when type of the Axis Style has changed.")]
        public event EventHandler StyleChanged;

        [Category("Behavior"), Description("Occurs when type of the Axis type has changed.")]
        public event EventHandler AxisTypeChanged;

        [Description("Occurs when the position of the axis was changed."), Category("Behavior")]
        public event EventHandler PositionChanged;

        /// <summary>
        /// Unlike the other events, this one is still raised while layout is suspended.
        /// </summary>
        [Description("Occurs when the visible of the axis was changed."), Category("Behavior")]
        public event EventHandler VisibleChanged;

        [Category("Behavior"), Description("Occurs when the fitborder value was changed.")]
        public event EventHandler FitBorderChanged;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Constructs and initializes a Axis Style.
        /// </summary>
        public AxisStyle()
        {
            // Most of these defaults match the DefaultValue attributes on the matching properties,
            // so designer reset and serialization treat them as unchanged.
            this.max = 0;
            this.min = 0;
            this.stepscale = 0;

            this.logbase = 10;

            this.axisScaleType = AxisScaleTypes.Auto;
            this.axisType = AxisTypes.Horizontal;

            this.suspendLayout = false;
            // Starts true because no manual limit or step has been set yet.
            this.defaultScale = true;
            this.visible = true;
            this.fitBorder = true;

            this.name = "AxisStyle";
            this.majorTickmarkWidth = 5;
            this.minorTickmarkWidth = 3;
            this.majorTickmark = TickMark.Outside;
            this.minorTickmark = TickMark.None;

            this.position = AxisPosition.Near;

            this.color = System.Drawing.Color.Black;
            this.thickness = 1;
            this.dashStyle = DashStyle.Solid;

            this.endCapStyle = LineCap.Flat;
            this.startCapStyle = LineCap.Flat;
        }

        #endregion Constructor

        #region Axis Scale Style

        /// <summary>
        /// Fit Data Series in Zero Line
        /// </summary>
        [DefaultValue(true), NotifyParentProperty(true)]
        [Category("Scale"), Description("Fit Data Series in Zero Line.")]
        public virtual bool FitBorder
        {
            get
            {
                return fitBorder;
            }
            set
            {
                // FitBorderChanged is raised only on a real change, and not while layout is
                // suspended.
                if (fitBorder != value)
                {
                    fitBorder = value;
                    OnFitBorderChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the base of Logrithmic Scale.
        /// </summary>
        [Category("Scale"), NotifyParentProperty(true), DefaultValue(10)]
        public virtual int Logbase
        {
            get
            {
                return this.logbase;
            }
            set
            {
                // Assigning 0 or 1 is ignored without error, and the old base is kept; for
                // example, setting 1 while the base is 10 leaves 10 and raises nothing. An
                // accepted change reaches listeners only when ScaleType is not Auto.
                if (logbase != value && value != 0 && value != 1)
                {
                    this.logbase = value;
                    OnScaleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Sets maximum limit of the Axis.
        /// </summary>
        [Category("Scale"), NotifyParentProperty(true), DefaultValue(typeof(decimal), "0")]
        public virtual decimal Max
        {
            get { return max; }

            set
            {
                if (max != value)
                {
                    max = value;
                    // The scale counts as user-defined from here on, even when OnScaleChanged then
                    // stays silent because ScaleType is Auto.
                    defaultScale = false;
                    OnScaleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the minimum limit of the Axis.
        /// </summary>
        [Category("Scale"), NotifyParentProperty(true), DefaultValue(typeof(decimal), "0")]
        public virtual decimal Min
        {
            get
            {
                return min;
            }
            set
            {
                if (min != value)
                {
                    this.min = value;
                    // Same rule as Max: the flag drops to false whether or not the event gets
                    // through.
                    defaultScale = false;
                    OnScaleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the user defined step scale in axis.
        /// </summary>
        [Category("Scale"), NotifyParentProperty(true), DefaultValue(0.0)]
        public virtual double StepScale
        {
            get
            {
                return stepscale;
            }
            set
            {
                if (stepscale != value)
                {
                    stepscale = value;
                    // A step, like a limit, marks the scale as user-defined. The value is stored
                    // as given, with no range check.
                    defaultScale = false;
                    OnScaleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets axis Scale type.
        /// </summary>
        [Category("Scale"),
        NotifyParentProperty(true),
        DefaultValue(AxisScaleTypes.Auto),
        RefreshProperties(RefreshProperties.Repaint)]
        public virtual AxisScaleTypes ScaleType
        {
            get
            {
                return this.axisScaleType;
            }
            set
            {
                if (axisScaleType != value)
                {
                    axisScaleType = value;
                    // The event is raised before defaultScale is reset, so a handler that reads
                    // DefaultScale still sees the earlier value. After the reset the scale counts
                    // as default again, while Max, Min and StepScale keep their stored numbers.
                    OnScaleTypeChanged(new AxisScaleEventArgs(value));
                    defaultScale = true;
                }
            }
        }

        #endregion Axis Scale Style

        /// <summary>
        /// A change raises AxisTypeChanged rather than StyleChanged.
        /// </summary>
        [Category("Behavior"), Description("The type of the axis.")]
        public virtual AxisTypes AxisType
        {
            get
            {
                return this.axisType;
            }
            set
            {
                if (axisType != value)
                {
                    axisType = value;
                    OnAxisTypeChanged(System.EventArgs.Empty);
                }
            }
        }
        #region Layout Style

        [Category("Appearance"), PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The custom label style of the axis.")]
        public CustomAxisLabelStyle CustomLabel
        {
            get
            {
                // Created on first read, so callers and the designer always get an object they can
                // edit. The handler is attached once, when the object is created.
                if (this.customLabel == null)
                {
                    customLabel = new CustomAxisLabelStyle();
                    customLabel.ValueChanged += new EventHandler(this.CustomAxisLabelChanged);
                }
                return customLabel;
            }				
            set
            {
                if (this.customLabel != value)
                {
                    if (this.customLabel != null)
                        this.customLabel.ValueChanged -= new EventHandler(CustomAxisLabelChanged);
                    this.customLabel = value;
                    // Hooking the assigned object means that later edits made to it also raise
                    // StyleChanged on the axis.
                    this.customLabel.ValueChanged += new EventHandler(CustomAxisLabelChanged);
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
		
        /// <summary>
        /// Axis Label Style
        /// </summary>
        [Category("Appearance"), Description("The label style of the axis."), NotifyParentProperty(true), PersistenceMode(PersistenceMode.InnerProperty), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public AxisLabelStyle LabelStyle
        {
            get
            {
                // Same lazy creation and passing on of changes as CustomLabel.
                if (this.labelStyle == null)
                {
                    labelStyle = new AxisLabelStyle();
                    labelStyle.ValueChanged += new EventHandler(this.AxisLabelStyleChanged);
                }
                return labelStyle;
            }
            set
            {
                if (this.labelStyle != value)
                {
                    if (this.labelStyle != null)
                        this.labelStyle.ValueChanged -= new EventHandler(this.AxisLabelStyleChanged);
                    this.labelStyle = value;
                    this.labelStyle.ValueChanged += new EventHandler(this.AxisLabelStyleChanged);
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
		
        [Category("Appearance"), PersistenceMode(PersistenceMode.InnerProperty), Description("Defines how numeric values or string label are formatted and displayed, depending on the culture."), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public LabelFormat LabelFormat
        {
            get
            {
                // Same lazy creation and passing on of changes as CustomLabel; the field name is
                // used as it stands.
                if (this.labelFomat == null)
                {
                    labelFomat = new LabelFormat();
                    labelFomat.ValueChanged += new EventHandler(this.AxisLabelFormatChanged);
                }
                return labelFomat;
            }
            set
            {
                if (this.labelFomat != value)
                {
                    if (this.labelFomat != null)
                        this.labelFomat.ValueChanged -= new EventHandler(this.AxisLabelFormatChanged);
                    this.labelFomat = value;
                    this.labelFomat.ValueChanged += new EventHandler(this.AxisLabelFormatChanged);
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
		
        /// <summary>
        /// Axis Title Style
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), NotifyParentProperty(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Description("The title style of the axis.")]
        public TitleStyle TitleStyle
        {
            get
            {
                if (this.titleStyle == null)
                {
                    // Same lazy creation and passing on of changes as CustomLabel.
                    titleStyle = new TitleStyle();
                    titleStyle.ValueChanged += new EventHandler(this.TitleStyleChanged);
                }
                return titleStyle;
            }
            set
            {
                if (this.titleStyle != value)
                {
                    if (this.titleStyle != null)
                        this.titleStyle.ValueChanged -= new EventHandler(this.TitleStyleChanged);
                    this.titleStyle = value;
                    this.titleStyle.ValueChanged += new EventHandler(this.TitleStyleChanged);
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
		
        /// <summary>
        /// Gets or sets the cap style used at the end of lines drawn with this object.
        /// </summary>
        [Description("The cap style used at the end of lines drawn with this Axis Appearance."), Editor(typeof(Glib.Design.UIEditors.EndCapStyleEditor), typeof(UITypeEditor)), DefaultValue(LineCap.Flat), Category("Appearance"), NotifyParentProperty(true)]
        public virtual LineCap EndCapStyle
        {
            get
            {
                return this.endCapStyle;
            }
            set
            {
                if (this.endCapStyle != value)
                {
                    this.endCapStyle = value;
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the cap style used at the start of lines drawn with this object.
        /// </summary>
        [Editor(typeof(Glib.Design.UIEditors.EndCapStyleEditor), typeof(UITypeEditor)), DefaultValue(LineCap.Flat), Category("Appearance"), Description("The cap style used at the end of lines drawn with this Axis Appearance."), NotifyParentProperty(true)]
        public virtual LineCap StartCapStyle
        {
            get
            {
                return this.startCapStyle;
            }
            set
            {
                if (this.startCapStyle != value)
                {
                    this.startCapStyle = value;
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the dash style used for lines drawn with this object.
        /// </summary>
        [Category("Appearance"), DefaultValue(DashStyle.Solid), NotifyParentProperty(true), Description("The style used for dashed lines drawn with this Axis Appearance."), Editor(typeof(Glib.Design.UIEditors.DashStyleEditor), typeof(UITypeEditor))]
        public virtual DashStyle DashStyle
        {
            get
            {
                return this.dashStyle;
            }
            set
            {
                // DashStyle.Custom is ignored, so the stored style is always one of the predefined
                // patterns; for example, assigning Custom while the style is Solid keeps Solid and
                // raises nothing.
                if (this.dashStyle != value && value != DashStyle.Custom)
                {
                    this.dashStyle = value;

                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
		
        /// <summary>
        /// Gets or sets the width of the axis.
        /// </summary>
        [NotifyParentProperty(true), Category("Appearance"), Description("The width of the axis."), DefaultValue(typeof(int), "1")]
        public int Thickness
        {
            get
            {
                return this.thickness;
            }
            set
            {
                // Any int is stored here, 0 or negative included, unlike the tick mark widths,
                // which refuse negative values.
                if (this.thickness != value)
                {
                    this.thickness = value;

                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
		
        /// <summary>
        /// Gets or sets the line color.
        /// </summary>
        [NotifyParentProperty(true), Category("Appearance"), DefaultValue(typeof(System.Drawing.Color), "Black"), Description("The color of the axis.")]
        public virtual Color Color
        {
            get
            {
                return this.color;
            }
            set
            {
                if (color != value)
                {
                    color = value;

                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }

        #endregion Layout Style

        #region Axis Style

        /// <summary>
        /// Gets or sets the name of this Axis.
        /// </summary>
        [Description("The name of the axis."), Category("Design")]
        public virtual string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                // Renaming counts as a style change and raises StyleChanged.
                if (name != value)
                {
                    name = value;
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the tickmark style of this axis.
        /// </summary>
        [Description("The major tickmark style of this axis."), NotifyParentProperty(true), Category("Appearance"), DefaultValue(TickMark.Outside)]
        public TickMark MajorTickMark
        {
            get
            {
                return this.majorTickmark;
            }
            set
            {
                if (majorTickmark != value)
                {
                    majorTickmark = value;
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }

        [DefaultValue(5), NotifyParentProperty(true), Description("The width of major tickmark."), Category("Appearance")]
        public Int32 MajorTickMarkWidth
        {
            get
            {
                return majorTickmarkWidth;
            }
            set
            {
                // Negative widths are ignored and 0 is accepted; for example, assigning -2 leaves
                // the width at 5 and raises no event.
                if (majorTickmarkWidth != value && value >= 0)
                {
                    majorTickmarkWidth = value;
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the tickmark style of this axis.
        /// </summary>
        [Description("The minor tickmark style of this axis."), NotifyParentProperty(true), Category("Appearance"), DefaultValue(TickMark.None)]
        public TickMark MinorTickMark
        {
            get
            {
                return this.minorTickmark;
            }
            set
            {
                if (minorTickmark != value)
                {
                    minorTickmark = value;
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }
		
        [Category("Appearance"), DefaultValue(3), NotifyParentProperty(true), Description("The width of minor tickmark.")]
        public Int32 MinorTickMarkWidth
        {
            get
            {
                return minorTickmarkWidth;
            }
            set
            {
                // Same range rule as MajorTickMarkWidth: negative values are dropped without an
                // event.
                if (minorTickmarkWidth != value && value >= 0)
                {
                    minorTickmarkWidth = value;
                    OnStyleChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets the position of the axis within the chart drawing coordinats.
        /// </summary>
        [DefaultValue(AxisPosition.Near), NotifyParentProperty(true), Description("The alignment of a axis to layout position."), Category("Behavior")]
        public virtual AxisPosition Position
        {
            get
            {
                return this.position;
            }
            set
            {
                // PositionChanged is also the second event that ResumeLayout(true) raises again.
                if (position != value)
                {
                    position = value;
                    OnPositionChanged(System.EventArgs.Empty);
                }
            }
        }
		
        /// <summary>
        /// Gets or sets a boolean indicting if the axis is visible.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), NotifyParentProperty(true), Description("A value indicating whether the axis is displayed."), Category("Behavior"), DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return this.visible;
            }

            set
            {
                if (visible != value)
                {
                    visible = value;
                    // OnVisibleChange ignores suspendLayout, so showing or hiding the axis
                    // notifies listeners at once, even while layout is suspended.
                    OnVisibleChange(System.EventArgs.Empty);
                }
            }
        }
		
        #endregion Axis Style

        #region Others
		
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DefaultScale
        {
            // Read-only view of defaultScale. It is hidden from the property grid and from
            // designer serialization, and only the scale setters change it.
            get
            {
                return defaultScale;
            }
        }
		
        /// <summary>
        /// Gets user defined label format
        /// </summary>
		
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ILabelFormat CustomLabelFormat
        {	
            get
            {
                return iLabelFormat;
            }
            set
            {
                // The comparison is by reference: assigning the same object again raises nothing,
                // while assigning null after an object raises StyleChanged.
                if (iLabelFormat != value)
                {
                    iLabelFormat = value;
                    this.OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        #endregion Others

        #region Layout

        /// <summary>Suspends the layout logic for the axis.
        /// </summary>
        public void SuspendLayout()
        {
            // Events raised while this flag is set are dropped, not queued. A caller that needs
            // listeners to catch up ends with ResumeLayout(true).
            suspendLayout = true;
        }

        /// <summary>
        /// Resumes usual layout logic.
        /// </summary>
        /// <param name="perform"></param>
        public void ResumeLayout(bool perform)
        {
            // The flag is cleared first because the On... raisers check it; raising before
            // clearing would drop these two events as well.
            suspendLayout = false;

            if (perform)
            {
                // Only StyleChanged and PositionChanged are raised again. Scale, scale type, axis
                // type and fit border changes made while suspended raise nothing now, and
                // VisibleChanged was never held back.
                OnStyleChanged(System.EventArgs.Empty);
                OnPositionChanged(System.EventArgs.Empty);
            }
        }

        #endregion Layout

        #region Inner Event

        /// <summary>
        /// Passes edits inside the custom label object on as a StyleChanged of the axis, which is
        /// still subject to suspendLayout.
        /// </summary>
        private void CustomAxisLabelChanged(Object sender , EventArgs e)
        {
            OnStyleChanged(e);
        }
		
        /// <summary>
        /// No suspendLayout check here, unlike every other raiser in this class.
        /// </summary>
        protected virtual void OnVisibleChange(EventArgs e)
        {
            if (null != VisibleChanged)
            {
                VisibleChanged(this, e);
            }
        }

        /// <summary>
        /// Cacthes the event when the style of the axis Label was changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AxisLabelStyleChanged(object sender, System.EventArgs e)
        {
            this.OnStyleChanged(e);
        }

        /// <summary>
        /// Cacthes the event when the label format of the axis was changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AxisLabelFormatChanged(object sender, System.EventArgs e)
        {
            this.OnStyleChanged(e);
        }

        /// <summary>
        /// Cacthes the event when the style of the title of the axis was changed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TitleStyleChanged(object sender, System.EventArgs e)
        {
            this.OnStyleChanged(e);
        }
        /// <summary>
        /// Every appearance setter and the four handlers for nested objects end here, and the event
        /// is dropped while layout is suspended.
        /// </summary>
        protected virtual void OnStyleChanged(System.EventArgs e)
        {
            if (StyleChanged != null)
            {
                if (!suspendLayout)
                {
                    StyleChanged(this, e);
                }
            }
        }
        protected virtual void OnScaleChanged(System.EventArgs e)
        {
            if (this.ScaleChanged != null)
            {
                if (!suspendLayout)
                {
                    // Scale changes are reported only for scale types other than Auto. For
                    // example, with ScaleType Auto, setting Max to 100 stores 100 and clears
                    // defaultScale but raises nothing.
                    if (this.axisScaleType != AxisScaleTypes.Auto)
                    {
                        this.ScaleChanged(this, e);
                    }
                }
            }
        }
        /// <summary>
        /// Not gated by the scale type, so switching to or from Auto is reported whenever layout is
        /// not suspended.
        /// </summary>
        protected virtual void OnScaleTypeChanged(AxisScaleEventArgs e)
        {
            if (this.ScaleTypeChanged != null)
            {
                if (!suspendLayout)
                {
                    this.ScaleTypeChanged(this, e);
                }
            }
        }
        /// <summary>
        /// Dropped while layout is suspended, and ResumeLayout does not raise it again.
        /// </summary>
        protected virtual void OnAxisTypeChanged(System.EventArgs e)
        {
            if (this.AxisTypeChanged != null)
            {
                if (!suspendLayout)
                {
                    this.AxisTypeChanged(this, e);
                }
            }
        }
        /// <summary>
        /// Also called from ResumeLayout(true), once the suspend flag has been cleared.
        /// </summary>
        protected virtual void OnPositionChanged(System.EventArgs e)
        {
            if (this.PositionChanged != null)
            {
                if (!suspendLayout)
                {
                    this.PositionChanged(this, e);
                }
            }
        }

        /// <summary>
        /// Dropped while layout is suspended, and ResumeLayout does not raise it again.
        /// </summary>
        protected virtual void OnFitBorderChanged(EventArgs e)
        {
            if (FitBorderChanged != null)
            {
                if (!this.suspendLayout)
                {
                    this.FitBorderChanged(this, e);
                }
            }
        }
								
        #endregion Inner Event
    }		
}
