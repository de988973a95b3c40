/*
 * Implements a scroll bar that is not a control itself: a host gives it a Bound, passes its mouse
 * events to MouseDown, MouseMove and MouseUp, and calls DrawScrollBar with its Graphics. Every
 * rectangle is recomputed on each call from Bound, Size, the arrow and reset button sizes and the
 * Minimum, Maximum, Value and LargeChange numbers, so HitTest and the draw methods use the same
 * geometry. Pressing a part sets its pressed state and steps Value, which raises StyleChanged,
 * then ValueChanged, then IncreaseChanged or DecreaseChanged with a ScrollEventArgs; the reset
 * button raises ResetChanged instead. MouseUp clears every pressed state and ends a thumb drag
 * that MouseDown started.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Valdezo.Glib.Axis.Scroll
{
    #region 注释

    /*
     * 版本 : 2.0
     * 更新 : 2010-2-7
     * 功能 : 添加对Reset处理
     * 参考 : 微软的ScrollBar源码
    */

    #endregion

    /// <summary>
    /// 区域滚动条类
    /// </summary>
    [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    public class ScrollBar
    {
        #region " 事件定义 "

        /// <summary>
        /// 滚动条风格改变事件
        /// </summary>
        public event System.EventHandler StyleChanged;

        /// <summary>
        /// 值改变事件
        /// </summary>
        public event System.EventHandler ValueChanged;

        /// <summary>
        /// 可视属性改变事件
        /// </summary>
        public event System.EventHandler VisibleChanged;

        /// <summary>
        /// Raised by Reset when the reset button is pressed; it carries no scroll value, and
        /// nothing in this class changes Value or the range in response.
        /// </summary>
        public event System.EventHandler ResetChanged; 

        /// <summary>
        /// 增加事件处理
        /// </summary>
        public event ScrollEventHandler IncreaseChanged;

        /// <summary>
        /// 减小事件处理
        /// </summary>
        public event ScrollEventHandler DecreaseChanged;

        #endregion

        #region " 成员变量 "

        /// <summary>
        /// 滚动条背景色
        /// </summary>
        private System.Drawing.Color backColor = System.Drawing.Color.FromKnownColor(KnownColor.ScrollBar);

        /// <summary>
        /// 滚动条前景色
        /// </summary>
        private System.Drawing.Color foreColor = System.Drawing.Color.FromKnownColor(KnownColor.InactiveCaption);

        /// <summary>
        /// 是否可视标志
        /// </summary>
        private bool visible;

        /// <summary>
        /// 滚动宽度
        /// </summary>
        private int size;

        /// <summary>
        /// 控件边界
        /// </summary>
        private System.Drawing.RectangleF bound;

        /// <summary>
        /// 滚动轴类型
        /// </summary>
        private AxisTypes type;

        /// <summary>
        /// 箭头大小
        /// </summary>
        private SizeF arrowSize;

        /// <summary>
        /// 重置大小
        /// </summary>
        private SizeF resetSize;

        /// <summary>
        /// 小改变量
        /// </summary>
        private int smallchangedValue;

        /// <summary>
        /// 大改变量
        /// </summary>
        private int largechangedValue;

        /// <summary>
        /// 最大值
        /// </summary>
        private int maximum;

        /// <summary>
        /// 最小值
        /// </summary>
        private int minimum;

        /// <summary>
        /// 滚动值
        /// </summary>
        private int scrollvalue;

        /// <summary>
        /// 滚动块状态,是否移动
        /// </summary>
        private bool draggingThumb;

        /// <summary>
        /// 移动位置
        /// </summary>
        private int oldMousePosition;

        /// <summary>
        /// 滚动块状态
        /// </summary>
        private ThumbState thumbState;

        /// <summary>
        ///  重置状态
        /// </summary>
        private ResetState resetState;

        /// <summary>
        /// 小于最小值按钮状态
        /// </summary>
        private ArrowState startArrowState;

        /// <summary>
        /// 大于最大值按钮状态
        /// </summary>
        private ArrowState stopArrowState;

        /// <summary>
        /// 小于滚动值按钮状态
        /// </summary>
        private ArrowState startPageState;

        /// <summary>
        /// 大于滚动值按钮状态
        /// </summary>
        private ArrowState stopPageState;

        /// <summary>
        /// 鼠标按下颜色
        /// </summary>
        private Color pressColor = Color.FromKnownColor(KnownColor.ActiveCaptionText);

        #endregion

        #region " 构造函数 "

        /// <summary>
        ///  构造函数
        /// </summary>
        public ScrollBar()
        {
            // Starts hidden, so GetSize reports 0 and DrawScrollBar draws nothing until Visible is
            // set to true.
            visible = false;
            bound = RectangleF.Empty;

            // Arrow and reset buttons start as 10 by 10 squares; later Size changes resize only
            // the reset button, and arrowSize keeps this value.
            arrowSize = new SizeF(10, 10);
            resetSize = new SizeF(10, 10);

            size = 10;

            backColor = Color.FromKnownColor(KnownColor.ScrollBar);
            foreColor = Color.FromKnownColor(KnownColor.InactiveCaption);

            // The defaults give a range of 0 to 100 with a thumb 10 units long, so the Value
            // setter accepts 0 through 90, which is Maximum - LargeChange with SmallChange 1.
            maximum = 100;
            minimum = 0;
            // Starts at 10 rather than at Minimum, so a new bar draws its thumb 10 units in from
            // the low end.
            scrollvalue = 10;
            smallchangedValue = 1;
            largechangedValue = 10;
        }

        #endregion

        #region " 属性 "

        /// <summary>
        /// Like the other pressed-state properties, assigning a different state raises StyleChanged
        /// so a host can repaint; assigning the current state raises nothing.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        private ResetState ResetState
        {
            get { return resetState; }
            set
            {
                if (resetState != value)
                {
                    resetState = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 获取脱离滚动条相对于控件边界和脱离按钮的终距离
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int OldMousePosition
        {
            // Drag anchor along the bar's axis (X when horizontal, Y otherwise);
            // UpdateMousePosition moves it only after it takes a step, so small movements add up
            // until they pass one unit's pixel length.
            get { return oldMousePosition; }
            set { oldMousePosition = value; }
        }

        /// <summary>
        /// 获取是否是移动
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool Dragging
        {
            // True from a MouseDown on the thumb until MouseUp, or until Visible turns true; while
            // it is set, MouseMove turns pointer movement into SmallChange steps.
            get { return draggingThumb; }
            set { draggingThumb = value; }
        }

        /// <summary>
        /// 属性 滚动条块状态
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        private ThumbState ThumbState
        {
            get { return thumbState; }
            set
            {
                if (thumbState != value)
                {
                    thumbState = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 小于滚动值按钮状态
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        private ArrowState StartPageState
        {
            get { return startPageState; }
            set
            {
                if (startPageState != value)
                {
                    startPageState = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 大于滚动值按钮状态
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        private ArrowState StopPageState
        {
            get { return stopPageState; }
            set
            {
                if (stopPageState != value)
                {
                    stopPageState = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 小于最小值按钮状态
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        private ArrowState StartArrowState
        {
            get { return startArrowState; }
            set
            {
                if (startArrowState != value)
                {
                    startArrowState = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 大于最大值按钮状态
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        private ArrowState StopArrowState
        {
            get { return stopArrowState; }
            set
            {
                if (stopArrowState != value)
                {
                    stopArrowState = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 最小值
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int Minimum
        {
            get { return minimum; }
            set
            {
                if (minimum != value)
                {
                    // Stores the new lower bound without clamping Value and without raising
                    // StyleChanged; GetThumbBound and the step methods read it the next time they
                    // run.
                    minimum = value;
                }
            }
        }

        /// <summary>
        /// 属性 最大值
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int Maximum
        {
            get { return maximum; }
            set
            {
                if (maximum != value)
                {
                    // Stores the new upper bound without clamping Value or raising an event; the
                    // Value setter and IncreaseSmallValue compare against it on their next call.
                    maximum = value;
                }
            }
        }

        /// <summary>
        /// 属性 滚动轴类型
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public AxisTypes Type
        {
            // Selects the horizontal or vertical layout that the bound, hit-test, draw and drag
            // methods branch on; changing it raises no event.
            get { return type; }
            set { if (type != value) type = value; }
        }

        /// <summary>
        /// 属性 控件边界
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public RectangleF Bound
        {
            // The horizontal bar occupies a strip Size pixels high along the top of this
            // rectangle, and the vertical bar a strip Size pixels wide along its right edge;
            // setting it raises no event.
            get { return bound; }
            set { if (bound != value) bound = value; }
        }

        /// <summary>
        /// 当前最小值
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int Value
        {
            get { return scrollvalue; }
            set
            {
                // Values outside Minimum up to, but not including, Maximum - LargeChange +
                // SmallChange are ignored without error. With the defaults 0, 100, 10 and 1 the
                // limit is 91, so 90 is accepted and 91 is dropped; at 90 the LargeChange-long
                // thumb ends exactly at Maximum.
                if (scrollvalue != value && value >= minimum && value < maximum - largechangedValue + smallchangedValue)
                {
                    scrollvalue = value;
                    // StyleChanged fires before ValueChanged, so a handler of ValueChanged sees a
                    // bar already marked for redraw.
                    OnStyleChanged(EventArgs.Empty);
                    OnValueChanged();
                }
            }
        }

        /// <summary>
        /// 鼠标滚轴时最大递增
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int LargeChange
        {
            get { return largechangedValue; }
            set
            {
                // LargeChange is both the page step and the thumb length in units; changing it
                // raises StyleChanged but does not check the current Value against the new upper
                // limit.
                if (largechangedValue != value)
                {
                    largechangedValue = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 鼠标滚轴时最小递增
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public int SmallChange
        {
            get { return smallchangedValue; }
            set
            {
                // Step used by arrow presses and by each drag step; changing it raises no event.
                if (smallchangedValue != value)
                {
                    smallchangedValue = value;
                }
            }
        }

        /// <summary>
        /// 属性 滚动条大小
        /// </summary>
        [DefaultValue(10)]
        public int Size
        {
            get { return size; }
            set
            {
                if (size != value)
                {
                    size = value;
                    // Keeps the reset button square at the new thickness; the arrow buttons keep
                    // their constructor size.
                    resetSize = new SizeF(value, value);
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 是否可视
        /// </summary>
        [DefaultValue(false), RefreshProperties(RefreshProperties.Repaint)]
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    visible = value;
                    // Becoming visible clears every pressed and dragging state, so the bar is
                    // drawn unpressed and MouseMove does not resume a drag.
                    if (value) ReSetProperty();
                    OnStyleChanged(EventArgs.Empty);
                    // VisibleChanged follows StyleChanged, so both fire for one change of Visible.
                    if (VisibleChanged != null) VisibleChanged(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 背面颜色
        /// </summary>
        [DefaultValue(typeof(Color), "ScrollBar")]
        public Color BackColor
        {
            get { return backColor; }
            set
            {
                if (backColor != value)
                {
                    // BackColor fills the background strip and the square behind the reset circle.
                    backColor = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 属性 前面颜色
        /// </summary>
        [DefaultValue(typeof(Color), "InactiveCaption")]
        public Color ForeColor
        {
            get { return foreColor; }
            set
            {
                if (foreColor != value)
                {
                    // ForeColor outlines the strip, fills the arrow buttons and fills the thumb in
                    // its normal state.
                    foreColor = value;
                    OnStyleChanged(EventArgs.Empty);
                }
            }
        }

        #endregion

        #region " 方法 "

        /// <summary>
        /// 鼠标进入
        /// </summary>
        public void MouseEnter(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// 鼠标按下
        /// </summary>
        public bool MouseDown(object sender, MouseEventArgs e)
        {
            // Returns false for any button other than the left one, and true for every left press,
            // even one that hits no part.
            if (e.Button != MouseButtons.Left) return false;

            // HitTest compares against rectangles built from Bound, so the mouse coordinates must
            // be in the same space that Bound was given in.
            ScrollState state = HitTest(new PointF(e.X, e.Y));
            switch (state)
            {
                case ScrollState.Thumb:

                    Dragging = true;
                    // The press point on the bar's axis becomes the drag anchor that
                    // UpdateMousePosition measures movement from.
                    if (type == AxisTypes.Horizontal) OldMousePosition = e.X;
                    else OldMousePosition = e.Y;

                    ThumbState = ThumbState.Pressed;
                    break;

                case ScrollState.IncreaseArrow:

                    // The pressed state is set before the step, so the arrow shows pressed until
                    // MouseUp even when the step does nothing because Value is already at its
                    // limit.
                    StopArrowState = ArrowState.Pressed;
                    IncreaseSmallValue();
                    break;

                case ScrollState.DecreaseArrow:

                    StartArrowState = ArrowState.Pressed;
                    DecreaseSmallValue();
                    break;

                case ScrollState.PageIncrease:

                    // Page presses step by LargeChange; DrawPage highlights the pressed page area
                    // until MouseUp.
                    StopPageState = ArrowState.Pressed;
                    IncreaseLargeValue();
                    break;

                case ScrollState.PageDecrease:

                    StartPageState = ArrowState.Pressed;
                    DecreaseLargeValue();
                    break;

                case ScrollState.Reset:
                    
                    // The reset button only changes its look and raises ResetChanged through
                    // Reset.
                    ResetState = ResetState.Pressed;
                    Reset();
                    break;

                // ScrollState.None: a left press outside every part changes nothing but still
                // returns true.
                default:
                    break;
            }
            return true;
        }
         
        /// <summary>
        /// 鼠标弹起
        /// </summary>
        public bool MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return false;

            // Every pressed state is cleared whatever the press set, and each raises StyleChanged
            // only if it was not already Normal.
            Dragging = false;

            if (ThumbState != ThumbState.Normal) ThumbState = ThumbState.Normal;
            if (StopArrowState != ArrowState.Normal) StopArrowState = ArrowState.Normal;
            if (StartArrowState != ArrowState.Normal) StartArrowState = ArrowState.Normal;
            if (StopPageState != ArrowState.Normal) StopPageState = ArrowState.Normal;
            if (StartPageState != ArrowState.Normal) StartPageState = ArrowState.Normal;
            if (ResetState != ResetState.Normal) ResetState = ResetState.Normal;

            return true;
        }

        /// <summary>
        /// 鼠标移动
        /// </summary>
        public bool MouseMove(object sender, MouseEventArgs e)
        {
            // Returns true only while a thumb drag is active; other moves are not handled here.
            if (Dragging)
            {
                if (type == AxisTypes.Horizontal) UpdateMousePosition(e.X);
                else UpdateMousePosition(e.Y);

                return true;
            }

            return false;
        }

        /// <summary>
        /// 鼠标拖动移动滑块
        /// </summary>
        private void UpdateMousePosition(int newMousePoint)
        {
            float estimation;

            // 计算该轴上小滚动的量
            estimation = GetThumbBound(type).Width;
            // The thumb is LargeChange units long, so its length along the axis divided by
            // LargeChange gives the pixel length of one unit.
            if (type == AxisTypes.Vertical) estimation = GetThumbBound(type).Height;
            // Example: horizontal Bound 230 wide with the defaults leaves a 200 pixel track for
            // 100 units, so the thumb is 20 pixels and estimation is 20 / 10 = 2; a move of 3
            // pixels passes it. With LargeChange 0 the thumb length is 0 and the float division
            // gives NaN, so no comparison passes and dragging steps nothing.
            estimation = estimation / largechangedValue;

            if (type == AxisTypes.Horizontal)
            {
                // Moving right increases Value. Each mouse event takes at most one SmallChange
                // step however far the pointer moved, then the anchor jumps to the current point.
                if (newMousePoint > OldMousePosition)
                {
                    if (newMousePoint - OldMousePosition > estimation)
                    {
                        IncreaseSmallValue();
                        OldMousePosition = newMousePoint;
                    }
                }
                else if (newMousePoint < OldMousePosition)
                {
                    if (OldMousePosition - newMousePoint > estimation)
                    {
                        DecreaseSmallValue();
                        OldMousePosition = newMousePoint;
                    }
                }
            }
            else
            {
                // Vertical bars grow upward: GetThumbBound puts higher values nearer the top, so a
                // smaller Y increases Value and a larger Y decreases it.
                if (newMousePoint < OldMousePosition)
                {
                    if (OldMousePosition - newMousePoint > estimation)
                    {
                        IncreaseSmallValue();
                        OldMousePosition = newMousePoint;
                    }
                }
                else if (newMousePoint > OldMousePosition)
                {
                    if (newMousePoint - OldMousePosition > estimation)
                    {
                        DecreaseSmallValue();
                        OldMousePosition = newMousePoint;
                    }
                }
            }
        }

        /// <summary>
        /// 判断点击位置
        /// </summary>
        private ScrollState HitTest(System.Drawing.PointF point)
        {
            RectangleF rect;

            // Arrows are tested first, then the page areas, then the thumb, then the reset button;
            // the first rectangle that contains the point decides the result.
            rect = GetSmallChangedBound(true, type);
            if (rect.Contains(point)) return ScrollState.DecreaseArrow;

            rect = GetSmallChangedBound(false, type);
            if (rect.Contains(point)) return ScrollState.IncreaseArrow;

            // At Minimum or Maximum the page rectangles are Empty, whose zero size contains no
            // point, so those presses fall through to the later tests.
            rect = GetPageBound(true, type);
            if (rect.Contains(point)) return ScrollState.PageDecrease;

            rect = GetPageBound(false, type);
            if (rect.Contains(point)) return ScrollState.PageIncrease;

            rect = GetThumbBound(type);
            if (rect.Contains(point)) return ScrollState.Thumb;

            rect = GetResetBound(type);
            if (rect.Contains(point)) return ScrollState.Reset;

            return ScrollState.None;
        }

        #region " 滑块移动 "

        /// <summary>
        /// 移动至开始
        /// </summary>
        protected virtual void First()
        {
            // The event is raised after the assignment with whatever Value holds, even if the
            // setter rejected Minimum.
            Value = minimum;
            ScrollEventArgs e = new ScrollEventArgs(ScrollEventType.First, scrollvalue);
            OnDecreaseValue(e);
        }

        /// <summary>
        /// 移动至最后
        /// </summary>
        protected virtual void Last()
        {
            // Maximum - LargeChange is the highest Value at which the thumb still fits inside the
            // track, for example 100 - 10 = 90.
            Value = maximum - largechangedValue;
            ScrollEventArgs e = new ScrollEventArgs(ScrollEventType.Last, scrollvalue);
            OnIncreaseValue(e);
        }

        /// <summary>
        /// 增加小块儿值
        /// </summary>
        protected virtual void IncreaseSmallValue()
        {
            // Steps only if the result stays at or below Maximum - LargeChange; with the defaults
            // at 90, 91 is past 90, so neither Value nor IncreaseChanged changes.
            if ((scrollvalue + smallchangedValue) <= (maximum - largechangedValue))
            {
                Value += smallchangedValue;
                // The event carries the Value after the step, not the step size.
                ScrollEventArgs e = new ScrollEventArgs(ScrollEventType.SmallIncrement, scrollvalue);
                OnIncreaseValue(e);
            }
        }

        /// <summary>
        /// 减小小块儿值
        /// </summary>  
        protected virtual void DecreaseSmallValue()
        {
            // Steps down only if the result stays at or above Minimum; with Minimum 0 and
            // SmallChange 1, a press at 0 does nothing.
            if ((scrollvalue - smallchangedValue) >= minimum)
            {
                Value -= smallchangedValue;
                ScrollEventArgs e = new ScrollEventArgs(ScrollEventType.SmallDecrement, scrollvalue);
                OnDecreaseValue(e);
            }
        }

        /// <summary>
        /// 增加大块儿值
        /// </summary>
        protected virtual void IncreaseLargeValue()
        {
            // A full page step is taken only when Value + 2 * LargeChange is still below Maximum,
            // otherwise the bar jumps to Last. With the defaults 70 goes to 80; at 80, 80 + 20 =
            // 100 is not below 100, so Last sets 90.
            if ((scrollvalue + largechangedValue * 2) < maximum)
            {
                Value += largechangedValue;
                ScrollEventArgs e = new ScrollEventArgs(ScrollEventType.LargeIncrement, scrollvalue);
                OnIncreaseValue(e);
            }
            else
            {
                // Any Value below Maximum falls back to Last, which raises IncreaseChanged with
                // ScrollEventType.Last instead of LargeIncrement.
                if (scrollvalue < maximum)
                {
                    Last();
                }
            }
        }

        /// <summary>
        /// 减小大块儿值
        /// </summary>
        protected virtual void DecreaseLargeValue()
        {
            // Steps down by LargeChange when the result stays at or above Minimum, otherwise it
            // falls back to First. For example, at 5 with Minimum 0 and LargeChange 10, 5 - 10 is
            // below 0, so First sets 0.
            if ((scrollvalue - largechangedValue) >= minimum)
            {
                Value -= largechangedValue;
                ScrollEventArgs e = new ScrollEventArgs(ScrollEventType.LargeDecrement, scrollvalue);
                OnDecreaseValue(e);
            }
            else
            {
                if (scrollvalue > minimum)
                {
                    First();
                }
            }
        }

        #endregion

        #region " 杂项 "

        /// <summary>
        /// 重置按钮
        /// </summary>
        protected virtual void Reset()
        {
            // Only raises ResetChanged; Value, the range and the pressed states are not touched
            // here.
            if (ResetChanged != null) ResetChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// 重置属性
        /// </summary>
        private void ReSetProperty()
        {
            // State fields are written directly so each raises no StyleChanged of its own; only
            // ResetState goes through its property and may raise one, and Visible raises
            // StyleChanged right after this call.
            Dragging = false;
            thumbState = ThumbState.Normal;
            stopArrowState = ArrowState.Normal;
            startArrowState = ArrowState.Normal;
            stopPageState = ArrowState.Normal;
            startPageState = ArrowState.Normal;
            ResetState = ResetState.Normal;
        }

        #endregion

        #region " 绘图 "

        /// <summary>
        /// 得到大小
        /// </summary>
        public int GetSize()
        {
            // Thickness in pixels while the bar is shown, 0 while it is hidden.
            if (visible) return size;
            else return 0;
        }

        /// <summary>
        /// 绘制滚动条
        /// </summary>
        public void DrawScrollBar(Graphics g)
        {
            if (visible)
            {
                // Any Type other than Horizontal is drawn as vertical.
                if (type == AxisTypes.Horizontal) DrawHorizontalScrollBar(g);
                else DrawVerticalScrollBar(g);
            }
        }

        /// <summary>
        /// 绘制水平滚动条
        /// </summary>
        protected void DrawHorizontalScrollBar(Graphics g)
        {
            // Logs the thumb state on each paint.
            Valdezo.Utils.Debug.MDebug.Log(" ( ScrollBar ) DrawHorizontalScrollBar " + thumbState.ToString());

            // Parts are painted back to front: background, reset button, arrows, the pressed page
            // highlight, and the thumb last so it stays on top.
            DrawScrollBackground(g);
            DrawResetButtom(g);
            DrawArrowButtom(g);
            DrawPage(g);
            DrawThumb(g, thumbState);
        }

        /// <summary>
        /// 绘制垂直滚动条
        /// </summary>
        protected void DrawVerticalScrollBar(Graphics g)
        {
            // Same sequence as the horizontal case; the orientation is handled inside the bound
            // methods that each draw call uses.
            Valdezo.Utils.Debug.MDebug.Log(" ( ScrollBar ) DrawVerticalScrollBar " + thumbState.ToString());   

            DrawScrollBackground(g);
            DrawResetButtom(g);
            DrawArrowButtom(g);
            DrawPage(g);
            DrawThumb(g, thumbState);
        }

        /// <summary>
        /// 得到画刷
        /// </summary>
        private SolidBrush GetBrush()
        {
            // Returns a new brush that the caller owns and has to dispose.
            return new SolidBrush(backColor);
        }

        /// <summary>
        /// 得到边界
        /// </summary>
        private RectangleF GetBound()
        {
            // Example: Bound (0, 0, 230, 100) with Size 10 gives (0, 0, 230, 10) horizontally and
            // (220, 0, 10, 100) vertically.
            if (type == AxisTypes.Horizontal)
            {
                PointF location = this.bound.Location;
                return new RectangleF(location.X, this.bound.Location.Y, this.bound.Width, size);
            }
            else
            {
                return new RectangleF(this.bound.Right - size, this.bound.Location.Y, size, this.bound.Height);
            }
        }

        /// <summary>
        /// Fills the whole strip in BackColor and outlines it in ForeColor, rounded to whole
        /// pixels; the pen and brush are created for each call and disposed before it returns.
        /// </summary>
        private void DrawScrollBackground(Graphics g)
        {
            SolidBrush b;
            Pen p;

            b = new SolidBrush(backColor);
            p = new Pen(foreColor);

            g.FillRectangle(b, Rectangle.Round(GetBound()));
            g.DrawRectangle(p, Rectangle.Round(GetBound()));

            p.Dispose();
            b.Dispose();
        }

        /// <summary>
        /// Draws both arrow buttons as ForeColor squares with an outline and a triangle that is
        /// HotTrack when normal and pressColor when pressed; all four GDI objects are disposed at
        /// the end.
        /// </summary>
        private void DrawArrowButtom(Graphics g)
        {
            SolidBrush buttonBrush, arrowBrush, pressedArrowBrush;
            Pen p;
            Rectangle rect;

            buttonBrush = new SolidBrush(foreColor);
            arrowBrush = new SolidBrush(Color.FromKnownColor(KnownColor.HotTrack));
            pressedArrowBrush = new SolidBrush(pressColor);
            p = new Pen(foreColor);

            rect = Rectangle.Round(GetSmallChangedBound(true, type));
            g.FillRectangle(buttonBrush, rect);

            if (StartArrowState == ArrowState.Normal)
            {
                g.FillPolygon(arrowBrush, GetSmallChangedArrow(true, type, rect));
            }
            else if (StartArrowState == ArrowState.Pressed)
            {
                g.FillPolygon(pressedArrowBrush, GetSmallChangedArrow(true, type, rect));
            }

            g.DrawRectangle(p, rect);

            rect = Rectangle.Round(GetSmallChangedBound(false, type));
            g.FillRectangle(buttonBrush, rect);

            if (StopArrowState == ArrowState.Normal)
            {
                g.FillPolygon(arrowBrush, GetSmallChangedArrow(false, type, rect));
            }
            else if (StopArrowState == ArrowState.Pressed)
            {
                g.FillPolygon(pressedArrowBrush, GetSmallChangedArrow(false, type, rect));
            }

            g.DrawRectangle(p, rect);

            pressedArrowBrush.Dispose();
            arrowBrush.Dispose();
            buttonBrush.Dispose();
            p.Dispose();
        }

        /// <summary>
        /// Builds a triangle inset 1 pixel from the button edges, using a local size that hides the
        /// field. Horizontally the decrease arrow points left and the increase arrow right;
        /// vertically the decrease arrow, at the bottom, points down and the increase arrow, at the
        /// top, points up.
        /// </summary>
        private System.Drawing.PointF[] GetSmallChangedArrow(bool start, AxisTypes type, RectangleF bound)
        {
            float size = 1;

            if (type == AxisTypes.Horizontal)
            {
                if (start) return new PointF[3] { new PointF(bound.Left + size, (bound.Top + bound.Bottom) / 2), 
                    new PointF(bound.Right - size, bound.Top + size), 
                    new PointF(bound.Right - size, bound.Bottom - size) };
                else return new PointF[3] { new PointF(bound.Right - size, (bound.Top + bound.Bottom) / 2),  
                    new PointF(bound.Left + size, bound.Top + size), 
                    new PointF(bound.Left + size, bound.Bottom - size) };
            }
            else
            {
                if (start) return new PointF[3] { new PointF((bound.Left + bound.Right) / 2, bound.Bottom - size),  
                    new PointF(bound.Left + size, bound.Top + size), 
                    new PointF(bound.Right - size, bound.Top + size) };
                else return new PointF[3] { new PointF((bound.Left + bound.Right) / 2, bound.Top + size),  
                    new PointF(bound.Left + size, bound.Bottom - size), 
                    new PointF(bound.Right - size, bound.Bottom - size) };
            }
        }

        /// <summary>
        /// The block at the low end of the bar is the reset button plus the decrease arrow, on the
        /// left when horizontal and at the bottom when vertical; with the defaults it is 20 long
        /// and 10 thick.
        /// </summary>
        private System.Drawing.SizeF GetStartBound(AxisTypes type)
        {
            if (type == AxisTypes.Horizontal)
            {
                return new SizeF(arrowSize.Width + resetSize.Width, size);
            }
            else
            {
                return new SizeF(size, arrowSize.Height + resetSize.Height);
            }
        }

        /// <summary>
        /// The block at the high end holds only the increase arrow: right end when horizontal, top
        /// when vertical.
        /// </summary>
        private System.Drawing.SizeF GetStopBound(AxisTypes type)
        {
            if (type == AxisTypes.Horizontal)
            {
                return new SizeF(arrowSize.Width, size);
            }
            else
            {
                return new SizeF(size, arrowSize.Height);
            }
        }

        /// <summary>
        /// The track space between the thumb and the low-end block (start) or the high-end block
        /// (not start); HitTest treats it as a page press and DrawPage highlights it.
        /// </summary>
        private System.Drawing.RectangleF GetPageBound(bool start, AxisTypes type)
        {
            if (type == AxisTypes.Horizontal)
            {
                if (start)
                {
                    if (scrollvalue <= minimum)
                    {
                        // Nothing lies below Minimum, so an Empty rectangle is returned, which
                        // HitTest can never match.
                        return Rectangle.Empty;
                    }
                    // Runs from the end of the low-end block to the thumb's left edge; with the
                    // defaults at Value 10 and a 230 pixel Bound this is x 20 to 40.
                    return new RectangleF(bound.Left + GetStartBound(this.type).Width,
                        bound.Top,

                        GetThumbBound(type).Left - bound.Left - GetStartBound(this.type).Width,
                        (float)size);
                }
                else
                {
                    if (scrollvalue >= maximum)
                    {
                        return Rectangle.Empty;
                    }
                    // Runs from the thumb's right edge to the start of the increase arrow; in the
                    // same example, x 60 to 220, 160 pixels.
                    float max = bound.Right - GetStopBound(this.type).Width - GetThumbBound(type).Right;

                    RectangleF thumb = GetThumbBound(type);
                    return new RectangleF(thumb.Right, bound.Top, max, (float)size);
                }
            }
            else
            {
                if (start)
                {
                    if (scrollvalue <= minimum)
                    {
                        return Rectangle.Empty;
                    }
                    // Vertically the decrease page lies below the thumb, from its bottom edge down
                    // to the top of the low-end block.
                    return new RectangleF(bound.Right - size,
                        GetThumbBound(type).Bottom,

                        size, bound.Bottom - GetStartBound(this.type).Height - GetThumbBound(type).Bottom);
                }
                else
                {
                    if (scrollvalue >= maximum)
                    {
                        return Rectangle.Empty;
                    }
                    // The increase page lies above the thumb, from under the top arrow down to the
                    // thumb's top edge.
                    return new RectangleF(bound.Right - size,

                        bound.Top + GetStopBound(this.type).Height,
                        size,
                        GetThumbBound(type).Top - GetStopBound(this.type).Height - bound.Top);
                }
            }
        }

        /// <summary>
        /// Horizontally the decrease arrow sits just right of the reset button and the increase
        /// arrow sits flush right; vertically the decrease arrow sits just above the reset button
        /// at the bottom and the increase arrow sits at the top.
        /// </summary>
        private RectangleF GetSmallChangedBound(bool start, AxisTypes type)
        {
            if (type == AxisTypes.Horizontal)
            {
                if (start)
                {
                    return new RectangleF(bound.Left + resetSize.Width, bound.Top, arrowSize.Width, size);
                }
                else
                {
                    return new RectangleF(bound.Right - arrowSize.Width, bound.Top, arrowSize.Width, size);
                }
            }
            else
            {
                if (start)
                {
                    return new RectangleF(bound.Right - size, bound.Bottom - arrowSize.Height - resetSize.Height, size, arrowSize.Height);
                }
                else
                {
                    return new RectangleF(bound.Right - size, bound.Location.Y, size, arrowSize.Height);
                }
            }
        }

        /// <summary>
        /// The reset button is at the far left of a horizontal bar and at the bottom of a vertical
        /// one, Size thick.
        /// </summary>
        private RectangleF GetResetBound(AxisTypes type)
        {
            if (type == AxisTypes.Horizontal)
            {
                return new RectangleF(bound.Left, bound.Top, resetSize.Width, size);
            }
            else
            {
                return new RectangleF(bound.Right - size, bound.Bottom - resetSize.Height, size, resetSize.Height);
            }
        }

        private void DrawResetButtom(Graphics g)
        {
            SolidBrush b, circleBrush;
            RectangleF rect;
            SizeF inflate;

            b = new SolidBrush(backColor);
            circleBrush = new SolidBrush(Color.Red);

            rect = GetResetBound(type);
            // The negative inflate shrinks each side by 10%, so a 10 by 10 button gets an 8 by 8
            // circle inset by 1 pixel.
            inflate = new SizeF(-rect.Width * 0.1f, -rect.Height * 0.1f);

            if (ResetState == ResetState.Normal)
            {
                g.FillRectangle(b, rect);
                rect.Inflate(inflate);
                g.FillEllipse(circleBrush, rect);
            }
            else if (ResetState == ResetState.Pressed)
            {
                // Pressed reset swaps the circle from red to pressColor; the square behind it is
                // the same in both states.
                circleBrush.Color = pressColor;
                g.FillRectangle(b, rect);
                rect.Inflate(inflate);
                g.FillEllipse(circleBrush, rect);
            }

            circleBrush.Dispose();
            b.Dispose();
        }

        /// <summary>
        /// Highlights at most one page area, the pressed one, in pressColor; the decrease side is
        /// checked first, and with neither pressed nothing is drawn here.
        /// </summary>
        private void DrawPage(Graphics g)
        {
            SolidBrush b;

            b = new SolidBrush(pressColor);
            if (StartPageState == ArrowState.Pressed)
            {
                g.FillRectangle(b, GetPageBound(true, type));
            }
            else if (StopPageState == ArrowState.Pressed)
            {
                g.FillRectangle(b, GetPageBound(false, type));
            }
            b.Dispose();
        }

        /// <summary>
        /// Fills the thumb in ForeColor when normal, HotTrack when hot and pressColor when pressed.
        /// </summary>
        private void DrawThumb(Graphics g, ThumbState state)
        {
            SolidBrush b;
            Rectangle rect;

            rect = Rectangle.Round(GetThumbBound(type));

            b = new SolidBrush(foreColor);

            if (state == ThumbState.Normal)
            {
                g.FillRectangle(b, rect);
            }
            else if (state == ThumbState.Hot)
            {
                b.Color = Color.FromKnownColor(KnownColor.HotTrack);
                g.FillRectangle(b, rect);
            }
            else if (state == ThumbState.Pressed)
            {
                b.Color = pressColor;
                g.FillRectangle(b, rect);
            }

            b.Dispose();
        }

        private RectangleF GetThumbBound(AxisTypes type)
        {
            float thumbsize = GetThumbSize(type);
            // The thumb is inset by 20% of the thickness on both sides, so with Size 10 it is 6
            // pixels thick and starts 2 pixels in.
            float floatpadding = size * 0.2f;
            float estimation;

            // estimation becomes pixels per unit: the track length left after the two end blocks,
            // divided by Maximum - Minimum.
            estimation = maximum - minimum;
            if (type == AxisTypes.Horizontal)
            {
                estimation = (bound.Width - (GetStartBound(this.type).Width + GetStopBound(this.type).Width)) / estimation;

                // Example: Bound (0, 0, 230, 10) with the defaults gives 200 / 100 = 2 pixels per
                // unit, so Value 10 puts the thumb at x 20 + 10 * 2 = 40 with width 10 * 2 = 20.
                return new RectangleF(
                    bound.Left + GetStartBound(this.type).Width + GetScrollValue() * estimation,
                    bound.Top + floatpadding,
                    thumbsize * estimation,
                    size - floatpadding * 2);
            }
            else
            {
                estimation = (bound.Height - (GetStartBound(this.type).Height + GetStopBound(this.type).Height)) / estimation;

                // Vertically the offset is measured upward from the top of the low-end block and
                // the thumb height is subtracted as well, so the thumb's bottom edge marks the
                // current value.
                return new RectangleF(
                    bound.Right - size + floatpadding,
                    bound.Bottom - GetStartBound(this.type).Height - GetScrollValue() * estimation - thumbsize * estimation,
                    size - floatpadding * 2,
                    thumbsize * estimation
                    );
            }
        }

        private float GetScrollValue()
        {
            // Value as an offset from Minimum, so a nonzero Minimum still maps to the start of the
            // track.
            return (scrollvalue - minimum);
        }

        private float GetThumbSize(AxisTypes type)
        {
            // The thumb is LargeChange units long, so it covers the same share of the track as
            // LargeChange does of Maximum - Minimum; 0 is returned when LargeChange is 0 or the
            // range is empty.
            if (largechangedValue == 0)
            {
                return 0;
            }

            if (maximum - minimum == 0)
            {
                return 0;
            }

            return ((float)largechangedValue);
        }

        #endregion

        #region 属性持久性相关

        /// <summary>
        /// Follows the ShouldSerialize naming pattern that component designers look up;
        /// LargeChange, SmallChange and Value all report persistence as needed only while the bar
        /// is visible.
        /// </summary>
        private bool ShouldSerializeLargeChange()
        {
            return visible;
        }

        private bool ShouldSerializeSmallChange()
        {
            return visible;
        }

        private bool ShouldSerializeValue()
        {
            return visible;
        }

        #endregion

        #region " 事件处理 "

        /// <summary>
        /// Raised for pressed-state, Value, LargeChange, Size, colour and visibility changes;
        /// Minimum, Maximum, SmallChange, Bound and Type do not raise it.
        /// </summary>
        private void OnStyleChanged(System.EventArgs e)
        {
            if (StyleChanged != null)
            {
                StyleChanged(this, e);
            }
        }

        /// <summary>
        /// Raised only by the Value setter, after StyleChanged and before the step methods raise
        /// IncreaseChanged or DecreaseChanged.
        /// </summary>
        private void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Virtual so a subclass can intercept steps; the args carry SmallIncrement, LargeIncrement
        /// or Last with the Value after the step.
        /// </summary>
        protected virtual void OnIncreaseValue(ScrollEventArgs e)
        {
            if (IncreaseChanged != null)
            {
                IncreaseChanged(this, e);
            }
        }

        /// <summary>
        /// Counterpart for downward steps, carrying SmallDecrement, LargeDecrement or First with
        /// the Value after the step.
        /// </summary>
        protected virtual void OnDecreaseValue(ScrollEventArgs e)
        {
            if (DecreaseChanged != null)
            {
                DecreaseChanged(this, e);
            }
        }

        #endregion

        #endregion
    }
}
