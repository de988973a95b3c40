/*
 * Renders a chart legend as an ASP.NET Image control. On each Render it draws the legend into a
 * bitmap sized from Width and Height, saves the bitmap as a PNG under ~/Temp/, points ImageUrl at
 * that file and lets the base Image write the tag. Draw reads from Items, or from CustomItems when
 * CustomLegend is set, and asks a layout method for one cell's size and a row count. From those it
 * works out the items per row and a start point, fills the background, then draws either one large
 * HLOC, candle or surface sample or a grid of symbol-and-text items. Position and size are held
 * both in this control (location, Width, Height) and in LegendStyle: the ILayoutableControl
 * setters push changes into the style, and the handlers wired by BindStyle copy style changes
 * back. The list of earlier image paths is static and shared by every instance, and its files are
 * deleted in one batch once it holds more than ten.
 */
#region

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Valdezo.Elements.ToolTip;
using Valdezo.Glib.Container;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Design.Configuration;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Styles;

#endregion

namespace Valdezo.Elements.Legend
{
    
    /// <summary>
    /// Image web control that also serves as the chart's legend element; CustomItems is the default
    /// inner property, so child markup inside the tag is parsed into the custom item list.
    /// </summary>
    [DefaultProperty("CustomItems")]
    [ToolboxData("<{0}:ValdezoLegendWeb runat=server></{0}:ValdezoLegendWeb>")]
    [DesignTimeVisible(false), ToolboxItem(false), ParseChildren(true, "CustomItems")]
    public sealed class ValdezoLegendWeb : System.Web.UI.WebControls.Image, ILegend, IDrawable, IElement, ILayoutableControl, IDockableObject
    {
        
        /// <summary>
        /// True lays items out column by column (top to bottom, then the next column to the right);
        /// false lays them out row by row. LayoutItems and LayoutCustomItems reset it from the dock
        /// side on every draw, so the initial value only counts when the dock position matches none
        /// of their branches.
        /// </summary>
        bool downFirst = true;
        /// <summary>
        /// Multiplies the measured text height to get a cell's height; its excess over 1 (about
        /// 0.1) is the fraction of the text height that GetSymbolBound uses as the symbol margin.
        /// </summary>
        float herizontalSpan = 1.1f;
        /// <summary>
        /// Multiplies the measured cell width in GetLongerString; at 1 it leaves the width
        /// unchanged.
        /// </summary>
        float verticalSpan = 1f;

        /// <summary>
        /// Top-left corner of the legend in layout coordinates; every start-position helper offsets
        /// from it, and the LocationChanged handler overwrites it with the style's integer
        /// location.
        /// </summary>
        PointF location;
        /// <summary>
        /// Backing value for DockFill; no drawing code in this control reads it.
        /// </summary>
        bool fill;
        /// <summary>
        /// Copy of the dock side exposed through IDockableObject; Draw and the layout methods read
        /// LegendStyle.DockPosition instead, and the DockPositionChanged handler keeps the two
        /// equal.
        /// </summary>
        Position dockPosition;
        
        /// <summary>
        /// LegendStyle casts this field to ValdezoLegendStyleWeb, so anything stored here must be
        /// of that type.
        /// </summary>
        ElementStyle legendStyle;
        /// <summary>
        /// Created on first use by the LegendToolTip property and filled with one hit-test entry
        /// per drawn item.
        /// </summary>
        LegendToolTip legendToolTip;

        public ValdezoLegendWeb()
        {
            InitializeComponent();

        }
        /// <summary>
        /// Order matters: the style must exist before dockPosition is copied from it and before
        /// BindStyle subscribes to its events. Alignment is set after binding, so the legend starts
        /// with centred items.
        /// </summary>
        void InitializeComponent()
        {
            location = PointF.Empty;

            legendStyle = new ValdezoLegendStyleWeb();
            
            dockPosition = LegendStyle.DockPosition;
                        
            BindStyle();
            LegendStyle.Alignment = StringAlignment.Center;

        }

        /// <summary>
        /// Subscribes the four change handlers to the current style. It removes no earlier
        /// subscriptions, so calling it twice on the same style makes each handler run twice per
        /// change.
        /// </summary>
        internal void BindStyle()
        {
            LegendStyle.DockPositionChanged += new EventHandler(DockPositionChanged);
            LegendStyle.LocationChanged += new EventHandler(LocationChanged);
            LegendStyle.SizeChanged += new EventHandler(SizeChanged);
            LegendStyle.VisibleChanged += new EventHandler(VisibleChanged);
        }
        #region public events
        /// <summary>
        /// Interface view of the same field. Unlike the LegendStyle setter, this setter doesn't
        /// call BindStyle, so a style assigned here isn't wired to this control's handlers; it must
        /// still be a ValdezoLegendStyleWeb or LegendStyle throws.
        /// </summary>
        ElementStyle IElement.Style
        {
            get { return legendStyle; }
            set { legendStyle = value; }
        }

        /// <summary>
        /// Serialised as content, so the style's own properties are persisted in the page markup.
        /// </summary>
        [Category("Appearance"), NotifyParentProperty(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Bindable(true)]
        public ValdezoLegendStyleWeb LegendStyle
        {
            get
            {
                // Direct cast: an InvalidCastException here means a different ElementStyle subtype
                // was stored through IElement.Style.
                return (ValdezoLegendStyleWeb)legendStyle;
            }
            set
            {
                legendStyle = value;
                // Wires the new style's change events to this control; subscriptions on the
                // previous style object stay in place.
                BindStyle();
            }
        }
              
        /// <summary>
        /// LegendToolTip
        /// </summary>
        internal LegendToolTip LegendToolTip
        {
            get
            {
                // The first access creates the tooltip collection, and later draws reuse it.
                if (legendToolTip == null)
                {
                    legendToolTip = new LegendToolTip();
                }
                return legendToolTip;
            }
        }
        
        /// <summary>
        /// Raised only through OnStyleChanged.
        /// </summary>
        [Category("Behavior"), Description("Occurs when the Style of this control is changed.")]
        public event EventHandler ElementStyleChanged;

        #endregion

        #region public properties hidden from the designer
        
        /// <summary>
        /// The border and colour overrides below only forward to the base control; their attributes
        /// hide them from the property grid and keep the designer from serialising them, so the
        /// legend's look is set through LegendStyle.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BorderStyle BorderStyle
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

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override Unit BorderWidth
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
        public override Color BorderColor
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
        public override Color BackColor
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
        public override Color ForeColor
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

        /// <summary>
        /// Hidden from the property grid, but still serialised if set.
        /// </summary>
        [Browsable(false), Category("ChartDesign")]
        public override ImageAlign ImageAlign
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
        /// Any value set here is replaced on every Render by the URL of the newly written PNG.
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
        #endregion
        
        #region public methods

        /// <summary>
        /// Event handler that replaces the style's item list with the one carried by the event; a
        /// null argument or a null item list leaves the current items in place.
        /// </summary>
        public void LegendRespone(object sender, LegendItemsEventArgs liea)
        {
            if (liea != null && liea.Items != null)
            {
                LegendStyle.Items = liea.Items;
            }
        }
        
        #endregion

        #region IDockableObject 成员

        /// <summary>
        /// DockPosition
        /// </summary>
        [Browsable(false)]
        public Position DockPosition
        {
            get
            {
                return this.dockPosition;
            }
            // Only stores the value; Draw reads LegendStyle.DockPosition, so setting this alone
            // doesn't move the legend.
            set
            {
                if (this.dockPosition != value)
                {
                    this.dockPosition = value;
                }
            }
        }

        /// <summary>
        /// DockFill
        /// </summary>
        [Browsable(false)]
        public bool DockFill
        {
            get
            {
                return this.fill;
            }
            // Stores the flag only; nothing here lays out or redraws when it changes.
            set
            {
                if (this.fill != value)
                {
                    this.fill = value;
                }
            }
        }

        #endregion

        #region IRectangle 成员

        float ILayoutableControl.InternalY
        {
            get
            {
                return this.location.Y;
            }
            // Keeps the float Y here and pushes a rounded point into the style only when the
            // style's integer Y differs. If the style raises LocationChanged for that assignment,
            // the handler copies the integer point back, so 10.4 would end up as 10 on both sides.
            set
            {
                if (this.location.Y != value)
                {
                    this.location.Y = value;
                    if (!LegendStyle.Location.Y.Equals(value))
                    {
                        LegendStyle.Location = Point.Round(this.location);
                    }
                }
            }
        }

        float ILayoutableControl.InternalX
        {
            get
            {
                return this.location.X;
            }
            // Same as InternalY for X; the whole rounded point is written, so Y is rounded into
            // the style at the same time.
            set
            {
                if (this.location.X != value)
                {
                    this.location.X = value;
                    if (!LegendStyle.Location.X.Equals(value))
                    {
                        LegendStyle.Location = Point.Round(this.location);
                    }
                }
            }
        }

        float ILayoutableControl.InternalWidth
        {
            get
            {
                // Returns the numeric part of Width, whatever its unit.
                return (float)this.Width.Value;
            }
            set
            {
                Unit width = this.Width;
                // Unit(double) creates a pixel unit. The style gets the width truncated rather
                // than rounded, so 120.9 becomes 120, paired with the current Height, also
                // truncated.
                if (!width.Value.Equals((double)value))
                {
                    this.Width = new Unit((double)value);
                    if (!LegendStyle.Size.Width.Equals(value))
                    {
                        LegendStyle.Size = new Size((int)value, (int)this.Height.Value);
                    }
                }
            }
        }

        float ILayoutableControl.InternalHeight
        {
            get
            {
                return (float)this.Height.Value;
            }
            // Mirrors InternalWidth: Height is set in pixels, and the style size gets the
            // truncated height together with the current width.
            set
            {
                Unit height = this.Height;
                if (!height.Value.Equals((double)value))
                {
                    this.Height = new Unit((double)value);
                    if (!LegendStyle.Size.Height.Equals(value))
                    {
                        LegendStyle.Size = new Size((int)this.Width.Value, (int)value);
                    }
                }
            }
        }
        #endregion

        #region IDrawable 成员

        /// <summary>
        /// Draw the legend
        /// </summary>
        public void Draw(System.Drawing.Graphics g)
        {
            // Starts from the layout bounds and keeps a gap of 3 pixels plus the border width on
            // the docked side. Bottom and Right shrink the size; Left and Top move the origin.
            // Only the size reaches the start-position helpers, which add location themselves, so
            // the Left and Top shifts affect only the background rectangle of an External border.
            RectangleF bounds = LayoutUtils.GetBounds(this);

            switch (LegendStyle.DockPosition)
            {
                case Position.Bottom:
                    bounds.Height = bounds.Height - (float)(3 + this.BorderWidth.Value);
                    break;
                case Position.Right:
                    bounds.Width = bounds.Width - (float)(3 + this.BorderWidth.Value);
                    break;
                case Position.Left:
                    bounds.X = bounds.X + (float)(3 + this.BorderWidth.Value);
                    break;
                case Position.Top:
                    bounds.Y = bounds.Y + (float)(3 + this.BorderWidth.Value);
                    break;
            }

            // row starts at 1 and is passed by ref to the layout methods, which either raise it or
            // set it to 0 for a single large sample.
            int row = 1;
            int rowItems;
            SizeF itemSize;

            // Nothing is drawn, not even the background, when the active list is empty. With
            // CustomLegend set, a non-empty Items still passes this test, and the early return
            // below handles an empty CustomItems.
            if (LegendStyle.Items != null && LegendStyle.Items.Count > 0 ||
                (LegendStyle.CustomLegend && LegendStyle.CustomItems.Count > 0))
            {
                itemSize = SizeF.Empty;
                rowItems = 0;

                if (LegendStyle.CustomLegend)
                {
                    if (LegendStyle.CustomItems.Count > 0)
                    {
                        itemSize = LayoutCustomItems(g, LegendStyle.Font, ref row);
                        // Items per row (per column when downFirst) is the ceiling of the count
                        // over row; a row of 0 from a single-sample layout gives 0 here.
                        rowItems = GetRowItemCount(row, LegendStyle.CustomItems.Count);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    itemSize = LayoutItems(g, LegendStyle.Font, ref row);
                    rowItems = GetRowItemCount(row, LegendStyle.Items.Count);
                }

                PointF startPointer;
                RectangleF legend, totalBound;

                // Both values are zero only after a single-sample layout (HLOC or Candle, plus
                // Surface for Items), which sets row to 0.
                if (row == 0 && rowItems == 0)
                {
                    if (this.downFirst)
                    {
                        startPointer = GetVerticalSingleItemStartPosition(bounds.Size,
                            itemSize,
                            LegendStyle.Alignment);
                        legend = new RectangleF(startPointer.X, startPointer.Y, itemSize.Width, itemSize.Height);
                    }
                    else
                    {
                        startPointer = GetHorizontalSingleItemStartPosition(bounds.Size,
                            itemSize,
                            LegendStyle.Alignment);
                        legend = new RectangleF(startPointer.X, startPointer.Y, itemSize.Width, itemSize.Height);
                    }
                }
                else
                {
                    // With downFirst, row counts the columns placed side by side and rowItems the
                    // items stacked in each column, so the block is row cell-widths wide and
                    // rowItems cell-heights tall. The horizontal branch swaps those roles: for 5
                    // items in 2 rows of 62 by 15 cells, rowItems is 3 and the block is 186 by 30.
                    if (this.downFirst)
                    {
                        startPointer = GetVerticalStartPosition(bounds.Size, row, rowItems,
                            itemSize,
                            LegendStyle.Alignment);
                        legend = new RectangleF(startPointer.X, startPointer.Y,
                            itemSize.Width * (row),
                            itemSize.Height * (rowItems));
                    }
                    else
                    {
                        startPointer = GetHorizontalStartPosition(bounds.Size, row, rowItems,
                            itemSize,
                            LegendStyle.Alignment);
                        legend = new RectangleF(startPointer.X, startPointer.Y,
                            itemSize.Width * rowItems,
                            itemSize.Height * (row));
                    }
                }

                // External fills the whole docked area; any other border setting fills only the
                // item block, grown by 1 pixel on every side.
                if (LegendStyle.Border == LegendBorder.External)
                {
                    totalBound = bounds;
                }
                else
                {
                    totalBound = legend;
                    totalBound.Inflate(1, 1);
                }

                LegendStyle.BackgroundObject.ApplyBackgroundStyle(g, totalBound);

                if (row == 0 && rowItems == 0)
                {
                    // The single sample uses only the first item's symbol and colour.
                    if (LegendStyle.CustomLegend)
                    {
                        DrawSingleItem(g, itemSize, startPointer,
                            LegendStyle.CustomItems[0].Symbol, LegendStyle.CustomItems[0].SymbolColor);
                    }
                    else
                    {
                        DrawSingleItem(g, itemSize, startPointer,
                            LegendStyle.Items[0].Symbol, LegendStyle.Items[0].SymbolColor);
                    }
                }
                else
                {
                    DrawItems( g, itemSize, row, rowItems, startPointer, LegendStyle.CustomLegend);
                }
            }
        }
        #endregion

        #region Render 
        // Shared by every render, as each request makes a new control.
        static ArrayList oldImageFilename = new ArrayList();
        /// <summary>
        ///  Image on disk temp file path 
        /// </summary>
        static string fullPath;

        /// <summary>
        /// 绘制图例并生成通过ImageUrl指定的临时图像文件
        /// </summary>
        /// <param name="output">指定绘制控件HTML 文本流</param>
        protected override void Render(HtmlTextWriter output)
        {
            // The lock covers only the shared list. Because fullPath is static, the path queued
            // here is the file written by the previous Render of any instance. Once the list holds
            // more than ten paths, every listed file is deleted, that most recent one included,
            // and the list is emptied.
            lock (oldImageFilename)
            {
            if (fullPath != null && !fullPath.Equals(String.Empty))
            {
                oldImageFilename.Add(fullPath);
            }
            if (oldImageFilename.Count > 10)
            {
                CleanUpImageTemp(ref oldImageFilename);
            }
            }

            //换出图像并释放资源
            System.Drawing.Image im = new Bitmap((int)Width.Value, (int)Height.Value);
            // The bitmap is sized from Width and Height truncated to int; a zero or negative size
            // makes the Bitmap constructor throw before anything is drawn.
            Graphics gs = Graphics.FromImage(im);
            try
            {
            // Draw places items relative to location while the bitmap's origin is 0,0, so a
            // non-zero location shifts the picture inside the image.
            Draw(gs);

            // The file name joins the control's UniqueID with the current tick count, so repeated
            // renders get distinct names. ~/Temp/ is resolved against the application root and
            // must already exist, because Save creates no folders.
            ImageUrl =
                "~/Temp/"
                + this.UniqueID.ToString()
                + System.DateTime.Now.Ticks.ToString()
                + ".PNG";
            // Kept in the static field so that the next Render queues this file for deletion.
            fullPath = Context.Server.MapPath(ImageUrl);

           
            im.Save(fullPath, ImageFormat.Png);

            // base.Render writes the img tag using the new ImageUrl; the graphics and bitmap are
            // released in finally even when drawing or saving throws.
            base.Render(output);
            }
            finally
            {
                gs.Dispose();
                im.Dispose();
            }
        }

        /// <summary>
        /// 清除Web应用程序的临时图象文件
        /// </summary>
        /// <param name="deleteObject">待删除的临时文件路径列表</param>
        private void CleanUpImageTemp(ref ArrayList deleteObject)
        {
            
            // Paths whose files are already gone are skipped. A Delete that throws leaves the list
            // uncleared, so those paths are tried again at the next cleanup.
            FileInfo deleteFile = null;
            foreach (string backup in deleteObject)
            {
                deleteFile = new FileInfo(backup);
                if (deleteFile.Exists)
                {
                    deleteFile.Delete();
                }
            }
            deleteObject.Clear();
        }

        #endregion

        #region private methods
        /// <summary>
        /// OnStyleChanged
        /// </summary>
        private void OnStyleChanged(EventArgs e)
        {
            // Raises ElementStyleChanged, with this control as sender, when at least one handler
            // is attached.
            if (ElementStyleChanged != null)
            {
                ElementStyleChanged(this, e);
            }
        }

        /// <summary>
        /// Keeps the IDockableObject copy of the dock side equal to the style's value.
        /// </summary>
        private void DockPositionChanged( object sender, EventArgs e)
        {
            DockPosition = LegendStyle.DockPosition;
        }

        private void LocationChanged( object sender, EventArgs e)
        {
            // The style's integer Point converts implicitly to PointF, dropping any fraction held
            // in location.
            this.location = LegendStyle.Location;
        }

        private void SizeChanged( object sender, EventArgs e)
        {
            // Width and Height get pixel units from the style's integer size, and the next Render
            // sizes its bitmap from them.
            this.Height = new Unit(LegendStyle.Size.Height);
            this.Width = new Unit(LegendStyle.Size.Width);
        }

        private void VisibleChanged( object sender, EventArgs e)
        {
            // Only a change to visible does any work: the style takes the current layout bounds,
            // rounded, and LegendVisibleChanged is raised. Hiding raises nothing.
            if (LegendStyle.Visible)
            {
                Rectangle bounds = Rectangle.Round(LayoutUtils.GetBounds(this));
                LegendStyle.Location = bounds.Location;
                LegendStyle.Size = bounds.Size;
                if (LegendVisibleChanged != null)
                    LegendVisibleChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// LegendVisibleChanged
        /// </summary>
        [Category("Behavior"), Description("Occurs when the legend visible changed.")]
        public event EventHandler LegendVisibleChanged;

        /// <summary>
        /// draw single itme
        /// </summary>
        private void DrawSingleItem(Graphics g, SizeF itemSize, PointF startXY, LegendSymbol symbol, Color fillColor)
        {
            // Each symbol has its own DrawingUtils routine drawn into the single-item rectangle,
            // and any other symbol draws nothing. Surface takes its colour list and value range
            // from Items[0], whichever item supplied the symbol.
            if (symbol == LegendSymbol.HLOC)
            {
                DrawingUtils.DrawHLOCLegend(g,
                    new RectangleF(startXY, itemSize),
                    fillColor,
                    LegendStyle.ForeColor,
                    LegendStyle.Font);
            }
            else if (symbol == LegendSymbol.Candle)
            {
                DrawingUtils.DrawCandleLegend(g,
                    new RectangleF(startXY, itemSize),
                    fillColor,
                    LegendStyle.ForeColor,
                    LegendStyle.Font);
            }
            else if (symbol == LegendSymbol.Surface)
            {
                DrawingUtils.DrawSurfaceLegend(g,
                    new RectangleF(startXY, itemSize),
                    LegendStyle.Items[0].SymbolColors,
                    LegendStyle.Items[0].MinimumValue,
                    LegendStyle.Items[0].MaximumValue,
                    LegendStyle.DockPosition,
                    LegendStyle.ForeColor,
                    LegendStyle.Font);
            }
        }

        /// <summary>
        /// Draw legend items
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <param name="itemSize">size of one item</param>
        /// <param name="row">how many rows</param>
        /// <param name="rowItems">item count in one row</param>
        /// <param name="startXY">item position</param>
        /// <param name="customLegend">is this legend custom legend</param>
        private void DrawItems(Graphics g, SizeF itemSize, int row, int rowItems, PointF startXY, bool customLegend)
        {
            // Entries are cleared only when tooltips are enabled, while DrawItem adds an entry for
            // every drawn item either way.
            if (LegendStyle.ToolTip)
            {
                LegendToolTip.Clear();
            }


            // These locals hide the fields of the same names and hold the running offset from
            // startXY.
            float horizontalSpan = 0f;
            float verticalSpan = 0f;

            RectangleF boundingRect;
            // i numbers the slots across the whole grid, and slots past the end of the list are
            // skipped, so the last column or row may be short. For example, 5 items in 2 columns
            // of 3 fill slots 0 to 2 in the first column and 3 to 4 in the second, leaving slot 5
            // empty.
            int i = 0;

            if (this.downFirst)
            {
                boundingRect = new RectangleF(startXY.X + horizontalSpan, startXY.Y + verticalSpan,
                    itemSize.Width, itemSize.Height);

                for (int r = 0; r < row; r++)
                {
                    // Each new column starts again at the top, one cell width to the right.
                    verticalSpan = 0;

                    for (int ri = 0; ri < rowItems; ri++)
                    {
                        boundingRect.X = startXY.X + horizontalSpan;
                        boundingRect.Y = startXY.Y + verticalSpan;

                        if (customLegend)
                        {
                            if (i < LegendStyle.CustomItems.Count)
                            {
                                DrawItem(g, i, LegendStyle.CustomItems[i], boundingRect);
                            }
                        }
                        else
                        {
                            if (i < LegendStyle.Items.Count)
                            {
                                DrawItem(g, i, LegendStyle.Items[i], boundingRect);
                            }
                        }
                        i++;

                        verticalSpan += itemSize.Height;
                    }

                    horizontalSpan += itemSize.Width;
                }
            }
            else
            {
                boundingRect = new RectangleF(startXY.X + horizontalSpan, startXY.Y + verticalSpan,
                    itemSize.Width, itemSize.Height);

                for (int r = 0; r < row; r++)
                {
                    // Each new row starts again at the left edge, one cell height lower.
                    horizontalSpan = 0;

                    for (int ri = 0; ri < rowItems; ri++)
                    {
                        boundingRect.X = startXY.X + horizontalSpan;
                        boundingRect.Y = startXY.Y + verticalSpan;

                        if (customLegend)
                        {
                            if (i < LegendStyle.CustomItems.Count)
                            {
                                DrawItem(g, i, LegendStyle.CustomItems[i], boundingRect);
                            }
                        }
                        else
                        {
                            if (i < LegendStyle.Items.Count)
                            {
                                DrawItem(g, i, LegendStyle.Items[i], boundingRect);
                            }
                        }
                        i++;
                        horizontalSpan += itemSize.Width;
                    }

                    verticalSpan += itemSize.Height;
                }
            }
        }

        /// <summary>
        /// text to item
        /// </summary>
        private void DrawItem(Graphics g, int index, LegendItemWeb item, RectangleF bound)
        {
            // Converts a custom item into a LegendItem that carries only symbol, colour and text,
            // so both kinds of item share one drawing path.
            LegendItem li = new LegendItem(item.Symbol, item.SymbolColor, item.Text);
            DrawItem(g, index, li, bound);
            li = null;
        }

        /// <summary>
        /// text to item
        /// </summary>
        private void DrawItem(Graphics g, int index, LegendItem item, RectangleF bound )
        {
            // The symbol is a square sized from this item's own text height and centred vertically
            // in the cell.
            RectangleF symbolBound = GetSymbolBound(g, bound, item.Text);

            DrawingUtils.DrawLegendSymbol(g, symbolBound, item);

            // The hit area is the symbol square, not the whole cell; the index is the slot number
            // from DrawItems.
            LegendToolTip.Add(new LegendHitTestInfo(symbolBound, index, item.Text, item.Text));

            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Near;
            sf.LineAlignment = StringAlignment.Center;

            SolidBrush sb = new SolidBrush(LegendStyle.ForeColor);
            // Text starts after the symbol plus twice its left margin and is centred on the
            // symbol's vertical middle. With a margin of 1.2 and a side of 9.6, the text starts 12
            // pixels right of the cell's left edge.
            g.DrawString(item.Text,
                LegendStyle.Font,
                sb,
                new PointF(bound.X + symbolBound.Width + (symbolBound.X - bound.X) * 2,
                (symbolBound.Top + symbolBound.Bottom) / 2),
                sf);
            sb.Dispose();
            sf.Dispose();
        }

        /// <summary>
        /// bounding text
        /// </summary>
        private RectangleF GetSymbolBound(Graphics g, RectangleF bound, string text)
        {
            // With a text height of 12, the margin is about 1.2 and the side about 9.6. The left
            // edge sits 1.2 pixels into the cell, and the top is moved down by the same margin,
            // which keeps the smaller square centred in the cell.
            float height = g.MeasureString(text, LegendStyle.Font).Height;

            float margin = height * (this.herizontalSpan - 1);

            return new RectangleF(
                bound.X + margin,
                bound.Y + (bound.Height / 2) - (height / 2) + margin,
                height - margin * 2,
                height - margin * 2
                );
        }

        /// <summary>
        /// Get custom style legend items size.
        /// </summary>
        private SizeF LayoutCustomItems(Graphics g, Font font, ref int row)
        {
            // The result sets both the cell size and row, and downFirst is set here too: false for
            // Top and Bottom docking, true otherwise.
            SizeF itemSize = SizeF.Empty;
            // HLOC and Candle use one large sample, sized by GetSingleItemBound, with row set to
            // 0. Unlike LayoutItems, this check leaves Surface out, so a custom Surface item goes
            // through the grid layout.
            if (LegendStyle.CustomItems[0].Symbol == LegendSymbol.HLOC ||
                            LegendStyle.CustomItems[0].Symbol == LegendSymbol.Candle)
            {
                itemSize = GetSingleItemBound((float)this.Width.Value, (float)this.Height.Value);
                if (LegendStyle.DockPosition == Position.Bottom || LegendStyle.DockPosition == Position.Top)
                    downFirst = false;
                else
                    downFirst = true;

                row = 0;
            }
            else
            {
                SizeF longest = GetLongerString(g, font, LegendStyle.CustomLegend);
                // Each planner starts from row 1 and the widest measured text. If a planner
                // throws, the measured size becomes the cell and row keeps whatever value it had
                // reached. For a dock position outside these branches, the size stays empty and
                // downFirst keeps its earlier value.
                try
                {
                    // Custom docking uses the same column search as Left and Right, but without
                    // the stop for columns that already exceed the width.
                    if (LegendStyle.DockPosition == Position.Custom)
                    {
                        itemSize = GetCustomItemBound((float)this.Width.Value, (float)this.Height.Value,
                            longest, LegendStyle.CustomItems.Count, 0, ref row);
                        downFirst = true;
                    }
                    else if (LegendStyle.DockPosition == Position.Left ||
                        LegendStyle.DockPosition == Position.Right)
                    {
                        itemSize = GetHorizontalItemBound((float)this.Width.Value, (float)this.Height.Value,
                               longest, LegendStyle.CustomItems.Count, 0, ref row);
                        downFirst = true;
                    }
                    else if (LegendStyle.DockPosition == Position.Bottom ||
                        LegendStyle.DockPosition == Position.Top)
                    {
                        // Top and Bottom docking search for a row count instead, and items then
                        // flow row by row.
                        itemSize = GetVerticalItemBound((float)this.Width.Value, (float)this.Height.Value,
                            longest, LegendStyle.CustomItems.Count, 0, ref row);
                        downFirst = false;
                    }
                }
                catch
                {
                    itemSize = longest;
                }
            }
            return itemSize;
        }
        private SizeF LayoutItems(Graphics g, Font font, ref int row)
        {
            SizeF itemSize = SizeF.Empty;
            // Same as LayoutCustomItems but over Items; here Surface also counts as a single large
            // sample.
            if (LegendStyle.Items[0].Symbol == LegendSymbol.HLOC ||
                LegendStyle.Items[0].Symbol == LegendSymbol.Candle ||
                LegendStyle.Items[0].Symbol == LegendSymbol.Surface)
            {
                itemSize = GetSingleItemBound((float)this.Width.Value, (float)this.Height.Value);
                if (LegendStyle.DockPosition == Position.Bottom || LegendStyle.DockPosition == Position.Top)
                    downFirst = false;
                else
                    downFirst = true;

                row = 0;
            }
            else
            {
                SizeF longest = GetLongerString(g, font, LegendStyle.CustomLegend);
                try
                {
                    if (LegendStyle.DockPosition == Position.Custom)
                    {
                        itemSize = GetCustomItemBound((float)this.Width.Value, (float)this.Height.Value,
                            longest, LegendStyle.Items.Count, 0, ref row);
                        downFirst = true;
                    }
                    else if (LegendStyle.DockPosition == Position.Left ||
                        LegendStyle.DockPosition == Position.Right)
                    {
                        itemSize = GetHorizontalItemBound((float)this.Width.Value, (float)this.Height.Value,
                               longest, LegendStyle.Items.Count, 0, ref row);
                        downFirst = true;
                    }
                    else if (LegendStyle.DockPosition == Position.Bottom ||
                        LegendStyle.DockPosition == Position.Top)
                    {
                        itemSize = GetVerticalItemBound((float)this.Width.Value, (float)this.Height.Value,
                            longest, LegendStyle.Items.Count, 0, ref row);
                        downFirst = false;
                    }
                }
                catch
                {
                    // Fallback on exception, as in LayoutCustomItems.
                    itemSize = longest;
                }
            }
            return itemSize;
        }

        /// <summary>
        /// Get single item bound
        /// </summary>
        private SizeF GetSingleItemBound(float width, float height)
        {
            // A wide area gets half its width, capped at 130, and its height over 1.3: 400 by 100
            // gives 130 by about 76.9, and 200 by 100 gives 100 by about 76.9. A tall area gets
            // its width over 1.3 and half its height; a square area gets both sides over 1.3.
            if (width > height)
            {
                if (width / 2 > 130)
                    return new SizeF(130, height / 1.3f);
                else
                    return new SizeF(width / 2, height / 1.3f);
            }
            else if (width < height)
            {
                return new SizeF(width / 1.3f, height / 2);
            }

            return new SizeF(width / 1.3f, height / 1.3f);
        }

        /// <summary>
        /// Get longest string in all items
        /// </summary>
        /// <param name="g">Graphic</param>
        /// <param name="font">Font</param>
        /// <param name="custom">is custom legend</param>
        private SizeF GetLongerString(Graphics g, Font font, bool custom)
        {
            // The widest text wins by width, and its height comes with it. The first item is read
            // without a check, so the active list must hold at least one item; Draw checks this
            // before any layout call.
            if (custom)
            {
                SizeF longest = g.MeasureString(LegendStyle.CustomItems[0].Text, font);
                for (int i = 1; i < LegendStyle.CustomItems.Count; i++)
                {
                    SizeF current = g.MeasureString(LegendStyle.CustomItems[i].Text, font);
                    if (current.Width > longest.Width)
                    {
                        longest = current;
                    }
                }
                // Adds one text height to the width to make room for the square symbol, then
                // applies the span factors: text measuring 50 by 12 gives a cell of 62 by 13.2.
                longest.Width += longest.Height;

                longest.Width = longest.Width * this.verticalSpan;
                longest.Height = longest.Height * this.herizontalSpan;
                return longest;
            }
            else
            {
                SizeF longest = g.MeasureString(LegendStyle.Items[0].Text, font);
                for (int i = 1; i < LegendStyle.Items.Count; i++)
                {
                    SizeF current = g.MeasureString(LegendStyle.Items[i].Text, font);
                    if (current.Width > longest.Width)
                    {
                        longest = current;
                    }
                }
                longest.Width += longest.Height;
                longest.Width = longest.Width * this.verticalSpan;
                longest.Height = longest.Height * this.herizontalSpan;
                return longest;
            }
        }

        /// <summary>
        /// get single item start pointer
        /// </summary>
        /// <param name="size">Layout size</param>
        /// <param name="itemSize">item size</param>
        /// <param name="alignment">item alignment</param>
        private PointF GetVerticalSingleItemStartPosition(SizeF size, SizeF itemSize, StringAlignment alignment)
        {
            // Single-sample placement for downFirst. X is centred in the area plus 1 pixel, and Y
            // follows the alignment: Near at the top, Center in the middle, Far at the bottom. For
            // an area of 300 by 100 and an item of 130 by 76.9, Center puts the item 86 across and
            // about 11.5 down from location.
            float startX = this.location.X + (float)1 + (size.Width - itemSize.Width) / 2;
            if (alignment == StringAlignment.Center)
            {
                return new PointF(
                    startX,
                    location.Y + size.Height / 2 - itemSize.Height / 2);
            }
            else if (alignment == StringAlignment.Far)
            {
                return new PointF(
                   startX,
                   location.Y + size.Height - itemSize.Height);
            }
            else
            {
                return new PointF(
                    startX,
                    location.Y);
            }
        }
        private PointF GetHorizontalSingleItemStartPosition(SizeF size, SizeF itemSize, StringAlignment alignment)
        {
            // Horizontal counterpart: Y is centred plus 1 pixel, and X follows the alignment.
            float startY = this.location.Y + (float)1 + (size.Height - itemSize.Height) / 2;
            if (alignment == StringAlignment.Center)
            {
                return new PointF(
                    location.X + size.Width / 2 - itemSize.Width / 2,
                    startY);
            }
            else if (alignment == StringAlignment.Far)
            {
                return new PointF(
                   location.X + size.Width - itemSize.Width,
                   startY);
            }
            else
            {
                return new PointF(
                    location.X,
                    startY);
            }
        }
        private PointF GetHorizontalStartPosition(SizeF size, int row, int rowItems,
            SizeF itemSize, StringAlignment alignment)
        {
            // Centres the block of row rows vertically with a 2-pixel offset and places rowItems
            // cell widths by alignment. For an area of 300 by 30 and 2 rows of three 62 by 15
            // cells, Center gives X = location.X + 150 - 93 = location.X + 57 and Y = location.Y +
            // 2.
            float startY = this.location.Y + (float)2 + (size.Height - itemSize.Height * row) / 2;
            if (alignment == StringAlignment.Center)
            {
                return new PointF(
                    location.X + size.Width / 2 - itemSize.Width * rowItems / 2,
                    startY);
            }
            else if (alignment == StringAlignment.Far)
            {
                return new PointF(
                   location.X + size.Width - itemSize.Width * rowItems,
                   startY);
            }
            else
            {
                return new PointF(
                    location.X,
                    startY);
            }
        }
        private PointF GetVerticalStartPosition(SizeF size, int row, int rowItems,
            SizeF itemSize, StringAlignment alignment)
        {
            // Column-major counterpart: row columns are centred across with a 2-pixel offset, and
            // rowItems cell heights are placed vertically by alignment.
            float startX = this.location.X + (float)2 + (size.Width - itemSize.Width * row) / 2;
            if (alignment == StringAlignment.Center)
            {
                return new PointF(
                    startX,
                    location.Y + size.Height / 2 - itemSize.Height * rowItems / 2);
            }
            else if (alignment == StringAlignment.Far)
            {
                return new PointF(
                   startX,
                   location.Y + (size.Height) - itemSize.Height * rowItems);
            }
            else
            {
                return new PointF(
                    startX,
                    location.Y);
            }
        }
        #endregion

        #region private methods for legend layout
        /// <summary>
        /// Get row items according to rows
        /// </summary>
        private int GetRowItemCount(int rows, int itemcount)
        {
            // Ceiling division in integers: 7 items over 3 rows gives (7 + 2) / 3 = 3. Zero rows
            // marks the single-sample case.
            if (rows == 0) return 0;
            if (rows == 1) return itemcount;
            return (itemcount + rows - 1) / rows;
        }

        /// <summary>
        /// 自定义位置规划
        /// </summary>
        private SizeF GetCustomItemBound(float width, float height, 
            SizeF itemSize, int stopCount, int count, ref int column)
        {
            // Recursive search over column counts, starting at the value passed in (1 from the
            // callers). It returns the unchanged size when the items' total area exceeds the space
            // or more than 10 columns have been tried; the column count then stays at the value
            // reached.
            if (itemSize.Width * itemSize.Height * stopCount > width * height || column > 10)
            {
                return itemSize;
            }
            // A count fits when the columns' total width and the stacked height of ceil(count /
            // column) cells both stay below the area. One column keeps the measured size; more
            // columns stretch each cell to an equal share of the width.
            if (itemSize.Width * column < width &&
                (float)Math.Ceiling((double)stopCount / column) * itemSize.Height < height)
            {
                if (column == 1)
                    return itemSize;
                return new SizeF(width / (float)column, itemSize.Height);
            }

            column = column + 1;
            return GetCustomItemBound(width, height, itemSize, stopCount, count, ref column);
        }
        /// <summary>
        /// 纵向规划
        /// </summary>
        private SizeF GetVerticalItemBound(float width, float height, 
            SizeF itemSize, int stopCount, int count, ref int row)
        {
            // Same search over rows for Top and Bottom docking, with an extra stop when the rows
            // already exceed the height. For an area of 300 by 30, cells of 62 by 13.2 and 5
            // items, one row needs 310 across and fails. Two rows need 26.4 down and 3 × 62 = 186
            // across, so the result is 62 by 15 with row 2.
            if (itemSize.Width * itemSize.Height * stopCount > width * height
                || row > 10 || itemSize.Height * row > height)
                return itemSize;
            if (itemSize.Height * row < height &&
                Math.Ceiling((double)stopCount / row) * itemSize.Width < width)
            {
                if (row == 1)
                    return itemSize;

                // Rows share the height equally, and the width stays as measured.
                return new SizeF(itemSize.Width, height / (float)row);
            }
            row = row + 1;
            return GetVerticalItemBound(width, height, itemSize, stopCount, count, ref row);
        }

        private SizeF GetHorizontalItemBound(float width, float height, 
            SizeF itemSize, int stopCount, 
            int count, ref int column)
        {
            // Left and Right column search, the same as GetCustomItemBound apart from the extra
            // stop when the columns already exceed the width. For an area of 100 by 200, cells of
            // 62 by 13.2 and 5 items, one column is 62 wide and 66 tall, so it fits at once and
            // returns the measured size with column 1.
            if (itemSize.Width * itemSize.Height * stopCount > width * height ||
                column > 10 || itemSize.Width * column > width)
            {
                return itemSize;
            }
            if (itemSize.Width * column < width && 
                Math.Ceiling((double)stopCount / column) * itemSize.Height < height)
            {
                if (column == 1)
                    return itemSize;
                return new SizeF(width / (float)column, itemSize.Height);
            }

            column = column + 1;
            return GetHorizontalItemBound(width, height, itemSize, stopCount, count, ref column);
        }
        #endregion
    }
}
