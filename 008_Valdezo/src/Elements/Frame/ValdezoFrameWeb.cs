using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections;
using System.Web.UI.WebControls;
using System.Xml;

using Valdezo.Utils.Serialization;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Styles;
using Valdezo;

using ArrayList = System.Collections.ArrayList;
using Hashtable = System.Collections.Hashtable;

using Valdezo.Glib.Design.Configuration;
using Valdezo.Utils.Debug;
using Valdezo.Utils.Resource;
using System.Web.UI;

namespace Valdezo.Elements.Frame {
    [
    DefaultProperty("Text"),
    ToolboxItem(false),
    DesignTimeVisible(false),
    ]
    public class ValdezoFrameWeb : System.Web.UI.WebControls.Image, IValdezoFrame, IStyleSerializer, IDrawable, ILayoutableControl {
        #region Field

        private string text;
        private PointF location;
        private bool visible;
        private DashStyle dashStyle;
        private int borderWidth;

        private HatchStyle hatchStyle;
        // FrameType.HatchFrame Only
        private Color frameColor;
        // (FrameType.ColorFrame,FrameType.HatchFrame,FrameType.ImageFrame( ForeColor ))
        private Color frameBackColor;
        // FrameType.HatchFrame Only
        private Color frameShadowColor;

        private Color transparentKey;
        // FrameType.ImageFrame Only
        private ImageFrameStyle imageFrameStyle;
        private System.Drawing.Image frameImage;
        private FrameRoundCorner roundCorner;

        private int shadowAngle;

        private FrameType frameType;

        private float leftFactor;
        private float rightFactor;
        private float topFactor;
        private float bottomFactor;

        private float shadow;

        private float roundRadius;
               
        private object[] ignorNode;
        #endregion
        
        #region Event
        /// <summary>
        ///  Occurs when the Frame Type is changed.
        /// </summary>
        [Description("Occurs when the Frame Type is changed.")]
        public event EventHandler FrameTypeChanged;

        /// <summary>
        ///  Occurs when the Frame Style is changed.
        /// </summary>
        [Description("Occurs when the Frame Style is changed.")]
        public event EventHandler FrameStyleChanged;

        /// <summary>
        ///  Occurs when internal path of the frame is changed.
        /// </summary>
        [Description("Occurs when internal path of the frame is changed.")]
        public event EventHandler InternalPathChanged;

        /// <summary>
        ///  Occurs when the Image Frame Style is changed.
        /// </summary>
        [Description("Occurs when the Frame Type is changed.")]
        public event EventHandler ImageFrameStyleChanged;       
        #endregion

        // XmlName name of the Element. It is incremented number of child element before inserting it as a child.
        private String xmlname = String.Empty;
        private ResourceUtils ru;
        // Shared by every render, as each request makes a new control.
        private static ArrayList oldImageFilename = new ArrayList();
        private static string fullPath;

        /// <summary>
        /// Frame constructor.
        /// </summary>
        /// <example>
        /// Instantiate the Frame object and add it to Elemnt.
        /// <code>
        /// ValdezoFrameWeb frme = new ValdezoFrameWeb();
        /// </code>
        /// </example>
        public ValdezoFrameWeb() : base() {
            location = PointF.Empty;
            //Create New Sub-Class Object.
            roundCorner = new FrameRoundCorner();
            frameColor = Color.DimGray;
            hatchStyle = HatchStyle.DiagonalBrick;

            // Set Default value
            FrameBackColor = Color.Gainsboro;
            ShadowColor = Color.Gray;
            borderWidth = 10;
            roundRadius = 45;
            shadowAngle = 135;
            shadow = 0;
            frameType = FrameType.None;
            imageFrameStyle = ImageFrameStyle.shade2;
        }

        #region Properties

        private System.Drawing.Image Image {
            get { return frameImage; }
            set { 
                if (frameImage != value) {
                    frameImage = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets for CornerRadius.
        /// </summary>
        private float CornerRadius {
            get {
                return roundRadius;
            }
            set {
                roundRadius = value;
            }
        }

        private float Bound_LeftFactor {
            get {
                return leftFactor;
            }
            set {
                leftFactor = value;
            }
        }

        private float Bound_RightFactor {
            get {
                return rightFactor;
            }
            set {
                rightFactor = value;
            }
        }

        private float Bound_TopFactor {
            get {
                return topFactor;
            }
            set {
                topFactor = value;
            }
        }

        private float Bound_BottomFactor {
            get {
                return bottomFactor;
            }
            set {
                bottomFactor = value;
            }
        }

        private Color FrameTransparentKey {
            get {
                return transparentKey;
            }
            set {
                if (transparentKey != value) {
                    transparentKey = value;
                }
            }
        }

        [
        DefaultValue( "Test Text" ),
        Bindable(true),        
        Category( "Appearance" )
        ]
        public string Text {
            get { return text; }
            set {
                    text = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating What type of Frame Should be drawn.
        ///         /// Accept FrameType Values.
        /// None,ColorFrame,HatchFrame,ImageFrame
        /// </summary>
        /// <value>
        /// A FrameType value. The default is FrameType.None.
        /// </value>
        [
        Category( "Styles" ),
        RefreshProperties( RefreshProperties.Repaint ),
        DefaultValue( FrameType.None ),
        Description( "Determines the frame type." )
        ]
        public FrameType FrameType {
            get { return frameType; }
            set {
                if (frameType != value) {
                    frameType = value;
                    OnFrameTypeChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// The width of the Frame Shadow .
        /// </summary>
        /// <value>
        /// A System.Single object representing the width of the shadow.
        /// </value>
        [
        Category( "Styles" ),
        Description( "Determines whether the frame shadow is visible or hidden." ),
        DefaultValue( 0 )
        ]
        public float Shadow {
            get { return shadow; }
            set {
                if (shadow != value) {
                    shadow = value;
                    OnInternalPathChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating The angle of the Frame Shadow.
        /// </summary>
        [
        Description( "The angle of the Frame Shadow." ),
        Category( "Styles" ),
        DefaultValue( 135 )
        ]
        public int ShadowAngle {
            get { return shadowAngle; }
            set {
                if (shadowAngle != value) {
                    shadowAngle = value;
                    OnInternalPathChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating Determines the foreground color of the Shape frame.
        /// </summary>
        /// <value>
        /// A Color structure that represents the shadow color for this Frame.
        /// The default color is Color.Gray
        /// </value>
        [
        DefaultValue( typeof( Color ), "DarkGray" ),
        Category( "Styles" ),
        Description( "A Color structure that represents the shadow color for this Frame." )
        ]
        public Color ShadowColor {
            get { return frameShadowColor; }
            set {
                if (frameShadowColor != value) {
                    frameShadowColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating Determines whether the frame is visible or hidden.
        /// </summary>
        /// <value>
        /// True if the frame is visible; otherwise, false. The default is false.
        /// </value>
        [
        Category( "Styles" ),
        DefaultValue( false ),
        Description( "Determines whether the frame is visible or hidden." )
        ]
        public bool ShowFrame {
            get { return visible; }
            set {
                if (visible != value)
                    visible = value;
            }
        }

        #region Frame
        /// <summary>
        /// Gets or sets a value indicating The LineDash style used when drawing the Frame in the WebChart against specific factor.
        /// WebChart only implement the desinger properties.
        /// </summary>
        /// <value>
        /// A System.Drawing.Drawing2D.DashStyle object representing the dash style of the border of the Frame.
        /// The supported values of properties are Dash, DashDot, DashDotDot, Dot, Solid.
        /// </value>
        [
        Category( "Styles" ),
        Editor( typeof( DashStyleEditor ), typeof( UITypeEditor ) ),
        Description( "The style used for dashed lines drawn with this Frame object." ),
        DefaultValue( DashStyle.Solid )
        ]
        public DashStyle DashStyle {
            get { return dashStyle; }
            set {
                if ((dashStyle != value) && (value != DashStyle.Custom)) {
                    dashStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the hatch style used when drawing the hatched Frame.
        /// </summary>
        /// <value>
        /// A  HatchStyle, object that represents the HatchStyle to use when drawing lines.
        /// </value>
        [
        DefaultValue( HatchStyle.DiagonalBrick ),
        Category( "Styles" )
        ]
        public HatchStyle HatchStyle {
            get { return hatchStyle; }
            set {
                if (hatchStyle != value) {
                    hatchStyle = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the border color of the Frame.
        /// </summary>
        /// <value>
        /// A Color structure that represents the border color of the Frame.
        /// The default color is Color.DimGray.
        /// </value>
        [
        Description( "A Color structure that represents the foreground color for this Frame." ),
        Category( "Styles" )
        ]
        public Color FrameColor {
            get { return frameColor; }
            set {
                if (frameColor != value) {
                    frameColor = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating Internal It is Drawing Color that create
        /// HatchFrame's  foreground color value of the border of the Frame.
        /// </summary>
        /// <value>
        /// A Color structure that represents the Internal foreground color for this Frame.
        /// </value>
        [
        Category( "Styles" ),
        Description( "A Color structure that represents the background color for this Frame." ),
        DefaultValue( typeof( Color ), "Gainsboro" )
        ]
        public Color FrameBackColor {
            get { return frameBackColor; }
            set {
                if (frameBackColor != value) {
                    frameBackColor = value;
                }
            }
        }

        /// <summary>
        /// The width of the Frame Border.Valid range is 1 - 20
        /// </summary>
        /// <value>
        /// A System.Int32 representing the border width of the Frame.
        /// </value>
        [
        Description( "The width of the Frame Border." ),
        Category( "Styles" ),
        DefaultValue( 10 )
        ]
        public int BorderWidth {
            get { return borderWidth; }
            set {
                if (borderWidth != value) {
                    borderWidth = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the image style used when drawing the image Frame.
        /// </summary>
        /// <value>
        /// An ImageFrameStyle value that selects the image for this Frame.
        /// </value>
        [
        Category( "Styles" ),
        Description( "A ImageStyle enumeration that represents the image for this Frame." ),
        DefaultValue( ImageFrameStyle.blur )
        ]
        public ImageFrameStyle ImageFrameStyle {
            get { return imageFrameStyle; }
            set {
                if (imageFrameStyle != value) {
                    imageFrameStyle = value;
                    if (frameType == FrameType.ImageFrame) {
                        OnImageFrameStyleChanged( EventArgs.Empty );
                        OnInternalPathChanged( EventArgs.Empty );
                        OnFrameStyleChanged( EventArgs.Empty );
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets which corners of the inner path of the Frame are rounded.
        /// </summary>
        [
        DesignerSerializationVisibility( DesignerSerializationVisibility.Content ),
        Category( "Styles" ),
        Description( "Determines innerpath frame is round corner." )
        ]
        public FrameRoundCorner RoundCorner {
            get { return roundCorner; }
            set {
                if (roundCorner != value) {
                    roundCorner = value;
                    OnInternalPathChanged( EventArgs.Empty );
                }
            }
        }
        #endregion

        #region (Unuse)
        [Browsable( false )]
        public override BorderStyle BorderStyle {
            get {
                return base.BorderStyle;
            }
            set {
                base.BorderStyle = value;
            }
        }

        [Browsable( false )]
        public override Color BorderColor {
            get {
                return base.BorderColor;
            }
            set {
                base.BorderColor = value;
            }
        }

        [Browsable( false )]
        public override Color ForeColor {
            get {
                return base.ForeColor;
            }
            set {
                base.ForeColor = value;
            }
        }

        [Browsable( false )]
        [Category( "ChartDesign" )]
        public override ImageAlign ImageAlign {
            get {
                return base.ImageAlign;
            }
            set {
                base.ImageAlign = value;
            }
        }

        [Browsable( false )]
        [Category( "ChartDesign" )]
        public override string ImageUrl {
            get {
                return base.ImageUrl;
            }
            set {
                base.ImageUrl = value;
            }
        }
        #endregion

        #region Unit

        /// <summary>
        /// Gets or sets  y pos of this Frame.
        /// </summary>
        /// <value>A System.Single.
        /// </value>
        public float InternalY {
            get {
                return location.Y;
            }
            set {
                location.Y = value;
            }
        }

        /// <summary>
        /// Gets or sets the x- pos of this Frame.
        /// </summary>
        /// <value>
        /// A System.Single.
        /// </value>
        public float InternalX {
            get {
                return location.X;
            }
            set {
                location.X = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of this Frame.
        /// </summary>
        /// <value>
        /// A System.Single.
        /// </value>
        public float InternalWidth {
            get {
                return (float)Width.Value;
            }
            set {
                Width = new Unit(value);
            }
        }

        /// <summary>
        /// Gets or sets the height of this Frame.
        /// </summary>
        /// <value>
        /// A System.Single.
        /// </value>
        public float InternalHeight {
            get {
                return (float)Height.Value;
            }
            set {
                Height = new Unit(value);
            }
        }

        #endregion

        #endregion

        #region Draw

        /// <summary>
        /// Draws the shadow of this Frame on the specified System.Drawing.Graphics surface.
        /// </summary>
        /// <param name="g">
        /// The System.Drawing.Graphics surface to draw the shadow of this Frame.
        /// </param>
        /// <remarks>
        /// The shadow is drawn only if Shadow is greater than zero and a frame type is set.
        /// </remarks>
        public void DrawFrameShadow( System.Drawing.Graphics g ) {
            if (isDrawShadow()) {
                GraphicsPath path;
                if (isImageFrame())
                    path = DrawingUtils.DefineImageFrameInnerPath(
                        location.X, location.Y, (float)Width.Value, (float)Height.Value,
                        leftFactor, rightFactor, topFactor, bottomFactor, CornerRadius,
                        ShadowAngle, 0f, RoundCorner.GetRoundCornerFactor() );
                else
                    path = DrawingUtils.DefineInternalPath(
                        location.X, location.Y, (float)Width.Value, (float)Height.Value,
                        CornerRadius, BorderWidth, ShadowAngle, 0f,
                        RoundCorner.GetRoundCornerFactor() );

                DrawingUtils.FillPathShadow(g, path, Shadow, ShadowAngle, ShadowColor );
                path.Dispose();
            }
        }

        /// <summary>
        /// Draws this Frame on the specified System.Drawing.Graphics surface.
        /// </summary>
        /// <param name="g">
        /// The System.Drawing.Graphics surface to draw this Frame.
        /// </param>
        /// <remarks>
        /// Nothing is drawn if the FrameType is None.
        /// </remarks>
        public void Draw( System.Drawing.Graphics g ) {
            // Exit if no frame is defined
            if (FrameType.Equals( FrameType.None )) 
                return;

            g.SmoothingMode = SmoothingMode.AntiAlias;

            // Create Outher Frame Rectangle
            Rectangle outer = new Rectangle(
                (int)location.X, (int)location.Y,
                (int)Width.Value, (int)Height.Value );

            if (isColor()) {
                // draws color frame with round corner
                DrawingUtils.DrawColorFrame( g, outer, borderWidth, CornerRadius, FrameColor, DashStyle, RoundCorner.GetRoundCornerFactor());
                return;
            }

            if (isHatchFrame()) {
                // draw hatch  frame with round corner
                DrawingUtils.DrawHatchFrame( g, outer, borderWidth, CornerRadius, FrameColor, FrameBackColor, DashStyle, HatchStyle, RoundCorner.GetRoundCornerFactor() );
                return;
            }
            if (isInternalImageFrame()) {
                // Draw Image
                g.DrawImage( Image, outer, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel );

                GraphicsPath path = DrawingUtils.GetCoveringPath( imageFrameStyle, outer.Size );
                //Draw External color over the frame area
                SolidBrush solidBrush = new SolidBrush( FrameColor );
                g.FillPath( solidBrush, path );
                solidBrush.Dispose();
                path.Dispose();
                return;
            }

            if (isImageFrame()) {
                // Draw Image Frame
                g.DrawImage( Image, outer, 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, ImageUtils.RecolorBitmapNew( FrameColor ) );
            }
        }
        #endregion

        #region Render

        protected override void Render( HtmlTextWriter output ) {
            lock (oldImageFilename) {
            // Remember old file for deletion
            if (fullPath != null && !fullPath.Equals( string.Empty ))
                oldImageFilename.Add( fullPath );
            // Clean Up Image Temporary files
            if (oldImageFilename.Count > 10)
                CleanUpImageTemp( ref oldImageFilename );
            }
            // End Clean

            // Bitmap for create background box
            System.Drawing.Image bitmap;
            Graphics webGraphics;
            SolidBrush solidBrush;

            // Create the New Instance of Bitmap
            bitmap = new Bitmap(  (int)Width.Value,(int)Height.Value );
            webGraphics = Graphics.FromImage( bitmap );
            // Fill with background color
            solidBrush = new SolidBrush( BackColor );
            try {
            webGraphics.FillRectangle( solidBrush, 0, 0, bitmap.Width, bitmap.Height );
            if (text != null && !text.Equals( string.Empty )) {
                using (StringFormat stringAlign = new StringFormat())
                using (Font font = new Font( "Tahoma", 8 )) {
                stringAlign.Alignment = StringAlignment.Center;
                stringAlign.LineAlignment = StringAlignment.Center;

                webGraphics.DrawString( text, font, Brushes.Black, new RectangleF( 0, 0, bitmap.Width, bitmap.Height ), stringAlign );
                }
            }

            Draw( webGraphics );

            ImageUrl = "~/Temp/" + this.UniqueID.ToString() + DateTime.Now.Ticks.ToString() + ".PNG";
            fullPath = Context.Server.MapPath( ImageUrl );
            bitmap.Save( fullPath, System.Drawing.Imaging.ImageFormat.Png );

            // render base
            base.Render( output );
            } finally {
            // Dispose Object
            solidBrush.Dispose();
            bitmap.Dispose();
            webGraphics.Dispose();
            }
        }

        /// <summary>
        /// Clean specific files and stored in arraylist.
        /// </summary>
        /// <param name="deleteObject"></param>
        private void CleanUpImageTemp( ref ArrayList deleteObject ) {
            System.IO.FileInfo f = null;
            foreach (string file in deleteObject) {
                f = new System.IO.FileInfo( file );
                if (f.Exists)
                    f.Delete();
            }
            deleteObject.Clear();
        }
        #endregion

        #region Utility
        private bool isHatchFrame() {
            return FrameType.Equals( FrameType.HatchFrame );
        }
        public bool isImageFrame() {
            return FrameType.Equals( FrameType.ImageFrame );
        }
        private bool isInternalImageFrame() {
            return (FrameType.Equals( FrameType.ImageFrame )) &&
                                ((ImageFrameStyle.Equals( ImageFrameStyle.shade ))
                                || (ImageFrameStyle.Equals( ImageFrameStyle.shade2 )));
        }
        private bool isColor() {
            return FrameType.Equals( FrameType.ColorFrame );
        }
        private bool isDrawShadow() {
            return (Shadow > 0f && (isColor() || isHatchFrame() || isImageFrame()));
        }

        private System.Drawing.Image LoadImageFrameResource() {
            if (ru == null)
                ru = new ResourceUtils();

            GetImageFrameProperties();
            return ru.LoadBitmapFrameResource( GetType(), "Valdezo.Resources.FrameImages", imageFrameStyle );
        }
        private void GetImageFrameProperties() {
            string result = null;
            result = ru.LoadStringResource( GetType(), "Valdezo.Resources.FrameImages", imageFrameStyle );
            // setting default variable
            float leftFactor = 0f;
            float rightFactor = 0f;
            float topFactor = 0f;
            float bottomFactor = 0f;
            float roundRadius = 0f;
            float shadow = 0f;

            bool isRoundTopLeft = false;
            bool isRoundTopRight = false;
            bool isRoundBottomLeft = false;
            bool isRoundBottomRight = false;

            Color transparentKey = Color.Transparent;
            //Parsing result
            string[] str = result.Split( ',' );
            leftFactor = float.Parse( str[0] );
            rightFactor = float.Parse( str[1] );
            topFactor = float.Parse( str[2] );
            bottomFactor = float.Parse( str[3] );
            roundRadius = float.Parse( str[4] );
            shadow = float.Parse( str[5] );

            isRoundTopLeft = bool.Parse( str[6 ]);
            isRoundTopRight = bool.Parse( str[7] );
            isRoundBottomLeft = bool.Parse( str[8] );
            isRoundBottomRight = bool.Parse( str[9] );

            bool.Parse( str[10] );
            transparentKey = Color.FromName( str[11] );
        

            // Setting up loaded value
            Bound_LeftFactor = leftFactor;
            Bound_RightFactor = rightFactor;
            Bound_TopFactor = topFactor;
            Bound_BottomFactor = bottomFactor;
            this.shadow = shadow;
            CornerRadius = roundRadius;
            FrameTransparentKey = transparentKey;
            RoundCorner.SetRoundFactor( isRoundTopLeft, isRoundTopRight, isRoundBottomLeft, isRoundBottomRight );
        }
        internal RectangleF GetInternalFrameBound() {

            MDebug.Log( " (ValdezoFrameWeb) GetInternalFrameBound " );
            GraphicsPath framePath;
            if (isImageFrame()) {
                MDebug.Log( " (ValdezoFrameWeb) GetInternalFrameBound - >ImageFrame " );
                framePath = DrawingUtils.DefineImageFrameInnerPath(
                    location.X, location.Y, (float)Width.Value, (float)Height.Value,
                    leftFactor, rightFactor, topFactor, bottomFactor, CornerRadius, ShadowAngle, Shadow,
                    RoundCorner.GetRoundCornerFactor() );
            } else {
                // Bound not afftect by RoundCorner._ratio
                MDebug.Log( " (ValdezoFrameWeb) GetInternalFrameBound - > Color & Hatch " );
                if (CornerRadius != 45) CornerRadius = 45;

                framePath = DrawingUtils.DefineInternalPath(
                    location.X, location.Y, (float)Width.Value, (float)Height.Value,
                    CornerRadius, BorderWidth, ShadowAngle, Shadow,
                    RoundCorner.GetRoundCornerFactor() );

            }
            return framePath.GetBounds();
        }
        internal GraphicsPath GetFramePath() {
            MDebug.Log( " (ValdezoFrameWeb) GetFramePath " );
            GraphicsPath framePath;
            if (isImageFrame()) {

                framePath = DrawingUtils.DefineImageFrameInnerPath(
                    location.X, location.Y, (float)Width.Value, (float)Height.Value,
                    leftFactor, rightFactor, topFactor, bottomFactor, CornerRadius,
                    ShadowAngle, 0, RoundCorner.GetRoundCornerFactor() );
            } else if (isColor() || isHatchFrame()) {
                // Bound not afftect by RoundCorner._ratio
                framePath = DrawingUtils.DefineInternalPath(
                    location.X, location.Y, (float)Width.Value, (float)Height.Value,
                    CornerRadius, BorderWidth, ShadowAngle, 0,
                    RoundCorner.GetRoundCornerFactor() );
            } else {
                //solid 
                framePath = new GraphicsPath();
                framePath.AddRectangle( LayoutUtils.GetBounds( this ) );
            }
            return framePath;
        }

        internal GraphicsPath GetInternalFramePath() {
            MDebug.Log( " (ValdezoFrameWeb) GetInternalFramePath " );
            if (FrameType == FrameType.None)
                return GetFramePath();
            GraphicsPath framePath;
            if (isImageFrame()) {

                framePath = DrawingUtils.DefineImageFrameInnerPath(
                    location.X, location.Y, (float)Width.Value, (float)Height.Value,
                    leftFactor, rightFactor, topFactor, bottomFactor, CornerRadius,
                    ShadowAngle, 0, RoundCorner.GetRoundCornerFactor() );
            } else {
                // Bound not afftect by RoundCorner._ratio
                framePath = DrawingUtils.DefineInternalPath(
                    location.X, location.Y, (float)Width.Value, (float)Height.Value,
                    CornerRadius, BorderWidth, ShadowAngle, 0,
                    RoundCorner.GetRoundCornerFactor() );
            }
            return framePath;
        }

        #endregion

        #region OnChanged

        private void OnFrameTypeChanged( EventArgs e ) {
            // Create Default Image
            if (isImageFrame())
                Image = LoadImageFrameResource();
            // Fire Event After Image Loading
            OnInternalPathChanged( EventArgs.Empty );
            if (FrameTypeChanged != null) {
                FrameTypeChanged( this, e );
            }
        }

        private void OnFrameStyleChanged( EventArgs e ) {
            if (FrameStyleChanged != null) {
                FrameStyleChanged( this, e );
            }
        }

        private void OnInternalPathChanged( EventArgs e ) {
            if (InternalPathChanged != null) {
                InternalPathChanged( this, EventArgs.Empty );
            }
        }

        private void OnImageFrameStyleChanged( EventArgs e ) {
            Image = LoadImageFrameResource();

            if (ImageFrameStyleChanged != null) {
                ImageFrameStyleChanged( this, e );
            }
        }

        #endregion 

        #region IStyleSerializer
        public IDictionary GenerateXmlStyle() {
            Hashtable table = new Hashtable();

            if (xmlname != null && xmlname.Length > 0) {
                table.Add( "Name", XmlName );
            } else {
                table.Add( "Name", "ValdezoFrameWeb" );
            }
            table.Add( "Type", this.GetType() );

            table.Add( "FrameType", FrameType );
            table.Add( "BackColor", System.Drawing.ColorTranslator.ToHtml(FrameBackColor ));

            table.Add( "BorderWidth", BorderWidth );

            table.Add( "Color", System.Drawing.ColorTranslator.ToHtml( FrameColor ) );

            table.Add( "DashStyle", DashStyle );
            table.Add( "HatchStyle", HatchStyle );

            table.Add( "ImageFrameStyle", ImageFrameStyle );

            table.Add( "InternalShadowAngle", ShadowAngle );
            table.Add( "InternalShadowColor", System.Drawing.ColorTranslator.ToHtml( ShadowColor ) );
            table.Add( "InternalShadowWidth", Shadow);

            table.Add( "RoundTopLeft", roundCorner.TopLeft );
            table.Add( "RoundTopRight", roundCorner.TopRight );
            table.Add( "RoundBottomLeft", roundCorner.BottomLeft );
            table.Add( "RoundBottomRight", roundCorner.BottomRight );
            return table;
        }
        public bool RetrieveXmlStyle( XmlNode xmlDoc ) {
            try {
                FrameType = ( FrameType ) Enum.Parse( typeof( FrameType ), xmlDoc["FrameType"].InnerXml );
                FrameBackColor = System.Drawing.ColorTranslator.FromHtml(xmlDoc["BackColor"].InnerXml );

                BorderWidth = int.Parse( xmlDoc["BorderWidth"].InnerXml );

                FrameColor = System.Drawing.ColorTranslator.FromHtml( xmlDoc["Color"].InnerXml );

                DashStyle = ( DashStyle ) Enum.Parse( typeof( DashStyle ), xmlDoc["DashStyle"].InnerXml );
                HatchStyle = ( HatchStyle ) Enum.Parse( typeof( HatchStyle ), xmlDoc["HatchStyle"].InnerXml );

                ImageFrameStyle = ( ImageFrameStyle ) Enum.Parse( typeof( ImageFrameStyle ), xmlDoc["ImageFrameStyle"].InnerXml );

                ShadowAngle = int.Parse( xmlDoc["InternalShadowAngle"].InnerXml );
                ShadowColor = System.Drawing.ColorTranslator.FromHtml( xmlDoc["InternalShadowColor"].InnerXml );
                Shadow = float.Parse( xmlDoc["InternalShadowWidth"].InnerXml );

                RoundCorner.SetRoundFactor( bool.Parse( xmlDoc["RoundTopLeft"].InnerXml ),
                    bool.Parse( xmlDoc["RoundTopRight"].InnerXml ),
                    bool.Parse( xmlDoc["RoundBottomLeft"].InnerXml ),
                    bool.Parse( xmlDoc["RoundBottomRight"].InnerXml ) );
                return true;
            }
            catch {
                return false;
            }
        }
        /// <summary>
        /// Gets or sets the name of the Element . This item is used for marshalling data  using reflection.
        /// Name is incremented number of child element before inserting it as a child.
        /// </summary>
        /// <value>
        /// A name of the Element.
        /// </value>
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ), Browsable( false )]
        public string XmlName {
            get {
                return xmlname;
            }
            set {
                if (xmlname != value) {
                    xmlname = value;
                    OnFrameStyleChanged( EventArgs.Empty );
                }
            }
        }

        /// <summary>
        /// Gets or sets the nodes to be ignored when marshalling data.
        /// </summary>
        [Browsable( false ), DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
        public Object[] IgnoreNode {
            get {
                return ignorNode;
            }
            set {
                ignorNode = value;
            }
        }
        #endregion 
    }
}
