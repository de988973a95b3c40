/*
 * Configures a report chart as an area chart, taking its curved and stacked options from
 * attributes of the report's XML section. The base constructor and base CreateChildControls set up
 * the chart from that section, and the override then sets the chart type and area options. Errors
 * during this setup are recorded rather than thrown.
 */
using System;
using System.Xml;

using ELM.WebViewer.Reports;

namespace ELM.WebViewer.Data
{
    public class AreaChartXml : PELVAVIOChartBase
	{
        public AreaChartXml( PELVAVIOReport objPELVAVIOReport, XmlNode xmlSection )
            : base( objPELVAVIOReport, xmlSection )
        {
        }

        protected bool Curved
        {
            get
            {
                // A missing attribute defaults to "true"; the text is lowercased, so "TRUE"
                // counts, while anything else, such as "yes", gives false.
                if( XmlHelper.AttributeValue( m_objXMLNode, "curved", "true" ).ToLower() == "true" )
                    return true;
                return false;
            }
        }

        protected bool Stacked
        {
            get
            {
                // Defaults to "false"; only "true" in any letter case turns stacking on.
                if( XmlHelper.AttributeValue( m_objXMLNode, "stacked", "false" ).ToLower() == "true" )
                    return true;
                return false;
            }
        }

        protected override void CreateChildControls()
        {
            try
            {
                base.CreateChildControls();

                m_objChart.Chart = Valdezo.ChartTypes.Area;
                // The first data column supplies the category labels.
                m_objChart.DataLayout.FirstColumnasLabel = true;

                m_objChart.ChartStyle.AreaProperties.Curved = Curved;
                m_objChart.ChartStyle.AreaProperties.Stacked = Stacked;
            }
            catch( SystemException e )
            {
                //     Report's Control tree can't be changed once it's been rendered for the page.
                //      Don't try to change layout here and catch error when it happens, read it
                //      from the XML layout in OnLoad
                ErrorDetails.AppendException( e, Context );
            }
        }
    }
}
