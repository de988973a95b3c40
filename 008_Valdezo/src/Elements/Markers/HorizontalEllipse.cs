/*
 * Draws a marker as a filled horizontal ellipse. The ellipse spans the full width of the given
 * rectangle and 60 percent of its height, centred vertically. One overload always fills with blue
 * and the other with a caller-supplied color; both create and dispose their own brush.
 */
using System.Drawing ;
using System.Drawing.Drawing2D ;
using System.Drawing.Design;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// 填入橫橢圓形的圖示
	/// </summary>	
	public class HorizontalEllipse : Marker
	{
		
		#region Constructor

		/// <summary>
		/// 建構子
		/// </summary>
		public HorizontalEllipse()
		{}

		#endregion

		#region Method

		/// <summary>
		/// 繪製橫橢圓的圖示
		/// </summary>
		/// <param name="g">薄繪物件</param>
		/// <param name="rect">繪畫的範圍</param>
		public override void DrawMarker(System.Drawing.Graphics g , Rectangle rect)
		{
			SolidBrush brush = new SolidBrush( Color.Blue );
			Rectangle newRect = new Rectangle(0,0,10,10);
			// Example: rect Y=10 and Height=20 give an ellipse 12 high at Y=10+(10-6)=14. Integer
			// division truncates both halves before they are subtracted.
			newRect.Height = (int)( rect.Height * 0.6 );
			newRect.Width = rect.Width ;
			newRect.X = rect.X  ;
			newRect.Y =  rect.Y +( rect.Height / 2 -newRect.Height /2 );
			g.FillEllipse( brush , newRect ); 
			brush.Dispose();
		}


		/// <summary>
		/// 繪製橫橢圓的圖示
		/// </summary>
		/// <param name="g">薄繪物件</param>
		/// <param name="rect">繪畫的範圍</param>
		/// <param name="color">填滿的色彩</param>
		public override void DrawMarker(System.Drawing.Graphics g , Rectangle rect, Color color)
		{
			SolidBrush brush = new SolidBrush( color );
			Rectangle newRect = new Rectangle(0,0,10,10);
			newRect.Height = (int)( rect.Height * 0.6 );
			newRect.Width = rect.Width ;
			newRect.X = rect.X  ;
			newRect.Y =  rect.Y +( rect.Height / 2 -newRect.Height /2 );
			g.FillEllipse( brush , newRect ); 
			brush.Dispose();
		}		
		#endregion
	}
}
