using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

using Valdezo.Glib.Styles;

namespace Valdezo.Elements.Markers
{
	/// <summary>
	/// The type and size of the markers drawn at data points.
	/// </summary>
	public class MarkerProperties : Properties
	{
		private Size markerSize;
		private MarkerType markerType;

		public MarkerProperties()
		{
			Reset();
		}

		[NotifyParentProperty(true),
		Description("The size of the marker."),
		DefaultValue(typeof(Size), "10, 10")]
		public Size MarkerSize
		{
			get { return markerSize; }
			set
			{
				if (markerSize != value)
				{
					markerSize = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true),
		Description("The shape of the marker."),
		DefaultValue(MarkerType.Square)]
		public MarkerType MarkerType
		{
			get { return markerType; }
			set
			{
				if (markerType != value)
				{
					markerType = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		public override void Reset()
		{
			markerSize = new Size(10, 10);
			markerType = MarkerType.Square;
		}

		// XML serialization.

		public override System.Collections.IDictionary GenerateXmlStyle()
		{
			System.Collections.Hashtable dict = new System.Collections.Hashtable();

			dict.Add("Name", this.XmlName);
			dict.Add("Type", this.GetType());
			dict.Add("MarkerSize-Width", MarkerSize.Width);
			dict.Add("MarkerSize-Height", MarkerSize.Height);
			dict.Add("MarkerType", MarkerType);

			return dict;
		}

		public override bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				MarkerSize = new Size(int.Parse(xmlDoc["MarkerSize-Width"].InnerXml), int.Parse(xmlDoc["MarkerSize-Height"].InnerXml));
				MarkerType = (MarkerType)Enum.Parse(typeof(MarkerType), xmlDoc["MarkerType"].InnerXml);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
