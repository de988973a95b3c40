namespace Valdezo.Elements.Frame
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	using Valdezo.Elements.Frame;
	using Valdezo.Glib.Drawing;
	using Valdezo.Glib.Styles;
	using Valdezo.Utils.Serialization;

	/// <summary>
	///	IValdezoFrame Interface defines all necessary members used EigenFrame.
	/// </summary>
	public interface IValdezoFrame : IStyleSerializer
	{
		#region Properties
	
		/// <summary>
		/// The FrameType to use.
		/// </summary>
		FrameType FrameType{get;set;}
		
		/// <summary>
		/// The Shadow width of Frame.
		/// </summary>
		float Shadow{get;set;}

		/// <summary>
		/// The shadow angle to be drawn.
		/// </summary>
		int ShadowAngle{get;set;}

		/// <summary>
		/// Color to draw shadow on Frame.
		/// </summary>
		Color ShadowColor{get;set;}
		
		/// <summary>
		/// Shows the frame or not.
		/// </summary>
		bool ShowFrame{get;set;}

		/// <summary>
		/// DashStyle to draw Frame.
		/// </summary>
		DashStyle DashStyle{get;set;}

		/// <summary>
		/// The ColorFrame for drawing.
		/// </summary>
		Color FrameColor{get;set;}

		/// <summary>
		/// The Background color for ColorFrame.
		/// </summary>
		Color FrameBackColor{get;set;}

        /// <summary>
        /// The border width for the frame
        /// </summary>
		int BorderWidth{get;set;}

		/// <summary>
		/// ImageFrameStyle to draw Frame.
		/// </summary>
		ImageFrameStyle ImageFrameStyle{get;set;}	

		/// <summary>
		/// Sets/Gets roundcorner.
		/// </summary>
		FrameRoundCorner RoundCorner{get;set;}
		#endregion Properties
	}
}
