/*
 * Renders a text label as a server-side PNG image: Render draws the background and text onto a
 * bitmap sized from Width and Height, saves it under ~/Temp and emits an image tag that points at
 * it. Position and size are held both in this control (location, Width, Height) and in the
 * attached ValdezoLabelStyleWeb. The layout setters push changes into the style, and the style's
 * LocationChanged and SizeChanged events copy them back. BindStyle must run whenever the style
 * object is replaced so those handlers stay attached. Paths of generated images are collected in
 * static state shared by all instances and deleted in batches.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Design.Configuration;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Styles;

namespace Valdezo.Elements.Label
{
    [ToolboxItem(false)]
    [DefaultProperty("Text"), 
	ToolboxData("<{0}:ValdezoLabelWeb runat=server></{0}:ValdezoLabelWeb>")]
    [DesignTimeVisible(false)]
    public class ValdezoLabelWeb : System.Web.UI.WebControls.Image, IValdezoLabel, IElement, IDrawable, ILayoutableControl, IDockableObject
    {
        /// <summary>
        /// Layout position in floating point; the style keeps an integer Point, so this can hold
        /// fractions the style does not.
        /// </summary>
        private PointF location;

        private bool fill = false;

        private Position dockPosition;

        private ElementStyle labelStyle;

        // Shared by every render, as each request makes a new control.
        private static ArrayList oldImageFilename = new ArrayList();

		[
		  Description("Occurs when the Style of this control is changed.")
		, Category("Behavior")
		]
		public event EventHandler ElementStyleChanged;

        public ValdezoLabelWeb()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The style must exist before dockPosition is read from it and before BindStyle subscribes
        /// to its events.
        /// </summary>
        private void InitializeComponent()
        {
            this.location = PointF.Empty;
            this.labelStyle = new ValdezoLabelStyleWeb();
            this.dockPosition = this.LabelStyle.DockPosition;        
            this.BindStyle();
			this.LabelStyle.TextAlignment = System.Drawing.StringAlignment.Center;
        }

        /// <summary>
        /// Also called from the LabelStyle setter, so a newly assigned style gets the same three
        /// handlers.
        /// </summary>
        internal void BindStyle()
        {
            this.LabelStyle.LocationChanged += new EventHandler(this.LocationChanged);
            this.LabelStyle.SizeChanged += new EventHandler(this.SizeChanged);
            this.LabelStyle.VisibleChanged += new EventHandler(this.VisibleChanged);
        }
        /*****************************************************
         *         Properties accès par les classes          *
         *****************************************************/

        ElementStyle IElement.Style
        {
            get
            {
                return this.labelStyle;
            }
            set
            {
                this.labelStyle = value;
            }
        }
 
        /*****************************************************
         *          Properties accès par l'utilisateurs      *
         *****************************************************/
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        , Bindable(true), Category("Appearance"), NotifyParentProperty(true)
        ]
        public ValdezoLabelStyleWeb LabelStyle
        {
            get
            {
                // The cast throws InvalidCastException if IElement.Style was given an ElementStyle
                // that is not a ValdezoLabelStyleWeb.
                return (ValdezoLabelStyleWeb) this.labelStyle;
            }
            set
            {
                this.labelStyle = value;
                this.BindStyle();
            }
        }

        /// <summary>
        /// The border and colour overrides below only pass through to the base, hidden from the
        /// property grid and from designer serialization; colours for drawing come from LabelStyle.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Web.UI.WebControls.BorderStyle BorderStyle
        {
            get
            {
                return base.BorderStyle;
            }
            set
            {
                base.BorderStyle = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Web.UI.WebControls.Unit BorderWidth
        {
            get
            {
                return base.BorderWidth;
            }
            set
            {
                base.BorderWidth = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BorderColor
        {
            get
            {
                return base.BorderColor;
            }
            set
            {
                base.BorderColor = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }      

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }

        [Browsable(false), Category("ChartDesign")]
        public override System.Web.UI.WebControls.ImageAlign ImageAlign
        {
            get
            {
                return base.ImageAlign;
            }
            set
            {
                base.ImageAlign = value;
            }
        }

        /// <summary>
        /// Hidden from the grid because Render overwrites it with a new generated file path on
        /// every request.
        /// </summary>
        [Browsable(false), Category("ChartDesign")]
        public override string ImageUrl
        {
            get
            {
                return base.ImageUrl;
            }
            set
            {
                base.ImageUrl = value;
            }
        }	

        [Browsable(false)]
        public Position DockPosition
        {
            get
            {
                return this.dockPosition;
            }
            set
            {
                this.dockPosition = value;
            }
        }

        [Browsable(false)]
        public bool DockFill
        {
            get
            {
                return this.fill;
            }
            set
            {
                if (this.fill != value)
                {
                    this.fill = value;
                }
            }
        }

        float ILayoutableControl.InternalY
        {
            get
            {            
                return this.location.Y;
            }
            set
            {
                // The style is updated only when its Y differs, and it gets Point.Round of the
                // whole location, so setting 10.6 stores 11 in the style while location keeps
                // 10.6.
                if (this.location.Y != value)
                {
                    this.location.Y = value;

                    if (!(this.LabelStyle.Location.Y.Equals(value)))
                        this.LabelStyle.Location = Point.Round(this.location);
                }
            }
        }

        float ILayoutableControl.InternalX
        {
            get
            {
                return this.location.X;
            }
            set
            {
                if (this.location.X != value)
                {
                    this.location.X = value;
                    
                    if (!(this.LabelStyle.Location.X.Equals(value)))
                        this.LabelStyle.Location = Point.Round(this.location);
                }
            }
        }

        float ILayoutableControl.InternalWidth
        {
            get
            {                
                return (float)this.Width.Value;
            }
            set
            {
                // Width is a Unit built from a double, which is a pixel unit; the style is only
                // touched when the value actually changed.
                if (!(this.Width.Value.Equals((double)value)))
                {
                    this.Width = new Unit((double)value);

                    // The style size is truncated by the int cast, not rounded: a width of 99.7
                    // becomes 99, unlike the rounding used for location.
                    if (!(this.LabelStyle.Size.Width.Equals(value)))
                        this.LabelStyle.Size = new System.Drawing.Size((int)value, (int)this.Height.Value);
                }
            }
        }

        float ILayoutableControl.InternalHeight
        {
            get
            {                
                return (float)this.Height.Value;
            }
            set
            {
                if (!(this.Height.Value.Equals((double)value)))
                {
                    this.Height = new Unit((double)value);

                    if (!(this.LabelStyle.Size.Height.Equals(value)))
                        this.LabelStyle.Size = new System.Drawing.Size((int)this.Width.Value, (int)value);
                }
            }
        }


        /*****************************************************
         *          Methods accès par les classes            *
         *****************************************************/
        public void Draw(System.Drawing.Graphics g)
        {
            // Background is painted first so the text is drawn over it in the same bounds.
            RectangleF bounds = LayoutUtils.GetBounds(this);

            this.LabelStyle.BackgroundObject.ApplyBackgroundStyle(g, bounds);
	    SolidBrush brush = new SolidBrush(labelStyle.ForeColor);
            StringFormat format = new StringFormat();
            format.Alignment = this.LabelStyle.TextAlignment;
            // Text is always centred vertically; only the horizontal alignment comes from the
            // style, which InitializeComponent sets to Center.
            format.LineAlignment = System.Drawing.StringAlignment.Center;

	    // A label docked on a left or right side is drawn with vertical text so it runs along the
	    // edge.
	    if( this.LabelStyle.DockPosition== Position.Left || this.LabelStyle.DockPosition == Position.Right )
		format.FormatFlags = StringFormatFlags.DirectionVertical;
                
            // With no font on the style, a temporary Tahoma 8 font is used and disposed right
            // after drawing.
            if( this.LabelStyle.Font != null)
                g.DrawString(this.LabelStyle.Text, this.LabelStyle.Font, brush, bounds, format);
            else
                using (Font defaultFont = new Font("Tahoma", 8))
                    g.DrawString(this.LabelStyle.Text, defaultFont, brush, bounds, format);
            brush.Dispose();
            format.Dispose();
        }

        protected override void Render(HtmlTextWriter output)
        {
            // The lock guards the shared list against concurrent requests rendering at the same
            // time.
            lock (oldImageFilename)
            {
            // fullPath still holds the image saved by the previous render of any instance, so that
            // file is queued for deletion now, one request later.
            if (fullPath != null && !fullPath.Equals(string.Empty))
                oldImageFilename.Add(fullPath);

            // Cleanup starts on the eleventh queued path: all eleven files are deleted and the
            // list emptied.
            if (oldImageFilename.Count > 10)
                this.CleanUpImageTemp(ref oldImageFilename);
            }

            System.Drawing.Image img = null;
            Graphics gf = null;

            try
            {
            // Bitmap dimensions come from the Unit values cast to int; a width or height of 0
            // makes the Bitmap constructor throw before anything is saved.
            img = new Bitmap((int)this.Width.Value, (int)this.Height.Value);
            gf = System.Drawing.Graphics.FromImage(img);
			this.Draw (gf);
            // UniqueID plus the current tick count gives each render its own file name, so
            // concurrent or repeated requests do not overwrite one another's image.
            this.ImageUrl = "~/Temp/" + this.UniqueID.ToString() + DateTime.Now.Ticks.ToString() + ".PNG";
            fullPath = this.Context.Server.MapPath(this.ImageUrl);
            img.Save(fullPath, System.Drawing.Imaging.ImageFormat.Png);

            // Runs only after the file is saved, so the emitted tag points at an image that exists
            // on disk.
            base.Render(output);
            }
            finally
            {
                if (img != null) img.Dispose();
                if (gf != null) gf.Dispose();
            }
        }
	
        /// <summary>
        /// Missing files are skipped by the Exists check; the list is cleared after the loop
        /// whether or not any file was found.
        /// </summary>
        private void CleanUpImageTemp(ref ArrayList deleteObject)
        {
            System.IO.FileInfo info = null;
            foreach (string file in deleteObject)
            {
                info = new System.IO.FileInfo(file);
                if (info.Exists == true) info.Delete();
            }
            deleteObject.Clear();
        }
	
        private void OnStyleChanged(EventArgs e)
        {
            // Raises ElementStyleChanged only when there are subscribers.
            if (this.ElementStyleChanged != null)
			{
				ElementStyleChanged( this, e );
			}
        }

        private void DockPositionChanged(object sender, EventArgs e)
        {
            // Leaving Custom for a docked position resets to a 50 by 50 box at the origin;
            // entering Custom from a docked position places a 100 by 50 box at (10, 10).
            if (this.dockPosition == Position.Custom && this.LabelStyle.DockPosition != Position.Custom)
            {
                LayoutUtils.SetBounds(this, new Rectangle(0, 0, 50, 50));
                this.LabelStyle.Size = new Size(50, 50);
            }
            else if (this.dockPosition != Position.Custom && this.LabelStyle.DockPosition == Position.Custom)
            {
                LayoutUtils.SetBounds(this, new Rectangle(10, 10, 100, 50));
                this.LabelStyle.Location = new Point(10, 10);    
                this.LabelStyle.Size = new Size(100, 50);
            }
            // Recorded last, so the comparisons above see the old position in dockPosition and the
            // new one on the style.
            this.DockPosition = this.LabelStyle.DockPosition;
        }

        private void LocationChanged(object sender, EventArgs e)
        {
            // Copies the style's integer Point into location, dropping any fraction a layout
            // setter had stored.
            this.location = this.LabelStyle.Location;
        }

        private void SizeChanged(object sender, EventArgs e)
        {
            // Mirrors the style size into the Unit properties that Render uses for the bitmap.
            this.Height = new Unit(this.LabelStyle.Size.Height);
            this.Width = new Unit( this.LabelStyle.Size.Width) ;
        }

        private void VisibleChanged(object sender, EventArgs e)
        {
            // On becoming visible, the style takes the control's current layout bounds, rounded to
            // whole pixels.
            if (this.LabelStyle.Visible)
            {
                Rectangle bounds = Rectangle.Round(LayoutUtils.GetBounds(this));
                this.LabelStyle.Location = bounds.Location;
                this.LabelStyle.Size = bounds.Size;
            }
        }

		/// <summary>
		/// Static, so it holds the last saved image path across all instances and requests; Render
		/// reads it before overwriting it.
		/// </summary>
		private static string fullPath;
    }
}
