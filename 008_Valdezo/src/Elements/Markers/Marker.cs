/*
 * Base for data-point markers. The Draw overloads only turn their arguments into a rectangle and
 * pass it to DrawMarker, whose base versions draw nothing, so a derived marker overrides
 * DrawMarker to paint. The MarkerProperties value is stored for derived types and is not read
 * here.
 */
#region Using Derectives

using System.Drawing;
#endregion

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// Base class of the markers drawn at data points.
	/// </summary>
	public class Marker
	{
		#region Attributes

		private MarkerProperties m_markerProperties;

		#endregion Attributes

		#region Properties
		
		public virtual MarkerProperties markerProperties
		{
			get 
			{
				return m_markerProperties;
			}
			set 
			{
				 m_markerProperties = value;
			}
		}

		#endregion Properties
		#region Constructor

		public Marker()
		{
		}
		#endregion Constructor

		#region Methods

		public virtual void Draw(Graphics g , Rectangle rect)
		{
			DrawMarker( g , rect );
		}

		public virtual void Draw( Graphics g , Rectangle rect , Color color)
		{ 
			DrawMarker( g , rect , color );
		}

		public virtual void Draw( Graphics g , Size size , Point point , Color color)
		{ 
			// A width or height of zero or less draws nothing. The rectangle is centered on the
			// point using integer halves: size 7x5 at (100,50) gives X 97, Y 48, width 7 and
			// height 5.
			if(size.Width > 0 && size.Height > 0)
			{
				Rectangle markerRect = new Rectangle(0,0,0,0);
				markerRect.X = point.X - size.Width / 2;
				markerRect.Y = point.Y - size.Height / 2;
				markerRect.Width = size.Width;
				markerRect.Height = size.Height;
				DrawMarker( g , markerRect , color );
			}
		}
		#endregion Methods

		#region Graphics Rendering

		public virtual void DrawMarker(Graphics g , Rectangle rect)
		{ }

		public virtual void DrawMarker(Graphics g , Rectangle rect, Color color)
		{}
		#endregion
	}
}
