/*
 * Carries event data for a click on a legend entry. It copies the tool tip, text and index from a
 * LegendHitTestInfo when the event is created, and they are read-only afterwards.
 */
using System;

namespace Valdezo.Elements.Legend
{
	/// <summary>
	/// Legend 항목이 히트 되었을 때의 이벤트 아규먼트
	/// </summary>
	public class LegendHitTestEventArgs : System.EventArgs
	{
		/// <summary>
		/// 기본 생성자
		/// </summary>
		/// <param name="info">히트 된 Legend 항목의 정보</param>
		public LegendHitTestEventArgs(LegendHitTestInfo info)
		{
			// With a null info, the fields keep their defaults: null strings and index 0.
			if( info != null )
			{
				this.toolTip = info.ToolTip;
				this.index = info.Index;
				this.text = info.Text;
			}	
		}

		/// <summary>
		/// 히트 된 Legend 요소의 Tip
		/// </summary>
		/// <value>
		///		Hit 된 Legend 요소의 Tip
		///</value>
		public string ToolTip
		{
			get{ return toolTip; }
		}

		/// <summary>
		/// Hit 된 Item 의 Label 값
		/// </summary>
		/// <value>
		///		Hit 된 Item 의 Label 값
		///</value>
		public string Text
		{
			get{ return text; } 
		}

		/// <summary>
		/// Hit 된 아이템의 Index
		/// </summary>
		/// <value>
		///		Hit 된 아이템의 Index
		///</value>
		public int Index
		{
			get{ return index;}
		}


		#region private fields
		/// <summary>
		/// 히트된 정보 객체의 ToolTip 
		/// </summary>
		private string toolTip;

		/// <summary>
		/// 해당 Legend 항목의 Text 내용
		/// </summary>
		private string text;

		/// <summary>
		/// Index
		/// </summary>
		private int index;

		#endregion
	}
}
