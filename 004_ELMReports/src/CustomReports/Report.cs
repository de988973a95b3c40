/*
 * Shows a report inside a WinForms WebBrowser control. A ReportDefinition holds the ordered report
 * sections, and the browser is pointed at a fixed resource page; when that page finishes loading,
 * the definition renders its sections into it. A context menu drives section editing, scheduling,
 * printing, saving and refresh. Every edit first takes a lock row in the PELVAVIOItemLocking
 * table, keyed by report id, machine IP address and user name, and ends through Edit_Finish (save,
 * re-render, release) or Edit_Cancel (release only). Open section and schedule dialogs are kept in
 * static dictionaries so a second edit brings the open dialog forward, while CreateMht and
 * CreateDefaultXML render without user interaction and wait for completion under a configurable
 * timeout.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;

using TNTRELib;

using ELM.Common;
using ELM.Common.AtAGlance;
using ELM.Common.Database;
using ELM.Common.MHTML;
using ELM.Common.Utils;
using ELM.Common.HTML;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;
using ELM.Wizards;

using PELVAVIO.Tpf.Reports;
using PELVAVIO.Data;
using PELVAVIO.Utils.Collectors;

using CalbeNia.ELM;

using Result = System.Result;
using Ref = System.Ref;
using Tracer = System.Tracer;

namespace ELM.Reports.CustomReports
{
    /// <summary>
    /// A report is the root node in a collection of ReportSections.
    /// </summary>
    [Guid("B00D1759-D13F-4058-9857-C48303EBA8B4")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComDefaultInterface(typeof(ITNTCustomReport))]
    [ComVisible(true)]
    public class Report : BaseAtAGlance, ITNTCustomReport, IDisposable
    {
        /// <summary>
        /// Page loaded by Render, RefreshBy and Refresh, and also the page GetReportAsMht archives.
        /// Each navigation to it ends in Browser_DocumentCompleted, which fills the freshly loaded
        /// page with every section, so any navigation means a full re-render.
        /// </summary>
        private static string s_sReportUrl = @"res://tntlen.dll/elmCustomReport.htm";

        [DllImport("user32.dll", EntryPoint = "GetAsyncKeyState")]
        public static extern int GetAsyncKeyState(int KeyChar);

        public Report()
        {
            // When the process name, upper-cased, contains SVR, InitializeComponent is skipped, so
            // the browser and menu items it creates are not set up here. Code reached in such a
            // process therefore cannot rely on the menu fields being present.
            string sProcessName = Process.GetCurrentProcess().ProcessName.ToUpper();
            if (-1 == sProcessName.IndexOf("SVR"))
            {
                InitializeComponent();
                if (null != Browser)
                {
                    // Assigning this instance to ObjectForScripting exposes it to script in the
                    // loaded page as window.external, which WinForms allows only for a COM-visible
                    // class, hence the ComVisible attribute on the class.
                    Browser.ObjectForScripting = this;
                    // Overlay our context menus with the browsers menu
                    Browser.ContextMenuStrip = m_ContextMenu;
                }

                // Needed to make LocalPolicy.IsUserInRole function properly when application is being called by MOM.
                AppDomain.CurrentDomain.SetPrincipalPolicy(PrincipalPolicy.WindowsPrincipal);
                // The View Source item starts hidden, so its toggle handler further down is only
                // reachable if the item is made visible again.
                if (null != viewSourceToolStripMenuItem)
                {
                    viewSourceToolStripMenuItem.Visible = false;
                }
            }
        }

        /// <summary>
        /// Releases designer components, then the report definition, and on an explicit dispose
        /// also ends any edit and detaches the menu handlers. The definition is disposed and
        /// cleared even when bDisposing is false.
        /// </summary>
        protected override void Dispose(bool bDisposing)
        {
            if (bDisposing && (components != null))
            {
                components.Dispose();
            }

            if (null != m_reportDefinition)
            {
                m_reportDefinition.Dispose();
                m_reportDefinition = null;
            }

            if (bDisposing)
            {
                // Edit_Cancel drops this user's dialog entries from the static dictionaries and
                // deletes this user's lock row, so closing the control does not leave the report
                // locked until the 30-minute expiry checked in LockReportForEditing.
                Edit_Cancel(null, null);
                CurrentReportSectionDialog = null;
                CurrentScheduleDialog = null;

                if (null != m_ContextMenu)
                {
                    // These are the handlers attached in InitializeComponent. The Edit item is
                    // created in the same place as the menu, so it is unhooked under the same null
                    // check.
                    m_ContextMenu.Closed -= new ToolStripDropDownClosedEventHandler(m_ContextMenu_Closed);
                    m_ContextMenu.Opening -= new CancelEventHandler(ContextMenu_Opening);
                    m_ContextMenu.Closing -= new ToolStripDropDownClosingEventHandler(ContextMenu_Closing);
                    m_ContextMenu.ItemClicked -= new ToolStripItemClickedEventHandler(ContextMenu_ItemClicked);
                    m_EditMenuItem.DropDownItemClicked -= new ToolStripItemClickedEventHandler(ContextMenu_ItemClicked);
                }
                this.Load -= new EventHandler(Report_Load);
            }

            base.Dispose(bDisposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Builds the context menu: an Edit submenu holding the section commands, then Schedule,
        /// Print, Print Preview, Save As, Refresh and View Source. Clicks on top-level items and on
        /// Edit submenu items both go to ContextMenu_ItemClicked. The browser's own context menu is
        /// switched off and this control's menu is set as the context menu, so right-clicks on the
        /// page reach this menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.Browser = new System.Windows.Forms.WebBrowser();
            this.m_ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_EditMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_PropertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_AddSectionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_CutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_CopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_PasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_MoveUpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_MoveDownMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.m_DeleteReportSection = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.m_ScheduleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_PrintMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_PrintPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_SaveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.m_RefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_ContextMenu.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStripSeparator5
            // 
            toolStripSeparator5.Name = "toolStripSeparator5";
            toolStripSeparator5.Size = new System.Drawing.Size(173, 6);
            //
            // toolStripSeparator2
            // 
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new System.Drawing.Size(151, 6);
            //
            // toolStripSeparator3
            //
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new System.Drawing.Size(151, 6);
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new System.Drawing.Size(173, 6);
            //
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(200, 6);
            //
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(50, 13);
            this.toolStripLabel1.Text = @"&Filter For";
            // 
            // Browser
            // 
            this.Browser.AllowNavigation = true;
            this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser.IsWebBrowserContextMenuEnabled = false;
            this.Browser.Location = new System.Drawing.Point(0, 0);
            this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
            this.Browser.Name = "m_WebBrowser";
            this.Browser.Size = new System.Drawing.Size(150, 150);
            this.Browser.TabIndex = 0;
            this.Browser.WebBrowserShortcutsEnabled = true;
            // 
            // m_ContextMenu
            // 
            this.m_ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_EditMenuItem,
            toolStripSeparator1,
            this.m_ScheduleMenuItem,
            toolStripSeparator5,
            this.m_PrintMenuItem,
            this.m_PrintPreviewMenuItem,
            this.m_SaveAsMenuItem,
            this.toolStripSeparator9,
            this.m_RefreshMenuItem,
            this.viewSourceToolStripMenuItem});
            this.m_ContextMenu.Name = "m_ContextMenu";
            this.m_ContextMenu.Size = new System.Drawing.Size(177, 242);
            this.m_ContextMenu.Closed += new System.Windows.Forms.ToolStripDropDownClosedEventHandler(this.m_ContextMenu_Closed);
            this.m_ContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Opening);
            this.m_ContextMenu.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.ContextMenu_Closing);
            this.m_ContextMenu.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ContextMenu_ItemClicked);
            // 
            // m_EditMenuItem
            // 
            this.m_EditMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_PropertiesMenuItem,
            this.m_AddSectionMenuItem,
            toolStripSeparator2,
            this.m_CutMenuItem,
            this.m_CopyMenuItem,
            this.m_PasteMenuItem,
            toolStripSeparator3,
            this.m_MoveUpMenuItem,
            this.m_MoveDownMenuItem,
            this.m_toolStripSeparator10,
            this.m_DeleteReportSection});
            this.m_EditMenuItem.Name = "m_EditMenuItem";
            this.m_EditMenuItem.Size = new System.Drawing.Size(176, 22);
            this.m_EditMenuItem.Text = "&Edit";
            this.m_EditMenuItem.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.ContextMenu_ItemClicked);
            // 
            // m_PropertiesMenuItem
            // 
            this.m_PropertiesMenuItem.Name = "m_PropertiesMenuItem";
            this.m_PropertiesMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_PropertiesMenuItem.Text = "&Properties...";
            // 
            // m_AddSectionMenuItem
            // 
            this.m_AddSectionMenuItem.Name = "m_AddSectionMenuItem";
            this.m_AddSectionMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_AddSectionMenuItem.Text = "&Add Section...";
            // 
            // m_CutMenuItem
            // 
            this.m_CutMenuItem.Name = "m_CutMenuItem";
            this.m_CutMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_CutMenuItem.Text = "Cu&t";
            // 
            // m_CopyMenuItem
            // 
            this.m_CopyMenuItem.Name = "m_CopyMenuItem";
            this.m_CopyMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_CopyMenuItem.Text = "&Copy";
            // 
            // m_PasteMenuItem
            // 
            this.m_PasteMenuItem.Name = "m_PasteMenuItem";
            this.m_PasteMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_PasteMenuItem.Text = "Pa&ste";
            // 
            // m_MoveUpMenuItem
            // 
            this.m_MoveUpMenuItem.Name = "m_MoveUpMenuItem";
            this.m_MoveUpMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_MoveUpMenuItem.Text = "Move &Up";
            // 
            // m_MoveDownMenuItem
            // 
            this.m_MoveDownMenuItem.Name = "m_MoveDownMenuItem";
            this.m_MoveDownMenuItem.Size = new System.Drawing.Size(154, 22);
            this.m_MoveDownMenuItem.Text = "Move Do&wn";
            //
            // m_toolStripseparator10
            //
            this.m_toolStripSeparator10.Name = "m_toolStripSeparator10";
            this.m_toolStripSeparator10.Size = new System.Drawing.Size(151, 6);
            //
            // m_DeleteReportSection
            //
            this.m_DeleteReportSection.Name = "m_DeleteReportSection";
            this.m_DeleteReportSection.Size = new System.Drawing.Size(154, 22);
            this.m_DeleteReportSection.Text = "&Delete";
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(200, 6);
            // 
            // m_ScheduleMenuItem
            // 
            this.m_ScheduleMenuItem.Name = "m_ScheduleMenuItem";
            this.m_ScheduleMenuItem.Size = new System.Drawing.Size(176, 22);
            this.m_ScheduleMenuItem.Text = "&Schedule Report...";
            // 
            // m_PrintMenuItem
            // 
            this.m_PrintMenuItem.Name = "m_PrintMenuItem";
            this.m_PrintMenuItem.Size = new System.Drawing.Size(176, 22);
            this.m_PrintMenuItem.Text = "&Print...";
            //
            // m_PrintPreviewMenuItem
            // 
            this.m_PrintPreviewMenuItem.Name = "m_PrintPreviewMenuItem";
            this.m_PrintPreviewMenuItem.Size = new System.Drawing.Size(176, 22);
            this.m_PrintPreviewMenuItem.Text = "Print Pre&view..";
            // 
            // m_SaveAsMenuItem
            // 
            this.m_SaveAsMenuItem.Name = "m_SaveAsMenuItem";
            this.m_SaveAsMenuItem.Size = new System.Drawing.Size(176, 22);
            this.m_SaveAsMenuItem.Text = "Save &As...";
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(173, 6);
            // 
            // m_RefreshMenuItem
            // 
            this.m_RefreshMenuItem.Name = "m_RefreshMenuItem";
            this.m_RefreshMenuItem.Size = new System.Drawing.Size(176, 22);
            this.m_RefreshMenuItem.Text = "&Refresh";
            this.m_RefreshMenuItem.ShortcutKeys = Keys.F5;
            this.m_RefreshMenuItem.ShowShortcutKeys = true;
            //
            // viewSourceToolStripMenuItem
            // 
            this.viewSourceToolStripMenuItem.Name = "viewSourceToolStripMenuItem";
            this.viewSourceToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
            this.viewSourceToolStripMenuItem.Text = "View Source";
            // 
            // Report
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ContextMenuStrip = this.m_ContextMenu;
            this.Controls.Add(this.Browser);
            this.Name = "Report";
            this.UseWaitCursor = true;
            this.Load += new System.EventHandler(this.Report_Load);
            this.m_ContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip m_ContextMenu;
        private System.Windows.Forms.ToolStripMenuItem m_PrintPreviewMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_SaveAsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_ScheduleMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripMenuItem m_EditMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_CopyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_CutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_PropertiesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_AddSectionMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_PasteMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_MoveUpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_MoveDownMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        private System.Windows.Forms.ToolStripMenuItem m_PrintMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        private System.Windows.Forms.ToolStripMenuItem m_RefreshMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewSourceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_DeleteReportSection;
        private System.Windows.Forms.ToolStripSeparator m_toolStripSeparator10;

        #endregion

        /// <summary>
        /// Backing field for the ReportDefinition property: created lazily by its getter, replaced
        /// by its setter and disposed in Dispose. HasAgentCategories and HasDateRange read it
        /// directly so a check never creates an empty definition.
        /// </summary>
        private ReportDefinition m_reportDefinition;
        /// <summary>
        /// Counts LockReportForEditing calls that succeeded while this user already held the lock.
        /// Edit_Finish decrements it and returns early until it is zero, so only the outermost edit
        /// saves and releases. Example: CutReportSection locks (count 0), its DeleteReportSection
        /// locks again (count 1), Delete's Edit_Finish drops the count to 0 without saving, then
        /// Cut's own Edit_Finish saves, renders and releases.
        /// </summary>
        private int m_nNumLocks;
        /// <summary>
        /// Holds the date range found by the last read of HasDateRange; NoChange when none or when
        /// sections disagree.
        /// </summary>
        private PELVAVIODateRange m_eDateRange;

        /// <summary>
        /// Raised from scheduleDialog_OnFinish whenever a schedule dialog opened by ScheduleReport
        /// or EditSchedule finishes.
        /// </summary>
        public event PELVAVIOBaseUserControl.GenericPELVAVIOUserControlDelegate OnSchedulerDialogFinish;

        #region Properties and ToString
        public override Session Session
        {
            get
            {
                return base.Session;
            }
            set
            {
                base.Session = value;
            }
        }

        /// <summary>
        /// The name of the report
        /// </summary>
        public virtual string ReportName
        {
            // Reading the name goes through the ReportDefinition property, so it creates an empty
            // definition if none exists yet.
            get
            {
                return ReportDefinition.Name;
            }
            // Besides renaming the definition, puts the name, unchanged, between bold tags in the
            // left header and empties the right header; the value is inserted into that markup as
            // is.
            set
            {
                ReportDefinition.Name = value;
                base.LeftHeaderTitle = "<B>" + value + "</B>";
                base.RightHeaderTitle = "";
            }
        }

        /// <summary>
        /// Set or Get the report definition as Xml
        /// </summary>
        public virtual string Xml
        {
            get
            {
                return ReportDefinition.Xml;
            }
            set
            {
                ReportDefinition.FromXml(value);
            }
        }

        /// <summary>
        /// Returns the Report Name
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return ReportName;
        }

        /// <summary>
        /// Detects whether the report section sql is based partially on the AgentCategories table
        /// or completely on the AgentCategories table.
        /// </summary>
        public bool HasAgentCategories
        {
            // Returns true as soon as one RowGrid, SummaryGrid or Chart section has SQL
            // containing, ignoring case, any of the three computer where-clause placeholder names.
            // Other section styles and empty SQL are skipped. A missing definition, no match or an
            // exception all give false; exceptions are traced.
            get
            {
                try
                {
                    ReportDefinition rdCurrent = m_reportDefinition;
                    if (null == rdCurrent)
                    {
                        return false;
                    }

                    if (rdCurrent.ReportSections.Count > 0)
                    {
                        foreach (ReportSection rsCurrent in rdCurrent.ReportSections)
                        {
                            if ((rsCurrent.Style == ReportSectionStyle.RowGrid)
                                || (rsCurrent.Style == ReportSectionStyle.SummaryGrid)
                                || (rsCurrent.Style == ReportSectionStyle.Chart))
                            {
                                if (false == string.IsNullOrEmpty(rsCurrent.Sql))
                                {
                                    if (0 <= (rsCurrent.Sql.IndexOf("PELVAVIO_EVENT_COMPUTER_WHERE_CLAUSE", 0, StringComparison.CurrentCultureIgnoreCase)))
                                    {
                                        return true;
                                    }

                                    if (0 <= (rsCurrent.Sql.IndexOf("PELVAVIO_EVENT_COMPUTERNAME_WHERE_CLAUSE", 0, StringComparison.CurrentCultureIgnoreCase)))
                                    {
                                        return true;
                                    }

                                    if (0 <= (rsCurrent.Sql.IndexOf("PELVAVIO_PERF_COMPUTER_WHERE_CLAUSE", 0, StringComparison.CurrentCultureIgnoreCase)))
                                    {
                                        return true;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Tracer.Exception(null, e);
                }

                return false;
            }
        }

        /// <summary>
        /// Detects whether the given report has a date range in the SQL functions
        /// </summary>
        /// <remarks>
        /// The function searches the SQL statements of each report section for the following strings:
        /// PELVAVIOInDateRange - Example: PELVAVIOInDataRange(PELVAVIO_EVENT_DATE,'Hour')
        /// FN_DateFunction - Example: FN_DateFunction('getDayStart')
        /// 
        /// If the function finds a date range in the report sections' sql, and the dates are all the same,
        /// then the function returns true, otherwise it returns false
        /// </remarks>
        public bool HasDateRange
        {
            // Scans the same three section styles for PELVAVIOInDateRange and FN_DateFunction
            // calls and returns true only if at least one range was found and all found ranges
            // agree. Reading this property has a side effect: SqlDateRange is reset to NoChange
            // first and set to the found range only when the result is true.
            get
            {
                PELVAVIODateRange eRange = PELVAVIODateRange.NoChange;
                this.SqlDateRange = eRange;

                try
                {
                    ReportDefinition rdCurrent = m_reportDefinition;
                    if (null == rdCurrent)
                    {
                        return false;
                    }

                    if (rdCurrent.ReportSections.Count > 0)
                    {
                        foreach (ReportSection rsCurrent in rdCurrent.ReportSections)
                        {
                            if ((rsCurrent.Style == ReportSectionStyle.RowGrid)
                                || (rsCurrent.Style == ReportSectionStyle.SummaryGrid)
                                || (rsCurrent.Style == ReportSectionStyle.Chart))
                            {
                                if (false == string.IsNullOrEmpty(rsCurrent.Sql))
                                {
                                    if (0 <= (rsCurrent.Sql.IndexOf("PELVAVIOInDateRange", 0, StringComparison.CurrentCultureIgnoreCase)))
                                    {
                                        // Only space characters are removed before collecting;
                                        // tabs and line breaks inside the call stay in the text.
                                        string sSql = rsCurrent.Sql.Replace(" ", "");

                                        string sOpenTag = "PELVAVIOInDateRange(";
                                        string sCloseTag = ")";

                                        CollectorTag currentPELVAVIOTag = new CollectorTag(sOpenTag, sCloseTag);
                                        Collection<object> collectionPELVAVIOTags = currentPELVAVIOTag.Collect(sSql);
                                        foreach (object setCurrent in collectionPELVAVIOTags)
                                        {
                                            // Each collected item is split on commas and the
                                            // second part, with single quotes removed, names the
                                            // range. If an item reads PELVAVIO_EVENT_DATE,'Hour',
                                            // asParams[1] is 'Hour' and the name passed to
                                            // FromString is Hour. Items with fewer than two parts
                                            // are ignored.
                                            string[] asParams = setCurrent.ToString().Split(new Char[] { ',' });
                                            if (2 <= asParams.Length)
                                            {
                                                string sName = asParams[1].Replace("'", "");
                                                PELVAVIODateRange eFoundDateRange = EnumHandler<PELVAVIODateRange>.FromString(sName);
                                                // The first range seen becomes the reference for the
                                                // whole report. Any later different range ends the
                                                // check with false, leaving SqlDateRange at
                                                // NoChange; for example Hour in one section and Day
                                                // in another gives false.
                                                if (eRange == PELVAVIODateRange.NoChange)
                                                {
                                                    eRange = eFoundDateRange;
                                                }
                                                else
                                                {
                                                    if (eRange != eFoundDateRange)
                                                    {
                                                        return false;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (0 <= (rsCurrent.Sql.IndexOf("FN_DateFunction", 0, StringComparison.CurrentCultureIgnoreCase)))
                                    {
                                        string sSql = rsCurrent.Sql.Replace(" ", "");

                                        string sOpenTag = "FN_DateFunction(";
                                        string sCloseTag = ")";

                                        CollectorTag currentPELVAVIOTag = new CollectorTag(sOpenTag, sCloseTag);
                                        Collection<object> collectionPELVAVIOTags = currentPELVAVIOTag.Collect(sSql);
                                        foreach (object objCurrent in collectionPELVAVIOTags)
                                        {
                                            // Quotes and every occurrence of Start and End are
                                            // stripped so the start and end forms of one function
                                            // map to the same range name. Example: 'getDayStart'
                                            // becomes getDayStart, then getDay, and getDay is what
                                            // FromString receives, just as for 'getDayEnd'.
                                            string sName = objCurrent.ToString().Replace("'", "");
                                            sName = sName.Replace("Start", "");
                                            sName = sName.Replace("End", "");

                                            PELVAVIODateRange eFoundDateRange = EnumHandler<PELVAVIODateRange>.FromString(sName);
                                            if (eRange == PELVAVIODateRange.NoChange)
                                            {
                                                eRange = eFoundDateRange;
                                            }
                                            else
                                            {
                                                if (eRange != eFoundDateRange)
                                                {
                                                    return false;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    Tracer.Exception(null, e);
                }

                // A range found before an exception still counts, so a partial scan can return
                // true.
                if (PELVAVIODateRange.NoChange != eRange)
                {
                    this.SqlDateRange = eRange;
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Written by HasDateRange. Callers that build a schedule dialog pass HasDateRange before
        /// SqlDateRange in the same argument list; C# evaluates arguments left to right, so the
        /// value read here is the one that check just stored.
        /// </summary>
        public PELVAVIODateRange SqlDateRange
        {
            get
            {
                return m_eDateRange;
            }
            set
            {
                m_eDateRange = value;
            }
        }

        /// <summary>
        /// Gives the display text for the range found by the last HasDateRange check, using the
        /// same display form RefreshBy converts back with FromDisplayString.
        /// </summary>
        public string SqlDateRangeName()
        {
            return EnumHandler<PELVAVIODateRange>.ToDisplayString(
                this.SqlDateRange);
        }

        public int DateRangeCount
        {
            get
            {
                return EnumHandler<PELVAVIODateRange>.Count;
            }
        }

        /// <summary>
        /// Converts the integer through EnumHandler.FromInt and returns that range's display text;
        /// DateRangeCount reports the number of range values to go with it.
        /// </summary>
        public string DateRangeName(
            int iEnum
            )
        {
            return EnumHandler<PELVAVIODateRange>.ToDisplayString(
                EnumHandler<PELVAVIODateRange>.FromInt(iEnum));
        }

        /// <summary>
        /// Gets or Sets the report definition.
        /// </summary>
        public virtual ReportDefinition ReportDefinition
        {
            // The getter never returns null because it creates an empty definition on first use.
            get
            {
                if (null == m_reportDefinition)
                {
                    m_reportDefinition = new ReportDefinition();
                }

                return m_reportDefinition;
            }
            // A null value is ignored, and so is the instance already held. Any other value is not
            // stored itself: a new definition is built from its Xml, stored in the field and in
            // Properties, hooked for section selection, and the headers are updated from the new
            // name.
            set
            {
                if (value == null) return;
                if ((null != m_reportDefinition) && (m_reportDefinition == value))
                {
                    return;
                }

                // Because the stored definition is rebuilt from value.Xml, later changes to the
                // object the caller passed in do not reach this report.
                m_reportDefinition = ReportDefinition.FromXml(value.Xml);
                Properties["ReportDefinition"] = m_reportDefinition;

                // Clicks on a rendered section arrive through OnSectionSelected and update
                // SelectedItem, which the context menu relies on.
                m_reportDefinition.OnSectionSelected += new ReportDefinition.ReportSectionEventHandler(ReportDefinition_OnSectionSelected);
                base.LeftHeaderTitle = @"<B>" + ReportName + @"</B>";
                base.RightHeaderTitle = "";
            }
        }

        /// <summary>
        /// Writes filter values into every section's Properties and re-navigates so
        /// Browser_DocumentCompleted renders again with them. Unlike Refresh, section caches are
        /// not cleared first. Exceptions are traced and swallowed.
        /// </summary>
        public void RefreshBy(
            string dateRange,
            string agentCategory,
            string agentCategoryCollection)
        {
            try
            {
                if (null == this.ReportDefinition)
                {
                    return;
                }
                if (null == this.ReportDefinition.ReportSections)
                {
                    return;
                }

                // An empty dateRange stores NoChange in every section. A non-empty value must be a
                // display string, the form SqlDateRangeName and DateRangeName return.
                PELVAVIODateRange eRange = PELVAVIODateRange.NoChange;
                if (false == string.IsNullOrEmpty(dateRange))
                {
                    eRange = EnumHandler<PELVAVIODateRange>.FromDisplayString(dateRange);
                }

                foreach (ReportSection rsCurrent in this.ReportDefinition.ReportSections)
                {
                    if (rsCurrent.Properties.ContainsKey("SQL_DATERANGE"))
                    {
                        rsCurrent.Properties["SQL_DATERANGE"] = eRange;
                    }
                    else
                    {
                        rsCurrent.Properties.Add("SQL_DATERANGE", eRange);
                    }

                    // An empty agent category removes the key from both the report's and the
                    // section's Properties, so the next render runs without that filter rather
                    // than keeping an older value. The collection value below follows the same
                    // rule.
                    if (false == string.IsNullOrEmpty(agentCategory))
                    {
                        if (rsCurrent.Properties.ContainsKey("SQL_AGENTCATEGORY"))
                        {
                            rsCurrent.Properties["SQL_AGENTCATEGORY"] = agentCategory;
                        }
                        else
                        {
                            rsCurrent.Properties.Add("SQL_AGENTCATEGORY", agentCategory);
                        }
                    }
                    else
                    {
                        if (this.Properties.ContainsKey("SQL_AGENTCATEGORY"))
                        {
                            this.Properties.Remove("SQL_AGENTCATEGORY");
                        }
                        if (rsCurrent.Properties.ContainsKey("SQL_AGENTCATEGORY"))
                        {
                            rsCurrent.Properties.Remove("SQL_AGENTCATEGORY");
                        }
                    }

                    if (false == string.IsNullOrEmpty(agentCategoryCollection))
                    {
                        if (rsCurrent.Properties.ContainsKey("SQL_AGENTCATEGORY_COLLECTION"))
                        {
                            rsCurrent.Properties["SQL_AGENTCATEGORY_COLLECTION"] = agentCategoryCollection;
                        }
                        else
                        {
                            rsCurrent.Properties.Add("SQL_AGENTCATEGORY_COLLECTION", agentCategoryCollection);
                        }
                    }
                    else
                    {
                        if (this.Properties.ContainsKey("SQL_AGENTCATEGORY_COLLECTION"))
                        {
                            this.Properties.Remove("SQL_AGENTCATEGORY_COLLECTION");
                        }
                        if (rsCurrent.Properties.ContainsKey("SQL_AGENTCATEGORY_COLLECTION"))
                        {
                            rsCurrent.Properties.Remove("SQL_AGENTCATEGORY_COLLECTION");
                        }
                    }
                }

                // Navigation alone starts the re-render; section output appears only after the
                // page raises DocumentCompleted.
                Browser.Navigate(s_sReportUrl);
            }
            catch (Exception e)
            {
                Tracer.Exception(null, e);
            }
        }

        /// <summary>
        /// Returns the seleted report section in the report.
        /// </summary>
        public ReportSection SelectedItem
        {
            // Stored in the Properties bag under SelectedItem; null when no section is selected.
            // It is set by section clicks, by ContextMenu_Closing and at the start of
            // ContextMenu_ItemClicked.
            get
            {
                if (Properties.ContainsKey("SelectedItem")) return (ReportSection)Properties["SelectedItem"];
                return null;
            }
            set
            {
                Properties["SelectedItem"] = value;
            }
        }

        /// <summary>
        /// Returns true if a report section in the currently selected report.
        /// </summary>
        public bool IsReportSectionSelected
        {
            get
            {
                return (null != SelectedItem);
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier for the reort.
        /// </summary>
        public Guid Id
        {
            get
            {
                return ReportDefinition.Id;
            }
            set
            {
                ReportDefinition.Id = value;
            }
        }

        /// <summary>
        /// These two flags only enable or disable the Schedule and Edit menu items in
        /// ContextMenu_Opening; the public methods such as ScheduleReport do not check them.
        /// </summary>
        public virtual bool CanScheduleReport
        {
            get
            {
                return m_bCanScheduleReport;
            }
            set
            {
                m_bCanScheduleReport = value;
            }
        }

        public virtual bool CanEditReport
        {
            get
            {
                return m_bCanEditReport;
            }
            set
            {
                m_bCanEditReport = value;
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier for the report's container .
        /// </summary>
        public Guid ContainerType
        {
            get
            {
                return ReportDefinition.ContainerType;
            }
            set
            {
                ReportDefinition.ContainerType = value;
            }
        }

        /// <summary>
        /// Keeps and allows operation of static instance of Report Section window whilst changing Report Object.
        /// </summary>
        private ReportSectionDialog CurrentReportSectionDialog
        {
            // Looks up and stores the open section dialog in a static dictionary shared by every
            // Report instance in the process, under DictionaryKeyProperty. Two Report controls
            // showing the same report for the same user and address therefore see the same dialog.
            // Assigning null removes the entry.
            get
            {
                ReportSectionDialog rsd = null;
                bool taken = false;
                try
                {
                    // The overload with the ref flag sets taken only once the lock is held, so the
                    // finally block releases it only when it was really acquired.
                    Monitor.Enter(s_DictionaryStringsToReportSectionDialog, ref taken);
                    if (false == s_DictionaryStringsToReportSectionDialog.TryGetValue(DictionaryKeyProperty, out rsd))
                    {
                        rsd = null;
                    }
                }
                finally
                {
                    if (taken)
                    {
                        Monitor.Exit(s_DictionaryStringsToReportSectionDialog);
                    }
                }

                return rsd;
            }

            set
            {
                bool taken = false;
                try
                {
                    Monitor.Enter(s_DictionaryStringsToReportSectionDialog, ref taken);
                    if (null == value)
                    {
                        s_DictionaryStringsToReportSectionDialog.Remove(DictionaryKeyProperty);
                    }
                    else
                    {
                        s_DictionaryStringsToReportSectionDialog[DictionaryKeyProperty] = value;
                    }
                }
                finally
                {
                    if (taken)
                    {
                        Monitor.Exit(s_DictionaryStringsToReportSectionDialog);
                    }
                }
            }
        }

        /// <summary>
        /// Shared by all instances; every access goes through CurrentReportSectionDialog, which
        /// locks on this dictionary. CurrentScheduleDialog below works the same way with its own
        /// dictionary.
        /// </summary>
        static Dictionary<string, ReportSectionDialog> s_DictionaryStringsToReportSectionDialog = new Dictionary<string, ReportSectionDialog>();

        /// <summary>
        /// Keeps and allows operation of static instance of Report Scheduled window whilst changing Report Object.
        /// </summary>
        private ReportSchedule.ScheduleDialog CurrentScheduleDialog
        {
            get
            {
                ReportSchedule.ScheduleDialog sd = null;
                bool taken = false;
                try
                {
                    Monitor.Enter(s_DictionaryStringsToScheduleDialog, ref taken);
                    if (false == s_DictionaryStringsToScheduleDialog.TryGetValue(DictionaryKeyProperty, out sd))
                    {
                        sd = null;
                    }
                }
                finally
                {
                    if (taken)
                    {
                        Monitor.Exit(s_DictionaryStringsToScheduleDialog);
                    }
                }

                return sd;
            }

            set
            {
                bool taken = false;
                try
                {
                    Monitor.Enter(s_DictionaryStringsToScheduleDialog, ref taken);
                    if (null == value)
                    {
                        s_DictionaryStringsToScheduleDialog.Remove(DictionaryKeyProperty);
                    }
                    else
                    {
                        s_DictionaryStringsToScheduleDialog[DictionaryKeyProperty] = value;
                    }
                }
                finally
                {
                    if (taken)
                    {
                        Monitor.Exit(s_DictionaryStringsToScheduleDialog);
                    }
                }
            }
        }

        static Dictionary<string, ReportSchedule.ScheduleDialog> s_DictionaryStringsToScheduleDialog = new Dictionary<string, ReportSchedule.ScheduleDialog>();

        /// <summary>
        /// Generates the dictionary key from the user name, IP address and report id.
        /// </summary>
        string DictionaryKeyProperty
        {
            // Builds the key as user name, IP address and report id joined by colons, and computes
            // it only once per instance. If Id changes after the first use, for example through
            // LoadDefinition, the cached key keeps the earlier id.
            get
            {
                if (0 == m_sDictionaryKey.Length)
                {
                    m_sDictionaryKey = string.Format(
                        "{0}:{1}:{2}",
                        Thread.CurrentPrincipal.Identity.Name,
                        GetMyIpAddress(),
                        this.Id.ToString());
                }

                return m_sDictionaryKey;
            }
        }

        /// <summary>
        /// Per-instance bag holding the current ReportDefinition and SelectedItem; RefreshBy also
        /// removes its agent category keys from it.
        /// </summary>
        public Dictionary<string, object> Properties = new Dictionary<string, object>();
        bool m_bCanScheduleReport = true;
        bool m_bCanEditReport = true;

        /// <summary>
        /// Non-empty means the View Source mode is on; it holds the body HTML saved when the mode
        /// was switched on. Switching off re-renders through Refresh instead of writing this text
        /// back.
        /// </summary>
        string m_sOriginalHtml = string.Empty;
        private string m_sDictionaryKey = string.Empty;
        #endregion

        #region Methods - New, Clear, AddSection, Render, Browser_DocumentCompleted, AddFooter

        /// <summary>
        /// Creates a new report definition and adds a new section.
        /// </summary>
        public void New()
        {
            // The setter stores a rebuilt copy, so the section is added by reading the property
            // again and reaching the stored definition rather than the temporary object created on
            // the previous line.
            ReportDefinition = new ReportDefinition();
            ReportDefinition.AddReportSection();
        }

        /// <summary>
        /// Clears the report definition.
        /// </summary>
        public void Clear()
        {
            // Only the sections are removed; the definition's name, id and other settings stay.
            ReportDefinition.ReportSections.Clear();
        }

        /// <summary>
        /// Adds a report section with the given properties.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sDescription"></param>
        /// <param name="sValue"></param>
        public void AddSection(string sName, string sDescription, string sValue)
        {
            // Sections added this way always get the RowGrid style; AddSectionWithStyle takes the
            // style from the caller.
            ReportDefinition.AddSection(sName, sDescription, sValue, ReportSectionStyle.RowGrid);
        }

        /// <summary>
        /// Adds a report section with the given style.
        /// </summary>
        /// <param name="sDescription"></param>
        /// <param name="sName"></param>
        /// <param name="sValue"></param>
        /// <param name="style"></param>
        public void AddSectionWithStyle(
            string sName,
            string sDescription,
            string sValue,
            ReportSectionStyle style)
        {
            ReportDefinition.AddSection(sName, sDescription, sValue, style);
        }

        /// <summary>
        /// Render the report.
        /// </summary>
        public virtual void Render()
        {
            // Only starts navigation; the sections are drawn later in Browser_DocumentCompleted
            // and RenderCompleted reports when that work is done.
            Browser.Navigate(s_sReportUrl);
        }

        /// <summary>
        /// Are we done rendering?
        /// </summary>
        public bool RenderCompleted
        {
            // Passes through the definition's flag; CreateMht and CreateDefaultXML poll it while
            // pumping messages.
            get
            {
                return ReportDefinition.RenderCompleted;
            }
        }

        /// <summary>
        /// Render the report section when the WebBrower contol's DocmentCompleted event is fired.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void Browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The base handler runs first, then the definition renders every section into the
            // freshly loaded document.
            base.Browser_DocumentCompleted(sender, e);
            ReportDefinition.Render(Session, Browser);
        }

        /// <summary>
        /// Overridden with an empty body, so no footer is added to this report.
        /// </summary>
        public override void AddFooter()
        {
        }
        #endregion

        #region Event Handlers - OnReportSectionSelected
        /// <summary>
        /// Uses an exact type comparison, so only a sender whose runtime type is exactly
        /// ReportSection becomes the selection; any other sender clears it.
        /// </summary>
        private void ReportDefinition_OnSectionSelected(object sender, HtmlElementEventArgs e)
        {
            if (sender.GetType() == typeof(ReportSection))
            {
                SelectedItem = (ReportSection)sender;
            }
            else
            {
                SelectedItem = null;
            }
        }
        #endregion

        /// <summary>
        /// Creates the default menu when the context menu is opened.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // The selection at opening time is kept in Tag because clicks on the page can change
            // SelectedItem while the menu is open; ItemClicked and Closing read the Tag instead.
            m_ContextMenu.Tag = SelectedItem;
            m_PropertiesMenuItem.Enabled = IsReportSectionSelected;
            // Cut, Copy and Delete need both a selected section and at least one section in the
            // definition; Move Up and Move Down need only a selection.
            m_CutMenuItem.Enabled = IsReportSectionSelected && (ReportDefinition.ReportSections.Count > 0);
            m_CopyMenuItem.Enabled = IsReportSectionSelected && (ReportDefinition.ReportSections.Count > 0);
            m_DeleteReportSection.Enabled = IsReportSectionSelected && (ReportDefinition.ReportSections.Count > 0);
            m_MoveUpMenuItem.Enabled = IsReportSectionSelected;
            m_MoveDownMenuItem.Enabled = IsReportSectionSelected;
            // Paste is offered only when the clipboard holds section data that ReportSection
            // reports as usable.
            m_PasteMenuItem.Enabled = ReportSection.IsClipboardDataPresent() && ReportSection.IsClipboadDataUsable();
            m_ScheduleMenuItem.Enabled = m_bCanScheduleReport;
            m_EditMenuItem.Enabled = m_bCanEditReport;

            if (IsReportSectionSelected)
            {
                // Set the background color of the selected report setion.
                PELVAVIOElement tnte = new PELVAVIOElement(SelectedItem.HtmlElement);
                tnte.Style.backgroundColor = "dedede";
            }
        }

        /// <summary>
        /// Resets the backgroud color of (un)selected report sections. 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenu_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            // If the selection was cleared while the menu was open, it is restored from the Tag
            // saved at opening, then the grey highlight set in ContextMenu_Opening is removed and
            // the Tag cleared.
            if (SelectedItem == null)
            {
                SelectedItem = (ReportSection)m_ContextMenu.Tag;
            }
            if (null != SelectedItem)
            {
                // Clear the background color of the selected report section.
                PELVAVIOElement tnte = new PELVAVIOElement(SelectedItem.HtmlElement);
                tnte.Style.backgroundColor = "";
                m_ContextMenu.Tag = null;
            }
        }

        /// <summary>
        /// Sets the IsContextMenuOpen flag in the report definition the context menu is closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_ContextMenu_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // Clears the definition's IsContextMenuOpen flag so the definition no longer treats
            // the menu as open.
            ReportDefinition.IsContextMenuOpen = false;
        }

        /// <summary>
        /// Delete the given report section.
        /// </summary>
        /// <param name="rsReportSection"></param>
        /// <returns></returns>
        private bool DeleteReportSection(ReportSection rsReportSection)
        {
            // A null section or one with an empty id is rejected before any lock is taken.
            if ((null == rsReportSection) || (Guid.Empty == rsReportSection.Id))
            {
                return false;
            }

            bool bSuccess = LockReportForEditing(true);
            try
            {
                // Removal repeats while the definition still finds a section with this id, so
                // several entries sharing the id are all removed. The loop stops as soon as
                // RemoveReportSection reports failure, and a refused lock skips it entirely.
                while (bSuccess && (null != ReportDefinition.Item(rsReportSection.Id)))
                {
                    bSuccess = ReportDefinition.RemoveReportSection(rsReportSection.Id);
                    rsReportSection.Remove();
                }
                if (SelectedItem.Id == rsReportSection.Id)
                {
                    SelectedItem = null;
                }

                // On success Edit_Finish either saves and releases, or only lowers the nested lock
                // count when called from CutReportSection. Otherwise Edit_Cancel runs, which also
                // happens when the lock was refused.
                if (bSuccess)
                {
                    Edit_Finish(null, null);
                }
                else
                {
                    Edit_Cancel(null, null);
                }
            }
            catch
            {
                bSuccess = false;
                Edit_Cancel(null, null);
            }
            return bSuccess;
        }

        /// <summary>
        /// bring up new ReportSectionDialog window to add a report section.
        /// </summary>
        /// <returns></returns>
        public bool ShowAddNewReportSectionDialog()
        {
            // Starts from a blank section in wizard style; Edit_Finish later adds a copy of the
            // dialog's section to the definition.
            ReportSection rsReportSection = new ReportSection();
            return ShowReportSectionDialog(rsReportSection, WizardStyleType.Wizard);
        }

        /// <summary>
        /// Opens the same dialog in properties style. On finish, Edit_Finish hands the dialog's
        /// section copy to ReportDefinition.AddReportSection, exactly as for a new section.
        /// </summary>
        public bool ShowReportSectionPropertiesDialog(
            ReportSection rsReportSection)
        {
            return ShowReportSectionDialog(rsReportSection, WizardStyleType.Properties);
        }

        /// <summary>
        /// Archives the page currently held by the browser as MHT text in memory. Any exception is
        /// traced and gives an empty string, so callers cannot tell a failure from an empty page.
        /// CreateMht uses this after rendering.
        /// </summary>
        public string GetReportAsMht()
        {
            string sMht = string.Empty;
            using (PELVAVIOTrace tt = new PELVAVIOTrace(this.GetType(), "GetReportAsMht",
                this.Name,
                this.Id))
            {
                tt.DebugTrace("Begin");
                try
                {
                    HtmlRequest hr = new HtmlRequest();
                    hr.WebBrowser = Browser;

                    StringWriter sw = new StringWriter();
                    // Uses the report URL as the page address for the archive while reading
                    // content from this control's browser.
                    hr.GetPageArchive(sw, s_sReportUrl);
                    sMht = sw.ToString();
                }
                catch (System.Exception e)
                {
                    tt.TraceException(e);
                    sMht = string.Empty;
                }

                tt.DebugTrace("End");
            }

            return sMht;
        }

        /// <summary>
        /// Show the report section dialog.
        /// </summary>
        /// <param name="rsReportSection"></param>
        /// <param name="eWizardType"></param>
        private bool ShowReportSectionDialog(
            ReportSection rsReportSection,
            WizardStyleType eWizardType)
        {
            // Refuses sections with XML parse errors (with a message box) and fails when the edit
            // lock cannot be taken. Otherwise it opens a dialog whose cancel and finish go to
            // Edit_Cancel and Edit_Finish. The lock stays held until one of those runs.
            bool bSuccess = true;
            using (PELVAVIOTrace tt = new PELVAVIOTrace(this.GetType(), "ShowReportSectionDialog",
                this.Name,
                this.Id))
            {
                string sMsg;
                if (rsReportSection.HasParseXmlError)
                {
                    sMsg = @"Cannot show properties dialog, this report section has some xml parsing error(s).";
                    tt.WarningTrace(sMsg);
                    MessageBox.Show(sMsg);
                    return false;
                }

                // LockReportForEditing shows its own reason on failure, so only a trace is written
                // here.
                if (false == LockReportForEditing(true))
                {
                    tt.WarningTrace("ShowReportSectionDialog - unable to lock report for editing");
                    return false;
                }

                try
                {
                    tt.DebugTrace(string.Format("Creating report section of type {0}", eWizardType));
                    ReportSectionDialog rsd = new ReportSectionDialog();
                    rsd.Session = Session;
                    rsd.OnCancel += new WizardButtonEventHandler(Edit_Cancel);
                    rsd.OnFinish += new WizardButtonEventHandler(Edit_Finish);
                    // Registering the dialog makes later LockReportForEditing calls bring this
                    // dialog forward and refuse, which blocks every other edit until it closes.
                    CurrentReportSectionDialog = rsd;
                    rsd.Show(eWizardType);
                    // Pass a copy of rsReportSection, not the original in case the user clicks cancel.
                    rsd.ReportSection = rsReportSection.Copy;
                }
                catch (Exception e)
                {
                    tt.TraceException(e);
                    bSuccess = false;
                }
            }

            return bSuccess;
        }

        private bool SaveAs()
        {
            // Asks for a file name and saves in the format chosen by its extension. MHT is saved
            // directly from the browser page. PDF and CSV are built from the sections' data and
            // written through ReportProvider. Exceptions make the method return false with no
            // message; a provider failure shows a message box.
            bool bSuccess = true;
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.AddExtension = true;
                sfd.Filter = "Adobe PDF (*.pdf)|*.pdf|CSV (Comma delimited) (*.csv)|*.csv|Web Archive single file (*.mht)|*.mht";
                sfd.DefaultExt = "pdf";
                sfd.FileName = this.ReportDefinition.Name;
                // Operating systems with a major version below 6 use the older My Documents folder
                // name under the user profile.
                if (System.Environment.OSVersion.Version.Major < 6)
                {
                    sfd.InitialDirectory = System.Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\My Documents");
                }
                else
                {
                    sfd.InitialDirectory = System.Environment.ExpandEnvironmentVariables(@"%USERPROFILE%\Documents");
                }

                if (System.Windows.Forms.DialogResult.OK == sfd.ShowDialog())
                {

                    int iFormat = 0; // PDF
                    // The extension decides the format by substring: pdf gives 0, csv gives 1, mht
                    // gives 2. Any other extension keeps 0, so a file named report.txt is written
                    // as PDF.
                    string ext = Path.GetExtension(sfd.FileName);
                    if (ext.Contains("pdf")) iFormat = 0;
                    else if (ext.Contains("csv")) iFormat = 1;
                    else if (ext.Contains("mht")) iFormat = 2;

                    // MHT is taken from the page as it is now rendered; the other formats are
                    // rebuilt from section data and ignore the page.
                    if (2 == iFormat)
                    {
                        ELM.Common.MHTML.HtmlRequest hr = new ELM.Common.MHTML.HtmlRequest();
                        hr.WebBrowser = this.Browser;
                        hr.SavePageArchive(sfd.FileName, ELM.Common.MHTML.HtmlRequest.FileStorage.Disk);
                    }
                    else
                    {
                        // This code updated to match that in the scheduler.
                        Result callerResult = new Result();

                        DataContainer dataContainerReportDefinitionXml = new DataContainer(this.GetType().Name);

                        // Each section's m_iRef is its data node; sections where it is null are
                        // left out of the output.
                        foreach (ReportSection rsCurrent in this.ReportDefinition.ReportSections)
                        {
                            if (null != rsCurrent.m_iRef)
                            {
                                dataContainerReportDefinitionXml.Nodes.AddItem(rsCurrent.m_iRef);
                            }
                        }

                        if (callerResult.IsOK)
                        {
                            DataContainer dataContainerContentXml = new DataContainer(typeof(DataContainer).Name);

                            // The tree written here has a DataContainer root carrying format
                            // version, timestamp and the ScheduleResult type name, one
                            // ScheduleResult child titled with the report name, and under it the
                            // container of section nodes.
                            Ref iRootRef = new Ref(XtmlKeys.DataContainer);
                            iRootRef.Items.AddItem(XtmlKeys.Version, DataManager.FormatVersion);
                            iRootRef.Items.AddItem(XtmlKeys.TimeStamp, DateTime.Now);
                            iRootRef.Items.AddItem(XtmlKeys.Root, typeof(ReportSchedule.ScheduleResult).Name);

                            Ref iResultRef = new Ref(typeof(ReportSchedule.ScheduleResult).Name);
                            iResultRef.Items.AddItem(XtmlKeys.Title, this.ReportDefinition.Name);
                            iResultRef.Nodes.AddItem(dataContainerReportDefinitionXml);

                            iRootRef.Nodes.AddItem(iResultRef);

                            dataContainerContentXml.Content = iRootRef;

                            //Prepare the report that is to be saved
                            ReportDetails reportDetails = null;

                            reportDetails = new ReportDetails();
                            if (0 == iFormat) reportDetails.Format = Formats.Pdf;
                            if (1 == iFormat) reportDetails.Format = Formats.Csv;
                            reportDetails.ReportPath = sfd.FileName;
                            reportDetails.Content = dataContainerContentXml;
                            reportDetails.Orientation = 0; // portrait

                            // Format 2 never reaches here, so only PDF or CSV is set on the
                            // details.
                            callerResult = _WriteReport(reportDetails);
                            if (callerResult.NotOK)
                            {
                                bSuccess = false;
                                MessageBox.Show("Unable to save the report.");
                            }
                        }
                    }
                }
            }
            catch
            {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Opens a ReportProvider, executes it only if Open succeeded, and always closes it once
        /// created. Null details return an INVALID_ARG result. A failed Close replaces the result
        /// even when Execute succeeded, so success means all three steps succeeded.
        /// </summary>
        private Result _WriteReport(ReportDetails details)
        {
            Result result = new Result();
            ReportProvider provider = null;
            try
            {
                if (null == details)
                {
                    return Tracer.Developer("Local [ details ] IsNull", Result.Values.INVALID_ARG);
                }

                provider = new ReportProvider();
                provider.Details = details;
                // The trace calls after a failed Open or Execute only log; the returned result is
                // still the provider's own.
                result = provider.Open();
                if (result.IsOK)
                {
                    result = provider.Execute();
                    if (result.NotOK)
                    {
                        Tracer.Developer("Local [ provider.Execute ] Failed", Result.Values.PLUGIN_COMM_FAILED);
                    }
                }
                else
                {
                    Tracer.Developer("Local [ Open ] Failed", Result.Values.PLUGIN_COMM_FAILED);
                }
            }
            catch (System.Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                // Close runs after the return in the null-details branch too, but provider is
                // still null there, so nothing is closed.
                if (null != provider)
                {
                    Result resultClose = provider.Close();
                    if (resultClose.NotOK)
                    {
                        result = resultClose;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a schedule dialog with the same filter information as ScheduleReport and asks it
        /// to e-mail this report. Unlike ScheduleReport, it takes no edit lock and registers no
        /// dialog.
        /// </summary>
        private bool EmailReport()
        {
            bool bSuccess = true;
            try
            {
                ReportSchedule.ScheduleDialog rsd = new ReportSchedule.ScheduleDialog(
                    Session,
                    HasDateRange,
                    HasAgentCategories,
                    this.SqlDateRange);
                rsd.EmailReport(this);
                
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Cut the selected report section..
        /// </summary>
        private bool CutReportSection(ReportSection rsReportSection)
        {
            // Copies to the clipboard, then deletes through DeleteReportSection, whose own lock
            // call only raises the nested count. The definition is saved and Edit_Finish runs even
            // when the copy failed, so the lock taken here is released in that case too.
            if (!LockReportForEditing(true))
            {
                return false;
            }
            bool bSuccess = false;
            try
            {
                bSuccess = CopyReportSection(rsReportSection);
                if (bSuccess)
                {
                    bSuccess = DeleteReportSection(rsReportSection);
                }

                // This save and the Edit_Finish after it are the outer end of the nested edit;
                // Delete's Edit_Finish only lowered the count.
                this.ReportDefinition.Save(Session);
                Edit_Finish(null, null);
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Copy the given report section.
        /// </summary>
        /// <param name="rsReportSection"></param>
        /// <returns></returns>
        private bool CopyReportSection(ReportSection rsReportSection)
        {

            // No lock is taken because copying leaves the definition unchanged.
            if (null == rsReportSection)
            {
                return false;
            }

            bool bSuccess = true;
            try
            {
                rsReportSection.SetClipboardData();
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;

        }

        /// <summary>
        /// Reads section data from the clipboard, adds it, saves, and renders the section
        /// AddReportSection returned rather than the clipboard object. Edit_Finish then saves again
        /// and releases the lock. The menu handler follows this with a full Refresh.
        /// </summary>
        private bool PasteReportSection()
        {
            if (!LockReportForEditing(true))
            {
                return false;
            }
            bool bSuccess = true;
            try
            {
                ReportSection pasteReportSection = null;

                bSuccess = ReportSection.GetClipboardData(ref pasteReportSection);
                if (bSuccess && null != pasteReportSection)
                {
                    // The returned section is the one stored in the definition, which is why it,
                    // and not the clipboard object, goes to Render.
                    pasteReportSection = ReportDefinition.AddReportSection(pasteReportSection);
                    ReportDefinition.Save(Session);
                    ReportDefinition.Render(Session, Browser, pasteReportSection);
                }
                Edit_Finish(null, null);
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Takes the edit lock before opening a schedule dialog; the lock is held until the
        /// dialog's cancel or finish handler runs. Locking happens before the trace scope, so a
        /// refusal still shows the lock's message box.
        /// </summary>
        public bool ScheduleReport()
        {
            bool bSuccess = LockReportForEditing(true);

            using (PELVAVIOTrace tt = new PELVAVIOTrace("Report", "ScheduleReport"))
            {
                try
                {
                    tt.DebugTrace(string.Format("Locking report returns {0}", bSuccess));
                    if (bSuccess)
                    {
                        // C# evaluates these arguments left to right, so HasDateRange updates
                        // SqlDateRange before SqlDateRange is read for the last argument.
                        ReportSchedule.ScheduleDialog sd =
                            new ReportSchedule.ScheduleDialog(
                                Session,
                                HasDateRange,
                                HasAgentCategories,
                                this.SqlDateRange);
                        sd.OnCancel += new WizardButtonEventHandler(Edit_Cancel);
                        sd.OnFinish += new WizardButtonEventHandler(Edit_Finish);
                        // Besides the normal finish handling, the finish is forwarded to
                        // OnSchedulerDialogFinish subscribers.
                        sd.OnFinish += new WizardButtonEventHandler(scheduleDialog_OnFinish);
                        CurrentScheduleDialog = sd;

                        sd.New(Session, Id);
                    }
                }
                catch (Exception e)
                {
                    tt.TraceException(e);
                    bSuccess = false;
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Open the scheduler dialog in edit mode
        /// </summary>
        /// <param name="guidScheduleId"></param>
        public bool EditSchedule(Guid guidScheduleId)
        {
            // Same flow as ScheduleReport, but the dialog opens an existing schedule by id instead
            // of creating one.
            bool bSuccess = LockReportForEditing(true);
            try
            {
                if (bSuccess)
                {
                    ReportSchedule.ScheduleDialog sd =
                        new ReportSchedule.ScheduleDialog(
                            Session,
                            HasDateRange,
                            HasAgentCategories,
                            this.SqlDateRange);
                    sd.OnCancel += new WizardButtonEventHandler(Edit_Cancel);
                    sd.OnFinish += new WizardButtonEventHandler(Edit_Finish);
                    sd.OnFinish += new WizardButtonEventHandler(scheduleDialog_OnFinish);
                    CurrentScheduleDialog = sd;
                    sd.Edit(Session, guidScheduleId);
                }
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Always returns true whether or not anyone subscribed.
        /// </summary>
        private bool scheduleDialog_OnFinish(object sender, EventArgs e)
        {
            if (null != OnSchedulerDialogFinish)
            {
                OnSchedulerDialogFinish(sender, e);
            }

            return true;
        }

        /// <summary>
        /// Top-level items arrive through the menu's ItemClicked and Edit submenu items through the
        /// submenu's DropDownItemClicked; both land here and are matched by reference.
        /// </summary>
        void ContextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The Tag is copied before Hide, since closing the menu runs ContextMenu_Closing,
            // which clears the Tag. Restoring SelectedItem from it undoes any selection change
            // made while the menu was open.
            ReportSection rsContextMenuReportSection = (ReportSection)m_ContextMenu.Tag;
            m_ContextMenu.Hide();
            SelectedItem = rsContextMenuReportSection;
            WaitCursor wc = new ELM.Common.Utils.WaitCursor(this);

            if (e.ClickedItem == m_AddSectionMenuItem)
            {
                ShowAddNewReportSectionDialog();
            }
            else if (e.ClickedItem == m_PrintMenuItem)
            {
                Browser.ShowPrintDialog();
            }
            else if (e.ClickedItem == m_PrintPreviewMenuItem)
            {
                Browser.ShowPrintPreviewDialog();
            }
            else if (e.ClickedItem == m_SaveAsMenuItem)
            {
                SaveAs();
            }
            else if (e.ClickedItem == m_PropertiesMenuItem)
            {
                ShowReportSectionPropertiesDialog(SelectedItem);
            }
            else if (e.ClickedItem == m_CutMenuItem)
            {
                CutReportSection(rsContextMenuReportSection);
            }
            else if (e.ClickedItem == m_CopyMenuItem)
            {
                CopyReportSection(rsContextMenuReportSection);
            }
            else if (e.ClickedItem == m_PasteMenuItem)
            {
                PasteReportSection();
                this.Refresh();
            }
            else if (e.ClickedItem == m_MoveUpMenuItem)
            {
                MoveReportSectionUp(rsContextMenuReportSection);
            }
            else if (e.ClickedItem == m_MoveDownMenuItem)
            {
                MoveReportSectionDown(rsContextMenuReportSection);
            }
            else if (e.ClickedItem == m_ScheduleMenuItem)
            {
                ScheduleReport();
            }
            else if (e.ClickedItem == m_RefreshMenuItem)
            {
                this.Refresh();
            }
            else if (e.ClickedItem == viewSourceToolStripMenuItem)
            {
                viewSourceToolStripMenuItem_Click();
            }
            else if (e.ClickedItem == m_DeleteReportSection)
            {
                DeleteReportSection(SelectedItem);
            }
            else
            {
                // Any item not matched above, including the Edit parent item itself, only shows a
                // tooltip.
                PELVAVIOTooltip.Show(string.Format("Menu Option ({0}) not implemented", e.ClickedItem.Text), Browser);
            }
        }

        /// <summary>
        /// Move report section up in the report definition.
        /// </summary>
        /// <param name="rsReportSection"></param>
        private bool MoveReportSectionUp(ReportSection rsReportSection)
        {
            // A refused lock returns false without moving anything. An exception cancels the edit
            // and releases this user's lock. MoveReportSectionDown below follows the same steps.
            bool bSuccess = LockReportForEditing(true);
            try
            {
                if (bSuccess)
                {
                    ReportDefinition.MoveUp(rsReportSection);
                    ReportDefinition.Save(Session);
                    Edit_Finish(null, null);
                }
            }
            catch
            {
                bSuccess = false;
                Edit_Cancel(null, null);
            }
            return bSuccess;
        }

        /// <summary>
        /// Move report section down in the report definition.
        /// </summary>
        /// <param name="rsReportSection"></param>
        private bool MoveReportSectionDown(ReportSection rsReportSection)
        {
            bool bSuccess = LockReportForEditing(true);
            try
            {
                if (bSuccess)
                {
                    ReportDefinition.MoveDown(rsReportSection);
                    ReportDefinition.Save(Session);
                    Edit_Finish(null, null);
                }
            }
            catch
            {
                bSuccess = false;
                Edit_Cancel(null, null);
            }
            return bSuccess;
        }

        /// <summary>
        /// Don't save the WebBrowser or ReportDefinition.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public bool Edit_Cancel(object sender, EventArgs e)
        {
            // Used as the dialogs' OnCancel handler and after failed edits. It clears both dialog
            // registrations and deletes only this user's lock row. It does not reset the nested
            // lock count, and always returns true.
            CurrentReportSectionDialog = null;
            CurrentScheduleDialog = null;
            ReleaseEditReportLock(true);
            return true;
        }

        /// <summary>
        /// Saves the current report definition based on the values in the report section properties dialog.
        /// </summary>
        public bool Edit_Finish(object sender, EventArgs e)
        {
            // Commits an edit: checks that the database lock is still this user's, honours nested
            // locks, adds the section dialog's result if one is open, saves, re-renders, clears
            // the dialogs and releases the lock. It returns false when the lock was lost, when it
            // was a nested call, or on an exception.
            bool bSuccess = true;
            try
            {
                // Locks expire after 30 minutes, and another user may then have taken the report;
                // in that case nothing is saved and the dialogs and lock are left as they are.
                if (ReportLockedByMe == false)
                {
                    MessageBox.Show("Report lock timed out.\r\nUnable to accept modifications.");
                    return false;
                }
                // A nested call only lowers the count; the outer call does the real save and
                // release.
                if (0 < m_nNumLocks)
                {
                    m_nNumLocks--;
                    return false;
                }
                ReportSection rsReportSection = null;

                // Only a section dialog adds a section. A finishing schedule dialog leaves rsd
                // null, and the definition is still saved and rendered.
                ReportSectionDialog rsd = CurrentReportSectionDialog;
                if (null != rsd)
                {
                    rsReportSection = this.ReportDefinition.AddReportSection(rsd.ReportSection.Copy);
                }
                ReportDefinition.Save(Session);
                if (null != Browser)
                {
                    ReportDefinition.Render(Session, Browser, rsReportSection);
                }
                CurrentReportSectionDialog = null;
                CurrentScheduleDialog = null;
                ReleaseEditReportLock(true);
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Create MHT for sending in Email
        /// </summary>
        /// <param name="sResults"></param>
        public void CreateMht(
            ref string sResults)
        {
            // Renders into the browser and waits for completion, then archives the page into
            // sResults. A timeout does not stop it: unfinished sections are traced and whatever
            // has rendered is archived. It must run on the thread that owns the browser.
            using (PELVAVIOTrace tt = new PELVAVIOTrace(this.GetType(), "CreateMht",
                this.Name,
                this.Id))
            {
                tt.DebugTrace("Begin");

                this.Render();

                // The timeout comes from the ScheduledReportRenderTimeoutInSeconds setting, 3600
                // seconds by default, which is one hour. Polling every 500 ms gives at most about
                // 7200 passes.
                int cSecs = AppSettings.GetIntNodeValue("ScheduledReportRenderTimeoutInSeconds", 3600);
                TimeSpan ts = new TimeSpan(0, 0, cSecs);
                DateTime dtStart = DateTime.Now;
                while (false == RenderCompleted &&
                    ((DateTime.Now - dtStart) < ts))
                {
                    // DocumentCompleted and rendering run on this same thread, so without pumping
                    // messages here the loop would never see RenderCompleted turn true.
                    Application.DoEvents();
                    Thread.Sleep(500);
                }

                tt.DebugTrace(string.Format(@"CreateMHT calling GetReportAsMht, RenderCompleted = {0}, timeout = {1}",
                    RenderCompleted.ToString(),
                    ts.ToString()));

                // Logs the SQL of each unfinished section so a timeout can be traced to the slow
                // query.
                if (false == RenderCompleted)
                {
                    foreach (ReportSection rsCurrent in this.ReportDefinition.ReportSections)
                    {
                        if (false == rsCurrent.RenderCompleted)
                        {
                            tt.DebugTrace(string.Format(@"Report section with this sql not completed: {0}", rsCurrent.Sql));
                        }
                    }
                }
                // Runs whether or not rendering finished, so a timeout yields a partial page.
                sResults = GetReportAsMht();

                tt.DebugTrace("End");
            }
        }

        /// <summary>
        /// Load the report definition from the database.
        /// </summary>
        /// <param name="guidReportIdx"></param>
        public bool LoadDefinition(Guid guidReportIdx)
        {
            // Loads with an empty container type.
            return this.LoadDefinition(Guid.Empty, guidReportIdx);
        }

        /// <summary>
        /// Load the report definition from the database.
        /// </summary>
        /// <param name="guidReportIdx"></param>
        public bool LoadDefinition(Guid guidContainerType, Guid guidReportIdx)
        {
            // Loads the stored definition by id. A failed load empties the current sections
            // instead. In both cases the requested container type and id are written afterwards.
            // The method does not render; Report_Load or a caller's Render does that.
            WaitCursor wc = new ELM.Common.Utils.WaitCursor(this);
            ReportDefinition rdFromDatabase = null;

            // Points the session at the current database before reading the definition.
            Session.EnsureSessionUsingCurrentDatabase();
            bool bSuccess = ReportDefinition.LoadDefinition(Session, guidReportIdx, out rdFromDatabase);

            if (bSuccess)
            {
                // Goes through the property setter, which rebuilds the definition from XML, hooks
                // section selection and sets the header.
                ReportDefinition = rdFromDatabase;
            }
            else
            {
                // After a failed load the emptied definition keeps its old name but receives the
                // requested id below.
                this.Clear();
            }

            // These come after the definition is replaced; set earlier, they would land on the
            // definition being discarded.
            ContainerType = guidContainerType;
            Id = guidReportIdx;

            return bSuccess;
        }

        private void Report_Load(object sender, EventArgs e)
        {
            // Renders only when no document has been loaded yet, so a navigation started before
            // the control loaded is not restarted.
            if (Browser != null && Browser.Document == null)
            {
                Render();
            }
        }

        private void viewSourceToolStripMenuItem_Click()
        {
            // Toggles View Source. Switching on saves the body HTML and replaces the body with its
            // own markup shown as text. Switching off clears the saved text and calls Refresh,
            // which rebuilds the page.
            bool bViewSourceOn = (m_sOriginalHtml != string.Empty);
            if (false == bViewSourceOn)
            {
                m_sOriginalHtml = Browser.Document.Body.InnerHtml;
                // Body.Parent.Document.Body leads back to the same body; assigning InnerText makes
                // the browser show the markup literally instead of parsing it.
                Browser.Document.Body.InnerText = Browser.Document.Body.Parent.Document.Body.OuterHtml;
            }
            else
            {
                m_sOriginalHtml = string.Empty;
                this.Refresh();
            }
        }

        /// <summary>
        /// Clears each section's cache, blanks the current body so stale output is not shown while
        /// reloading, then navigates again through Render. Paste, the Refresh menu item and leaving
        /// View Source all come through here.
        /// </summary>
        public override void Refresh()
        {
            // Clear cached objects
            foreach (ReportSection rs in this.ReportDefinition.ReportSections)
            {
                rs.ClearCache();
            }

            // Refresh the base
            base.Refresh();

            // The document or body can be null before the first navigation completes; in that case
            // blanking is skipped and only Render runs.
            if ((Browser.Document != null) && (Browser.Document.Body != null))
            {
                Browser.Document.Body.InnerHtml = "";
            }
            Render();
        }
        #region Edit Report Locking
        /// <summary>
        /// There can only be one editor for a given report.
        /// </summary>
        protected bool ReportLockedByMe
        {
            // return true if the lock register in the database exactly matches this instance
            get
            {
                // True only when the lock table has a row for this report with this machine's
                // address and this user's name. Any error, including a failed query or XML parse,
                // yields false.
                bool bReportLockedByMe = false;
                try
                {
                    string sql = "SELECT * \n"
                        + " FROM PELVAVIOItemLocking \n"
                        + "WHERE \n"
                        + "(PELVAVIOIndex = '{0}') AND (PELVAVIOIpAddress = '{1}') \n"
                        + "AND (PELVAVIOUserName = '{2}') \n";
                    sql = string.Format(sql,
                        Id.ToString(),
                        GetMyIpAddress(),
                        SqlEscape(Thread.CurrentPrincipal.Identity.Name));
                    XmlDocument xmlLocks = new XmlDocument();
                    // The query object belongs to the session and is shared, so setting the query,
                    // executing it and reading its XML are done under one lock to keep another
                    // thread from swapping the query in between.
                    lock (Session.ITNTDatabaseSQLQueryField)
                    {
                        Session.ITNTDatabaseSQLQueryField.SQLQuery = sql;
                        Session.ITNTDatabaseSQLQueryField.Execute();
                        xmlLocks.LoadXml(Session.ITNTDatabaseSQLQueryField.XML);
                    }
                    // Result rows come back as TNTROW elements; one row is enough to count as
                    // locked.
                    XmlNode xmlLock = xmlLocks.SelectSingleNode("//TNTROW");
                    if (xmlLock != null)
                    {
                        bReportLockedByMe = true;
                    }
                }
                catch
                {
                    //bReportLockedByMe will be set to false till here
                }

                return bReportLockedByMe;
            }
        }

        /// <summary>
        /// Doubles single quotes so a user name can sit inside a quoted SQL literal; null becomes
        /// an empty string. Example: a'b becomes a''b.
        /// </summary>
        private static string SqlEscape(string sValue)
        {
            return (sValue ?? string.Empty).Replace("'", "''");
        }

        static string s_sMyTcpIpAddress = string.Empty;
        protected static string GetMyIpAddress()
        {
            if (s_sMyTcpIpAddress.Length < 1)
            {
                // An empty host name asks the resolver for the local machine's own addresses.
                IPAddress[] aIpAddresses = Dns.GetHostAddresses("");
                for (int i = 0; i < aIpAddresses.Length; i++)
                {
                    if (aIpAddresses[i].ToString() != "127.0.0.1")
                    {
                        s_sMyTcpIpAddress = aIpAddresses[i].ToString();
                        break;
                    }
                }
            }
            return s_sMyTcpIpAddress;
        }


        /// <summary>
        /// Locks the report for editing so that only the local user can edit the report.
        /// </summary>
        /// <returns>Returns true if it can edit the report otherwise false.</returns>
        /// <remarks>This function will attempt to lock the report for 30 minutes. After 30 minutes the system will release the lock
        /// so other user can edit it. The user using the locked report will be able to edit the report but
        /// cannot save the changes until the report is locked again.</remarks>
        public bool LockReportForEditing(bool bShowFailedDialog)
        {
            // With a section or schedule dialog already open for this key, the dialog is brought
            // forward and false is returned without any message, even when bShowFailedDialog is
            // true.
            if (null != CurrentReportSectionDialog)
            {
                CurrentReportSectionDialog.BringToFront();
                return false;
            }
            if (null != CurrentScheduleDialog)
            {
                CurrentScheduleDialog.BringToFront();
                return false;
            }

            // A lock this user already holds is reused and counted as nested; no database check or
            // insert follows.
            if (ReportLockedByMe)
            {
                ++m_nNumLocks;
                return true;
            }

            bool bLockReport = true;
            string sReason = "Success";

            // In failover mode the report is refused; the reason may still be replaced by the
            // deleted-report message in the check below when bShowFailedDialog is true.
            if (Session.IsFailoverMode)
            {
                bLockReport = false;
                sReason = "The report cannot be edited while the database is in failover.";
            }

            // Only interactive calls reload the stored definition. A missing one refuses the lock;
            // a different one replaces the local copy and re-renders, so the user edits what is in
            // the database.
            if (bShowFailedDialog)
            {
                ReportDefinition rdDatabase = null;
                if (bLockReport)
                {
                    ReportDefinition.LoadDefinition(Session, this.ReportDefinition.Id, out rdDatabase);
                }
                if (null == rdDatabase)
                {
                    bLockReport = false;
                    sReason = @"The report has been deleted by another user.";
                }
                else if (false == m_reportDefinition.Equals(rdDatabase))
                {
                    // The setter rebuilds the definition from XML, so the rendered page must be
                    // refreshed to match, keeping the current selection.
                    this.ReportDefinition = rdDatabase;
                    this.ReportDefinition.Render(Session, Browser, SelectedItem);
                }
            }
            string sMyIp = GetMyIpAddress();

            try
            {
                XmlNode xmlLock = null;
                XmlDocument xmlLocks = null;
                if (bLockReport)
                {
                    string sql;
                    sql = "SELECT * FROM PELVAVIOItemLocking \nWHERE PELVAVIOIndex = '" + Id.ToString() + "'";
                    xmlLocks = new XmlDocument();
                    lock (Session.ITNTDatabaseSQLQueryField)
                    {
                        Session.ITNTDatabaseSQLQueryField.SQLQuery = sql;
                        Session.ITNTDatabaseSQLQueryField.Execute();
                        xmlLocks.LoadXml(Session.ITNTDatabaseSQLQueryField.XML);
                    }
                    xmlLock = xmlLocks.SelectSingleNode("//TNTROW");
                }

                // Any row for this report, whoever owns it, blocks the lock unless it is older
                // than 30 minutes. Example: a row started 20 minutes ago refuses with an expiry 10
                // minutes from now; a row started 31 minutes ago is deleted and the lock proceeds.
                if (xmlLock != null)
                {
                    DateTime dtLocked = XmlHelper.GetAttributeDate(xmlLock, "StartEditTime");
                    TimeSpan ts30Minutes = new TimeSpan(0, 30, 0);
                    // The stale row is deleted whatever its owner, by calling the release with its
                    // owner filter turned off.
                    if (DateTime.Now - dtLocked > ts30Minutes)
                    {
                        ReleaseEditReportLock(false);
                    }
                    else
                    {
                        bLockReport = false;
                        string sWhoLockedIt = XmlHelper.GetAttribute(xmlLock, "UserName");
                        if (sWhoLockedIt.Length == 0)
                            sWhoLockedIt = "Unknown User";
                        string sIpAddress = XmlHelper.GetAttribute(xmlLock, "IpAddress");
                        if (sIpAddress.Length == 0)
                            sIpAddress = "Unknown IP Address";
                        dtLocked = dtLocked.Add(ts30Minutes);
                        sReason = string.Format("Report is currently being edited by\r\n\t{0} at {1}\r\nUsers lock will expire at {2}", sWhoLockedIt, sIpAddress, dtLocked.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                bLockReport = false;
                sReason = "Unable to check to see if another user is editing the report.\n"
                    + e.Message;
                // After a failed check, the session's database reference is set to null.
                Session.ITNTDatabase = null;
            }

            // The new row holds report id, address, escaped user name and start time in the
            // sortable s pattern (yyyy-MM-ddTHH:mm:ss) under the schedule culture; StartEditTime
            // is read back from it for the 30-minute check.
            if (bLockReport && (0 < sMyIp.Length))
            {
                try
                {
                    // The insert follows the earlier select as a separate statement.
                    string sql = @"INSERT INTO PELVAVIOItemLocking VALUES('" + Id.ToString() + @"', '" 
                        + sMyIp + @"', '" 
                        + SqlEscape(Thread.CurrentPrincipal.Identity.Name) + @"', '" 
                        + DateTime.Now.ToString("s", ReportSchedule.Schedule.s_ciCulture) 
                     + @"')";
                    lock (Session.ITNTDatabaseSQLQueryField)
                    {
                        Session.ITNTDatabaseSQLQueryField.SQLQuery = sql;
                        Session.ITNTDatabaseSQLQueryField.Execute();
                    }
                }
                catch (Exception e)
                {
                    bLockReport = false;
                    sReason = "Unable to lock report for editing.\n"
                        + e.Message;
                }
            }
            else if (bLockReport)
            {
                bLockReport = false;
                sReason = "Unable to get a TCP/IP Address";
            }

            // Non-interactive callers get only the boolean; the reason is shown only when
            // bShowFailedDialog is true.
            if (bShowFailedDialog)
            {
                if (false == bLockReport)
                {
                    MessageBox.Show(sReason);
                }
            }

            // A fresh lock starts the nested count at zero, so the next Edit_Finish saves and
            // releases.
            if (bLockReport)
            {
                m_nNumLocks = 0;
            }

            return bLockReport;
        }

        /// <summary>
        /// Releases the lock on the report so other users can edit the report.
        /// </summary>
        private void ReleaseEditReportLock(bool bOnlyWhenLockedBySelf)
        {
            // Deletes lock rows for this report. With bOnlyWhenLockedBySelf only the row matching
            // this address and user is removed; false removes every row for the report and is used
            // to clear an expired lock. Errors are ignored.
            try
            {
                string sql = "DELETE FROM PELVAVIOItemLocking \nWHERE (PELVAVIOIndex = '" + Id.ToString() + "')";

                if (bOnlyWhenLockedBySelf)
                {
                    sql += string.Format(" AND (PELVAVIOIpAddress = '{0}') AND (PELVAVIOUserName = '{1}')", GetMyIpAddress(), SqlEscape(System.Threading.Thread.CurrentPrincipal.Identity.Name));
                }

                lock (Session.ITNTDatabaseSQLQueryField)
                {
                    Session.ITNTDatabaseSQLQueryField.SQLQuery = sql;
                    Session.ITNTDatabaseSQLQueryField.Execute();
                }
            }
            catch
            {
            }

        }
        #endregion

        /// <summary>
        /// Renders the definition without the browser, waits with the same timeout and polling as
        /// CreateMht, and when rendering finished gathers each section's data node under a
        /// container. A timeout is not an error: the result stays OK but its Content is null.
        /// </summary>
        public Result CreateDefaultXML()
        {
            Result result = new Result();
            DataContainer xmlRoot = null;
            try
            {
                using (PELVAVIOTrace tt = new PELVAVIOTrace(this.GetType(), "CreateDefaultXML",
                    this.Name,
                    this.Id))
                {
                    tt.DebugTrace("Begin");

                    // This overload receives only the session, so unlike Render it does not depend
                    // on the browser page loading.
                    this.ReportDefinition.Render(Session);

                    int cSecs = AppSettings.GetIntNodeValue("ScheduledReportRenderTimeoutInSeconds", 3600);
                    TimeSpan ts = new TimeSpan(0, 0, cSecs);
                    DateTime dtStart = DateTime.Now;
                    while (false == RenderCompleted
                        && ((DateTime.Now - dtStart) < ts)
                        )
                    {
                        Application.DoEvents();
                        Thread.Sleep(500);
                    }

                    // Data is collected only after a complete render, so partly filled sections
                    // are never returned.
                    if (RenderCompleted)
                    {
                        xmlRoot = new DataContainer(this.GetType().Name);

                        foreach (ReportSection rsCurrent in this.ReportDefinition.ReportSections)
                        {
                            if (null != rsCurrent.m_iRef)
                            {
                                xmlRoot.Nodes.AddItem(rsCurrent.m_iRef);
                            }
                        }
                    }

                    tt.DebugTrace(string.Format(@"CreateDefaultXML, RenderCompleted = {0}, timeout = {1}",
                        RenderCompleted.ToString(),
                        ts.ToString()));
                    if (false == RenderCompleted)
                    {
                        foreach (ReportSection rsCurrent in this.ReportDefinition.ReportSections)
                        {
                            if (false == rsCurrent.RenderCompleted)
                            {
                                tt.DebugTrace(string.Format(@"Report section with this sql not completed: {0}", rsCurrent.Sql));
                            }
                        }
                    }
                    tt.DebugTrace("End");
                }
            }
            catch (Exception e)
            {
                result = Tracer.Exception(null, e);
            }
            finally
            {
                // Content is attached only to an OK result; after an exception the traced failure
                // result is returned without content.
                if (result.IsOK)
                {
                    result.Content = xmlRoot;
                }
            }
            return result;

        }
    }
}
