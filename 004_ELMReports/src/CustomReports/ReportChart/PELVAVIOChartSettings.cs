/*
 * Provides a Windows Forms settings panel beside an embedded chart control, where the user picks
 * the chart type, the legend position and the group-by, pivot and value columns of the bound data.
 * Data binding is handed to the embedded PELVAVIOChartUserControl, and its events drive this
 * panel. Selecting its progress tab disables the combo boxes. Selecting its chart tab, or an
 * error, rebuilds and re-enables them according to how many columns the result has. The legend and
 * column handlers write straight into the Chart object, which the embedded control owns. Methods
 * called off the UI thread re-invoke themselves on it, and the worker thread is kept in a field so
 * CleanUpThreads can abort it.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using Valdezo;
using Valdezo.Glib;
using Valdezo.Glib.Container.Layout;
using PELVAVIO;
using ELM;
using ELM.Common;
using ELM.Wizards;

namespace ELM.Reports.CustomReports.ReportChart
{
    public class PELVAVIOChartSettings : PELVAVIOBaseUserControl
    {
        #region Public Methods
        /// <summary>
        /// Builds the designer controls first, so the two combo boxes exist before
        /// IntitializeControls fills them.
        /// </summary>
        public PELVAVIOChartSettings()
        {
            InitializeComponent();
            IntitializeControls();
        }

        /// <summary>
        /// Stops this panel's worker thread if it is still running, then asks the embedded chart
        /// control to stop its own threads.
        /// </summary>
        public void CleanUpThreads()
        {
            if (m_thFinishedDataBind != null && m_thFinishedDataBind.IsAlive)
            {
                m_thFinishedDataBind.Abort();
            }
            if (PELVAVIOChartUserControl != null)
            {
                PELVAVIOChartUserControl.CleanUpThreads();
            }
        }

        /// <summary>
        /// Starts on the progress tab; the embedded control's OnProgressTabSelected event then
        /// disables the combo boxes until binding finishes.
        /// </summary>
        protected override void OnLoad(
            System.EventArgs e)
        {
            base.OnLoad(e);
            PELVAVIOChartUserControl.ShowProgressBarTab();
        }

        /// <summary>
        /// Fills the chart-type and legend-position lists with the enum member names, so each
        /// item's text can later be parsed back to its enum.
        /// </summary>
        public void IntitializeControls()
        {
            foreach (string str in this.PELVAVIOChartTypes)
            {
                cboChartType.Items.Add(str);
            }
            foreach (string str in this.PELVAVIOChartLegendPositions)
            {
                cboPosition.Items.Add(str);
            }
        }
        #endregion
        #region Public Properties and Variables

        /// <summary>
        /// Passes through to the embedded control's chart, so every setting made here lands on the
        /// chart that control draws.
        /// </summary>
        [Description("Gets or Sets the Chart used for this User Control.")]
        [RefreshProperties(RefreshProperties.All)]
        [System.ComponentModel.Category("Wizard Control Properties")]
        public PELVAVIOChart Chart
        {
            get
            {
                return PELVAVIOChartUserControl.Chart;
            }
            set
            {
                PELVAVIOChartUserControl.Chart = value;
            }
        }

        public string[] PELVAVIOChartTypes
        {
            get
            {
                return Enum.GetNames(typeof(PELVAVIOChartType));
            }
        }

        public string[] PELVAVIOChartLegendPositions
        {
            get
            {
                return Enum.GetNames(typeof(PELVAVIOChartLegendPosition));
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Converts the selected chart-type text back to PELVAVIOChartType and sets the matching
        /// charting-library type on the embedded control. A type missing from the switch leaves the
        /// current type as it was. With no selection the method returns without change.
        /// </summary>
        public void UpdateChart()
        {
            if (cboChartType.SelectedValue == null)
            {
                return;
            }
            PELVAVIOChartType eType = PELVAVIOChart.GetPELVAVIOChartTypeFromString(cboChartType.SelectedValue.ToString());
            switch (eType)
            {
                case PELVAVIOChartType.VerticalBar:
                    PELVAVIOChartUserControl.ChartType = ChartTypes.VerticalBar;
                    break;
                case PELVAVIOChartType.HorizontalBar:
                    PELVAVIOChartUserControl.ChartType = ChartTypes.HorizontalBar;
                    break;
                case PELVAVIOChartType.Line:
                    PELVAVIOChartUserControl.ChartType = ChartTypes.Line;
                    break;
            }
        }

        /// <summary>
        /// Binding runs inside the embedded control; this panel only reacts to that control's
        /// events afterwards.
        /// </summary>
        public void FillandBindData(ELM.Common.Session session, string sQuery)
        {
            PELVAVIOChartUserControl.FillandBindData(session, sQuery);
        }
        /// <summary>
        /// Entry point of the worker thread. It reads the action chosen in m_eThreadAction before
        /// the thread started. The ShowError branch does anything only when m_oActionArgument holds
        /// an Exception.
        /// </summary>
        private void ThreadProcSafe()
        {
            switch (m_eThreadAction)
            {
                case ThreadAction.ShowFinishBound:
                    EnableCorrectComboBoxes();
                    break;
                case ThreadAction.ShowError:
                    if (m_oActionArgument is System.Exception)
                    {
                        System.Exception ex = (System.Exception)m_oActionArgument;
                        ShowError(ex);
                    }
                    break;
            }
        }
        /// <summary>
        /// Sets the action before starting the thread, because ThreadProcSafe reads it as soon as
        /// it runs. The thread is stored so CleanUpThreads can abort it. The UI work it reaches
        /// marshals itself back to the UI thread.
        /// </summary>
        private void PELVAVIOChartUserControl_OnFinishChartDataBound(object sender, int iColumnCount)
        {
            m_eThreadAction = ThreadAction.ShowFinishBound;
            m_thFinishedDataBind = new Thread(new ThreadStart(ThreadProcSafe));
            m_thFinishedDataBind.Start();
        }
        /// <summary>
        /// Does nothing and returns true until the control's window handle exists. Off the UI
        /// thread it re-runs itself through a synchronous Invoke. The invoked call's result is
        /// discarded, so the caller gets true unless Invoke itself throws. Any exception yields
        /// false.
        /// </summary>
        private bool DisableAllComboBoxes()
        {
            bool bReturn = true;
            try
            {
                if (this.IsHandleCreated)
                {
                    if (cboChartType.InvokeRequired ||
                        cboPosition.InvokeRequired ||
                        cboGroupBy.InvokeRequired ||
                        cboValue.InvokeRequired ||
                        cboPivot.InvokeRequired)
                    {
                        OnBoolCallBack d = new OnBoolCallBack(DisableAllComboBoxes);
                        base.Invoke(d);
                    }
                    else
                    {
                        if (cboChartType != null) { cboChartType.Enabled = false; }
                        if (cboPosition != null) { cboPosition.Enabled = false; }
                        if (cboGroupBy != null) { cboGroupBy.Enabled = false; }
                        if (cboValue != null) { cboValue.Enabled = false; }
                        if (cboPivot != null) { cboPivot.Enabled = false; }
                    }
                }
            }
            catch { bReturn = false; }
            return bReturn;
        }
        /// <summary>
        /// Leaves only the chart-type box enabled. DisableAllComboBoxes runs first and marshals
        /// itself if needed. Off the UI thread this method then re-invokes itself, which runs the
        /// disable step a second time on the UI thread before re-enabling the chart-type box.
        /// </summary>
        private bool DisableComboBoxesForError()
        {
            bool bReturn = true;
            try
            {
                bReturn = this.DisableAllComboBoxes();
                if (this.IsHandleCreated)
                {
                    if (cboChartType.InvokeRequired)
                    {
                        OnBoolCallBack d = new OnBoolCallBack(DisableComboBoxesForError);
                        base.Invoke(d);
                    }
                    else
                    {
                        if (cboChartType != null)
                        {
                            cboChartType.Enabled = true;
                        }
                    }
                }
            }
            catch { bReturn = false; }
            return bReturn;
        }

        /// <summary>
        /// Rebuilds the three column lists from the chart's current data columns and enables boxes
        /// by column count. It restores earlier selections where possible. It marshals itself to
        /// the UI thread like the other combo-box methods. Any exception is swallowed and reported
        /// as false.
        /// </summary>
        private bool EnableCorrectComboBoxes()
        {
            bool bReturn = true;
            try
            {

                if (this.IsHandleCreated)
                {
                    if (cboGroupBy.InvokeRequired ||
                        cboPivot.InvokeRequired ||
                        cboValue.InvokeRequired)
                    {
                        OnBoolCallBack d = new OnBoolCallBack(EnableCorrectComboBoxes);
                        base.Invoke(d);
                    }
                    else
                    {

                        // These flags are captured before the lists are cleared. Only a box that
                        // had no selection gets a default picked later, so an existing choice is
                        // not overwritten by the fallback logic.
                        bool bPivotSelectedIndexNeg1 = (cboPivot.SelectedIndex == -1);
                        bool bGroupBySelectedIndexNeg1 = (cboGroupBy.SelectedIndex == -1);
                        bool bValueSelectedIndexNeg1 = (cboValue.SelectedIndex == -1);

                        cboGroupBy.Items.Clear();
                        cboPivot.Items.Clear();
                        cboValue.Items.Clear();
                        if (Chart.PELVAVIODataSet.DataColumns != null)
                        {
                            foreach (DataColumn col in Chart.PELVAVIODataSet.DataColumns)
                            {
                                cboGroupBy.Items.Add(col.ColumnName.ToString());
                                cboPivot.Items.Add(col.ColumnName.ToString());
                                cboValue.Items.Add(col.ColumnName.ToString());
                            }
                        }
                        // Pivot and value may be left unused, so they get a "(None)" entry.
                        // Group-by always needs a real column, so it gets none.
                        cboPivot.Items.Add("(None)");
                        cboValue.Items.Add("(None)");
                        // With no columns, the error message goes to the embedded control's
                        // progress label, and the enabled state of the boxes is left unchanged.
                        if (Chart.PELVAVIODataSet.DataColumns == null || Chart.PELVAVIODataSet.DataColumns.Count < 1)
                        {
                            TNTREException ex = new TNTREException(PELVAVIOChart.s_NoErrorMessage);
                            ShowError(ex);
                        }
                        else if (Chart.PELVAVIODataSet.DataColumns.Count == 1)
                        {
                            cboChartType.Enabled = true;
                            cboPosition.Enabled = true;
                            cboGroupBy.Enabled = false;
                            cboPivot.Enabled = false;
                            cboValue.Enabled = false;
                        }
                        else if (Chart.PELVAVIODataSet.DataColumns.Count == 2)
                        {
                            cboChartType.Enabled = true;
                            cboPosition.Enabled = true;
                            cboGroupBy.Enabled = true;
                            cboPivot.Enabled = false;
                            cboValue.Enabled = false;
                        }
                        else if (Chart.PELVAVIODataSet.DataColumns.Count >= 3)
                        {
                            cboChartType.Enabled = true;
                            cboPosition.Enabled = true;
                            cboGroupBy.Enabled = true;
                            cboPivot.Enabled = true;
                            cboValue.Enabled = true;
                        }
                        // Syncs the chart-type box with the type the charting library is actually
                        // drawing, rather than with the previous selection.
                        string sChartType = PELVAVIOChart.GetPELVAVIOChartTypeFromValdezoChartType(Chart.ValdezoChart.Chart).ToString();
                        cboChartType.SelectedIndex = cboChartType.GetIndexofItemText(sChartType);

                        // The legend box is only filled when it has no choice yet. A hidden legend
                        // maps to NoLegend, otherwise to the chart's current side.
                        if (cboPosition.Enabled && cboPosition.SelectedIndex == -1)
                        {
                            if (!Chart.LegendVisible)
                            {
                                cboPosition.SelectedIndex = cboPosition.GetIndexofItemText(PELVAVIOChartLegendPosition.NoLegend.ToString());
                            }
                            else
                            {
                                cboPosition.SelectedIndex = cboPosition.GetIndexofItemText(Chart.LegendPosition.ToString());
                            }
                        }

                        if (cboGroupBy.Enabled)
                        {
                            if (bGroupBySelectedIndexNeg1)
                            {
                                // The saved group-by name is reused only if it is a real column.
                                // It is checked against the pivot list, whose column entries match
                                // group-by's, and "(None)" is excluded. Otherwise the first column
                                // is chosen. With Region, Sales and Year, a saved "Sales" is kept,
                                // while a saved "Month" falls back to Region.
                                if (Chart.GroupByColumnName != string.Empty && Chart.GroupByColumnName != "(None)" && cboPivot.Items.Contains(Chart.GroupByColumnName))
                                {
                                    cboGroupBy.SelectedIndex = cboGroupBy.GetIndexofItemText(Chart.GroupByColumnName);
                                }
                                else if (Chart.PELVAVIODataSet.DataColumns != null)
                                {
                                    cboGroupBy.SelectedIndex = cboGroupBy.GetIndexofItemText(Chart.PELVAVIODataSet.DataColumns[0].ColumnName);
                                }
                            }
                        }
                        if (cboPivot.Enabled)
                        {
                            if (bPivotSelectedIndexNeg1)
                            {
                                // A saved pivot column is reused if it still exists or is
                                // literally "(None)". Anything else, including an empty name,
                                // falls back to "(None)".
                                if ((Chart.PivotOnColumnName != string.Empty && cboPivot.Items.Contains(Chart.PivotOnColumnName)) || Chart.PivotOnColumnName == "(None)")
                                {

                                    cboPivot.SelectedIndex = cboPivot.GetIndexofItemText(Chart.PivotOnColumnName);
                                }
                                else
                                { 
                                    cboPivot.SelectedIndex = cboPivot.GetIndexofItemText("(None)");
                                }
                            }
                        }
                        if (cboValue.Enabled)
                        {
                            if (bValueSelectedIndexNeg1)
                            {
                                // Same rule as pivot: keep a saved value column that still exists
                                // or "(None)", and otherwise select "(None)".
                                if ((Chart.ValueColumnName != string.Empty && cboValue.Items.Contains(Chart.ValueColumnName)) ||  Chart.ValueColumnName == "(None)")
                                {
                                    cboValue.SelectedIndex = cboValue.GetIndexofItemText(Chart.ValueColumnName);
                                }
                                else
                                {
                                    cboValue.SelectedIndex = cboValue.GetIndexofItemText("(None)");
                                }
                            }
                        }

                    }
                }
            }
            catch { bReturn = false; }
            return bReturn;
        }

        /// <summary>
        /// Errors are shown as text on the embedded control's progress label rather than in a
        /// dialog.
        /// </summary>
        private void ShowError(System.Exception ex)
        {
            PELVAVIOChartUserControl.SetlblProgressToError(ex.Message);
        }
        #endregion
        /// <summary>
        /// Redraws the chart image so it follows the panel's new size.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            PELVAVIOChartUserControl.RefreshChartImage();
        }

        /// <summary>
        /// After an error, the lists are rebuilt from whatever columns the chart now holds; with
        /// none, the no-data message is shown.
        /// </summary>
        private void PELVAVIOChartUserControl_OnError(object sender, int iColumnCount)
        {
            EnableCorrectComboBoxes();
        }

        /// <summary>
        /// Showing the chart tab means data is ready, so the lists are rebuilt and enabled to match
        /// the columns.
        /// </summary>
        private void PELVAVIOChartUserControl_OnChartTabSelected(PELVAVIOChartUserControlTabs eTabSelected)
        {
            EnableCorrectComboBoxes();
        }

        /// <summary>
        /// While progress is shown, all choices are locked so settings cannot change mid-binding.
        /// </summary>
        private void PELVAVIOChartUserControl_OnProgressTabSelected(PELVAVIOChartUserControlTabs eTabSelected)
        {
            DisableAllComboBoxes();
        }

        /// <summary>
        /// Parses the trimmed item text back to the legend enum. For a side, it acts only when that
        /// side differs from Chart.LegendPosition, and then also makes the legend visible. NoLegend
        /// acts only when the legend is currently shown. The chart is redrawn only when something
        /// changed.
        /// </summary>
        private void cboPosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            PELVAVIOChartLegendPosition pos = (PELVAVIOChartLegendPosition)Enum.Parse(typeof(PELVAVIOChartLegendPosition), cboPosition.SelectedValue.ToString().Trim());
            bool bChanged = false;
            switch (pos) 
            {
                case PELVAVIOChartLegendPosition.Bottom:
                    if (Chart.LegendPosition != Position.Bottom)
                    {
                        Chart.LegendPosition = Position.Bottom;
                        Chart.LegendVisible = true;
                        bChanged = true;
                    }
                    break;
                case PELVAVIOChartLegendPosition.Left:
                    if (Chart.LegendPosition != Position.Left)
                    {
                        Chart.LegendPosition = Position.Left;
                        Chart.LegendVisible = true;
                        bChanged = true;
                    }
                    break;
                case PELVAVIOChartLegendPosition.Right:
                    if (Chart.LegendPosition != Position.Right)
                    {
                        Chart.LegendPosition = Position.Right;
                        Chart.LegendVisible = true;
                        bChanged = true;
                    }
                    break;
                case PELVAVIOChartLegendPosition.Top:
                    if (Chart.LegendPosition != Position.Top)
                    {
                        Chart.LegendPosition = Position.Top;
                        Chart.LegendVisible = true;
                        bChanged = true;
                    }
                    break;
                 case PELVAVIOChartLegendPosition.NoLegend:
                    if (Chart.LegendVisible)
                    {
                        Chart.LegendVisible = false;
                        bChanged = true;
                    }
                    break;
            }
            if(bChanged)
            {
                PELVAVIOChartUserControl.RefreshChartImage();
            }
        }

        /// <summary>
        /// Stores the item text as-is. Choosing "(None)" stores that literal, which
        /// EnableCorrectComboBoxes accepts when it rebuilds the list.
        /// </summary>
        private void cboValue_SelectedIndexChanged(object sender, EventArgs e)
        {
            Chart.ValueColumnName = cboValue.SelectedValue.ToString();
        }

        /// <summary>
        /// Stores the pivot column name, or the literal "(None)", on the shared chart.
        /// </summary>
        private void cboPivot_SelectedIndexChanged(object sender, EventArgs e)
        {
            Chart.PivotOnColumnName = cboPivot.SelectedValue.ToString();
        }

        /// <summary>
        /// Chart type goes through UpdateChart, which sets the embedded control's type instead of
        /// writing to Chart here.
        /// </summary>
        private void cboChartType_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateChart();
        }

        /// <summary>
        /// Stores the selected column name as the chart's group-by column.
        /// </summary>
        private void cboGroupBy_SelectedIndexChanged(object sender, EventArgs e)
        {
            Chart.GroupByColumnName = cboGroupBy.SelectedValue.ToString();
        }

        /// <summary>
        /// Copies the seven user-editable settings from this panel's chart onto the caller's chart.
        /// Only properties are assigned, so the caller's reference itself is not replaced.
        /// </summary>
        public void SetChartToChartSettings(ref PELVAVIOChart PELVAVIOChart)
        {
            PELVAVIOChart.ChartType = Chart.ChartType;
            PELVAVIOChart.LegendPosition = Chart.LegendPosition;
            PELVAVIOChart.LegendPositionValue = Chart.LegendPositionValue;
            PELVAVIOChart.LegendVisible = Chart.LegendVisible;
            PELVAVIOChart.PivotOnColumnName = Chart.PivotOnColumnName;
            PELVAVIOChart.GroupByColumnName = Chart.GroupByColumnName;
            PELVAVIOChart.ValueColumnName = Chart.ValueColumnName;
        }
        #region Variables
        private delegate void OnDataBindErrorCallBack(System.Exception ex);
        private delegate void OnFinishDataBindCallBack(string[] saStringArray);
        /// <summary>
        /// Exception handed to the worker thread for the ShowError action.
        /// </summary>
        private object m_oActionArgument = null;
        /// <summary>
        /// Chosen just before the worker thread starts, and read by ThreadProcSafe to decide what
        /// to do.
        /// </summary>
        private ThreadAction m_eThreadAction = ThreadAction.None;
        /// <summary>
        /// Held so CleanUpThreads can abort a run still in progress.
        /// </summary>
        private Thread m_thFinishedDataBind = null;
        #endregion

        #region Protected Methods
        /// <summary>
        /// On explicit disposal, this also disposes the embedded control's chart reached through
        /// the Chart property, along with the designer components.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (this.Chart != null)
                {
                    this.Chart.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Designer code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tablelayoumain;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.Label lblPivot;
        private System.Windows.Forms.Label lblChartType;
        private ELM.Wizards.PELVAVIOComboBox cboChartType;
        private System.Windows.Forms.Label lblGroupBy;
        private ELM.Wizards.PELVAVIOComboBox cboGroupBy;
        private ELM.Wizards.PELVAVIOComboBox cboPivot;
        /// <summary>
        /// The embedded chart control. It owns Chart, runs data binding and raises the tab and
        /// error events this panel handles.
        /// </summary>
        private PELVAVIOChartUserControl PELVAVIOChartUserControl;
        private System.Windows.Forms.Label lblLegendPosition;
        private System.Windows.Forms.Label lblValueColumn;
        private PELVAVIOComboBox cboValue;
        private PELVAVIOComboBox cboPosition;

 
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tablelayoumain = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.lblValueColumn = new System.Windows.Forms.Label();
            this.lblPivot = new System.Windows.Forms.Label();
            this.cboPivot = new ELM.Wizards.PELVAVIOComboBox();
            this.lblGroupBy = new System.Windows.Forms.Label();
            this.cboGroupBy = new ELM.Wizards.PELVAVIOComboBox();
            this.lblChartType = new System.Windows.Forms.Label();
            this.cboChartType = new ELM.Wizards.PELVAVIOComboBox();
            this.lblLegendPosition = new System.Windows.Forms.Label();
            this.cboValue = new ELM.Wizards.PELVAVIOComboBox();
            this.cboPosition = new ELM.Wizards.PELVAVIOComboBox();
            this.PELVAVIOChartUserControl = new PELVAVIOChartUserControl(this.components);
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tablelayoumain.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tablelayoumain
            // 
            this.tablelayoumain.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablelayoumain.ColumnCount = 2;
            this.tablelayoumain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tablelayoumain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 238F));
            this.tablelayoumain.Controls.Add(this.tableLayoutPanel4, 1, 0);
            this.tablelayoumain.Controls.Add(this.PELVAVIOChartUserControl, 0, 0);
            this.tablelayoumain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablelayoumain.Location = new System.Drawing.Point(0, 0);
            this.tablelayoumain.Name = "tablelayoumain";
            this.tablelayoumain.RowCount = 1;
            this.tablelayoumain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tablelayoumain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 269F));
            this.tablelayoumain.Size = new System.Drawing.Size(624, 254);
            this.tablelayoumain.TabIndex = 10;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Controls.Add(this.lblValueColumn, 0, 8);
            this.tableLayoutPanel4.Controls.Add(this.lblPivot, 0, 6);
            this.tableLayoutPanel4.Controls.Add(this.cboPivot, 0, 7);
            this.tableLayoutPanel4.Controls.Add(this.lblGroupBy, 0, 4);
            this.tableLayoutPanel4.Controls.Add(this.cboGroupBy, 0, 5);
            this.tableLayoutPanel4.Controls.Add(this.lblChartType, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.cboChartType, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.lblLegendPosition, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.cboValue, 0, 9);
            this.tableLayoutPanel4.Controls.Add(this.cboPosition, 0, 3);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(389, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 11;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 17F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 27F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(232, 248);
            this.tableLayoutPanel4.TabIndex = 3;
            // 
            // lblValueColumn
            // 
            this.lblValueColumn.AutoSize = true;
            this.lblValueColumn.Location = new System.Drawing.Point(3, 185);
            this.lblValueColumn.Name = "lblValueColumn";
            this.lblValueColumn.Size = new System.Drawing.Size(72, 13);
            this.lblValueColumn.TabIndex = 34;
            this.lblValueColumn.Text = "Value Column";
            // 
            // lblPivot
            // 
            this.lblPivot.AutoSize = true;
            this.lblPivot.Location = new System.Drawing.Point(3, 138);
            this.lblPivot.Name = "lblPivot";
            this.lblPivot.Size = new System.Drawing.Size(69, 13);
            this.lblPivot.TabIndex = 18;
            this.lblPivot.Text = "Pivot Column";
            // 
            // cboPivot
            // 
            this.cboPivot.Enabled = false;
            this.cboPivot.InputRequired = true;
            this.cboPivot.Location = new System.Drawing.Point(3, 160);
            this.cboPivot.Name = "cboPivot";
            this.cboPivot.ReadOnly = true;
            this.cboPivot.SelectedIndex = -1;
            this.cboPivot.SelectedText = "";
            this.cboPivot.SelectedValue = null;
            this.cboPivot.Size = new System.Drawing.Size(219, 20);
            this.cboPivot.TabIndex = 17;
            this.cboPivot.SelectedIndexChanged += new ELM.Wizards.PELVAVIOComboBox.PELVAVIOComboBoxEventHandler(this.cboPivot_SelectedIndexChanged);
            // 
            // lblGroupBy
            // 
            this.lblGroupBy.AutoSize = true;
            this.lblGroupBy.Location = new System.Drawing.Point(3, 91);
            this.lblGroupBy.Name = "lblGroupBy";
            this.lblGroupBy.Size = new System.Drawing.Size(89, 13);
            this.lblGroupBy.TabIndex = 16;
            this.lblGroupBy.Text = "Group By Column";
            // 
            // cboGroupBy
            // 
            this.cboGroupBy.InputRequired = true;
            this.cboGroupBy.Location = new System.Drawing.Point(3, 113);
            this.cboGroupBy.Name = "cboGroupBy";
            this.cboGroupBy.ReadOnly = true;
            this.cboGroupBy.SelectedIndex = -1;
            this.cboGroupBy.SelectedText = "";
            this.cboGroupBy.SelectedValue = null;
            this.cboGroupBy.Size = new System.Drawing.Size(219, 20);
            this.cboGroupBy.TabIndex = 19;
            this.cboGroupBy.SelectedIndexChanged += new ELM.Wizards.PELVAVIOComboBox.PELVAVIOComboBoxEventHandler(this.cboGroupBy_SelectedIndexChanged);
            // 
            // lblChartType
            // 
            this.lblChartType.AutoSize = true;
            this.lblChartType.Location = new System.Drawing.Point(3, 0);
            this.lblChartType.Name = "lblChartType";
            this.lblChartType.Size = new System.Drawing.Size(59, 13);
            this.lblChartType.TabIndex = 14;
            this.lblChartType.Text = "Chart Type";
            // 
            // cboChartType
            // 
            this.cboChartType.Enabled = false;
            this.cboChartType.InputRequired = true;
            this.cboChartType.Location = new System.Drawing.Point(3, 23);
            this.cboChartType.Name = "cboChartType";
            this.cboChartType.ReadOnly = true;
            this.cboChartType.SelectedIndex = -1;
            this.cboChartType.SelectedText = "";
            this.cboChartType.SelectedValue = null;
            this.cboChartType.Size = new System.Drawing.Size(219, 20);
            this.cboChartType.TabIndex = 15;
            this.cboChartType.SelectedIndexChanged += new ELM.Wizards.PELVAVIOComboBox.PELVAVIOComboBoxEventHandler(this.cboChartType_SelectedIndexChanged);
            // 
            // lblLegendPosition
            // 
            this.lblLegendPosition.AutoSize = true;
            this.lblLegendPosition.Location = new System.Drawing.Point(3, 47);
            this.lblLegendPosition.Name = "lblLegendPosition";
            this.lblLegendPosition.Size = new System.Drawing.Size(83, 13);
            this.lblLegendPosition.TabIndex = 32;
            this.lblLegendPosition.Text = "Legend Position";
            // 
            // cboValue
            // 
            this.cboValue.Enabled = false;
            this.cboValue.InputRequired = true;
            this.cboValue.Location = new System.Drawing.Point(3, 208);
            this.cboValue.Name = "cboValue";
            this.cboValue.ReadOnly = true;
            this.cboValue.SelectedIndex = -1;
            this.cboValue.SelectedText = "";
            this.cboValue.SelectedValue = null;
            this.cboValue.Size = new System.Drawing.Size(219, 20);
            this.cboValue.TabIndex = 18;
            this.cboValue.SelectedIndexChanged += new ELM.Wizards.PELVAVIOComboBox.PELVAVIOComboBoxEventHandler(this.cboValue_SelectedIndexChanged);
            // 
            // cboPosition
            // 
            this.cboPosition.Location = new System.Drawing.Point(3, 67);
            this.cboPosition.Name = "cboPosition";
            this.cboPosition.ReadOnly = false;
            this.cboPosition.SelectedIndex = -1;
            this.cboPosition.SelectedText = "";
            this.cboPosition.SelectedValue = null;
            this.cboPosition.Size = new System.Drawing.Size(219, 21);
            this.cboPosition.TabIndex = 35;
            this.cboPosition.SelectedIndexChanged += new ELM.Wizards.PELVAVIOComboBox.PELVAVIOComboBoxEventHandler(this.cboPosition_SelectedIndexChanged);
            // 
            // PELVAVIOChartUserControl
            // 
            this.PELVAVIOChartUserControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.PELVAVIOChartUserControl.Chart.ChartType = Valdezo.ChartTypes.VerticalBar;
            this.PELVAVIOChartUserControl.Chart.Height = 248;
            this.PELVAVIOChartUserControl.Chart.LegendPosition = Valdezo.Glib.Container.Layout.Position.Left;
            this.PELVAVIOChartUserControl.Chart.LegendPositionValue = 2;
            this.PELVAVIOChartUserControl.Chart.LegendVisible = false;
            this.PELVAVIOChartUserControl.Chart.Width = 380;
            this.PELVAVIOChartUserControl.Chart.XAxisLabel = "Axis Title";
            this.PELVAVIOChartUserControl.Chart.YAxisLabel = "Axis Title";
            this.PELVAVIOChartUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PELVAVIOChartUserControl.Location = new System.Drawing.Point(3, 3);
            this.PELVAVIOChartUserControl.Name = "PELVAVIOChartUserControl";
            this.PELVAVIOChartUserControl.Size = new System.Drawing.Size(380, 248);
            this.PELVAVIOChartUserControl.TabIndex = 4;
            this.PELVAVIOChartUserControl.OnProgressTabSelected += new PELVAVIOChartUserControl.PELVAVIOChartUserControlTabSelectedEventHandler(this.PELVAVIOChartUserControl_OnProgressTabSelected);
            this.PELVAVIOChartUserControl.OnChartTabSelected += new PELVAVIOChartUserControl.PELVAVIOChartUserControlTabSelectedEventHandler(this.PELVAVIOChartUserControl_OnChartTabSelected);
            this.PELVAVIOChartUserControl.OnError += new PELVAVIOChartUserControl.PELVAVIOChartUserControlEventHandler(this.PELVAVIOChartUserControl_OnError);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(37, 49);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "Group By";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(0, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 0;
            // 
            // PELVAVIOChartSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tablelayoumain);
            this.Name = "PELVAVIOChartSettings";
            this.Size = new System.Drawing.Size(624, 254);
            this.tablelayoumain.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
