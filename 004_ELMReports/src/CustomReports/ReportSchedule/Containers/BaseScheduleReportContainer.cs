/*
 * Shared base for grids of scheduled custom reports shown in a web browser table, with a
 * right-click menu whose commands act on the selected row. CreateRowsetTableMenu builds the menu
 * items, and each time the menu opens, OnContextMenuStripOpening enables or disables them
 * according to the selected row's report and schedule GUIDs. GetSelectedIndex maps the highlighted
 * HTML table row to a DataViewSource row, and GetSelectedReportIDX or GetSelectedScheduledIDX then
 * reads that row's ReportIDX or ScheduleIDX column. The handlers pass these GUIDs to Report or
 * Schedule operations and call Refresh so the grid shows the change. Exceptions in the handlers
 * are traced and never rethrown.
 */
using System;
using System.Windows.Forms;
using ELM.Common;
using ELM.Common.HTML;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using ELM.Reports.CustomReports.ReportSchedule.Containers;
using ELM.Resources;
using ELM.Wizards;
// ReSharper disable once RedundantUsingDirective

using CalbeNia.ELM;


namespace ELM.Reports.CustomReports.ReportSchedule.Containers
{
    /// <summary>
    /// To show the scheduled custom reports
    /// </summary>
    public abstract class BaseScheduleReportContainer : RowsetTable
    {
        #region protected data members

        /// <summary>
        /// Menu items are created in CreateRowsetTableMenu and stay null until it runs;
        /// OnContextMenuStripOpening reads several of them, so the menu must be built before it
        /// first opens.
        /// </summary>
        protected ToolStripMenuItem m_pmiProperties;

        /// <summary>
        /// Enabled only when the selected row has both a report GUID and a schedule GUID.
        /// </summary>
        protected ToolStripMenuItem m_pmiAddNew;
        protected ToolStripSeparator m_ptssOneAddNew;

        /// <summary>
        /// Enabled only when the selected row has a schedule GUID.
        /// </summary>
        protected ToolStripMenuItem m_pmiRunNow;
        protected ToolStripSeparator m_ptssRunNow;

        /// <summary>
        /// Delete Schedule follows the same rule as Run Now; Delete All Schedules is never disabled
        /// by the opening handler.
        /// </summary>
        protected ToolStripMenuItem m_pmiDeleteSchedule;
        protected ToolStripMenuItem m_pmiDeleteAllSchedules;
        protected ToolStripSeparator m_ptssDeleteSchedule;

        /// <summary>
        /// The opening handler never changes these two items, so they keep their current Enabled
        /// state whatever is selected.
        /// </summary>
        protected ToolStripMenuItem m_pmiDeleteResults;
        protected ToolStripMenuItem m_pmiDeleteAllResults;
        protected ToolStripSeparator m_ptssDeleteResults;


        /// <summary>
        /// Refresh reloads the table; View Source replaces the displayed page with its own markup
        /// until the next refresh.
        /// </summary>
        protected ToolStripMenuItem m_pmiRefresh;
        protected ToolStripSeparator m_ptssRefresh;

        protected ToolStripMenuItem m_pmiViewSource;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseScheduleReportContainer" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="browser">The browser.</param>
        public BaseScheduleReportContainer(Session session, WebBrowser browser) : base(session, browser) 
        {
            // Subscribing here makes the enabled states reflect the current selection on every
            // open, not just the first.
            ContextMenuStrip.Opening += OnContextMenuStripOpening;
        }
        #endregion

        #region protected event member
        /// <summary>
        /// Called when [context menu strip opening].
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CancelEventArgs" /> instance containing the event data.</param>
        protected virtual void OnContextMenuStripOpening(object sender, CancelEventArgs e)
        {
            // Each open starts from enabled and then switches items off, so a state left over from
            // an earlier open never carries into this one.
            bool bRes = true;
            try
            {
                m_pmiAddNew.Enabled = m_pmiDeleteSchedule.Enabled = m_pmiProperties.Enabled = m_pmiRunNow.Enabled = true;

                Guid gSelectedIDX = Guid.Empty;

                bRes = GetSelectedReportIDX(out gSelectedIDX);
                
                // A missing row, a failed lookup or an empty GUID all count as no report, which
                // disables Add New and Properties.
                if (!bRes || gSelectedIDX.Equals(Guid.Empty))
                {
                    m_pmiAddNew.Enabled = m_pmiProperties.Enabled = false;
                    
                }

                // Reset so the schedule check below does not depend on the report lookup's output.
                gSelectedIDX = Guid.Empty;

                bRes = GetSelectedScheduledIDX(out gSelectedIDX);

                // Without a schedule GUID nothing can be edited, run or deleted for the row, so
                // this turns off a superset of the items disabled above.
                if (!bRes || gSelectedIDX.Equals(Guid.Empty))
                {
                    m_pmiAddNew.Enabled = m_pmiProperties.Enabled = m_pmiDeleteSchedule.Enabled = m_pmiRunNow.Enabled = false;

                }

            }
            catch
            {
                // An exception leaves the items as they stood when it was thrown, and the menu
                // still opens because e.Cancel is not set.
                bRes = false;
            }
        }
        #endregion

        #region protected virtual member

        /// <summary>
        /// Called when [create rowset table menu].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        protected override void CreateRowsetTableMenu(object sender, System.EventArgs e)
        {
            // 1 Properties...
            m_pmiProperties = new ToolStripMenuItem(@"&Properties...", null, OnScheduleProperties);
            // Items are appended in order, so their position in the menu follows the order of
            // these Add calls.
            ContextMenuStrip.Items.Add(m_pmiProperties);


            //2 Add New...
            m_pmiAddNew = new ToolStripMenuItem(@"Add New...", null, OnAddNew);
            ContextMenuStrip.Items.Add(m_pmiAddNew);

            // Separators are kept in fields so derived classes can reach them alongside the items
            // they follow.
            m_ptssOneAddNew = new ToolStripSeparator();
            ContextMenuStrip.Items.Add(m_ptssOneAddNew);

            //3 Run Now
            m_pmiRunNow = new ToolStripMenuItem(@"Run Now", null, OnRunNow);
            ContextMenuStrip.Items.Add(m_pmiRunNow);

            m_ptssRunNow = new ToolStripSeparator();
            ContextMenuStrip.Items.Add(m_ptssRunNow);

            //4  Delete Schedule Instance
            m_pmiDeleteSchedule = new ToolStripMenuItem(@"Delete Schedule", null, OnDeleteSchedule);
            ContextMenuStrip.Items.Add(m_pmiDeleteSchedule);

            m_pmiDeleteAllSchedules = new ToolStripMenuItem(@"Delete All Schedules", null, OnDeleteAllSchedules);
            ContextMenuStrip.Items.Add(m_pmiDeleteAllSchedules);

            m_ptssDeleteSchedule = new ToolStripSeparator();
            ContextMenuStrip.Items.Add(m_ptssDeleteSchedule);

            //5  Delete Result Instance
            m_pmiDeleteResults = new ToolStripMenuItem(@"Delete Result", null, OnDeleteResult);
            ContextMenuStrip.Items.Add(m_pmiDeleteResults);

            m_pmiDeleteAllResults = new ToolStripMenuItem(@"Delete All Results", null, OnDeleteAllScheduleResults);
            ContextMenuStrip.Items.Add(m_pmiDeleteAllResults);

            m_ptssDeleteResults = new ToolStripSeparator();
            ContextMenuStrip.Items.Add(m_ptssDeleteResults);


            m_pmiRefresh = new ToolStripMenuItem(@"Refresh", null, OnRefresh);
            ContextMenuStrip.Items.Add(m_pmiRefresh);

            // Unlike the other separators, this one is not stored in a field.
            ContextMenuStrip.Items.Add(new ToolStripSeparator());

            //8  View Source
            m_pmiViewSource = new ToolStripMenuItem(@"View Source", null, OnViewSource);
            ContextMenuStrip.Items.Add(m_pmiViewSource);


        }
        #endregion

        #region protected member

        /// <summary>
        /// Gets the index of the selected.
        /// </summary>
        /// <param name="iRowIndex">Index of the row.</param>
        /// <returns></returns>
        protected bool GetSelectedIndex(out int iRowIndex)
        {
            // With no highlighted HTML row, the method reports failure and returns the -1
            // sentinel, which callers must not use as a DataView index.
            if(m_pIHTMLTableRowSelected == null)
            {
                // -1 is returned only together with false.
                iRowIndex = -1;
                return false;
            }
            //skip the header and sub header and the column is offset to 0 based
            iRowIndex = m_pIHTMLTableRowSelected.rowIndex-2;

            // True only means a row is highlighted. The result is not checked against
            // DataViewSource's bounds, so an out-of-range index makes the callers' lookups throw
            // and return false.
            return true;
        }

        /// <summary>
        /// Gets the selected scheduled idx.
        /// </summary>
        /// <param name="gSelectedScheduleIDX">The g selected schedule idx.</param>
        /// <returns></returns>
        protected bool GetSelectedScheduledIDX(out Guid gSelectedScheduleIDX)
        {
            // The out value stays empty on every failure path, so callers can rely on either false
            // or a non-empty GUID.
            gSelectedScheduleIDX = Guid.Empty;
            bool bRes = true;
            try
            {
                int iRowIndex = -1;
                bRes = GetSelectedIndex(out iRowIndex);


                Guid gCurrentScheduleIDX = Guid.Empty;
                // The null check does not catch a database null. Its text is not a GUID, so the
                // Guid constructor throws and the catch turns the result into false.
                if (bRes && DataViewSource[iRowIndex]["ScheduleIDX"] != null)
                {
                    gCurrentScheduleIDX = new Guid(DataViewSource[iRowIndex]["ScheduleIDX"].ToString());
                }
                // A column that parses to the empty GUID is treated the same as a missing
                // selection.
                if (gCurrentScheduleIDX == Guid.Empty)
                {
                    bRes = false;
                }

                if (bRes)
                {
                    gSelectedScheduleIDX = gCurrentScheduleIDX;
                }
            }
            catch (Exception e)
            {
                // Any failure, such as an index outside DataViewSource or unparsable text, is
                // traced and reported as false instead of propagating to the menu handlers.
                bRes = false;
                using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "GetSelectedScheduledIDX"))
                {
                    trace.TraceException(e);
                }
            }

            return bRes;
        }

        /// <summary>
        /// Gets the selected report idx.
        /// </summary>
        /// <param name="gSelectedReportIDX">The g selected report idx.</param>
        /// <returns></returns>
        protected bool GetSelectedReportIDX(out Guid gSelectedReportIDX)
        {
            // Same steps as GetSelectedScheduledIDX, but reading the ReportIDX column: a non-empty
            // parsed GUID gives true, anything else gives false with the out value left empty.
            gSelectedReportIDX = Guid.Empty;
            bool bRes = true;
            try
            {
                int iRowIndex = -1;
                bRes = GetSelectedIndex(out iRowIndex);


                Guid gCurrentReportIDX = Guid.Empty;
                // Example: a highlighted HTML row with rowIndex 4 reads DataViewSource row 2, and
                // that row's ReportIDX text becomes the GUID.
                if (bRes && DataViewSource[iRowIndex]["ReportIDX"] != null)
                {
                    gCurrentReportIDX = new Guid(DataViewSource[iRowIndex]["ReportIDX"].ToString());
                }
                if (gCurrentReportIDX == Guid.Empty)
                {
                    bRes = false;
                }

                if (bRes)
                {
                    gSelectedReportIDX = gCurrentReportIDX;
                }
            }
            catch (Exception e)
            {
                bRes = false;
                using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "GetSelectedReportIDX"))
                {
                    trace.TraceException(e);
                }
            }

            return bRes;
        }
        #endregion

        #region private event memeber

        /// <summary>
        /// When the user right clicks on a report background instance or selects the graphical button
        /// </summary>
        /// <param name="sender">The object which sent the event</param>
        /// <param name="args">Additional arguments for the event</param>
        private void OnScheduleProperties(object sender, EventArgs args)
        {
            bool bRes = true;
            try
            {
                // The finish handler is attached before any dialog opens, so the grid refreshes
                // once the schedule editor closes.
                Report report = new Report();
                report.OnSchedulerDialogFinish += report_OnSchedulerDialogFinish;
                report.Session = Session;

                Guid gSelectedIDX = Guid.Empty;
                // Each step runs only if the previous one succeeded: report GUID, then loading its
                // definition, then schedule GUID, then opening the editor for that schedule.
                bRes = GetSelectedReportIDX(out gSelectedIDX);
                if (bRes)
                {
                    bRes = report.LoadDefinition(gSelectedIDX);
                }

                Guid gSelectedScheduleIDX = Guid.Empty;
                if (bRes)
                {
                    bRes = GetSelectedScheduledIDX(out gSelectedScheduleIDX);
                }
                if (bRes)
                {
                    report.EditSchedule(gSelectedScheduleIDX);
                }


            }
            catch (Exception e)
            {
                bRes = false;
                // The trace label differs from the method name, so search logs for this label when
                // following failures from this handler.
                using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "GetReportScheduleProperties"))
                {
                    trace.TraceException(e);
                }
            }
        }



        /// <summary>
        /// Handles the click event of the Add New pop-up menu
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="args">Additional arguments passed to the event</param>
        private void OnAddNew(object sender, EventArgs args)
        {

            bool bRes = true;
            try
            {
                Guid gSelectedIDX = Guid.Empty;
                // A new schedule is added to the report in the selected row, so that row needs a
                // report GUID but does not need an existing schedule.
                bRes = GetSelectedReportIDX(out gSelectedIDX);
                if (bRes && gSelectedIDX == Guid.Empty)
                {
                    bRes = false;
                }

                // The Report is created even when no GUID was found, but its definition is loaded
                // and the scheduling dialog opened only on success.
                Report report = new Report();
                report.OnSchedulerDialogFinish += report_OnSchedulerDialogFinish;
                report.Session = Session;

                if (bRes)
                {
                    bRes = report.LoadDefinition(gSelectedIDX);
                }
                if (bRes)
                {
                    // Completing the scheduling dialog raises OnSchedulerDialogFinish, which
                    // refreshes the grid through report_OnSchedulerDialogFinish.
                    bRes = report.ScheduleReport();
                }
            }
            catch (Exception e)
            {
                bRes = false;
                using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "AddNewInstanceFromSelectedReport"))
                {
                    trace.TraceException(e);
                }
            }
        }

        private void report_OnSchedulerDialogFinish(object sender, EventArgs e)
        {
            // Reloads the table after a schedule dialog closes so new or edited schedules appear.
            Refresh();
        }

        /// <summary>
        /// Called when [delete schedule].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnDeleteSchedule(object sender, EventArgs args)
        {
            bool bRes = true;
            try
            {
                Guid gSelectedIDX = Guid.Empty;
                bRes = GetSelectedScheduledIDX(out gSelectedIDX);
                if(bRes)
                {
                    // Nothing is deleted unless the user answers Yes; declining leaves the grid
                    // unrefreshed.
                    if(MessageBox.Show(@"Are you sure you want to delete this entry?" + "\r\n"+"The schedule job and results will be deleted.","Delete Entry",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question)== DialogResult.Yes)
                    {
                        // The schedule is removed by its GUID, and the table is refreshed straight
                        // away so the deleted row disappears.
                        Schedule.DeleteSchedule(Session, gSelectedIDX);
                        Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                bRes = false;
                using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "DeleteReportScheduleInstance"))
                {
                    trace.TraceException(e);
                }
            }
        }

        /// <summary>
        /// Called when [delete all schedule results].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnDeleteAllScheduleResults(object sender, EventArgs args)
        {
            // Confirmation comes before the try block, so declining returns without reading any
            // rows.
            if (MessageBox.Show(@"Are you sure you want to delete all schedule results?", "Delete Entry",
                               MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                Guid gScheduleIDX = Guid.Empty;
                List<Guid> iColl = new List<Guid>();

                // Iterates DataViewSource.Table, the underlying DataTable rather than the view, so
                // rows hidden by the view's filter are included as well.
                foreach (DataRow dr in DataViewSource.Table.Rows)
                {
                    // Every GUID is gathered before deleting, so one row with an unparsable
                    // ScheduleIDX aborts the whole operation before any result is removed.
                    gScheduleIDX = new Guid(dr["ScheduleIDX"].ToString());
                    iColl.Add(gScheduleIDX);
                }
                
                // All gathered schedules have their results deleted in one call, with the grid
                // refreshed only after it returns.
                Schedule.DeleteResults(Session, iColl);
                Refresh();
            }

            catch (Exception e)
            {
                // The trace label names the delete-all-schedules handler, so log entries from both
                // bulk delete handlers share this text.
                using (PELVAVIOTrace trace = new PELVAVIOTrace(GetType(), "OnDeleteAllSchedules"))
                {
                    trace.TraceException(e);
                }
            }

        }
        /// <summary>
        /// Called when [delete all schedules].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnDeleteAllSchedules(object sender, EventArgs args)
        {
            if (MessageBox.Show(@"Are you sure you want to delete all schedules? The schedule jobs and all their results will be deleted.", "Delete Entry",
                               MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            try
            {
                Guid gScheduleIDX = Guid.Empty;
                List<Guid> iColl = new List<Guid>();

                // As with the results, rows come from the underlying table, so schedules filtered
                // out of the view are deleted too.
                foreach (DataRow dr in DataViewSource.Table.Rows)
                {
                    gScheduleIDX = new Guid(dr["ScheduleIDX"].ToString());
                    iColl.Add(gScheduleIDX);
                }
                // Schedules are deleted one call at a time; an exception partway through leaves
                // the earlier ones deleted and skips the refresh.
                foreach (Guid iCollItem in iColl)
                {
                    Schedule.DeleteSchedule(Session, iCollItem);
                }
                Refresh();
            }

            catch (Exception e)
            {
                using (PELVAVIOTrace trace = new PELVAVIOTrace(GetType(), "OnDeleteAllSchedules"))
                {
                    trace.TraceException(e);
                }
            }

        }

        /// <summary>
        /// Called when [delete result].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnDeleteResult(object sender, EventArgs args)
        {
            bool bRes = true;
            try
            {
                Guid gSelectedIDX = Guid.Empty;
                // Results are found through the row's schedule GUID, not its report GUID.
                bRes = GetSelectedScheduledIDX(out gSelectedIDX);
                if (bRes)
                {
                    if (MessageBox.Show(@"Are you sure you want to delete the results for this entry?" + "\r\n",
                                        "Delete Entry",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // Only the results of the selected schedule are deleted; the schedule
                        // itself stays, unlike Delete Schedule.
                        Schedule.DeleteResult(Session, gSelectedIDX);
                        Refresh();
                    }
                }
            }
            catch (Exception e)
            {
                bRes = false;
                // The trace label matches the one in OnDeleteSchedule, so a logged failure does
                // not show which of the two delete handlers raised it.
                using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "DeleteReportScheduleInstance"))
                {
                    trace.TraceException(e);
                }
            }
        }
        /// <summary>
        /// Called when [refresh].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnRefresh(object sender, EventArgs args)
        {
            Refresh();
        }


        /// <summary>
        /// Handles the click event of the Run Now pop-up menu
        /// </summary>
        /// <param name="sender">The object that sent the event</param>
        /// <param name="args">Additional arguments passed to the event</param>
        private void OnRunNow(object sender, EventArgs args)
        {
            bool bRes = true;
            try
            {
                Guid gSelectedIDX = Guid.Empty;
                // With no valid schedule selected, nothing runs, but the table is still refreshed.
                bRes = GetSelectedScheduledIDX(out gSelectedIDX);
                if (bRes)
                {
                    // The chosen schedule is started immediately, outside its normal timing.
                    Schedule.RunNow(Session, gSelectedIDX);
                }
                //but refresh the page after done with this.
                Refresh();

            }
            catch (Exception e)
            {
                // An exception from RunNow skips the refresh below, so the grid keeps its previous
                // contents.
                using (PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "ScheduledInstanceContainer.OnRunNow"))
                {
                    trace.TraceException(e);
                }
                bRes = false;
            }
        }

        /// <summary>
        /// Called when [view source].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void OnViewSource(object sender, EventArgs args)
        {

            // Setting InnerText to the body's HTML makes the browser show the raw markup as text,
            // and the normal view returns only after Refresh reloads the page.
            WebBrowser.Document.Body.InnerText = WebBrowser.Document.Body.OuterHtml;
        }
        #endregion
    }
}
