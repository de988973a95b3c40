using System.Data;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using ELM.Common.HTML;
using ELM.Common.MHTML;
using ELM.Common.Utils;
using Xunit;

namespace ELMCommon.Tests
{
	public class HtmlPiecesTests
	{

		[Fact]
		public void DataGridAndSummaryGridRenderTheirRows()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Computer");
			table.Columns.Add("Type");
			table.Rows.Add("HOST1", "Error");
			table.Rows.Add("HOST2", "Warning");

			PELVAVIODataGrid grid = new PELVAVIODataGrid("Events");
			grid.DataSource = table;
			grid.DataBind();
			string html = string.Empty;
			Assert.True(grid.GetHtmlString(ref html));
			Assert.Contains("HOST2", html);
			Assert.Contains("Events", html);
			Assert.Contains("alternaterow", html);

			PELVAVIOSummaryGrid summary = new PELVAVIOSummaryGrid();
			summary.DataSource = table.Rows[0];
			Assert.True(summary.DataBind());
			html = AppSettings.GetInnerHtml(summary);
			Assert.Contains(PELVAVIOSummaryGrid.CONST_CLASS_NAME_SUMMARYGRID_COLUMNN_NAME_CELL, html);
			Assert.Contains("Computer", html);
			Assert.Contains("HOST1", html);
		}

		[Fact]
		public void HeaderFooterAndExpiredPiecesBuildTheirHtml()
		{
			string heading;
			Assert.True(PageHeader.GetHeadingTableHtml("<B>Left</B>", "Right", "<img src='help.gif'>", true, out heading));
			Assert.Contains("<B>Left</B>", heading);
			Assert.Contains("Right<img src='help.gif'>", heading);
			PageHeader.GetHeadingTableHtml("Left", "Right", "<img src='help.gif'>", false, out heading);
			Assert.DoesNotContain("help.gif", heading);

			Assert.Contains("PELVAVIO-logo-small.gif", PageFooter.GetHTMLFooterStrip("images/"));
			string expired = ProductExpired.GetProductExpiredHtml("Call us");
			Assert.Contains(ProductExpired.sProductExpiredMessage, expired);
			Assert.Contains("<p>Call us</p>", expired);
		}

		[Fact]
		public void HtmlRequestSavesThePageAndItsFilesAsMht()
		{
			string page = AppSettings.CreateFullFileSystemPathUrl(@"WebSite\elmUI.htm").Replace("elmUI.htm", "expired.htm");
			string pageFile = new System.Uri(page).LocalPath;
			File.WriteAllText(pageFile, "<html><body>" + ProductExpired.GetProductExpiredHtml("Call us") + PageFooter.GetHTMLFooterStrip("images/") + "<link rel=STYLESHEET href='ELMMMC.css'></body></html>");
			string archive = Path.Combine(TestEnv.Folder, "page.mht");

			HtmlRequest request = new HtmlRequest();
			request.SavePageArchive(archive, HtmlRequest.FileStorage.DiskTemporary, page);

			string mht = File.ReadAllText(archive);
			File.Delete(pageFile);
			Assert.Contains("Content-Type: multipart/related;", mht);
			Assert.Contains("Content-Location: " + page, mht);
			Assert.Contains("Content-Type: image/gif", mht);
			Assert.Contains("Content-Type: text/css", mht);
		}
	}
}
