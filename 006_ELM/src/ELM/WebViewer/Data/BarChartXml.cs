/*
 * Configures a bar chart section from its XML node. After the base class builds the chart, the
 * orientation picks the chart type, and the cylinder, stacking and axis title settings are
 * applied.
 */
using System;
using System.Xml;

using Valdezo.Glib.Axis;

using ELM.Common;
using ELM.Common.Database;
using ELM.WebViewer.Reports;


namespace ELM.WebViewer.Data
{
	public class BarChartXml:PELVAVIOChartBase
	{

		public BarChartXml(PELVAVIOReport objPELVAVIOReport,XmlNode xmlSection) : base(objPELVAVIOReport,xmlSection)
		{
		}

		protected bool IsVerticalChart
		{
			get
			{
				// A missing attribute counts as vertical; any value other than vertical, compared
				// without case, gives false.
				if("vertical" == XmlHelper.AttributeValue(m_objXMLNode,"orientation","vertical").ToLower())
					return true;

				return false;
			}
		}

		protected bool Cylinder
		{
			get
			{
				// Cylinder defaults to true when the attribute is absent, while Stacked below
				// defaults to false.
				if("true" == XmlHelper.AttributeValue(m_objXMLNode,"cylinder","true").ToLower())
					return true;

				return false;
			}
		}

		protected bool Stacked
		{
			get
			{
				if("true" == XmlHelper.AttributeValue(m_objXMLNode,"stacked","false").ToLower())
					return true;

				return false;
			}
		}

		protected override void CreateChildControls()
		{
			try
			{
				base.CreateChildControls();
				// A vertical setting selects ChartTypes.VerticalBar, and anything else selects
				// ChartTypes.HorizontalBar.
				if(this.IsVerticalChart)
                    m_objChart.Chart = Valdezo.ChartTypes.VerticalBar;
				else
                    m_objChart.Chart = Valdezo.ChartTypes.HorizontalBar;

				m_objChart.ChartStyle.BarProperties.Cylinder = this.Cylinder;
				m_objChart.ChartStyle.BarProperties.Stacked = this.Stacked;
				
				m_objChart.XAxis.TitleStyle.Text = this.XAxis;
				m_objChart.YAxis.TitleStyle.Text = this.YAxis;
			}
			catch(System.SystemException objException)
			{
				ErrorDetails.AppendException(objException,Context);
			}
		}
	}
}
