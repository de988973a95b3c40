/*
 * Holds axis labels for a logarithmic scale, where the longest text is chosen by comparing only
 * the first and last labels.
 */
using System;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// LogarithmLabels에 대한 요약 설명입니다.
	/// </summary>
	/// 
	public class LogarithmLabels:AxisLabels
	{
		public LogarithmLabels()
		{
		}

		/// <summary>
		/// 가장 길이가 긴 Label의 Text를 리턴하는 함수
		/// </summary>
		/// <returns>긴 Label의 String</returns>
		public override string GetMaxString()
		{
			if( this.Count >=2 )
			{
				// With two or more labels, a tie goes to the last one; for example, lengths 4 and
				// 4 return the last label.
				if( this[0].ToString().Length > this[this.Count-1].ToString().Length )
					return (this[0].ToString());
				else
					return (this[Count-1].ToString());
			}
			else
				return this[0].ToString();
		}


		/// <summary>
		/// Works the same way, but measures lengths on text formatted with labelFormat, so it can
		/// pick a different label than the other overload.
		/// </summary>
		public override string GetMaxString(LabelFormat labelFormat)
		{
			if( this.Count >=2 )
			{
				if( this[0].ToString(labelFormat).Length > this[this.Count-1].ToString(labelFormat).Length )
					return (this[0].ToString(labelFormat));
				else
					return (this[Count-1].ToString(labelFormat));
			}
			else
				return this[0].ToString(labelFormat);
		}
	}
}
