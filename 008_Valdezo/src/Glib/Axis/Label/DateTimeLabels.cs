/*
 * Label collection for DateTime axis items that leaves items in their current order when asked to
 * sort. Both GetMaxString overloads return the first string of greatest length, or an empty string
 * when the collection is empty.
 */
namespace Valdezo.Glib.Axis.Label
{
	using System;
	using Valdezo.Glib.Styles;
	using Valdezo.Glib.Axis;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// AxisLabels that hold DateTimeItems.
	/// </summary>
	public class DateTimeLabels : AxisLabels
	{
		/// <summary>
		/// Leaves the DateTimeItems in their current order.
		/// </summary>
		public override void SortbyValue()
		{
		}

		/// <summary>
		/// Each item must be a DateTimeItem or the cast throws; on a tie in length, the earlier
		/// item wins.
		/// </summary>
		public override string GetMaxString()
		{
			string longestValue = String.Empty;
			for( int i=0; i < this.Count; i++)
			{
				if(((DateTimeItem)this[i]).ToString().Length > longestValue.Length)
				{
					longestValue = ((DateTimeItem)this[i]).ToString();
				}
			}
			return longestValue;
		}

		public override string GetMaxString(LabelFormat labelFormat)
		{
			string longestValue = String.Empty;
			for( int i=0; i < this.Count; i++)
			{
				if( this[i].ToString(labelFormat).Length > longestValue.Length)
				{
					longestValue = this[i].ToString(labelFormat);
				}
			}
			return longestValue;
		}

	}
}
