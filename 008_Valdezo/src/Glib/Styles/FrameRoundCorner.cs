using System;
using System.ComponentModel;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// Tells which corners of the inner path of a frame are rounded.
	/// All four corners are round by default.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FrameRoundCorner
	{
		private bool topLeft = true;
		private bool topRight = true;
		private bool bottomLeft = true;
		private bool bottomRight = true;

		public FrameRoundCorner()
		{
		}

		[NotifyParentProperty(true), DefaultValue(true)]
		public bool TopLeft
		{
			get { return topLeft; }
			set { topLeft = value; }
		}

		[NotifyParentProperty(true), DefaultValue(true)]
		public bool TopRight
		{
			get { return topRight; }
			set { topRight = value; }
		}

		[NotifyParentProperty(true), DefaultValue(true)]
		public bool BottomLeft
		{
			get { return bottomLeft; }
			set { bottomLeft = value; }
		}

		[NotifyParentProperty(true), DefaultValue(true)]
		public bool BottomRight
		{
			get { return bottomRight; }
			set { bottomRight = value; }
		}

		/// <summary>
		/// True when at least one corner is round.
		/// </summary>
		[Browsable(false)]
		public bool IsRound
		{
			get { return topLeft || topRight || bottomLeft || bottomRight; }
		}

		public void SetRoundFactor(bool topLeft, bool topRight, bool bottomLeft, bool bottomRight)
		{
			this.topLeft = topLeft;
			this.topRight = topRight;
			this.bottomLeft = bottomLeft;
			this.bottomRight = bottomRight;
		}

		/// <summary>
		/// The corners in the order the path builders of DrawingUtils read them:
		/// top left, top right, bottom left, bottom right.
		/// </summary>
		public bool[] GetRoundCornerFactor()
		{
			return new bool[] { topLeft, topRight, bottomLeft, bottomRight };
		}

		public override string ToString()
		{
			return string.Empty;
		}
	}
}
