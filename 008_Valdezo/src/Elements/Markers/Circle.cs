using System.Drawing;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Markers are small drawings which can be drawn 
	/// at position in the drawing area depending on the layout. 
	/// </summary>
	public class Circle : Marker
	{
		public Circle():base()
		{
		}

		public override void DrawMarker(Graphics g, Rectangle rect)
		{
			using (SolidBrush blueBrush = new SolidBrush(Color.Blue))
			g.FillEllipse(blueBrush, rect);		    
		}

		public override void DrawMarker(Graphics g, Rectangle rect, Color color)
		{
			using (SolidBrush blueBrush = new SolidBrush(color))
			g.FillEllipse(blueBrush, rect);	
		}
	}
}
