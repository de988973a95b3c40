/*
 * Declares the chart web control: an image control that owns one chart object, a frame, two labels
 * and two legends, and exposes their settings as designer properties. Chart-level properties such
 * as the axes, chart style and palette style read and write straight through to currentChart.
 * Frame properties forward to the frame element. Changing Chart discards the chart object and
 * builds a new one through UpdateChartType, which copies only a few control-held settings across.
 * Data reaches the chart through DataBind or BindData, from DataSource or from an XML file named
 * by DataSourceFilename. GenerateXmlStyle and RetrieveXmlStyle save appearance as a keyed table
 * and restore it from an XML node.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Data;
using System.IO;
using System.Xml;
using System.Collections;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;


using Valdezo.Elements;
using Valdezo.Elements.Background;
using Valdezo.Elements.Frame;
using Valdezo.Elements.Label;
using Valdezo.Elements.Legend;
using Valdezo.Utils.Serialization;

using Valdezo.Charts;
using Valdezo.Data;
using Valdezo.Data.DataSet;
using Valdezo.Advanced;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing3D;

using Valdezo.Glib.Axis;
using Valdezo.Glib.Container;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Design;

using Valdezo.Glib.Design.Configuration;

using Valdezo.Glib.Styles;
using Valdezo.Utils.Debug;


namespace Valdezo
{
    #region ValdezoChartWeb
    
    /// <summary>
    /// This class describe the ValdezoChartWeb.
    /// This control is drawn directly from the Image control. 
    /// You can create the chart dynamically by calling GetChart.
    /// </summary>
    [Description("Valdezo Charts.NET (WebForms)."),
    LicenseProvider(typeof(ELM.Resources.ELMServerLicenseProvider)),
    ToolboxData("<{0}:" + "ValdezoChartWeb runat=server></{0}:" + "ValdezoChartWeb>"),
    Designer(typeof(ValdezoChartWebDesigner)),
    DefaultProperty("Chart"),
    DefaultEvent("DataPointClicked"),
    ParseChildren(true),
    PersistChildren(false)]
    public sealed partial class ValdezoChartWeb : System.Web.UI.WebControls.Image, IValdezoChart
    {
        /// <summary>
        /// The configuration section and keys read by FindImageTempUrl and
        /// FindImageTempPhysicalPath.
        /// </summary>
        private const string ConfigName = "appSettings";
        private const string TempUrlKey = "ImageTempUrl";
        private const string TempPathKey = "ImageTempPhysicalPath";

        private System.ComponentModel.License _license = null;
        /// <summary>
        /// Set once in the constructor from the license check, and copied onto every chart object
        /// that UpdateChartType creates.
        /// </summary>
        private readonly bool evalTextShow;
        private ChartTypes chartType;
        private ChartViews chartView;
        /// <summary>
        /// Replaced each time Chart changes and set to null by Dispose; most properties below
        /// dereference it directly.
        /// </summary>
        private Valdezo.Charts.BaseChart currentChart;
        private BackgroundStyle background;
        private BackgroundStyle innerBackground;
        private EmptyDataPointStyle emptydataPointStyle;
        private DataPointLabelStyle datapointLabelStyle;
        private string temporaryPath;
        private CustomPaletteCollection customPalette;
        private Palette palette;
        private byte seriesAlpha;
        private string imageFilename;
        private Hashtable visualControls;
        private ValdezoWebImageFormat imageFormat;
        private bool tooltip;
        private bool dirty;
        /// <summary>
        /// Holds the layout position exposed as InternalX and InternalY; width and height are kept
        /// in the control's Width and Height instead.
        /// </summary>
        private PointF location;
        private object dataSource;
        private ValdezoDataLayout dataLayout;
        private string xmlFilename;
        private bool suspendDataLayout;
        private DataSet xmlData;
        private DateTime xmlLastWriteTime;
        private FileInfo xmlFileInfo;
        /// <summary>
        /// True while the reload prompt in CheckUptodateXml is open, so calls made during that time
        /// do nothing.
        /// </summary>
        private bool oneTimeMessage;
        /// <summary>
        /// Names of the elements that RetrieveXmlStyle skips.
        /// </summary>
        private object[] ignoreNode;
        private Valdezo.Glib.Design.Configuration.ConfigurationManager cm;
        private ValdezoFrameWeb valdezoFrame;
        private ValdezoLabelWeb primaryLabel;
        private ValdezoLabelWeb secondaryLabel;
        private ValdezoLegendWeb primaryLegend;
        private ValdezoLegendWeb secondaryLegend;
        /// <summary>
        /// Margin that DoFrameLayout removes from every side of the inner frame rectangle.
        /// </summary>
        private float spaceControlFactor;
        /// <summary>
        /// Kept here as well as on the chart object, so UpdateChartType can apply them to each new
        /// chart.
        /// </summary>
        private SmoothingMode smoothingMode = SmoothingMode.AntiAlias;
        private System.Drawing.Text.TextRenderingHint txtSmoothingMode = System.Drawing.Text.TextRenderingHint.AntiAlias;

        /// <summary>
        /// Get the file name of the last generated image.
        /// </summary>
        public string ImageFilename
        {
            get { return imageFilename; }
        }

        [Description("Occurs when the chart is about to render to its containing Chart object."),
        Category("Chart Paint")]
        public event ChartPaintEventHandler ChartPreRender;

        [Description("Occurs when the chart is finish to render to its containing Chart object."),
        Category("Chart Paint")]
        public event ChartPaintEventHandler ChartPostRender;

        [Description("Notify associated listeners that a data point on the chart has been clicked."),
        Category("Chart Behavior")]
        public event Valdezo.Utils.HitTest.HitTestEventHandler DataPointClicked;

        /// <summary>
        /// Raised by currentChart_OnChartRenderError, which relays the chart object's render
        /// errors.
        /// </summary>
        public event ValdezoChartRenderErrorEventHandler OnChartWebRenderError;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ValdezoChartWeb()
        {
            // The order below matters. Setting Chart creates currentChart through UpdateChartType
            // when the value differs from the field's current value, and the next lines need that
            // object. BeginInit and the two SuspendLayout calls are closed again in reverse order
            // once the defaults are set.
            this.cm = new Valdezo.Glib.Design.Configuration.ConfigurationManager();
            this._license = LicenseManager.Validate(typeof(ValdezoChartWeb), this);

            Chart = ChartTypes.VerticalBar;
            chartView = ChartViews.View2D;
            currentChart.BeginInit();
            currentChart.XAxisStyle.SuspendLayout();
            currentChart.YAxisStyle.SuspendLayout();

            this.ImageFormat = ValdezoWebImageFormat.Png;

            // The frame, labels and legends must exist before properties such as Frame,
            // PrimaryLabel or PrimaryLegend are read.
            InitializeComponent();
            this.InitializeData();

            this.BorderColor = Color.White;
            this.location = PointF.Empty;

            this.seriesAlpha = 255;
            this.temporaryPath = "Temp";

            // The whole background starts with a white fill and the XmlName that GenerateXmlStyle
            // and RetrieveXmlStyle expect.
            background = new BackgroundStyle(true);
            background.XmlName = "WholeBackground";
            background.FillObjectWeb.BackColor = Color.White;

            Palette = Valdezo.Glib.Styles.Palette.Default;

            currentChart.YAxisStyle.ResumeLayout(true);
            currentChart.XAxisStyle.ResumeLayout(true);
            currentChart.EndInit();

            // When no license is returned, the chart shows evaluation text. Otherwise the text is
            // turned off, and in the designer a design-time configuration entry is written, with
            // any error from that write ignored.
            if (_license == null)
            {
                currentChart.showEvaluationText = true;
                evalTextShow = true;
            }
            else
            {
                if(this.Site != null && this.Site.DesignMode)
                {
                try
                {
                    this.cm.SetChartConfiguration(true, Valdezo.Glib.Design.Configuration.ConfigutionMode.DesignTime, "showBuyNow", "False");
                }
                catch{}
                }
                            
                currentChart.showEvaluationText = false;
                evalTextShow = false;
            }

        }

        /// <summary>
        /// Passes the chart object's render errors on to OnChartWebRenderError subscribers,
        /// reporting the chart object as the sender.
        /// </summary>
        private void currentChart_OnChartRenderError(object Sender, Exception Ex)
        {
            if (OnChartWebRenderError != null)
                OnChartWebRenderError(Sender, Ex);
        }

        #region Custom Designer Support
        #region for Design-time support
        /// <summary>
        /// Fetch all the values of the current ValdezoChartWeb component.
        /// </summary>
        /// <returns>A hashtable that contains all the properties of the current ValdezoChartWeb component.</returns>
        public System.Collections.IDictionary GenerateXmlStyle()
        {
            // Builds a table keyed by element name. Before each element serializes itself, its
            // XmlName is set to a fixed name, because RetrieveXmlStyle finds each element's node
            // through QueryXml with that element. ChartStyle.ChartType is synced first, so the
            // saved style matches the current chart type.
            Hashtable table = new Hashtable();
            table.Add("Name","ValdezoChartWeb");
            table.Add("Type", this.GetType());
           
            table.Add("ChartType", Chart);
            table.Add("View", View);

            this.Background.XmlName = "WholeBackground";
            table.Add("WholeBackground", Background.GenerateXmlStyle());

            this.InnerChartBackground.XmlName = "InnerChartBackground";
            table.Add("InnerChartBackground", InnerChartBackground.GenerateXmlStyle());

            this.valdezoFrame.XmlName = "Frame";
            table.Add("Frame", valdezoFrame.GenerateXmlStyle());

            this.PrimaryLabel.XmlName = "PrimaryLabel";
            table.Add("PrimaryLabel", PrimaryLabel.GenerateXmlStyle());

            this.SecondaryLabel.XmlName = "SecondaryLabel";
            table.Add("SecondaryLabel", SecondaryLabel.GenerateXmlStyle());

            this.PrimaryLegend.XmlName = "PrimaryLegend";
            table.Add("PrimaryLegend", PrimaryLegend.GenerateXmlStyle());

            this.SecondaryLegend.XmlName = "SecondaryLegend";
            table.Add("SecondaryLegend", SecondaryLegend.GenerateXmlStyle());

            //Others
            this.ChartStyle.ChartType = this.Chart;
            table.Add("ChartStyle", ChartStyle.GenerateXmlStyle());

            table.Add("Palette", Palette);
            table.Add("SeriesPaletteAlpha", SeriesPaletteAlpha);
            table.Add("SmoothingMode", SmoothingMode);

            table.Add("TextSmoothingMode", TextSmoothingMode);
            table.Add("DataPointLabelStyle", DataPointLabelStyle.GenerateXmlStyle());
            table.Add("Wireframe", Wireframe);

            return table;
        }

        /// <summary>
        /// Set all the values of the current ValdezoChartWeb component.
        /// </summary>
        public bool RetrieveXmlStyle(XmlNode xmlDoc)
        {
            // Expects child elements named like the keys written by GenerateXmlStyle. Items listed
            // in IgnoreNode are skipped, but Palette, SeriesPaletteAlpha, SmoothingMode,
            // TextSmoothingMode and Wireframe are always read. A missing element or an unparsable
            // value returns false, and the values applied before the failure are kept.
            try
            {
				// Chart is applied first because its setter can replace currentChart, which would
				// otherwise drop the chart style and data-point label settings loaded later.
				// Palette also comes after Chart, because UpdateChartType can change the palette
				// field.
				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("ChartType", this.IgnoreNode))
                	this.Chart = (ChartTypes)Enum.Parse(typeof(ChartTypes), xmlDoc["ChartType"].InnerXml); 
        
				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("View", this.IgnoreNode))
	                View = (ChartViews)Enum.Parse(typeof(ChartViews), xmlDoc["View"].InnerXml);
                
                Palette = (Palette)Enum.Parse(typeof(Palette), xmlDoc["Palette"].InnerXml);

                SeriesPaletteAlpha = byte.Parse(xmlDoc["SeriesPaletteAlpha"].InnerXml);
                SmoothingMode = (SmoothingMode)Enum.Parse(typeof(SmoothingMode), xmlDoc["SmoothingMode"].InnerXml);
                TextSmoothingMode = (System.Drawing.Text.TextRenderingHint)Enum.Parse(typeof(System.Drawing.Text.TextRenderingHint), xmlDoc["TextSmoothingMode"].InnerXml);

				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("WholeBackground", this.IgnoreNode))
                	this.Background.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.Background));
				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("InnerChartBackground", this.IgnoreNode))
               		 this.InnerChartBackground.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.InnerChartBackground));

				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("Frame", this.IgnoreNode))
                	this.valdezoFrame.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.valdezoFrame));

				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("PrimaryLabel", this.IgnoreNode))
			        this.PrimaryLabel.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.PrimaryLabel));
				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("SecondaryLabel", this.IgnoreNode))
			        this.SecondaryLabel.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.SecondaryLabel));

				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("PrimaryLegend", this.IgnoreNode))
			        this.PrimaryLegend.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.PrimaryLegend));
				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("SecondaryLegend", this.IgnoreNode))
			        this.SecondaryLegend.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.SecondaryLegend));

				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("ChartStyle", this.IgnoreNode))
                {
                	// ChartType is synced before loading so the style node is read against the
                	// chart type just restored.
                	this.ChartStyle.ChartType = this.Chart;
                	this.ChartStyle.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, this.ChartStyle));
                }

				if(!Valdezo.Utils.Serialization.SerializeUtils.IsIgnoreNode("DataPointLabelStyle", this.IgnoreNode))
                	DataPointLabelStyle.RetrieveXmlStyle(SerializeUtils.QueryXml(xmlDoc, DataPointLabelStyle));
                Wireframe = bool.Parse(xmlDoc["Wireframe"].InnerXml);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// this member isn't used by the Valdezo Charts Component
        /// </summary>
        /// <value></value>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string XmlName 
        {
            // Always returns the same fixed name; assignments are ignored.
            get
            {
                return "ValdezoChartWeb";
            }
            set
            {

            }
        }

        /// <summary>
        /// this member isn't used by the Valdezo Charts Component
        /// </summary>
        /// <value></value>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object[] IgnoreNode
        {
            get
            {
                return ignoreNode;
            }
            set
            {
                ignoreNode = value;
            }
        }
        #endregion
        #region Init the chart
        /// <summary>
        /// Initialize the data.
        /// </summary>
        private void InitializeData()
        {
            // The layout's change event keeps currentChart.ChartDataLayout in step through
            // ValdezoDataLayout_Changed.
            dataLayout = new ValdezoDataLayout();
            dataLayout.ValdezoDataLayoutChanged += new EventHandler(ValdezoDataLayout_Changed);
        }
        #region InitializeComponent
        /// <summary>
        /// Creates the frame, labels and legends with their defaults: labels at 50 by 50 and
        /// legends at 70 by 70 at the origin; the secondary label docked at the bottom, the primary
        /// legend on the left and the secondary legend on the right; all hidden until made visible.
        /// VisualControls receives the frame, both labels and the primary legend, and only the
        /// primary legend is added to Controls. The control's default size is 450 by 340 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            valdezoFrame = new ValdezoFrameWeb();
            primaryLabel = new ValdezoLabelWeb();
            secondaryLabel = new ValdezoLabelWeb();
            primaryLegend = new ValdezoLegendWeb();
            secondaryLegend = new ValdezoLegendWeb();


            valdezoFrame.XmlName = "Frame";
            LayoutUtils.SetBounds(primaryLabel, new Rectangle(0, 0, 50, 50));
            this.PrimaryLabel.XmlName = "PrimaryLabel";
            primaryLabel.Visible = false;

            LayoutUtils.SetBounds(secondaryLabel, new Rectangle(0, 0, 50, 50));
            this.SecondaryLabel.DockPosition = Valdezo.Glib.Container.Layout.Position.Bottom;
            this.SecondaryLabel.XmlName = "SecondaryLabel";
            secondaryLabel.Visible = false;


            LayoutUtils.SetBounds(primaryLegend, new Rectangle(0, 0, 70, 70));
            this.PrimaryLegend.DockPosition = Valdezo.Glib.Container.Layout.Position.Left;
            this.PrimaryLegend.XmlName = "PrimaryLegend";
            primaryLegend.Visible = false;

            LayoutUtils.SetBounds(secondaryLegend, new Rectangle(0, 0, 70, 70));
            this.SecondaryLegend.DockPosition = Valdezo.Glib.Container.Layout.Position.Right;
            this.SecondaryLegend.XmlName = "SecondaryLegend";
            secondaryLegend.Visible = false;

            this.VisualControls.Add("Frame", valdezoFrame);
            this.VisualControls.Add("PrimaryLabel", primaryLabel);
            this.VisualControls.Add("SecondaryLabel", secondaryLabel);
            this.VisualControls.Add("PrimaryLegend", primaryLegend);
            this.Controls.Add(primaryLegend);

            this.Width = new Unit(450);
            this.Height = new Unit(340);

        }
        #endregion

        #endregion
         /// <summary>
        /// Clean up any resources being used.
        /// </summary>
       public override  void Dispose() 
        {
            // The chart object is disposed before the base control and the license after it. Each
            // reference is set to null afterwards, so a second Dispose skips them.
            if (currentChart != null) 
            {
                currentChart.Dispose();
                currentChart = null;
            }
             base.Dispose();
            if (this._license != null) 
            {
                this._license.Dispose();
                this._license = null;
            }            
        }
        #endregion

        #region Frame Properties Region
        /// <summary>
        /// Frame category properties


        /// <summary>
        /// Set and get the frame type
        /// </summary>
        [Category("Frame Styles"),
        Description("The Frame Styles."),
        DefaultValue(FrameType.None)]
        public FrameType Frame
        {
            // The frame properties in this region read and write the frame element directly, with
            // no copy kept on the control.
            get { return valdezoFrame.FrameType; }
            set { valdezoFrame.FrameType = value; }
        }

        /// <summary>
        /// set and get the frame border width.
        /// </summary>
        [Category("Frame Styles"),
        Description("Width of the Frame."),
        DefaultValue(typeof(Unit), "10px")]
        public Unit FrameBorderWidth
        {
            get { return valdezoFrame.BorderWidth; }
            // Only the numeric part is used, truncated to int, so 10.7px becomes 10 and the unit
            // type is ignored.
            set { valdezoFrame.BorderWidth = (int)value.Value; }
        }

        /// <summary>
        /// Determines the background color of the frame.
        /// </summary>
        [Category("Frame Styles"),
        Description("The background color of the Frame."),
        DefaultValue(typeof(Color), "Gainsboro")]
        public Color FrameBackColor
        {
            get { return valdezoFrame.FrameBackColor; }
            set { valdezoFrame.FrameBackColor = value; }
        }

        [Category("Frame Styles"),
        Description("The Color of the Frame."),
        DefaultValue(typeof(Color), "DimGray")]
        public Color FrameColor
        {
            get { return valdezoFrame.FrameColor; }
            set { valdezoFrame.FrameColor = value; }

        }
        [Category("Frame Styles"),
        Description("The style used for dashed lines drawn with this Frame object."),
        DefaultValue(DashStyle.Solid),
        Editor(typeof(Valdezo.Glib.Design.UIEditors.DashStyleEditor), typeof(UITypeEditor))]
        public DashStyle FrameDashStyle
        {
            get
            {
                return valdezoFrame.DashStyle;
            }
            set
            {
                valdezoFrame.DashStyle = value;
            }
        }
        [Category("Frame Styles"),
        Description("Determines whether the frame shadow is visible or hidden.")]
        public float InternalShadowWidth
        {
            get
            {
                // Serialized only when a frame type is set; see
                // ShouldSerializeInternalShadowWidth.
                return valdezoFrame.Shadow;
            }
            set
            {
                valdezoFrame.Shadow = value;
            }
        }
        [Description("The angle of the Frame Shadow."),
        Editor(typeof(Valdezo.Glib.Design.UIEditors.RadiusScrollUIEditor), typeof(UITypeEditor)),
        Category("Frame Styles"),
        DefaultValue(135)]
        public int InternalShadowAngle
        {
            get
            {
                return valdezoFrame.ShadowAngle;
            }
            set
            {
                valdezoFrame.ShadowAngle = value;
            }
        }

        [Description("A Color structure that represents the shadow color for this Frame."),
        DefaultValue(typeof(Color), "Gray"),
        Category("Frame Styles")]
        public Color InternalShadowColor
        {
            get
            {
                return valdezoFrame.ShadowColor;
            }
            set
            {
                valdezoFrame.ShadowColor = value;
            }
        }
        [Description("A HatchStyle enumeration that represents the pattern of this Frame."),
        Category("Frame Styles"),
        Editor(typeof(Valdezo.Glib.Design.UIEditors.HatchStyleEditor), typeof(UITypeEditor)),
        DefaultValue(HatchStyle.DiagonalBrick)]
        public HatchStyle FrameHatchStyle
        {
            get
            {
                return valdezoFrame.HatchStyle;
            }
            set
            {
                valdezoFrame.HatchStyle = value;
            }
        }
        [DefaultValue(ImageFrameStyle.shade2),
        Description("A ImageStyle enumeration that represents the image for this Frame."),
        Category("Frame Styles")]
        public ImageFrameStyle ImageFrameStyle
        {
            get
            {
                return valdezoFrame.ImageFrameStyle;
            }
            set
            {
                valdezoFrame.ImageFrameStyle = value;
            }
        }
        [Category("Frame Styles"),
        Description("Determines innerpath frame is round corner."),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public Valdezo.Glib.Styles.FrameRoundCorner RoundCorner
        {
            get
            {
                return valdezoFrame.RoundCorner;
            }
            set
            {
                valdezoFrame.RoundCorner = value;
            }
        }
        #endregion

        #region Labels Properties Region
        /// <summary>
        /// Label category Properties.

        /// <summary>
        /// Set or get the primary label style.
        /// </summary>        
        [Category("Labels"), 
        Description("The primary label styles."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValdezoLabelStyleWeb PrimaryLabel
        {
            get
            {
                // Reading the style fills in an empty XmlName, so serialization always finds the
                // element under "PrimaryLabel".
                if (primaryLabel.LabelStyle.XmlName == null || primaryLabel.LabelStyle.XmlName.Length == 0)
                    primaryLabel.LabelStyle.XmlName = "PrimaryLabel";
                return primaryLabel.LabelStyle;
            }
            set
            {
                // Replaces the label element's style object rather than copying values into the
                // existing one.
                primaryLabel.LabelStyle = value;
            }
        }


        /// <summary>
        /// Set or get the secondary label style.
        /// </summary>
        [Category("Labels"),
        Description("The secondary label styles."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ValdezoLabelStyleWeb SecondaryLabel
        {
            get
            {
                if (secondaryLabel.LabelStyle.XmlName == null || secondaryLabel.LabelStyle.XmlName.Length == 0)
                    secondaryLabel.LabelStyle.XmlName = "SecondaryLabel";
                return secondaryLabel.LabelStyle;
            }
            set
            {
                secondaryLabel.LabelStyle = value;
            }
        }
        #endregion
        #region Legends Properties Region        
        /// <summary>
        /// Legend category Properties.
        /// </summary>
        [Description("The primary legend styls."),
        Category("Legends"),
        NotifyParentProperty(true),
        TypeConverter(typeof(ExpandableObjectConverter)),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public ValdezoLegendStyleWeb PrimaryLegend
        {
            get
            {
                // Same XmlName fallback as the label properties, using "PrimaryLegend" and
                // "SecondaryLegend" for the secondary legend.
                if(primaryLegend.LegendStyle.XmlName == null||primaryLegend.LegendStyle.XmlName.Length == 0)
                    primaryLegend.LegendStyle.XmlName = "PrimaryLegend";
                return this.primaryLegend.LegendStyle;
            }
            set
            {
                this.primaryLegend.LegendStyle = value;
            }
        }

        /// <summary>
        /// Set or get the secondary legend style.
        /// </summary>
        [Description("The secondary legend styls."),
        Category("Legends"),
        TypeConverter(typeof(ExpandableObjectConverter)),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public ValdezoLegendStyleWeb SecondaryLegend
        {
            get
            {
                if (secondaryLegend.LegendStyle.XmlName == null || secondaryLegend.LegendStyle.XmlName.Length == 0)
                    secondaryLegend.LegendStyle.XmlName = "SecondaryLegend";
                return this.secondaryLegend.LegendStyle;
            }
            set
            {
                this.secondaryLegend.LegendStyle = value;
            }
        }
        #endregion
        #region Chart Properties region
        /// <summary>
        /// Get or set the style of the current chart.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private ChartStyle BaseChartStyle
        {
            // Casts the chart object's style to ChartStyle; the cast throws InvalidCastException
            // if the style is of another type.
            get
            {
                return (ChartStyle)currentChart.Style;
            }
            set
            {
                currentChart.Style = value;
            }
        }

        [Description("A value indicating whether the chart tooltip is enabled."),
        Category("ToolTip"),
        DefaultValue(false)]
        public bool ChartToolTip
        {
            get
            {
                // Turns on chart-area tooltips in the image map; see IsRenderToolTip and
                // RenderToolTip.
                return tooltip;
            }
            set
            {
                tooltip = value;
            }
        }

        [Description("Specifies the format of the image tag."),
        DefaultValue(ValdezoWebImageFormat.Png),
        Category("Html Behavior")]
        public ValdezoWebImageFormat ImageFormat
        {
            // Used by Render and GetChart(Stream) for the file format and extension; the
            // HttpResponse overloads always use JPEG.
            get { return imageFormat; }
            set { imageFormat = value; }
        }
        /// <summary>
        /// Specifies the temporary directory for web based runtime.
        /// </summary>
        [Description("Specifies the temporary directory for runtime."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Category("Html Behavior"),
        DefaultValue("Temp")]
        public string RuntimeTemporaryDir
        {
            get { return this.temporaryPath; }
            set { this.temporaryPath = value; }
        }

        [Description("The datapoint label style."),
        Category("Chart Design"),
        NotifyParentProperty(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public DataPointLabelStyle DataPointLabelStyle
        {
            get
            {
                // Created on first use. Draw copies it into the chart style on every draw.
                if (datapointLabelStyle == null)
                    datapointLabelStyle = new DataPointLabelStyle();                
                return datapointLabelStyle;
            }
            set
            {
                datapointLabelStyle = value;
            }
        }

        [Description("The emptydatapoint style."), 
        Category("Chart Design"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public EmptyDataPointStyle EmptyDataPointStyle
        {
            get
            {
                if (emptydataPointStyle == null)
                    emptydataPointStyle = new EmptyDataPointStyle();
                return emptydataPointStyle;
            }
            set
            {
                emptydataPointStyle = value;
            }
        }
        /// <summary>
        /// Set or get the current working palette.
        /// </summary>
        [Description("Specifies the different palette available for the chart series object."), 
        Category("Chart Design"),
        NotifyParentProperty(true),
        DefaultValue(Palette.Default)]
        public Palette Palette
        {
            get
            {
                return palette;
            }
            set
            {
                // Acts only on an actual change. Switching to Custom in the designer appends the
                // chart's current palette colors to SeriesCustomPalette without clearing what is
                // already there.
                if (palette != value)
                {
                    palette = value;
                    if (value == Palette.Custom)
                        if (this.Site != null && this.Site.DesignMode)
                            this.SeriesCustomPalette.AddRange(BaseChartStyle.ColorPalette.Palettes);

                }
            }
        }

        /// <summary>
        /// Set or get the graphics system used for the chart.
        /// </summary>
        [Description("Specifies how a graphics is show on the chart series."),
        Browsable(false),
        Category("Chart Design"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public Valdezo.Glib.Styles.ColorPalette SeriesPaletteStyle
        {
            get
            {
                // Reads and writes the current chart object's palette, which is replaced along
                // with the chart object when Chart changes.
                return BaseChartStyle.ColorPalette;
            }
            set
            {
                BaseChartStyle.ColorPalette = value;
            }
        }

        /// <summary>
        /// Get or set the wireframe value.
        /// </summary>
        [Category("Chart Design"),
        NotifyParentProperty(true),
        DefaultValue(false),
        Description("Idicated draw only outline.")]
        public bool Wireframe
        {
            get
            {
                // Stored on the current chart object's color palette; UpdateChartType does not
                // copy it to a new chart object.
                return BaseChartStyle.ColorPalette.Wireframe;
            }
            set
            {
                BaseChartStyle.ColorPalette.Wireframe = value;
            }
        }

        /// <summary>
        /// Get or set the transparency level for the graph series.
        /// Default level is 255.
        /// </summary>  
        [DefaultValue((byte)255),
        Category("Chart Design"), 
        Description("The transparent level of the series graphics."),
        NotifyParentProperty(true)]
        public byte SeriesPaletteAlpha
        {
            get
            {
                // Stored here and applied to the chart palette's Alpha on each draw. 255 is opaque
                // and 0 is fully transparent.
                return seriesAlpha;
            }
            set
            {
                seriesAlpha = value;
            }
        }

        [Category("Chart Design"),
        Editor(typeof(CollectionEditor), typeof(UITypeEditor)),
        Description("The collection of the color palette."),
        NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public CustomPaletteCollection SeriesCustomPalette
        {
            get
            {

                // Created on first use. Draw uses it only when Palette is Custom.
                if (customPalette == null)
                    customPalette = new CustomPaletteCollection();
                return customPalette;
            }
        }

        [Category("Chart Design"),
        Description("The rendering quality for this Graphics object."),
        DefaultValue(SmoothingMode.AntiAlias)]
        public SmoothingMode SmoothingMode
        {
            get
            {
                return smoothingMode;
            }
            set
            {
                // Invalid and unchanged values are ignored. Accepted values go to the current
                // chart object, and UpdateChartType reapplies them to any new one.
                if (smoothingMode != value && value != SmoothingMode.Invalid)
                {
                    smoothingMode = value;
                    currentChart.SmoothingMode = value;
                }
            }
        }

        [Description("The rendering mode for text associated with this Graphics object."),
        Category("Chart Design"),
        DefaultValue(System.Drawing.Text.TextRenderingHint.AntiAlias)]
        public System.Drawing.Text.TextRenderingHint TextSmoothingMode
        {
            get
            {
                return txtSmoothingMode;
            }
            set
            {
                // Works like SmoothingMode: an unchanged value is ignored, and a new value is
                // pushed to the chart object and kept here for later chart objects.
                if (txtSmoothingMode != value)
                {
                    txtSmoothingMode = value;

                    currentChart.TextSmoothing = value;
                }
            }
        }
        #endregion

        #region Appearance properties

        [Description("Chart Whole Background object."),
        Category("Appearance"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public BackgroundStyle Background
        {
            get
            {
                // Created on first use with an XmlName default, because serialization locates the
                // element by that name.
                if(background == null)
                    background = new BackgroundStyle(true);
                if(background.XmlName == null || background.XmlName.Length == 0)
                    background.XmlName = "WholeBackground";

                return background;
            }
            set
            {
                background = value;
            }
        }

        [Description("Chart Background object."),
        Category("Chart Design"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public BackgroundStyle InnerChartBackground
        {
            get
            {
                // Created on first use with an XmlName default, like Background.
                if (innerBackground == null)
                    innerBackground = new BackgroundStyle(true);
                if (innerBackground.XmlName == null || innerBackground.XmlName.Length == 0)
                    innerBackground.XmlName = "InnerChartBackground";

                return innerBackground;
            }
            set
            {
                innerBackground = value;
            }
        }
        #endregion

        #region Chart type, view and axes properties

        /// <summary>
        /// Set or get the current chart type.
        /// </summary>
        [Category("Chart Design"),
        Description("Determines the ChartType."),
        DefaultValue(ChartTypes.VerticalBar),
        RefreshProperties(RefreshProperties.All)]
        public ChartTypes Chart
        {
            get
            {
                return chartType;
            }
            set
            {
                // A changed type rebuilds the chart object in UpdateChartType. Settings held only
                // on the old object, such as axis styles or bound data, are not carried over.
                if (chartType != value)
                {
                    chartType = value;
                    UpdateChartType();
                }
            }
        }

        /// <summary>
        /// Set or get the current chart view.
        /// </summary>
        [NotifyParentProperty(true),
        DefaultValue(ChartViews.View2D),
        Category("Chart Design"),
        RefreshProperties(RefreshProperties.Repaint),
        Description("Determines the Chart View.")]
        public ChartViews View
        {
            get
            {
                return chartView;
            }
            set
            {
                // Only an actual change runs CheckBackColorViewer, which can swap the inner
                // background color.
                if (chartView != value)
                {
                    chartView = value;
                    CheckBackColorViewer(value);
                }
            }
        }

        [NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty),
        Category("Axes"),
        Description("The set of properties to be edited with CollectionEditor."),
        Editor(typeof(CollectionEditor), typeof(UITypeEditor))]
        public AxisCollection AdditionalAxis
        {
            get
            {
                // The axis properties in this region belong to the current chart object, so they
                // refer to the new object after Chart changes.
                return currentChart.AdditionalAxis;
            }
        }

        [Category("Axes"),
        NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public XYAxisStyle XAxis
        {
            get
            {
                return currentChart.XAxisStyle;
            }
            set
            {
                currentChart.XAxisStyle = value;
            }
        }

        [Category("Axes"),
        PersistenceMode(PersistenceMode.InnerProperty),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public XYAxisStyle YAxis
        {
            get
            {
                return currentChart.YAxisStyle;
            }
            set
            {
                currentChart.YAxisStyle = value;
            }
        }

        [PersistenceMode(PersistenceMode.InnerProperty),
        Category("Axes"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public XYZAxisStyle ZAxis
        {
            get
            {
                return currentChart.ZAxisStyle;
            }
            set
            {
                currentChart.ZAxisStyle = value;
            }
        }

        [Category("Chart Design"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public ChartStyle ChartStyle
        {
            get
            {
                return (ChartStyle)currentChart.Style;
            }
            set
            {
                // Assigning the same style object does nothing; a different one replaces the
                // chart's style, and BindingStyle is called.
                if (!object.ReferenceEquals(currentChart.Style, value))
                {
                    currentChart.Style = value;
                    currentChart.BindingStyle();
                }
            }
        }

        [Category("Chart Real3D Setting"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Real3DView Real3DSetting
        {
            get
            {
                return currentChart.Real3DView;
            }
            set
            {
                // Each assignment flips Dirty rather than setting it to a fixed value.
                currentChart.Real3DView = value;
                Dirty = !dirty;
            }
        }

        /// <summary>
        /// Get a newly drawn image of the chart.
        /// </summary>
        public System.Drawing.Image ChartImage
        {
            get
            {
                // Every read draws a new Bitmap through GetChart; the caller owns it and must
                // dispose it.
                return GetChart();
            }
        }

        /// <summary>
        /// Delete the listed temporary image files.
        /// </summary>
        private void CleanUpImageTemp(ref ArrayList deleteObject)
        {
            // Deletes each listed file that exists, skips missing ones, then empties the list. A
            // failed delete throws before Clear, so the list is left unchanged.
            FileInfo fileInfo = null;
            foreach (string fileName in deleteObject)
            {
                fileInfo = new FileInfo(fileName);
                if (fileInfo.Exists)
                    fileInfo.Delete();
            }
            deleteObject.Clear();
        }
        #endregion

        #region data properties

        /// <summary>
        /// Set and get the current data source.
        /// </summary>
        [Category("Data"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),       
        DefaultValue(null),
        RefreshProperties(RefreshProperties.Repaint),
        TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        public object DataSource
        {
            get
            {
                return this.dataSource;

            }
            set
            {
                // Accepts null, IListSource or IEnumerable, which covers both DataSet and
                // DataTable; anything else throws ArgumentException. OnDataSourceChanged binds
                // only DataSet and DataTable sources.
                if (value == null ||
                    value is IListSource ||
                    value is System.Collections.IEnumerable)
                {
                    dataSource = value;
                }
                else
                {
                    throw new ArgumentException("Invalid DataSource Type", "DataSource");
                }
            }
        }

        
        /// <summary>
        /// Get or set the datamemder.
        /// </summary>
        /// 
        [Category("Data"),
        Description("The member of the data source that you want to bind."),              
        DefaultValue(""),
        Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(UITypeEditor))]
        public string DataMember
        {
            get
            {
                // Kept in ViewState, so it survives postbacks; an unset value reads as "".
                return (string)ViewState["DataMember"] ?? string.Empty;

            }
            set
            {
                this.ViewState["DataMember"] = value;
            }
        }

        /// <summary>
        /// Get or set the data layout of the chart control.
        /// </summary>
        [Category("Data"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        NotifyParentProperty(true),
        TypeConverter(typeof(ExpandableObjectConverter)),
        PersistenceMode(PersistenceMode.InnerProperty)]
        public ValdezoDataLayout DataLayout
        {
            get { return this.dataLayout; }
            set 
            {
                // A new layout is attached to the chart object and subscribed to
                // ValdezoDataLayout_Changed; assigning the same instance does nothing.
                if (this.dataLayout != value)
                {
                    this.dataLayout = value;
                    currentChart.ChartDataLayout = value;
                    this.dataLayout.ValdezoDataLayoutChanged += new EventHandler(ValdezoDataLayout_Changed);
                }
            }
        }
        
        
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool SuspendDataLayout
        {
            // TestLabel sets the field to true while it changes the layout flags.
            get { return suspendDataLayout; }
            set { suspendDataLayout = value; }
        }
        
        /// <summary>
        /// Get or set the datasource xml file name.
        /// </summary>
        [Category("Data"),
        DefaultValue(null),
        Editor(typeof(Valdezo.Glib.Design.UIEditors.XmlOpenUIEditor), typeof(UITypeEditor))]
        public string DataSourceFilename
        {
            get { return this.xmlFilename; }
            set
            {
                // A new, non-empty name loads the file immediately and records its last write time
                // for CheckUptodateXml.
                if (xmlFilename != value)
                {
                    xmlFilename = value;
                    if (value != null && value.Equals(string.Empty) == false)
                    {
                        LoadXmlData(value);
                        xmlFileInfo = new FileInfo(xmlFilename);
                        xmlLastWriteTime = xmlFileInfo.LastWriteTime;                    
                    }
                }
                else
                {
                    // Assigning the same name again only checks whether the file has changed since
                    // it was loaded.
                    if (value != null && value.Equals(string.Empty) == false && xmlFileInfo != null)
                        CheckUptodateXml();
                }
            }
        }

        private void CheckUptodateXml()
        {
            // Does nothing while a prompt is already open. If the file's write time differs from
            // the recorded one, the user is asked whether to reload; a missing file clears the
            // stored name.
            if (oneTimeMessage == false)
            {
                xmlFileInfo.Refresh();
                if (xmlFileInfo.Exists == true)
                {
                    if (xmlFileInfo.LastWriteTime.Equals(xmlLastWriteTime) == false)
                    {
                        oneTimeMessage = true;
                        // Uses a Windows Forms message box, so this prompt only makes sense in a
                        // desktop process such as the designer; the flag is cleared once the
                        // prompt is answered.
                        if (System.Windows.Forms.MessageBox.Show(this.xmlFilename + "\n\nThis xml datasource file has been modified. \n Do you want to reload it?", "Valdezo Charts ", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                        {
                            LoadXmlData(xmlFilename);
                            xmlLastWriteTime = xmlFileInfo.LastWriteTime;
                        }
                        oneTimeMessage = false;
                    }
                }
                else
                {
                    // Once the name is cleared, assigning the same file name again counts as a
                    // change, and the file is loaded afresh.
                    xmlFilename = string.Empty;
                }
            }
        }
        #endregion
        #region Implement the Bind Data method of the Chart
        public override void DataBind()
        {
            // Runs the base data binding first, then binds the chart from DataSource.
            base.DataBind();
            this.BindData();
        }
        /// <summary>
        /// Bind the Chart to the data by calling OnDataSourceChanged
        /// </summary>
        public void BindData()
        {            
             // Binding goes through OnDataSourceChanged, which picks the path based on the
             // DataSource type.
             OnDataSourceChanged(EventArgs.Empty);            
        }

        /// <summary>
        /// Bind the Chart to the data
        /// </summary>
        public void BindData(DataSet ds)
        {
            // Converts the DataSet into the chart's own data set form and binds it with the
            // current data layout.
            AutoDataSet autoDataSet = new AutoDataSet(ds);
            this.currentChart.BindData(autoDataSet.GetValdezoDataSet(), dataLayout);
        }

        /// <summary>
        /// Bind the Chart to the data
        /// </summary>
        public void BindData(ValdezoDataSet dataset)
        {
            this.currentChart.BindData(dataset, dataLayout);
        }

        /// <summary>
        /// Bind the Chart to the data
        /// </summary>
        /// <param name="dataset">ValdezoDataSet</param>
        public void BindDataAndListenForErrors(ValdezoDataSet dataset)
        {
            // When the chart object does not throw on errors, render errors are forwarded through
            // OnChartWebRenderError. Removing the handler before adding it keeps a single
            // subscription, since UpdateChartType has already subscribed it.
            if (! currentChart.ThrowEventOnErrors)
            {
                currentChart.OnChartRenderError -= new ValdezoChartRenderErrorEventHandler(currentChart_OnChartRenderError);
                currentChart.OnChartRenderError += new ValdezoChartRenderErrorEventHandler(currentChart_OnChartRenderError);
            }
            this.BindData(dataset);
        }
        /// <summary>
        /// Loads the specified file name into the data source dataset
        /// </summary>
        /// <param name="filename">Name of the XML file to parse</param>
        private void LoadXmlData(string filename)
        {
            // An empty name does nothing. Otherwise the shared DataSet is reused, its tables are
            // cleared, and it is refilled from the file.
            if (filename.Length != 0)
            {
                if (xmlData == null)
                    xmlData = new DataSet("DemoDataSet");

                xmlData.Tables.Clear();
                XmlReaderSettings settings = new XmlReaderSettings();
                // DTDs are rejected, and with no resolver set the reader does not fetch external
                // resources.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(filename, settings))
                {
                    xmlData.ReadXml(reader, XmlReadMode.Auto);
                }
                // DataSource and DataMember are cleared, so a later DataBind does not replace the
                // file data.
                this.DataMember = "";
                this.DataSource = null;

                // The chart is bound only when the file yields at least one table; TestLabel looks
                // at the first table only.
                if (xmlData.Tables.Count > 0)
                {
                    TestLabel(xmlData.Tables[0]);
                    this.BindData(xmlData);
                }
            }
        }
        /// <summary>
        /// Prepares the test data layout for Xml that is loaded outside
        /// the control.  This is necessary because the loaded data 
        /// will cause the AutoDataLayout to fail based on the nature of the data
        /// being content.  This method solves this problem.
        /// </summary>
        private void TestLabel(DataTable dt)
        {

            //now, check for AutoDataLayout - if disabled, don't bother with this algorithm
            //since the user cannot be reasonably expecting it.

            if (dataLayout.IsDefault != true)
                return;

            // Guesses the label layout from two cells, and runs only while the layout is still the
            // default. Cell [0][1] parsing as a number means the first row is data. Cell [1][0]
            // parsing as a number means the first column is data. For rows ("Month", "Sales") and
            // ("Jan", "12"), "Sales" and "Jan" fail to parse, so both flags become true. A table
            // with fewer than two rows also sets FirstColumnasLabel to true. Parsing uses the
            // current culture.
            suspendDataLayout = true;
            try
            {
                double test = double.Parse(dt.Rows[0][1].ToString());
                dataLayout.FirstRowasLabel = false;
            }
            catch
            {
                dataLayout.FirstRowasLabel = true;
            }
            try
            {
                double test = double.Parse(dt.Rows[1][0].ToString());
                dataLayout.FirstColumnasLabel = false;
            }
            catch
            {
                dataLayout.FirstColumnasLabel = true;
            }
            // Series are always taken from rows for XML-loaded data.
            dataLayout.DataSeriesInRows = true;
            suspendDataLayout = false;
        }
        #endregion
        #region Implement the DataSource Changed event
        private void ValdezoChartItemChanged(object sender, System.Windows.Forms.ItemChangedEventArgs ea)
        {
            // Any item change rebinds the whole data source.
            OnDataSourceChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Bind the chart to the data
        /// </summary>
        private void OnDataSourceChanged(EventArgs e)
        {
            // Only DataSet and DataTable sources are bound here; any other accepted source does
            // nothing.
            if (this.dataSource != null)
            {
                if (this.dataSource is DataSet)
                {
                    if (this.DataMember.Length == 0)
                    {
                        DataSet dsetData = dataSource as DataSet;
                        if (dsetData != System.Convert.DBNull)
                        {
                            this.BindData(dsetData);
                            return;
                        }
                    }
                    else
                    {
                        // With DataMember set, only the named table is copied into a new DataSet,
                        // so the caller's DataSet is not changed.
                        DataSet ds = dataSource as DataSet;
                        DataSet newDs = new DataSet("BindData");
                        DataTable newDt = new DataTable("BindDataTable");
                        newDt = ds.Tables[this.DataMember].Copy();
                        newDs.Tables.Add(newDt);
                        if (newDs != System.Convert.DBNull)
                        {
                            this.BindData(newDs);
                            return;
                        }
                    }
                }
                else if (this.dataSource is DataTable)
                {
                    // A DataTable is copied into a new DataSet, because BindData takes a DataSet.
                    DataSet getDataSet = new DataSet("BindData");
                    DataTable dtData = new DataTable("BindDataTable");
                    dtData = (dataSource as DataTable).Copy();
                    getDataSet.Tables.Add(dtData);
                    if (getDataSet != System.Convert.DBNull)
                        this.BindData(getDataSet);
                }
            }
        }


        /// <summary>
        /// process when the primary legend changed.
        /// Currently, this event haven't done anything.
        /// </summary>
        private void OnPrimaryLegendChanged(EventArgs e)
        {
        }
        #endregion

        #region data binding

        /// <summary>
        /// Connects the primary legend's visibility changes and the chart's legend data requests to
        /// each other.
        /// </summary>
        private void BindLegendData()
        {
            if (primaryLegend != null)
            {
                PrimaryLegend.VisibleChanged += new EventHandler(currentChart.OnPrimaryLegendVisibleChanged);
                currentChart.PrimaryLegendRequestData += new Valdezo.Charts.LegendRequestEventHandler(primaryLegend.LegendRespone);
            }
        }

        #endregion
        #region Update Surface Chart Type and Create Chart Instance

        private void UpdateChartType()
        {
            if (currentChart != null)
            {
                // The old chart object's error handler is detached before disposal, so it does not
                // keep a handler to this control.
                currentChart.OnChartRenderError -= new ValdezoChartRenderErrorEventHandler(currentChart_OnChartRenderError);
                currentChart.Dispose();
            }
            // The new chart object gets the render-error relay, the evaluation flag and both
            // smoothing modes from the control. Its style's data-point label is then passed to the
            // control's DataPointLabelStyle through Clone.
            currentChart = Valdezo.Glib.Container.ChartFactory.MakeChart(chartType, true);
            currentChart.OnChartRenderError += new ValdezoChartRenderErrorEventHandler(currentChart_OnChartRenderError);
            currentChart.showEvaluationText = this.evalTextShow;
            currentChart.SmoothingMode = this.smoothingMode;
            currentChart.TextSmoothing = this.txtSmoothingMode;
            DataPointLabelStyle.Clone(((Valdezo.Glib.Styles.ChartStyle)currentChart.Style).DataPointLabel);

            // Surface charts force a custom four-color palette, written straight to the field so
            // the Palette setter's designer seeding is skipped.
            if (chartType == ChartTypes.Surface)
            {
                this.palette = Palette.Custom;
                this.SeriesCustomPalette.Clear();
                this.SeriesCustomPalette.AddRange(
                    new Color[]
                        {
                            Color.Red,
                            Color.Purple,
                            Color.Yellow,
                            Color.Green,
                        });
            }
            else if (palette == Palette.Custom)
            {
                // Switching to any type other than Surface resets a custom palette to Default. For
                // example, Palette Custom followed by a change to another type leaves Palette at
                // Default.
                palette = Palette.Default;
            }
        }

        #endregion

        #endregion
        #region Public Properties

        /// <summary>
        /// Get the current chart instance.
        /// </summary>
        public Valdezo.Charts.BaseChart CurrentChart
        {
            // Can be null after Dispose and is replaced whenever Chart changes, so a reference
            // kept by a caller can go stale.
            get {
                return currentChart;
            }

        }
        private void CheckBackColorViewer(ChartViews newView)
        {
            // Switching to 3D turns a transparent solid-color inner background silver, for chart
            // types that isNotIgnorChartType accepts. Switching back to 2D turns a silver
            // solid-color background transparent again. Other views and fill styles are left
            // alone.
            if (newView == ChartViews.View3D)
            {
                if (currentChart.isNotIgnorChartType(chartType) && InnerChartBackground.FillObjectWeb.BackColor == Color.Transparent && InnerChartBackground.FillStyle == FillStyle.Color)
                {
                    InnerChartBackground.FillObjectWeb.BackColor = Color.Silver;
                }
            }
            else if (newView == ChartViews.View2D)
            {
                if (InnerChartBackground.FillObjectWeb.BackColor == Color.Silver && InnerChartBackground.FillStyle == FillStyle.Color)
                {
                    InnerChartBackground.FillObjectWeb.BackColor = Color.Transparent;
                }
            }
        }
        /// <summary>
        /// Set y axis scale label from an array of string.
        /// </summary>
        public void SetYAxisLabel(string[] labels)
        {
            // The four axis-label methods forward to the current chart object, so their effect is
            // lost if Chart changes later.
            currentChart.SetYAxisLabel(labels);
        }
        /// <summary>
        /// Set x axis scale label from an array of string.
        /// </summary>
        public void SetXAxisLabel(string[] labels)
        {
            currentChart.SetXAxisLabel(labels);
        }
        /// <summary>
        /// Set y axis scale label.
        /// </summary>
        public void SetYAxisLabel(bool usedefault)
        {
            currentChart.SetYAxisLabel(usedefault);
        }
        /// <summary>
        /// Set x axis scale label.
        /// </summary>
        public void SetXAxisLabel(bool usedefault)
        {
            currentChart.SetXAxisLabel(usedefault);
        }

        #region other public properties

        /// <summary>
        /// return the flag if the chart type is one of the horizontal chart.
        /// </summary>
        private bool isXValueAxis()
        {
            // True only for HorizontalBar, HorizontalStackedBar100 and HorizontalMultiple.
            return Chart.Equals(ChartTypes.HorizontalBar) ||
                      Chart.Equals(ChartTypes.HorizontalStackedBar100) ||
                      Chart.Equals(ChartTypes.HorizontalMultiple);
        }

        private void SetStackedDirty(Valdezo.Glib.Axis.XYAxisStyle axis)
        {
        }

        /// <summary>
        /// Calculate the data maximum for the current dataset of the control.
        /// </summary>
        private float GetDataMaximum(Valdezo.Data.DataSet.IValdezoData data)
        {
            // For each row index i, sums GetValue(j, i) over all columns j and keeps the largest
            // sum. The running maximum starts at 0, so empty or all-negative data returns 0. For
            // example, values 3 and 4 at row 0 and 5 and -1 at row 1 give sums of 7 and 4, so the
            // result is 7.
            int ndata = data.GetColumnCount();
            int nlabel = data.GetRowCount();

            float value = 0;
            float max = 0;

            for (int i = 0; i < nlabel; i++)
            {
                value = 0;

                for (int j = 0; j < ndata; j++)
                    value += (float)data.GetValue(j, i);

                max = Math.Max(max, value);

            }
            return max;
        }

        private string GetImageExtension(ValdezoWebImageFormat format)
        {
            // Returns the upper-case extension used in temporary file names; any unlisted format
            // falls back to PNG, matching GetImageFormat.
            switch (format)
            {
                case ValdezoWebImageFormat.Png:
                    return "PNG";
                case ValdezoWebImageFormat.Gif:
                    return "GIF";
                case ValdezoWebImageFormat.Bmp:
                    return "BMP";
                case ValdezoWebImageFormat.Icon:
                    return "ICON";
                case ValdezoWebImageFormat.Jpeg:
                    return "JPG";
                default:
                    return "PNG";
            }
        }

        private System.Drawing.Imaging.ImageFormat GetImageFormat(ValdezoWebImageFormat format)
        {
            // Maps the control's format setting to the GDI+ encoder format, falling back to PNG
            // like GetImageExtension.
            switch (format)
            {
                case ValdezoWebImageFormat.Png:
                    return System.Drawing.Imaging.ImageFormat.Png;
                case ValdezoWebImageFormat.Gif:
                    return System.Drawing.Imaging.ImageFormat.Gif;
                case ValdezoWebImageFormat.Bmp:
                    return System.Drawing.Imaging.ImageFormat.Bmp;
                case ValdezoWebImageFormat.Icon:
                    return System.Drawing.Imaging.ImageFormat.Icon;
                case ValdezoWebImageFormat.Jpeg:
                    return System.Drawing.Imaging.ImageFormat.Jpeg;
                default:
                    return System.Drawing.Imaging.ImageFormat.Png;
            }
        }

        #endregion

        #region Limitation Properties        
        /// <summary>
        /// Serialize the shadow width only if a frame is set.
        /// </summary>
        private bool ShouldSerializeInternalShadowWidth()
        {
            // The designer serializer finds ShouldSerialize methods by name. Shadow width and
            // round-corner settings are persisted only when a frame type is set.
            return !(valdezoFrame.FrameType == FrameType.None);
        }
        /// <summary>
        /// Serialize the round corner only if a frame is set.
        /// </summary>
        private bool ShouldSerializeRoundCorner()
        {
            return !(valdezoFrame.FrameType == FrameType.None);
        }
        private bool ShouldSerializePrimaryLabel()
        {
            // Label styles are persisted only while the label is visible, so settings on hidden
            // labels are not saved.
            return primaryLabel.LabelStyle.Visible;
        }
        private bool ShouldSerializeSecondaryLabel()
        {
            return secondaryLabel.LabelStyle.Visible;
        }
        private bool ShouldSerializeReal3DSetting()
        {
            // Real3D settings are persisted only when the view is Real3D.
            return View == ChartViews.Real3D ? true : false;
        }
        #endregion
    }
    #endregion
}
