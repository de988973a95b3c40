/*
 * Computes axis ranges and tick steps, and chooses a layout for crowded axis labels. PrepareScale
 * and CalculateScale dispatch on the scale type to the auto, unit, percent or log helpers. Some
 * helpers widen or round the max and min they get by reference, and the result is packed with the
 * step into a ScaleInfo. Auto steps divide the range by percentScaleSeed. The two overlap
 * detectors measure label text with a Graphics, map label locations to screen through a Plot, and
 * compare the average label size with the screen gap between labels to return an AutoLabelTypes
 * hint.
 */
using System;
using System.Drawing;
using Valdezo.Glib.Design;
using Valdezo.Glib.Design.TypeConverters;
using Valdezo.Glib.Drawing;
using Valdezo.Glib.Axis.Label;
namespace Valdezo.Glib.Axis
{
	public	class	ScaleManager
	{
		private bool			autoIncrease;
		private bool			autoScale;
		/// <summary>
		/// Target number of intervals for auto scales; with 10, a range of 0..50 gives step 5.
		/// </summary>
		private float			percentScaleSeed=10;

		public ScaleManager(AxisLabelTypes labelType, AxisScaleTypes scaleType, double max, double min, double stepScale)
		{
		}
		public ScaleManager()
		{
		}
		/// <summary>
		/// Only stored and returned; no other member of this class reads autoIncrease or autoScale.
		/// </summary>
		public bool AutoIncrease
		{
			set
			{
				if(this.autoIncrease!=value)
					this.autoIncrease = value;
			}
			get
			{
				return this.autoIncrease;
			}
		}
		public bool AutoScale
		{
			set
			{
				if(this.autoScale!=value)
					this.autoScale = value;
			}
			get{return this.autoScale;}
		}
		
		/// <summary>
		/// Unit scales and Value or DateTime labels all take the auto step. Log scales round the
		/// bounds to powers of logbase and keep step 1. Every other case turns the auto step into a
		/// percentage of the adjusted range.
		/// </summary>
		public	ScaleInfo	PrepareScale(AxisLabelTypes labelType, AxisScaleTypes scaleType, int logbase, double max, double min, bool fitBorder)
		{
			double step = 1.0d;
			if(scaleType==AxisScaleTypes.Unit || labelType==AxisLabelTypes.Value || labelType==AxisLabelTypes.DateTimeLabel)	// Set Unit or DateTime or Value
			{
				step = this.CalculateAutoScale(labelType, fitBorder, ref max, ref min);
			}
			else if(scaleType == AxisScaleTypes.Log)
			{
				this.CalculateLogScale(ref max, ref min, logbase);
			}
			else
			{
				step = this.CalculateAutoScale(labelType, fitBorder, ref max, ref min);
				// For example, auto gives max 100, min 0 and step 10 with fitBorder true;
				// floor(10*100/100) is 10 percent.
				step = Math.Floor((step*100)/(max - min));
			}
			return new ScaleInfo(scaleType, min, max, step);
		}
		public ScaleInfo CalculateScale(AxisLabelTypes labelType, AxisScaleTypes scaleType, double max, double min, 
			double stepScale, int logbase, bool fitBorder)
		{
			// For Unit and any other type not listed, the range must be at least stepScale; max 5,
			// min 0 with stepScale 10 throws.
			if(scaleType!=AxisScaleTypes.Percent 
				&& scaleType!=AxisScaleTypes.Auto 
				&& scaleType!=AxisScaleTypes.Log
				&& max-min < stepScale)
			{
				throw new ArgumentException("Can't calculate scale for axis tickmark because the step scale value is gather than value length.");
			}

			// Stays 0 if scaleType matches none of the four branches below.
			double step=0.0d;
			if(scaleType==AxisScaleTypes.Auto)
			{
				step = this.CalculateAutoScale(labelType, fitBorder, ref max, ref min);
			}
			else if(scaleType==AxisScaleTypes.Unit)
			{
				step = this.CalculateUnitScale(labelType, stepScale);
			}
			else if(scaleType==AxisScaleTypes.Percent)
			{
				step = this.CalculatePercentScale(labelType, max, min, stepScale);
			}
			else if(scaleType == AxisScaleTypes.Log)
			{
				step = 1.0d;
				this.CalculateLogScale(ref max, ref min, logbase);
			}
			return new ScaleInfo(scaleType, min, max, step);
		}
		/// <summary>
		/// A negative min is clamped to 0. Then max is rounded up and min rounded down to whole
		/// powers of logbase; with base 10, max 350 and min 20 become 1000 and 10.
		/// </summary>
		protected	void		CalculateLogScale(ref double max, ref double min, int logbase)
		{
			if(logbase<=0)
				throw new ArgumentException(" Logbase value much be gather than zero.");
			if(min<0) min	= 0;

			if(logbase<=0) throw new Exception(" Can't Calculate Scale (Logbase negative)");
			max = LogFloor(logbase, max, true);
			min = LogFloor(logbase, min, false);
		}
		/// <summary>
		/// stepScale is a percentage in (0,100] of the range. For Value and DateTime labels it is
		/// floored to a whole step of at least 1: range 45 at 10% gives 4.5, then 4, and range 5
		/// gives 0.5, then 0, then 1. Other label types get the fractional 4.5.
		/// </summary>
		protected	virtual		double		CalculatePercentScale(AxisLabelTypes labelType, double max, double min, double stepScale)
		{
			if(stepScale>100)
				throw new ArgumentException("The percent step scale much be less than or equal 100.");	
			if(stepScale<=0)
				throw new ArgumentException("The step scale cannot be equal or less than zero.");	
			if(labelType==AxisLabelTypes.DateTimeLabel || labelType==AxisLabelTypes.Value)
			{
				double wholeStep = Math.Floor((max - min) * stepScale * 0.01);

				if(wholeStep <= 0)
				{
					
					 return 1;
				}
				else
				{
					return wholeStep;
				}
			}
			return (max - min) * stepScale * 0.01;
		}
		/// <summary>
		/// For Value and DateTime labels a positive step is truncated to an integer, so 2.7 becomes
		/// 2. A step below 1 such as 0.5 would cast to 0, so it is returned unchanged.
		/// </summary>
		protected	double		CalculateUnitScale(AxisLabelTypes labelType, double stepScale)
		{
			if(stepScale<=0) throw new ArgumentException("The step scale cannot be equal or less than zero.");

			if(labelType==AxisLabelTypes.DateTimeLabel || labelType==AxisLabelTypes.Value)
			{
				int wholeStep = (int)stepScale;
				if( wholeStep <= 0)
				{
					
					 return stepScale;
				}
				else
				{
					return wholeStep;
				}
			}
			return stepScale;
		}
		/// <summary>
		/// Value and DateTime labels take floor(range/seed) and, unless fitBorder, raise max by 2
		/// with min untouched. Other labels, unless fitBorder, widen the range about 10%: a
		/// positive min scales by 0.9, a negative one by 1.1, and max by 1.1. The bounds are then
		/// snapped to whole numbers. The step tries range/10, /20, /30 until it reaches 1, else 1;
		/// max 5, min 0 with fitBorder true gives 0.5, 0.25, 0.17, so 1.
		/// </summary>
		protected	double		CalculateAutoScale(AxisLabelTypes labelType, bool fitBorder, ref double max, ref double min)
		{
			double range = max - min;
			double step;
			if(labelType==AxisLabelTypes.DateTimeLabel)
			{
				step = Math.Floor(range / this.percentScaleSeed);	
				if(!fitBorder)		max += 2;

			}
			else if(labelType==AxisLabelTypes.Value)
			{
				step = Math.Floor(range / this.percentScaleSeed);	
				if(!fitBorder)		max += 2;
			}
			else
			{
				if(!fitBorder) 
				{
					if(min!=0d)
					{
						if(min > 0) 	min *= 0.9f;
						else			min *= 1.1f;
					}
					max *= 1.1f;
				}
				max			  = Math.Ceiling(max);
				min			  = Math.Floor(min);
				range	= max - min;
				step			  = range / this.percentScaleSeed;
				if(step<1) 		step =  range / (this.percentScaleSeed*2);
				if(step<1)		step =  range / (this.percentScaleSeed*3);
				if(step<1)		step =  1;
				step			  = Math.Floor(step);	

			}
			// A zero step, e.g. a Value range under 10 floored by the seed, is returned as 1.
			if(step>0) return step;
			else return 1;

		}

		/// <summary>
		/// Exponent of logvalue in logbase, rounded up when upcase and down otherwise; base 2 and
		/// value 5 give 3 or 2, so LogFloor returns 8 or 4.
		/// </summary>
		public static int Log2Power(double logbase, double logvalue, bool upcase)
		{
			if(upcase)
				return (int)Math.Ceiling(Math.Log(logvalue,logbase));
			else 
				return (int)Math.Floor(Math.Log(logvalue,logbase));
		}
		public	static	double	LogFloor(double logbase, double logvalue, bool upcase)
		{
			int log =	Log2Power(logbase, logvalue, upcase);
			return		Math.Pow(logbase,log);
		}
		/// <summary>
		/// For non-vertical text, totalLength is the average label width and interval is the screen
		/// x gap between labels 0 and 1. When labels are already staggered it is the gap between
		/// labels 0 and 2, since alternate labels share a row. detected marks the unstaggered case
		/// and is cleared when labels two apart are still closer than the average width, so
		/// staggering alone cannot help. The checks run in order: stagger, rotate by height, rotate
		/// by width, staggered rotate, then truncate, which also writes truncatedSize.
		/// </summary>
		internal		AutoLabelTypes	DetectedHorizontalOverlap(Plot plot, Graphics g, AxisLabels label, 
			LabelFormat labelFormat, AxisLabelStyle labelStyle, ref SizeF truncatedSize)
		{
			float	totalLength	= 0;
			float	interval = 0;
			float	angle = labelStyle.LabelAngle;
			bool	staggered = labelStyle.Staggered;
			Font	font = labelStyle.LabelFont;
			bool	detected = false;
			// Fewer than two labels cannot overlap, and the gap code below reads label[1].
			if(label.Count==1 || label.Count==0)return AutoLabelTypes.NotOverlapped;
			
			if(angle!=90 && angle!=270)
			{
				for(int i=0; i<label.Count; i++)	
				{
					totalLength += g.MeasureString(label[i].ToString(labelFormat), font).Width;
				}
				totalLength /= label.Count;
				if(!staggered)
				{
					if(label.Count > 1)		
					{
						Point	p2=plot.World2Screen(label[1].Location);
						interval = Math.Abs( p2.X - plot.World2Screen(label[0].Location).X);
					}
					detected = true;
				}
				else
				{
					// With exactly two staggered labels interval stays 0, so any width counts as
					// overlap.
					if(label.Count > 2)		
					{
						Point	p3=plot.World2Screen(label[2].Location);
						interval = Math.Abs(p3.X - plot.World2Screen(label[0].Location).X);
					}	
				}
				if(detected && label.Count > 2)
				{
					Point	p3=plot.World2Screen(label[2].Location);
					if(Math.Abs(p3.X - plot.World2Screen(label[0].Location).X) < totalLength)		detected = false;
				}
				// Rotated text spans about its line height across the axis, so a height below the
				// gap means rotation can work.
				float h = g.MeasureString(label[0].ToString(labelFormat), font).Height;
				bool heightFits = h<interval;
				if(totalLength > interval)
				{
					if(detected && !staggered && labelStyle.AutoLabel.Staggered)		return AutoLabelTypes.Staggered;
					
					if(!detected)
					{
						if(heightFits && labelStyle.AutoLabel.Rotated)	
						{
							// For example, height 12 and gap 20: 14.4 < 20 gives Rotate45; gap 14
							// gives Rotate90.
							if( h * 1.2F < interval)	return AutoLabelTypes.Rotate45;
							else return AutoLabelTypes.Rotate90;
						}
					}
					if(detected && angle!=45 && labelStyle.AutoLabel.Rotated)	
					{
						// For example, average width 50 and gap 40: 35 < 40 gives Rotate45; gap 30
						// gives Rotate90.
						if(totalLength * 0.7F < interval)	return AutoLabelTypes.Rotate45;
						else return AutoLabelTypes.Rotate90;
					}

					if(angle!=90 && !staggered && labelStyle.AutoLabel.Staggered && labelStyle.AutoLabel.Rotated)	return AutoLabelTypes.StaggeredRotate90;
					if(labelStyle.AutoLabel.Truncated)
					{
						 // Half the average width and two text lines, so truncated text can wrap
						 // once.
						 truncatedSize = new SizeF(totalLength/2, g.MeasureString(label[0].ToString(labelFormat), font).Height * 2);
						if(totalLength * 0.7F < interval)	return AutoLabelTypes.Truncated;
						else if(labelStyle.AutoLabel.Staggered)								return AutoLabelTypes.TruncatedStaggered;
						else return AutoLabelTypes.Truncated;										
					}
				}
				return AutoLabelTypes.NotOverlapped;
			}
			else
			{
				// Vertical text spans its line height along the axis, so the first label's height
				// stands in for length.
				if(label.Count>1)
				{
					totalLength	= g.MeasureString(label[0].ToString(labelFormat), font).Height;
				}
				if(!staggered)
				{
					if(label.Count > 1)		
					{
						Point	p2=plot.World2Screen(label[1].Location);
						interval = Math.Abs( p2.X - plot.World2Screen(label[0].Location).X);
					}
					detected = true;
				}
				else
				{
					if(label.Count > 2)		
					{
						Point	p3=plot.World2Screen(label[2].Location);
						interval = Math.Abs( p3.X - plot.World2Screen(label[0].Location).X);
					}	
				}
				if(detected && label.Count > 2)
				{
					Point	p3=plot.World2Screen(label[2].Location);
					if(Math.Abs( p3.X - plot.World2Screen(label[0].Location).X) < totalLength)		detected = false;
				}
				if(totalLength>interval)
				{
					if(detected && !staggered && labelStyle.AutoLabel.Staggered)		return AutoLabelTypes.StaggeredRotate90;

					else if(labelStyle.AutoLabel.Truncated)
					{
						// Widths are added onto the height already in totalLength and averaged
						// over the label count for truncatedSize.
						for(int i=0; i<label.Count; i++)	
						{
							totalLength += g.MeasureString(label[i].ToString(labelFormat), font).Width;
						}
						truncatedSize = new SizeF(totalLength/label.Count, g.MeasureString(label[0].ToString(), font).Height*2);
						return	AutoLabelTypes.Truncated;
					}
				}
				return AutoLabelTypes.NotOverlapped;
			}
		}
		/// <summary>
		/// Works like the horizontal check using y gaps and returns no truncatedSize. Horizontal
		/// text compares the average line height with the gap and can only suggest Staggered.
		/// Vertical text compares the first label's width with the gap and can only suggest
		/// Truncated.
		/// </summary>
		internal		AutoLabelTypes	DetectedVerticalOverlap(Plot plot, Graphics g, AxisLabels label, 
			LabelFormat labelFormat, AxisLabelStyle labelStyle)
		{
			float	totalLength	= 0;
			float	interval = 0;
			float	angle = labelStyle.LabelAngle;
			bool	staggered = labelStyle.Staggered;
			Font	font = labelStyle.LabelFont;
			if(label.Count==1 || label.Count==0)return AutoLabelTypes.NotOverlapped;
			
			if(angle!=90 && angle!=270)
			{
				for(int i=0; i<label.Count; i++)	
				{
					totalLength += g.MeasureString(label[i].ToString(labelFormat), font).Height;
				}
				totalLength /= label.Count;
				if(staggered)
				{
					if(label.Count > 2)	
					{
						Point	p3=plot.World2Screen(label[2].Location);
						interval = Math.Abs(p3.Y - plot.World2Screen(label[0].Location).Y);
					}	
				}
				else
				{
					// label[1] exists because counts below two returned early.
					Point	p =plot.World2Screen(label[1].Location);
					interval = Math.Abs(p.Y - plot.World2Screen(label[0].Location).Y);
				}
				if(totalLength>interval && labelStyle.AutoLabel.Staggered)		return AutoLabelTypes.Staggered;

				return AutoLabelTypes.NotOverlapped;
			}
			else
			{
				if(label.Count>1)
				{
					totalLength	= g.MeasureString(label[0].ToString(labelFormat), font).Width;
				}
				if(staggered)
				{
					if(label.Count > 2)		
					{
						Point	p3=plot.World2Screen(label[2].Location);
						interval = Math.Abs(p3.Y - plot.World2Screen(label[0].Location).Y);
					}	
				}
				else
				{
					Point	p =plot.World2Screen(label[1].Location);
					interval = Math.Abs(p.Y - plot.World2Screen(label[0].Location).Y);
				}
				if(totalLength>interval && labelStyle.AutoLabel.Truncated)
				{
					return	AutoLabelTypes.Truncated;
				}
				return AutoLabelTypes.NotOverlapped;
			}
		}
	}
}
