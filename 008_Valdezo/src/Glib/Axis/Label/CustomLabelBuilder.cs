/*
 * Builds a StringLabels list from user-defined axis label items and places each item at a position
 * on the axis taken from its mapped value. Items whose value falls outside the scale's Start..Stop
 * range are skipped. GetInstance returns null when no items were supplied. The first constructor
 * uses the mapped value directly as the position, while the second multiplies it by Scale divided
 * by xUnitScale.
 */
namespace Valdezo.Glib.Axis.Label
{
	using System.Drawing;
	using Valdezo.Utils.Debug;

	/// <summary>
	/// 
	/// </summary>
	public class CustomLabelBuilder : AxisLabelBuilder
	{
		private AxisLabels axisLabel = null;

		public CustomLabelBuilder( ScaleInfo scaleInfo, AxisStyle style, CustomAxisLabelCollection customItems, RectangleF dataBound, bool fitBorder):base(scaleInfo, style, dataBound)
		{
			if(customItems.Count > 0 )
			{				
				axisLabel= new StringLabels();

				double _autoMin	= scaleInfo.Start; 
				double _autoMax	= scaleInfo.Stop;  				
				float _factor = (float)scaleInfo.Scale;
				double dataValue = 0;

				PointF point = new PointF(
					dataBound.Left,
					dataBound.Top );

				for( int i=0; i< customItems.Count; i++ )
				{
					dataValue = customItems[i].GetMapValue(); 

					// double.MaxValue marks an item with no mapped value, which is then placed by
					// its index times the scale; for example, index 3 with Scale 0.5 gives 1.5.
					if ( dataValue == double.MaxValue)
						dataValue = i * _factor;
					
					//
					// Note. 만일 Axis의 Type이 XAxis 이면, 지점을 위치시키기 위해서는 
					//		One.X 의 값을, 그렇지 않으면 Y 값을 바꾸어 조정해 준다.			
					//
					if( dataValue>= _autoMin && dataValue <= _autoMax)
					{						
						// Only the coordinate along the axis changes; the other one keeps the data
						// bound's left or top, and PointF is a struct, so each Add receives its
						// own copy.
						if( style.AxisType == AxisTypes.Horizontal )								
							point.X = (float)dataValue;
						else
							point.Y = (float)dataValue;
						
						axisLabel.Add( new StringItem( point, customItems[i].Text));
					}
				}
			}			
		}

		public CustomLabelBuilder( ScaleInfo scaleInfo, AxisStyle style, CustomAxisLabelCollection customItems, RectangleF dataBound, bool fitBorder, double xUnitScale):base(scaleInfo, style, dataBound)
		{
			// debug 정보 출력 
			MDebug.Log(" (CustomlabelBuilder) Constructor with xUnitScale " + scaleInfo.ToString() + " XUnitScale : " + xUnitScale.ToString() + "" + dataBound.ToString());

			// A zero unit scale is treated as 1, so the factor below never divides by zero.
			if ( xUnitScale == 0 ) 
				xUnitScale = 1;

			if(customItems.Count > 0 )
			{				
				axisLabel= new StringLabels();

				double _autoMin	= scaleInfo.Start; 
				double _autoMax	= scaleInfo.Stop;  				
				float _factor = (float)(scaleInfo.Scale / xUnitScale);
				double dataValue = 0;
 
				float pos = 0;				
				PointF point = PointF.Empty ;

				if( style.AxisType == AxisTypes.Horizontal )								
					pos = point.X;
				else
					pos = point.Y;

				for( int i=0; i< customItems.Count; i++ )
				{
					dataValue = customItems[i].GetMapValue(); 

					// An item without a mapped value falls back to its plain index, which is
					// scaled below.
					if ( dataValue == double.MaxValue)
						dataValue = i ;

					//
					// Note. 만일 Axis의 Type이 XAxis 이면, 지점을 위치시키기 위해서는 
					//		One.X 의 값을, 그렇지 않으면 Y 값을 바꾸어 조정해 준다.			
					//
					if( dataValue>= _autoMin && dataValue <= _autoMax)
					{						
						// Position is (pos + value) * Scale / xUnitScale; for example, value 4
						// with Scale 10 and xUnitScale 2 gives 20.
						if( style.AxisType == AxisTypes.Horizontal )								
							point.X = (float)(pos + dataValue) * _factor;
						else
							point.Y = (float)(pos + dataValue) * _factor;

						axisLabel.Add( new StringItem( point, customItems[i].Text));
					}
				}
			}			
		}

		/// <summary>
		/// Axis의 Label 을 검색하는 부분임!
		/// </summary>
		/// <returns></returns>
		public override AxisLabels GetInstance()
		{
			if ( axisLabel == null)
				return null;

			return axisLabel;
		}
	}// end of CustomLabelBuilder 
}
