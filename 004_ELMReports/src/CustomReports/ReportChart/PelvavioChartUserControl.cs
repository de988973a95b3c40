/*
 * A Windows Forms control that shows a rendered chart image, with a progress page shown while data
 * is bound or an image is being built. FillandBindData builds a PELVAVIODataSet and fills it; when
 * the fill completes, the chart binds on a background worker, and the chart's begin and finish
 * events switch to the progress page and then start a render. RefreshChartImage renders on a new
 * thread and marshals the image back to the UI thread, which selects the chart page. Errors from
 * binding or rendering go through SetlblProgressToError: the first one only triggers a second
 * render, and the next one shows the error text and raises OnError. Render threads are kept in a
 * list so that CleanUpThreads and Dispose can abort any that are still running.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalbeNia.ELM;
using ELM.Common;
using ELM.Wizards;

namespace ELM.Reports.CustomReports.ReportChart
{
    public class PELVAVIOChartUserControl : UserControl
    {
        public delegate void PELVAVIOChartUserControlTabSelectedEventHandler(PELVAVIOChartUserControlTabs eTabSelected);
        /// <summary>
        /// The int carries a column count: the chart's begin and finish events pass the data set's
        /// count, while FillandBindData and OnError always pass 0.
        /// </summary>
        public delegate void PELVAVIOChartUserControlEventHandler(object sender, int iColumnCount);

        public event PELVAVIOChartUserControlTabSelectedEventHandler OnProgressTabSelected;
        public event PELVAVIOChartUserControlTabSelectedEventHandler OnChartTabSelected;
        /// <summary>
        /// Raised only by SetlblProgressToError, and at most once until the next chart bind begins,
        /// because m_bErrorOccurred latches it.
        /// </summary>
        public event PELVAVIOChartUserControlEventHandler OnError;
        public event PELVAVIOChartUserControlEventHandler OnBeginChartDataBind;
        public event PELVAVIOChartUserControlEventHandler OnFinishChartDataBound;

        private PELVAVIOChart m_pChart = new PELVAVIOChart();
        /// <summary>
        /// Arms a single retry: while true, a failure triggers another render instead of showing an
        /// error; a successful render sets it back to true.
        /// </summary>
        private bool m_bRefreshOnExcetpion = true;

        /// <summary>
        /// Controls are created before InitializeChart and the first render, because
        /// RefreshChartImage immediately shows the progress page and sizes the chart from this
        /// control.
        /// </summary>
        public PELVAVIOChartUserControl()
            : base()
        {
            this.InitializeComponent();
            this.InitializeChart();
            this.RefreshChartImage();
        }
        public PELVAVIOChartUserControl(IContainer container) : base()
        {
            // Adding the control to the container first lets that container dispose it along with
            // its other components.
            container.Add(this);
            this.InitializeComponent();
            this.InitializeChart();
            this.RefreshChartImage();
        }

        [
        Category("PELVAVIO Control Properties"),
        Description("This is the chart that fuels the control."),
        RefreshProperties(RefreshProperties.All),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public PELVAVIOChart Chart
        {
            get
            {
                return m_pChart;
            }
            set
            {
                // Only the seven settings below are copied into a fresh chart; the passed instance
                // is neither kept nor subscribed to, so later changes to it do not reach this
                // control.
                PELVAVIOChart pOldChart = m_pChart;
                m_pChart = new PELVAVIOChart();
                m_pChart.ChartType = value.ChartType;
                m_pChart.LegendPosition = value.LegendPosition;
                m_pChart.LegendPositionValue = value.LegendPositionValue;
                m_pChart.LegendVisible = value.LegendVisible;
                m_pChart.PivotOnColumnName = value.PivotOnColumnName;
                m_pChart.GroupByColumnName = value.GroupByColumnName;
                m_pChart.ValueColumnName = value.ValueColumnName;
                
                m_pChart.OnBeginChartDataBind += Chart_OnBeginChartDataBind;
                m_pChart.OnFinishChartDataBind += Chart_OnFinishChartDataBind;
                m_pChart.OnDataBindByWorkerError += Chart_OnDataBindByWorkerError;

                // The old chart is unsubscribed before it is stopped and disposed, so late events
                // from its worker no longer reach this control.
                if (pOldChart != null)
                {
                    pOldChart.OnBeginChartDataBind -= Chart_OnBeginChartDataBind;
                    pOldChart.OnFinishChartDataBind -= Chart_OnFinishChartDataBind;
                    pOldChart.OnDataBindByWorkerError -= Chart_OnDataBindByWorkerError;
                    pOldChart.CleanUpThreads();
                    pOldChart.Dispose();
                }
            }
        }

        [
        Category("PELVAVIO Control Properties"),
        Description("This is the chart that fuels the control."),
        RefreshProperties(RefreshProperties.All),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public Valdezo.ChartTypes ChartType
        {
            get
            {
                return m_pChart.ChartType;
            }
            set
            {
                // The comparison is taken before assignment; setting the same type again does not
                // rebind.
                bool bStartingChart = (m_pChart.ChartType != value);
                
                m_pChart.ChartType = value;

                
                if (bStartingChart)
                {
                    m_pChart.DataBindByBackGroundWorker();
                }
            }
        }

        private IContainer components;
        private PELVAVIOTabControl pelvavioTabControl1;
        private TabPage tabProgess;
        private TabPage tabChart;
        private TableLayoutPanel tableLayoutPanel1;
        private ProgressBar prgProgress;
        private PictureBox picChart;
        private Label lblProgress;

        /// <summary>
        /// Each call adds another set of handler subscriptions to the current chart, so every extra
        /// call makes each chart event run these handlers once more.
        /// </summary>
        public void InitializeChart()
        {
            if (this.Chart == null)
            {
                this.Chart = new PELVAVIOChart();
            }

            this.Chart.OnBeginChartDataBind += Chart_OnBeginChartDataBind;
            this.Chart.OnFinishChartDataBind += Chart_OnFinishChartDataBind;
            this.Chart.OnDataBindByWorkerError += Chart_OnDataBindByWorkerError;
        }

        private void Chart_OnDataBindByWorkerError(object sender, Exception ex)
        {
            SetlblProgressToError(ex.Message);
        }
        /// <summary>
        /// Clearing the latch lets a new bind show a fresh error and raise OnError again.
        /// </summary>
        private void Chart_OnBeginChartDataBind(object sender, int iDataSetColumnCount)
        {
            m_bErrorOccurred = false;
            this.ShowProgressBarTab();

            if (OnBeginChartDataBind != null)
            {
                this.OnBeginChartDataBind(sender, iDataSetColumnCount);
            }
        }
        /// <summary>
        /// Binding is done, but the chart page appears only once ShowChartTab's render thread has
        /// produced an image.
        /// </summary>
        private void Chart_OnFinishChartDataBind(object sender, int iDataSetColumnCount)
        {
            this.ShowChartTab();

            if (OnFinishChartDataBound != null)
            {
                this.OnFinishChartDataBound(sender, iDataSetColumnCount);
            }
        }

        /// <summary>
        /// Does nothing while an error is latched, so a resize does not overwrite the error text
        /// with a new render. Otherwise it shows the progress page, sizes the chart to this
        /// control, and starts a thread that renders at that size.
        /// </summary>
        public void RefreshChartImage()
        {
            if (m_bErrorOccurred)
            {
                return;
            }
            this.ShowProgressBarTab();
            Chart.Width = Width;
            Chart.Height = Height;
            m_thGetImageThread = new System.Threading.Thread(RefreshChartImageByThread);
            lock (m_lstImageThreads)
            {
                // Finished threads are dropped before the new one is added, so repeated resizes do
                // not grow the list without limit.
                m_lstImageThreads.RemoveAll(t => !t.IsAlive);
                m_lstImageThreads.Add(m_thGetImageThread);
            }
            m_thGetImageThread.Start();
        }
        /// <summary>
        /// The most recently started render thread, which CleanUpThreads aborts along with the
        /// list.
        /// </summary>
        System.Threading.Thread m_thGetImageThread;
        private readonly System.Collections.Generic.List<System.Threading.Thread> m_lstImageThreads = new System.Collections.Generic.List<System.Threading.Thread>();
        /// <summary>
        /// Runs on a render thread. lock(this) makes overlapping threads from quick resizes render
        /// one at a time rather than concurrently.
        /// </summary>
        private void RefreshChartImageByThread()
        {
            Image imgChart;
            lock (this)
            {
                try
                {
                    imgChart = this.Chart.ValdezoChart.GetChart();
                    this.ShowChartTabAfterWorkerCompletes(imgChart);
                    m_bRefreshOnExcetpion = true;
                }
                catch
                {
                    // With the retry flag set, this first failure only starts one more render. A
                    // second failure in a row shows this message.
                    this.SetlblProgressToError("Unable to create chart with the settings you have given. Please try different settings.");
                }
           }
        }

        /// <summary>
        /// Every size change starts a new render at the new width and height.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            this.RefreshChartImage();
        }

        private PELVAVIODataSet m_pPELVAVIODataSet;
        private bool m_bErrorOccurred = false;

        //Will return false if the sQuery is set to empty
        public bool FillandBindData(Session session, string sQuery)
        {
            if (sQuery == string.Empty)
            {
                return false;
            }
            this.m_pPELVAVIODataSet = new PELVAVIODataSet(session, sQuery,
                this.Chart.GroupByColumnName,
                this.Chart.PivotOnColumnName,
                this.Chart.ValueColumnName);
            this.m_pPELVAVIODataSet.OnFill_Complete += m_pPELVAVIODataSet_OnFill_Complete;
            this.m_pPELVAVIODataSet.Fill();
            this.ShowProgressBarTab();
            if (this.OnBeginChartDataBind != null)
            {
                this.OnBeginChartDataBind("FillandBindData", 0);
            }

            return true;
        }
        /// <summary>
        /// Hands the filled set to the chart's background worker, whose begin and finish events
        /// then drive the progress and chart pages.
        /// </summary>
        private void m_pPELVAVIODataSet_OnFill_Complete(PELVAVIODataSet PELVAVIODataSet)
        {
            this.Chart.DataBindByBackGroundWorker(PELVAVIODataSet);
        }

        /// <summary>
        /// Aborts the latest render thread and any tracked thread still alive, empties the list,
        /// and then asks the chart to stop its own threads.
        /// </summary>
        public void CleanUpThreads()
        {
            if (this.m_thGetImageThread != null)
            {
                if (this.m_thGetImageThread.IsAlive)
                {
                    this.m_thGetImageThread.Abort();
                }
            }
            lock (m_lstImageThreads)
            {
                foreach (System.Threading.Thread thImage in m_lstImageThreads)
                {
                    if (thImage.IsAlive)
                    {
                        thImage.Abort();
                    }
                }
                m_lstImageThreads.Clear();
            }
            if (this.Chart != null)
            {
                this.Chart.CleanUpThreads();
            }
        }
        
        /// <summary>
        /// Off the UI thread, it re-invokes itself through Invoke, and any Invoke failure is shown
        /// in a message box. Example: the first render fails, so the flag goes from true to false
        /// and a new render starts. If that also fails, the error is shown, the latch is set and
        /// OnError fires. Later renders then return early until a new bind begins.
        /// </summary>
        public void SetlblProgressToError(string sText)
        {
            if(this.lblProgress.InvokeRequired || this.prgProgress.InvokeRequired)
            {
                try
                {
                    OnSingleStringCallBack OnErrorCallBack = new OnSingleStringCallBack(SetlblProgressToError);
                    this.Invoke(OnErrorCallBack, new object[] { sText });
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                if (m_bRefreshOnExcetpion)
                {
                    m_bRefreshOnExcetpion = false;
                    this.RefreshChartImage();
                    return;
                }
                // ShowProgressBarTab resets the label to "Currently Binding Data", so the error
                // text must be set after it.
                this.ShowProgressBarTab();
                this.lblProgress.Text = "Error: " + sText;
                this.lblProgress.ForeColor = Color.Crimson;
                // A marquee speed of 0 stops the animation, leaving a still, empty bar under the
                // error.
                this.prgProgress.MarqueeAnimationSpeed = 0;
                this.prgProgress.Value = 0;
                if (!m_bErrorOccurred)
                {
                    m_bErrorOccurred = true;
                    if (OnError != null)
                    {
                        this.OnError(this, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Each control is null-checked, so a call before InitializeComponent has created them
        /// skips that control. Any exception is caught and reported as false.
        /// </summary>
        public bool ShowProgressBarTab()
        {
            bool bSuccess = false;
            try
            {
                if (this.OnProgressTabSelected != null)
                {
                    this.OnProgressTabSelected(PELVAVIOChartUserControlTabs.ProgressTab);
                }
                if (lblProgress != null)
                {
                    this.lblProgress.Text = "Currently Binding Data";
                    this.lblProgress.ForeColor = Color.Black;
                }
                if (pelvavioTabControl1 != null)
                {
                    this.pelvavioTabControl1.SelectedTab = this.tabProgess;
                }
                if (prgProgress != null)
                {
                    this.prgProgress.Visible = true;
                    this.prgProgress.Show();
                    this.prgProgress.Style = ProgressBarStyle.Marquee;
                    this.prgProgress.MarqueeAnimationSpeed = 300;
                    this.prgProgress.Value = 1;
                }
                bSuccess = true;
            }
            catch
            {
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Starts a render rather than switching pages; the chart page is selected in
        /// ShowChartTabAfterWorkerCompletes once the image exists.
        /// </summary>
        public void ShowChartTab()
        {
            this.RefreshChartImage();
        }

        /// <summary>
        /// Called from the render thread. It re-invokes itself synchronously on the UI thread,
        /// swaps in the new image, and disposes the old one only when it is a different instance,
        /// since the picture box no longer refers to it.
        /// </summary>
        private void ShowChartTabAfterWorkerCompletes(Image imgChart)
        {
            if (this.pelvavioTabControl1.InvokeRequired || this.prgProgress.InvokeRequired)
            {
                OnSingleImageCallBack ShowCallBack = new OnSingleImageCallBack(ShowChartTabAfterWorkerCompletes);
                this.Invoke(ShowCallBack, new object[] { imgChart });
                return;
            }
            

            Image imgOldChart = this.picChart.Image;
            this.picChart.Image = imgChart;
            if (imgOldChart != null && imgOldChart != imgChart)
            {
                imgOldChart.Dispose();
            }
            this.pelvavioTabControl1.SelectedTab = this.tabChart;
            this.prgProgress.MarqueeAnimationSpeed = 0;
            this.prgProgress.Value = 0;
            if (this.OnChartTabSelected != null)
            {
                this.OnChartTabSelected(PELVAVIOChartUserControlTabs.ChartTab);
            }
        }

        /// <summary>
        /// Threads are stopped before the chart is disposed, so no render thread keeps using a
        /// disposed chart.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.CleanUpThreads();

                if (this.components != null)
                {
                    this.components.Dispose();
                }
                if (this.Chart != null)
                {
                    this.Chart.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tabs are hidden, so pages change only in code. The progress page is a three-row table
        /// (30, 20 and 40 percent) with the label in row 0 and the bar in row 1, and the chart page
        /// is a picture box that fills it.
        /// </summary>
        private void InitializeComponent()
        {
            this.pelvavioTabControl1 = new ELM.Wizards.PELVAVIOTabControl();
            this.tabProgess = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.prgProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.tabChart = new System.Windows.Forms.TabPage();
            this.picChart = new System.Windows.Forms.PictureBox();
            this.pelvavioTabControl1.SuspendLayout();
            this.tabProgess.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tabChart.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picChart)).BeginInit();
            this.SuspendLayout();
            // 
            // pelvavioTabControl1
            // 
            this.pelvavioTabControl1.Controls.Add(this.tabProgess);
            this.pelvavioTabControl1.Controls.Add(this.tabChart);
            this.pelvavioTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pelvavioTabControl1.HideTabs = true;
            this.pelvavioTabControl1.Location = new System.Drawing.Point(0, 0);
            this.pelvavioTabControl1.Multiline = true;
            this.pelvavioTabControl1.Name = "pelvavioTabControl1";
            this.pelvavioTabControl1.SelectedIndex = 0;
            this.pelvavioTabControl1.Size = new System.Drawing.Size(210, 196);
            this.pelvavioTabControl1.TabIndex = 0;
            // 
            // tabProgess
            // 
            this.tabProgess.Controls.Add(this.tableLayoutPanel1);
            this.tabProgess.Location = new System.Drawing.Point(0, 0);
            this.tabProgess.Name = "tabProgess";
            this.tabProgess.Padding = new System.Windows.Forms.Padding(3);
            this.tabProgess.Size = new System.Drawing.Size(210, 196);
            this.tabProgess.TabIndex = 0;
            this.tabProgess.Text = "tabProgress";
            this.tabProgess.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Controls.Add(this.prgProgress, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.lblProgress, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(204, 190);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // prgProgress
            // 
            this.prgProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.prgProgress.Location = new System.Drawing.Point(3, 66);
            this.prgProgress.MaximumSize = new System.Drawing.Size(0, 23);
            this.prgProgress.Name = "prgProgress";
            this.prgProgress.Size = new System.Drawing.Size(198, 23);
            this.prgProgress.TabIndex = 0;
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.lblProgress.AutoSize = true;
            this.lblProgress.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProgress.Location = new System.Drawing.Point(35, 50);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(134, 13);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Text = "Currently Binding Data";
            // 
            // tabChart
            // 
            this.tabChart.Controls.Add(this.picChart);
            this.tabChart.Location = new System.Drawing.Point(0, 0);
            this.tabChart.Name = "tabChart";
            this.tabChart.Padding = new System.Windows.Forms.Padding(3);
            this.tabChart.Size = new System.Drawing.Size(210, 196);
            this.tabChart.TabIndex = 1;
            this.tabChart.Text = "tabPage2";
            this.tabChart.UseVisualStyleBackColor = true;
            // 
            // picChart
            // 
            this.picChart.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picChart.Location = new System.Drawing.Point(3, 3);
            this.picChart.Name = "picChart";
            this.picChart.Size = new System.Drawing.Size(204, 190);
            this.picChart.TabIndex = 0;
            this.picChart.TabStop = false;
            // 
            // PELVAVIOChartUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pelvavioTabControl1);
            this.Name = "PELVAVIOChartUserControl";
            this.Size = new System.Drawing.Size(210, 196);
            this.pelvavioTabControl1.ResumeLayout(false);
            this.tabProgess.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tabChart.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picChart)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Delegate types used to pass arguments through Control.Invoke when marshalling to the UI
        /// thread.
        /// </summary>
        private delegate void OnSingleStringCallBack(string sText);
        private delegate void OnSinglePELVAVIOChartCallBack(PELVAVIOChart pelvavioChart);

        private delegate void OnSingleImageCallBack(Image img);
    }
}
