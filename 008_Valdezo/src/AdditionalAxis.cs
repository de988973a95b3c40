/*
 * Acts as an extra chart axis: it turns a data rectangle into view positions, builds tick labels,
 * measures the room the axis needs, and paints its line, tick marks, labels, title and grid lines
 * in flat or depth (3D) form. SetDataBound stores the data rectangle and derives XUnitScale, the
 * data units per pixel. GenerateLabel picks a label builder from custom labels, string labels, or
 * the label and scale types, and each drawing method regenerates labels through it. PreRenderInfo
 * should run before the tick-label drawers, because it stores the SpaceInfo they read and, for log
 * scales, the logMin/logMax range that MapValue maps against. Every screen position used for the
 * line, ticks, labels and title is anchored on Bound, which callers assign before drawing.
 */
using System;
using Valdezo.Glib.Axis;
using label = Valdezo.Glib.Axis.Label;
using System.Drawing;
using Valdezo.Glib.Drawing;
using System.ComponentModel;
using Valdezo.Glib.Axis.Label;
using Valdezo.Glib.Drawing.Drawing2D;
using Valdezo.Glib.Design.TypeConverters;
using Valdezo.Glib.Grid;
using Valdezo.Utils.Debug;

namespace Valdezo{
	/// <summary>
	/// The designer uses AdditionalAxisConverter when this axis is shown or converted in a property
	/// grid.
	/// </summary>
	[TypeConverter(typeof(AdditionalAxisConverter))]
	public class AdditionalAxis : XYAxisStyle
	{
		/// <summary>
		/// Data-space rectangle from SetDataBound; its edges give the label scale range and the
		/// offset used by MapValue, and its width or height sets XUnitScale.
		/// </summary>
		private RectangleF dataBound;
		private AxisLabelTypes labelType;
		private StringLabelTypes stringLabelType;
		/// <summary>
		///輸出字串
		/// </summary>
		private string[] stringLabels;

		/// <summary>
		/// Created on first use by the ScaleManager property, so read it through that property
		/// rather than this field.
		/// </summary>
		private ScaleManager scaleManager;
		/// <summary>
		/// Result of the last PreRenderInfo call; the tick-label drawers read its overlap type,
		/// label width and truncated size.
		/// </summary>
		private AxisSpaceInfo spaceInfo;
		/// <summary>
		/// Screen rectangle reserved for this axis; DrawAxis, DrawTickMark, GetTitleBound and the
		/// tick-label drawers all place their output on its edges.
		/// </summary>
		private RectangleF bound;
		/// <summary>
		/// StartDateTime, CustomTimeSpan and DateTimeIncrease are handed to the date-time label
		/// builder only when LabelType is DateTimeLabel.
		/// </summary>
		private DateTime startDateTime;
		private TimeSpan timeSpan;
		private DefaultDateTimeIncrease dateTimeIncrease;
		/// <summary>
		/// Get the Mapping Factor.
		/// </summary>
		private double xUnitScale;

		/// <summary>
		/// Start and stop of the log scale range, taken from GenerateLabel's outputs in
		/// PreRenderInfo only when the scale type is Log; MapValue's log path maps against them.
		/// </summary>
		private double logMin;
		private double logMax;

		/// <summary>
		/// Starts as a vertical value axis with day increments; XUnitScale starts at 1 so that
		/// MapValue's 1 / XUnitScale has a nonzero divisor before SetDataBound runs.
		/// </summary>
		public AdditionalAxis()
		{
			this.stringLabelType = StringLabelTypes.Default;
			this.xUnitScale = 1;
			this.AxisType = AxisTypes.Vertical;
			labelType = AxisLabelTypes.ValueLabel;
			this.dateTimeIncrease = Valdezo.Glib.Axis.Label.DefaultDateTimeIncrease.Days;
		}

		/// <summary>
		/// The start date and time that used to auto increment in the axis label(DateTime LabelType Only)
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("The start date and time that used to auto increment in the axis label(DateTime LabelType Only)."),
		Category("Scale"),
		]
		public virtual DateTime StartDateTime
		{
			get{
				return this.startDateTime;
			}set{
				// The style-changed notice is raised only on a real change, so reassigning the
				// current value causes no redraw request.
				if(startDateTime != value){
					startDateTime = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// The value that represent the value used to increasing with StartDateTime Property(DateTime LabelType Only).
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("The value that represent the value used to increasing with StartDateTime Property(DateTime LabelType Only)."),
		Category("Scale"),
		DefaultValueAttribute(DefaultDateTimeIncrease.Days),
		]
		public virtual DefaultDateTimeIncrease DateTimeIncrease{
			get{
				return this.dateTimeIncrease;
			}set{
				// Same change-only notification rule as StartDateTime.
				if(this.dateTimeIncrease != value){
					dateTimeIncrease = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// Determines the TimeSpan struct that used for custom increase interval(DateTime LabelType Only).
		/// </summary>
		/// 
		[DefaultValue(typeof(TimeSpan), "00:00:00"),
		Description("Determines the TimeSpan struct that used for custom increase interval(DateTime LabelType Only)."),
		Category("Scale"),
		NotifyParentProperty(true),
		]
		public virtual TimeSpan CustomTimeSpan
		{
			get{ 
				// A zero span is the designer default shown by the DefaultValue attribute above.
				return this.timeSpan; 
			}
			set{ 
				// Same change-only notification rule as StartDateTime.
				if(this.timeSpan != value){
					timeSpan = value;
					OnStyleChanged(EventArgs.Empty);
				} 
			}
		}

		/// <summary>
		/// The name of the axis.
		/// </summary>
		[
		NotifyParentProperty(true),
		ReadOnly(false),
		Description("The name of the axis."),
		]
		public override string Name
		{
			get
			{
				// Reads and writes go straight to the base; the override only adds the attributes
				// above.
				return base.Name;
			}
			set
			{
				base.Name = value;
			}
		}

		/// <summary>
		/// The type of the axis.
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("The type of the axis."),
		ReadOnly(false),
		]
		public override AxisTypes AxisType
		{
			get
			{
				// Reads and writes go straight to the base; the override only attaches the
				// designer attributes.
				return base.AxisType;
			}
			set
			{
				base.AxisType = value;
			}
		}
		
		/// <summary>
		/// Specifies that this axis inverted or not.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public override bool Inverted
		{
			get
			{
				// This class always reports false and ignores assignments, so the interlace code
				// below takes its non-inverted branch unless a subclass overrides this again.
				return false;
			}
			set
			{
				//always not be inverted.
			}
		}


		[
		DefaultValue(AxisLabelTypes.ValueLabel),
		NotifyParentProperty(true),
		Category("Appearance"),
		Description("The additional axis label type."),
		]
		public AxisLabelTypes LabelType{
			get{ 
				return this.labelType; 
			}set{ 
				// Changing the label type changes which builder GenerateLabel uses and how
				// MapValue treats values, hence the style notice.
				if(this.labelType != value){
					labelType = value; 
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Get the Mapping Factor.
		/// </summary>
		internal double XUnitScale{
			get{ 
				// Data units per pixel, set by SetDataBound and OnScaleChanged; MapValue uses its
				// inverse as a one-pixel offset and the label builders receive it as given.
				return this.xUnitScale; 
			}set{ 
				this.xUnitScale = value; 
			}
		}

		/// <summary>
		/// XAxis specify the label String
		/// </summary>
		internal string[] StringLabels
		{
			get{
				// Only used by GenerateLabel when StringLabelType is not Default and this array
				// holds at least one entry.
				return this.stringLabels;
			}set{
				this.stringLabels = value;
			}
		}

		internal StringLabelTypes StringLabelType{
			get{ 
				// While this stays Default, StringLabels is ignored even if filled.
				return this.stringLabelType; 
			}set{ 
				this.stringLabelType = value; 
			}
		}


		#region SpaceInformation
		/// <summary>
		/// Get the space information of this axis.
		/// </summary>
		internal AxisSpaceInfo SpaceInfo
		{
			get{ 
				return this.spaceInfo; 
			}set{ 
				// The stored value is replaced only when Equals reports a difference.
				if(!this.spaceInfo.Equals(value)){
					spaceInfo = value; 
				}
			}
		}

		/// <summary>
		/// Maps AxisType and Position to the side the axis sits on; for example a horizontal axis
		/// at Near is Bottom and a vertical axis at Far is Right, while any other position gives
		/// VerticalInside for horizontal axes and HorizontalInside for vertical ones.
		/// </summary>
		protected virtual AxisSide Side
		{
			get
			{
				bool b = AxisType == AxisTypes.Horizontal;
				AxisPosition p = this.Position;
				if(b)
				{
					switch(p)
					{
						case AxisPosition.Near:
							return AxisSide.Bottom;
						case AxisPosition.Far:
							return AxisSide.Top;
						default:
							return AxisSide.VerticalInside;
					}
				}

				switch(p)
				{
					case AxisPosition.Near:
						return AxisSide.Left;
					case AxisPosition.Far:
						return AxisSide.Right;
					default:
						return AxisSide.HorizontalInside;
				}
			}
		}

		/// <summary>
		/// Assigned from outside this class; nothing here computes it.
		/// </summary>
		internal RectangleF Bound{
			get{ 
				return this.bound; 
			}set{ 
				this.bound = value; 
			}
		}
		#endregion

		/// <summary>
		/// Stores the data rectangle and derives XUnitScale from the Max/Min span over its width
		/// (horizontal) or height (vertical); for example Max 100, Min 0 and width 400 give 0.25
		/// data units per pixel. A zero width or height leaves XUnitScale at its previous value.
		/// </summary>
		public void SetDataBound(RectangleF dataBound)
		{
            MDebug.Log(" (AdditionalAxis) SetDataBound: " + dataBound);
			//xunit表示實際多少數據
			this.dataBound = dataBound;
			if(AxisType == AxisTypes.Horizontal)
			{
				if(this.dataBound.Width != 0)
				{
					this.XUnitScale = ((double)(Max - Min)) / this.dataBound.Width;
				}
			}
			else
			{
				if(this.dataBound.Height != 0)
				{
					this.XUnitScale = ((double)(Max - Min)) / this.dataBound.Height;
				}
			}
		}

		/// <summary>
		/// Lazily creates one ScaleManager and reuses it for every scale calculation and overlap
		/// check in this axis.
		/// </summary>
		private ScaleManager ScaleManager{
			get{
				if(scaleManager == null)
				{
					scaleManager = new Valdezo.Glib.Axis.ScaleManager();
				}
				return scaleManager;
			}
		}

		/// <summary>
		/// Map the data to the view. 
		/// </summary>
		public double MapValue(double value){
            MDebug.Log(" (AdditionalAxis) MapValue LogMax : Min : " + logMax + " : " + logMin + " Value : " + value);
			// Linear passes the value on unchanged and Log defers to the log step below; any other
			// scale type maps linearly into dataBound, for example Min 0, Max 100, width 400 and X
			// 50 send 25 to 25 / 100 * 400 + 50 = 150.
			switch(ScaleType){
				case AxisScaleTypes.Linear :
					value = value;
					break;
				case AxisScaleTypes.Log :
					break;
				default:
					if(AxisType == AxisTypes.Horizontal){
						value = ((double)(value - (double)Min)) / (double)(Max - Min) * this.dataBound.Width + this.dataBound.X;
					}else{
						value = ((double)(value - (double)Min)) / (double)(Max - Min) * this.dataBound.Height + this.dataBound.Y;
					}
					break;
			}

			// Value labels return the value directly unless the scale is Log; other label types
			// fall to the offset branch below.
			if(this.LabelType == AxisLabelTypes.ValueLabel)
			{
				if(this.ScaleType != AxisScaleTypes.Log)
				{
					return value;
				}

				//需要計算logbase
				double pos = GetLogValue(value);
				if(this.AxisType == AxisTypes.Horizontal)
				{
					pos = ((double)(pos - logMin)) / (logMax - logMin) * this.dataBound.Width + this.dataBound.X;
				}
				else
				{
					pos = ((double)(pos - logMin)) / (logMax - logMin) * this.dataBound.Height + this.dataBound.Y;
				}

				return pos;
			}
			else
			{
				// With FitBorder the value is returned as is; otherwise it is shifted by one
				// pixel's worth of data, for example XUnitScale 0.25 adds 4.
				if(this.FitBorder)
				{
					return value;
				}
				else
				{
					return value + 1 / this.XUnitScale;
				}
			}
		}

		/// <summary>
		/// Returns the logarithm of input in Logbase; for example base 10 and input 1000 give 3.
		/// Bases 0 and 1 throw, input at or below zero returns 0 (the same as input 1), and an
		/// infinite or NaN result throws.
		/// </summary>
		private double GetLogValue(double input){
			if(Logbase == 0 || Logbase == 1){
				throw new ArithmeticException("Can't calculate logbase equal 0 or 1");
			}

			if(input <= 0){
				return 0;
			}

			double lv = 0;
            lv = Math.Log(input , (double)Logbase);
			if(double.IsInfinity(lv) || double.IsNaN(lv)){
				throw new ArithmeticException ( "The data value can't convert to logbase value." );
			}
			return lv;
		}

		/// <summary>
		/// Runs with test set to true, so the range outputs stay zero and are discarded; the
		/// drawing methods use this overload because they only need the labels.
		/// </summary>
		protected label.AxisLabels GenerateLabel(){
			double outMax;
			double outMin;
			return this.GenerateLabel(true , out outMax , out outMin);
		}

		/// <summary>
		/// Builds the labels for the current settings; when test is false, outMin and outMax also
		/// report the range the scale settled on, which PreRenderInfo needs for log scales.
		/// </summary>
		protected label.AxisLabels GenerateLabel(bool test , out double outMax , out double outMin)
		{
			ScaleInfo info = null;
			outMin = 0;
			outMax = 0;

			double max = 0;
			double min = 0;
			// The default or linear scale takes its range from the dataBound edges along the axis
			// direction; otherwise the Max and Min properties set the range.
			if(this.DefaultScale || this.ScaleType == AxisScaleTypes.Linear)
			{
				if(this.AxisType == AxisTypes.Horizontal)
				{
					max = this.dataBound.Right;
					min = this.dataBound.Left;
				}
				else
				{
					max = this.dataBound.Bottom;
					min = this.dataBound.Top;
				}
			}
			else
			{
				max = (double)Max;
				min = (double)Min;
			}

			// The resulting scale info (start, stop, step) is shared by whichever label builder is
			// chosen below.
			info = ScaleManager.CalculateScale(this.labelType , this.ScaleType , max , min , this.StepScale , 
				this.Logbase , this.FitBorder);

		
			//Using CustomLabel
			Valdezo.Glib.Axis.Label.AxisLabels labels = null;
			// Custom labels take priority over string labels, and both take priority over the
			// label-type builders.
			if(this.CustomLabel.Visible)
			{
				labels = new Valdezo.Glib.Axis.Label.CustomLabelBuilder(info , this , this.CustomLabel.Items,
					this.dataBound , this.FitBorder, this.XUnitScale).GetInstance();
				if(!test)
				{
					outMax = info.Stop;
					outMin = info.Start;
				}
			}
			else if(this.StringLabelType != StringLabelTypes.Default &&
				this.StringLabels != null && this.StringLabels.Length > 0)
			{
				labels = new StringLabelBuilder(info , this , this.StringLabels , this.dataBound , this.FitBorder).GetInstance();
				if(!test)
				{
					outMax = info.Stop;
					outMin = info.Start;
				}
			}
			else
			{
				// A LabelType not listed here leaves labels null, which every caller treats as
				// nothing to draw.
				switch(this.LabelType)
				{
					case AxisLabelTypes.NumericLabel :
					case AxisLabelTypes.ValueLabel:
						// For log scales the reported range goes through Log2Power, with the start
						// and stop using different final flags, so outMin and outMax are not the
						// raw info.Start and info.Stop.
						if(this.ScaleType == AxisScaleTypes.Log)
						{

							AxisLabelBuilder builder = new Valdezo.Glib.Axis.Label.LogarithmLabelBuilder(info , this ,
								this.dataBound , this.XUnitScale);
							labels = builder.GetInstance();
							if(!test)
							{
								outMin = ScaleManager.Log2Power(Logbase , info.Start , false);
								outMax = ScaleManager.Log2Power(Logbase , info.Stop , true);
							}
						}
						else
						{
							labels = new NumbericLabelBuilder(info , this , this.dataBound , this.xUnitScale).GetInstance();
							if(!test)
							{
								outMax = info.Stop;
								outMin = info.Start;
							}
						}
						break;
					case AxisLabelTypes.DateTimeLabel :
						// Date-time labels count forward from StartDateTime, stepping by
						// DateTimeIncrease or CustomTimeSpan inside the builder.
						info.AutoIncrease = true;

						if(!this.startDateTime.Equals(null))
						{
							info.InitValue = this.StartDateTime;
						}

						labels = new DateTimeLabelBuilder(info , this , this.dataBound , this.XUnitScale , 
							this.DateTimeIncrease , this.CustomTimeSpan).GetInstance();
						
						if(!test)
						{
							outMax = info.Stop;
							outMin = info.Start;
						}
						break;
				}
			}
			return labels;
		}


            #region Draw
        /// <summary>
        /// Returns how far tick marks reach outward from the axis line: Outside counts the full
        /// width, Cross half, Inside and None nothing; the larger of major and minor wins, plus a
        /// 2-pixel gap when nonzero. For example major Outside 6 and minor Cross 4 give max(6, 2) +
        /// 2 = 8.
        /// </summary>
        private double MaxTickMarkWidth()
        {
            double mcWidth = 0f;
            double miWidth = 0f;

            if (this.MajorTickMark == TickMark.Outside)
            {
                mcWidth = this.MajorTickMarkWidth;
            }
            else if (this.MajorTickMark == TickMark.Cross)
            {
                mcWidth = this.MajorTickMarkWidth / 2f;
            }

            if (this.MinorTickMark == TickMark.Outside)
            {
                miWidth = this.MinorTickMarkWidth;
            }
            else if (this.MinorTickMark == TickMark.Cross)
            {
                miWidth = this.MinorTickMarkWidth / 2f;
            }

            double tickMarkWidth = Math.Max(mcWidth, miWidth);
            if (tickMarkWidth != 0)
            {
                tickMarkWidth += 2;
            }
            return tickMarkWidth;
        }

        #region PreRenderInfo
        /// <summary>
        /// Measures the axis band depth across the axis direction (label size, overlap handling,
        /// tick reach and title) and stores it as SpaceInfo, which both this method's caller and
        /// the tick-label drawers use.
        /// </summary>
        public virtual AxisSpaceInfo PreRenderInfo(Plot plot, Graphics g, RectangleF testBound)
        {
            MDebug.Log(" (AdditionalAxis) PreRenderInfo ");
            bool isHorizontal = AxisType == AxisTypes.Horizontal;
            bool hasTitle = false;
            AutoLabelTypes overlappedType = AutoLabelTypes.NotOverlapped;
            SizeF truncatedSize = SizeF.Empty;
            SizeF sizeString = SizeF.Empty;
            float height = 0f;
            double tickMarkWidth = MaxTickMarkWidth();
            string longString = string.Empty;

            double logMax;
            double logMin;
            // test is false here so the outputs carry the scale range; they become the
            // logMin/logMax fields on log scales.
            AxisLabels labels = GenerateLabel(false, out logMax, out logMin);
            double titleWidth = 0d;
            // With no labels the band holds only tick reach and title, and the longest string
            // stays empty.
            if (labels != null)
            {
                longString = labels.GetMaxString(this.LabelFormat);
                float lableAngle = this.LabelStyle.LabelAngle;
                sizeString = Graphics2D.GetCircleStringSize(g, longString, this.LabelStyle.LabelFont, lableAngle);
                height = sizeString.Height;
                // Horizontal axes grow by label height and vertical ones by label width, both
                // measured at the configured label angle.
                if (isHorizontal)
                {
                    titleWidth = sizeString.Height;
                }
                else
                {
                    titleWidth = sizeString.Width;
                }

                if (this.LabelStyle.Staggered)
                {
                    // A manually staggered layout puts labels on two rows or columns, so the depth
                    // doubles.
                    titleWidth *= 2;
                }

                // Overlap detection only runs for non-log scales; log scales keep NotOverlapped
                // and instead store the log range that MapValue needs.
                if (!this.ScaleType.Equals(AxisScaleTypes.Log))
                {
                    if (isHorizontal)
                    {
                        // Only the horizontal check fills truncatedSize, so the truncated branches
                        // below have real sizes only for horizontal axes.
                        overlappedType = this.ScaleManager.DetectedHorizontalOverlap(plot, g, labels, this.LabelFormat, this.LabelStyle, ref truncatedSize);
                    }
                    else
                    {
                        overlappedType = this.ScaleManager.DetectedVerticalOverlap(plot, g, labels, this.LabelFormat, this.LabelStyle);
                    }
                }
                else
                {
                    this.logMin = logMin;
                    this.logMax = logMax;
                }

                // The overlap type adjusts the depth; for example Staggered with a 12-pixel label
                // gives 24, and 48 if LabelStyle.Staggered already doubled it.
                if (overlappedType == AutoLabelTypes.Staggered)
                {
                    titleWidth *= 2;
                }
                else if (overlappedType == AutoLabelTypes.Rotate45)
                {
                    if (isHorizontal)
                    {
                        // Both branches measure the longest string at 45 degrees, keeping its
                        // height for horizontal axes and its width for vertical ones.
                        SizeF rSize = Graphics2D.GetCircleStringSize(g, longString, this.LabelStyle.LabelFont, 45);
                        titleWidth = rSize.Height;
                    }
                    else
                    {
                        SizeF rSize = Graphics2D.GetCircleStringSize(g, longString, this.LabelStyle.LabelFont, 45);
                        titleWidth = rSize.Width;
                    }
                }
                else if (overlappedType == AutoLabelTypes.Rotate90)
                {
                    // Labels turned 90 degrees use the string's width as both label height and
                    // band depth.
                    height = sizeString.Width;
                    titleWidth = sizeString.Width;
                }
                else if (overlappedType == AutoLabelTypes.StaggeredRotate90)
                {
                    // Measured unrotated, so the width becomes the rotated height, and two
                    // staggered rows double it.
                    SizeF rSize = g.MeasureString(longString, this.LabelStyle.LabelFont);
                    height = rSize.Width;
                    titleWidth = height * 2;
                }
                else if (overlappedType == AutoLabelTypes.Truncated)
                {
                    // Truncated labels are one row of the truncated height; TruncatedStaggered
                    // doubles it for two rows.
                    titleWidth = truncatedSize.Height;
                    height = truncatedSize.Height;
                }
                else if (overlappedType == AutoLabelTypes.TruncatedStaggered)
                {
                    titleWidth = truncatedSize.Height * 2;
                    height = truncatedSize.Height;
                }
            }

            // Tick reach is always added; a visible title adds its text height plus 4 pixels of
            // spacing.
            titleWidth += tickMarkWidth;
            if (this.TitleStyle.Visible)
            {
                hasTitle = true;
                titleWidth += g.MeasureString(this.TitleStyle.Text, this.TitleStyle.Font).Height + 4;
            }

            // Horizontal axes record the label height and truncated size; vertical axes record the
            // longest label's width and no truncated size.
            if (isHorizontal)
            {
                this.SpaceInfo = new AxisSpaceInfo((float)titleWidth, height, longString, hasTitle, this.Side, overlappedType, truncatedSize);
            }
            else
            {
                this.SpaceInfo = new AxisSpaceInfo((float)titleWidth, sizeString.Width, longString, hasTitle, this.Side, overlappedType);
            }

            return this.SpaceInfo;
        }

        #endregion

        /// <summary>
        /// Only the axis line and title are drawn here; tick marks, labels and grids come from
        /// DrawTickMarkLabel and the grid methods.
        /// </summary>
        public void Draw(Graphics g)
        {
            if (!this.Visible)
            {
                return;
            }

            //Draw Axis line
            DrawAxis(g);
            DrawAxisTitle(g);
        }

        #region DrawAxis
        /// <summary>
        /// Draws the axis line along the edge of Bound that faces the plot: the top edge for Bottom
        /// and VerticalInside, the bottom edge for Top, the right edge for Left, and the left edge
        /// for Right and HorizontalInside. A transparent axis color skips drawing entirely.
        /// </summary>
        public void DrawAxis(Graphics g){
			if(Color == Color.Transparent){
				return;
			}

			AxisSide side = this.Side;
			Color c = Color;
			Pen p = new Pen(c);
			p.Width = this.Thickness;
			p.StartCap = this.StartCapStyle;
			p.EndCap = this.EndCapStyle;
			p.DashStyle = this.DashStyle;
			PointF p1 = PointF.Empty;
			PointF p2 = PointF.Empty;
			// The graphics container keeps this drawing's state apart from the caller's and is
			// closed before the pen is released.
			System.Drawing.Drawing2D.GraphicsContainer container = g.BeginContainer();
			switch(side)
			{
				case AxisSide.Bottom:
					p1 = Bound.Location;
					p2 = new PointF(Bound.Right , p1.Y);
					break;
				case AxisSide.VerticalInside:
					p1 = Bound.Location;
					p2 = new PointF(Bound.Right , p1.Y);
					break;
				case AxisSide.Top:
					p1 = new PointF(Bound.Left , Bound.Bottom);
					p2 = new PointF(Bound.Right , p1.Y);
					break;
				case AxisSide.Left:
					p1 = new PointF(Bound.Right , Bound.Top);
					p2 = new PointF(p1.X , Bound.Bottom);
					break;
				case AxisSide.Right:
					p1 = new PointF(Bound.Left , Bound.Top);
					p2 = new PointF(p1.X , Bound.Bottom);
					break;
				case AxisSide.HorizontalInside:
					p1 = new PointF(Bound.Left , Bound.Top);
					p2 = new PointF(p1.X , Bound.Bottom);
					break;
			}
			// A zero-length segment is skipped.
			if(!p1.Equals(p2))
			{
				g.DrawLine(p , p1 , p2);
			}
			g.EndContainer(container);
			p.Dispose();
		}
		#endregion
		
		#region DrawGrid
		/// <summary>
		/// Draws minor grid lines between each pair of neighbouring major labels after sorting them
		/// by value, spanning the whole viewport across the axis. labels is sorted in place, so the
		/// caller's list order changes too.
		/// </summary>
		private void DrawMinorGrid(Valdezo.Glib.Drawing.Plot plot , Graphics g , AxisLabels labels)
		{
			if(labels == null || !this.MinorGrid.Visible)
			{
				return;
			}

			//Get Color contain alpha
			Color color = Color.FromArgb((int)MinorGrid.Alpha , MinorGrid.Color);
			Pen p = new Pen(color , MinorGrid.Thickness);
			p.DashStyle = this.MinorGrid.DashStyle;

			bool horizontalAxis = this.AxisType == AxisTypes.Horizontal;
			
			GridScaleType gscaleType = this.MinorGrid.ScaleType;
			float gsetp = (float)MinorGrid.StepScale;
			float pos = 0;
			// In Percent mode the step is a share of each label gap, so a step of 100 or more
			// would never fall inside a gap and nothing is drawn.
			if(gscaleType == GridScaleType.Percent && gsetp >= 100){
				p.Dispose();
				return;
			}
			PointF p1 = Point.Empty;
			PointF p2 = Point.Empty;
			
			labels.SortbyValue();

			if(horizontalAxis)
			{
				// ScaleValue steps are in data units and become pixels through the difference of
				// two World2Screen results; any other scale type uses the step as a pixel distance
				// as given.
				if(gscaleType == GridScaleType.ScaleValue)
				{
					Point c0 = plot.World2Screen(gsetp , 0);
					gsetp = c0.X - plot.World2Screen(0 , 0).X;
				}
				// A step that is zero or negative after conversion would never advance the loops
				// below, so drawing stops here.
				if(gsetp <= 0){
					p.Dispose();
					return;
				}

				p1.Y = plot.ViewportBound.Top;
				p2.Y = plot.ViewportBound.Bottom;
				for(int i = 0; i < labels.Count - 1 ; i ++)
				{
					PointF loc = (PointF)plot.World2Screen(labels[i].Location);
					PointF loc2 = (PointF)plot.World2Screen(labels[i + 1].Location);

					// For example labels at x 100 and 200 with a 25 percent step give lines at
					// 125, 150 and 175.
					if(gscaleType == GridScaleType.Percent){
						pos = gsetp;
						while(pos < 100)
						{
							float x = loc.X + (float)Math.Abs(loc.X - loc2.X) * pos * 0.01f;
							p1.X = p2.X = x;

							g.DrawLine(p , p1 , p2);
							pos += gsetp;
						}
					}else{
						// Pixel steps start one step right of the label and stop before the next
						// label, so no minor line lands on a major one.
						pos = loc.X + gsetp;
						while(pos < loc2.X)
						{
							p1.X = p2.X = pos;
							g.DrawLine(p , p1 , p2);
							pos += gsetp;
						}
					}
				}
			}
			else
			{
				// Screen Y differences are taken as absolute values so the step stays positive.
				if(gscaleType == GridScaleType.ScaleValue)
				{
					Point c0 = plot.World2Screen(0 , gsetp);
					gsetp = Math.Abs(c0.Y - plot.World2Screen(0 , 0).Y);
				}
				if(gsetp <= 0){
					p.Dispose();
					return;
				}
				p1.X = (float)plot.ViewportBound.Left;
				p2.X = (float)plot.ViewportBound.Right;
				for(int i = 0; i < labels.Count - 1 ; i ++)
				{
					PointF loc = (PointF)plot.World2Screen(labels[i].Location);
					PointF loc2 = (PointF)plot.World2Screen(labels[i+1].Location);
					if(gscaleType == GridScaleType.Percent)
					{
						pos = gsetp;
						while(pos < 100)
						{
							// Vertical gaps are walked upward from the lower label by subtracting
							// from Y.
							float y = loc.Y - (float)Math.Abs(loc.Y - loc2.Y) * pos * 0.01f;
							p1.Y = p2.Y = y;

							g.DrawLine(p , p1 , p2);
							pos += gsetp;
						}
					}else{
						// Pixel steps move upward from each label and stop before reaching the
						// next label.
						pos = loc.Y - gsetp;
						while(pos > loc2.Y)
						{
							p1.Y = p2.Y = pos;
							g.DrawLine(p , p1 , p2);
							pos -= gsetp;
						}
					}
				}
			}
			p.Dispose();
		}

		/// <summary>
		/// 繪出區格線
		/// </summary>
		/// <param name="plot"></param>
		/// <param name="g"></param>
		public void DrawMajorGrid(Valdezo.Glib.Drawing.Plot plot , Graphics g)
		{
			// Draws a full-viewport line at each label; in Interlaced mode it also fills every
			// other gap with the alternate color, then adds minor grid lines on the same labels.
			if(!this.MajorGrid.Visible)
			{
				return;
			}

			AxisLabels labels = this.GenerateLabel();
			if(labels == null)
			{
				return;
			}

			//Get Color contain alpha
			Color color = Color.FromArgb((int)MajorGrid.Alpha , MajorGrid.Color);
			Pen p = new System.Drawing.Pen(color , MajorGrid.Thickness);
			p.DashStyle = MajorGrid.DashStyle;
			
			bool horizontalAxis = this.AxisType == AxisTypes.Horizontal;

			//Data point 1 and point 2 for one line
			PointF pd1 = Point.Empty;
			PointF pd2 = Point.Empty;
            if (horizontalAxis)
            {
                pd1.Y = plot.ViewportBound.Top;
                pd2.Y = plot.ViewportBound.Bottom;
                if (!this.Interlaced)
                {
                    // Plain mode draws lines in label order without sorting.
                    for (int i = 0; i < labels.Count; i++)
                    {
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);
                        pd1.X = pd2.X = loc.X;
                        g.DrawLine(p, pd1, pd2);
                    }
                }
                else
                {
                    float prevPos = 0;
                    Color alterColor = Color.FromArgb((int)MajorGrid.Alpha, this.AlternateColor);
                    SolidBrush alterBrush = new SolidBrush(alterColor);
                    // Sorting is needed so each band spans two neighbouring labels.
                    labels.SortbyValue();
                    for (int i = 0; i < labels.Count; i++)
                    {
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);
                        pd1.X = pd2.X = loc.X;
                        // Bands fill the gap ending at each even index from 2 upward; for example
                        // labels at x 100, 200, 300 and 400 give one band from 200 to 300.
                        if (i != 0 && i % 2 == 0)
                        {
                            g.FillRectangle(alterBrush, RectangleF.FromLTRB(Math.Min(prevPos, pd1.X), pd1.Y, Math.Max(prevPos, pd1.X), pd2.Y));
                        }
                        g.DrawLine(p, pd1, pd2);
                        prevPos = pd1.X;
                    }

                    // With an even label count the bands leave the outer gaps unfilled, so the
                    // strips from the viewport's left edge to the first label and from the last
                    // label to the right edge are filled; with 4 labels at 100 to 400 that means
                    // left edge to 100 and 400 to right edge.
                    if (labels.Count % 2 == 0 && labels.Count > 1)
                    {
                        PointF loc, loc2;
                        if (this.Inverted)
                        {
                            loc = (PointF)plot.World2Screen(labels[labels.Count - 1].Location);
                            loc2 = (PointF)plot.World2Screen(labels[0].Location);
                        }
                        else
                        {
                            loc = (PointF)plot.World2Screen(labels[0].Location);
                            loc2 = (PointF)plot.World2Screen(labels[labels.Count - 1].Location);
                        }
                        //The bound for diff
                        if (loc.X > plot.ViewportBound.Left)
                        {
                            int bleft = plot.ViewportBound.Left;
                            g.FillRectangle(alterBrush, RectangleF.FromLTRB(Math.Min(loc.X, bleft), pd1.Y, Math.Max(loc.X, bleft), pd2.Y));
                        }
                        if (loc2.X < plot.ViewportBound.Right)
                        {
                            int bright = plot.ViewportBound.Right;
                            g.FillRectangle(alterBrush, RectangleF.FromLTRB(Math.Min(loc2.X, bright), pd1.Y, Math.Max(loc2.X, bright), pd2.Y));
                        }
                    }

                    alterBrush.Dispose();
                }
            }
            else
            {
                pd1.X = plot.ViewportBound.Left;
                pd2.X = plot.ViewportBound.Right;

                // The vertical branch mirrors the horizontal one, with lines spanning the viewport
                // width and bands between Y positions.
                if (!this.Interlaced)
                {
                    for (int i = 0; i < labels.Count; i++)
                    {
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);
                        pd1.Y = pd2.Y = loc.Y;
                        g.DrawLine(p, pd1, pd2);
                    }
                }
                else
                {
                    float prevPos = 0;
                    Color alterColor = Color.FromArgb((int)MajorGrid.Alpha, this.AlternateColor);
                    SolidBrush alterBrush = new SolidBrush(alterColor);
                    labels.SortbyValue();
                    for (int i = 0; i < labels.Count; i++)
                    {
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);
                        pd1.Y = pd2.Y = loc.Y;
                        if (i != 0 && i % 2 == 0)
                        {
                            g.FillRectangle(alterBrush, RectangleF.FromLTRB(pd1.X, Math.Min(pd1.Y , prevPos), pd2.X, Math.Max(pd1.Y , prevPos)));
                        }
                        g.DrawLine(p, pd1, pd2);
                        prevPos = pd1.Y;
                    }

                    if (labels.Count % 2 == 0 && labels.Count > 1)
                    {
                        PointF loc, loc2;
                        if (this.Inverted)
                        {
                            loc = (PointF)plot.World2Screen(labels[labels.Count-1].Location);
                            loc2 = (PointF)plot.World2Screen(labels[0].Location);
                        }
                        else
                        {
                            loc = (PointF)plot.World2Screen(labels[0].Location);
                            loc2 = (PointF)plot.World2Screen(labels[labels.Count-1].Location);
                        }
                        //The bound for diff
                        if (loc.Y< plot.ViewportBound.Bottom)
                        {
                            int bbottom = plot.ViewportBound.Bottom;
                            g.FillRectangle(alterBrush, RectangleF.FromLTRB(pd1.X, Math.Min(loc.Y, bbottom), pd2.X, Math.Max(loc.Y, bbottom)));
                        }
                        if (loc2.Y > plot.ViewportBound.Top)
                        {
                            int btop = plot.ViewportBound.Top;
                            g.FillRectangle(alterBrush, RectangleF.FromLTRB(pd1.X, Math.Min(loc2.Y, btop) , pd2.X, Math.Max(loc2.Y, btop)));
                        }
                    }

                    alterBrush.Dispose();
                }
            }
			// The major pen is released before the minor grid, which makes its own pen.
			p.Dispose();

			//繪出細區格線
			DrawMinorGrid(plot , g , labels);
		}
		#endregion
		#region DrawTickMarkLabel
		/// <summary>
		/// Regenerates and sorts the labels, then sends them to the drawer for the current Side;
		/// HorizontalInside shares the right-side drawer and VerticalInside the bottom-side one. A
		/// transparent label color skips tick marks as well as text, but the title is still drawn.
		/// </summary>
		public void DrawTickMarkLabel(Valdezo.Glib.Drawing.Plot ploter , Graphics g)
		{
			if(!this.Visible)
			{
				return;
			}

			AxisLabels labels = this.GenerateLabel();
			if(labels != null && this.LabelStyle.LabelColor != Color.Transparent)
			{
				AxisSide axisSide = Side;
				labels.SortbyValue();
				switch(axisSide)
				{
					case AxisSide.Left :
						DrawLeftSideTickMarkLabel(ploter , g , labels , AxisSide.Left );
						break;
					case AxisSide.Right :
					case AxisSide.HorizontalInside :
						DrawRightSideTickMarkLabel(ploter , g , labels , axisSide);
						break;
					case AxisSide.Bottom :
					case AxisSide.VerticalInside :
						DrawBottomSideTickMarkLabel(ploter , g , labels , axisSide);
						break;
					case AxisSide.Top :
						DrawTopSideTickMarkLabel(ploter , g , labels , AxisSide.Top);
						break;
				}
			}
			DrawAxisTitle(g);
		}

		/// <summary>
		/// For each label, draws its tick mark and places the text right-aligned so it ends left of
		/// Bound.Right by the tick reach; disabled labels keep their tick but get no text.
		/// </summary>
		protected virtual void DrawLeftSideTickMarkLabel(Valdezo.Glib.Drawing.Plot plot , Graphics g , 
			AxisLabels labels , AxisSide side)
		{
			if(labels == null)
			{
				return;
			}

			Font font = LabelStyle.LabelFont;
			float angle = LabelStyle.LabelAngle;
			bool flipText = LabelStyle.FlippedText;
			float tickMarkWidth = (float)MaxTickMarkWidth();
			float x = Bound.Right;
			for(int i = 0; i < labels.Count ; i ++)
			{
				PointF p = (PointF)plot.World2Screen(labels[i].Location);

				DrawTickMark(g , p , Bound , side);

				//繪出刻度記號
				p.X = x - tickMarkWidth;

				// Staggered layouts move even-indexed labels farther left by SpaceInfo.LabelWidth,
				// so neighbours sit in two columns.
				if(this.SpaceInfo.OverlappedType == AutoLabelTypes.Staggered || 
					this.LabelStyle.Staggered)
				{
					if(i % 2 == 0)
					{
                        p.X -= this.SpaceInfo.LabelWidth;
					}
				}

				if(labels[i].Enable){
					Graphics2D.DrawCircleString(g , p , this.SpaceInfo.TruncatedSize , labels[i].ToString(this.LabelFormat) , font ,
						LabelStyle.LabelColor , angle , flipText , StringAlignment.Far , StringAlignment.Center);
				}
			}
		}

		/// <summary>
		/// Mirror of the left-side drawer: text starts right of Bound.Left by the tick reach and is
		/// left-aligned.
		/// </summary>
		protected virtual void DrawRightSideTickMarkLabel(Valdezo.Glib.Drawing.Plot plot , 
			Graphics g , AxisLabels labels , AxisSide side)
		{
			if(labels == null)
			{
				return;
			}

			Font font = LabelStyle.LabelFont;
			float angle = LabelStyle.LabelAngle;
			bool flipText = LabelStyle.FlippedText;

			float tickMarkWidth = (float)MaxTickMarkWidth();
			float x = Bound.Left;
			for(int i = 0; i < labels.Count ; i ++)
			{
				PointF p = (PointF)plot.World2Screen(labels[i].Location);

				DrawTickMark(g , p , Bound , side);

				//繪出刻度記號
				p.X = x + tickMarkWidth;

				// Staggered layouts move even-indexed labels farther right by
				// SpaceInfo.LabelWidth.
				if(this.SpaceInfo.OverlappedType == AutoLabelTypes.Staggered ||
					LabelStyle.Staggered)
				{
					if(i % 2 == 0)
					{
						p.X += this.SpaceInfo.LabelWidth;
					}
				}

				//繪出標記值
				if(labels[i].Enable){
					Graphics2D.DrawCircleString(g , p , this.SpaceInfo.TruncatedSize , labels[i].ToString(this.LabelFormat) , font ,
						LabelStyle.LabelColor , angle , flipText , StringAlignment.Near , StringAlignment.Center);
				}
			}
		}

		/// <summary>
		/// Places each label below Bound.Top by the tick reach; the overlap type from SpaceInfo
		/// chooses the angle and whether even-indexed labels drop by LabelWidth into a second row.
		/// </summary>
		protected virtual void DrawBottomSideTickMarkLabel(Valdezo.Glib.Drawing.Plot plot , Graphics g , 
			AxisLabels labels , AxisSide side)
		{
			if(labels == null)
			{
				return;
			}

			Font font = LabelStyle.LabelFont;
			float angle = LabelStyle.LabelAngle;
			bool flipText = LabelStyle.FlippedText;

			float tickMarkWidth = (float)MaxTickMarkWidth();
			float y = Bound.Top;
			StringAlignment hAlign = StringAlignment.Near;
			StringAlignment vAlign = StringAlignment.Near;
			for(int i = 0; i < labels.Count ; i ++)
			{
				PointF p = (PointF)plot.World2Screen(labels[i].Location);

				DrawTickMark(g , p , Bound , side);

				p.Y = y + tickMarkWidth;

				// The staggered test comes first, so an even-indexed label in a staggered layout
				// skips the angle choices that follow.
				if((this.SpaceInfo.OverlappedType == AutoLabelTypes.Staggered ||
					this.LabelStyle.Staggered) && i % 2 == 0)
				{
					p.Y += this.SpaceInfo.LabelWidth;
				}
				else if(this.SpaceInfo.OverlappedType == AutoLabelTypes.Rotate45)
				{
					angle = 45;
				}
				else if(this.SpaceInfo.OverlappedType == AutoLabelTypes.Rotate90)
				{
					angle = 90;
				}
				else if(this.SpaceInfo.OverlappedType == AutoLabelTypes.StaggeredRotate90)
				{
					angle = 90;
					if(i % 2 == 0)
					{
						p.Y += this.SpaceInfo.LabelWidth;
					}
				}
				else if (this.SpaceInfo.OverlappedType == AutoLabelTypes.Truncated)
				{
					angle = 0;
				}
				else if (this.SpaceInfo.OverlappedType == AutoLabelTypes.TruncatedStaggered)
				{
					angle = 0;
					if(i % 2 == 0)
					{
						p.Y += this.SpaceInfo.LabelWidth;
					}
				}

				//畫轉角度
				if(angle == 0 || angle == 180)
				{	
					hAlign = StringAlignment.Center;
				}
				else
				{
					vAlign = StringAlignment.Center;
				}
				if(labels[i].Enable){
					Graphics2D.DrawCircleString(g , p , this.SpaceInfo.TruncatedSize ,
						labels[i].ToString(LabelFormat) , font , LabelStyle.LabelColor , 
						angle , flipText , hAlign , vAlign);
				}
			}
		}

		/// <summary>
		/// Mirror of the bottom-side drawer above Bound.Bottom: angles become 315 and 270,
		/// even-indexed staggered labels rise rather than drop, and level text is aligned Far
		/// vertically so it sits above its point.
		/// </summary>
		protected virtual void DrawTopSideTickMarkLabel(Valdezo.Glib.Drawing.Plot plot , Graphics g , AxisLabels labels , AxisSide side)
		{
			if(labels == null)
			{
				return;
			}

			Font font = LabelStyle.LabelFont;
			float angle = LabelStyle.LabelAngle;
			bool flipText = LabelStyle.FlippedText;

			float tickMarkWidth = (float)MaxTickMarkWidth();
			float y = Bound.Bottom;
			StringAlignment hAlign = StringAlignment.Near;
			StringAlignment vAlign = StringAlignment.Near;
			for(int i = 0; i < labels.Count ; i ++)
			{
                PointF p = (PointF)plot.World2Screen(labels[i].Location);

				DrawTickMark(g , p , Bound , side);

				p.Y = y - tickMarkWidth;

				if((this.SpaceInfo.OverlappedType == AutoLabelTypes.Staggered||
					this.LabelStyle.Staggered) && i % 2 == 0)
				{
					p.Y -= this.SpaceInfo.LabelWidth;
				}
				else if(this.SpaceInfo.OverlappedType == AutoLabelTypes.Rotate45)
				{
					angle = 315;
				}
				else if(this.SpaceInfo.OverlappedType == AutoLabelTypes.Rotate90)
				{
					angle = 270;
				}
				else if(this.SpaceInfo.OverlappedType == AutoLabelTypes.StaggeredRotate90)
				{
					angle = 270;
					if(i % 2 == 0)
					{
						p.Y -= this.SpaceInfo.LabelWidth;
					}
				}
				else if (this.SpaceInfo.OverlappedType == AutoLabelTypes.Truncated)
				{
					angle = 0;
				}
				else if (this.SpaceInfo.OverlappedType == AutoLabelTypes.TruncatedStaggered)
				{
					angle = 0;
					if(i % 2 == 0)
					{
						p.Y -= this.SpaceInfo.LabelWidth;
					}
				}

				if(angle == 0 || angle == 180)
				{
					hAlign = StringAlignment.Center;
					vAlign = StringAlignment.Far;
				}
				else
				{
					vAlign = StringAlignment.Center;
				}
				if(labels[i].Enable){
					Graphics2D.DrawCircleString(g , p , this.SpaceInfo.TruncatedSize ,
						labels[i].ToString(this.LabelFormat) , font , LabelStyle.LabelColor , angle , flipText , 
						hAlign , vAlign);
				}
			}
		}

		#region DrawTickMark
		/// <summary>
		/// Draws one major tick at a label position against the axis line at the edge of bound;
		/// Inside points toward the plot, Outside away from it, and Cross straddles the line. For
		/// example Bottom, Outside, width 6 and bound.Y 300 give a tick from 300 to 306.
		/// </summary>
		private void DrawTickMark(Graphics g , PointF location , RectangleF bound , AxisSide side)
		{
			if(this.Color == Color.Transparent)
			{
				return;
			}

			Pen p = new Pen(Color);
			p.Alignment = System.Drawing.Drawing2D.PenAlignment.Center;
			PointF p1 = Point.Empty;
			PointF p2 = Point.Empty;

			bool inside = MajorTickMark == TickMark.Inside;
			bool outside = MajorTickMark == TickMark.Outside;
			bool cross = MajorTickMark == TickMark.Cross;

			float width = MajorTickMarkWidth;
			// With no tick mark or a zero width both points stay empty and equal, so the check
			// below draws nothing.
			if(MajorTickMark != TickMark.None && width != 0)
			{
				switch(side)
				{
					case AxisSide.Bottom :
						if(inside)
						{
							p1 = new PointF(location.X , bound.Y - width);
							p2 = new PointF(p1.X , bound.Y);
						}
						else if(outside)
						{
							p1 = new PointF(location.X , bound.Y);
							p2 = new PointF(p1.X , bound.Y + width);
						}
						else if(cross)
						{
							p1 = new PointF(location.X , bound.Y - width / 2);
							p2 = new PointF(p1.X , bound.Y + width / 2);
						}
						break;
					case AxisSide.VerticalInside :
						if(inside)
						{
							p1 = new PointF(location.X , bound.Y - width);
							p2 = new PointF(p1.X , bound.Y);
						}
						else if(outside)
						{
							p1 = new PointF(location.X , bound.Y);
							p2 = new PointF(p1.X , bound.Y + width);
						}
						else if(cross)
						{
							p1 = new PointF(location.X , bound.Y - width / 2);
							p2 = new PointF(p1.X , bound.Y + width / 2);
						}
						break;
					case AxisSide.Top :
						if(inside)
						{
							p1 = new PointF(location.X , bound.Bottom);
							p2 = new PointF(p1.X , bound.Bottom + width);
						}
						else if(outside)
						{
							p1 = new PointF(location.X , bound.Bottom - width);
							p2 = new PointF(p1.X , bound.Bottom);
						}
						else if(cross)
						{
							p1 = new PointF(location.X , bound.Bottom - width / 2);
							p2 = new PointF(p1.X , bound.Bottom + width / 2);
						}
						break;
					case AxisSide.Left :
						if(inside)
						{
							// For a left axis the plot lies to the right, so Inside ticks extend
							// right of bound.Right and Outside ticks extend left.
							p1 = new PointF(bound.Right , location.Y);
							p2 = new PointF(bound.Right + width , location.Y);
						}
						else if(outside)
						{
							p1 = new PointF(bound.Right , location.Y);
							p2 = new PointF(bound.Right - width , location.Y);
						}
						else if(cross)
						{
							p1 = new PointF(bound.Right - width / 2 , location.Y);
							p2 = new PointF(bound.Right + width / 2 , location.Y);
						}
						break;
					case AxisSide.Right :
					case AxisSide.HorizontalInside :
						if(inside)
						{
							// For right and inside-vertical axes the plot lies to the left, so
							// Inside ticks extend left of bound.Left.
							p1 = new PointF(bound.Left , location.Y);
							p2 = new PointF(bound.Left - width , location.Y);
						}
						else if(outside)
						{
							p1 = new PointF(bound.Left , location.Y);
							p2 = new PointF(bound.Left + width , location.Y);
						}
						else if(cross)
						{
							p1 = new PointF(bound.Left - width / 2 , location.Y);
							p2 = new PointF(bound.Left + width / 2 , location.Y);
						}
						break;
				}
			}
			if(!p1.Equals(p2))
			{
				g.DrawLine(p, p1 , p2);
			}

			p.Dispose();
		}
		#endregion
		#endregion
		#region DrawTitle
		/// <summary>
		/// Returns a strip as thick as the title text along the outer edge of Bound: the left strip
		/// for Left, the right strip for Right and HorizontalInside, the top strip for Top, and the
		/// bottom strip for Bottom and VerticalInside.
		/// </summary>
		private RectangleF GetTitleBound(Graphics g)
		{
			float height = g.MeasureString(this.TitleStyle.Text , this.TitleStyle.Font).Height;
			AxisSide side = Side;
			switch(side)
			{
				case AxisSide.Left :
					return new RectangleF(this.Bound.Location , new SizeF(height , this.Bound.Height));
				case AxisSide.Right :
					return new RectangleF(this.Bound.Right - height , this.Bound.Y , height , this.Bound.Height);
				case AxisSide.Top :
					return new RectangleF(this.Bound.Location , new SizeF(this.Bound.Width , height));
				case AxisSide.Bottom :
					return new RectangleF(this.Bound.X , this.Bound.Bottom - height , this.Bound.Width , height);
				case AxisSide.HorizontalInside :
					return new RectangleF(Bound.Right - height , Bound.Y , height , Bound.Height);
				case AxisSide.VerticalInside :
					return new RectangleF(Bound.X , Bound.Bottom - height , Bound.Width , height);
			}
			
			// Any other side yields an empty rectangle, which DrawAxisTitle treats as nothing to
			// draw.
			return (RectangleF)Rectangle.Empty;
		}

		/// <summary>
		/// Draw the axis title
		/// </summary>
		/// <param name="g"></param>
		public void DrawAxisTitle(Graphics g)
		{
			// Paints the optional background, then the title text in the strip from GetTitleBound,
			// turning it vertical on left and right sides.
			if(!this.TitleStyle.Visible)
			{
				return;
			}
			RectangleF tb = GetTitleBound(g);
			AxisSide side = Side;
			if(!tb.IsEmpty)
			{
				StringFormat format = Valdezo.Glib.Container.Layout.LayoutUtils.ConvertEnumtoStrigFormat(this.TitleStyle.TextAlign);

				SolidBrush backBrush = new SolidBrush(TitleStyle.BackColor);
				SolidBrush foreBrush = new SolidBrush(TitleStyle.ForeColor);
				if(!TitleStyle.BackColor.Equals(Color.Transparent))
				{
					g.FillRectangle(backBrush , tb);
				}
				if(side == AxisSide.Left)
				{
					// Smoothing and text hints are read before the container opens and set again
					// inside it.
					System.Drawing.Drawing2D.SmoothingMode smooth = g.SmoothingMode;
					System.Drawing.Text.TextRenderingHint thti = g.TextRenderingHint;

					System.Drawing.Drawing2D.GraphicsContainer container = g.BeginContainer();
					// Rotating 180 degrees and moving by the strip's far corner maps the local
					// rectangle at the origin onto the strip, so vertical text that normally reads
					// downward reads upward on the left side.
					g.RotateTransform(180);
					g.TranslateTransform(-tb.Right , -tb.Bottom);
					g.SmoothingMode = smooth;
					g.TextRenderingHint = thti;
					format.FormatFlags = System.Drawing.StringFormatFlags.DirectionVertical;
					g.DrawString(this.TitleStyle.Text , this.TitleStyle.Font , foreBrush , new RectangleF(0 , 0 , tb.Width , tb.Height) , format);
					g.EndContainer(container);
				}
				else if(side == AxisSide.Right || side == AxisSide.HorizontalInside)
				{
					// Right-side titles use plain vertical text, which reads downward.
					format.FormatFlags = System.Drawing.StringFormatFlags.DirectionVertical;
					g.DrawString(this.TitleStyle.Text , this.TitleStyle.Font , foreBrush , tb , format);
				}
				else
				{
					g.DrawString(this.TitleStyle.Text , this.TitleStyle.Font , foreBrush , tb , format);
				}
				backBrush.Dispose();
				foreBrush.Dispose();
				format.Dispose();
			}
		}
		#endregion
		#region DrawPerspective

		/// <summary>
		/// 繪出區格線
		/// </summary>
		/// <param name="plot"></param>
		/// <param name="g"></param>
		/// <param name="depth"></param>
		/// <param name="wall"></param>
		public void DrawPerspectiveMajorGrid(Valdezo.Glib.Drawing.Plot plot , 
			Graphics g , Size depth , Valdezo.Elements.Background.WallStyle wall)
		{
			// Draws major grid lines in depth: each label's line runs along the top wall toward
			// the back, across the back wall, and forward along the bottom wall (left, back and
			// right walls for vertical axes), with each segment drawn only when that wall is
			// shown. Interlaced mode also fills alternate bands on each wall.
			if(!MajorGrid.Visible)
			{
				return;
			}

			AxisLabels labels = GenerateLabel();
			if(labels == null)
			{
				return;
			}

			//Get Color contain alpha
			Color color = Color.FromArgb((int)MajorGrid.Alpha , MajorGrid.Color);
			Pen p = new Pen(color , MajorGrid.Thickness);
			p.DashStyle = MajorGrid.DashStyle;
			
			bool horizontalAxis = AxisType == AxisTypes.Horizontal;
			RectangleF viewPortBound = plot.ViewportBound;
			//Data point 1 and point 2 for one line
			PointF dp1 = Point.Empty;
			PointF dp2 = Point.Empty;
			PointF dp3 = Point.Empty;
			PointF dp4 = Point.Empty;

			if(horizontalAxis)
			{
				dp1.Y = viewPortBound.Top;
				dp2.Y = viewPortBound.Bottom;
				dp3.Y = viewPortBound.Top;
				if(!Interlaced)
				{
					for(int i = 0 ; i < labels.Count ; i ++)
					{
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);

						// dp1 and dp4 stay on the front face at the top and bottom, while dp2 and
						// dp3 are pushed back by MakeDepth to the back wall's corners.
						dp2.Y = dp3.Y = viewPortBound.Top;
						dp1.Y = dp2.Y;
						dp3.Y = dp4.Y = viewPortBound.Bottom;
						dp1.X = dp2.X = dp3.X = dp4.X = loc.X;

						dp2 = Graphics2D.MakeDepth(dp2 , depth);
						dp3 = Graphics2D.MakeDepth(dp3 , depth);

						//繪出區格線)
						if(wall.Top)
						{
							g.DrawLine(p , dp1 , dp2);
						}
						if(wall.Back)
						{
							g.DrawLine(p , dp2 , dp3);
						}
						if(wall.Bottom)
						{
							g.DrawLine(p , dp3 , dp4);
						}
					}
				}
				else
				{
					float prevPos = 0;
					float prevPos2 = 0;
					Color alterColor = Color.FromArgb((int)MajorGrid.Alpha , AlternateColor);
					SolidBrush alterBrush = new SolidBrush(alterColor);
					labels.SortbyValue();
					for(int i = 0 ; i < labels.Count ; i ++)
					{
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);

						dp1.Y = dp2.Y = viewPortBound.Top;
						dp3.Y = dp4.Y = viewPortBound.Bottom;
						dp1.X = dp2.X = dp3.X = dp4.X = loc.X;
                        
						dp2 = Graphics2D.MakeDepth(dp2 , depth);
						dp3 = Graphics2D.MakeDepth(dp3 , depth);

						// Same even-index band rule as the flat grid; prevPos and prevPos2 hold
						// the previous label's front and back X so each wall gets a four-corner
						// polygon.
						if(i != 0 && i % 2 == 0)
						{
							if(wall.Top)
							{
								// Top and bottom walls use the side shade from GetSideColor, while
								// the back wall uses the alternate color as is.
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor , 
									Valdezo.Elements.Background.WallSide.Top);

								g.FillPolygon(alterBrush , new PointF[]{
									dp1,
									dp2,
									new PointF(prevPos2 , dp2.Y),
									new PointF(prevPos , dp1.Y)
								});
							}
							if(wall.Back)
							{
								alterBrush.Color = alterColor;
								g.FillPolygon(alterBrush , new PointF[]{
									dp2,
									dp3,
									new PointF(prevPos2 , dp3.Y),
									new PointF(prevPos2 , dp2.Y)});
							}
							if(wall.Bottom)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor , 
									Valdezo.Elements.Background.WallSide.Bottom);
								g.FillPolygon(alterBrush , new PointF[]{
									dp3,
									dp4,
									new PointF(prevPos , dp4.Y),
									new PointF(prevPos2 , dp3.Y)});
							}
						}


						//繪出區格線)
						if(wall.Top)
						{
							g.DrawLine(p , dp1 , dp2);
						}
						if(wall.Back)
						{
							g.DrawLine(p , dp2 , dp3);
						}
						if(wall.Bottom)
						{
							g.DrawLine(p , dp3 , dp4);
						}
						prevPos = dp1.X;
						prevPos2 = dp2.X;
					}

					// As in the flat grid, an even label count leaves the outer gaps, which are
					// filled here on each shown wall with front-face and depth-shifted corners.
					if(labels.Count % 2 == 0 && labels.Count > 1)
					{
						PointF loc,loc2;
						if(this.Inverted)
						{
							loc = (PointF)plot.World2Screen(labels[labels.Count - 1].Location);
							loc2 = (PointF)plot.World2Screen(labels[0].Location);
						}
						else
						{
							loc = (PointF)plot.World2Screen(labels[0].Location);
							loc2 = (PointF)plot.World2Screen(labels[labels.Count - 1].Location);
						}
						//The bound for diff
						if(loc.X > plot.ViewportBound.Left)
						{
							int bleft = plot.ViewportBound.Left;
							RectangleF bound = RectangleF.FromLTRB(
								Math.Min(loc.X , bleft) , dp1.Y , 
								Math.Max(loc.X , bleft) , dp4.Y);

							if(wall.Top)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor( alterColor, 
									Valdezo.Elements.Background.WallSide.Top);
								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Left , bound.Top),
									new PointF(bound.Right , bound.Top),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top) , depth)
								});
							}
							if(wall.Back)
							{
								alterBrush.Color = alterColor;
								g.FillPolygon(alterBrush , new PointF[]{
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom) , depth)
								});
							}
							if(wall.Bottom)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor( alterColor, 
									Valdezo.Elements.Background.WallSide.Bottom);

								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Left , bound.Bottom),
									new PointF(bound.Right , bound.Bottom),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom) ,depth)
								});
							}
						}
						//The bound for diff
						if(loc2.X < plot.ViewportBound.Right)
						{
							int bright = plot.ViewportBound.Right;
							
							RectangleF bound = RectangleF.FromLTRB(
								Math.Min(loc2.X , bright) , dp1.Y , 
								Math.Max(loc2.X , bright) , dp4.Y);
							
							if(wall.Top)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Top);
								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Left , bound.Top),
									new PointF(bound.Right , bound.Top),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top) , depth)
								});
							}
							if(wall.Back)
							{
								alterBrush.Color = alterColor;
								g.FillPolygon(alterBrush , new PointF[]{
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom) , depth)
								});
							}
							if(wall.Bottom)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Bottom);

								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Left , bound.Bottom),
									new PointF(bound.Right , bound.Bottom),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom) ,depth)
								});
							}
						}
					}
					alterBrush.Dispose();
				}
			}
			else
			{
				if(!Interlaced)
				{
					for(int i = 0 ; i < labels.Count ; i ++)
					{
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);

						// Vertical axes run each line from the left wall's front edge to the back,
						// across the back wall, and forward along the right wall, all at the
						// label's Y.
						dp1.X = dp2.X = viewPortBound.Left;
						dp3.X = dp4.X = viewPortBound.Right;
						dp2.Y = dp3.Y = loc.Y;
						dp1.Y = dp2.Y;
						dp4.Y = dp3.Y;

						dp2 = Graphics2D.MakeDepth(dp2 , depth);
						dp3 = Graphics2D.MakeDepth(dp3 , depth);

						//繪出區格線)
						if(wall.Left)
						{
							g.DrawLine(p , dp1 , dp2);
						}
						if(wall.Back)
						{
							g.DrawLine(p , dp2 , dp3);
						}
						if(wall.Right)
						{
							g.DrawLine(p , dp3 , dp4);
						}
					}
				}
				else
				{
					float prevPos2 = 0;
					float prevPos = 0;
					Color alterColor = Color.FromArgb((int)MajorGrid.Alpha , AlternateColor);
					SolidBrush alterBrush = new SolidBrush(alterColor);
					labels.SortbyValue();
					for(int i = 0 ; i < labels.Count ; i ++)
					{
                        PointF loc = (PointF)plot.World2Screen(labels[i].Location);

						dp1.X = dp2.X = viewPortBound.Left;
						dp3.X = dp4.X = viewPortBound.Right;
						dp2.Y = dp3.Y = loc.Y;
						dp1.Y = dp2.Y;
						dp4.Y = dp3.Y;

						dp2 = Graphics2D.MakeDepth(dp2 , depth);
						dp3 = Graphics2D.MakeDepth(dp3 , depth);

						// Bands use prevPos and prevPos2 as the previous label's front and back Y.
						if(i != 0 && i % 2 == 0)
						{
							if(wall.Left)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Left);
								g.FillPolygon(alterBrush , new PointF[]{
									dp1,
									dp2,
									new PointF(dp2.X , prevPos2),
									new PointF(dp1.X , prevPos)
								});
							}
							if(wall.Back)
							{
								alterBrush.Color = alterColor;
								g.FillPolygon(alterBrush , new PointF[]{
									dp2,
									dp3,
									new PointF(dp3.X , prevPos2),
									new PointF(dp2.X , prevPos2)
								});
							}
							if(wall.Right)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Right);
								g.FillPolygon(alterBrush , new PointF[]{
									dp3,
									dp4,
									new PointF(dp4.X , prevPos),
									new PointF(dp3.X , prevPos2)
								});
							}
						}
						//繪出區格線)
						if(wall.Left)
						{
							g.DrawLine(p , dp1 , dp2);
						}
						if(wall.Back)
						{
							g.DrawLine(p , dp2 , dp3);
						}
						if(wall.Right)
						{
							g.DrawLine(p , dp3 , dp4);
						}
						prevPos = dp1.Y;
						prevPos2 = dp2.Y;
					}

					// Edge strips run from the first label to the viewport bottom and from the
					// last label to the viewport top, shaded per wall.
					if(labels.Count % 2 == 0 && labels.Count > 1)
					{
						PointF loc,loc2;
						if(this.Inverted)
						{
							loc = (PointF)plot.World2Screen(labels[labels.Count - 1].Location);
							loc2 = (PointF)plot.World2Screen(labels[0].Location);
						}
						else
						{
							loc = (PointF)plot.World2Screen(labels[0].Location);
							loc2 = (PointF)plot.World2Screen(labels[labels.Count - 1].Location);
						}
						//The bound for diff
						if(loc.Y < plot.ViewportBound.Bottom)
						{
							int bbottom = plot.ViewportBound.Bottom;
							RectangleF bound = RectangleF.FromLTRB(
								dp1.X , Math.Min(loc.Y , bbottom) , 
								dp4.X , Math .Max(loc.Y , bbottom));

							if(wall.Left)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Left);
								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Left , bound.Top),
									new PointF(bound.Left , bound.Bottom),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top) , depth)
								});

							}
							if(wall.Back)
							{
								alterBrush.Color = alterColor;
								g.FillPolygon(alterBrush , new PointF[]{
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom) , depth)
								});
							}
							if(wall.Right)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Right);
								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Right , bound.Top),
									new PointF(bound.Right , bound.Bottom),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth)
								});
							}
						}
						//The bound for diff
						if(loc2.Y > plot.ViewportBound.Top)
						{
							int btop = plot.ViewportBound.Top;
							RectangleF bound = RectangleF.FromLTRB(
								dp1.X , Math.Min(loc2.Y , btop), 
								dp4.X , Math.Max(loc2.Y , btop));

							if(wall.Left)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Left);
								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Left , bound.Top),
									new PointF(bound.Left , bound.Bottom),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom), depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top), depth)
								});
							}
							if(wall.Back)
							{
								alterBrush.Color = alterColor;
								g.FillPolygon(alterBrush , new PointF[]{
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Left , bound.Bottom) , depth)
								});
							}
							if(wall.Right)
							{
								alterBrush.Color = Valdezo.Elements.Background.Wall.GetSideColor(alterColor, 
									Valdezo.Elements.Background.WallSide.Right);
								g.FillPolygon(alterBrush , new PointF[]{
									new PointF(bound.Right , bound.Top),
									new PointF(bound.Right , bound.Bottom),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Bottom) , depth),
									Graphics2D.MakeDepth(new PointF(bound.Right , bound.Top) , depth)
								});
							}
						}
					}
					alterBrush.Dispose();
				}
			}
			p.Dispose();
		}
		#endregion
		#endregion

        /// <summary>
        /// After the base handles the scale change, XUnitScale is recomputed from the new Max and
        /// Min over the current dataBound size; for example Max 50, Min 10 and height 200 give 0.2.
        /// origin is only written to the log.
        /// </summary>
        protected override void OnScaleChanged(EventArgs e)
        {
            MDebug.Log(" (AdditionalAxis) Pre OnScaleChanged " + this.dataBound);
            base.OnScaleChanged(e);
            RectangleF origin = this.dataBound;
            if (this.AxisType == AxisTypes.Horizontal)
            {
                origin = RectangleF.FromLTRB((float)this.Min, origin.Top, (float)this.Max, origin.Bottom);
                //重新計算XUNIT
                this.XUnitScale = ((double)(this.Max - this.Min)) / this.dataBound.Width;
            }
            else
            {
                origin = RectangleF.FromLTRB(origin.Left, (float)this.Min, origin.Right, (float)this.Max);
                //重新計算XUNIT
                this.XUnitScale = ((double)(this.Max - this.Min)) / this.dataBound.Height;
            }
            MDebug.Log(" (AdditionalAxis) Post OnScaleChanged " + origin);
            OnStyleChanged(e);
        }

		/// <summary>
		/// For any scale type other than Linear, a scale is prepared from the dataBound edges; when
		/// Max, Min and StepScale are all still zero they are filled from it, and OnScaleChanged
		/// then recomputes XUnitScale. A style notice follows in every case.
		/// </summary>
		protected override void OnScaleTypeChanged(AxisScaleEventArgs e)
		{
			base.OnScaleTypeChanged(e);
			if(this.ScaleType != AxisScaleTypes.Linear)
			{
				//根據所有繪圖對象的值,取得最大和最小值
				//取得繪圖數值的極值
				//1取得繪製數值的範圍,
				ScaleInfo info = null;
				if(this.AxisType == AxisTypes.Horizontal)
				{
					info = this.ScaleManager.PrepareScale(this.labelType , e.ScaleType , this.Logbase ,
						dataBound.Right , dataBound.Left , this.FitBorder);
				}
				else
				{
					info = this.ScaleManager.PrepareScale(this.labelType , e.ScaleType , this.Logbase ,
						dataBound.Bottom , dataBound.Top , this.FitBorder);
				}

				if(this.Max == 0 && this.Min == 0  && this.StepScale == 0)
				{
					// Layout is suspended so the three assignments do not each trigger a layout;
					// ResumeLayout(false) resumes without forcing one, and the explicit
					// OnScaleChanged call follows.
					this.SuspendLayout();
					Max = (decimal)info.Stop;
					Min = (decimal)info.Start;
					StepScale = info.Scale;
					this.ResumeLayout(false);
					OnScaleChanged(EventArgs.Empty);
				}
			}
			OnStyleChanged(EventArgs.Empty);
		}
	}
}
