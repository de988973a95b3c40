/*
 * Hosts a docked WebBrowser whose content comes from containers added to the base panel. When
 * Session is assigned, the new value is stored in the base and the base panel is re-initialized.
 * AddContainers always adds the scheduled-runs container and adds completed runs only outside
 * failover mode. Every time the right-click strip opens, all of its items except Refresh are
 * disabled.
 */
using System;
using System.Windows.Forms;

using ELM.Common;
using ELM.Common.AtAGlance;
using ELM.Common.HTML;
using ELM.Common.Utils;

//
// IMPORTANT NOTE: Users of this module must support COM interop with this modules interface.
//
namespace ELM.Reports.CustomReports.ReportSchedule
{
	/// <summary>
	/// At a glance object for displaying saved report schedules
	/// </summary>
	// Guid Definition
	[System.Runtime.InteropServices.GuidAttribute("B5BC59D5-1655-4B7D-9351-8DF41C7F666B")]
	// ClassInterface Definition
	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
	// ComDefaultInterface Definition
	[System.Runtime.InteropServices.ComDefaultInterface(typeof(ITNTScheduleList))]
	// ComVisible Definition (Required for interop to function)
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ScheduleList : BaseAtAGlance, ITNTScheduleList
	{
		private System.ComponentModel.IContainer	components;
		private ToolStripMenuItem					m_propertiesMenuItem;
		private ToolStripMenuItem					m_addnewMenuItem;
		private ToolStripMenuItem					m_deleteMenuItem;
		private ToolStripMenuItem					m_refreshMenuItem;
		private ToolStripMenuItem					m_viewresultsMenuItem;
		private ToolStripMenuItem					m_runnowMenuItem;
		private ToolStripMenuItem					m_viewsourceMenuItem;
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The browser's built-in context menu is turned off so that a right-click shows this strip
		/// instead. F5 is bound to Refresh.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.Browser = new System.Windows.Forms.WebBrowser();
			this.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_propertiesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_addnewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_runnowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_viewresultsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_deleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.m_viewsourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			System.Windows.Forms.ToolStripSeparator toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.ContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripSeparator1
			// 
			toolStripSeparator1.Name = "toolStripSeparator1";
			toolStripSeparator1.Size = new System.Drawing.Size(154, 6);
			// 
			// toolStripSeparator2
			// 
			toolStripSeparator2.Name = "toolStripSeparator2";
			toolStripSeparator2.Size = new System.Drawing.Size(154, 6);
			// 
			// toolStripSeparator3
			// 
			toolStripSeparator3.Name = "toolStripSeparator3";
			toolStripSeparator3.Size = new System.Drawing.Size(154, 6);
			// 
			// m_webBrowser
			// 
			this.Browser.AllowNavigation = true;
			this.Browser.ContextMenuStrip = this.ContextMenuStrip;
			this.Browser.Dock = System.Windows.Forms.DockStyle.Fill;
			this.Browser.IsWebBrowserContextMenuEnabled = false;
			this.Browser.Location = new System.Drawing.Point(0, 0);
			this.Browser.MinimumSize = new System.Drawing.Size(20, 20);
			this.Browser.Name = "m_webBrowser";
			this.Browser.Size = new System.Drawing.Size(150, 150);
			this.Browser.TabIndex = 0;
			this.Browser.WebBrowserShortcutsEnabled = true;
			// 
			// m_contextMenu
			// 
			this.ContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_propertiesMenuItem,
            this.m_addnewMenuItem,
            toolStripSeparator1,
            this.m_runnowMenuItem,
            this.m_viewresultsMenuItem,
            toolStripSeparator3,
            this.m_deleteMenuItem,
            toolStripSeparator2,
            this.m_refreshMenuItem});
			this.ContextMenuStrip.Name = "m_contextMenu";
			this.ContextMenuStrip.Size = new System.Drawing.Size(158, 198);
			this.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.m_contextMenu_Opening);
			this.ContextMenuStrip.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.m_contextMenu_ItemClicked);
			// 
			// m_propertiesMenuItem
			// 
			this.m_propertiesMenuItem.Name = "m_propertiesMenuItem";
			this.m_propertiesMenuItem.Size = new System.Drawing.Size(157, 22);
			this.m_propertiesMenuItem.Text = "&Properties...";
			// 
			// m_addnewMenuItem
			// 
			this.m_addnewMenuItem.Name = "m_addnewMenuItem";
			this.m_addnewMenuItem.Size = new System.Drawing.Size(157, 22);
			this.m_addnewMenuItem.Text = "Add New...";
			// 
			// m_runnowMenuItem
			// 
			this.m_runnowMenuItem.Name = "m_runnowMenuItem";
			this.m_runnowMenuItem.Size = new System.Drawing.Size(157, 22);
			this.m_runnowMenuItem.Text = "Run Now";
			// 
			// m_viewresultsMenuItem
			// 
			this.m_viewresultsMenuItem.Name = "m_viewresultsMenuItem";
			this.m_viewresultsMenuItem.Size = new System.Drawing.Size(157, 22);
			this.m_viewresultsMenuItem.Text = "View Results";
			// 
			// m_deleteMenuItem
			// 
			this.m_deleteMenuItem.Name = "m_deleteMenuItem";
			this.m_deleteMenuItem.Size = new System.Drawing.Size(157, 22);
			this.m_deleteMenuItem.Text = "Delete";
			// 
			// m_refreshMenuItem
			// 
			this.m_refreshMenuItem.Name = "m_refreshMenuItem";
			this.m_refreshMenuItem.Size = new System.Drawing.Size(157, 22);
			this.m_refreshMenuItem.Text = "Refresh";
			this.m_refreshMenuItem.ShortcutKeys = System.Windows.Forms.Keys.F5;
			this.m_refreshMenuItem.ShowShortcutKeys = true;
			// 
			// viewSourceToolStripMenuItem
			// 
			this.m_viewsourceMenuItem.Name = "viewSourceToolStripMenuItem";
			this.m_viewsourceMenuItem.Size = new System.Drawing.Size(157, 22);
			this.m_viewsourceMenuItem.Text = "View Source";

			// 
			// ScheduleList
			// 			
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.Browser);
			this.Name = "ScheduleList";			
			this.ContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);			
		}
		
		public override Session Session
		{
			get { return base.Session; }
			// The base must hold the new session before InitializeBaseAtAGlance runs.
			set
			{
				base.Session = value;
				this.InitializeBaseAtAGlance();
			}
		}
		public ScheduleList()
		{
			//
			// Required for Windows Control Designer support
			//			
			InitializeComponent();

			Schedule sRptSchedule = new Schedule();
		}

		/// <summary>
		/// Uses the same Refresh call as the menu's Refresh item.
		/// </summary>
		public void RefreshDisplay()
		{			
			this.Refresh();				
		}

		public override void AddContainers(Session session, WebBrowser webBrowser)
		{
			// With no session, no containers are added and the header title is left unchanged.
			if (session == null)
				return;			
			this.LeftHeaderTitle = "Report Schedules ";			

			this.Add(new Containers.ScheduledReportScheduleContainer(session, webBrowser));
			// In failover mode only the scheduled-runs container is shown.
			if (!session.IsFailoverMode)
				this.Add(new Containers.CompletedReportScheduleContainer(session, webBrowser));			
		}
		/// <summary>
		/// This runs before every showing, so these five items are always disabled regardless of
		/// the selection.
		/// </summary>
		private void m_contextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			this.m_deleteMenuItem.Enabled		= false;
			this.m_propertiesMenuItem.Enabled	= false;
			this.m_addnewMenuItem.Enabled		= false;
			this.m_viewresultsMenuItem.Enabled	= false;
			this.m_runnowMenuItem.Enabled		= false;
		}

		private void m_contextMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// The strip is hidden before the work starts so that it does not stay drawn while the
			// wait cursor is shown.
			this.ContextMenuStrip.Hide();
			WaitCursor wait = new WaitCursor(this);						

			if (e.ClickedItem == this.m_refreshMenuItem)
			{				
				this.Refresh();
			}
			if (e.ClickedItem == this.m_viewsourceMenuItem)
				ViewSource();
		}
		protected void ViewSource()
		{
			// Replaces the body's contents with the page's full markup, taken from the body's
			// parent element, as plain text.
			Browser.Document.Body.InnerText = Browser.Document.Body.Parent.OuterHtml;
		}
	}
}
