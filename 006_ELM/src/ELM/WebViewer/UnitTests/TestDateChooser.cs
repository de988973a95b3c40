/*
 * Renders an HTML table of date ranges. For each named PELVAVIODateRange value it lists the start
 * and end dates that a DateChooser reports. For two chosen range kinds it then lists what
 * PELVAVIODateRangeType.StartDateOf and EndDateOf return for a run of monthly test dates. The base
 * TestIndexPage supplies the authentication check and the navigation bar, and the table is written
 * straight to the response rather than built from controls.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;

using ELM.Common;
using ELM.Common.Database;

using ELM.WebViewer.WebControls;

namespace ELM.WebViewer.UnitTests
{
	public class TestDateChooser : ELM.WebViewer.UnitTests.TestIndexPage
	{
		override protected void OnInit(EventArgs e)
		{
			// This hooks this class's own, empty Load handler. base.OnInit then hooks the base
			// page's separate private handler, which writes the toolbar and handles the
			// query-string commands.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{   
			this.Load += new System.EventHandler(this.Page_Load);
		}


		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void CreateChildControls()
		{	
			base.CreateChildControls();
			StringBuilder sbResult = new StringBuilder();

			sbResult.Append( "<h1>Testing DateChooser</h1>" );
			sbResult.AppendFormat( "<p>Date now: {0}<br>", DateTime.Now.ToShortDateString() );

			sbResult.AppendFormat( "<h2>Test {0} class</h2>", typeof( DateChooser ) );

			sbResult.Append( "<table cellspacing=0 cellpading=3 border=1>" );
			sbResult.Append( "<tr><th>Test Date</th><th>DateRange Value</th><th>Start Date</th><th>End Date</th></tr>" );

			DateChooser objDateChooser = new DateChooser();
			// Each name is parsed back case-insensitively to its enum value. The first column
			// shows today's date to label the row.
			foreach( string sDateItem in Enum.GetNames( typeof( PELVAVIODateRange ) ) )
			{
				PELVAVIODateRange nDateItem = (PELVAVIODateRange) Enum.Parse( typeof( PELVAVIODateRange ), sDateItem, true );
				objDateChooser.Value = nDateItem;

				sbResult.AppendFormat( "<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>",
					DateTime.Now.Date.ToShortDateString(),
					nDateItem,
					objDateChooser.StartDate,
					objDateChooser.EndDate );
			}

			PELVAVIODateRange[] eDRList = { PELVAVIODateRange.ByYearMonthDay, PELVAVIODateRange.ByLast24HourPeriods };

			foreach( PELVAVIODateRange eDR in eDRList)
			{
				PELVAVIODateRange eTestValue = (PELVAVIODateRange) eDR;
				
				// Runs from 15 Jan 2000 in one-month steps while the year is below 2006. That is
				// 72 dates per range kind, so 144 rows in all. Day 15 exists in every month, so
				// AddMonths never shifts it.
				for( DateTime dtTest = new DateTime( 2000, 1, 15 ); dtTest.Year < 2006; dtTest = dtTest.AddMonths(1) )
				{
					sbResult.AppendFormat( "<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>",
						dtTest.ToShortDateString(), 
						eTestValue,
						Reports.PELVAVIODateRangeType.StartDateOf( eTestValue, dtTest ),
						Reports.PELVAVIODateRangeType.EndDateOf( eTestValue, dtTest ) );
				}
			}
            
			sbResult.AppendFormat( "</table>" );

			Response.Write( sbResult.ToString() );
		}
	}
}
