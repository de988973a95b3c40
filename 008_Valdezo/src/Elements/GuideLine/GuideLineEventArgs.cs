/*
 * Carries the bounds of a guide line between chart parts: a floating-point rectangle in screen
 * coordinates and an integer rectangle in world coordinates. Both are value types, so the event
 * args keep their own copies, and the settable properties let handlers replace them.
 */
using System;
namespace Valdezo.Elements.GuideLine
{
	/// <summary>
	/// Class that contains information about an event raised by guide line events
	/// </summary>
	public class GuideLineEventArgs : EventArgs
	{
		private System.Drawing.RectangleF screenBound;

		private System.Drawing.Rectangle worldBound;

		/// <summary>
		/// Constructor
		/// </summary>
		public GuideLineEventArgs() : base()
		{
			// Rectangle.Empty converts implicitly to RectangleF, and worldBound keeps its default
			// value.
			screenBound = System.Drawing.Rectangle.Empty;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="screenBound">screen coordinate system bound</param>
		/// <param name="worldBound">world coordinate system bound</param>
		public GuideLineEventArgs(System.Drawing.RectangleF screenBound , System.Drawing.Rectangle worldBound) : base()
		{
			this.screenBound = screenBound;
			this.worldBound = worldBound;
		}

		/// <summary>
		/// Rectangle in the screen coordinates
		/// </summary>
		public System.Drawing.RectangleF ScreenValue
		{
			get
			{
				return screenBound;
			}
			set
			{
				screenBound = value;
			}
		}
		/// <summary>
		/// Rectangle in the world coordinates
		/// </summary>
		public System.Drawing.Rectangle WorldValue
		{
			get
			{
				return worldBound;
			}
			set
			{
				worldBound = value;
			}
		}
	}
}
