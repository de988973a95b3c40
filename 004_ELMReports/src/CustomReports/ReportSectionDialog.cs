/*
 * Edits one ReportSection, held as the only item of a BindingSource and shown through a wizard
 * whose tab set follows the chosen section style. ShowStyleTabs rebuilds the pages after the first
 * one. Tab Selected and Deselected handlers move data between the section and its editors: the
 * query builder on the SQL tab, the chart settings and chart size controls on the nested chart
 * tabs, the HTML editor page and the glossary grid. Chart sub-tab changes are raised as this
 * dialog's own events and handled here first. Two flags record which chart sub-tabs were opened,
 * so Finish copies back only that state. Session and ReportSection must be assigned before the
 * form loads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ELM.Common;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;
using ELM.Reports.CustomReports.ReportChart;
using ELM.Reports.CustomReports.ReportGlossary;
using ELM.Wizards;
using ELM.Wizards.UserControls;

namespace ELM.Reports.CustomReports
{
	public class ReportSectionDialog : PELVAVIOWizardDialog
	{
		/// <summary>
		/// Set true the first time the "Chart Type, Legend and Data" sub-tab is selected and never
		/// reset here. Preview and Finish copy the settings control's chart back only when it is
		/// set.
		/// </summary>
		private bool m_bChartTypeLegendDataTabViewed = false;
		/// <summary>
		/// Set true once the Chart Size sub-tab is selected. Finish applies the size control's
		/// preview settings only when it is set.
		/// </summary>
		private bool m_bChartSizeTabViewed = false;

		private IContainer components;
		private TabPage m_SQLTab;
		private TabPage m_PreviewTab;
		private Label m_DescriptionLabel;
		private TextBox m_Title;
		private Label m_TitleLabel;
		private ComboBox m_Style;
		private Label label1;
		private TextBox m_Description;
		private WebBrowser m_Preview;
		public BindingSource m_BindingSource;
		private TabPage m_HtmlTab;
		private TabPage m_ChartTab;
		private PELVAVIOTabControl m_pelvavioTabChartSettings;
		private TabPage m_tabPageChartTypeLegendData;
		private TabPage m_tabPageChartSize;
		private PELVAVIOChartSettings m_pelvavioChartSettings;
		private PELVAVIOChartSize m_pelvavioChartSize;
		private PELVAVIOTabControl m_tcChartSettings;
		private RadioButton m_radBreakRowGrid;
		private RadioButton m_m_radContRowGrid;
		private GroupBox m_grpRowGridOptions;
		private PELVAVIOQueryBuilder m_qbPELVAVIOQueryBuilder;
		private TabPage m_GlossaryTab;
		private GlossaryDataGridView m_dgrvGlossary;
		private WebBrowser m_Html;

		/// <summary>
		/// Sends the wizard's own messages, such as WM_QUERY_COMPLETED and
		/// WM_DISABLE_BUTTONS_WHILE_RENDERING, synchronously to m_ipWizDlgHandle.
		/// </summary>
		[DllImport( "User32.dll", EntryPoint = "SendMessage", SetLastError = true )]
		public static extern uint SendMessage( IntPtr hWnd, int nMsg, int nWParam, int nLParam );

		public ReportSectionDialog()
		{
			InitializeComponent();
			
			//
			// Intercept these events before they are passed to the user.
			//
			this.OnPreviewTabSelected += new WizardPageChanged( ReportSectionDialog_OnPreviewTabSelected );
			// Delegates run in the order they were subscribed, so these handlers run before any
			// added later by the caller.
			this.OnChartTypeLegendDataTabSelected += new WizardPageChanged( ReportSectionDialog_OnChartTabSelected );
			this.OnChartSizeTabSelected += new WizardPageChanged( ReportSectionDialog_OnChartSizeTabSelected );
			this.OnChartTypeLegendDataTabDeselected += new WizardPageChanged( ReportSectionDialog_OnChartTabDeselected );
			this.OnChartSizeTabDeselected += new WizardPageChanged( ReportSectionDialog_OnChartPreviewTabDeselected );
			this.OnFinish += new WizardButtonEventHandler( ReportSectionDialog_OnFinish );
			this.OnCancel += new WizardButtonEventHandler( ReportSectionDialog_OnCancel );
			this.OnNext += new WizardButtonEventHandler( ReportSectionDialog_OnNext );
			this.OnBack += new WizardButtonEventHandler( ReportSectionDialog_OnBack );
		}

		private bool ReportSectionDialog_OnBack( object sender, EventArgs e )
		{
			// Restores the normal label whenever the selected index is at or before the
			// second-to-last page. With four pages (indexes 0 to 3), any index up to 2 resets it.
			// Returns true in every case.
			if ( TabControl.SelectedIndex <= TabControl.TabPages.Count - 2 )
				btnNext.Text = "&Next >";
			return true;
		}

		private bool ReportSectionDialog_OnNext( object sender, EventArgs e )
		{
			// SelectedIndex + 1 is the page after the current one. With four pages, moving from
			// index 1 to 2 relabels the button "&Preview", and moving from 2 to 3 disables the
			// buttons while the last page renders.
			if ( TabControl.SelectedIndex + 1 == TabControl.TabPages.Count - 2 )
				btnNext.Text = "&Preview";

			if ( TabControl.SelectedIndex + 1 == TabControl.TabPages.Count - 1 )
				SendMessage( this.m_ipWizDlgHandle, WM_DISABLE_BUTTONS_WHILE_RENDERING, 0, 0 );
			return true;
		}

		#region ReportSection Property
		/// <summary>
		/// The getter returns null while the binding source is empty, which the tab handlers check
		/// for. The setter needs a non-null value, because it reads value.Sql.
		/// </summary>
		public new ReportSection ReportSection
		{
			get { return (ReportSection) m_BindingSource.Current; }
			set
			{
				// Unhooks the outgoing section so its render completions no longer reach this
				// dialog.
				ReportSection previous = this.m_BindingSource.Current as ReportSection;
				if ( previous != null )
					previous.OnRenderCompleted -= new ReportSection.RenderCompletedEvent( ReportSection_OnRenderCompleted );
				// Clearing before Add leaves the new section as the only item, so it becomes
				// Current.
				this.m_BindingSource.Clear();
				this.m_BindingSource.MoveFirst();
				this.m_BindingSource.Add( value );
				this.m_qbPELVAVIOQueryBuilder.SQLQuery = value.Sql;
				// Removing before adding keeps one subscription even when the same section is
				// assigned twice.
				value.OnRenderCompleted -= new ReportSection.RenderCompletedEvent( ReportSection_OnRenderCompleted );
				value.OnRenderCompleted += new ReportSection.RenderCompletedEvent( ReportSection_OnRenderCompleted );
			}
		}


		/// <summary>
		/// Passes render completion on to the wizard window as WM_QUERY_COMPLETED.
		/// </summary>
		private void ReportSection_OnRenderCompleted( object sender, EventArgs e )
		{
			SendMessage( m_ipWizDlgHandle, WM_QUERY_COMPLETED, 0, 0 );
		}
		#endregion // ReportSection Property

		#region Session Property
		/// <summary>
		/// Stored under "Session" in the inherited Properties dictionary. Returns null until it is
		/// set.
		/// </summary>
		public Session Session
		{
			get
			{
				// Can't return the value out of the dictionary unless
				// the key exists.
				if ( this.Properties.ContainsKey("Session") )
					return (Session) this.Properties["Session"];
				return null;
			}
			set
			{
				// Adding a new key with the same name as an existing key
				// will throw an exception, so just set the value.
				this.Properties["Session"] = value;
			}
		}
		#endregion // Session Property

		protected override void OnLoad( EventArgs e )
		{
			// Connects the query builder with the current Session before the base load runs.
			// ShowStyleTabs runs after the base load, so the tabs match the bound style.
			this.m_qbPELVAVIOQueryBuilder.Connect( Session );
			base.OnLoad( e );
			ShowStyleTabs();
		}

		private bool ReportSectionDialog_OnCancel( object sender, EventArgs e )
		{
			// Clean up any persistent threads.
			m_pelvavioChartSettings.CleanUpThreads();
			// Always lets the cancel continue.
			return true;
		}
		/// <summary>
		/// Runs when the Chart Size sub-tab is deselected. The chart is passed by ref so the
		/// control can change or replace it, then written back through the section's Chart setter.
		/// </summary>
		private void ReportSectionDialog_OnChartPreviewTabDeselected( object sender, TabControlEventArgs e )
		{
			PELVAVIOChart chart = this.ReportSection.Chart;
			m_pelvavioChartSize.SetChartToPreviewSettings( ref chart );
			this.ReportSection.Chart = chart;
		}

		private void ReportSectionDialog_OnChartTabDeselected( object sender, TabControlEventArgs e )
		{
			// Applies the type, legend and data control's state to the section's chart when that
			// sub-tab is left.
			PELVAVIOChart chart = this.ReportSection.Chart;
			m_pelvavioChartSettings.SetChartToChartSettings( ref chart );
			this.ReportSection.Chart = chart;
		}

		private void ReportSectionDialog_OnChartSizeTabSelected( object sender, TabControlEventArgs e )
		{
			// Re-renders the size preview each time the sub-tab is shown, using the current chart,
			// session and SQL.
			m_pelvavioChartSize.RenderChart( this.ReportSection.Chart, Session, this.ReportSection.Sql );
		}

		private void TabControl_Selected( object sender, TabControlEventArgs e )
		{
			if ( this.ReportSection == null ) 
				return;
			// Reloads the builder from the section so it shows the SQL as it stands now.
			if ( e.TabPage == m_SQLTab )
			{
				this.m_qbPELVAVIOQueryBuilder.SQLQuery = this.ReportSection.Sql;
			}
			else if ( e.TabPage == m_PreviewTab )
			{
				if ( this.OnPreviewTabSelected != null )
					this.OnPreviewTabSelected( sender, e );
			}
			else if ( e.TabPage == this.m_ChartTab )
			{
				// Need to pass along the correct tab to ChartSettings event
				TabControlEventArgs tceaChart = new TabControlEventArgs( this.m_tcChartSettings.SelectedTab,
				                                                         this.m_tcChartSettings.SelectedIndex,
				                                                         TabControlAction.Selected );
				// Selecting the outer Chart tab doesn't change the inner selection, so the inner
				// handler is called directly for whichever sub-tab is current.
				tcChartSettings_Selected( null, tceaChart );
			}
		}

		private void TabControl_Deselected( object sender, TabControlEventArgs e )
		{
			if ( this.ReportSection == null ) 
				return;
			if ( e.TabPage == m_SQLTab )
			{
				// Saves the builder's query into the section when the SQL tab is left.
				this.ReportSection.Sql = m_qbPELVAVIOQueryBuilder.SQLQuery;
			}
			else if ( e.TabPage == this.m_ChartTab )
			{
				// Need to pass along the correct tab to ChartSettings event
				TabControlEventArgs tceaChart = new TabControlEventArgs( this.m_tcChartSettings.SelectedTab,
				                                                         this.m_tcChartSettings.SelectedIndex,
				                                                         TabControlAction.Deselected );
				// Mirrors the deselection onto the current chart sub-tab so its edits are saved
				// when the Chart tab is left.
				tcChartSettings_Deselected( null, tceaChart );
			}
		}

		private void ReportSectionDialog_OnChartTabSelected(object sender, TabControlEventArgs e)
		{
			// Loads the section's chart into the settings control, then fills its data from the
			// session and SQL.
			m_pelvavioChartSettings.Chart = this.ReportSection.Chart;
			m_pelvavioChartSettings.FillandBindData( Session, this.ReportSection.Sql );
		}

		private void ReportSectionDialog_OnPreviewTabSelected(object sender, TabControlEventArgs e)
		{
			// If the sub-tab was never opened, the control still holds the designer default chart,
			// which would overwrite the section's chart.
			if ( m_bChartTypeLegendDataTabViewed )
				this.ReportSection.Chart = this.m_pelvavioChartSettings.Chart;
		}

		private bool ReportSectionDialog_OnFinish(object sender, EventArgs e)
		{
			try
			{
				// Copied for every style, not just SQL-based ones.
				this.ReportSection.Sql = this.m_qbPELVAVIOQueryBuilder.SQLQuery;

				// Save the state of the chart settings user control when
				// the dialog is exited.  Only save the user control state
				// if it was viewed.
				if ( ReportSection.Style == ReportSectionStyle.Chart )
				{
					PELVAVIOChart chart = ReportSection.Chart;
					if( m_bChartTypeLegendDataTabViewed )
						m_pelvavioChartSettings.SetChartToChartSettings(ref chart);

					if( m_bChartSizeTabViewed )
						m_pelvavioChartSize.SetChartToPreviewSettings(ref chart);

					ReportSection.Chart = chart;
					// Only runs for the Chart style.
					m_pelvavioChartSettings.CleanUpThreads();
				}
			}
			catch ( Exception ex )
			{
				// Any failure is shown to the user and the handler returns false.
				MessageBox.Show( this, ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error );
				return false;
			}
			return true;
		}

		private void tcChartSettings_Selected(object sender, TabControlEventArgs e)
		{
			// Also called directly from TabControl_Selected with a null sender.
			if(e.TabPage == this.m_tabPageChartTypeLegendData)
			{
				// Track for later whether the current tab was
				// viewed.  This will determine whether we save
				// the state of the chart settings.
				m_bChartTypeLegendDataTabViewed = true;
				if ( this.OnChartTypeLegendDataTabSelected != null )
					this.OnChartTypeLegendDataTabSelected(sender, e);
			}
			else if(e.TabPage == this.m_tabPageChartSize)
			{
				// Track for later whether the current tab was
				// viewed.  This will determine whether we save
				// the state of the chart settings.
				m_bChartSizeTabViewed = true;
				if ( this.OnChartSizeTabSelected != null )
					this.OnChartSizeTabSelected(sender, e);
			}
		}

		private void tcChartSettings_Deselected(object sender, TabControlEventArgs e)
		{
			if(e.TabPage == this.m_tabPageChartTypeLegendData)
			{
				if ( this.OnChartTypeLegendDataTabDeselected != null )
					this.OnChartTypeLegendDataTabDeselected(sender, e);
			}
			else if(e.TabPage == this.m_tabPageChartSize)
			{
				if ( this.OnChartSizeTabDeselected != null )
					this.OnChartSizeTabDeselected(sender, e);
			}
		}

		#region WizardPageChange Methods
		public event WizardPageChanged OnPreviewTabSelected;
		public event WizardPageChanged OnChartTypeLegendDataTabSelected;
		public event WizardPageChanged OnChartTypeLegendDataTabDeselected;
		public event WizardPageChanged OnChartSizeTabSelected;
		public event WizardPageChanged OnChartSizeTabDeselected;
		#endregion // WizardPageChange Methods

		private void m_Style_SelectedValueChanged(object sender, EventArgs e)
		{
			// Ignores changes while the form isn't visible; OnLoad lays out the tabs itself.
			if ( !this.Visible ) return;
			// SelectedIndex -1 means no item is selected, so StyleValue is left unchanged.
			if ( m_Style.SelectedIndex > -1 )
				this.ReportSection.StyleValue = (string)m_Style.SelectedItem;

			ShowStyleTabs();
		}

		/// <summary>
		/// Removes the four style tabs, then inserts the ones for the current style from index 1.
		/// Preview is never removed, so it stays last. For Chart, the pages become first page, SQL,
		/// Chart, Preview.
		/// </summary>
		private void ShowStyleTabs()
		{
			// Remove tabs we might want to change
			TabControl.TabPages.Remove(m_SQLTab);
			TabControl.TabPages.Remove(m_HtmlTab);
			TabControl.TabPages.Remove(m_ChartTab);
			TabControl.TabPages.Remove(this.m_GlossaryTab);

			// Hide the controls we might want to change
			m_Title.Visible = false;
			m_TitleLabel.Visible = false;
			m_Description.Visible = false;
			m_DescriptionLabel.Visible = false;

			m_radBreakRowGrid.Visible = false;
			m_m_radContRowGrid.Visible = false;
			m_grpRowGridOptions.Visible = false;
			if ( (string) m_Style.SelectedItem == ReportSectionStyle.Html.ToString() )
			{
				TabControl.TabPages.Insert( 1, m_HtmlTab );
			}
			else if ( (string) m_Style.SelectedItem == ReportSectionStyle.Chart.ToString() )
			{
				TabControl.TabPages.Insert( 1, m_SQLTab );
				TabControl.TabPages.Insert( 2, m_ChartTab );
				m_Title.Visible = true;
				m_TitleLabel.Visible = true;
				m_Description.Visible = true;
				m_DescriptionLabel.Visible = true;
			}
			else if ( (string)m_Style.SelectedItem == ReportSectionStyle.Glossary.ToString() )
			{
				// The grid is loaded from the section's Glossary.Copy, and m_GlossaryTab_Leave
				// writes the grid's glossary back.
				this.m_dgrvGlossary.Glossary = ReportSection.Glossary.Copy;
				TabControl.TabPages.Insert( 1, m_GlossaryTab );
			}
			else	// RowGrid or SummaryGrid
			{
				TabControl.TabPages.Insert( 1, m_SQLTab );
				m_Title.Visible = true;
				m_TitleLabel.Visible = true;
				m_Description.Visible = true;
				m_DescriptionLabel.Visible = true;
				if ( (string) m_Style.SelectedItem == ReportSectionStyle.RowGrid.ToString() )
				{
					m_radBreakRowGrid.Visible = true;
					m_m_radContRowGrid.Visible = true;
					m_grpRowGridOptions.Visible = true;
				}
			}
			// In the Properties style, the view jumps to the first style-specific tab.
			if ( WizardStyle == WizardStyleType.Properties && TabControl.TabCount > 1 )
				TabControl.SelectTab( 1 );
		}

		private void SetReportCharttoSettingsChart()
		{
			try
			{
				this.ReportSection.Chart = this.m_pelvavioChartSettings.Chart;
			}
			catch(Exception e)
			{
				// Wraps any failure with context and keeps the original as the inner exception.
				throw new Exception("There was a problem when attempting to apply the ChartSettings user control settings to the Report Section chart.",e);
			}
		}

		private void GetChartPreviewTabSettings()
		{
			//Update the report section
			this.ReportSection.Chart.WidthPercentage=this.m_pelvavioChartSize.WidthPercentage;
			this.ReportSection.Chart.HeightPercentage=this.m_pelvavioChartSize.HeightPercentage;
		}

		private void m_Preview_VisibleChanged( object sender, EventArgs e )
		{
			// Acts only when the preview becomes visible.
			if ( !m_Preview.Visible ) return;

			// Once a document is loaded, its body is cleared and the sample is rendered into it.
			// Otherwise the template is loaded first, and its DocumentCompleted does the
			// rendering.
			if ( m_Preview.Document != null && m_Preview.Document.Body != null )
			{
				m_Preview.Document.Body.InnerHtml = "";
				ReportSection.RenderSample( Session, m_Preview );
			}
			else
				m_Preview.Navigate( "res://tntlen.dll/elmCustomReport.htm" );
		}
		private void m_Preview_DocumentCompleted( object sender, WebBrowserDocumentCompletedEventArgs e )
		{
			// Checking the key first avoids the exception Add throws on a duplicate key. Either
			// way the value ends up "All Agents" before rendering.
			if ( ReportSection.Properties.ContainsKey( "SQL_AGENTCATEGORY" ) )
				ReportSection.Properties["SQL_AGENTCATEGORY"] = "All Agents";
			else
				ReportSection.Properties.Add( "SQL_AGENTCATEGORY", "All Agents" );
			ReportSection.RenderSample( Session, m_Preview );
		}

		private void m_Html_LosingFocus( object sender, HtmlElementEventArgs e )
		{
			// Saves the editor element's text into the section whenever the element loses focus.
			HtmlElement oEditor = m_Html.Document.GetElementById( "editor" );
			ReportSection.Html = oEditor.InnerText;
		}

		private void m_Html_DocumentCompleted( object sender, WebBrowserDocumentCompletedEventArgs e )
		{
			// Once the editor page has loaded, it is filled from the section and hooked so edits
			// flow back.
			HtmlElement oEditor = m_Html.Document.GetElementById( "editor" );
			oEditor.InnerText = ReportSection.Html;
			oEditor.LosingFocus += new HtmlElementEventHandler( m_Html_LosingFocus );
		}

		private void m_GlossaryTab_Leave( object sender, EventArgs e )
		{
			// Writes the grid's glossary back to the section when the Glossary tab loses focus.
			ReportSection.Glossary = this.m_dgrvGlossary.Glossary.Copy;
		}

		private void m_radBreakRowGrid_CheckedChanged( object sender, EventArgs e )
		{
			// Only the break button is bound; unchecking it, which happens when the continuous
			// button is chosen, stores false.
			ReportSection.BreakOnColumn = m_radBreakRowGrid.Checked;
		}

		protected override void Dispose( bool disposing )
		{
			if ( disposing && ( components != null ) )
			{
				// Unhooks the render-completed handler before the controls go away.
				ReportSection section = this.m_BindingSource.Current as ReportSection;
				if ( section != null )
					section.OnRenderCompleted -= new ReportSection.RenderCompletedEvent( ReportSection_OnRenderCompleted );
				components.Dispose();
				this.m_pelvavioChartSettings.Dispose();
				this.m_pelvavioChartSize.Dispose();
				// The dialog disposes the Session it was given, so callers must not use that
				// session afterwards.
				if ( this.Session != null ) this.Session.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Adds every style tab up front; ShowStyleTabs later removes the ones the style doesn't
		/// use. The SetChildIndex calls run in reverse, so the first page ends up at index 0,
		/// followed by SQL, Preview, Html, Chart and Glossary.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager( typeof( ReportSectionDialog ) );
			PELVAVIOChart pelvavioChart1 = new PELVAVIOChart();
			this.m_BindingSource = new BindingSource( this.components );
			this.m_SQLTab = new TabPage();
			this.m_qbPELVAVIOQueryBuilder = new PELVAVIOQueryBuilder();
			this.m_PreviewTab = new TabPage();
			this.m_Preview = new WebBrowser();
			this.label1 = new Label();
			this.m_Style = new ComboBox();
			this.m_TitleLabel = new Label();
			this.m_Title = new TextBox();
			this.m_DescriptionLabel = new Label();
			this.m_Description = new TextBox();
			this.m_HtmlTab = new TabPage();
			this.m_Html = new WebBrowser();
			this.m_ChartTab = new TabPage();
			this.m_tcChartSettings = new PELVAVIOTabControl();
			this.m_tabPageChartTypeLegendData = new TabPage();
			this.m_pelvavioChartSettings = new PELVAVIOChartSettings();
			this.m_tabPageChartSize = new TabPage();
			this.m_pelvavioChartSize = new PELVAVIOChartSize();
			this.m_pelvavioTabChartSettings = new PELVAVIOTabControl();
			this.m_m_radContRowGrid = new RadioButton();
			this.m_radBreakRowGrid = new RadioButton();
			this.m_grpRowGridOptions = new GroupBox();
			this.m_GlossaryTab = new TabPage();
			this.m_dgrvGlossary = new GlossaryDataGridView();
			this.TabControl.SuspendLayout();
			this.m_tabPage1.SuspendLayout();
			( (ISupportInitialize) ( this.m_BindingSource ) ).BeginInit();
			this.m_SQLTab.SuspendLayout();
			this.m_PreviewTab.SuspendLayout();
			this.m_HtmlTab.SuspendLayout();
			this.m_ChartTab.SuspendLayout();
			this.m_tcChartSettings.SuspendLayout();
			this.m_tabPageChartTypeLegendData.SuspendLayout();
			this.m_tabPageChartSize.SuspendLayout();
			this.m_grpRowGridOptions.SuspendLayout();
			this.m_GlossaryTab.SuspendLayout();
			this.SuspendLayout();
			// 
			// ButtonPanel
			// 
			this.ButtonPanel.Location = new Point( 0, 357 );
			this.ButtonPanel.Size = new Size( 671, 39 );
			// 
			// TabControl
			// 
			this.TabControl.Controls.Add( this.m_tabPage1 );
			this.TabControl.Controls.Add( this.m_SQLTab );
			this.TabControl.Controls.Add( this.m_PreviewTab );
			this.TabControl.Controls.Add( this.m_HtmlTab );
			this.TabControl.Controls.Add( this.m_ChartTab );
			this.TabControl.Controls.Add( this.m_GlossaryTab );
			this.TabControl.Size = new Size( 671, 306 );
			this.TabControl.Selected += new TabControlEventHandler( this.TabControl_Selected );
			this.TabControl.Deselected += new TabControlEventHandler( this.TabControl_Deselected );
			this.TabControl.Controls.SetChildIndex( this.m_GlossaryTab, 0 );
			this.TabControl.Controls.SetChildIndex( this.m_ChartTab, 0 );
			this.TabControl.Controls.SetChildIndex( this.m_HtmlTab, 0 );
			this.TabControl.Controls.SetChildIndex( this.m_PreviewTab, 0 );
			this.TabControl.Controls.SetChildIndex( this.m_SQLTab, 0 );
			this.TabControl.Controls.SetChildIndex( this.m_tabPage1, 0 );
			// 
			// m_tabPage1
			// 
			this.m_tabPage1.Controls.Add( this.m_grpRowGridOptions );
			this.m_tabPage1.Controls.Add( this.m_Description );
			this.m_tabPage1.Controls.Add( this.m_DescriptionLabel );
			this.m_tabPage1.Controls.Add( this.m_Title );
			this.m_tabPage1.Controls.Add( this.m_TitleLabel );
			this.m_tabPage1.Controls.Add( this.m_Style );
			this.m_tabPage1.Controls.Add( this.label1 );
			this.m_tabPage1.Size = new Size( 663, 279 );
			// 
			// m_BindingSource
			// 
			this.m_BindingSource.DataSource = typeof( ReportSection );
			// 
			// m_SQLTab
			// 
			this.m_SQLTab.Controls.Add( this.m_qbPELVAVIOQueryBuilder );
			this.m_SQLTab.Location = new Point( 4, 23 );
			this.m_SQLTab.Name = "m_SQLTab";
			this.m_SQLTab.Size = new Size( 484, 256 );
			this.m_SQLTab.TabIndex = 1;
			this.m_SQLTab.Text = "SQL";
			this.m_SQLTab.UseVisualStyleBackColor = true;
			// 
			// m_qbPELVAVIOQueryBuilder
			// 
			this.m_qbPELVAVIOQueryBuilder.Dock = DockStyle.Fill;
			this.m_qbPELVAVIOQueryBuilder.Location = new Point( 0, 0 );
			this.m_qbPELVAVIOQueryBuilder.Name = "m_qbPELVAVIOQueryBuilder";
			this.m_qbPELVAVIOQueryBuilder.Size = new Size( 484, 256 );
			this.m_qbPELVAVIOQueryBuilder.TabIndex = 1;
			// 
			// m_PreviewTab
			// 
			this.m_PreviewTab.BorderStyle = BorderStyle.FixedSingle;
			this.m_PreviewTab.Controls.Add( this.m_Preview );
			this.m_PreviewTab.Location = new Point( 4, 23 );
			this.m_PreviewTab.Name = "m_PreviewTab";
			this.m_PreviewTab.Size = new Size( 484, 256 );
			this.m_PreviewTab.TabIndex = 2;
			this.m_PreviewTab.Text = "Preview";
			this.m_PreviewTab.UseVisualStyleBackColor = true;
			// 
			// m_Preview
			// 
			this.m_Preview.AllowNavigation = true;
			this.m_Preview.Dock = DockStyle.Fill;
			this.m_Preview.IsWebBrowserContextMenuEnabled = false;
			this.m_Preview.Location = new Point( 0, 0 );
			this.m_Preview.MinimumSize = new Size( 20, 20 );
			this.m_Preview.Name = "m_Preview";
			this.m_Preview.Size = new Size( 482, 254 );
			this.m_Preview.TabIndex = 0;
			this.m_Preview.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler( this.m_Preview_DocumentCompleted );
			this.m_Preview.VisibleChanged += new EventHandler( this.m_Preview_VisibleChanged );
			this.m_Preview.WebBrowserShortcutsEnabled = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point( 9, 8 );
			this.label1.Name = "label1";
			this.label1.Size = new Size( 69, 13 );
			this.label1.TabIndex = 0;
			this.label1.Text = "Section &Style";
			// 
			// m_Style
			// 
			this.m_Style.DataBindings.Add( new Binding( "Text", this.m_BindingSource, "StyleValue", true ) );
			this.m_Style.DropDownStyle = ComboBoxStyle.DropDownList;
			this.m_Style.FormattingEnabled = true;
			this.m_Style.Items.AddRange( new object[] {
				"RowGrid",
				"SummaryGrid",
				"Html",
				"Chart",
				"Glossary"} );
			this.m_Style.Location = new Point( 12, 24 );
			this.m_Style.Name = "m_Style";
			this.m_Style.Size = new Size( 152, 21 );
			this.m_Style.TabIndex = 1;
			this.m_Style.SelectedValueChanged += new EventHandler( this.m_Style_SelectedValueChanged );
			// 
			// m_TitleLabel
			// 
			this.m_TitleLabel.AutoSize = true;
			this.m_TitleLabel.Location = new Point( 9, 53 );
			this.m_TitleLabel.Name = "m_TitleLabel";
			this.m_TitleLabel.Size = new Size( 66, 13 );
			this.m_TitleLabel.TabIndex = 2;
			this.m_TitleLabel.Text = "Section &Title";
			// 
			// m_Title
			// 
			this.m_Title.DataBindings.Add( new Binding( "Text", this.m_BindingSource, "Name", true ) );
			this.m_Title.Location = new Point( 12, 72 );
			this.m_Title.Name = "m_Title";
			this.m_Title.Size = new Size( 264, 20 );
			this.m_Title.TabIndex = 3;
			// 
			// m_DescriptionLabel
			// 
			this.m_DescriptionLabel.AutoSize = true;
			this.m_DescriptionLabel.Location = new Point( 9, 100 );
			this.m_DescriptionLabel.Name = "m_DescriptionLabel";
			this.m_DescriptionLabel.Size = new Size( 99, 13 );
			this.m_DescriptionLabel.TabIndex = 4;
			this.m_DescriptionLabel.Text = "Section &Description";
			// 
			// m_Description
			// 
			this.m_Description.AcceptsReturn = true;
			this.m_Description.DataBindings.Add( new Binding( "Text", this.m_BindingSource, "Description", true ) );
			this.m_Description.Location = new Point( 12, 117 );
			this.m_Description.Multiline = true;
			this.m_Description.Name = "m_Description";
			this.m_Description.Size = new Size( 639, 119 );
			this.m_Description.TabIndex = 5;
			// 
			// m_HtmlTab
			// 
			this.m_HtmlTab.Controls.Add( this.m_Html );
			this.m_HtmlTab.Location = new Point( 4, 23 );
			this.m_HtmlTab.Name = "m_HtmlTab";
			this.m_HtmlTab.Size = new Size( 663, 279 );
			this.m_HtmlTab.TabIndex = 3;
			this.m_HtmlTab.Text = "Html";
			this.m_HtmlTab.UseVisualStyleBackColor = true;
			// 
			// m_Html
			// 
			this.m_Html.Dock = DockStyle.Fill;
			this.m_Html.Location = new Point( 0, 35 );
			this.m_Html.MinimumSize = new Size( 20, 20 );
			this.m_Html.Name = "m_Html";
			this.m_Html.Size = new Size( 663, 244 );
			this.m_Html.TabIndex = 2;
			this.m_Html.Url = new Uri( "res://tntlen.dll/elmHtmlEditor.htm", UriKind.Absolute );
			this.m_Html.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler( this.m_Html_DocumentCompleted );
			this.m_Html.WebBrowserShortcutsEnabled = true;
			// 
			// m_ChartTab
			// 
			this.m_ChartTab.Controls.Add( this.m_tcChartSettings );
			this.m_ChartTab.Controls.Add( this.m_pelvavioTabChartSettings );
			this.m_ChartTab.Location = new Point( 4, 23 );
			this.m_ChartTab.Name = "m_ChartTab";
			this.m_ChartTab.Padding = new Padding( 3 );
			this.m_ChartTab.Size = new Size( 484, 256 );
			this.m_ChartTab.TabIndex = 4;
			this.m_ChartTab.Text = "Chart";
			this.m_ChartTab.UseVisualStyleBackColor = true;
			// 
			// m_tcChartSettings
			// 
			this.m_tcChartSettings.Controls.Add( this.m_tabPageChartTypeLegendData );
			this.m_tcChartSettings.Controls.Add( this.m_tabPageChartSize );
			this.m_tcChartSettings.Dock = DockStyle.Fill;
			this.m_tcChartSettings.Location = new Point( 3, 3 );
			this.m_tcChartSettings.Name = "m_tcChartSettings";
			this.m_tcChartSettings.SelectedIndex = 0;
			this.m_tcChartSettings.Size = new Size( 478, 250 );
			this.m_tcChartSettings.TabIndex = 2;
			this.m_tcChartSettings.Selected += new TabControlEventHandler( this.tcChartSettings_Selected );
			this.m_tcChartSettings.Deselected += new TabControlEventHandler( this.tcChartSettings_Deselected );
			// 
			// m_tabPageChartTypeLegendData
			// 
			this.m_tabPageChartTypeLegendData.Controls.Add( this.m_pelvavioChartSettings );
			this.m_tabPageChartTypeLegendData.Location = new Point( 4, 23 );
			this.m_tabPageChartTypeLegendData.Name = "m_tabPageChartTypeLegendData";
			this.m_tabPageChartTypeLegendData.Padding = new Padding( 3 );
			this.m_tabPageChartTypeLegendData.Size = new Size( 470, 223 );
			this.m_tabPageChartTypeLegendData.TabIndex = 0;
			this.m_tabPageChartTypeLegendData.Text = "Chart Type, Legend and Data";
			this.m_tabPageChartTypeLegendData.UseVisualStyleBackColor = true;
			// 
			// m_pelvavioChartSettings
			// 
			pelvavioChart1.ChartType = Valdezo.ChartTypes.VerticalBar;
			pelvavioChart1.Height = 211;
			pelvavioChart1.LegendPosition = Valdezo.Glib.Container.Layout.Position.Left;
			pelvavioChart1.LegendPositionValue = 2;
			pelvavioChart1.LegendVisible = false;
			pelvavioChart1.Width = 220;
			pelvavioChart1.WidthPercentage = 100;
			pelvavioChart1.XAxisLabel = "Axis Title";
			pelvavioChart1.YAxisLabel = "Axis Title";
			this.m_pelvavioChartSettings.Chart = pelvavioChart1;
			this.m_pelvavioChartSettings.Dock = DockStyle.Fill;
			this.m_pelvavioChartSettings.Location = new Point( 3, 3 );
			this.m_pelvavioChartSettings.Name = "m_pelvavioChartSettings";
			this.m_pelvavioChartSettings.Size = new Size( 464, 217 );
			this.m_pelvavioChartSettings.TabIndex = 0;
			// 
			// m_tabPageChartSize
			// 
			this.m_tabPageChartSize.Controls.Add( this.m_pelvavioChartSize );
			this.m_tabPageChartSize.Location = new Point( 4, 23 );
			this.m_tabPageChartSize.Name = "m_tabPageChartSize";
			this.m_tabPageChartSize.Padding = new Padding( 3 );
			this.m_tabPageChartSize.Size = new Size( 470, 223 );
			this.m_tabPageChartSize.TabIndex = 1;
			this.m_tabPageChartSize.Text = "Chart Size";
			this.m_tabPageChartSize.UseVisualStyleBackColor = true;
			// 
			// m_pelvavioChartSize
			// 
			this.m_pelvavioChartSize.Dock = DockStyle.Fill;
			this.m_pelvavioChartSize.Location = new Point( 3, 3 );
			this.m_pelvavioChartSize.Name = "m_pelvavioChartSize";
			this.m_pelvavioChartSize.Size = new Size( 464, 217 );
			this.m_pelvavioChartSize.TabIndex = 0;
			// 
			// m_pelvavioTabChartSettings
			// 
			this.m_pelvavioTabChartSettings.Dock = DockStyle.Fill;
			this.m_pelvavioTabChartSettings.Location = new Point( 3, 3 );
			this.m_pelvavioTabChartSettings.Name = "m_pelvavioTabChartSettings";
			this.m_pelvavioTabChartSettings.SelectedIndex = 0;
			this.m_pelvavioTabChartSettings.Size = new Size( 478, 250 );
			this.m_pelvavioTabChartSettings.TabIndex = 1;
			// 
			// m_m_radContRowGrid
			// 
			this.m_m_radContRowGrid.AutoSize = true;
			this.m_m_radContRowGrid.Checked = true;
			this.m_m_radContRowGrid.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.m_m_radContRowGrid.Location = new Point( 15, 32 );
			this.m_m_radContRowGrid.Name = "m_m_radContRowGrid";
			this.m_m_radContRowGrid.Size = new Size( 122, 17 );
			this.m_m_radContRowGrid.TabIndex = 6;
			this.m_m_radContRowGrid.TabStop = true;
			this.m_m_radContRowGrid.Text = "Continuous RowGrid";
			this.m_m_radContRowGrid.UseVisualStyleBackColor = true;
			this.m_m_radContRowGrid.Visible = false;
			// 
			// m_radBreakRowGrid
			// 
			this.m_radBreakRowGrid.AutoSize = true;
			this.m_radBreakRowGrid.DataBindings.Add( new Binding( "Checked", this.m_BindingSource, "BreakOnColumn", true ) );
			this.m_radBreakRowGrid.Font = new Font( "Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte) ( 0 ) ) );
			this.m_radBreakRowGrid.Location = new Point( 190, 32 );
			this.m_radBreakRowGrid.Name = "m_radBreakRowGrid";
			this.m_radBreakRowGrid.Size = new Size( 128, 17 );
			this.m_radBreakRowGrid.TabIndex = 7;
			this.m_radBreakRowGrid.Text = "Break on First Column";
			this.m_radBreakRowGrid.UseVisualStyleBackColor = true;
			this.m_radBreakRowGrid.Visible = false;
			this.m_radBreakRowGrid.CheckedChanged += new EventHandler( this.m_radBreakRowGrid_CheckedChanged );
			// 
			// m_grpRowGridOptions
			// 
			this.m_grpRowGridOptions.Controls.Add( this.m_radBreakRowGrid );
			this.m_grpRowGridOptions.Controls.Add( this.m_m_radContRowGrid );
			this.m_grpRowGridOptions.Location = new Point( 292, 8 );
			this.m_grpRowGridOptions.Name = "m_grpRowGridOptions";
			this.m_grpRowGridOptions.Size = new Size( 359, 66 );
			this.m_grpRowGridOptions.TabIndex = 8;
			this.m_grpRowGridOptions.TabStop = false;
			this.m_grpRowGridOptions.Text = "Row Grid Options";
			// 
			// m_GlossaryTab
			// 
			this.m_GlossaryTab.Controls.Add( this.m_dgrvGlossary );
			this.m_GlossaryTab.Location = new Point( 4, 23 );
			this.m_GlossaryTab.Name = "m_GlossaryTab";
			this.m_GlossaryTab.Size = new Size( 484, 256 );
			this.m_GlossaryTab.TabIndex = 5;
			this.m_GlossaryTab.Text = "Glossary";
			this.m_GlossaryTab.UseVisualStyleBackColor = true;
			this.m_GlossaryTab.Leave += new EventHandler( this.m_GlossaryTab_Leave );
			// 
			// m_dgrvGlossary
			// 
			this.m_dgrvGlossary.Dock = DockStyle.Fill;
			this.m_dgrvGlossary.Glossary = null;
			this.m_dgrvGlossary.Location = new Point( 0, 0 );
			this.m_dgrvGlossary.Name = "m_dgrvGlossary";
			this.m_dgrvGlossary.Size = new Size( 484, 256 );
			this.m_dgrvGlossary.TabIndex = 0;
			// 
			// ReportSectionDialog
			// 
			this.AutoScaleDimensions = new SizeF( 6F, 13F );
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size( 671, 396 );
			this.Name = "ReportSectionDialog";
			this.Text = "Report Section Properties";
			this.WizardDescription = "Edit report section definition";
			this.WizardTitle = "Report Section";
			this.TabControl.ResumeLayout( false );
			this.m_tabPage1.ResumeLayout( false );
			this.m_tabPage1.PerformLayout();
			( (ISupportInitialize) ( this.m_BindingSource ) ).EndInit();
			this.m_SQLTab.ResumeLayout( false );
			this.m_PreviewTab.ResumeLayout( false );
			this.m_HtmlTab.ResumeLayout( false );
			this.m_ChartTab.ResumeLayout( false );
			this.m_tcChartSettings.ResumeLayout( false );
			this.m_tabPageChartTypeLegendData.ResumeLayout( false );
			this.m_tabPageChartSize.ResumeLayout( false );
			this.m_grpRowGridOptions.ResumeLayout( false );
			this.m_grpRowGridOptions.PerformLayout();
			this.m_GlossaryTab.ResumeLayout( false );
			this.ResumeLayout( false );
		}
		#endregion
	}
}
