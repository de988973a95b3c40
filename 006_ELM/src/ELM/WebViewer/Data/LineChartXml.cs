/*
 * Configures a line chart section from attributes on its XML node. The base class builds the chart
 * in CreateChildControls, and this override then switches it to a line chart and applies the
 * style, dash pattern, thickness and stacking read through the properties. Each property falls
 * back to a default when its attribute is missing or unrecognised.
 */
using System;
using System.Xml;

using Valdezo.Charts.Pie;

using ELM.Common;
using ELM.Common.Database;
using ELM.WebViewer.Reports;
using Valdezo.Charts.Line;
using System.Drawing.Drawing2D;


namespace ELM.WebViewer.Data
{
	public class LineChartXml : PELVAVIOChartBase
	{
		public LineChartXml(PELVAVIOReport objPELVAVIOReport,XmlNode xmlSection) : base(objPELVAVIOReport,xmlSection)
		{
		}

		/// <summary>
		/// Matching ignores case. A missing attribute means Curved, while an unknown value gives
		/// Plain.
		/// </summary>
		protected LineSeriesType LineStyle
		{
			get 
			{
				LineSeriesType lineType = LineSeriesType.Line;
				try 
				{
					string sValue = XmlHelper.AttributeValue(m_objXMLNode,"lineseriesstyle","Curved");
					switch(sValue.ToLower()) 
					{
						case "plain":
							lineType = LineSeriesType.Line;
							break;
						case "curved":
							lineType = LineSeriesType.Curved;
							break;
						case "stepped":
							lineType = LineSeriesType.StepLine;
							break;
						default:
							lineType = LineSeriesType.Line;
							break;
					}
				} 
				catch(System.SystemException)
				{
					lineType = LineSeriesType.Line;
				}
				return lineType;
			}
		}
		/// <summary>
		/// Follows the same pattern as LineStyle: names match without regard to case, and Solid is
		/// used when the attribute is missing or unrecognised.
		/// </summary>
		protected DashStyle DashStyle
		{
			get 
			{
                DashStyle type = System.Drawing.Drawing2D.DashStyle.Solid;
				try 
				{
					string sValue = XmlHelper.AttributeValue(m_objXMLNode,"dashstyle","Solid");
					switch(sValue.ToLower()) 
					{
						case "solid":
							type= System.Drawing.Drawing2D.DashStyle.Solid;
							break;
						case "dash":
                            type = System.Drawing.Drawing2D.DashStyle.Dash;
							break;
						case "dashdot":
                            type = System.Drawing.Drawing2D.DashStyle.DashDot;
							break;
						case "dashdotdot":
                            type = System.Drawing.Drawing2D.DashStyle.DashDotDot;
							break;
						case "dot":
                            type = System.Drawing.Drawing2D.DashStyle.Dot;
							break;
						default:
                            type = System.Drawing.Drawing2D.DashStyle.Solid;
							break;
					}
				} 
				catch(System.SystemException)
				{
                    type = DashStyle.Solid;
				}
				return type;
			}
		}

		/// <summary>
		/// A value that Convert.ToInt32 cannot parse, such as text or a decimal like 1.5, falls
		/// back to a thickness of 1.
		/// </summary>
		protected int LineThickness
		{
			get
			{
				try 
				{
					return Convert.ToInt32(XmlHelper.AttributeValue(m_objXMLNode,"thickness","1"));
				} 
				catch{}
				return 1;
			}
		}

		protected bool ShowMarker
		{
			get
			{
				if("true" == XmlHelper.AttributeValue(m_objXMLNode,"showmarker","false").ToLower())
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

		/// <summary>
		/// Defaults to true when the attribute is missing; only the text true, in any case, counts
		/// as true.
		/// </summary>
		protected override bool SeriesInColumns	{
			get
			{
				if("true" == XmlHelper.AttributeValue(m_objXMLNode,"seriesincolumns","true").ToLower())
					return true;

				return false;
			}
		}

		protected override void CreateChildControls()
		{
			try
			{
				// The base call must run first because it creates m_objChart, which the following
				// lines configure. Errors are recorded against the current request in ErrorDetails
				// rather than thrown, so a failure here does not stop the page.
				base.CreateChildControls();
				m_objChart.Chart = Valdezo.ChartTypes.Line;
				m_objChart.ChartStyle.LineProperties.LineSeriesType = this.LineStyle;
				m_objChart.ChartStyle.LineProperties.DashStyle = this.DashStyle;
				m_objChart.ChartStyle.LineProperties.Thickness =  this.LineThickness;
				m_objChart.ChartStyle.Marker = this.ShowMarker;
				m_objChart.ChartStyle.LineProperties.Stacked = this.Stacked;
			}
			catch(System.SystemException objException)
			{
				ErrorDetails.AppendException(objException,Context);
			}
		}
	}
}//namespace
