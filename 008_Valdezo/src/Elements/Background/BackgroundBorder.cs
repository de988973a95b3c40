/*
 * Describes a border by its visibility, color, width and dash style. It can copy another border,
 * save itself to a key-value table, load itself from XML, and draw itself around a rectangle, a
 * polyline or a path. Each property setter raises ValueChanged only when the value really changes,
 * so Clone and RetrieveXmlStyle raise one event for each property that differs. Drawing goes
 * through GetBorderPen, with the color's alpha replaced by the caller's value, and nothing is
 * drawn while Visible is false.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Xml;
using Valdezo.Glib.Design.UIEditors;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Valdezo.Utils.Debug;
using Valdezo.Utils.Serialization;

namespace Valdezo.Elements.Background
{
	[System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class BackgroundBorder : IStyleSerializer
	{
		private DashStyle dashStyle;
		
		private int width;
		private Color color;
		private bool visible;
		private string name;
		/// <summary>
		/// Only stored and returned here.
		/// </summary>
		private	object[] ignorNode;

		[Category("Style")]
		[Description("Occurs when the Style Changed.")]
		public event System.EventHandler ValueChanged;

		/// <summary>
		/// visible starts false and dashStyle starts Solid, the enum's zero value, which matches
		/// the DefaultValue attributes below.
		/// </summary>
		public BackgroundBorder()
		{
			color = System.Drawing.Color.DarkCyan;
			width = 1;
		}

		#region methods
		/// <summary>
		/// Copies through the property setters, so changes are announced. A null argument or any
		/// throw returns false, and properties set before the throw keep their new values.
		/// </summary>
		public bool Clone(BackgroundBorder backgroundBorder)
		{
			try
			{
				BorderWidth = backgroundBorder.BorderWidth; 
				Color = backgroundBorder.Color; 
				DashStyle = backgroundBorder.DashStyle; 
				Visible = backgroundBorder.Visible;
				return true;
			}
			catch
			{
				return false;
			}
		}


		#endregion


		#region IStyleSerializer Members
		//-- Generate Style From Exist Instance
		public IDictionary GenerateXmlStyle()
		{
		
			// Writes the color as an HTML color string, the form that ColorTranslator.FromHtml in
			// RetrieveXmlStyle reads back.
			Hashtable h = new Hashtable();

			//-- This is must
			h.Add("Name","BackgroundBorder");
			h.Add("Type",this.GetType());

			//-- Object Self
			h.Add("BorderWidth",this.BorderWidth);
			h.Add("Color",System.Drawing.ColorTranslator.ToHtml(this.Color));
			h.Add("DashStyle",this.DashStyle);
			h.Add("Visible",this.Visible);
		
			return h;
		}

		//-- Retrieve Style From Xml Instance,this object's properties
		public bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				// Each child element must exist. A missing element or text that cannot be parsed
				// returns false, and the properties already assigned in this order stay changed.
				BorderWidth = int.Parse(xmlDoc["BorderWidth"].InnerXml); 
				Visible = bool.Parse(xmlDoc["Visible"].InnerXml);  
				Color = System.Drawing.ColorTranslator.FromHtml(xmlDoc["Color"].InnerXml);
				DashStyle = (System.Drawing.Drawing2D.DashStyle) Enum.Parse(typeof(System.Drawing.Drawing2D.DashStyle),xmlDoc["DashStyle"].InnerXml) ;
				return true;
			}
			catch
			{
				return false;
			}
		}

	
		//-- This is must
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false)]
		public String XmlName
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

		//-- This is must
		[Browsable(false),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] IgnoreNode
		{
			get
			{
				return ignorNode;
			}
			set
			{
				ignorNode = value;
			}
		}

		#endregion
		#region properties

		[NotifyParentProperty(true),
		Description("The border color of this control."),
		DefaultValue(typeof(Color), "DarkCyan")] 
		public Color Color
		{
			get
			{
				return color;
			}
			set
			{
				if(color != value)
				{
					color = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true),
		Description("Indicating whether the border is displayed."),
		DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint)]
		public bool Visible
		{
			get 
			{
				return visible;
			}
			set
			{
				if(visible != value)
				{
					visible = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true),
		Description("The border width of this control."),
		DefaultValue(1)] 
		public int BorderWidth
		{
			get
			{
				return width;
			}
			set
			{
				if(width != value)
				{
					width = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		[NotifyParentProperty(true),
		Description("the style used for dashed lines drawn with this border object."),
		DefaultValue(DashStyle.Solid),
		Editor(typeof(Glib.Design.UIEditors.DashStyleEditor), typeof(UITypeEditor))]
		public DashStyle DashStyle
		{
			get
			{
				return dashStyle;
			}
			set
			{
				// DashStyle.Custom is refused silently and the old style is kept.
				if(dashStyle != value && value != DashStyle.Custom)
				{
					dashStyle = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}
		
		#endregion
		#region ShouldSerialize

		/// <summary>
		/// The designer persists color, width and dash style only while the border is visible and
		/// the value differs from its default.
		/// </summary>
		private bool ShouldSerializeColor()
		{
			return visible && color!=System.Drawing.Color.DarkCyan;
		}
		private  bool ShouldSerializeBorderWidth()
		{
			return visible && width!=1;
		}
		private bool ShouldSerializeDashStyle()
		{ 
			return visible && dashStyle!=DashStyle.Solid;
		}

		#endregion
		#region interface public

		/// <summary>
		/// Each call makes a new pen, which the caller must dispose.
		/// </summary>
		public Pen GetBorderPen(Color pcolor)
		{
			Pen retPen = new Pen(pcolor,width);
			retPen.DashStyle = dashStyle;
			return retPen;
		}

		/// <summary>
		/// alpha replaces the stored color's own alpha; for example, 128 draws DarkCyan half
		/// transparent. Errors are logged, not rethrown.
		/// </summary>
		public void ApplyBorder(Graphics g,byte alpha,Rectangle bound)
		{
			if(!visible)return;
			try
			{
				using (Pen p = GetBorderPen(Color.FromArgb(alpha, color)))
					g.DrawRectangle(p,bound);
			}
			catch
			{
				
				MDebug.Log("Can't Get Pen From Border Background",MDebug.Level.Red);
			}
		}
		public void ApplyBorder(Graphics g,byte alpha, PointF[] pts)
		{
			if(!visible)return;
			try
			{
				using (Pen p = GetBorderPen(Color.FromArgb(alpha, color)))
					g.DrawLines(p,pts);
			}
			catch
			{
				MDebug.Log("Can't Get Pen From Border Background",MDebug.Level.Red);
			}
		}
		
		public void ApplyBorder(Graphics g,byte alpha,GraphicsPath gp)
		{
			if(!visible)return;
			try
			{
				using (Pen p = GetBorderPen(Color.FromArgb(alpha, color)))
					g.DrawPath(p,gp);
			}
			catch
			{
				MDebug.Log("Can't Get Pen From Border Background",MDebug.Level.Red);
			}
		}

		#endregion

		#region private method

		/// <summary>
		/// Does nothing when no handler is attached.
		/// </summary>
		private void Value_Changed(EventArgs e)
		{
			if(ValueChanged != null)
				ValueChanged(this, e);		
		}

		#endregion
	}
}
