using System;
using System.Collections;
using System.ComponentModel;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.ComponentModel.Design;
using Valdezo.Utils;
using Valdezo.Utils.Debug;
using Valdezo.Utils.Serialization;
using Valdezo.Glib.Design.TypeConverters;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	///  define the color palette's base class
	///  @zh 色板的基类，所有新的色板类都必须继承于此类
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class ColorPalette : IStyleSerializer
	{
		/// <summary>
		/// define the array for store the color value
		/// @zh 用于存储色彩值的数组
		/// </summary>
		protected Color[] paletteColor;
		private String xmlname = String.Empty;
		private bool wireframe;
		private byte alpha;
		private bool grayscale;
		private object[] ignorNode;


		/// <summary>
		/// Initialize a new instance of the ColorPalette
		/// @zh 初始化新的ColorPalette的新实例
		/// </summary>
		protected ColorPalette()
		{
			alpha = 255;
			xmlname = "ColorPalette";
		}


		/// <summary>
		/// Clone the value from another ColorPalette
		/// </summary>
		/// <param name="colorPalette">The source ColorPalette</param>
		public bool Clone(ColorPalette colorPalette)
		{
			try
			{
				this.Alpha = colorPalette.Alpha;
				this.Wireframe = colorPalette.Wireframe;
				if(this.GetType() == typeof(Valdezo.Glib.Styles.CustomPalette)) this.Palettes = colorPalette.Palettes;
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Generate the Xml style
		/// </summary>
		public IDictionary GenerateXmlStyle()
		{
			System.Collections.Hashtable hashtable = new Hashtable();

			hashtable.Add("Name", this.XmlName);
			hashtable.Add("Type", this.GetType());
			hashtable.Add("Alpha", this.Alpha);
			hashtable.Add("Wireframe", this.Wireframe);
			return hashtable ;
		}
		/// <summary>
		/// Reload the Xml style into style
		/// </summary>
		public bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				this.Alpha = Byte.Parse(xmlDoc["Alpha"].InnerXml);
				this.Wireframe = bool.Parse(xmlDoc["Wireframe"].InnerXml);
				return true;
			}
			catch
			{
				return false;
			}
		}

		#region Properties

		/// <summary>
		/// define ignor node 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] IgnoreNode
		{
			get { return ignorNode; }
			set { ignorNode = value; }
		}

		/// <summary>
		/// define the xml name 
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string XmlName
		{
			get { return xmlname; }
			set { xmlname = value; }
		}

		/// <summary>
		/// The wireframe indicates draw only the outline.
		/// @zh wireframe（线框）指示是否只绘制线框
		/// </summary>
		[DefaultValue(false)]
		[Description("Idicated draw only outline")]
		[NotifyParentProperty(true)]
		public bool Wireframe { get { return wireframe; } set { if (wireframe != value) { wireframe = value; if(ValueChanged!=null)ValueChanged(this,EventArgs.Empty); } } }

		/// <summary>
		/// Grayscale indicates draw the grayscale graphic objects.
		/// </summary>
		[Browsable(false)]
		[DefaultValue(false)]
		[Description("Idicated draw grayscale graphics object.")]
		public virtual bool GrayScale { get { return grayscale; } set { if (grayscale != value) { grayscale = value; if (ValueChanged != null)ValueChanged(this, EventArgs.Empty); } } }

		/// <summary>
		/// The Alpha value indicates the transparency of the color.
		/// </summary>
		[DefaultValue((byte)255)]
		[Description("The alpha value indicates the transparency of the color.")]
		[NotifyParentProperty(true)]
		public byte Alpha { get { return alpha; } set { if (alpha != value) { alpha = value; if (ValueChanged != null)ValueChanged(this, EventArgs.Empty); } } }

		/// <summary>
		/// the collection of the color
		/// </summary>
		[Browsable(true)]
		[Description("The collection of the color.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual Color[] Palettes
		{
			get
			{
				if (paletteColor == null)
				{
					paletteColor = GetColor();
				}
				return paletteColor;
			}
			set
			{
				if (this.GetType() != typeof(CustomPalette)) return;
				paletteColor = value;
			}
		}

		#endregion

		#region private & protected method

		/// <summary>
		/// custom color for the palette
		/// </summary>
		protected abstract Color[] GetColor();

		/// <summary>
		/// call the designer , set or get the value of the designer
		/// </summary>
		protected virtual bool ShouldSerializePalettes()
		{
			return false; 
		}

		private bool ShouldSerializeAlpha()
		{
			if (this.alpha == 255)
			{
				return false;
			}
			return true;
		}

		private bool ShouldSerializeWireframe()
		{
			if (this.wireframe)
			{
				return true;
			}
			return false;
		}		

		
		#endregion

		#region Event

		/// <summary>
		///  called by custom palette
		/// </summary>
		public virtual event System.EventHandler UseCustomPalette;

		/// <summary>
		/// called by property changed
		/// </summary>
		public event System.EventHandler ValueChanged;

		#endregion

	}
}
