/*
 * Measures, lays out and draws one chart axis: its line, tick marks, tick labels and title. The
 * Style property lazily owns an AxisStyle whose change events are turned into this axis's
 * StyleChanged, Invalidated, AxisDataBoundChanged and PositionChanged events. GenerateLabel asks
 * ScaleManager for a scale over the data range and picks a label builder from the style and label
 * type. PreRenderInfo measures how thick the axis band must be and stores it in SpaceInfo. The
 * caller then assigns Bound, and DrawAxis and DrawTickMarkLabel draw inside that rectangle,
 * reading the SpaceInfo from the last PreRenderInfo call.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.ComponentModel;

using Valdezo.Utils.Debug;

using Valdezo.Glib.Axis.Label;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Drawing.Drawing2D;

namespace Valdezo.Glib.Axis
{
	/// <summary>
	/// Keeps two rectangles: dataBound in data units and bound in screen units. Drawing maps each
	/// label location to screen space through Plot.World2Screen and places ticks and text against
	/// the edges of bound.
	/// </summary>
	public class Axis
	{
		/// <summary>
		/// Gap in pixels added after the widest tick mark, so labels do not touch the ticks; it is
		/// added only when some tick actually sticks out.
		/// </summary>
		internal const int TICKMARK_LABEL_SPACE = 2;
		/// <summary>
		/// Gap in pixels added to the measured title height when PreRenderInfo sums up the axis
		/// thickness.
		/// </summary>
		internal const int TITLE_SPACE = 4;

		private RectangleF dataBound;
		private AxisLabelTypes labelType;
		private AxisStyle style;
		private StringLabelTypes stringLabelType;
		/// <summary>
		/// Texts for the string label builder; they are used only when StringLabelType is not
		/// Default and the array holds at least one entry.
		/// </summary>
		private string[] stringLabels;
		private ScaleManager scaleManager;
		/// <summary>
		/// Result of the last PreRenderInfo call; the label drawing methods read its overlap type,
		/// label width and truncated size.
		/// </summary>
		private AxisSpaceInfo spaceInfo;
		private RectangleF bound;

		#region Constructors
		/// <summary>
		/// Starts in ValueLabel mode with Default string labels, so string labels stay off until
		/// both StringLabelType and StringLabels are set.
		/// </summary>
		protected Axis()
		{
			labelType = AxisLabelTypes.ValueLabel;
			this.stringLabelType = StringLabelTypes.Default;
		}
		
		public Axis(RectangleF dataBound)
			:this()
		{
			this.dataBound = dataBound;
		}

		#endregion

		#region Public Events

		public event System.EventHandler StyleChanged;

		public event System.EventHandler Invalidated;

		public event AxisDataBoundEventHandler AxisDataBoundChanged;

		public event System.EventHandler PositionChanged;

		#endregion

		#region Properties

		public virtual AxisStyle Style
		{
			get 
			{
				// The style is created on first read and bound at once, so the style events reach
				// this axis even if no style was ever assigned.
				if (style == null)
				{
					style = new AxisStyle();
					BindAxisStyle();
				}
				return style;
			}
			set 
			{
				// Assigning the same instance again does nothing. A new instance has its handlers
				// moved from the old style before StyleChanged is raised.
				if (!object.ReferenceEquals(
					style,
					value))
				{
					if (style != null)
					{
						UnbindAxisStyle(style);
					}
					style = value;
					BindAxisStyle();
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		internal string[] StringLabels
		{
			get { return stringLabels; }
			set { stringLabels = value; }
		}

		internal StringLabelTypes StringLabelType
		{
			get { return stringLabelType; }
			set { stringLabelType = value; }
		}

		internal AxisSpaceInfo SpaceInfo
		{
			get { return spaceInfo; }
			set 
			{
				// Invalidated is raised only when the new value differs by Equals, so a repeated
				// PreRenderInfo with the same result does not trigger another redraw.
				if (!spaceInfo.Equals(value))
				{
					spaceInfo = value;
					OnInvalidated(EventArgs.Empty);
				}
			}
		}

		protected virtual AxisSide Side
		{
			get 
			{
				// The flag is true for a Horizontal axis type, which sits at the bottom or top.
				// Near maps to Bottom, Far to Top, and any other position to VerticalInside. For
				// other axis types Near maps to Left, Far to Right, and the rest to
				// HorizontalInside.
				bool isVertical = this.Style.AxisType == AxisTypes.Horizontal;
				AxisPosition position = Style.Position;
				
				if (isVertical)
				{
					if (position == AxisPosition.Near)
					{
						return AxisSide.Bottom;
					}
					else if (position == AxisPosition.Far)
					{
						return AxisSide.Top;
					}
					else
					{
						return AxisSide.VerticalInside;
					}
				}
				else
				{
					if (position == AxisPosition.Near)
					{
						return AxisSide.Left;
					}
					else if (position == AxisPosition.Far)
					{
						return AxisSide.Right;
					}
					else
					{
						return AxisSide.HorizontalInside;
					}
				}			
			}
		}

		internal AxisLabelTypes LabelType
		{
			get { return labelType; }
			set { labelType = value;}
		}

		/// <summary>
		/// Data space
		/// </summary>
		protected RectangleF DataBound
		{
			get { return dataBound; }
		}

		/// <summary>
		/// Screen space
		/// </summary>
		internal RectangleF Bound
		{
			get { return bound; }
			set { bound = value; }
		}

		/// <summary>
		/// Stores the new data range and logs it but raises no event, so the caller decides when to
		/// redraw.
		/// </summary>
		public void SetDataBound(RectangleF dataBound)
		{
			MDebug.Log(" (Axis) SetDataBound: "+dataBound);
			this.dataBound = dataBound;
		}

		#endregion

		#region Scale and value

		/// <summary>
		/// Returns ScaleManager object.
		/// </summary>
		private ScaleManager ScaleManager
		{
			get 
			{
				// Created on first use and kept for the life of the axis.
				if (scaleManager == null)
				{
					scaleManager = new ScaleManager();
				}
				return scaleManager;
			}
		}

		/// <summary>
		/// Turns a data value into axis units. ValueLabel axes pass it through, or take its
		/// logarithm on a Log scale. Numeric and DateTime label axes shift it by one unless
		/// FitBorder is set: value 3 becomes 4 without FitBorder and stays 3 with it.
		/// </summary>
		public double MapValue(double value)
		{
			// ValueLabel
			if (LabelType == AxisLabelTypes.ValueLabel)
			{
				
				if (Style.ScaleType != AxisScaleTypes.Log)
				{
					return value;
				}
				else
				{
					// Logarithm
					return GetLogValue(value);
				}
			}

			// NumbericLabel, DateTimeLabel
			else
			{
				if (!Style.FitBorder)
				{
					return value + 1;
				}
				return value;
			}

		}

		/// <summary>
		/// Convert data value to logarithmic vlaue
		/// </summary>
		/// <param name="input">data value</param>
		/// <returns></returns>
		private double GetLogValue(double input)
		{
			// A log base of 0 or 1 has no usable logarithm, so it is rejected before any data is
			// looked at.
			if (Style.Logbase == 0 || Style.Logbase == 1)
			{				
				throw new ArithmeticException(
					"Can't calculate logbase equal 0 or 1");
			}
			if (input <= 0)
			{
				// The logarithm of a non-positive number is undefined, so use 0
				return 0;
			}
			double output = 0;
			// Math.Log with a base, for example 1000 in base 10 gives 3.
			output = Math.Log(input, Style.Logbase);

			// Catches results Math.Log cannot give as a finite number, such as NaN for a negative
			// base, and reports them as an ArithmeticException.
			if (Double.IsInfinity(output) || Double.IsNaN(output))
			{
				throw new ArithmeticException(
					"The data value "+input
					+" can't convert to logbase value.");
			}
			return output;
		}

		/// <summary>
		/// Generate axis label.
		/// </summary>
		/// <returns>If generate AxisLabels object success will return the object.
		/// Otherwise will return null.
		/// </returns>
		internal AxisLabels GenerateLabel()
		{
			// Builds labels in test mode, so drawing can get labels without raising
			// AxisDataBoundChanged.
			return GenerateLabel(true);
		}

		/// <summary>
		/// Chooses the range, gets a scale from ScaleManager, then picks a builder: custom labels
		/// first, then string labels, then numeric or date labels by LabelType. When test is false,
		/// every builder except the custom one also raises AxisDataBoundChanged. That event carries
		/// the data bound widened or narrowed to the scale's start and stop along the axis; only
		/// PreRenderInfo uses this mode.
		/// </summary>
		protected AxisLabels GenerateLabel(bool test)
		{
			#region Define variable
			ScaleInfo scale = null;
			double rightMax, leftMin;
			#endregion
			#region Get right max and left min
			// With the default or Auto scale the range comes from the data rectangle: Left to
			// Right for a Horizontal axis type, Top to Bottom otherwise. Any other scale uses the
			// user's Min and Max from the style.
			if (Style.DefaultScale || Style.ScaleType == AxisScaleTypes.Auto)
			{
				if (Style.AxisType == AxisTypes.Horizontal)
				{
					rightMax = dataBound.Right;
					leftMin = dataBound.Left;
				}
				else
				{
					rightMax = dataBound.Bottom;
					leftMin = dataBound.Top;
				}
			}
			else
			{
				rightMax = Convert.ToDouble(Style.Max);
				leftMin = Convert.ToDouble(Style.Min);
			}
			#endregion

			// Prepare scale information
			scale = ScaleManager.CalculateScale(
				labelType,
				Style.ScaleType,
				rightMax,
				leftMin,
				Style.StepScale,
				Style.Logbase,
				Style.FitBorder);

			// Initialize labels object
			AxisLabels axisLabels = null;

			// Custom labels win over every other kind and never report a changed data bound.
			if (Style.CustomLabel.Visible)
			{
				axisLabels = new CustomLabelBuilder(
					scale, 
					this.Style,
					Style.CustomLabel.Items,
					this.DataBound,
					Style.FitBorder).GetInstance();
			}
			// StringLabel
			else if (StringLabelType != StringLabelTypes.Default
				&& StringLabels != null
				&& StringLabels.Length > 0)
			{
				// Generate string labels
				axisLabels = new StringLabelBuilder(
					scale, 
					Style,
					StringLabels,
					DataBound,
					Style.FitBorder).GetInstance();

				if (!test)
				{
					if (Style.AxisType == AxisTypes.Horizontal)
					{
						// Only the extent along the axis is replaced. Scale start 0 and stop 10 on
						// a data bound of (1,0,8,5) give (0,0,10,5).
						RectangleF newBound = RectangleF.FromLTRB(
							(float)scale.Start, 
							DataBound.Y,
							(float)scale.Stop,
							DataBound.Bottom);

						OnDataBoundChanged(new DataBoundEventArgs(
							newBound, 
							Style.AxisType, 
							Style.ScaleType));
					}
					else
					{
						RectangleF newBound = RectangleF.FromLTRB(
							DataBound.Left,
							(float)scale.Start,
							DataBound.Right,
							(float)scale.Stop);

						OnDataBoundChanged(new DataBoundEventArgs(
							newBound, 
							Style.AxisType, 
							Style.ScaleType));
					}
				}
			}
			// NumbericLabel, DateTimeLabel
			else
			{
				// Only Numeric, Value and DateTime label types build labels here; any other
				// LabelType leaves axisLabels null.
				switch (LabelType)
				{
					case AxisLabelTypes.NumericLabel:
					case AxisLabelTypes.ValueLabel:
						// Set Log scale
						if (Style.ScaleType == AxisScaleTypes.Log)
						{
							// Log scales use their own builder. The reported bound starts at
							// scale.Start passed through Log2Power with false, and its length is
							// the stop converted with true minus that start.
							LogarithmLabelBuilder builder = 
								new LogarithmLabelBuilder(
								scale,
								Style,
								DataBound);
							axisLabels = builder.GetInstance();
							// Fit border
							if (!test)
							{
							if (Style.AxisType == AxisTypes.Horizontal)
							{
								RectangleF newBound = new RectangleF(
									(float)ScaleManager.Log2Power(
									Style.Logbase, 
									scale.Start, 
									false),
									DataBound.Y,
									(float)(
									ScaleManager.Log2Power(
									Style.Logbase, 
									scale.Stop, 
									true) 
									- ScaleManager.Log2Power(
									Style.Logbase, 
									scale.Start, 
									false)),
									DataBound.Height);
								OnDataBoundChanged(new DataBoundEventArgs(
									newBound, 
									Style.AxisType, 
									AxisScaleTypes.Log));
							}
							else
							{
								RectangleF newBound = new RectangleF(
									DataBound.X,
									(float)ScaleManager.Log2Power(
									Style.Logbase, 
									scale.Start, 
									false),
									DataBound.Width,
									(float)(
									ScaleManager.Log2Power(
									Style.Logbase, 
									scale.Stop, 
									true)
									- ScaleManager.Log2Power(
									Style.Logbase, 
									scale.Start, 
									false)));
								OnDataBoundChanged(new DataBoundEventArgs(
									newBound, 
									Style.AxisType,
									AxisScaleTypes.Log));
							}
							}//(!test)
						}
						else
						{
							
							// Generate labels
							axisLabels = new NumbericLabelBuilder(
								scale, 
								Style,
								DataBound).GetInstance();
							// Non-log numeric and value labels report the data bound clipped to
							// the scale's start and stop along the axis, as the string branch
							// does.
							if (!test)
							{
							if (Style.AxisType == AxisTypes.Horizontal)
							{
								RectangleF newBound = RectangleF.FromLTRB(
									(float)scale.Start, 
									DataBound.Y,
									(float)scale.Stop,
									DataBound.Bottom);

								OnDataBoundChanged(new DataBoundEventArgs(
									newBound, 
									Style.AxisType, 
									Style.ScaleType));
							}
							else
							{
								RectangleF newBound = RectangleF.FromLTRB(
									DataBound.Left,
									(float)scale.Start,
									DataBound.Right,
									(float)scale.Stop);

								OnDataBoundChanged(new DataBoundEventArgs(
									newBound, 
									Style.AxisType, 
									Style.ScaleType));
							}
							}//(!test)
						}
						break;

					case AxisLabelTypes.DateTimeLabel:
						// DateTime scales have AutoIncrease switched on before the builder reads
						// the scale.
						scale.AutoIncrease = true;
						
						// Generate labels
						axisLabels = new DateTimeLabelBuilder(
							scale, 
							Style,
							DataBound).GetInstance();
						if (!test)
						{
						if (Style.AxisType == AxisTypes.Horizontal)
						{
							RectangleF newBound = RectangleF.FromLTRB(
								(float)scale.Start, 
								DataBound.Y,
								(float)scale.Stop,
								DataBound.Bottom);

							OnDataBoundChanged(new DataBoundEventArgs(
								newBound, 
								Style.AxisType, 
								Style.ScaleType));
						}
						else
						{
							RectangleF newBound = RectangleF.FromLTRB(
								DataBound.Left,
								(float)scale.Start,
								DataBound.Right,
								(float)scale.Stop);

							OnDataBoundChanged(new DataBoundEventArgs(
								newBound, 
								Style.AxisType, 
								Style.ScaleType));
						}
						}
						break;
				}
			}

			return axisLabels;
		}

		#endregion

		#region Draw axis

		/// <summary>
		/// Calculate maximum tick mark width for adjusting label position.
		/// </summary>
		/// <returns></returns>
		private double MaxTickMarkWidth()
		{
			// Outside marks count their full width, Cross marks half of it, and Inside or None
			// marks nothing, since only the outer part takes room from the labels.
			double majorTW = 0, minorTW = 0;
			if (Style.MajorTickMark == TickMark.Outside)
			{
				majorTW = Style.MajorTickMarkWidth;
			}
			else if (Style.MajorTickMark == TickMark.Cross)
			{
				majorTW = Style.MajorTickMarkWidth / 2;
			}

			if (Style.MinorTickMark == TickMark.Outside)
			{
				minorTW = Style.MinorTickMarkWidth;
			}
			else if (Style.MinorTickMark == TickMark.Cross)
			{
				minorTW = Style.MinorTickMarkWidth / 2;
			}

			// The larger of major and minor wins, plus the label gap. Major Outside 6 with minor
			// Cross 4 gives max(6, 2) + 2 = 8, and with no outer ticks the result is 0.
			double max = Math.Max(majorTW, minorTW);
			if (max != 0)
			{
				return max + TICKMARK_LABEL_SPACE;
			}
			else
			{
				return 0;
			}
		}

		/// <summary>
		/// Render layout to measure Axis area.
		/// </summary>
		/// <param name="g"></param>
		/// <returns></returns>
		public virtual AxisSpaceInfo PreRenderInfo(
			Plot plot, 
			Graphics g,
			RectangleF testBound)
		{
			// Sums the axis thickness as tick overhang, plus label room, plus the title height and
			// TITLE_SPACE. Ticks 8, labels 12 high and a title 14 high give 8 + 12 + 14 + 4 = 38.
			// It also generates labels in non-test mode, so it raises AxisDataBoundChanged, and
			// assigning SpaceInfo can raise Invalidated.
			MDebug.Log(" (Axis) PreRenderInfo ");
			double space;

			// As in Side, this flag is true for the Horizontal axis type, whose labels stack in
			// height.
			bool isVertical = (Style.AxisType == AxisTypes.Horizontal);
			bool overlap = false;
			AutoLabelTypes overlapType = AutoLabelTypes.NotOverlapped;
			SizeF old_size = Size.Empty;
			SizeF new_size = Size.Empty;
			float labelWidth = 0;

			space = MaxTickMarkWidth();

			string maxString = String.Empty;
			AxisLabels labels = null;
			if (Style.LabelStyle.Visible)
			{
				// Labels are built only when they are visible. Otherwise only ticks and title
				// count toward the space.
				labels = GenerateLabel(false);
			}

			// Add outer space because of string label.
			double outerSpace = 0;
			#region Compute label space
			// Label room is measured only when the plot is a Graphics2D. Any other plot leaves
			// maxString empty and the label sizes at zero.
			if (labels != null && plot is Graphics2D)
			{
				if (Style.CustomLabelFormat == null)
				{
					maxString = labels.GetMaxString(
						Style.LabelFormat);
				}
				else
				{
					maxString = labels.GetMaxString(
						Style.CustomLabelFormat);
				}

				float labelAngle = Style.LabelStyle.LabelAngle;
				// Measures the string returned by GetMaxString at the configured label angle; the
				// label width stored later defaults to this height.
				old_size = Graphics2D.GetCircleStringSize(
					g,
					maxString,
					Style.LabelStyle.LabelFont,
					labelAngle);

				labelWidth = old_size.Height;

				if (isVertical)
				{
					outerSpace = old_size.Height;
				}
				else
				{
					outerSpace = old_size.Width;
				}

				// Staggered labels sit on two alternating rows, so the room doubles.
				if (Style.LabelStyle.Staggered)
				{
					outerSpace*=2;
				}

				// Calculate over overlapped label.
				if (!Style.ScaleType.Equals(AxisScaleTypes.Log))
				{
					if (isVertical)
					{
						overlapType = ScaleManager.DetectedHorizontalOverlap(						
							plot,
							g,
							labels,
							Style.LabelFormat,
							Style.LabelStyle,
							ref new_size);
					}
					else
					{
						overlapType = ScaleManager.DetectedVerticalOverlap(						
							plot,
							g,
							labels,
							Style.LabelFormat,
							Style.LabelStyle);
				
					}
				}
				// Each overlap type resizes the label room. Staggered doubles it, Rotate45
				// remeasures at 45 degrees, and Rotate90 uses the unrotated width.
				// StaggeredRotate90 doubles the plain text width. The truncated types use the
				// truncated height, doubled when staggered.
				if (overlapType == AutoLabelTypes.Staggered)
				{
					outerSpace *= 2;
				}
				else if (overlapType == AutoLabelTypes.Rotate45)
				{
					if (isVertical)
					{
						SizeF start_size = Graphics2D.GetCircleStringSize(
							g,
							maxString,
							Style.LabelStyle.LabelFont,
							45);
						outerSpace = start_size.Height;
					}
					else
					{
						SizeF start_size = Graphics2D.GetCircleStringSize(
							g,
							maxString,
							Style.LabelStyle.LabelFont,
							45);
						outerSpace = start_size.Width;
					}
				}
				else if (overlapType == AutoLabelTypes.Rotate90)
				{
					labelWidth = old_size.Width;
					outerSpace = old_size.Width;
				}
				else if (overlapType == AutoLabelTypes.StaggeredRotate90)
				{
					SizeF size = g.MeasureString(
						maxString, 
						Style.LabelStyle.LabelFont);
					labelWidth = size.Width;
					outerSpace = labelWidth*2;
				}
				else if (overlapType == AutoLabelTypes.Truncated)
				{
					outerSpace = new_size.Height;
					labelWidth = new_size.Height;
				}
				else if (overlapType == AutoLabelTypes.TruncatedStaggered)
				{
					outerSpace = new_size.Height * 2;
					labelWidth = new_size.Height;
				}
			
			}
			#endregion

			space += outerSpace;

			// Title text height
			if (Style.TitleStyle.Visible)
			{
				space += g.MeasureString(
					Style.TitleStyle.Text,
					Style.TitleStyle.Font).Height
					+ TITLE_SPACE;
			}

			// Horizontal axis types store labelWidth and the truncated size. Other axis types
			// store the measured label width and no truncated size.
			if (!isVertical)
			{
				SpaceInfo = new AxisSpaceInfo(
					(float)space,
					old_size.Width,
					maxString,
					overlap,
					Side,
					overlapType);
			}
			else
			{
				SpaceInfo = new AxisSpaceInfo(
					(float)space,
					labelWidth,
					maxString,
					overlap,
					Side,
					overlapType,
					new_size);
			}

			return SpaceInfo;
		}

		/// <summary>
		/// Draw tick mark
		/// </summary>
		/// <param name="g"></param>
		/// <param name="location"></param>
		/// <param name="side"></param>
		private void DrawTickMark(Graphics g, PointF location, 
			RectangleF bound, AxisSide side)
		{
			// Draws one major tick at the label's position against the axis edge of bound. Inside
			// marks point away from the label side, Outside marks toward it, and Cross marks
			// straddle the edge. With bound.Y 100 and width 6 on the Bottom side, a Cross mark
			// runs from y 97 to 103.
			Pen pen = new Pen(Style.Color);
			pen.Alignment = PenAlignment.Center;
			PointF start = Point.Empty, end = Point.Empty;
			bool inside = (Style.MajorTickMark == TickMark.Inside);
			bool outside = (Style.MajorTickMark == TickMark.Outside);
			bool cross = (Style.MajorTickMark == TickMark.Cross);
			float size = Style.MajorTickMarkWidth;
			// Only the major tick style and width are used here. With None or a zero width, start
			// and end both stay empty and the line is skipped.
			if (Style.MajorTickMark != TickMark.None && size != 0)
			{
				switch (side)
				{
					case AxisSide.Bottom://Near side
					case AxisSide.VerticalInside:
						if (inside)
						{
							start = new PointF(location.X, bound.Y-size);
							end = new PointF(start.X, bound.Y);
						}
						else if (outside)
						{
							start = new PointF(location.X, bound.Y);
							end = new PointF(start.X, bound.Y+size);
						}
						else if (cross)
						{
							start = new PointF(location.X, bound.Y - size / 2);
							end = new PointF(start.X, bound.Y + size / 2);
						}
						break;

					case AxisSide.Top:// Far side
						if (inside)
						{
							start = new PointF(location.X, bound.Bottom);
							end = new PointF(start.X, bound.Bottom+size);
						}
						else if (outside)
						{
							start = new PointF(location.X, bound.Bottom-size);
							end = new PointF(start.X, bound.Bottom);
						}
						else if (cross)
						{
							start = new PointF(location.X, bound.Bottom - size /2);
							end = new PointF(start.X, bound.Bottom + size / 2);
						}
						break;

					case AxisSide.Left://Near side
						if (inside)
						{
							start = new PointF(bound.Right, location.Y);
							end = new PointF(bound.Right+size, location.Y);
						}
						else if (outside)
						{
							start = new PointF(bound.Right, location.Y);
							end = new PointF(bound.Right-size, location.Y);
						}
						else if (cross)
						{
							start = new PointF(bound.Right - size / 2, location.Y);
							end = new PointF(bound.Right + size / 2, location.Y);
						}
						break;

					case AxisSide.Right:// Far side
					case AxisSide.HorizontalInside:
						if (inside)
						{
							start = new PointF(bound.Left, location.Y);
							end = new PointF(bound.Left-size, location.Y);
						}
						else if (outside)
						{
							start = new PointF(bound.Left, location.Y);
							end = new PointF(bound.Left+size, location.Y);
						}
						else if (cross)
						{
							start = new PointF(bound.Left - size / 2, location.Y);
							end = new PointF(bound.Left+ size / 2, location.Y);
						}
						break;
				}
			}
			// Equal end points mean no tick was set, so nothing is drawn. The pen is disposed
			// either way.
			if (!start.Equals(end))
			{
				g.DrawLine(pen, start, end);
			}
			
			// Release resource
			pen.Dispose();
		}

		/// <summary>
		/// Draw Axis
		/// </summary>
		/// <param name="g"></param>
		public void DrawAxis(Graphics g)
		{
			// A hidden axis draws nothing at all.
			if (!Style.Visible)
			{
				return;
			}

			// Set Pen object
			AxisSide axisSide = Side;
			Color axisColor = Style.Color;
			Pen pen = new Pen(axisColor);
			pen.Width = Style.Thickness;
			pen.StartCap = Style.StartCapStyle;
			pen.EndCap = Style.EndCapStyle;
			pen.DashStyle = Style.DashStyle;

			// Calculate Start & End point location
			PointF start = PointF.Empty, end = PointF.Empty;
			// The container keeps pen drawing from changing the caller's Graphics state, and
			// EndContainer restores it.
			GraphicsContainer container = g.BeginContainer();
			// The line runs along the edge of Bound that the ticks use: the top edge for Bottom
			// and VerticalInside, the bottom edge for Top, the right edge for Left, and the left
			// edge for Right and HorizontalInside.
			switch (axisSide)
			{
				case AxisSide.Bottom://Near side
				case AxisSide.VerticalInside:
					// Generate axis
					start = Bound.Location;
					end = new PointF(Bound.Right, start.Y);
					break;

				case AxisSide.Top:// Far side
					// Generate axis
					start = new PointF(Bound.Left, Bound.Bottom);
					end = new PointF(Bound.Right, start.Y);
					break;

				case AxisSide.Left://Near side
					// Generate axis
					start = new PointF(Bound.Right, Bound.Top);
					end = new PointF(start.X, Bound.Bottom);
					break;

				case AxisSide.Right:// Far side
				case AxisSide.HorizontalInside:
					// Generate axis
					start = new PointF(Bound.Left, Bound.Top);
					end = new PointF(start.X, Bound.Bottom);
					break;
			}

			// Draw axis line
			if (!start.Equals(end))
			{
				g.DrawLine(pen, start, end);
			}

			// Restore Graphics' states
			g.EndContainer(container);

			// Release resource
			pen.Dispose();
		}

		/// <summary>
		/// Draw tick mark label
		/// </summary>
		/// <param name="ploter">Plot object for translate coordinate system</param>
		/// <param name="g"></param>
		public void DrawTickMarkLabel(Plot ploter, Graphics g)
		{
			if (!Style.Visible)
			{
				return;
			}
			#region Generate labels
			// Uses test mode, so drawing never raises AxisDataBoundChanged. Labels are sorted by
			// value before the side-specific method draws ticks and text in that order.
			AxisLabels labels = GenerateLabel();
			if (labels != null)
			{
				AxisSide axisSide = Side;
				labels.SortbyValue();
				switch (axisSide)
				{
					case AxisSide.Left://Near side
						DrawLeftSideTickMarkLabel(ploter, g, labels, AxisSide.Left);
						break;

					case AxisSide.Right:// Far side
					case AxisSide.HorizontalInside:
						DrawRightSideTickMarkLabel(ploter, g, labels, axisSide);
						break;

					case AxisSide.Bottom:// Near side
					case AxisSide.VerticalInside:
						DrawBottomSideTickMarkLabel(ploter, g, labels, axisSide);
						break;

					case AxisSide.Top:// Far side
						DrawTopSideTickMarkLabel(ploter, g, labels, AxisSide.Top);
						break;
				}
			}
			#endregion

			// Draw axis title
			DrawAxisTitle(g);
		}

		protected virtual void DrawLeftSideTickMarkLabel(
			Plot plot, 
			Graphics g,
			AxisLabels labels,
			AxisSide side)
		{
			#region Draw label
			if (labels != null)
			{
				PointF start;
				Font font = Style.LabelStyle.LabelFont;
				float labelAngle = Style.LabelStyle.LabelAngle;
				bool reverse = Style.LabelStyle.FlippedText;
				float tickWidth = (float)MaxTickMarkWidth();
				float x = Bound.Right;
				
				string labelText;
				for (int idx=0; idx<labels.Count; idx++)
				{
					// The tick is drawn at the mapped screen point, and only then is the X
					// coordinate replaced by the label column, so the tick keeps the true
					// position.
					start = (PointF)plot.World2Screen(labels[idx].Location);
					// Draw tick mark
					DrawTickMark(g, start, Bound, side);
					// Labels end tickWidth left of the axis edge and are right-aligned with
					// StringAlignment.Far. With Bound.Right 80, tickWidth 8 and LabelWidth 12, odd
					// labels end at 72 and even ones at 60 when staggered.
					start.X = x-tickWidth;

					if (SpaceInfo.OverlappedType == 
						AutoLabelTypes.Staggered
						|| Style.LabelStyle.Staggered)
					{
						if (idx%2==0)
						{
							start.X -= SpaceInfo.LabelWidth;
						}
					}
					// A label is skipped when labels are hidden, the item is disabled or the
					// colour is Transparent, but its tick is still drawn.
					if (Style.LabelStyle.Visible
						&& labels[idx].Enable
						&& Style.LabelStyle.LabelColor != Color.Transparent)
					{
						if (Style.CustomLabelFormat==null)
						{
							labelText = labels[idx].ToString(Style.LabelFormat);
						}
						else
						{
							labelText = labels[idx].ToString(Style.CustomLabelFormat);
						}
						Graphics2D.DrawCircleString(
							g,
							start,
							SpaceInfo.TruncatedSize,
							labelText,
							font,
							Style.LabelStyle.LabelColor,
							labelAngle,
							reverse,
							StringAlignment.Far,
							StringAlignment.Center);
					}
				}
			}
			#endregion
		}

		protected virtual void DrawRightSideTickMarkLabel(
			Plot plot, 
			Graphics g,
			AxisLabels labels,
			AxisSide side)
		{
			#region Draw label
			if (labels != null)
			{
				PointF start;
				Font font = Style.LabelStyle.LabelFont;
				float labelAngle = Style.LabelStyle.LabelAngle;
				bool reverse = Style.LabelStyle.FlippedText;
				float tickWidth = (float)MaxTickMarkWidth();
				float x = Bound.Left;

				string labelText;
				for (int idx=0; idx<labels.Count; idx++)
				{
					start = (PointF)plot.World2Screen(labels[idx].Location);
					// Draw tick mark
					DrawTickMark(g, start, Bound, side);
					// Mirror of the left side: labels start tickWidth right of the axis edge, are
					// left-aligned, and staggered even labels move a further LabelWidth to the
					// right.
					start.X = x+tickWidth;

					if (SpaceInfo.OverlappedType == 
						AutoLabelTypes.Staggered
						|| Style.LabelStyle.Staggered)
					{
						if (idx%2==0)
						{
							start.X += SpaceInfo.LabelWidth;
						}
					}
					if (Style.LabelStyle.Visible
						&& labels[idx].Enable
						&& Style.LabelStyle.LabelColor!=Color.Transparent)
					{
						if (Style.CustomLabelFormat==null)
						{
							labelText = labels[idx].ToString(Style.LabelFormat);
						}
						else
						{
							labelText = 
								labels[idx].ToString(
								Style.CustomLabelFormat);
						}
						Graphics2D.DrawCircleString(
							g,
							start,
							SpaceInfo.TruncatedSize,
							labelText,
							font,
							Style.LabelStyle.LabelColor,
							labelAngle,
							reverse,
							StringAlignment.Near,
							StringAlignment.Center);
					}
				}
			}
			#endregion
		}

		protected virtual void DrawBottomSideTickMarkLabel(
			Plot plot, 
			Graphics g,
			AxisLabels labels,
			AxisSide side)
		{
			#region Draw label
			if (labels != null)
			{
				PointF start;
				Font font = Style.LabelStyle.LabelFont;
				float labelAngle = Style.LabelStyle.LabelAngle;
				bool reverse = Style.LabelStyle.FlippedText;
				float tickWidth = (float)MaxTickMarkWidth();
				float y = Bound.Top;
				// These alignments and labelAngle are declared outside the loop, so a value set
				// for one label carries over to the following labels.
				StringAlignment lineAlign = StringAlignment.Near;
				StringAlignment alignment = StringAlignment.Near;
				string labelText;

				for (int idx = 0; idx < labels.Count; idx++)
				{
					start = (PointF)plot.World2Screen(labels[idx].Location);
					// Draw tick mark
					DrawTickMark(g, start, Bound, side);
					// Labels hang tickWidth below the top edge of Bound. Staggering on even
					// indexes comes first in the chain, and the rotate and truncate overlap types
					// are checked only when it does not apply.
					start.Y = y + tickWidth;

					#region Re-calculate top and bottom content
					if ((SpaceInfo.OverlappedType == 
						AutoLabelTypes.Staggered
						|| Style.LabelStyle.Staggered)
						&& idx%2==0)
					{
						start.Y += SpaceInfo.LabelWidth;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.Rotate45)
					{
						labelAngle = 45;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.Rotate90)
					{
						labelAngle = 90;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.StaggeredRotate90)
					{
						labelAngle = 90;
						if (idx % 2 == 0)
						{
							start.Y += SpaceInfo.LabelWidth;
						}
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.Truncated)
					{
						labelAngle = 0;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.TruncatedStaggered)
					{
						labelAngle = 0;
						if (idx % 2 == 0)
						{
							start.Y += SpaceInfo.LabelWidth;
						}
					}
					#endregion

					#region Set vertical and horizontal alignment for drawing line and string
					// Horizontal text is centred on the tick along X. Rotated text is instead
					// centred on its line across the tick.
					if (labelAngle == 0 || labelAngle == 180)
					{
						alignment = StringAlignment.Center;
					}
					else
					{
						lineAlign = StringAlignment.Center;
					}
					#endregion

					// Draw label
					if (Style.LabelStyle.Visible
						&& labels[idx].Enable
						&& Style.LabelStyle.LabelColor!=Color.Transparent)
					{
						if (Style.CustomLabelFormat==null)
						{
							labelText = labels[idx].ToString(Style.LabelFormat);
						}
						else
						{
							labelText = 
								labels[idx].ToString(
								Style.CustomLabelFormat);
						}
						Graphics2D.DrawCircleString(
							g,
							start,
							SpaceInfo.TruncatedSize,
							labelText,
							font,
							Style.LabelStyle.LabelColor,
							labelAngle,
							reverse,
							alignment,
							lineAlign);
					}					
				}
			}
			#endregion
		}

		protected virtual void DrawTopSideTickMarkLabel(
			Plot plot, 
			Graphics g,
			AxisLabels labels,
			AxisSide side)
		{
			#region Draw label
			if (labels != null)
			{
				PointF start;
				Font font = Style.LabelStyle.LabelFont;
				float labelAngle = Style.LabelStyle.LabelAngle;
				bool reverse = Style.LabelStyle.FlippedText;
				float tickWidth = (float)MaxTickMarkWidth();
				float y = Bound.Bottom;

				StringAlignment lineAlign = StringAlignment.Near;
				StringAlignment alignment = StringAlignment.Near;
				string labelText;
				for (int idx = 0; idx < labels.Count; idx++)
				{
					start = (PointF)plot.World2Screen(labels[idx].Location);
					// Draw tick mark
					DrawTickMark(g, start, Bound, side);
					// Mirror of the bottom side: labels sit tickWidth above Bound.Bottom and
					// staggered rows move upward. Rotations use 315 and 270 so the text leans the
					// opposite way.
					start.Y = y - tickWidth;

					#region Re-calculate top and bottom content
					if ((SpaceInfo.OverlappedType 
						== AutoLabelTypes.Staggered
						|| Style.LabelStyle.Staggered)
						&& idx % 2 == 0)
					{
						start.Y -= SpaceInfo.LabelWidth;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.Rotate45)
					{
						labelAngle = 315;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.Rotate90)
					{
						labelAngle = 270;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.StaggeredRotate90)
					{
						labelAngle = 270;
						if (idx % 2 == 0)
						{
							start.Y -= SpaceInfo.LabelWidth;
						}
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.Truncated)
					{
						labelAngle = 0;
					}
					else if (SpaceInfo.OverlappedType 
						== AutoLabelTypes.TruncatedStaggered)
					{
						labelAngle = 0;
						if (idx % 2 == 0)
						{
							start.Y -= SpaceInfo.LabelWidth;
						}
					}
					#endregion

					#region Set vertical and horizontal alignment for drawing line and string
					// Horizontal text on the top side gets Far line alignment so it ends at the
					// anchor point and sits above the ticks.
					if (labelAngle == 0 || labelAngle == 180)
					{
						alignment = StringAlignment.Center;
						lineAlign = StringAlignment.Far;
					}
					else
					{
						lineAlign = StringAlignment.Center;
					}
					#endregion

					// Draw label
					if (Style.LabelStyle.Visible
						&& labels[idx].Enable
						&& Style.LabelStyle.LabelColor!=Color.Transparent)
					{
						if (Style.CustomLabelFormat==null)
						{
							labelText = labels[idx].ToString(Style.LabelFormat);
						}
						else
						{
							labelText = 
								labels[idx].ToString(
								Style.CustomLabelFormat);
						}
						Graphics2D.DrawCircleString(
							g,
							start,
							SpaceInfo.TruncatedSize,
							labelText,
							font,
							Style.LabelStyle.LabelColor,
							labelAngle,
							reverse,
							alignment,
							lineAlign);
					}					
				}
			}
			#endregion
		}

		/// <summary>
		/// Returns a strip one title line thick along the outer edge of Bound: left for Left, right
		/// for Right and HorizontalInside, top for Top, bottom for Bottom and VerticalInside. With
		/// Bound (0,300,500,40), a title 14 high on the Bottom side gives (0,326,500,14).
		/// </summary>
		private RectangleF GetTitleBound(Graphics g)
		{
			float titleTextHeight = g.MeasureString(
				Style.TitleStyle.Text,
				Style.TitleStyle.Font).Height;

			AxisSide axisSide = Side;
			switch (axisSide)
			{
				case AxisSide.Left:
					return new RectangleF(
						Bound.Location, 
						new SizeF(titleTextHeight, Bound.Height));

				case AxisSide.Right:
					return new RectangleF(
						Bound.Right - titleTextHeight,
						Bound.Y,
						titleTextHeight,
						Bound.Height);

				case AxisSide.Top:
					return new RectangleF(
						Bound.Location, 
						new SizeF(Bound.Width, titleTextHeight));

				case AxisSide.Bottom:
					return new RectangleF(
						Bound.X,
						Bound.Bottom - titleTextHeight,
						Bound.Width,
						titleTextHeight);
			
				case AxisSide.HorizontalInside:
					return new RectangleF(
						Bound.Right - titleTextHeight,
						Bound.Y,
						titleTextHeight,
						Bound.Height);

				case AxisSide.VerticalInside:
					return new RectangleF(
						Bound.X,
						Bound.Bottom - titleTextHeight,
						Bound.Width,
						titleTextHeight);
			}

			// Any other side yields an empty rectangle, so DrawAxisTitle draws nothing.
			return Rectangle.Empty;
		}

		public void DrawAxisTitle(Graphics g)
		{
			if (Style.TitleStyle.Visible)
			{
				RectangleF titleBound = GetTitleBound(g);
				AxisSide axisSide = Side;

				if (!titleBound.IsEmpty)
				{
					// Draw title
					StringFormat sf = Valdezo.Glib.Container.Layout.LayoutUtils.ConvertEnumtoStrigFormat(Style.TitleStyle.TextAlign);
					SolidBrush backBrush = new SolidBrush(Style.TitleStyle.BackColor);
					SolidBrush foreBrush = new SolidBrush(Style.TitleStyle.ForeColor);
					// A Transparent back colour skips the fill, but the brush is still created and
					// disposed.
					if (!Style.TitleStyle.BackColor.Equals(Color.Transparent))
					{
						// Fill title background
						g.FillRectangle(backBrush, titleBound);
					}

					// The Left title is drawn vertically and turned 180 degrees. The transforms
					// prepend, so a point (x,y) lands at (Right-x, Bottom-y), which maps the
					// rectangle at the origin back onto titleBound.
					if (axisSide == AxisSide.Left)
					{
						// Save current smoothing mode
						SmoothingMode origSmoothingMode =  g.SmoothingMode;
						TextRenderingHint origTextRenderingHint = g.TextRenderingHint;
					
						// Start rotate
						GraphicsContainer gc = g.BeginContainer();
						g.RotateTransform(180);
						g.TranslateTransform(-titleBound.Right, -titleBound.Bottom);
					
						// Restore smoothing mode
						g.SmoothingMode = origSmoothingMode;
						g.TextRenderingHint = origTextRenderingHint;

						// Draw title
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						g.DrawString(
							Style.TitleStyle.Text,
							Style.TitleStyle.Font,
							foreBrush,
							new RectangleF(0, 0, titleBound.Width, titleBound.Height),
							sf);
	   
						// End rotate
						g.EndContainer(gc);
					}
					else if (axisSide == AxisSide.Right
							|| axisSide == AxisSide.HorizontalInside)
					{
						// Right and inside-horizontal titles use vertical text without rotation.
						sf.FormatFlags = StringFormatFlags.DirectionVertical;
						// Draw title
						g.DrawString(
							Style.TitleStyle.Text,
							Style.TitleStyle.Font,
							foreBrush,
							titleBound,
							sf);
					}
					else// Top, Bottom
					{
						// Draw title
						g.DrawString(
							Style.TitleStyle.Text,
							Style.TitleStyle.Font,
							foreBrush,
							titleBound,
							sf);
					}

					// Release resource
					backBrush.Dispose();
					// The brushes and the StringFormat are disposed only when a title was drawn,
					// since they are created inside this branch.
					foreBrush.Dispose();
					sf.Dispose();
				}
			}
		}

		#endregion

		#region Bind axis style

		/// <summary>
		/// Attache some event with axis style instance.
		/// </summary>
		protected virtual void BindAxisStyle()
		{
			// Maps style events to axis events. Visibility, fit border and axis type changes only
			// invalidate; position changes are passed on as PositionChanged. Any style change
			// raises StyleChanged and Invalidated; scale and scale type changes recompute the data
			// bound.
			Style.StyleChanged += new EventHandler(AxisStyleChanged);
			Style.ScaleChanged += new EventHandler(AxisStyleScaleChanged);
			Style.FitBorderChanged += new EventHandler(AxisStyleFitBorderChanged);
			Style.ScaleTypeChanged += new AxisScaleEventHandler(AxisStyleScaleTypeChanged);
			Style.AxisTypeChanged += new EventHandler(AxisStyleAxisTypeChanged);
			Style.PositionChanged += new EventHandler(AxisPositionChanged);
			Style.VisibleChanged += new EventHandler(AxisVisibleChanged);
		}

		/// <summary>
		/// Detach the events attached by BindAxisStyle from an axis style instance.
		/// </summary>
		protected void UnbindAxisStyle(AxisStyle oldStyle)
		{
			// Fresh delegates for the same instance method compare equal, so these removals detach
			// the handlers added by BindAxisStyle.
			oldStyle.StyleChanged -= new EventHandler(AxisStyleChanged);
			oldStyle.ScaleChanged -= new EventHandler(AxisStyleScaleChanged);
			oldStyle.FitBorderChanged -= new EventHandler(AxisStyleFitBorderChanged);
			oldStyle.ScaleTypeChanged -= new AxisScaleEventHandler(AxisStyleScaleTypeChanged);
			oldStyle.AxisTypeChanged -= new EventHandler(AxisStyleAxisTypeChanged);
			oldStyle.PositionChanged -= new EventHandler(AxisPositionChanged);
			oldStyle.VisibleChanged -= new EventHandler(AxisVisibleChanged);
		}

		private void AxisVisibleChanged(object sender, EventArgs e)
		{
			OnInvalidated(e);
		}

		private void AxisPositionChanged(object sender, EventArgs e)
		{
			if (PositionChanged != null)
			{
				PositionChanged(this, e);
			}
		}

		private void AxisStyleChanged(object sender, EventArgs e)
		{
			OnStyleChanged(e);
			OnInvalidated(e);
		}

		private void AxisStyleFitBorderChanged(object sender, EventArgs e)
		{
			OnInvalidated(e);
		}

		/// <summary>
		/// When the AxisStyle object's Scale group attribute changed will occur this event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AxisStyleScaleChanged(object sender, EventArgs e)
		{
			// Rebuilds the data range along the axis from the style's Min and Max and keeps the
			// cross dimension. A Horizontal axis type with data bound (0,0,10,5), Min 2 and Max 8
			// gives (2,0,6,5). The new bound is stored, AxisDataBoundChanged is raised, and then
			// Invalidated.
			RectangleF newBound = dataBound;

			if (Style.AxisType == AxisTypes.Horizontal)
			{
				newBound = RectangleF.FromLTRB(
					Convert.ToSingle(Style.Min), 
					newBound.Top,//location
					Convert.ToSingle(Style.Max),
					newBound.Bottom);//Right+width,Bottom=top+height
			}
			else
			{
				newBound = RectangleF.FromLTRB(
					newBound.Left,//location
					Convert.ToSingle(Style.Min), 
					newBound.Right,//Right = left + width
					Convert.ToSingle(Style.Max));
			}
			dataBound = newBound;

			OnDataBoundChanged(new DataBoundEventArgs(
				newBound, Style.AxisType, Style.ScaleType));
			OnInvalidated(e);
		}

		/// <summary>
		/// When the AxisStyle object's ScaleType attribute changed will occur this event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void AxisStyleScaleTypeChanged(object sender, AxisScaleEventArgs e)
		{
			// For any scale type other than Auto, a scale is computed from the current data range.
			// It fills only the style's Max, Min and StepScale values that are zero, so a user
			// value of exactly 0 counts as unset and is replaced.
			if (e.ScaleType != AxisScaleTypes.Auto)
			{
				// Calculate scale parameter automatic.
				ScaleInfo scale = null;
				if (Style.AxisType == AxisTypes.Horizontal)
				{
					scale = ScaleManager.PrepareScale(
						labelType, 
						e.ScaleType,
						Style.Logbase,
						dataBound.Right, 
						dataBound.Left,
						Style.FitBorder);
				}
				else
				{//vertical
					scale = ScaleManager.PrepareScale(
						labelType,
						e.ScaleType,
						Style.Logbase,
						dataBound.Bottom,
						dataBound.Top,
						Style.FitBorder);
				}//AxisType==Vertical

				// Modify AxisStyle attributes
				Style.SuspendLayout();
				if (Style.Max == 0)
				{
					Style.Max = (decimal)scale.Stop;
				}
				if (Style.Min == 0)
				{
					Style.Min = (decimal)scale.Start;
				}
				if (Style.StepScale == 0)
				{
					Style.StepScale = scale.Scale;
				}
				Style.ResumeLayout(false);

				// Recalculate data bound.
				AxisStyleScaleChanged(null, EventArgs.Empty);
			}
			else
			{
				// Auto keeps the current data bound and reports it with the label type and a true
				// flag, so listeners can recompute the range themselves.
				OnDataBoundChanged(
					new DataBoundEventArgs(
					dataBound,
					Style.AxisType,
					e.ScaleType,
					LabelType,
					true));
			}
			// On non-Auto scale types this is a second Invalidated, after the one raised by
			// AxisStyleScaleChanged.
			OnInvalidated(EventArgs.Empty);
		}

		private void AxisStyleAxisTypeChanged(object sender, EventArgs e)
		{
			OnInvalidated(e);
		}

		#endregion

		#region Protect method

		/// <summary>
		/// Raise the StyleChanged event
		/// </summary>
		/// <param name="e"></param>
		protected void OnStyleChanged(EventArgs e)
		{
			if (StyleChanged != null)
			{
				StyleChanged(this, e);
			}
		}

		protected void OnInvalidated(EventArgs e)
		{
			if (Invalidated != null)
			{
				// The argument is not forwarded; handlers always receive EventArgs.Empty.
				Invalidated(this, EventArgs.Empty);
			}
		}

		protected void OnDataBoundChanged(DataBoundEventArgs e)
		{
			if (AxisDataBoundChanged != null)
			{
				AxisDataBoundChanged(this, e);
			}
		}

		#endregion
	}
}
