/*
 * Label item that turns its stored value into text, either from an axis label format kind or from
 * a LabelFormat object.
 */
using System;
using System.Drawing;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// TickMarkItem 的子類別，作為 X_Item 的基底類別
	/// </summary>	
	public class StringItem : TickMarkItem
	{
		#region Public members 

		/// <summary>
		/// 建構子。
		/// </summary>
		/// <param name="location">標籤的位置。</param>
		/// <param name="value">標籤的儲存的值。</param>
		public StringItem(PointF location,object value):base(location,value)
		{		}


		#endregion

		#region Protected members


		/// <summary>
		/// 依比ˋ値的類型轉成字串
		/// </summary>
		/// <param name="format">Value 的型態</param>
		protected override string ToString(AxisLabelFormat format)
		{
			// For the five date and time kinds, Value must be a DateTime or the cast throws. The
			// kind only chooses the cast; the text is the DateTime's default string.
			switch( format )
			{
				case AxisLabelFormat.LongDate:
				case AxisLabelFormat.LongDateLongTime:
				case AxisLabelFormat.LongDateShortTime:
				case AxisLabelFormat.LongTime:
				case AxisLabelFormat.MonthDay:
					return ((DateTime)this.Value).ToString();					
			}
			return Value.ToString();
		}

		/// <summary>
		/// 依比ˋ値的類型轉成字串
		/// </summary>
		public override string ToString(LabelFormat labelFormat)
		{
			// General and Object keep the plain ToString text. Every other format type is handed
			// to LabelFormat.Convert.
			if( labelFormat.Format ==  FormatType.General ||
				labelFormat.Format == FormatType.Object)
				return Value.ToString();
			else
			{
				return labelFormat.Convert(Value);				
			}
		}
		#endregion



	}
}
