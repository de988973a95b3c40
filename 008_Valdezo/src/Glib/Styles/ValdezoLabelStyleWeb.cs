/*
 * Holds a chart label's appearance for design-time and XML persistence: text, font, alignment,
 * dock position, location, size, visibility and background. Size, Location, DockPosition and
 * Visible raise their own events only when the value actually changes. Text, TextAlignment, Font
 * and BackgroundObject raise no events. Moving the dock between a horizontal and a vertical edge
 * can square the size first, which raises SizeChanged before DockPositionChanged. The
 * ShouldSerialize methods persist most properties only while the label is visible.
 * GenerateXmlStyle and RetrieveXmlStyle round-trip the same set of keys.
 */
using System;
using Valdezo.Glib.Container.Layout;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.Design;
using System.Collections;
using System.Xml;

using Valdezo.Elements.Background;
using Valdezo.Utils.Serialization;

namespace Valdezo.Glib.Styles
{
	[Category("Appearance"),
	TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter)),
	PersistenceMode(PersistenceMode.InnerProperty)]
	public class ValdezoLabelStyleWeb : ElementStyle,IStyleSerializer
	{
		private Position dockPosition;
		private bool visible;
		private string text;
		private StringAlignment textAligment;
		private Font font;
		private Point location;
		private Size size;
		private BackgroundStyle background;
		private string name;
		/// <summary>
		/// Only stored and returned in this type.
		/// </summary>
		private object[] ignoreNode;

		/// <summary>
		/// Raised only through Value_Changed.
		/// </summary>
		public event EventHandler ValueChanged;
		public event EventHandler DockPositionChanged;
		public event EventHandler LocationChanged;
		public event EventHandler SizeChanged;
		public event EventHandler VisibleChanged;

		/// <summary>
		/// visible stays false, font stays null, and the background is created on first read.
		/// </summary>
		public ValdezoLabelStyleWeb()
		{
			textAligment = StringAlignment.Center;
			size = Size.Empty;
			location = Point.Empty;
			text = "Title";
		}

		[Description("The Background Object for this Label."),
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		PersistenceMode(PersistenceMode.InnerProperty)]
		public override BackgroundStyle BackgroundObject
		{
			get
			{
				// Created lazily, so reading BackgroundObject never returns null unless null was
				// assigned through the setter.
				if (background == null) 
					background = new BackgroundStyle();
				return background;
				
			}
			set
			{
				background = value;
			}
		}

		[Description("The height and width of the control."),
		NotifyParentProperty(true)]
		public Size Size
		{
			get
			{
				return size;
			}
			set
			{

				// Size.Equals compares width and height, so resizing to the same dimensions raises
				// no SizeChanged.
				if (!size.Equals(value))
				{
					size = value;
					if (SizeChanged != null)
					{
						SizeChanged(this,EventArgs.Empty);
					}
				}
			}
		}

		[Description("The coordinates of the upper-left corner of the control relative to the upper-left corner of its container."),
		NotifyParentProperty(true)]
		public Point Location
		{
			get
			{
				return location;
			}
			set
			{
				if (!location.Equals(value))
				{
					location = value;
					if (LocationChanged != null)
					{
						LocationChanged(this,EventArgs.Empty);
					}
				}
			}
		}

		[Description("The docking position of the label"),
		DefaultValue(Position.Top),
		NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.Repaint)]
		public Position DockPosition
		{
			get
			{
				return dockPosition;
			}
			set
			{
				if (dockPosition != value)
				{
					int height,width;
					// The resize depends on the old and new positions. Top to Left with 200x30
					// becomes 30x30 because width exceeds height. Left to Bottom with 30x120
					// becomes 30x30. A move from any other position, such as Custom, never
					// resizes. The resize goes through Size, so SizeChanged fires first.
					if (dockPosition == Position.Bottom || dockPosition == Position.Top)
					{
						if (value == Position.Left ||value == Position.Right)
						{
							if (Size.Width > Size.Height)
							{
								height = size.Height;
								Size = new Size(height,height);
							}
						}
					}
					else if (dockPosition == Position.Left || dockPosition == Position.Right)
					{
						if (value == Position.Top  ||value == Position.Bottom)
						{
							if (Size.Width < Size.Height)
							{
								width = size.Width;
								Size = new Size(width,width);
							}
						}
					}
					dockPosition = value;
					if (DockPositionChanged != null)
					{
						DockPositionChanged(this,EventArgs.Empty);
					}
				}
			}
		}

		[NotifyParentProperty(true),
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		Description("Determines whether the label is visible or hidden.")]
		public bool Visible
		{
			get
			{
				return visible;
			}
			set
			{
				if (visible != value)
				{
					visible = value;
					if (VisibleChanged != null)
					{
						VisibleChanged(this,EventArgs.Empty);
					}
				}				
			}
		}

		[Description("The text contained in the control"),
		DefaultValue("Title"),
		NotifyParentProperty(true)]
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				// Text, TextAlignment and Font are stored without any event or equality check.
				text = value;
			}
		}

		[Description("Determines the position of the text within the label."),
		DefaultValue(StringAlignment.Center),
		NotifyParentProperty(true)]
		public StringAlignment TextAlignment
		{
			get
			{
				return textAligment;
			}
			set
			{
				textAligment = value;
			}
		}

		[Description("The font used display text in the Label"),
		NotifyParentProperty(true)]
		public Font Font
		{
			get
			{
				return font;
			}
			set
			{
				font = value;
			}
		}

		
		// Functions to control serialization.	
		protected bool ShouldSerializeBackgroundObject()
		{
			// While the label is hidden, none of these properties is persisted. Location is
			// persisted only when docked at Custom, and TextAlignment only when it is not Center.
			return (visible);
		}
		private bool ShouldSerializeSize()
		{
			return (visible);
		}
		private bool ShouldSerializeLocation()
		{
			return (visible && dockPosition.Equals(Position.Custom));
		}
		private bool ShouldSerializeFont()
		{
			return (visible);
		}
		private bool ShouldSerializeDockPosition()
		{
			return (visible);
		}
		private bool ShouldSerializeText()
		{
			return (visible);
		}
		private bool ShouldSerializeTextAlignment()
		{
			return (visible && textAligment != StringAlignment.Center);
		}

		#region Event Controls

		private void Value_Changed(EventArgs e)
		{
			if (ValueChanged != null)
			{
				ValueChanged(this,e);
			}
		}

		private void LabelStyle_BackgroundChanged(object sender, EventArgs e)
		{
			Value_Changed(e);
		}

		#endregion

		#region IStyleSerailizer

		public virtual IDictionary GenerateXmlStyle()
		{
			// The collection of name and value properties to generate xml style.
			Hashtable returnHashtable = new Hashtable();
			// Font keys are added only when a font is set. RetrieveXmlStyle treats them as
			// optional for the same reason.
			returnHashtable.Add("Name",this.XmlName);
			returnHashtable.Add("Type",this.GetType());
			returnHashtable.Add("DockPosition",this.DockPosition);
			returnHashtable.Add("ForeColor",ColorTranslator.ToHtml(this.ForeColor));
			returnHashtable.Add("X",this.Location.X);
			returnHashtable.Add("Y",this.Location.Y);
			returnHashtable.Add("Width",this.Size.Width);
			returnHashtable.Add("Height",this.Size.Height);
			returnHashtable.Add("Text",this.Text);
			returnHashtable.Add("TextAlignment",this.TextAlignment);
			returnHashtable.Add("Visible",this.Visible);

			if (font != null)
			{
				returnHashtable.Add("Font-Name",this.Font.Name);
				returnHashtable.Add("Font-Style",this.Font.Style);
				returnHashtable.Add("Font-Size",this.Font.Size);
			}			
			return returnHashtable;
		}


		public virtual bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			// DockPosition is applied first and may square the current size. The stored Width and
			// Height are applied afterwards and replace that size. Any missing required element or
			// parse failure returns false, with earlier values already applied.
			try
			{
				// Minimum requirements for retrieving... 
				DockPosition = (Position)Enum.Parse(typeof(Position),xmlDoc["DockPosition"].InnerXml);
				ForeColor = ColorTranslator.FromHtml(xmlDoc["ForeColor"].InnerXml);
				// Text is read with InnerText, so escaped characters come back unescaped. The
				// other values use InnerXml.
				Text = xmlDoc["Text"].InnerText;
				TextAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment),xmlDoc["TextAlignment"].InnerXml);
				Visible = Boolean.Parse( xmlDoc["Visible"].InnerXml );
				// Modifing..
				int x = Int32.Parse(xmlDoc["X"].InnerXml);
				int y = Int32.Parse(xmlDoc["Y"].InnerXml);
				int width = Int32.Parse(xmlDoc["Width"].InnerXml);
				int height = Int32.Parse(xmlDoc["Height"].InnerXml);				
				Location = new Point(x,y);
				Size = new Size(width,height);
				// Conditions retrieving.
				if (xmlDoc["Font-Name"] != null && xmlDoc["Font-Name"].InnerXml.Length > 0 )
				{
					string fName = xmlDoc["Font-Name"].InnerXml;
					float fSize = Single.Parse(xmlDoc["Font-Size"].InnerXml);
					FontStyle fStyle = (FontStyle)Enum.Parse(typeof(FontStyle),xmlDoc["Font-Style"].InnerXml);
					Font = new Font(fName,fSize,fStyle);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Hidden from the property grid and from designer serialization. It is used only as the
		/// "Name" entry of the XML style.
		/// </summary>
		[System.ComponentModel.Browsable(false),System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string XmlName
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}

		[System.ComponentModel.Browsable(false),System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] IgnoreNode
		{
			get
			{
				return ignoreNode;
			}
			set
			{
				this.ignoreNode = value;
			}
		}

		#endregion
	}
}
