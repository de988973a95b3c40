/*
 * Turns the chart built by the base class into a pie chart whose first data column supplies the
 * slice labels, reading the start angle and label placement from the section's XML attributes;
 * failures are recorded in the request's error details rather than thrown.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Xml;
using ELM.WebViewer.Reports;
using ELM.WebViewer.Utilities;
using ELM.WebViewer.WebControls;
using Valdezo;
using Valdezo.Charts;
using Valdezo.Charts.Pie;


namespace ELM.WebViewer.Data
{
	/// <summary>
	/// Summary description for PieChartXml.
	/// </summary>
	public class PieChartXml : PELVAVIOChartBase
	{
		public PieChartXml(PELVAVIOReport objPELVAVIOReport, System.Xml.XmlNode xmlSection) : base(objPELVAVIOReport, xmlSection)
		{
		}

		/// <summary>
		/// Non-numeric startangle text falls back to 0.
		/// </summary>
		protected int StartAngle
		{
			get
			{
				try
				{
                    return Convert.ToInt32(XmlHelper.AttributeValue(m_objXMLNode, "startangle", "0"));
				}
				catch
				{
				}

				return 0;
			}

		}

		/// <summary>
		/// Only 'outside' and 'inside', in any case, are recognised; any other value leaves
		/// Outside.
		/// </summary>
		protected PieLabelStyle LabelLocation
		{
			get
			{
				PieLabelStyle labelLocation = PieLabelStyle.Outside;

				try
				{
                    string attribute = XmlHelper.AttributeValue(m_objXMLNode, "labelstyle", PieLabelStyle.Outside.ToString() );
					switch(attribute.ToLower())
					{
						case "outside":
							labelLocation = PieLabelStyle.Outside;
						break;
						case "inside":
							labelLocation = PieLabelStyle.Inside;
						break;
					}
				}
				catch(System.SystemException)
				{
					labelLocation = PieLabelStyle.Outside;
				}

				return labelLocation;
			}
		}

		protected override void CreateChildControls()
		{
			try
			{
				// Must come first because the settings below act on m_objChart.
				base.CreateChildControls(); // Creates chart

				m_objChart.Chart = ChartTypes.Pie;
				m_objChart.DataLayout.FirstColumnasLabel = true;
				m_objChart.ChartStyle.PieProperties.StartAngle = StartAngle;
				m_objChart.ChartStyle.PieProperties.LabelStyle = LabelLocation;

			}
            catch (System.SystemException ex)
			{
                ErrorDetails.AppendException(ex, Context);
			}			
		}
	}
}
