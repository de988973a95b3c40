using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Media;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;
using System.Xml.Serialization;
using ValdezoProperties = Valdezo.Glib.Styles;
using ValdezoElement = Valdezo.Elements;

namespace Valdezo.Charts
{
	/// <summary>
	/// Provides datapoint label style properties.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class DataPointLabelStyle : Valdezo.Utils.Serialization.IStyleSerializer
	{
		#region private variables

		/// <summary>
		/// Datapoint output format specification.
		/// </summary>
		private ValdezoProperties.DataPointFormat datapointFormat;
		/// <summary>
		/// Content alignment.
		/// </summary>
		private ValdezoProperties.ValdezoContentAlignment align;
		/// <summary>
		/// Datapoint background representation.
		/// </summary>
		private ValdezoElement.Background.BackgroundStyle backgroundObject;
		/// <summary>
		/// Represents the foreground color of datapoint text.
		/// </summary>
		private System.Drawing.Color foreColor;
		/// <summary>
		/// Represents the font style of datapoint text.
		/// </summary>
		private System.Drawing.Font font;
		/// <summary>
		/// Visible status of the datapoint.
		/// </summary>
		private bool visible;
		/// <summary>
		/// Array Representing Chart Style Items.
		/// </summary>
		internal System.Collections.ArrayList styleItems;
		/// <summary>
		/// Chart Style Collection.
		/// </summary>
		private DataPointStyleCollection styleCollection;
		/// <summary>
		/// XML Style Name
		/// </summary>
		private string name;
		/// <summary>
		/// Xml Style Collection
		/// </summary>
		private object[] ignoreNode;

		#endregion

		#region constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		public DataPointLabelStyle()
			: base()
		{
			name = GetType().Name;
			foreColor = System.Drawing.Color.Black;
			backgroundObject = new ValdezoElement.Background.BackgroundStyle();
			datapointFormat = new ValdezoProperties.DataPointFormat();
			visible = false;
			styleItems = new System.Collections.ArrayList();
			font = new System.Drawing.Font("Tahoma", 8);
			datapointFormat.ValueChanged += new System.EventHandler(DataPoint_FormatChanged);
		}

		#endregion

		#region public methods

		/// <summary>
		/// Generates a cloned property of datapointLabelstyle.
		/// </summary>
		/// <param name="datapointStyle">Source datapointstyle to clone new one.</param>
		/// <returns>True if successfully cloned, otherwise false.</returns>
		public bool Clone(DataPointLabelStyle datapointStyle)
		{
			try
			{
				if (datapointStyle.DataPointStyles.InnerArray.Count > 0)
				{
					DataPointStyle[] styles = (DataPointStyle[])datapointStyle.DataPointStyles.InnerArray.ToArray(typeof(DataPointStyle));
					DataPointStyles.Clear();
					DataPointStyles.AddRange(styles);
				}
				ForeColor = datapointStyle.ForeColor;
				Font = datapointStyle.Font;
				Alignment = datapointStyle.Alignment;
				Format = datapointStyle.Format;
				this.Visible = datapointStyle.Visible;
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region public properties

		/// <summary>
		/// Gets or sets the output format specification for the datapoint.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		Description("Datapoint Format specification.")
        ]
		public ValdezoProperties.DataPointFormat Format
		{
			get
			{
				return datapointFormat;
			}
			set
			{
				if (datapointFormat != null)
					datapointFormat.ValueChanged -= new System.EventHandler(DataPoint_FormatChanged);
				datapointFormat = value;
				if (datapointFormat != null)
					datapointFormat.ValueChanged += new System.EventHandler(DataPoint_FormatChanged);
			}
		}

		/// <summary>
		/// Gets or sets a <see cref="Valdezo.Glib.Styles.ValdezoContentAlignment"/> representing
		/// how the text is aligned in the datapoint.
		/// </summary>
		[
		DefaultValue(ValdezoProperties.ValdezoContentAlignment.Auto),
		NotifyParentProperty(true),
		Description("Determines how text is aligned in at a datapoint."),
        ]
		public ValdezoProperties.ValdezoContentAlignment Alignment
		{
			get
			{
				return align;
			}
			set
			{
				if (align != value)
				{
					align = value;
					OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a System.Drawing.Color representing
		/// the foreground color of the datapoint text.
		/// </summary>
		[
		DefaultValue(typeof(System.Drawing.Color), "Black"),
		Description("The foreground color of the datapoint text."),
		NotifyParentProperty(true)
		]
		public System.Drawing.Color ForeColor
		{
			get
			{
				return foreColor;
			}
			set
			{
				if (foreColor != value)
				{
					foreColor = value;
					OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a Font object representing
		/// the font style of the datapoint text.
		/// </summary>
		[
		DefaultValue(typeof(System.Drawing.Font), "Tahoma, 8"),
		NotifyParentProperty(true),
		Description("The datapoint font style.")
		]
		public System.Drawing.Font Font
		{
			get
			{
				return font;
			}
			set
			{
				if (font != value)
				{
					font = value;
					OnValueChanged();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the
		/// datapoint is displayed.
		/// </summary>
		[
		DefaultValue(false),
		Description("A value indicating whether the datapoint is displayed."),
		NotifyParentProperty(true)
		]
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
					OnValueChanged();
					if (VisibleChanged != null)
						VisibleChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets a collection representing the datapointlabel styles.
		/// </summary>
		[
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(CollectionEditor), typeof(UITypeEditor)),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public DataPointStyleCollection DataPointStyles
		{
			get
			{
				if (styleCollection == null)
				{
					styleCollection = CreateCollections();
				}
				return styleCollection;
			}
		}

		/// <summary>
		/// Create DataPointStyle Collection.
		/// </summary>
		/// <returns>A DataPointStyleCollection.</returns>
		private DataPointStyleCollection CreateCollections()
		{
			return new DataPointStyleCollection(this);
		}

		#endregion

		#region private handler

		/// <summary>
		/// Set the Format object changed.
		/// </summary>
		/// <param name="sender">Source of event.</param>
		/// <param name="e">Event is triggered.</param>
		private void DataPoint_FormatChanged(object sender, System.EventArgs e)
		{
			datapointFormat = (ValdezoProperties.DataPointFormat)sender;
			OnValueChanged();
		}

		/// <summary>
		/// Indicate an event when property is changed.
		/// </summary>
		protected virtual void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, System.EventArgs.Empty);
		}

		#endregion

		#region public and internal event handlers

		/// <summary>
		/// Serves as an event handler when an item in the 
		/// collection changed.
		/// </summary>
		/// <param name="sender">The source of event.</param>
		/// <param name="e">Event data.</param>
		public virtual void OnCollectionItemChanged(object sender, System.EventArgs e)
		{
			OnValueChanged();
		}

		#endregion

		#region public events

		/// <summary>
		/// Public event handler to indicate an event when property is changed.
		/// </summary>
		public event System.EventHandler ValueChanged;

		/// <summary>
		/// Public event handler to indicate an event when Visible property is changed.
		/// </summary>
		public event System.EventHandler VisibleChanged;

		#endregion

		#region public methods serializer

		/// <summary>
		/// Decides whether the property is serialized.
		/// </summary>
		private bool ShouldSerializeFormat()
		{
			return visible;
		}

		#endregion

		#region public methods deserializer

		/// <summary>
		/// This method used by Chart Serializer to generate a hashtable
		/// that represents the datapoint label style members.
		/// Hashtable provide a list of member properties name and its value.
		/// </summary>
		/// <returns>A hashtable of the datapoint label style members.</returns>
		public virtual System.Collections.IDictionary GenerateXmlStyle()
		{
			System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
			hashtable.Add("Name", XmlName);
			hashtable.Add("Type", this.GetType());
			hashtable.Add("Alignment", Alignment);
			hashtable.Add("ForeColor", ColorTranslator.ToHtml(ForeColor));
			hashtable.Add("Visible", this.Visible);
			hashtable.Add("Format-Column", this.Format.Column);
			hashtable.Add("Format-Label", this.Format.Label);
			hashtable.Add("Format-Percent", this.Format.Percent);
			hashtable.Add("Format-Row", this.Format.Row);
			hashtable.Add("Format-Value", this.Format.Value);
			if (this.Font != null)
			{
				hashtable.Add("Font-Name", Font.Name);
				hashtable.Add("Font-Style", Font.Style);
				hashtable.Add("Font-Size", Font.Size);
			}
			return hashtable;
		}

		/// <summary>
		/// Retrieves the style information from the XML document.
		/// </summary>
		/// <param name="xmlDoc">An xml node holding the datapoint label style.</param>
		/// <returns>True if successfully completed, otherwise false.</returns>
		public virtual bool RetrieveXmlStyle(System.Xml.XmlNode xmlDoc)
		{
			try
			{
				this.ForeColor = ColorTranslator.FromHtml(xmlDoc["ForeColor"].InnerXml);
				this.Alignment = (ValdezoProperties.ValdezoContentAlignment)Enum.Parse(typeof(ValdezoProperties.ValdezoContentAlignment),xmlDoc["Alignment"].InnerXml);
				this.Visible = bool.Parse(xmlDoc["Visible"].InnerXml);
				Format.Column = bool.Parse(xmlDoc["Format-Column"].InnerXml);
				Format.Label = bool.Parse(xmlDoc["Format-Label"].InnerXml);
				Format.Percent = bool.Parse(xmlDoc["Format-Percent"].InnerXml);
				Format.Row = bool.Parse(xmlDoc["Format-Row"].InnerXml);
				Format.Value = bool.Parse(xmlDoc["Format-Value"].InnerXml);
				if (xmlDoc["Font-Name"].InnerXml.Length > 0)
				{
					string fontname = xmlDoc["Font-Name"].InnerXml;
					float fontsize = float.Parse(xmlDoc["Font-Size"].InnerXml);
					FontStyle fontStyle = (FontStyle)System.Enum.Parse(typeof(FontStyle), xmlDoc["Font-Style"].InnerXml);
					this.Font = new System.Drawing.Font(fontname, fontsize, fontStyle);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region IStyleSerializer Members

		/// <summary>
		/// Gets or sets xml style name.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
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

		/// <summary>
		/// Gets or sets ignoreNode object expression.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object[] IgnoreNode
		{
			get
			{
				return ignoreNode;
			}
			set
			{
				ignoreNode = value;
			}
		}

		#endregion
	}
}
