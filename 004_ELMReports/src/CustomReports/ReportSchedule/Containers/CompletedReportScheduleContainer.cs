/*
 * Shows completed report schedules in a table rendered by the base container and lets the user
 * open a schedule's stored result. Query selects the rows, and RenderTable rewrites each row's
 * attributes in m_xmlDataDocument (error text, delivery location, date range, renamed columns, run
 * time) before the base class renders them. The context menu is built in CreateRowsetTableMenu and
 * adjusted in OnContextMenuStripOpening. View Results runs PDFPreviewThreadFunction on its own
 * thread, tracked in s_PDFPreview_Thread, which either writes an HTML or MHT result to a temp file
 * or builds a PDF through _GetScheduleResultString, _GetScheduleResultDocument and
 * _CreateTempScheduleReportFile, then opens the file with the shell. Each query method here locks
 * Session.ITNTDatabaseSQLQueryField, because setting the query, executing it and reading its XML
 * are separate steps on one shared object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using PELVAVIO.Data;
using PELVAVIO.Tpf.Reports;
using PELVAVIO.Data.Converters;
using PELVAVIO.Data.Formatters;
using PELVAVIO.Utils.Strings;
using PELVAVIO.Utils.IO;

using ELM.Common;
using ELM.Common.Database;
using ELM.Common.Utils;

using CalbeNia.ELM;
using System.Xml.Xsl;

namespace ELM.Reports.CustomReports.ReportSchedule.Containers
{
    public class CompletedReportScheduleContainer : BaseScheduleReportContainer
    {
        public const string sHTMLObjectID = "CompletedReportScheduleContainer";
        /// <summary>
        /// The only preview thread this container tracks; _PDFPreview_Start stops any previous one
        /// before replacing it, and _PDFPreview_Stop resets it to null.
        /// </summary>
        Thread s_PDFPreview_Thread;

        /// <summary>
        /// CONSTRUCTOR
        /// </summary>
        /// <param name="session"></param>
        /// <param name="browser"></param>
        public CompletedReportScheduleContainer(Session session, WebBrowser browser)
            : base(session, browser)
        {
            this.Title = "<b>Completed Report Schedules</b><br/>The following displays the completed report schedules.";
        }

        /// <summary>
        /// The finalizer calls _PDFPreview_Stop, which waits up to 60 seconds for a running preview
        /// thread before aborting it.
        /// </summary>
        ~CompletedReportScheduleContainer()
        {
            _PDFPreview_Stop();
        }

        #region overrides

        /// <summary>
        /// {0} is the Completed status and {1} the Scheduled status. Rows are therefore completed
        /// schedules, plus scheduled ones that already have a result or whose last run failed. Last
        /// Result is computed as SUCCEEDED for a failure flag of 0 and FAILED otherwise, and
        /// RenderTable matches that exact text. Aliases with spaces come back as XML attribute
        /// names with the space encoded as _x0020_, so Report Name becomes Report_x0020_Name. Rows
        /// sort by report name, newest run first.
        /// </summary>
        public override string Query
        {
            get
            {
                 string result = string.Format("\r\n                    SELECT\r\n                        PELVAVIOReportDefinitions.PELVAVIOReportName as [Report Name]\r\n                        , PELVAVIOReportSchedules.PELVAVIOScheduleAt as [Run At]\r\n                        , CASE PELVAVIOReportSchedules.PELVAVIOLastScheduleFailed \r\n                            WHEN 0 then 'SUCCEEDED'\r\n                            ELSE 'FAILED'\r\n                            END\r\n                          as [Last Result]\r\n                        , PELVAVIOReportSchedules.PELVAVIOScheduleStatus as [Status]\r\n                        , PELVAVIOReportSchedules.PELVAVIOScheduleIdx\r\n                        , PELVAVIOReportSchedules.PELVAVIOReportIdx\r\n                        , PELVAVIOReportSchedules.PELVAVIOOutputFilePath\r\n                        , PELVAVIOReportSchedules.PELVAVIOScheduleDefinition\r\n                       ,[INTERNAL].[FN_GetCompletedReportScheduleHeader](PELVAVIOScheduleResult) as [ReportDocument]\r\n                    FROM         \r\n                        PELVAVIOReportSchedules INNER JOIN\r\n                        PELVAVIOReportDefinitions ON PELVAVIOReportSchedules.PELVAVIOReportIdx = PELVAVIOReportDefinitions.PELVAVIOReportIdx \r\n                    WHERE\r\n                        PELVAVIOReportSchedules.PELVAVIOScheduleStatus = '{0}'\r\n                        OR ( PELVAVIOReportSchedules.PELVAVIOScheduleStatus  = '{1}' AND PELVAVIOReportSchedules.PELVAVIOScheduleResult IS NOT NULL)\r\n                        OR ( PELVAVIOReportSchedules.PELVAVIOScheduleStatus  = '{1}' AND PELVAVIOReportSchedules.PELVAVIOLastScheduleFailed = 1)\r\n                    ORDER BY \r\n                        PELVAVIOReportDefinitions.PELVAVIOReportName\r\n                        , PELVAVIOReportSchedules.PELVAVIOScheduleAt DESC ",
                            ScheduleStatusType.Completed.ToString(), ScheduleStatusType.Scheduled.ToString());
                return result;
            }
        }

        protected override XsltArgumentList XsltTransformArguments
        {
            get
            {
                XsltArgumentList result = base.XsltTransformArguments;
                // Adds this column list to the stylesheet's sectionHideColumns parameter, on top
                // of the base arguments; which columns the numbers refer to depends on the
                // stylesheet.
                result.AddParam("sectionHideColumns", "", "3,4,5,6,7,8");
                return result;
            }
        }

        public override string NoDataMessage
        {
            get
            {
                return "There are no scheduled results in the database.";
            }
        }

        #endregion

        #region Menu Event Handlers

        protected override void OnContextMenuStripOpening(object sender, CancelEventArgs e)
        {
            // The base handler runs first, and the settings below then override it for this view.
            base.OnContextMenuStripOpening(sender, e);

            // Results actions start disabled, and the run-now and delete-schedule items are hidden
            // in this view.
            m_pmiViewResults.Enabled = false;

            m_ptssRunNow.Visible = false;
            m_pmiRunNow.Visible = false;
            m_pmiDeleteSchedule.Visible = false;
            m_pmiDeleteAllSchedules.Visible = false;
            m_ptssDeleteSchedule.Visible = false;
            m_pmiDeleteResults.Enabled = false;
            m_pmiDeleteAllResults.Enabled = false;

            Guid gScheduledIDX_out = Guid.Empty;
            // Results actions are enabled only when a row is selected and its schedule id is not
            // Guid.Empty. m_pmiViewResults must already exist, so CreateRowsetTableMenu has to run
            // before the menu first opens.
            if (GetSelectedScheduledIDX(out gScheduledIDX_out))
            {
                if (gScheduledIDX_out != Guid.Empty)
                {
                    m_pmiViewResults.Enabled = true;
                    m_pmiDeleteResults.Enabled = true;
                    m_pmiDeleteAllResults.Enabled = true;
                    return;
                }
            }
        }

        protected override void CreateRowsetTableMenu(object sender, EventArgs e)
        {
            // The base items come first; View Results is appended after a separator.
            base.CreateRowsetTableMenu(sender, e);

            this.ContextMenuStrip.Items.Add(new ToolStripSeparator());

            // Kept in a field so OnContextMenuStripOpening can enable or disable it for each
            // selection.
            m_pmiViewResults = new ToolStripMenuItem("View Results", null, new EventHandler(OnViewResults));
            this.ContextMenuStrip.Items.Add(m_pmiViewResults);
        }

        ToolStripMenuItem m_pmiViewResults;

        #region Event Handlers

        /// <summary>
        /// Fetching and rendering happen on a separate thread so the UI is not blocked; only
        /// failures to start that thread are traced here.
        /// </summary>
        void OnViewResults(object sender, EventArgs args)
        {
            try
            {
                _PDFPreview_Start();
            }
            catch (Exception e)
            {
                using (PELVAVIOTrace t = new PELVAVIOTrace(GetType(), "OnViewResults"))
                {
                    t.TraceException(e);
                }
            }
        }
        #endregion

        #endregion

        #region rendering

        public override void RenderTable()
        {
            #region override ReportSchedule dates
            // Without loaded data nothing is rewritten, and the base table is not rendered either.
            if (m_xmlDataDocument == null)
            {
                return;
            }

            try
            {
                // Each TNTROW element under the root is one schedule row. Its attributes are
                // edited in place, and the base renderer later reads the edited document.
                XmlNodeList xmlNodes = m_xmlDataDocument.SelectNodes("/*/TNTROW");
                foreach (XmlNode xmlNode in xmlNodes)
                {
                    // A single space is the value shown for delivery types other than File and
                    // Email.
                    string sOutputFilePath = " ";
                    DataContainer rdsResult = null;
                    bool bScheduleFailed = false;

                    // The row's XML is converted to a DataContainer so its ReportDocument and Last
                    // Result items can be read by name.
                    Result result = DataManager.Execute(new DataConverterXmlString(xmlNode.OuterXml));
                    if (result.IsOK)
                    {
                        #region Read the report document of the TNTROW
                        DataContainer dc = result.Content as DataContainer;
                        object doc = ((IRef)dc.Content as IRef).Items.GetItemContent("ReportDocument") as object;
                        if (doc != null)
                        {
                            // ReportDocument holds another XML document, which is parsed into
                            // rdsResult; if that parse fails, rdsResult stays null.
                            result = DataManager.Execute(new DataConverterXmlString(doc.ToString()));
                            if (result.IsOK)
                            {
                                rdsResult = result.Content as DataContainer;
                            }
                        }
                        #endregion

                        // Last Result reaches the XML as Last_x0020_Result.
                        object oLastResult = ((IRef)dc.Content as IRef).Items.GetItemContent("Last_x0020_Result") as object;
                        if (oLastResult != null && oLastResult.ToString() == "FAILED")
                        {
                            bScheduleFailed = true;

                            // result is the ReportDocument parse when that column had content,
                            // otherwise the row parse; rdsResult is non-null only in the first
                            // case.
                            if (result.IsOK && rdsResult != null)
                            {
                                IRef irefRoot = rdsResult.Content as IRef;
                                IRef irefRow = irefRoot.Nodes.FindByKey("ScheduleResult");
                                if (irefRow != null)
                                {
                                    // A non-empty xerror item under the ScheduleResult node
                                    // replaces the displayed FAILED text with the stored error
                                    // text.
                                    IRef irefXML = irefRow.Items.FindByKey("xerror");
                                    if (irefXML != null && irefXML.HasContent && !string.IsNullOrEmpty(irefXML.Content.ToString()))
                                    {
                                        xmlNode.Attributes["Last_x0020_Result"].Value = irefXML.Content.ToString();
                                    }
                                }
                            }
                        }
                    }

                    // SHOW DELIVERY MECHANISM
                    string sSchedDef = XmlHelper.GetAttribute(xmlNode, "ScheduleDefinition");
                    // Rows whose definition does not parse get none of the changes below: no
                    // Result Location, no Date Range, no renames and no run time.
                    ScheduleDefinition sDefinition = ScheduleDefinition.FromXml(sSchedDef);
                    if (sDefinition != null)
                    {
                        switch (sDefinition.Delivery.DeliveryType)
                        {
                            case ScheduleDeliveryType.File:
                                // File delivery shows the stored output path; an empty path
                                // becomes N/A only when the last run failed.
                                sOutputFilePath = XmlHelper.GetAttribute(xmlNode, "OutputFilePath");
                                if (string.IsNullOrEmpty(sOutputFilePath))
                                {
                                    if (bScheduleFailed)
                                    {
                                        sOutputFilePath = "N/A";
                                    }
                                }
                                break;
                            case ScheduleDeliveryType.Email:
                                // Email delivery shows the word Email, or N/A when the last run
                                // failed.
                                sOutputFilePath = ScheduleDeliveryType.Email.ToString();
                                if (bScheduleFailed)
                                {
                                    sOutputFilePath = "N/A";
                                }
                                break;
                            default:
                                break;

                        }

                        // The value is HTML-encoded because it goes into rendered markup, and a
                        // path or error text may contain special characters.
                        sOutputFilePath = HtmlEncodedString.Encode(sOutputFilePath);

                        // Result_x0020_Location is the display column Result Location.
                        XmlHelper.SetAttribute(xmlNode, "Result_x0020_Location", sOutputFilePath, new object[0]);


                        XmlAttribute currentAttrReportName = xmlNode.Attributes["Report_x0020_Name"];
                        if (currentAttrReportName != null)
                        {
                            // A copy is inserted before the old attribute and the old one removed,
                            // so the column keeps its position while Report Name is shown as Name.
                            XmlAttribute NewAttrReportName = xmlNode.OwnerDocument.CreateAttribute("Name");
                            if (NewAttrReportName != null)
                            {
                                NewAttrReportName.Value = currentAttrReportName.Value;
                                xmlNode.Attributes.InsertBefore(NewAttrReportName, currentAttrReportName);
                                xmlNode.Attributes.Remove(currentAttrReportName);
                            }
                        }

                        // Date Range is placed just before Result Location, which the SetAttribute
                        // call above added, to fix the column order.
                        XmlAttribute nwDateRange = xmlNode.OwnerDocument.CreateAttribute("Date_x0020_Range");
                        xmlNode.Attributes.InsertBefore(nwDateRange, xmlNode.Attributes["Result_x0020_Location"]);
                        // The DateRange enum name is formatted with StringFormatterCase's
                        // camel-space format; NoChange is shown as N/A instead.
                        string sDateRange = string.Format(new StringFormatterCase(), "{0:camel-space}", sDefinition.DateRange.ToString());
                        if (sDefinition.DateRange == PELVAVIODateRange.NoChange)
                        {
                            sDateRange = "N/A";
                        }
                        xmlNode.Attributes["Date_x0020_Range"].Value = sDateRange;


                        XmlAttribute currentAttrAt = xmlNode.Attributes["Run_x0020_At"];
                        if (currentAttrAt != null)
                        {
                            // Run At is renamed to Ran At the same way, so the column keeps its
                            // place.
                            XmlAttribute nwattAt = xmlNode.OwnerDocument.CreateAttribute("Ran_x0020_At");
                            if (nwattAt != null)
                            {
                                nwattAt.Value = currentAttrAt.Value;
                                xmlNode.Attributes.InsertBefore(nwattAt, currentAttrAt);
                                xmlNode.Attributes.Remove(currentAttrAt);
                            }
                        }

                        // When the result document has a Last_RunDate item, its value replaces Ran
                        // At. This relies on the row having had Run_x0020_At, so that Ran_x0020_At
                        // now exists.
                        if (rdsResult != null)
                        {
                            IRef irefRoot = rdsResult.Content as IRef;
                            IRef irefItem = irefRoot.Items.FindByKey(ScheduleManager.Last_RunDate);
                            if (irefItem != null && irefItem.HasContent)
                            {
                                // DateTime.Parse uses the current culture. The output uses 24-hour
                                // time with no leading hour zero, so 09:05:07 is written as
                                // 9:05:07 after the yyyy-MM-dd part.
                                DateTime dtr = DateTime.Parse(irefItem.Content.ToString());
                                xmlNode.Attributes["Ran_x0020_At"].Value = string.Format("{0:yyyy-MM-dd H:mm:ss}", dtr);
                            }
                        }
                        #endregion override ReportSchedule dates

                    }
                }

                // Reached only when every row was processed without an exception; otherwise the
                // exception is traced and the table is not rendered.
                base.RenderTable();

            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
        }
        #endregion

        #region methods

        /// <summary>
        /// Reads the result column for one schedule id. Content is the XML text the query object
        /// produces for the whole result set, not the bare column value; _GetScheduleResultDocument
        /// unwraps it.
        /// </summary>
        private Result _GetScheduleResultString(Guid schedule)
        {
            Result result = new Result();
            string strSchedule = string.Empty;

            try
            {
                string strQuery = string.Format(@"
                                SELECT 
                                    PELVAVIOScheduleResult 
                                FROM 
                                    PELVAVIOReportSchedules 

                                WHERE 
                                    PELVAVIOScheduleIdx = '{0}'", schedule.ToString());

                // The query object is shared through Session and also used from the preview
                // thread. Query, execute and XML read must therefore happen under one lock, or
                // another caller's query could replace this one between the steps.
                lock (Session.ITNTDatabaseSQLQueryField)
                {
                    Session.ITNTDatabaseSQLQueryField.SQLQuery = strQuery;
                    Session.ITNTDatabaseSQLQueryField.Execute();
                    strSchedule = Session.ITNTDatabaseSQLQueryField.XML;
                }
            }
            catch (Exception e)
            {
                // On an exception the Result from Tracer.Exception is returned; Content gets the
                // XML only when that Result is OK.
                result = Tracer.Exception(null, e);
            }
            finally
            {
                if (result.IsOK)
                {
                    result.Content = strSchedule;
                }
            }

            return result;
        }

        /// <summary>
        /// Same pattern as _GetScheduleResultString, for the definition column; the orientation
        /// lookup in PDFPreviewThreadFunction unwraps its output.
        /// </summary>
        private Result _GetScheduleDefinitionString(Guid schedule)
        {
            Result result = new Result();
            string strSchedule = string.Empty;

            try
            {
                string strQuery = string.Format(@"
                                SELECT 
                                    PELVAVIOScheduleDefinition 
                                FROM 
                                    PELVAVIOReportSchedules 

                                WHERE 
                                    PELVAVIOScheduleIdx = '{0}'", schedule.ToString());

                lock (Session.ITNTDatabaseSQLQueryField)
                {
                    Session.ITNTDatabaseSQLQueryField.SQLQuery = strQuery;
                    Session.ITNTDatabaseSQLQueryField.Execute();
                    strSchedule = Session.ITNTDatabaseSQLQueryField.XML;
                }
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                if (result.IsOK)
                {
                    result.Content = strSchedule;
                }
            }

            return result;
        }

        /// <summary>
        /// Takes the rowset XML from _GetScheduleResultString and parses it. It then finds the
        /// TNTROW node and its ScheduleResult item, parses that item's XML, and passes the
        /// container through DataFormatterDatabase with from-database. If TNTROW or ScheduleResult
        /// is missing, the returned Result still holds the outer rowset container.
        /// </summary>
        private Result _GetScheduleResultDocument(string document)
        {
            Result result = new Result();

            DataContainer container = null;

            try
            {
                if (string.IsNullOrEmpty(document))
                {
                    // Null or empty input returns an IsNull result without any parsing.
                    return Tracer.Developer("Param [ document ] IsNull", Result.Values.IsNull);
                }

                result = DataManager.Execute(new DataConverterXmlString(document));
                if (result.IsOK)
                {
                    container = result.Content as DataContainer;
                    if (container != null)
                    {
                        IRef reference = container.Content as IRef;

                        IRef row = reference.Nodes.FindByKey("TNTROW");
                        if (row != null)
                        {
                            IRef resultReference = row.Items.FindByKey("ScheduleResult");
                            if (resultReference != null)
                            {
                                result = DataManager.Execute(new DataConverterXmlString(resultReference.Content.ToString()));
                                if (result.IsOK)
                                {
                                    result = DataManager.Execute(new DataFormatterDatabase(result.Content as DataContainer, "from-database"));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                // Any failure clears Content, so callers never receive a partial container.
                if (result.NotOK)
                {
                    result.Content = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Renders the container to a PDF in the temp folder and returns its path as Content. The
        /// first phase picks a timestamped base name and prepares the folder. The second phase runs
        /// ReportProvider Open, then Execute, and always calls Close.
        /// </summary>
        Result _CreateTempScheduleReportFile(DataContainer container, int nOrientation)
        {
            Result result = new Result();
            ReportProvider provider = null;

            string path = string.Empty;

            try
            {
                if (container == null)
                {
                    return Tracer.Developer("Param [ container ] IsNull", Result.Values.IsNull);
                }

                // The name is Paths.Temp plus _pelvavioSR and the current time down to
                // ten-thousandths of a second, formatted MM.dd.yyTH.mm.ss.ffff, so previews
                // started at different moments get different names.
                path = string.Format(Paths.Temp + "_pelvavioSR{0:MM.dd.yyTH.mm.ss.ffff}", DateTime.Now);

                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    DirectoryInfo dinfo = Directory.CreateDirectory(Path.GetDirectoryName(path));
                    if (dinfo == null)
                    {
                        return Tracer.Developer("Method [ CreateDirectory ( " + Path.GetDirectoryName(path) + " ) ]", Result.Values.Failure);
                    }
                }
                else
                {
                    DirectoryInfo dinfo = new DirectoryInfo(Path.GetDirectoryName(path));
                    // If the folder already exists, earlier _pelvavioSR files are deleted first.
                    // Files that can't be deleted, for example because they are still open in a
                    // viewer, are skipped silently.
                    FileInfo[] fileInfos = dinfo.GetFiles("_pelvavioSR*");
                    foreach (FileInfo delfile in fileInfos)
                    {
                        try
                        {
                            delfile.Delete();
                        }
                        catch { }
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions in this phase are only traced; if path was already set, the second
                // phase still runs.
                Tracer.Exception(null, e);
            }

            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    return Tracer.Developer("Local [ path ] IsNull", Result.Values.IsNull);
                }

                ReportDetails details = new ReportDetails();

                details.Format = Formats.Pdf;
                details.Orientation = nOrientation;
                // The format name is appended as the extension, and path is updated to match.
                details.ReportPath = path = path + "." + details.Format.ToString();
                details.Content = container;

                provider = new ReportProvider();
                provider.Details = details;

                result = provider.Open();
                if (result.IsOK)
                {
                    result = provider.Execute();
                    if (result.NotOK)
                    {
                        Tracer.Developer("Local [ provider.Execute ] Failed", Result.Values.Failure);
                    }
                }
                else
                {
                    Tracer.Developer("Local [ Open ] Failed", Result.Values.Failure);
                }

                if (result.IsOK)
                {
                    result.Content = details.ReportPath;
                }
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                if (provider != null)
                {
                    Result resultClosed = provider.Close();
                    if (resultClosed.NotOK)
                    {
                        // A failed Close replaces even a successful Execute result, so no path is
                        // returned in that case.
                        result = resultClosed;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Any previous preview thread is stopped first, which can wait up to 60 seconds. The new
        /// thread runs in a single-threaded apartment.
        /// </summary>
        void _PDFPreview_Start()
        {
            if (s_PDFPreview_Thread != null)
            {
                _PDFPreview_Stop();
            }

            s_PDFPreview_Thread = new Thread(new ThreadStart(PDFPreviewThreadFunction));
            s_PDFPreview_Thread.SetApartmentState(ApartmentState.STA);
            s_PDFPreview_Thread.Start();
        }

        void _PDFPreview_Stop()
        {
            if (s_PDFPreview_Thread == null)
            {
                return;
            }

            try
            {
                // Waits up to 60 seconds for the thread to end, then calls Abort whether or not it
                // ended. A SystemException from either call is ignored, and the field is cleared
                // regardless.
                s_PDFPreview_Thread.Join(60 * 1000);
                s_PDFPreview_Thread.Abort();
            }
            catch (SystemException)
            {
                // ignored
            }
            finally
            {
                s_PDFPreview_Thread = null;
            }
        }

        /// <summary>
        /// Runs on the preview thread. It reads the selected schedule id, then probes the stored
        /// result's ReportName to choose between the HTML route and the PDF route, and opens the
        /// produced file with the shell. A failed selection marks result as failed, which blocks
        /// the PDF route. The probe and the HTML route still run with whatever id the call
        /// returned.
        /// </summary>
        void PDFPreviewThreadFunction()
        {

            using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "PDFPreviewThreadFunction"))
            {
                Result result = new Result();

                try
                {
                    Guid gScheduleIDX = Guid.Empty;
                    if (!GetSelectedScheduledIDX(out gScheduleIDX))
                    {
                        result = Tracer.Developer("Method [ GetSelectedScheduledIDX ] Failed", Result.Values.Failure);
                    }

                    #region new PELVAVIOScheduleResult based route - Last result

                    bool bWebResult = true;
                    try
                    {
                        // SQL Server casts the stored result to xml and returns the first
                        // ScheduleResult/@ReportName value as text.
                        string strQuery = string.Format("select ( (SELECT CAST([PELVAVIOScheduleResult] as xml ) FROM [dbo].[PELVAVIOReportSchedules] where [PELVAVIOScheduleIdx] = '{0}').value('(/ScheduleResult/@ReportName)[1]', 'nvarchar(max)'))", gScheduleIDX.ToString());

                        string strXml;
                        lock (this.Session.ITNTDatabaseSQLQueryField)
                        {
                            this.Session.ITNTDatabaseSQLQueryField.SQLQuery = strQuery;
                            this.Session.ITNTDatabaseSQLQueryField.Execute();
                            strXml = this.Session.ITNTDatabaseSQLQueryField.XML;
                        }

                        // A NUL character at an index from 1 to 39 in the returned text selects
                        // the PDF route, for example at index 10. No NUL, a NUL at index 0, or one
                        // at index 40 or later keeps the HTML route. Any exception in the probe
                        // also selects the PDF route.
                        int iFirstNull = strXml.IndexOf('\0');
                        if (iFirstNull > 0 && iFirstNull < 40)
                        {   // If it get assigned a file name it is a <DataFormat> not the web content.
                            bWebResult = false;
                        }
                    }
                    catch
                    {
                        bWebResult = false;
                    }

                    if (bWebResult)
                    {
                        ScheduleResult schedres = null;
                        // The HTML route needs both a parsed ScheduleResult and a true status;
                        // otherwise nothing is opened and no failure is recorded in result.
                        bool bSuccess = this._GetScheduleResult(gScheduleIDX, out schedres);
                        if (schedres != null)
                        {
                            if (bSuccess)
                            {
                                string sFilePath = string.Empty;
                                // The file is tnt plus the hosted browser's hash code under
                                // %TEMP%, so each preview from this container overwrites the same
                                // file.
                                sFilePath = Environment.ExpandEnvironmentVariables(string.Format(@"%TEMP%\tnt{0}", base.WebBrowser.GetHashCode()));
                                // Text that starts with <html> after trimming, in any letter case,
                                // is saved as .htm; anything else is saved as .mht.
                                if (schedres.ReportResult.Trim().IndexOf("<html>", StringComparison.CurrentCultureIgnoreCase) != 0)
                                {
                                    sFilePath += ".mht";
                                }
                                else
                                {
                                    sFilePath += ".htm";
                                }
                                StreamWriter outfile = new StreamWriter(sFilePath, false);
                                outfile.Write(schedres.ReportResult);
                                outfile.Close();
                                // Opens the file with its default handler; the launched process is
                                // not tracked.
                                System.Diagnostics.Process.Start(sFilePath);
                            }
                        }
                    }
                    #endregion END new PELVAVIOScheduleResult based route - Last result

                    // Zero is the orientation passed to the PDF report when the definition has no
                    // DeliveryOrientation.
                    int nOrientationToUse = 0;
                    if (!bWebResult)
                    {
                        #region actual Last result detail

                        if (result.IsOK)
                        {
                            result = this._GetScheduleResultString(gScheduleIDX);
                        }

                        if (result.IsOK)
                        {
                            #region Check for orientation in the schedule definition to find the delivery orientation
                            // The orientation lookup is best effort: a failed read or parse leaves
                            // nOrientationToUse at 0 and does not change result.
                            string sSchedDef = string.Empty;
                            Result schedDefResult = this._GetScheduleDefinitionString(gScheduleIDX);
                            if (schedDefResult.IsOK)
                            {
                                sSchedDef = schedDefResult.Content as string;
                                schedDefResult = DataManager.Execute(new DataConverterXmlString(sSchedDef));
                                if (schedDefResult.IsOK)
                                {
                                    DataContainer dcSchedDef = schedDefResult.Content as DataContainer;
                                    if (dcSchedDef != null)
                                    {
                                        IRef irefRoot = dcSchedDef.Content as IRef;
                                        IRef irefRow = irefRoot.Nodes.FindByKey("TNTROW");
                                        if (irefRow != null)
                                        {
                                            IRef irefItem = irefRow.Items.FindByKey("ScheduleDefinition");
                                            if (irefItem != null)
                                            {
                                                // This exact XML declaration text is removed from
                                                // the stored definition before it is parsed.
                                                string sXML = irefItem.Content.ToString().Replace("<?xml version='1.0' encoding='utf-16'?>", "");
                                                schedDefResult = DataManager.Execute(new DataConverterXmlString(sXML));
                                                if (schedDefResult.IsOK)
                                                {
                                                    DataContainer content = schedDefResult.Content as DataContainer;
                                                    IRef irefContentRoot = content.Content as IRef;
                                                    IRef irefSchedDelivery = irefContentRoot.Nodes.FindByKey("ScheduleDelivery");
                                                    if (irefSchedDelivery != null)
                                                    {
                                                        IRef irefOri = irefSchedDelivery.Items.FindByKey("DeliveryOrientation");
                                                        if (irefOri != null)
                                                        {
                                                            // A non-numeric DeliveryOrientation makes
                                                            // Convert.ToInt32 throw, and the outer catch then
                                                            // ends the preview.
                                                            nOrientationToUse = Convert.ToInt32(irefOri.Content.ToString());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            } 
                            #endregion
                        }

                        if (result.IsOK)
                        {
                            // The rowset text is unwrapped to the formatted result container,
                            // which _CreateTempScheduleReportFile then renders to a PDF path.
                            result = this._GetScheduleResultDocument(result.Content as string);
                        }

                        if (result.IsOK)
                        {
                            result = _CreateTempScheduleReportFile(result.Content as DataContainer, nOrientationToUse);
                        }

                        if (result.IsOK)
                        {
                            try
                            {
                                // UseShellExecute opens the PDF with its registered application,
                                // and ErrorDialog shows a dialog if that fails. Disposing the
                                // Process object releases only the handle, so the viewer keeps
                                // running.
                                using (Process process = new Process())
                                {
                                    process.StartInfo.UseShellExecute = true;
                                    process.StartInfo.FileName = result.Content as string;
                                    process.StartInfo.ErrorDialog = true;
                                    if (!process.Start())
                                    {
                                        result = Tracer.Developer("Local [ Process ] FailedToStart", Result.Values.Failure);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Tracer.Exception("Nested [ System.Diagnostics.Process ] ThrewException", ex);
                            }
                        }
                        #endregion
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are traced here but do not change result, so the finally block
                    // reports only failures recorded in result.
                    using (PELVAVIOTrace t = new PELVAVIOTrace(GetType(), "PDFPreviewThreadFunction"))
                    {
                        t.TraceException(e);
                    }
                }
                finally
                {
                    if (result.NotOK)
                    {
                        Tracer.Developer("This [ OnViewResults ] Failed", Result.Values.Failure);
                    }
                }
            }
        }

        /// <summary>
        /// Loads the schedule's rowset XML, takes the first TNTROW element anywhere in it, reads
        /// its ScheduleResult attribute and parses it with ScheduleResult.FromXml. A null parse
        /// returns false. A missing attribute also returns false while srResult may still be set,
        /// so the caller checks both.
        /// </summary>
        bool _GetScheduleResult(Guid gScheduleIDX, out ScheduleResult srResult)
        {
            srResult = null;
            bool bReturnStatus = true;
            try
            {
                string strXml;
                string strQL = string.Empty;
                strQL = string.Format(@"
                                SELECT 
                                    PELVAVIOScheduleResult 
                                FROM 
                                    PELVAVIOReportSchedules 

                                WHERE 
                                    PELVAVIOScheduleIdx = '{0}'", gScheduleIDX.ToString());

                lock (Session.ITNTDatabaseSQLQueryField)
                {
                    Session.ITNTDatabaseSQLQueryField.SQLQuery = strQL;
                    Session.ITNTDatabaseSQLQueryField.Execute();
                    strXml = Session.ITNTDatabaseSQLQueryField.XML;
                }

                XmlDocument xmlScheduleResult = new XmlDocument();

                xmlScheduleResult.LoadXml(strXml);
                // pull first node out
                XmlNode xnTNTROW = xmlScheduleResult.SelectSingleNode("//TNTROW");
                string strScheduleResult = string.Empty;
                bReturnStatus = XmlHelper.GetAttribute(xnTNTROW, "ScheduleResult", out strScheduleResult);
                srResult = ScheduleResult.FromXml(strScheduleResult);
                if (srResult == null)
                {
                    bReturnStatus = false;
                }
            }
            catch (Exception e)
            {
                bReturnStatus = false;
                Tracer.Exception(null, e);
            }
            return bReturnStatus;
        }

        #endregion
    }
}
