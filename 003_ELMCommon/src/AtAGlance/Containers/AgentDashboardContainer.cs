/*
 * Builds an agent resource dashboard inside a hosted web browser by reading the agent's
 * "CpuPerformance" property as a PerfData XML document and turning chosen counters into bar chart
 * images and small HTML tables. RenderTable drives the whole process. It loads the XML once, then
 * asks CPUUtilization, DiskSpaceUsed, DiskKBSec and MemoryUtilization for img tags, and
 * SystemPerformance and NetworkPerformance for tables. All output goes into one shared
 * StringBuilder, which becomes the first cell of a single body row. Each chart helper calls
 * MakeChart, then SaveChartImageToFile, then ChartImageFileName, and the last two derive the same
 * cache key from the chart's hash code. The context menu part adds an "Agent Properties" item,
 * which is enabled per right-click and opens the agent's edit wizard.
 */
using System;

using CalbeNia.ELM;
using TNTAELib;
using System.Text;
using System.Web;
using System.Xml;
using System.Drawing;

using Valdezo;
using Valdezo.Glib.Axis;
using ELM.Resources;
using ELM.Common.HTML;

namespace ELM.Common.AtAGlance.Containers
{
    /// <summary>
    /// CAgentDashboardContainer
    /// </summary>
    public class AgentDashboardContainer : RowsetTable
    {
        // as retrieved from dump of <performObject "Config" and "Counter"
        public const int LOGICAL_DISK_OBJECT_INDEX = 236;
        public const int LOGICAL_DISK_BYTES_PER_SECOND_COUNTER_INDEX = 218;
        public const int LOGICAL_DISK_PCT_FREE_SPACE_COUNTER_INDEX = 408;
        public const int MEMORY_OBJECT_INDEX = 4;
        public const int MEMORY_AVAILABLE_MBYTES_COUNTER_INDEX = 1382;
        public const int MEMORY_CACHE_BYTES_COUNTER_INDEX = 818;
        public const int MEMORY_CACHE_BYTES_PEAK_COUNTER_INDEX = 820;
        public const int NETWORK_INTERFACE_OBJECT_INDEX = 510;
        public const int NETWORK_BYTES_TOTAL_PER_SECOND_COUNTER_INDEX = 388;
        public const int NETWORK_OUTPUT_QUEUE_LENGTH_COUNTER_INDEX = 544;
        public const int NETWORK_PACKETS_OUTBOUND_ERRORS_INDEX = 542;
        public const int NETWORK_PACKETS_PER_SECOND_COUNTER_INDEX = 400;
        public const int PROCESSOR_OBJECT_INDEX = 238;
        public const int PROCESS_PCT_PROCESSOR_TIME_COUNTER_INDEX = 6;
        public const int SYSTEM_OBJECT_INDEX = 2;
        public const int SYSTEM_PCT_REGISTRY_QUOTA_IN_USE_COUNTER_INDEX = 1350;
        public const int SYSTEM_PROCESSES_COUNTER_INDEX = 248;
        public const int SYSTEM_PROCESSOR_QUEUE_LENGTH_COUNTER_INDEX = 44;
        public const int SYSTEM_THREADS_COUNTER_INDEX = 250;
        public const int SYSTEM_UP_TIME_COUNTER_INDEX = 624;

        /// <summary>
        /// HTML object id handed to the RowsetTable base constructor.
        /// </summary>
        private const string sHTMLObjectID = "AgentDashboardContainer";

        /// <summary>
        /// Created in CreateRowsetTableMenu and left null until then; the context menu handler
        /// returns early while it is still null.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_pMenuAgentProperties = null;

        /// <summary>The ITNTAgent4 interface.</summary>
        public ITNTAgent4 m_pITNTAgent;

        #region Constructor/Destructor

        /// <summary>
        /// Create an instance of the <see cref="AgentDashboardContainer"/> object.
        /// </summary>
        /// <param name="session">The current <see cref="Session"/> associated with an open database.</param>
        /// <param name="pITNTAgent">A pointer to a valid PELVAVIO Agent object.</param>
        public AgentDashboardContainer(Session session, ITNTAgent4 pITNTAgent, System.Windows.Forms.WebBrowser browser)
            : base(session, browser, sHTMLObjectID)
        {
            // Title holds markup, so RenderTable emits it as the header line unchanged.
            Title = "<b>Agent Resource Utilization</b>";
            m_pITNTAgent = pITNTAgent;

            // Lets the properties item be enabled and renamed each time the context menu opens.
            OnContextMenu += new HtmlObject.HtmlObjectEvent(AgentLastReportContainer_OnContextMenu);
        }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Returns null. The dashboard content comes from the agent's CpuPerformance property in
        /// RenderTable, not from a query.
        /// </summary>
        public override string Query
        {
            get { return null; }
        }

        public override void RenderTable()
        {
            // Without a connected session nothing is rendered, not even the header or collapse
            // control.
            if (!Session.Connected)
                return;

            RenderLine(TableSectionType.Header, Title);
            System.Windows.Forms.HtmlElement elemRow = RenderLine(TableSectionType.Body, "");
            // The body row's first child cell receives the entire dashboard HTML, or an error
            // message.
            System.Windows.Forms.HtmlElement elemCol = elemRow.FirstChild;
            string strPerformanceXML = "";

            try
            {
                // A failure fetching the property is reported as an unresponsive agent, and the
                // method returns before RenderCollapseContoller runs.
                strPerformanceXML = (string)m_pITNTAgent.get_Properties("CpuPerformance");
            }
            catch
            {
                elemCol.InnerHtml = "<c><p><b>Agent is not responding.</b></p><c>";
                return;
            }

            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.LoadXml(strPerformanceXML);

                StringBuilder sb = new StringBuilder();
                // Lays out a grid: row one holds the CPU chart and the system table, row two holds
                // disk used and disk throughput, and row three holds memory followed by the
                // network tables. An empty string from a chart helper leaves its cell blank.
                sb.AppendFormat("<table width='100%' style='border: none;' ><tr><td style='text-align: center;'>{0}</td><td style='text-align: center;'>", CPUUtilization(xmlDoc));
                SystemPerformance(sb, xmlDoc);
                sb.AppendFormat("</td></tr>");
                // DiskSpaceUsed rewrites the free-space counter values in xmlDoc. DiskKBSec reads
                // a different counter id, so it is not affected by that rewrite.
                sb.AppendFormat("<tr><td style='text-align: center;'>{0}</td><td style='text-align: center;'>{1}</td></tr>", DiskSpaceUsed(xmlDoc), DiskKBSec(xmlDoc));
                sb.AppendFormat("<tr><td style='text-align: center;'>{0}</td><td style='text-align: center;'>", MemoryUtilization(xmlDoc));
                NetworkPerformance(sb, xmlDoc);
                sb.AppendFormat("</td></table>");

                elemCol.InnerHtml = sb.ToString();
            }
            catch (Exception ex)
            {
                // XML parse errors and missing attributes raised by the helpers end up here. The
                // raw XML is traced for diagnosis, and the HTML-encoded message and stack trace
                // replace the cell content.
                using (PELVAVIOTrace trace = new PELVAVIOTrace("ELM.Common.AgentDashboardContainer", "RenderTable"))
                {
                    trace.ErrorTrace(string.Format("XML: {0}", strPerformanceXML));
                    trace.TraceException(ex);
                }
                elemCol.InnerHtml = string.Format("<p><b>{0}</b></p><p><small>{1}</small></p>", HttpUtility.HtmlEncode(ex.Message), HttpUtility.HtmlEncode(ex.StackTrace).Replace("\r\n", "<br>"));
            }

            // Runs after both a successful render and a parse or chart error, but not after the
            // agent-not-responding return.
            this.RenderCollapseContoller();
        }

        #endregion

        #region Agent Performance stuff, that really should be a little more general.

        private string CPUUtilization(XmlDocument xmlDoc)
        {
            // Selects the processor-time counter from every processor instance, giving one bar per
            // instance, each labelled with its parent instance name by MakeChart.
            XmlNodeList cpuNodes = xmlDoc.SelectNodes(string.Format("/PerfData/object[@id='{0}']/instance/counter[@id='{1}']", PROCESSOR_OBJECT_INDEX, PROCESS_PCT_PROCESSOR_TIME_COUNTER_INDEX));
            if (cpuNodes.Count < 1)
                return "";

            int[] thresholds = new int[] { 75, 90 };
            // The "%" in the title makes MakeChart use a fixed 0–100 percent axis.
            ValdezoChartWeb chart = MakeChart(cpuNodes, thresholds, "% CPU Usage", "Processors", "");
            SaveChartImageToFile(chart);
            // The chart must be saved before its file name is used. Both steps derive the same
            // cache key from chart.GetHashCode().
            return string.Format("<img border=1 src='file://{0}' />", ChartImageFileName(chart));
        }

        private string MemoryUtilization(XmlDocument xmlDoc)
        {
            int[] arrayData = new int[3];
            string[] arrayNames = new string[3];

            // Only the first Memory instance is read. If the Memory object is absent, the memory
            // cell stays empty.
            XmlNode memoryObject = xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]", MEMORY_OBJECT_INDEX));
            if (memoryObject == null) return string.Empty;

            // A "." decimal separator makes parsing independent of the current culture's number
            // format.
            System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
            ni.NumberDecimalSeparator = ".";

            // Available MBytes is already in megabytes. If the counter node is missing,
            // SelectSingleNode returns null and the .Value access throws, which RenderTable's
            // catch reports.
            arrayData[0] = Convert.ToInt32(Convert.ToDouble(
                xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']/@value", MEMORY_OBJECT_INDEX, MEMORY_AVAILABLE_MBYTES_COUNTER_INDEX)).Value, ni));
            arrayNames[0] = "Avail MB";
            // Cache bytes are divided by 1024 twice to get megabytes, e.g. 104857600 becomes 100.0
            // and then 100.
            arrayData[1] = Convert.ToInt32(Convert.ToDouble(
                xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']/@value", MEMORY_OBJECT_INDEX, MEMORY_CACHE_BYTES_COUNTER_INDEX)).Value, ni) / 1024 / 1024);
            arrayNames[1] = "Cache MB";

            arrayData[2] = Convert.ToInt32(Convert.ToDouble(
                xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']/@value", MEMORY_OBJECT_INDEX, MEMORY_CACHE_BYTES_PEAK_COUNTER_INDEX)).Value, ni) / 1024 / 1024);
            arrayNames[2] = "Cache Peak";

            // The title has no "%", so the y-axis is scaled from the largest of the three values.
            ValdezoChartWeb chart = MakeChart(arrayData, arrayNames, null, "Memory Usage", "", "");
            SaveChartImageToFile(chart);
            return string.Format("<img border=1 src='file://{0}' />", ChartImageFileName(chart));
        }

        private string DiskSpaceUsed(XmlDocument xmlDoc)
        {
            // One node per logical disk instance, each holding the % Free Space counter.
            XmlNodeList diskNodes = xmlDoc.SelectNodes(string.Format("/PerfData/object[@id='{0}']/instance/counter[@id='{1}']", LOGICAL_DISK_OBJECT_INDEX, LOGICAL_DISK_PCT_FREE_SPACE_COUNTER_INDEX));
            if (diskNodes.Count < 1)
                return "";

            // convert the % free to % used
            System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
            ni.NumberDecimalSeparator = ".";
            for (int i = 0; i < diskNodes.Count; i++)
            {
                // Turns free percentage into used percentage, e.g. "37.6" rounds to 38 and gives
                // 62. Convert.ToInt32 rounds halves to even, so 36.5 gives 36. The new value is
                // written back into the node so the XmlNodeList overload of MakeChart charts used
                // space.
                int value = 100 - Convert.ToInt32(Convert.ToDouble(diskNodes[i].Attributes["value"].Value, ni));
                diskNodes[i].Attributes["value"].Value = value.ToString();
            }
            // The "%" in the title gives this chart the fixed 0–100 axis.
            int[] thresholds = new int[] { 80, 95 };
            ValdezoChartWeb chart = MakeChart(diskNodes, thresholds, "% Disk Space Used", "Logical Drives", "");
            SaveChartImageToFile(chart);
            return string.Format("<img border=1 src='file://{0}' />", ChartImageFileName(chart));
        }

        private string DiskKBSec(XmlDocument xmlDoc)
        {
            XmlNodeList diskNodes = xmlDoc.SelectNodes(string.Format("/PerfData/object[@id='{0}']/instance/counter[@id='{1}']", LOGICAL_DISK_OBJECT_INDEX, LOGICAL_DISK_BYTES_PER_SECOND_COUNTER_INDEX));
            if (diskNodes.Count < 1)
                return "";

            int[] thresholds = new int[0];
            // Arrays are sized to the matched disk instances so each drive gets one bar.
            int[] arrayData = new int[diskNodes.Count];
            string[] arrayNames = new string[diskNodes.Count];

            System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
            ni.NumberDecimalSeparator = ".";
            for (int i = 0; i < diskNodes.Count; i++)
            {
                // Bytes per second divided by 1024 gives KB per second, e.g. 5120.0 becomes 5.
                arrayData[i] = Convert.ToInt32(Convert.ToDouble(diskNodes[i].Attributes["value"].Value, ni) / 1024);
                // Bar label is the owning instance's name attribute.
                arrayNames[i] = diskNodes[i].ParentNode.Attributes["name"].Value;
            }
            ValdezoChartWeb chart = MakeChart(arrayData, arrayNames, thresholds, "Disk Transfer Rate (KB)", "Logical Drives", "Disk KB/sec");
            SaveChartImageToFile(chart);
            return string.Format("<img border=1 src='file://{0}' />", ChartImageFileName(chart));
        }

        private void SystemPerformance(StringBuilder sb, XmlDocument xmlDoc)
        {
            // get the nodes we are interested in
            XmlNode systemObject = xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]", SYSTEM_OBJECT_INDEX));
            // Without a System object no system table is written, and the first row's second cell
            // stays empty.
            if (systemObject == null) return;

            // Agent name is HTML-encoded before it goes into the table heading.
            sb.Append("<table class='listview'><tr><th colspan=2 style='text-align:left'><h1>" + HttpUtility.HtmlEncode(m_pITNTAgent.ItemName) + " System Performance</h1></th></tr>");

            XmlNode counter;
            counter = xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']", SYSTEM_OBJECT_INDEX, SYSTEM_UP_TIME_COUNTER_INDEX));
            // System time is displayed in seconds.  Let's format it as D H:M:S.
            if (counter != null)
            {

                //            498 (624) - System Up Time
                System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
                ni.NumberDecimalSeparator = ".";
                // The up-time value in seconds is turned into a TimeSpan, e.g. 93784 gives 1 day
                // 2:03:04, shown as "1 02:03:04".
                TimeSpan t = new TimeSpan(0, 0, Convert.ToInt32(Convert.ToDouble(counter.Attributes["value"].Value, ni)));
                // Uses the string-format overload so the row shows the formatted duration instead
                // of the raw number.
                DisplayPerformanceCounter(sb, counter.Attributes["name"].Value, "{0} {1:00}:{2:00}:{3:00} ", t.Days, t.Hours, t.Minutes, t.Seconds);
            }

            //            40 (44) - Processor Queue Length
            DisplayPerformanceCounter(sb, xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']", SYSTEM_OBJECT_INDEX, SYSTEM_PROCESSOR_QUEUE_LENGTH_COUNTER_INDEX)));
            //            1344 (1350) - % Registry Quota In Use
            DisplayPerformanceCounter(sb, xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']", SYSTEM_OBJECT_INDEX, SYSTEM_PCT_REGISTRY_QUOTA_IN_USE_COUNTER_INDEX)), true);
            //            244 (248) - Processes
            DisplayPerformanceCounter(sb, xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']", SYSTEM_OBJECT_INDEX, SYSTEM_PROCESSES_COUNTER_INDEX)));
            //            246 (250) - Threads
            DisplayPerformanceCounter(sb, xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]/counter[@id='{1}']", SYSTEM_OBJECT_INDEX, SYSTEM_THREADS_COUNTER_INDEX)));

            // Closes the table opened at the start of this method. The early return above happens
            // before that table is opened, so the open and close always pair up.
            sb.AppendFormat("</table>");
        }

        private void NetworkPerformance(StringBuilder sb, XmlDocument xmlDoc)
        {
            // Only checks that at least one network interface instance exists. The instances
            // themselves are selected on the next line.
            XmlNode networkInterfaceObject = xmlDoc.SelectSingleNode(string.Format("/PerfData/object[@id='{0}']/instance[1]", NETWORK_INTERFACE_OBJECT_INDEX));
            if (networkInterfaceObject == null) return;

            // Drops instances whose name contains "oopback" (case-sensitive), which matches both
            // "Loopback" and "loopback".
            XmlNodeList nics = xmlDoc.SelectNodes(string.Format("/PerfData/object[@id='{0}']/instance[not(contains(@name,'oopback'))]", NETWORK_INTERFACE_OBJECT_INDEX));
            for (int i = 0; i < nics.Count; i++)
            {
                // Each interface table ends with "</td><td>", opening a fresh cell. Odd indices
                // first close that cell and start a new row. With three interfaces, index 0 sits
                // beside the memory chart, then indices 1 and 2 share the next row.
                if (i % 2 > 0)
                    sb.Append("</td></tr><tr><td>");

                sb.Append("<table class='listview'><tr><th colspan=2 style='text-align:left'><h1>" + HttpUtility.HtmlEncode(m_pITNTAgent.ItemName) + " Network Interface</h1><p>" + HttpUtility.HtmlEncode(nics[i].Attributes["name"].Value) + "</p></th></tr>");
                //            294 (388) - Bytes Total/sec
                DisplayPerformanceCounter(sb, nics[i].SelectSingleNode(string.Format("counter[@id='{0}']", NETWORK_BYTES_TOTAL_PER_SECOND_COUNTER_INDEX)), true);
                //            306 (400) - Packets/sec
                DisplayPerformanceCounter(sb, nics[i].SelectSingleNode(string.Format("counter[@id='{0}']", NETWORK_PACKETS_PER_SECOND_COUNTER_INDEX)), true);
                //            448 (542) - Packets Outbound Errors
                DisplayPerformanceCounter(sb, nics[i].SelectSingleNode(string.Format("counter[@id='{0}']", NETWORK_PACKETS_OUTBOUND_ERRORS_INDEX)));
                //            450 (544) - Output Queue Length
                DisplayPerformanceCounter(sb, nics[i].SelectSingleNode(string.Format("counter[@id='{0}']", NETWORK_OUTPUT_QUEUE_LENGTH_COUNTER_INDEX)));

                sb.AppendFormat("</table>");
                // Leaves a cell open for the next interface or for the closing markup written by
                // RenderTable.
                sb.Append("</td><td>");
            }
        }
        private void DisplayPerformanceCounter(StringBuilder sb, XmlNode node)
        {
            // Counts without a fraction are shown with zero decimals.
            DisplayPerformanceCounter(sb, node, false);
        }
        private void DisplayPerformanceCounter(StringBuilder sb, XmlNode node, bool bDecimal)
        {
            // A missing counter node means no row is written for it.
            if (node == null)
                return;

            System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
            ni.NumberDecimalSeparator = ".";
            // The value is parsed before the digit count is set. NumberDecimalDigits only affects
            // the "F" output below, e.g. 1234.567 gives "1234.57" with bDecimal and "1235"
            // without.
            double d = Convert.ToDouble(node.Attributes["value"].Value, ni);
            if (bDecimal)
                ni.NumberDecimalDigits = 2;
            else
                ni.NumberDecimalDigits = 0;

            sb.AppendFormat("<tr><td>{0}</td><td align=right>{1}</td></tr>", HttpUtility.HtmlEncode(node.Attributes["name"].Value), d.ToString("F", ni));
        }
        private void DisplayPerformanceCounter(StringBuilder sb, string name, string format, params object[] args)
        {
            // The caller's format is applied first, and the result is HTML-encoded as a whole
            // before it goes into the value cell.
            string sFormat = string.Format(format, args);
            sb.AppendFormat("<tr><td>{0}</td><td align=right>{1}</td></tr>", HttpUtility.HtmlEncode(name), HttpUtility.HtmlEncode(sFormat));
        }

        private void SetChartTitle(ValdezoChartWeb chart, Color color)
        {
            // Once the label is DarkRed, neither color nor font is changed.
            if (chart.PrimaryLabel.ForeColor == Color.DarkRed)
                return; // leave the color alone if the alert is 'Critical'
                        // if the font has been overriden elsewhere, leave the format alone.
            if (chart.PrimaryLabel.Font == null && color != Color.DarkGreen)
                chart.PrimaryLabel.Font = new Font(chart.ChartStyle.Font.FontFamily, chart.ChartStyle.Font.Size, FontStyle.Bold);
            // Bold is applied only when no font is set and the color is not DarkGreen. The color
            // itself is applied in every case that reaches this line.
            chart.PrimaryLabel.ForeColor = color;
        }

        private ValdezoChartWeb MakeChart(XmlNodeList nodes, int[] thresholds, string title, string xaxis, string yaxis)
        {
            // Values are rounded to int and labels come from each counter's parent instance name,
            // so this overload is for counters under per-instance nodes.
            int[] arrayData = new int[nodes.Count];
            string[] arrayNames = new string[nodes.Count];

            System.Globalization.NumberFormatInfo ni = new System.Globalization.NumberFormatInfo();
            ni.NumberDecimalSeparator = ".";
            for (int i = 0; i < nodes.Count; i++)
            {
                arrayData[i] = Convert.ToInt32(Convert.ToDouble(nodes[i].Attributes["value"].Value, ni));
                arrayNames[i] = nodes[i].ParentNode.Attributes["name"].Value;
            }

            return MakeChart(arrayData, arrayNames, thresholds, title, xaxis, yaxis);
        }

        private ValdezoChartWeb MakeChart(int[] arrayData, string[] arrayNames, int[] thresholds, string title, string xaxis, string yaxis)
        {
            ValdezoChartWeb chartWeb = new ValdezoChartWeb();
            // The chart type is set first, so that CurrentChart below is the vertical group bar
            // chart that the cast expects.
            chartWeb.Chart = ChartTypes.VerticalBar;
            chartWeb.Height = 200;
            chartWeb.Width = 300;

            // Label text is the agent name followed by the title.
            chartWeb.PrimaryLabel.Text = m_pITNTAgent.ItemName + " " + title;
            chartWeb.PrimaryLabel.Visible = (title != null);

            chartWeb.RoundCorner.SetRoundFactor(false, true, false, true);
            chartWeb.View = ChartViews.View3D;

            chartWeb.ChartStyle.BarProperties.Cylinder = true;
            chartWeb.ChartStyle.BarProperties.BarSpacing = 10;

            chartWeb.DataLayout.DataSeriesInColumns = true;
            chartWeb.DataLayout.DataSeriesInRows = false;
            chartWeb.DataLayout.FirstColumnasLabel = false;
            chartWeb.DataLayout.FirstRowasLabel = false;

            chartWeb.YAxis.ScaleType = AxisScaleTypes.Unit;
            Valdezo.Charts.Bar.VerticalGroupBarChart chart = (Valdezo.Charts.Bar.VerticalGroupBarChart)chartWeb.CurrentChart;

            chartWeb.YAxis.TitleStyle.Text = yaxis;
            chartWeb.XAxis.TitleStyle.Text = xaxis;
            int min = 0;
            int max = 0;
            // A title containing "%" fixes the axis at 0–100 in steps of 20 and assumes every
            // value falls in that range.
            if (title.Contains("%"))
            {
                // Assume the values are within the scale defined below.
                max = 100;
                min = 0;
                chartWeb.YAxis.ScaleType = AxisScaleTypes.Percent;
                chartWeb.YAxis.Min = 0;
                chartWeb.YAxis.Max = 100;
                chartWeb.YAxis.StepScale = 20;
            }
            else
            {
                // Otherwise the axis max is the largest value, floored at 0 because max starts at
                // 0.
                for (int i = 0; i < arrayData.Length; i++)
                    if (arrayData[i] > max) max = arrayData[i];
                // Integer division gives about five steps, e.g. max 1234 gives step 246. For max
                // below 5 the step becomes 0 and is raised to 1 on the next lines.
                chartWeb.YAxis.StepScale = Convert.ToInt32(max / 5);
                if (chartWeb.YAxis.StepScale <= 0)
                    chartWeb.YAxis.StepScale = 1;
                // When every value is 0 or negative, the axis becomes 0 to 5 so the chart still
                // has a usable range.
                if (max <= 0)
                    max = Convert.ToInt32(5 * chartWeb.YAxis.StepScale);
                chartWeb.YAxis.Min = min;
                chartWeb.YAxis.Max = max;
            }

            // Value i is paired with label i, and the x-axis title is the single entry of the
            // second argument.
            Valdezo.Data.DataSet.AutoDataSet autoDataSet = new Valdezo.Data.DataSet.AutoDataSet(arrayNames, new string[] { xaxis }, arrayData);
            chartWeb.PrimaryLabel.Font = new Font(chartWeb.ChartStyle.Font.FontFamily, chartWeb.ChartStyle.Font.Size, FontStyle.Bold);
            chart.AlternateColors = false;
            // Together with AlternateColors being false, every bar takes the first palette color,
            // dark blue.
            chartWeb.ChartStyle.ColorPalette.Palettes[0] = Color.DarkBlue;
            chartWeb.PrimaryLabel.ForeColor = Color.DarkBlue;
            chartWeb.BindData(autoDataSet.GetValdezoDataSet());
            chartWeb.DescriptionUrl = "http://www.product.example";
            return chartWeb;
        }
        #endregion
        #region Contextmenu related stuff

        /// <summary>Create the <see cref="RowsetTable"/> ContextMenu.</summary>
        protected override void CreateRowsetTableMenu(object sender, EventArgs e)
        {
            // Starts disabled. The context menu handler enables it only when an agent with a name
            // is present.
            m_pMenuAgentProperties = new System.Windows.Forms.ToolStripMenuItem("Agent Properties", null, new EventHandler(OnAgentProperties));
            m_pMenuAgentProperties.Enabled = false;
            ContextMenuStrip.Items.Add(m_pMenuAgentProperties);
        }

        private void AgentLastReportContainer_OnContextMenu(object sender, mshtml.IHTMLEventObj e)
        {
            // The menu may not have been created yet when the context menu event fires.
            if (m_pMenuAgentProperties == null)
                return;

            // An agent with an empty name keeps the item disabled.
            if (m_pITNTAgent != null && m_pITNTAgent.ItemName.Length > 0)
            {
                m_pMenuAgentProperties.Enabled = true;
                m_pMenuAgentProperties.Text = m_pITNTAgent.ItemName + " Properties...";
            }
            else
                m_pMenuAgentProperties.Enabled = false;
        }

        /// <summary>Handle the Last Status builtin command.</summary>
        private void OnAgentProperties(object sender, EventArgs e)
        {
            try
            {
                // The agent is cast to ITNTItem and opened in the session's edit wizard. Any
                // exception is shown to the user instead of propagating.
                Session.DoWizardEditItem((TNTCMNLib.ITNTItem)m_pITNTAgent);
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        public string ChartImageFileName(ValdezoChartWeb chart)
        {
            // Rebuilds the cache item from the same hex hash-code key used by
            // SaveChartImageToFile, passing a null image, only to read the full path of the cached
            // file.
            Database.CacheManager.ImageCacheItem item = new ELM.Common.Database.CacheManager.ImageCacheItem(chart.GetHashCode().ToString("x"), null);
            return item.m_FileInfo.FullName;
        }
        public bool SaveChartImageToFile(ValdezoChartWeb chart)
        {
            try
            {
                // Locking on the Type object means all instances of this class render and cache
                // charts one at a time.
                lock (this.GetType())
                {
                    // Create, render, and save the chart image
                    Image image = chart.GetChart();
                    // The image is stored as PNG under the chart's hex hash code with the default
                    // cache lifetime, and that key is the one ChartImageFileName looks up.
                    Database.CacheManager.Add(chart.GetHashCode().ToString("x"), System.Drawing.Imaging.ImageFormat.Png, Database.CacheManager.DefaultCacheLife, image);
                }
            }
            catch (Exception ex)
            {
                using (PELVAVIOTrace trace = new PELVAVIOTrace("ELM.Common.AgentDashboardContainer", "SaveChartImageToFile"))
                {
                    trace.TraceException(ex);
                }
                // The failure is traced and reported as false. The chart helpers still emit an img
                // tag whatever this returns.
                return false;
            }
            return true;
        }
        #endregion
    }
}
