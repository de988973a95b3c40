/*
 * Turns an axis scale into a list of numeric tick labels. Each constructor walks the scale in
 * steps of the scale value and adds a NumberItem holding the value and a position. The position
 * moves along x for the X axis and along y otherwise, while the other coordinate stays at the data
 * bound's top or left. GetInstance returns the list built in the constructor.
 */
using System;
using System.Drawing;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Axis.Label
{
	public  class NumberItem:TickMarkItem
	{
		public NumberItem(PointF location, object value)
			:base(location, value)
		{
		}

		/// <summary>
		/// Fixed two-decimal text, e.g. 3 becomes "3.00"; Value must hold a boxed double or the
		/// cast throws.
		/// </summary>
		protected override string ToString(AxisLabelFormat format)
		{
			return ((double)Value).ToString("F2");
		}

		public override String ToString(LabelFormat labelFormat)
		{
			return labelFormat.DoubleConvert((double)Value);
		}
	}

	/// <summary>
	/// Builds numeric axis labels from the scale information.
	/// </summary>
	public class NumbericLabelBuilder:AxisLabelBuilder
	{
		/// <summary>
		/// Built once in a constructor; it stays null when the second constructor gets a start that
		/// is not below its stop.
		/// </summary>
		AxisLabels axisLabel = null;

		public NumbericLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound)
			:base(scaleInfo, style, dataBound)
		{
			PointF startPoint;
			double index;

			MDebug.Log(" (NumbericLabelBuilder) no xUnitScale Constructor "+scaleInfo.ToString());

			axisLabel = new ValueLabels();

			double startValue = scaleInfo.Start;
			double stopValue  = scaleInfo.Stop;
			double scale	  = scaleInfo.Scale;
			// A scale that crosses zero is laid out from 0 outward, so zero always gets a label.
			// Positions use value units: start -10, stop 25, scale 10 gives 0, 10 and 20 at 0, 10
			// and 20, then -10 at -10.
			if (startValue < 0 && stopValue > 0)
			{
				MDebug.Log(" (NumbericLabelBuilder) Two Side");
				//Positive Space
				
				if (style.AxisType == AxisTypes.Horizontal)
				{
					startPoint = new PointF(0, dataBound.Top);
				}
				else
				{
					startPoint = new PointF(dataBound.Left, 0);
				}
				
				for(index = 0; index <= stopValue ; index += scale)
				{
					axisLabel.Add(new NumberItem(startPoint, index));
					
					if (style.AxisType == AxisTypes.Horizontal)
					{
						startPoint.X += (float)scale;
					}
					else
					{
						startPoint.Y += (float)scale;
					}
				}

				//Negative Space.
				if (style.AxisType == AxisTypes.Horizontal)
					startPoint = new PointF(-(float)scale, dataBound.Top);
				else
					startPoint = new PointF(dataBound.Left, -(float)scale);

				for(index = -scale; index >= startValue; index -= scale)
				{
					axisLabel.Add(new NumberItem(startPoint, index));
					
					if (style.AxisType == AxisTypes.Horizontal)
					{
						startPoint.X -= (float)scale;
					}
					else
					{
						startPoint.Y -= (float)scale;
					}
				}

				return;
			}


			// Only a start at or above zero reaches here, e.g. start 5, stop 30, scale 10 gives
			// labels 5, 15 and 25.
			if (stopValue > 0)
			{
				MDebug.Log(" (NumbericLabelBuilder) Positive one side");
				//Positive Space only!
				if (style.AxisType == AxisTypes.Horizontal)
				{
					startPoint = new PointF( (float)startValue, dataBound.Top);
				}
				else
				{
					startPoint = new PointF(dataBound.Left, (float)startValue);
				}

				for(index = startValue; index <= stopValue ; index += scale)
				{
					axisLabel.Add(new NumberItem(startPoint, index));
					
					if (style.AxisType == AxisTypes.Horizontal)
					{
						startPoint.X += (float)scale;
					}
					else
					{
						startPoint.Y += (float)scale;
					}
				}

				return;
			}

			MDebug.Log(" (NumbericLabelBuilder) Negative one side");
			//Negative Space only! 
			if (style.AxisType == AxisTypes.Horizontal)
			{
				startPoint = new PointF(-(float)scale, dataBound.Top);
			}
			else
			{
				startPoint = new PointF(dataBound.Left,-(float)scale);
			}

			for(index = -scale; index >= startValue ; index -= scale)
			{
				axisLabel.Add(new NumberItem(startPoint, index));
				
				if (style.AxisType == AxisTypes.Horizontal)
				{
					startPoint.X -= (float)scale;
				}
				else
				{
					startPoint.Y -= (float)scale;
				}
			}
		}

		public NumbericLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound, double xScale)
			:base(scaleInfo, style, dataBound)
		{
			PointF startPoint;
			double index;

			MDebug.Log(" (NumbericLabelBuilder) "+xScale.ToString()+" XUnitScale "+xScale.ToString());

			// Replaced by 1 so that the step division below never divides by zero.
			if( xScale == 0)
				xScale = 1;

			if (scaleInfo.Start < scaleInfo.Stop)
			{
				axisLabel = new ValueLabels();

				double startValue = scaleInfo.Start;
				double stopValue  = scaleInfo.Stop;
				double scale	  = scaleInfo.Scale;

				// Both coordinates start at the top-left corner and only the axis coordinate
				// advances, by scale/xScale per label; scale 10 with xScale 2 moves 5 units.
				startPoint = new PointF(dataBound.Left, dataBound.Top);
				for(index = startValue; index <= stopValue ; index += scale)
				{
					axisLabel.Add(new NumberItem(startPoint, index));
					if (style.AxisType == AxisTypes.Horizontal)
					{
						startPoint.X += (float)(scale/xScale);
					}
					else
					{
						startPoint.Y += (float)(scale/xScale);
					}
				}
				return;
			}	
		}

		public override AxisLabels GetInstance()
		{
			return axisLabel;
		}
	}
}
