using System;
using System.Collections;
using System.Timers;
using System.Xml;
using System.Web.UI;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using ValdezoProperties = Valdezo.Glib.Styles;
using ValdezoElement = Valdezo.Elements;

namespace Valdezo.Charts.Bar
{
	/// <summary>
	/// BarProperties contains all of the settings used in the BarChart.
	/// </summary>
	public class BarProperties : Valdezo.Glib.Styles.Properties
	{
		#region private variables

		/// <summary>
		/// Space between group of bars
		/// </summary>
		private int spaceBetweenGroup;
		/// <summary>
		/// Value indicated whether cylinder bar.
		/// </summary>
		private bool cylinder;
		/// <summary>
		/// Value indicated whether stacked bars.
		/// </summary>
		private bool stacked;
		/// <summary>
		/// Value indicated whether unit bar.
		/// </summary>
		private bool unitBar;
		/// <summary>
		/// Value indicated whether bar series color.
		/// </summary>
		private bool series;
		/// <summary>
		/// Value of the series color.
		/// </summary>
		private Color[] seriesColor;
		/// <summary>
		/// Number of series.
		/// </summary>
		private int nSeries;
		/// <summary>
		/// Spacing between bars.
		/// </summary>
		private int barspacing;
		/// <summary>
		/// Radius of the corner.
		/// </summary>
		private int roundCorner;
		/// <summary>
		/// Series Style collection.
		/// </summary>
		private BarSeriesStyleCollection seriesCollection;
		/// <summary>
		/// Bar Series Style ararylist.
		/// </summary>
		[NonSerialized()]
		internal ArrayList seriesArrayList;

		#endregion

		#region constructors

		/// <summary>
		/// Default constructor of the BarProperties.
		/// </summary>
		public BarProperties()
			: base()
		{
			spaceBetweenGroup = 10;
			seriesArrayList = new ArrayList();
			roundCorner = 10;
		}

		#endregion

		#region public methods

		/// <summary>
		/// Create a cloned property of BarProperties.
		/// </summary>
		/// <param name="barProperties">Source BarProperties object.</param>
		/// <returns>True, if Cloned, otherwise false.</returns>
		public bool Clone(BarProperties barProperties)
		{
			try
			{
				this.BarSpacing = barProperties.BarSpacing;
				this.Cylinder = barProperties.Cylinder;
				this.GroupSpacing = barProperties.GroupSpacing;
				this.Stacked = barProperties.Stacked;
				this.Series = barProperties.Series;
				this.SeriesStyle.Clear();
				this.SeriesStyle.AddRange((BackgroundSeriesStyle[])barProperties.SeriesStyle.InnerArray.ToArray(typeof(BackgroundSeriesStyle)));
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
		/// The bar's corner radius.
		/// </summary>
		[
		DefaultValue(10),
		NotifyParentProperty(true),
		]
		public int RoundCorner
		{
			get
			{
				return roundCorner;
			}
			set
			{
				if (roundCorner != value)
				{
					roundCorner = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the bars are unit.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(false),
		]
		public bool UnitBar
		{
			get
			{
				return unitBar;
			}
			set
			{
				if (unitBar != value)
				{
					unitBar = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the bars are cylinders.
		/// </summary>
		[
		DefaultValue(false),
		NotifyParentProperty(true),
		]
		public bool Cylinder
		{
			get
			{
				return cylinder;
			}
			set
			{
				if (cylinder != value)
				{
					cylinder = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the bars are series color.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(false),
		]
		public virtual bool Series
		{
			get
			{
				return series;
			}
			set
			{
				if (series != value)
				{
					series = value;
					if ((seriesCollection == null) || (seriesCollection.Count != NumSeries))
					{
						MakeSeriesStyle();
					};
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets a collection representing the series styles of the barchart.
		/// </summary>
		[
		NotifyParentProperty(true),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(CollectionEditor), typeof(UITypeEditor)),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public virtual BarSeriesStyleCollection SeriesStyle
		{
			get
			{
				if (seriesCollection == null)
				{
					seriesCollection = CreateSeriesCollection();
				}
				return seriesCollection;
			}
		}

		private BarSeriesStyleCollection CreateSeriesCollection()
		{
			return new BarSeriesStyleCollection(this);
		}

		/// <summary>
		/// Gets or sets A value indicating whether the bars are stacked.
		/// </summary>
		[
		DefaultValue(false),
		NotifyParentProperty(true),
		]
		public bool Stacked
		{
			get
			{
				return stacked;
			}
			set
			{
				if (stacked != value)
				{
					stacked = value;
					OnStackedChanged(EventArgs.Empty);
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the distance between bars.
		/// </summary>
		[
		DefaultValue(0),
		NotifyParentProperty(true),
		]
		public int BarSpacing
		{
			get
			{
				return barspacing;
			}
			set
			{
				if (barspacing != value)
				{
					barspacing = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the distance between groups of bars.
		/// </summary>
		[
		NotifyParentProperty(true),
		DefaultValue(10),
		]
		public int GroupSpacing
		{
			get
			{
				return spaceBetweenGroup;
			}
			set
			{
				if (spaceBetweenGroup != value)
				{
					spaceBetweenGroup = value;
					OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets the distance between groups of bars.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int SpaceBetweenGroup
		{
			get
			{
				return this.spaceBetweenGroup;
			}
		}

		/// <summary>
		/// Sets the base series colors of the bars.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color[] SeriesColor
		{
			set
			{
				if (seriesColor != value)
				{
					seriesColor = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of the bars for the colors.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		Browsable(false),
		RefreshProperties(RefreshProperties.Repaint)
		]
		internal int NumSeries
		{
			get
			{
				return nSeries;
			}
			set
			{
				if ((nSeries != value) && (value != 0))
				{
					nSeries = value;
					if ((seriesCollection == null) || (seriesCollection.Count != value))
					{
						MakeSeriesStyle();
					}
				}
			}
		}

		#endregion

		#region private methods

		private bool ShouldSerializeSeriesStyle()
		{
			return series;
		}

		/// <summary>
		/// Make a style for series collecction.
		/// </summary>
		private void MakeSeriesStyle()
		{
			if (series)
			{
				BackgroundSeriesStyle[] seriesStyle = new BackgroundSeriesStyle[this.nSeries];
				for (int i = 0; i < nSeries; i++)
				{
					seriesStyle[i] = new BackgroundSeriesStyle();
					if (WebMode)
						seriesStyle[i].FillObjectWeb.BackColor = seriesColor[i];
					else
						seriesStyle[i].FillObject.BackColor = seriesColor[i];
					seriesStyle[i].ValueChanged += new System.EventHandler(this.BarChartStyle_ItemChanged);
				}
				SeriesStyle.Clear();
				SeriesStyle.AddRange(seriesStyle);
			}
			else
			{
				seriesCollection = null;
			}
		}

		#endregion

		#region event handler

		private void BarChartStyle_ItemChanged(object sender, System.EventArgs e)
		{
			OnPropertiesChanged(e);
		}

		#endregion

		#region IPropertyReset Members

		/// <summary>
		/// Resets the properties of Bar Charts to default properties.
		/// </summary>
		public override void Reset()
		{
			spaceBetweenGroup = 10;
			cylinder = false;
			unitBar = false;
			barspacing = 0;
			series = false;
			Stacked = false;
			RoundCorner = 10;
		}

		#endregion

		#region IStyleSerializer Members

		/// <summary>
		/// Generates a properties of Bar Properties in a hashtable.
		/// </summary>
		/// <returns>A hashtable representing a properties of Bar Properties.</returns>
		public override System.Collections.IDictionary GenerateXmlStyle()
		{
			System.Collections.Hashtable hashtable = new System.Collections.Hashtable();
			hashtable.Add("Name", XmlName);
			hashtable.Add("Type", this.GetType());
			hashtable.Add("BarSpacing", BarSpacing);
			hashtable.Add("Cylinder", Cylinder);
			hashtable.Add("GroupSpacing", GroupSpacing);
			hashtable.Add("Stacked", Stacked);

			return hashtable;
		}

		/// <summary>
		/// Retrieves the properties of Bar Properties from xml document.
		/// </summary>
		/// <param name="xmlDoc">An xml document representing properties of Bar Properties.</param>
		/// <returns>True if successfully completed, otherwise false.</returns>
		public override bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				this.BarSpacing = int.Parse(xmlDoc["BarSpacing"].InnerXml);
				this.Cylinder = bool.Parse(xmlDoc["Cylinder"].InnerXml);
				this.GroupSpacing = int.Parse(xmlDoc["GroupSpacing"].InnerXml);
				Stacked = bool.Parse(xmlDoc["Stacked"].InnerXml);
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion
	}
}
