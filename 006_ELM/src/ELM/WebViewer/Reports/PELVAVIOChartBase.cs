/*
 * Builds a chart web control for a report section from attributes on the section's XML node.
 * CreateChildControls creates the chart and sets its view, width and legend. Render then sets the
 * axis titles and series layout and binds the section's data set. It adds the chart as a child
 * only when the first table has rows, renders, and registers the chart's image file for session
 * cleanup. Dispose releases the chart and the data set the section holds.
 */
using System;
using System.Drawing;
using System.Data;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;


using Valdezo;
using Valdezo.Glib.Container;
using Valdezo.Glib.Styles;
using Valdezo.Glib.Container.Layout;
using Valdezo.Glib.Axis;
using ELM.Resources;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.Reports
{
	public class PELVAVIOChartBase : PELVAVIOReportSection
	{
		/// <summary>
		/// Created in CreateChildControls and configured, bound and added as a child in Render, so
		/// Render does nothing chart-specific while this is null.
		/// </summary>
		protected Valdezo.ValdezoChartWeb m_objChart;
		/// <summary>
		/// Filled by BindDataToChart during Render and checked there to decide whether the chart is
		/// shown.
		/// </summary>
		protected DataSet m_objDataSet;

		//
		// Constructors
		//
        public PELVAVIOChartBase(PELVAVIOReport objPELVAVIOReport, XmlNode xmlSection) : base(objPELVAVIOReport, xmlSection) {}

		//
		// Chart Specifc Properties
		//
		protected bool ShowLegend
		{
			get
			{
                // Defaults to "false"; the comparison is on the lower-cased value, so "True" or
                // "TRUE" also show the legend and any other text hides it.
                if ("true" == XmlHelper.ChildAttributeValue(m_objXMLNode, "Legend", "visible", "false").ToLower())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		protected Position LegendPosition
		{
			get
			{
				// A missing attribute or an unrecognised value both give Bottom.
				string pos = XmlHelper.ChildAttributeValue(m_objXMLNode, "Legend", "position", "bottom");
				switch (pos.ToLower())
				{
                    case "bottom": return Position.Bottom;
                    case "top": return Position.Top;
                    case "left": return Position.Left;
                    case "right": return Position.Right;
					default: return Position.Bottom;
				}
			}
		}
		
		protected Size LegendSizeLeftRight
		{
			get
			{
                // int.Parse throws FormatException on non-numeric text; inside CreateChildControls
                // that is caught and the remaining legend setup is skipped.
                int iWidth = int.Parse(XmlHelper.ChildAttributeValue(m_objXMLNode, "Legend", "width", "120"));
                int iHeight = int.Parse(XmlHelper.ChildAttributeValue(m_objXMLNode, "Legend", "height", "70"));
				return new Size(iWidth,iHeight);
			}
		}

		protected Size LegendSizeTopBottom
		{
			get
			{
                // Same attributes as the left/right size, but the default width here is 70 rather
                // than 120.
                int iWidth = int.Parse(XmlHelper.ChildAttributeValue(m_objXMLNode, "Legend", "width", "70"));
                int iHeight = int.Parse(XmlHelper.ChildAttributeValue(m_objXMLNode, "Legend", "height", "70"));
				return new Size(iWidth,iHeight);
			}
		}

		protected bool ShowLegendBorder
		{
			get
			{
                if ("true" == XmlHelper.ChildAttributeValue(m_objXMLNode, "Legend", "border", "true").ToLower())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		protected bool ShowAxisLabels
		{
			get
			{
                if ("true" == XmlHelper.AttributeValue(m_objXMLNode, "showaxislabels", "false").ToLower())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		protected ChartViews ChartView
		{
			get
			{
                string  view = XmlHelper.AttributeValue(m_objXMLNode, "chartview", "View3D");
				switch (view.ToLower())
				{
                    case "view3d":	return ChartViews.View3D;
                    case "real3d": return ChartViews.Real3D;
                    case "view2d": return ChartViews.View2D;
					default: return ChartViews.View3D;
				}
			}
		}

		protected string XAxis
		{
			get
			{
                return XmlHelper.AttributeValue(m_objXMLNode, "xaxis", "");
			}
		}

		protected string YAxis
		{
			get
			{
                return XmlHelper.AttributeValue(m_objXMLNode, "yaxis", "");
			}
		}

		protected virtual bool SeriesInColumns
		{
			get
			{
                // Defaults to true; virtual so a derived chart can fix the layout regardless of
                // the XML.
                if ("true" == XmlHelper.AttributeValue(m_objXMLNode, "seriesincolumns", "true").ToLower())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		//Methods

		protected void BindDataToChart()
		{
			// Called from Render, so the data set is fetched only when the section is actually
			// drawn.
			m_objDataSet = ReportSectionDataSet;

            if(m_objDataSet != null)
			{
				m_objChart.DataSource = m_objDataSet;
				m_objChart.DataBind();
			}
		}


		protected override void CreateChildControls()
		{
			try
			{
				base.CreateChildControls();

				m_objChart = new Valdezo.ValdezoChartWeb();
                m_objChart.DataLayout.FirstColumnasLabel = true;
				m_objChart.View = ChartView;
				// Width is read as a percentage of the maximum page width and truncated to a whole
				// number. For example, a page width of 800 and a Width of 50 give 800 * 0.5 = 400.
				m_objChart.InternalWidth = (float) (int) (PELVAVIOReport.MAX_PAGE_WIDTH * (.01 * Width.Value));

                //default for no data charts
                m_objChart.EmptyDataPointStyle.ShowZeroDataPoint = true;
				
				// add legend
				m_objChart.PrimaryLegend.Visible = ShowLegend;
				
				if (m_objChart.PrimaryLegend.Visible)
				{
					m_objChart.PrimaryLegend.DockPosition = LegendPosition;
                    m_objChart.PrimaryLegend.Border = Valdezo.Glib.Styles.LegendBorder.External;
					m_objChart.PrimaryLegend.BackgroundObject.BorderObject.BorderWidth = 1;

					// The legend size is taken from the dock position, so each position uses its
					// own default size.
					if ((m_objChart.PrimaryLegend.DockPosition == Position.Left) || (m_objChart.PrimaryLegend.DockPosition == Position.Right))
					{
						m_objChart.PrimaryLegend.Size = LegendSizeLeftRight;
					}
					else if((m_objChart.PrimaryLegend.DockPosition == Position.Top) || (m_objChart.PrimaryLegend.DockPosition == Position.Bottom))
					{
						m_objChart.PrimaryLegend.Size = LegendSizeTopBottom;
					}
				}
			}
			catch (SystemException objException)
			{
				// Any SystemException, including a parse failure in the legend sizes, is recorded
				// rather than thrown, and m_objChart may then be only partly configured.
				ErrorDetails.AppendException (objException, Context);
			}
		}


		protected override void Render (HtmlTextWriter writer)
		{
			// Binding happens here rather than in CreateChildControls, so the axis titles and
			// series layout come from the XML at render time.
			if(m_objChart != null)
			{
                m_objChart.ImageFormat = ValdezoWebImageFormat.Png;

                m_objChart.XAxis.TitleStyle.Text = XAxis;
                m_objChart.YAxis.TitleStyle.Text = YAxis;
                m_objChart.DataLayout.DataSeriesInColumns = SeriesInColumns;
                BindDataToChart();

                // The chart is added only when there is at least one row in the first table;
                // otherwise the section renders without it.
                if ((m_objDataSet != null) && (m_objDataSet.Tables.Count > 0) && (m_objDataSet.Tables[0].Rows.Count > 0))
                { 
				    this.Controls.Add(m_objChart);
                }
			}
			
			base.Render(writer);

			// The image file is registered for cleanup whenever the chart exists, even when it was
			// not added because there was no data.
			if (m_objChart != null)
			{				
				// mark the image file for cleanup
				Global.AddToCleanList(this.Context.Session, m_objChart.ImageFilename);
			}
        }

		public override void Dispose()
		{
			// Both objects are released before the base class disposes the rest of the section.
			if (m_objChart != null)
			{
				m_objChart.Dispose();
			}
			if (m_objDataSet!=null)
			{
				m_objDataSet.Dispose();
			}
			base.Dispose();
		}
	}
}
