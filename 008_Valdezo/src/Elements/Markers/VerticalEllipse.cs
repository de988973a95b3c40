/*
 * Draws a series marker as a filled ellipse inside the given rectangle, narrower than it is tall.
 * Both overloads compute the same shape: the width is 60% of the rectangle's, the height is the
 * full height, and the ellipse is centred horizontally. One overload fills in blue and the other
 * in the caller's colour.
 */
namespace Valdezo.Elements.Markers
{
	using System.Drawing;
	

	/// <summary>
	/// VerticalEllipse에 대한 요약 설명입니다.
	/// </summary>
	public class VerticalEllipse:Marker
	{
		/// <summary>
		/// 기본 생성자
		/// </summary>
		public VerticalEllipse()
		{
		}

		/// <summary>
		/// 수직 타원을 기본 Blue 색상으로 그리게 되는 구현화 메소드
		/// </summary>
		/// <param name="g">
		///	화면에 그림을 그리는 Device Context
		///</param>
		///<param name="rect">
		///	Marker 가 그려질 사각 영역
		///</param>
		public override void DrawMarker( Graphics g, Rectangle rect )
		{
			SolidBrush brush = new SolidBrush(Color.Blue);
			Rectangle marker = new Rectangle(0,0,10,10);
			// Integer arithmetic throughout: for a 25x20 rectangle at (0,0), the width is 15, and
			// X is 12 - 7 = 5.
			marker.Width = (int)(rect.Width * 0.6);
			marker.Height = rect.Height;
			marker.X = rect.X + ( rect.Width/2 - marker.Width/2 );
			marker.Y = rect.Y;

			g.FillEllipse( brush, marker );			
			brush.Dispose();
		}		

		/// <summary>
		/// 이방향 타원이 그려질 형태를 그리게 되는 메소드
		/// </summary>
		/// <param name="g">
		///		화면에 그림을 그리는 Device Context
		///</param>
		///<param name="rect">
		///	Marker 가 그려질 사각 영역
		///</param>
		///<param name="color">
		///	마크할 브러시 색상
		///</param>
		public override void DrawMarker( Graphics g, Rectangle rect, Color color )
		{
			SolidBrush brush = new SolidBrush( color );
			Rectangle marker = new Rectangle(0,0,10,10);
			marker.Width = (int)(rect.Width * 0.6);
			marker.Height = rect.Height;
			// Centring works as in the blue overload: half the rectangle width minus half the
			// ellipse width, both rounded down.
			marker.X = rect.X + ( rect.Width/2 - marker.Width/2 );
			marker.Y = rect.Y;

			g.FillEllipse( brush , marker );
			brush.Dispose();
		}
	}
}
