namespace Valdezo.Elements
{
	using System;
	using System.ComponentModel;

	using Valdezo.Glib.Styles;

	/// <summary>
	/// IElement defines a chart element with a style.
	/// </summary>
	public interface IElement
	{
		/// <summary>
		/// Raised when the style of the element changed.
		/// </summary>
		event System.EventHandler ElementStyleChanged;

		/// <summary>
		/// The style of the element.
		/// </summary>
		[TypeConverter(typeof(ExpandableObjectConverter))]
		ElementStyle Style{get;set;}
	}
}
