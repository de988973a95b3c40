/*
 * Configures a doughnut chart section: after the base class builds the chart, the start angle and
 * label placement are taken from the section's XML attributes.
 */
using System;
using System.Xml;

using Valdezo.Charts.Pie;

using ELM.Common;
using ELM.Common.Database;
using ELM.WebViewer.Reports;

namespace ELM.WebViewer.Data
{
	public class DoughnutChartXml:PELVAVIOChartBase
	{

		public DoughnutChartXml(PELVAVIOReport objPELVAVIOReport,XmlNode xmlSection) : base(objPELVAVIOReport,xmlSection)
		{
		}

		protected int StartAngle
		{
			get 
			{
				try 
				{
					// Non-numeric text makes Convert.ToInt32 throw, and the angle then falls back
					// to 0.
					return Convert.ToInt32(XmlHelper.AttributeValue(m_objXMLNode,"startangle","0"));
				} 
				catch{}
				return 0;
			}
		}

		protected PieLabelStyle LabelLocation
		{
			get 
			{
				PieLabelStyle enumLabelStyle = PieLabelStyle.Inside;
				try 
				{
					string sValue = XmlHelper.AttributeValue(m_objXMLNode,"labelstyle","Outside");
					// This match is case-sensitive. A missing attribute gives Outside, but a value
					// such as outside in lower case falls to the default and gives Inside.
					switch(sValue) 
					{
						case "Inside":
							enumLabelStyle = PieLabelStyle.Inside;
							break;
						case "Outside":
							enumLabelStyle = PieLabelStyle.Outside;
							break;
						default:
							enumLabelStyle = PieLabelStyle.Inside;
							break;
					}
				} 
				catch(System.SystemException)
				{
					enumLabelStyle = PieLabelStyle.Inside;
				}
				return enumLabelStyle;
			}
		}

		protected override void CreateChildControls()
		{
			try
			{
				base.CreateChildControls();
				m_objChart.Chart = Valdezo.ChartTypes.Doughnut;
				m_objChart.ChartStyle.DoughnutProperties.StartAngle = StartAngle;
				m_objChart.ChartStyle.DoughnutProperties.LabelStyle = this.LabelLocation;
			}
			catch(System.SystemException objException)
			{
				ErrorDetails.AppendException(objException,Context);
			}
		}
	}
}
