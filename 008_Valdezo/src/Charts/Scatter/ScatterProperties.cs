/*
 * Holds scatter chart options: joining points with a line, regression line and info display, line
 * color, width and dash style, multi-marker use, and per-series styles. The flag and line setters
 * compare with the current value and call OnPropertiesChanged only on a real change. The Series
 * flag, the NumSeries count and the SeriesColor array together drive MakeSeriesStyle, which fills
 * the series style collection with one style per series when Series is on and drops it when Series
 * is off. Clone and the XML pair copy and persist only the line, marker and regression options,
 * not series data.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml;
using System.Web.UI;

using Valdezo.Glib.Styles;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Elements.Markers;
using Valdezo.Utils.Debug;


namespace  Valdezo.Charts.Scatter
{
    public class ScatterProperties : Properties
    {
		private bool showLine;
		private bool regression;
		private bool series;
		private int nSeries;

		[NonSerialized]
		internal ArrayList seriesArrayList;		
		private Color[] seriesColor;
		private bool monoColor;
		private Color chartColor;
		private bool multiMarker;
		private Color lineColor;
		private int lineThickness;
		private DashStyle lineStyle;
		private bool showRegressionInfo;

        private ScatterSeriesStyleCollection seriesCollection;	
		private int  seriesToRegression;

        /// <summary>
        /// Copies through the virtual setters, so overrides and change notifications run; if one
        /// throws, false comes back with the earlier assignments kept.
        /// </summary>
        public bool Clone(ScatterProperties scatterProperties)
        {
            try
            {
				this.LineColor = scatterProperties.LineColor;
				this.LineStyle = scatterProperties.LineStyle;
				this.LineThickness = scatterProperties.LineThickness;
				this.MultiMarker = scatterProperties.MultiMarker;
				this.Regression = scatterProperties.Regression;
				this.ShowLine = scatterProperties.ShowLine;
				this.RegressionInfo = scatterProperties.RegressionInfo;
				return true;
			}
			catch
			{
				return false;
			}
		}


		public ScatterProperties() 
		{
			showLine = false;
			regression = false;
			seriesArrayList = new ArrayList();
			
			chartColor = Color.DarkBlue;
			lineThickness = 1;
			lineColor = Color.Black;
			lineStyle = DashStyle.Dash;
			seriesToRegression = 1;        
		}

        /// <summary>
        /// A Boolean value which indicates wheter a line should be draw
        /// connecting the plotted points. 
        /// </summary>
		[
		DefaultValue(false),
		NotifyParentProperty(true)
		]
		public virtual bool ShowLine 
		{
			get { return showLine; }

			set 
			{
				if (showLine != value) 
				{
					showLine = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// A Boolean value which indicates wheter a the Regression
        /// Line should be calculated and draw connecting the plotted points. 
        /// </summary>
		[
		NotifyParentProperty(true), 
		DefaultValue(false)
		]
		public virtual bool Regression 
		{
			get { 
				return regression; }

			set 
			{
				if (regression != value) 
				{
					regression = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Thickness of Line drawn when Line property is true.
        /// </summary>
		[
		NotifyParentProperty(true), 
		DefaultValue(1)
		]
		public virtual int LineThickness 
		{
			get { return lineThickness; }

			set 
			{
				if (lineThickness != value) 
				{
					lineThickness = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

        /// <summary>
        /// Color of Line drawn when Line property is true.
        /// </summary>
		[
		NotifyParentProperty(true), 
		DefaultValue(typeof(Color), "Black")        
		]
		public virtual Color LineColor 
		{
			get { return lineColor; }

			set 
			{
				if (lineColor != value) 
				{
					lineColor = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[
			DefaultValue(DashStyle.Dash), 
			Editor(typeof(DashStyleEditor), typeof(UITypeEditor)), 
			Description("The style used for dashed lines drawn with this Serie."), 
			NotifyParentProperty(true)
        ]
        public virtual DashStyle LineStyle 
		{
            get { return lineStyle; }

            set 
			{
				// A Custom value is dropped without error, keeping the previous style and raising
				// no notification.
				if (lineStyle != value && value!= DashStyle.Custom) 
				{
					lineStyle = value;				
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}        
		}

		/// <summary>
		/// True if Regression information exist.
		/// </summary>
		[
		NotifyParentProperty(true), 
		DefaultValue(false)
		]
		public virtual bool RegressionInfo 
		{
			get { return showRegressionInfo; }
			set 
			{
				if (showRegressionInfo != value) 
				{
					showRegressionInfo = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[
		NotifyParentProperty(true),
		DefaultValue(false)
		]
		public virtual bool MultiMarker 
		{
			get { return multiMarker; }

			set 
			{
				if (multiMarker != value) 
				{
					multiMarker = value;
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}


		/// <summary>
		/// True if the chart should Chart a serie of point..
		/// </summary>
		[	
		NotifyParentProperty(true),
		DefaultValue(false)
		]
		public virtual bool Series 
		{
			get { return series; }

			set 
			{
				if (series != value) 
				{
					series = value;
					// Rebuilds only when no collection exists or its size differs from nSeries, so
					// toggling while a matching collection exists keeps the existing styles, even
					// when Series becomes false.
					if (seriesCollection == null || seriesCollection.Count != nSeries)
					{
						this.MakeSeriesStyle();
					}
					this.OnPropertiesChanged(EventArgs.Empty);
				}
			}
		}

		[
		NotifyParentProperty(true),
		PersistenceMode(PersistenceMode.InnerProperty),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor(typeof(System.ComponentModel.Design.CollectionEditor), typeof(System.Drawing.Design.UITypeEditor))
		]
		public virtual ScatterSeriesStyleCollection SeriesStyle 
		{
			get 
			{
				// Created lazily on first read, so SeriesStyle does not return null, even after
				// MakeSeriesStyle has reset the field.
				if (seriesCollection == null) 
				{
					seriesCollection = this.CreateSeriesCollection();
				}
				return seriesCollection; 
			}
		}

		private ScatterSeriesStyleCollection CreateSeriesCollection() 
		{
			return new ScatterSeriesStyleCollection(this);
		}

		[
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Color[] SeriesColor
		{
			// Write-only; the array reference is stored as given and supplies one color per series
			// to MakeSeriesStyle, so later changes to the caller's array are seen at the next
			// rebuild.
			set
			{
				if (seriesColor != value)
				{
					seriesColor = value;
				}
			}
		}


		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint)
		]
		internal int NumSeries
		{
			get 
			{ 
				return nSeries; }

			set 
			{
				// Zero and unchanged values are ignored, so NumSeries cannot be set back to 0; a
				// new count rebuilds the styles when the collection size no longer matches.
				if ((nSeries != value) && (value != 0)) 
				{
					nSeries = value;
					if (seriesCollection == null || seriesCollection.Count != value)
					{
						MakeSeriesStyle();
					}
				}
			}
		}



		/// <summary>
		/// When Series is on, clears any existing styles and adds nSeries new ones through
		/// SeriesStyle, which creates the collection if needed; when off, the field is set to null
		/// so the next read of SeriesStyle starts with an empty collection.
		/// </summary>
		private void MakeSeriesStyle()
		{
			string[] markerTypes = Enum.GetNames(typeof(MarkerType));

			int nmarkerTypes = markerTypes.Length;

			if (this.series)
			{
				if (this.seriesCollection != null)
				{
					seriesCollection.Clear();
				}

				// seriesColor must hold at least nSeries entries at this point; a null or shorter
				// array makes the loop throw.
				ScatterSeriesStyle[] serieStyle= new ScatterSeriesStyle[nSeries];

				for (int i=0; i < nSeries; i++)
				{
					serieStyle[i] = new ScatterSeriesStyle();

					// Marker names are taken in enum order and wrap around: with M names, series M
					// reuses the first marker and series M+1 the second.
					serieStyle[i].MarkerType = (MarkerType)Enum.Parse(typeof(MarkerType),markerTypes[i%nmarkerTypes]);					
					serieStyle[i].SeriesColor = this.seriesColor[i];
					serieStyle[i].LineThickness = 1;
					serieStyle[i].LineColor = seriesColor[i];
				}

				SeriesStyle.AddRange(serieStyle);
			}
			else
			{
				seriesCollection = null;
			}
		}

		/// <summary>
		/// Follows the designer ShouldSerialize convention: SeriesStyle is written out only while
		/// Series is true.
		/// </summary>
		private bool ShouldSerializeSeriesStyle()
		{
			return series;
		}





		// XML serialization to save and create charts styles.

		public override System.Collections.IDictionary GenerateXmlStyle()
		{
			System.Collections.Hashtable dict = new System.Collections.Hashtable();

			
			dict.Add("Name",this.XmlName);
			dict.Add("Type",this.GetType());
			
			// The color is stored as an HTML color string, which RetrieveXmlStyle reads back with
			// ColorTranslator.FromHtml.
			dict.Add("LineColor",ColorTranslator.ToHtml(this.LineColor));
			dict.Add("LineStyle",this.LineStyle);
			dict.Add("LineThickness",this.LineThickness);
			dict.Add("MultiMarker",this.MultiMarker);
			dict.Add("Regression",this.Regression);
			dict.Add("RegressionInfo",this.RegressionInfo);
			dict.Add("ShowLine",this.ShowLine);

            return dict;
		}

		public override bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				
				// Each line reads the child element with the key used in GenerateXmlStyle; a
				// missing element or unparsable text throws, returning false with the preceding
				// properties already applied.
				LineColor = ColorTranslator.FromHtml(xmlDoc["LineColor"].InnerXml);
				LineStyle = (DashStyle) Enum.Parse(typeof(DashStyle), xmlDoc["LineStyle"].InnerXml);
				LineThickness = int.Parse(xmlDoc["LineThickness"].InnerXml);
				MultiMarker = bool.Parse(xmlDoc["MultiMarker"].InnerXml);
				Regression = bool.Parse(xmlDoc["Regression"].InnerXml);
				RegressionInfo = bool.Parse(xmlDoc["RegressionInfo"].InnerXml);
				ShowLine = bool.Parse(xmlDoc["ShowLine"].InnerXml);
				return true;
			}
			catch
			{
				return false;
			}
		}

	}
}
