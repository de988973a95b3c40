using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

using Valdezo.Glib.Styles;

namespace Valdezo.Charts.Bubble
{
	/// <summary>
	/// Define the property for bubble graph
	/// </summary>
	public class BubbleProperties : Properties
	{
		private Size bubbleMaxSize;
		private bool monoColor;
		private Color chartMonoColor;
		private bool lighting;

		public bool Clone(BubbleProperties bubbleProperties)
		{
			try
			{
				this.BubbleMaxSize = bubbleProperties.BubbleMaxSize;
				this.MonoColor = bubbleProperties.MonoColor;
				this.ChartMonoColor = bubbleProperties.ChartMonoColor;
				this.Lighting = bubbleProperties.Lighting;
				return true;
			}
			catch
			{
				return false;
			}
		}

		public BubbleProperties()
		{
			Reset();
		}

		/// <summary>
		/// The size in pixels of a bubble that holds the whole column total.
		/// </summary>
		[NotifyParentProperty(true),
		Description("The size of a bubble that holds the whole column total."),
		DefaultValue(typeof(Size), "100, 100")]
		public Size BubbleMaxSize
		{
			get { return bubbleMaxSize; }
			set
			{
				if (bubbleMaxSize != value)
				{
					bubbleMaxSize = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true),
		Description("Draws every bubble in ChartMonoColor."),
		DefaultValue(false)]
		public bool MonoColor
		{
			get { return monoColor; }
			set
			{
				if (monoColor != value)
				{
					monoColor = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true),
		Description("The color of the bubbles when MonoColor is set."),
		DefaultValue(typeof(Color), "Blue")]
		public Color ChartMonoColor
		{
			get { return chartMonoColor; }
			set
			{
				if (chartMonoColor != value)
				{
					chartMonoColor = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true),
		Description("Shades the bubbles from a white centre."),
		DefaultValue(true)]
		public bool Lighting
		{
			get { return lighting; }
			set
			{
				if (lighting != value)
				{
					lighting = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		public override void Reset()
		{
			bubbleMaxSize = new Size(100, 100);
			monoColor = false;
			chartMonoColor = Color.Blue;
			lighting = true;
		}

		// XML serialization.

		public override System.Collections.IDictionary GenerateXmlStyle()
		{
			System.Collections.Hashtable dict = new System.Collections.Hashtable();

			dict.Add("Name", this.XmlName);
			dict.Add("Type", this.GetType());
			dict.Add("BubbleMaxSize-Width", BubbleMaxSize.Width);
			dict.Add("BubbleMaxSize-Height", BubbleMaxSize.Height);
			dict.Add("MonoColor", MonoColor);
			dict.Add("ChartMonoColor", ColorTranslator.ToHtml(ChartMonoColor));
			dict.Add("Lighting", Lighting);

			return dict;
		}

		public override bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				BubbleMaxSize = new Size(int.Parse(xmlDoc["BubbleMaxSize-Width"].InnerXml), int.Parse(xmlDoc["BubbleMaxSize-Height"].InnerXml));
				MonoColor = bool.Parse(xmlDoc["MonoColor"].InnerXml);
				ChartMonoColor = ColorTranslator.FromHtml(xmlDoc["ChartMonoColor"].InnerXml);
				Lighting = bool.Parse(xmlDoc["Lighting"].InnerXml);
				return true;
			}
			catch
			{
				return false;
			}
		}
	}
}
