/*
 * Writes a report's DataContainer to a file: every table node of the container (the rows each
 * report section rendered) as CSV through PELVAVIO.Data's DataWriterCsv, or as a PDF laid out with
 * the PDFsharp package, one heading and one grid of text a table.
 */
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PELVAVIO.Data;
using PELVAVIO.Data.Operations;
using PELVAVIO.Data.Writers;

namespace PELVAVIO.Tpf.Reports
{
    /// <summary>
    /// The file formats a report can be written in.
    /// </summary>
    public enum Formats
    {
        Pdf,
        Csv
    }

    /// <summary>
    /// What to write and where: Orientation is the delivery's choice, 0 auto, 1 portrait, 2 landscape.
    /// </summary>
    public class ReportDetails
    {
        public Formats Format = Formats.Pdf;
        public string ReportPath = string.Empty;
        public DataContainer Content;
        public int Orientation = 0;
    }

    public class ScheduleManager
    {
        /// <summary>
        /// The key of a stored result's run time (written by Schedule when the result is made).
        /// </summary>
        public const XtmlKeys Last_RunDate = XtmlKeys.TimeStamp;
    }

    public class ReportProvider : IDataProcess
    {
        private const double CONST_MARGIN = 40;
        private const double CONST_LINE = 14;

        public ReportDetails Details;

        public Formats DefaultFormatter
        {
            get { return Formats.Pdf; }
        }

        public List<string> GetListOfFormatters()
        {
            return new List<string>(Enum.GetNames(typeof(Formats)));
        }

        public Result Open()
        {
            if (Details == null)
                return Tracer.Developer("Property [ Details ] IsNull", Result.Values.ParamIsNull);
            if (Details.Content == null || !(Details.Content.Content is IRef))
                return Tracer.Developer("Property [ Details.Content ] IsNull", Result.Values.ParamIsNull);
            if (string.IsNullOrEmpty(Details.ReportPath))
                return Tracer.Developer("Property [ Details.ReportPath ] IsNullOrEmpty", Result.Values.ParamIsNullOrEmpty);
            return new Result();
        }

        public Result Execute(params object[] oAr)
        {
            try
            {
                IRef oRoot = (IRef)Details.Content.Content;
                if (Details.Format == Formats.Csv)
                    return DataManager.Execute(new DataWriterCsv(Details.ReportPath, oRoot));
                return WritePdf(oRoot);
            }
            catch (Exception oException)
            {
                return Tracer.Exception(null, oException);
            }
        }

        public Result Close()
        {
            return new Result();
        }

        private Result WritePdf(IRef oRoot)
        {
            DataOperationTables oTables = new DataOperationTables();
            Result oResult = oRoot.Nodes.Operation(oTables);
            if (oResult.NotOK)
                return oResult;

            string sTitle = string.Empty;
            foreach (IRef oNode in oRoot.Nodes)
            {
                object oTitle = oNode.Items.GetItemContent(XtmlKeys.Title);
                if (oTitle != null)
                    sTitle = oTitle.ToString();
            }

            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();

            bool bLandscape = (Details.Orientation == 2);
            if (Details.Orientation == 0)
            {
                foreach (IRef oTable in oTables.m_listRef)
                    bLandscape |= (ColumnCount(oTable) > 5);
            }

            using (PdfDocument oDocument = new PdfDocument())
            {
                oDocument.Info.Title = sTitle;
                PdfWriter oWriter = new PdfWriter(oDocument, bLandscape);
                oWriter.WriteLine(sTitle, oWriter.TitleFont);
                foreach (IRef oTable in oTables.m_listRef)
                {
                    oWriter.WriteLine(Convert.ToString(oTable.Items.GetItemContent(XtmlKeys.Name)), oWriter.HeadingFont);
                    IRef oRows = oTable.Nodes.FindByKey(XtmlKeys.Rows);
                    if (oRows == null)
                        continue;
                    foreach (IRef oRow in oRows.Nodes)
                    {
                        List<string> listCells = new List<string>();
                        foreach (IRef oCell in oRow.Nodes)
                            listCells.Add(Convert.ToString(oCell.Items.GetItemContent(XtmlKeys.Content)));
                        oWriter.WriteRow(listCells);
                    }
                    oWriter.WriteLine(string.Empty, oWriter.TextFont);
                }
                oWriter.Dispose();
                oDocument.Save(Details.ReportPath);
            }
            return new Result();
        }

        private static int ColumnCount(IRef oTable)
        {
            IRef oRows = oTable.Nodes.FindByKey(XtmlKeys.Rows);
            return (oRows == null || oRows.Nodes.Count == 0) ? 0 : oRows.Nodes[0].Nodes.Count;
        }

        /// <summary>
        /// Lays lines and rows of text down the pages, starting a new page when one is full.
        /// </summary>
        private class PdfWriter : IDisposable
        {
            public readonly XFont TitleFont = new XFont("Arial", 14, XFontStyleEx.Bold);
            public readonly XFont HeadingFont = new XFont("Arial", 11, XFontStyleEx.Bold);
            public readonly XFont TextFont = new XFont("Arial", 8);

            private readonly PdfDocument m_oDocument;
            private readonly bool m_bLandscape;
            private PdfPage m_oPage;
            private XGraphics m_oGraphics;
            private double m_dY;

            public PdfWriter(PdfDocument oDocument, bool bLandscape)
            {
                m_oDocument = oDocument;
                m_bLandscape = bLandscape;
                NewPage();
            }

            private void NewPage()
            {
                if (m_oGraphics != null)
                    m_oGraphics.Dispose();
                m_oPage = m_oDocument.AddPage();
                if (m_bLandscape)
                    m_oPage.Orientation = PdfSharp.PageOrientation.Landscape;
                m_oGraphics = XGraphics.FromPdfPage(m_oPage);
                m_dY = CONST_MARGIN;
            }

            private void NextLine()
            {
                m_dY += CONST_LINE;
                if (m_dY > m_oPage.Height.Point - CONST_MARGIN)
                    NewPage();
            }

            public void WriteLine(string sText, XFont oFont)
            {
                m_oGraphics.DrawString(sText, oFont, XBrushes.Black, new XPoint(CONST_MARGIN, m_dY));
                NextLine();
            }

            public void WriteRow(List<string> listCells)
            {
                if (listCells.Count == 0)
                    return;
                double dWidth = (m_oPage.Width.Point - 2 * CONST_MARGIN) / listCells.Count;
                for (int i = 0; i < listCells.Count; i++)
                {
                    string sCell = listCells[i];
                    while (sCell.Length > 1 && m_oGraphics.MeasureString(sCell, TextFont).Width > dWidth - 4)
                        sCell = sCell.Substring(0, sCell.Length - 1);
                    m_oGraphics.DrawString(sCell, TextFont, XBrushes.Black, new XPoint(CONST_MARGIN + i * dWidth, m_dY));
                }
                NextLine();
            }

            public void Dispose()
            {
                if (m_oGraphics != null)
                    m_oGraphics.Dispose();
                m_oGraphics = null;
            }
        }
    }
}
