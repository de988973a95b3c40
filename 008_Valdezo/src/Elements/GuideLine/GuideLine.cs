/*
 * Draws an interactive crosshair or single-axis guideline over a plot's screen area and turns a
 * left-button drag into a focus rectangle, reported in both screen and world coordinates. The host
 * passes its mouse events to MouseDown, MouseMove and MouseUp and calls DrawGuideLine to paint.
 * The mouse handlers move a small state machine (Normal, Hot, Click, Track, Reset) and record
 * positions, and DrawGuideLine paints nothing unless the state is Track. State changes and most
 * appearance changes raise StyleChanged, a right click restores saved settings and raises
 * ResetChanged, and releasing a drag that reached Track raises FocusChanged. A double click with
 * ShowCompareLine set enters a compare mode that freezes mouse input and paints the previous and
 * current positions with their world-coordinate differences.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Valdezo.Glib.Drawing;

namespace Valdezo.Elements.GuideLine
{
    /// <summary>
    /// Display Guideline in viewing area.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GuideLine
    {
        #region Event Handlers
        /// <summary>
        /// Occurs when style of guideline changed.
        /// </summary>
        public event System.EventHandler StyleChanged;

        /// <summary>
        /// Occurs when value of guideline changed.
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// Occurs when visible of guideline changed.
        /// </summary>
        public event System.EventHandler VisibleChanged;

        /// <summary>
        /// Occurs when reset of guideline changed.
        /// </summary>
        public event EventHandler ResetChanged;

        /// <summary>
        /// Occurs when zoom of guideline changed.
        /// </summary>
        public event System.EventHandler ZoomChanged;

        /// <summary>
        /// Occurs when some area has been focused by guideline.
        /// </summary>
        public event GuideLineEventHandler FocusChanged;
        #endregion

        #region Fields
        /// <summary>
        /// Background of guideline.
        /// </summary>
        private Color backColor;

        /// <summary>
        /// ForeColor of guideline.
        /// </summary>
        private Color foreColor;

        /// <summary>
        /// Press color of guideline.
        /// </summary>
        private Color pressColor = Color.FromKnownColor(KnownColor.ActiveCaptionText);

        /// <summary>
        /// True if guideline is visible.
        /// </summary>
        private bool visible;

        /// <summary>
        /// Bound of guideline.
        /// </summary>
        private RectangleF bound;

        /// <summary>
        /// Font of guideline.
        /// </summary>
        private Font font;

        /// <summary>
        /// True if left.
        /// </summary>
        private bool left;

        /// <summary>
        /// True if bottom.
        /// </summary>
        private bool bottom;

        /// <summary>
        /// True if xfocus.
        /// </summary>
        private bool xfocus;

        /// <summary>
        /// True if yfocus.
        /// </summary>
        private bool yfocus;

        /// <summary>
        /// True if compare.
        /// </summary>
        private bool compare;

        /// <summary>
        /// True if temp visible.
        /// </summary>
        private bool tempVisible;

        /// <summary>
        /// True if showComparLine.
        /// </summary>
        private bool showCompareLine;

        /// <summary>
        /// Temp showCompareLine.
        /// </summary>
        private bool tempshowCompareLine;

        /// <summary>
        /// Temp guideline type.
        /// </summary>
        private GuideLineType tempGuideLineType;

        /// <summary>
        /// True if dragging.
        /// </summary>
        private bool dragging;

        /// <summary>
        /// New mouse position.
        /// </summary>
        private Point oldMousePosition;

        /// <summary>
        /// Current mouse position.
        /// </summary>
        private Point currentMousePosition;

        /// <summary>
        /// Backup mouse position.
        /// </summary>
        private Point backupMousePosition;

        /// <summary>
        /// GuilieState of guideline.
        /// </summary>
        private GuideLineState guildeState;

        /// <summary>
        /// Type of guideline.
        /// </summary>
        private GuideLineType guideLineType;

        /// <summary>
        /// Plot for display.
        /// </summary>
        private Plot plot;
        #endregion

        #region Manager for guideline

        /// <summary>
        /// Create a new intstance of GuideLine.
        /// </summary>
        public GuideLine()
        {
            // Starts hidden, with both axes focused, so GetFocusArea uses the raw drag rectangle
            // on both axes until XFocus or YFocus is turned off.
            visible = false;
            xfocus = true;
            yfocus = true;
            bound = RectangleF.Empty;
            oldMousePosition = new Point(0, 0);
            currentMousePosition = new Point(0, 0);
            // This default font must stay the same as the one ShouldSerializeFont compares
            // against, or the designer will start writing the default font out.
            font = new Font("Times New Roman", 8);
            backColor = Color.FromKnownColor(KnownColor.Control);
            foreColor = Color.FromKnownColor(KnownColor.ControlText);
            guideLineType = GuideLineType.Cross;
            showCompareLine = false;
        }
        #endregion

        /// <summary>
        /// Gets or sets plot to display.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Plot Plot
        {
            get
            {
                // Plot is cast to Graphics2D with "as" in GetWorldFocus, in both label methods and
                // in the compare readout, so it must be a Graphics2D before any Track-state paint
                // or any drag release that reaches UpdateFocusEvent; otherwise the cast gives null
                // and the world conversion throws.
                return plot;
            }
            set
            {
                plot = value;
            }
        }

        /// <summary>
        /// Get or set value indicate left.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Left
        {
            get
            {
                // Chooses the side for the horizontal line's value label: true places it 10 pixels
                // inside the left edge of Bound, false places it 10 pixels inside the right edge.
                return left;
            }
            set
            {
                left = value;
            }
        }

        /// <summary>
        /// Get or set indicate value bottom.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool Bottom
        {
            get
            {
                // Chooses the side for the vertical line's value label: true places it 10 pixels
                // above the bottom of Bound, false places it 10 pixels below the top.
                return bottom;
            }
            set
            {
                bottom = value;
            }
        }

        /// <summary>
        /// Get or set value indicate dragging.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Dragging
        {
            get
            {
                // Set only by a left press inside Bound and cleared by every left release outside
                // compare mode; while it is true, MouseMove forces a Cross type and hides the
                // compare line.
                return dragging;
            }
            set
            {
                dragging = value;
            }
        }

        /// <summary>
        /// Gets or sets value indicate bound of guideline.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public RectangleF Bound
        {
            get
            {
                return bound;
            }
            set
            {
                // Assigning a new Bound raises no event. HitTest and every drawn line and label
                // depend on it, and with the default RectangleF.Empty no point hits, so the
                // guideline ignores the mouse until the host sets a real area.
                if (bound != value)
                {
                    bound = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicate guidlineState.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private GuideLineState GuideLineState
        {
            get
            {
                return guildeState;
            }
            set
            {
                // Each real transition raises StyleChanged, so moving in and out of Bound (Hot and
                // Normal) notifies subscribers even though only Track paints anything.
                if (guildeState != value)
                {
                    guildeState = value;
                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicate x guideline focused.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool XFocus
        {

            get
            {
                return xfocus;
            }
            set
            {
                // Turning X focus off while Y focus stays on makes GetFocusArea span the full
                // width of Bound. Y focus alone also keeps the vertical line and label drawn, even
                // when the guideline is hidden.
                if (xfocus != value)
                {
                    xfocus = value;
                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicate y guideline focused.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool YFocus
        {

            get
            {
                return yfocus;
            }
            set
            {
                // Turning Y focus off while X focus stays on makes GetFocusArea span the full
                // height of Bound. X focus alone also keeps the horizontal line and label drawn,
                // even when the guideline is hidden.
                if (yfocus != value)
                {
                    yfocus = value;
                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets type of guideline to display.
        /// </summary>
        [DefaultValue(GuideLineType.Cross)]
        [Description("Choose guide line type to display")]
        public virtual GuideLineType GuideLineType
        {
            get
            {
                return guideLineType;
            }
            set
            {
                // A drag overrides this: MouseMove forces Cross, and MouseUp writes back the value
                // saved at the press, so a Vertical or Horizontal guideline still drags a two-axis
                // rectangle.
                if (guideLineType != value)
                {
                    guideLineType = value;

                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicate compare position of mouse with center.
        /// </summary>
        [DefaultValue(false)]
        [Description("Show compare line if value = True")]
        public virtual bool ShowCompareLine
        {
            get
            {
                return showCompareLine;
            }
            set
            {
                // Gates the double-click compare mode in MouseDown. A drag sets it to false, and
                // it stays false after release; only a right click restores the value saved at the
                // last left press.
                if (showCompareLine != value)
                {
                    showCompareLine = value;
                    this.OnStyleChanged(
                System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Get or set font current.
        /// </summary>
        [Description("The font used to display in guideline value")]
        public virtual Font Font
        {
            get
            {
                return font;
            }
            set
            {
                // Font does not overload the equality operator, so this compares references:
                // assigning an equal but separate Font instance still replaces the field and
                // raises StyleChanged.
                if (font != value)
                {
                    font = value;
                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets value indicate guildeline visible.
        /// </summary>
        [DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    // tempVisible follows every real change so that a right click can put Visible
                    // back to the last value set through this property. This matters because
                    // compare drawing writes the visible field directly.
                    tempVisible = value;
                    // StyleChanged is raised before VisibleChanged, so style subscribers see the
                    // new value first.
                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                    if (VisibleChanged != null)
                        this.VisibleChanged(
                            this,
                            System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets background color current.
        /// </summary>
        [DefaultValue(typeof(Color), "Control")]
        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                if (backColor != value)
                {
                    // Used opaque behind the value labels, and with alpha 100 out of 255 as a
                    // see-through fill for the focus rectangle and the compare readout box.
                    backColor = value;
                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets forecolor current.
        /// </summary>
        [DefaultValue(typeof(Color), "ControlText")]
        public Color ForeColor
        {
            get
            {
                return foreColor;
            }
            set
            {
                if (foreColor != value)
                {
                    // Used for the guideline pen, the focus-rectangle outline and all label text.
                    foreColor = value;
                    this.OnStyleChanged(
                        System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Called when the mouse enters the viewing area.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void MouseEnter(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Handle more down and execute focus event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public bool MouseDown(object sender, MouseEventArgs e)
        {
            // Every press clears compare mode first, so any press after a comparison hands
            // MouseMove and MouseUp back to normal handling.
            compare = false;

            //left or right mouse
            if (e.Clicks != 2)
            {
                // Only the left and right buttons mean anything for a single press; any other
                // button is reported as not handled.
                if (e.Button != MouseButtons.Left
                    && e.Button != MouseButtons.Right)
                {
                    return false;
                }

                //Left mouse
                if (e.Button == MouseButtons.Left)
                {
                    //Check to see if the mouse is inside the guideline control
                    if (HitTest(new PointF(e.X, e.Y)))
                    {
                        // The current type and compare-line setting are saved here because the
                        // MouseMove calls that follow overwrite both; MouseUp restores the type
                        // and a right click restores the compare line.
                        tempshowCompareLine = ShowCompareLine;
                        tempGuideLineType = GuideLineType;
                        Dragging = true;
                        this.GuideLineState = GuideLineState.Click;

                        // The press point becomes the fixed drag anchor, and the current point
                        // starts equal to it. The focus rectangle therefore has zero size until a
                        // move inside Bound, and a release without such a move raises no focus
                        // event.
                        oldMousePosition.X = e.X;
                        oldMousePosition.Y = e.Y;

                        currentMousePosition = new Point(e.X, e.Y);
                    }

                }// Right mouse
                else
                {

                    // A right click resets from anywhere, with no hit test. The Reset state draws
                    // nothing, because DrawGuideLine acts only in Track, and the current point
                    // goes back to (0,0).
                    this.GuideLineState = GuideLineState.Reset;
                    currentMousePosition = new Point(0, 0);

                    // The values restored here are the last ones Visible set and the ones saved at
                    // the last left press; before any left press the compare line falls back to
                    // false, the field's default.
                    this.Visible = tempVisible;
                    this.ShowCompareLine = tempshowCompareLine;
                    this.OnReset();

                    return true;
                }

                // A left press outside Bound starts no drag and is reported as not handled.
                return false;
            }
            else //Click twice to compare
            {
                // A double click of any button counts; when ShowCompareLine is false it falls
                // through and returns false.
                if (ShowCompareLine)
                {
                    compare = true;
                    GuideLineState = GuideLineState.Track;

                    // The point tracked so far becomes the backup, drawn in red, and the
                    // double-click point becomes the current one, drawn in blue; both stay fixed
                    // until the next press.
                    backupMousePosition = currentMousePosition;
                    currentMousePosition.X = e.X;
                    currentMousePosition.Y = e.Y;

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Event handler for mouse up.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public bool MouseUp(object sender, MouseEventArgs e)
        {

            // While in compare mode, releases are left unhandled so the compared positions and
            // Track state stay on screen.
            if (!compare)
            {
                if (e.Button != MouseButtons.Left)
                {
                    return false;
                }

                // The type is restored only when a drag was started by a left press inside Bound;
                // a left release after a press outside Bound changes nothing but the state.
                if (Dragging)
                {
                    GuideLineType = tempGuideLineType;
                }
                Dragging = false;

                // Track is reached only if the drag moved inside Bound. A press and release with
                // no such move stays in Click, and no focus event is raised.
                if (this.GuideLineState == GuideLineState.Track)
                {
                    UpdateFocusEvent();
                }

                // Every left release handled here ends in Normal, so the guideline stops painting
                // until the next drag or double click.
                this.GuideLineState = GuideLineState.Normal;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Event to move mouse on guilde line.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public bool MouseMove(object sender, MouseEventArgs e)
        {
            // Moves are ignored in compare mode so the two compared positions cannot drift.
            if (!compare)
            {
                if (Dragging)
                {
                    // These run on every drag move, but the setters compare values, so
                    // StyleChanged fires only on the first move that changes them.
                    ShowCompareLine = false;
                    GuideLineType = GuideLineType.Cross;

                    //Check to see if the mouse is inside the guideline control
                    if (HitTest(new PointF(e.X, e.Y)))
                    {
                        GuideLineState = GuideLineState.Track;
                        currentMousePosition.X = e.X;
                        currentMousePosition.Y = e.Y;
                    }

                }
                else
                {
                    // A hidden guideline does not track hovering and reports the move as not
                    // handled.
                    if (!visible)
                    {
                        return false;
                    }
                    // Hovering inside Bound sets Hot and follows the pointer; leaving Bound sets
                    // Normal, and both changes notify StyleChanged subscribers.
                    if (HitTest(new PointF(e.X, e.Y)))
                    {
                        GuideLineState = GuideLineState.Hot;
                        currentMousePosition.X = e.X;
                        currentMousePosition.Y = e.Y;
                    }
                    else
                    {
                        GuideLineState = GuideLineState.Normal;
                    }

                }
                // Every move handled outside compare mode reports true, including moves outside
                // Bound during a drag.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Execute event on focus area.
        /// </summary>
        private void UpdateFocusEvent()
        {
            // The event carries the focus rectangle twice: in screen pixels exactly as drawn, and
            // converted to whole world units through the plot.
            GuideLineEventArgs gle = new GuideLineEventArgs();
            gle.ScreenValue = GetScreenFocus();
            gle.WorldValue = GetWorldFocus();
            Utils.Debug.MDebug.Log(" ( GuideLine ) Fire On Focus Event = " + gle.ScreenValue.ToString()
                 + " WorldBound = " + gle.WorldValue.ToString());
            //Fire On Focus Event
            if (gle.ScreenValue.Width != 0 && gle.ScreenValue.Height != 0)
            {
                OnFocusChanged(gle);
            }
        }

        /// <summary>
        /// On mouse move with new point.
        /// </summary>
        /// <param name="newMousePoint"></param>
        private void UpdateMousePosition(int newMousePoint)
        {
        }

        /// <summary>
        /// Check hittest on viewing area.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private bool HitTest(PointF point)
        {
            // RectangleF.Contains counts the left and top edges as inside and the right and bottom
            // edges as outside. For Bound (0,0,300,200), the point (0,0) hits and (300,100)
            // misses.
            if (bound.Contains(point))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// On keydown.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnKeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// On keyup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void OnKeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Get world value on view area after focus.
        /// </summary>
        /// <returns></returns>
        private Rectangle GetWorldFocus()
        {
            // The screen rectangle's top-left and bottom-right corners are converted separately,
            // and the world rectangle is built from them, so its size follows the plot's own
            // mapping rather than the pixel size.
            Utils.Debug.MDebug.Log(" (GuideLine) Get WorldFocus" + plot.WorldBound.ToString());
            RectangleF realBound = GetFocusArea();
            Valdezo.Glib.Drawing.Drawing2D.Graphics2D graphics = Plot as Valdezo.Glib.Drawing.Drawing2D.Graphics2D;
            PointF p1 = graphics.Screen2World(realBound.Location);
            PointF p2 = graphics.Screen2World(new PointF(realBound.Right, realBound.Bottom));

            // The casts to int truncate toward zero, so world corners such as (1.9, 3.2) and (5.7,
            // 8.9) give the rectangle (1, 3, 4, 5).
            return new Rectangle((int)p1.X, (int)p1.Y
                , (int)(p2.X - p1.X),
                (int)(p2.Y - p1.Y));
        }

        /// <summary>
        /// Get screen value on viewing area.
        /// </summary>
        /// <returns></returns>
        private RectangleF GetScreenFocus()
        {
            // This is the same rectangle GetFocusArea returns and DrawFocusArea paints, kept in
            // float pixels.
            return GetFocusArea();
        }

        /// <summary>
        /// Event to handle drag guildeline on viewing area.
        /// </summary>
        /// <param name="g"></param>
        public void DrawGuideLine(Graphics g)
        {
            // Only the Track state paints. This covers hovering in Hot, a press in Click and the
            // Reset state, all of which leave the view clear.
            if (GuideLineState == GuideLineState.Track)
            {
                // In compare mode the current position is drawn blue, which sets it apart from the
                // red backup position.
                Pen p = new Pen(foreColor);
                if (compare)
                {
                    p.Color = Color.Blue;
                }
                p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                p.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                p.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

                if (compare)
                {
                    // The field is forced to true for this paint so that every visible-or-focus
                    // check below passes and both lines and labels draw on every axis the type
                    // allows; it is written directly, so no event fires.
                    this.visible = true;
                    // A backup point of exactly (0,0) counts as no earlier point. Example: a right
                    // click resets the current point to (0,0), so a double click after it draws
                    // only the blue line and no red one.
                    if (backupMousePosition.X != 0 || backupMousePosition.Y != 0)
                    {
                        Pen backupP = new Pen(Color.Red);
                        backupP.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;
                        backupP.StartCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                        backupP.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;

                        //Vertical backup line
                        if (GuideLineType == GuideLineType.Vertical
                            || GuideLineType == GuideLineType.Cross)
                        {
                            if (visible
                                || xfocus)
                            {
                                g.DrawLine(backupP,
                                    new PointF(backupMousePosition.X, bound.Top),
                                    new PointF(backupMousePosition.X, bound.Bottom));
                            }
                        }

                        //Horizontal backup line
                        if (GuideLineType == GuideLineType.Horizonal
                            || GuideLineType == GuideLineType.Cross)
                        {
                            if (visible
                                || yfocus)
                            {
                                g.DrawLine(backupP,
                                    new PointF(bound.Left, backupMousePosition.Y),
                                    new PointF(bound.Right, backupMousePosition.Y));
                            }
                        }

                        //Detail horizontal guiline
                        if (GuideLineType == GuideLineType.Horizonal
                            || GuideLineType == GuideLineType.Cross)
                        {
                            if (visible
                                || yfocus)
                            {
                                DrawHorizontalLabel(g,
                                    left, backupMousePosition);
                            }
                        }

                        //Detail vertical guilde line
                        if (GuideLineType == GuideLineType.Vertical
                            || GuideLineType == GuideLineType.Cross)
                        {

                            if (visible
                                || xfocus)
                            {
                                DrawVerticalLabel(g,
                                    bottom, backupMousePosition);
                            }

                        }
                    }
                    //Vertical main line
                    if (GuideLineType == GuideLineType.Vertical
                        || GuideLineType == GuideLineType.Cross)
                    {
                        // The current position is drawn after the backup lines, so where the two
                        // overlap the blue line lies on top.
                        if (visible
                            || xfocus)
                        {
                            g.DrawLine(p,
                                new PointF(currentMousePosition.X, bound.Top),
                                new PointF(currentMousePosition.X, bound.Bottom));
                        }
                    }

                    //Horizonal main line
                    if (GuideLineType == GuideLineType.Horizonal
                        || GuideLineType == GuideLineType.Cross)
                    {
                        if (visible
                            || yfocus)
                        {
                            g.DrawLine(p,
                                new PointF(bound.Left, currentMousePosition.Y),
                                new PointF(bound.Right, currentMousePosition.Y));
                        }
                    }

                    //Detail horizontal guilde line
                    if (GuideLineType == GuideLineType.Horizonal
                        || GuideLineType == GuideLineType.Cross)
                    {
                        if (visible
                            || yfocus)
                        {
                            DrawHorizontalLabel(g,
                                left, currentMousePosition);
                        }
                    }

                    //Detail vertical guilde line
                    if (GuideLineType == GuideLineType.Vertical
                        || GuideLineType == GuideLineType.Cross)
                    {

                        if (visible
                            || xfocus)
                        {
                            DrawVerticalLabel(g,
                                bottom, currentMousePosition);
                        }

                    }

                    // The readout compares the two positions in world units, not pixels, by
                    // converting both through the plot's Screen2World.
                    Valdezo.Glib.Drawing.Drawing2D.Graphics2D content = plot as Valdezo.Glib.Drawing.Drawing2D.Graphics2D;
                    float x, y, x_0, y_0, x_diff, y_diff;
                    
                    PointF currentWorld = content.Screen2World(currentMousePosition);
                    x = currentWorld.X;
                    y = currentWorld.Y;

                    PointF backupWorld = content.Screen2World(backupMousePosition);
                    x_0 = backupWorld.X;
                    y_0 = content.Screen2World(backupMousePosition).Y;
                    
                    
                    // Absolute values make the readout independent of which point lies further
                    // along each axis. Example: world X values 12.5 and 10 give "X Diff = 2.5"
                    // whichever point is on the left.
                    x_diff = Math.Abs(x - x_0);
                    y_diff = Math.Abs(y - y_0);

                    string x_diff_string = "X Diff = " + x_diff;
                    string y_diff_string = "Y Diff = " + y_diff;

                    // The box is as wide as the wider label plus 10 pixels. Example: labels 60 and
                    // 70 pixels wide give a box 80 wide, starting 80 pixels left of Bound's right
                    // edge.
                    SizeF labelx = g.MeasureString(x_diff_string, this.Font);
                    SizeF labely = g.MeasureString(y_diff_string, this.Font);
                    float max = Math.Max(labelx.Width, labely.Width);

                    // Each label is centred in the box by offsetting it half the spare width.
                    // Example: a 60-pixel label in an 80-pixel box starts 10 pixels in from the
                    // box's left side.
                    RectangleF diffBounds = new RectangleF(bound.Right - (max + 10), bound.Y, max + 10, labelx.Height * 2);

                    // Cross shows two rows, X then Y; Vertical shows only the X row and Horizontal
                    // only the Y row, each in a box one label high at Bound's top.
                    if (GuideLineType == GuideLineType.Cross)
                    {
                        g.FillRectangle(new SolidBrush(Color.FromArgb(100, BackColor)), bound.Right - (max + 10), bound.Y, max + 10, labelx.Height * 2);
                        g.DrawRectangle(new Pen(BackColor), bound.Right - (max + 10), bound.Y, max + 10, labelx.Height * 2);
                        g.DrawString(x_diff_string, this.Font, new SolidBrush(ForeColor), new RectangleF(diffBounds.X + (diffBounds.Width / 2 - labelx.Width / 2), diffBounds.Y, labelx.Width, labelx.Height));
                        g.DrawString(y_diff_string, this.Font, new SolidBrush(ForeColor), new RectangleF(diffBounds.X + (diffBounds.Width / 2 - labely.Width / 2), diffBounds.Y + labelx.Height, labely.Width, labely.Height));
                    }
                    else if (GuideLineType == GuideLineType.Vertical)
                    {
                        g.FillRectangle(new SolidBrush(Color.FromArgb(100, BackColor)), bound.Right - (max + 10), bound.Y, max + 10, labelx.Height);
                        g.DrawRectangle(new Pen(BackColor), bound.Right - (max + 10), bound.Y, max + 10, labelx.Height);
                        g.DrawString(x_diff_string, this.Font, new SolidBrush(ForeColor), new RectangleF(diffBounds.X + (diffBounds.Width / 2 - labelx.Width / 2), diffBounds.Y, labelx.Width, labelx.Height));
                    }
                    else if (GuideLineType == GuideLineType.Horizonal)
                    {
                        g.FillRectangle(new SolidBrush(Color.FromArgb(100, BackColor)), bound.Right - (max + 10), bound.Y, max + 10, labelx.Height);
                        g.DrawRectangle(new Pen(BackColor), bound.Right - (max + 10), bound.Y, max + 10, labelx.Height);
                        g.DrawString(y_diff_string, this.Font, new SolidBrush(ForeColor), new RectangleF(diffBounds.X + (diffBounds.Width / 2 - labely.Width / 2), diffBounds.Y, labely.Width, labely.Height));
                    }

                    // The field is left false after every compare paint whatever it was before,
                    // and no event is raised; the Visible property and tempVisible keep their own
                    // values.
                    visible = false;
                }
                else //Default
                {
                    //Vertical main line
                    if (GuideLineType == GuideLineType.Vertical
                        || GuideLineType == GuideLineType.Cross)
                    {
                        // Outside compare mode, an axis is drawn when the guideline is visible or
                        // that axis has focus, so with default focus both lines draw even while
                        // the guideline is hidden.
                        if (visible
                            || xfocus)
                        {
                            g.DrawLine(p,
                                new PointF(currentMousePosition.X, bound.Top),
                                new PointF(currentMousePosition.X, bound.Bottom));
                        }
                    }

                    //Horizonal main line
                    if (GuideLineType == GuideLineType.Horizonal
                        || GuideLineType == GuideLineType.Cross)
                    {
                        if (visible
                            || yfocus)
                        {
                            g.DrawLine(p,
                                new PointF(bound.Left, currentMousePosition.Y),
                                new PointF(bound.Right, currentMousePosition.Y));
                        }
                    }

                    //Detail horizontal guilde line
                    if (GuideLineType == GuideLineType.Horizonal
                        || GuideLineType == GuideLineType.Cross)
                    {
                        if (visible
                            || yfocus)
                        {
                            DrawHorizontalLabel(g,
                                left, currentMousePosition);
                        }
                    }

                    //Detail vertical guilde line
                    if (GuideLineType == GuideLineType.Vertical
                        || GuideLineType == GuideLineType.Cross)
                    {

                        if (visible
                            || xfocus)
                        {
                            DrawVerticalLabel(g,
                                bottom, currentMousePosition);
                        }

                    }

                    // This check always passes inside the Track-only outer block, so a normal drag
                    // always paints its focus rectangle on top of the lines and labels.
                    if (GuideLineState == GuideLineState.Track)
                    {
                        DrawFocusArea(g);
                    }
                }

                // Only the guideline pen is released here; each helper disposes the brushes and
                // formats it creates itself.
                p.Dispose();
            }
        }

        /// <summary>
        /// Event to handle drawing guideline after focus on viewing area.
        /// </summary>
        /// <param name="g"></param>
        private void DrawFocusArea(Graphics g)
        {
            // The fill uses alpha 100 so the plot under the selection stays visible, and the
            // outline is rounded to whole pixels because it is drawn with the integer Rectangle
            // overload.
            SolidBrush focusBrush = new SolidBrush(Color.FromArgb(100, backColor));
            Pen p = new Pen(foreColor);
            RectangleF rect = GetFocusArea();

            g.FillRectangle(focusBrush, rect);
            g.DrawRectangle(p, Rectangle.Round(rect));

            p.Dispose();
            focusBrush.Dispose();
        }

        /// <summary>
        /// Get position on area has been focused.
        /// </summary>
        /// <returns></returns>
        private RectangleF GetFocusArea()
        {
            // The rectangle is normalised so that a drag in any direction gives a positive size.
            // Example: anchor (50,40) and current point (20,90) give x 20, y 40, width 30, height
            // 50.
            float x = Math.Min(currentMousePosition.X, oldMousePosition.X);
            float y = Math.Min(currentMousePosition.Y, oldMousePosition.Y);
            float width = Math.Max(currentMousePosition.X, oldMousePosition.X) - x;
            float height = Math.Max(currentMousePosition.Y, oldMousePosition.Y) - y;

            // Focus on one axis alone stretches the rectangle across Bound on the other axis.
            // Example: with only X focused, Bound (0,0,300,200) and the rectangle above, the
            // result is (20, 0, 30, 200).
            if (xfocus
                && !yfocus)
            {
                y = bound.Y;
                height = bound.Height;
            }
            // With both axes focused, or with neither, the drag rectangle is returned unchanged.
            if (yfocus
                && !xfocus)
            {
                x = bound.X;
                width = bound.Width;
            }
            return new RectangleF(x, y, width, height);
        }

        /// <summary>
        /// Method to draw label in horizontal.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="left"></param>
        /// <param name="mousePosition"></param>
        private void DrawHorizontalLabel(Graphics g, bool left, Point mousePosition)
        {
            // Used for the horizontal line, which marks a Y position, so the label shows that
            // position's world Y value.
            SolidBrush back = new SolidBrush(backColor);
            SolidBrush fore = new SolidBrush(foreColor);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            // Four decimal places in the current culture; the label box is measured from the same
            // text, so the box fits the number exactly.
            float y = (plot as Valdezo.Glib.Drawing.Drawing2D.Graphics2D).Screen2World(mousePosition).Y;
            SizeF size = g.MeasureString(y.ToString("F4"), font);
            if (left)
            {
                // The label is centred vertically on the line. Example: a text height of 14 and a
                // mouse Y of 100 give a box top of 93, with the box's left edge 10 pixels right of
                // Bound's left edge.
                Rectangle labelRectangle = new Rectangle(
                    (int)(bound.Left + 10),
                    (int)(mousePosition.Y - size.Height / 2),
                    (int)size.Width,
                    (int)size.Height);
                g.FillRectangle(back, labelRectangle);
                g.DrawString(y.ToString("F4"), font, fore, labelRectangle, sf);
            }
            else
            {
                // On the right side, the box's right edge sits 10 pixels inside Bound's right
                // edge, so wider numbers grow leftwards.
                Rectangle valueRectangle = new Rectangle(
                    (int)(bound.Right - 10 - size.Width),
                    (int)(mousePosition.Y - size.Height / 2),
                    (int)size.Width,
                    (int)size.Height);
                g.FillRectangle(back, valueRectangle);
                g.DrawString(y.ToString("F4"), font, fore, valueRectangle, sf);

            }
            // All three GDI+ objects are created on each call and released here, so repeated
            // repaints keep none of them.
            back.Dispose();
            fore.Dispose();
            sf.Dispose();
        }

        /// <summary>
        /// Method to draw label in vertical.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="bottom"></param>
        /// <param name="mousePosition"></param>
        private void DrawVerticalLabel(Graphics g, bool bottom, Point mousePosition)
        {
            // Used for the vertical line, which marks an X position, so the label shows that
            // position's world X value.
            SolidBrush back = new SolidBrush(backColor);
            SolidBrush fore = new SolidBrush(foreColor);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;


            float x = (plot as Valdezo.Glib.Drawing.Drawing2D.Graphics2D).Screen2World(mousePosition).X;
            SizeF size = g.MeasureString(x.ToString("F4"), font);
            if (bottom)
            {
                // The box is centred horizontally on the line. Example: a text width of 40 and a
                // mouse X of 200 give a left edge of 180, with the bottom of the box 10 pixels
                // above Bound's bottom edge.
                Rectangle labelRectangle = new Rectangle(
                    (int)(mousePosition.X - size.Width / 2),
                    (int)(bound.Bottom - 10 - size.Height),
                    (int)size.Width,
                    (int)size.Height);
                g.FillRectangle(back, labelRectangle);
                g.DrawString(x.ToString("F4"), font, fore, labelRectangle, sf);

            }
            else
            {
                // At the top, the box starts 10 pixels below Bound's top edge and keeps the same
                // horizontal centring.
                Rectangle valueRectangle = new Rectangle(
                    (int)(mousePosition.X - size.Width / 2),
                    (int)(bound.Top + 10),
                    (int)size.Width,
                    (int)size.Height);
                g.FillRectangle(back, valueRectangle);
                g.DrawString(x.ToString("F4"), font, fore, valueRectangle, sf);

            }
            // These objects are disposed in the same way as in DrawHorizontalLabel, on every call.
            back.Dispose();
            fore.Dispose();
            sf.Dispose();
        }

        #region Properties hiding
        /// <summary>
        /// The Windows Forms designer finds ShouldSerialize methods by name through reflection,
        /// even private ones, to decide whether to write a property; these tie writing to the
        /// guideline's current visible field.
        /// </summary>
        private bool ShouldSerializeLargeChange()
        {
            return this.visible;
        }

        private bool ShouldSerializeSmallChange()
        {
            return this.visible;
        }

        private bool ShouldSerializeValue()
        {
            return this.visible;
        }

        private bool ShouldSerializeBackColor()
        {
            return this.visible;
        }

        private bool ShouldSerializeForeColor()
        {
            return this.visible;
        }

        private bool ShouldSerializeFont()
        {
            // Font.Equals compares the font's attributes rather than its reference, so a
            // separately created Times New Roman 8 counts as the default and is never written out.
            Font f = new Font("Times New Roman", 8);
            bool ok = font.Equals(f);
            f.Dispose();
            if (ok)
                return false;
            else
                return this.visible;
        }
        #endregion

        #region Raise event
        /// <summary>
        /// Raise StyleChanged event.
        /// </summary>
        /// <param name="e"></param> 
        private void OnStyleChanged(
            EventArgs e)
        {
            // Shared by the state setter and every style setter; with no subscribers, changes are
            // kept silently.
            if (this.StyleChanged != null)
            {
                this.StyleChanged(
                    this,
                    e);
            }
        }

        /// <summary>
        /// Raise ValueChanged event.
        /// </summary>
        private void OnValueChanged()
        {
            if (this.ValueChanged != null)
            {
                // A fresh EventArgs is passed, unlike the StyleChanged calls, which pass
                // EventArgs.Empty.
                this.ValueChanged(
                    this,
                    new System.EventArgs());
            }
        }

        /// <summary>
        /// Raise Reset changed event.
        /// </summary>
        private void OnReset()
        {
            if (this.ResetChanged != null)
            {
                // Raised only from the right-click branch of MouseDown, after Visible and
                // ShowCompareLine have been restored, so handlers see the restored values.
                this.ResetChanged(
                    this,
                    new System.EventArgs());
            }
        }

        /// <summary>
        /// Raise OnFocus event.
        /// </summary>
        /// <param name="gle"></param>
        protected void OnFocusChanged(GuideLineEventArgs gle)
        {
            if (this.FocusChanged != null)
            {
                // Derived types can also raise this; the arguments carry the screen rectangle and
                // its truncated world rectangle, filled in by UpdateFocusEvent.
                this.FocusChanged(this, gle);
            }
        }
        #endregion
    }
}
