/*
 * Shows an agent's system configuration report in the hosted browser, with a category drop-down, a
 * change legend, filtering by change kind and comparison against another agent's current or
 * historical configuration. The constructor loads the XSL template and the current report data
 * from the agent, and wires the filter, compare and options menus that the caller owns.
 * RenderTable rebuilds the body by transforming each Category node with the template and the
 * current filter string. Each non-empty result is registered in a section dictionary keyed by
 * dotted category name, which OnSelectCategory uses to show or hide divs. Filter handlers change
 * the filter string and re-render while keeping the chosen category. Compare menus fill in as they
 * open, and picking a date starts a query whose completion handler merges history, compares it
 * with the shown data and re-renders the result.
 */
using System;
using System.Xml;
using System.Xml.Xsl;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;

using System.IO;
using System.Text;
using System.Xml.XPath;
using System.Windows.Forms.Design;
using ELM.Common.HTML;
using ELM.Resources;
using CalbeNia.ELM;
using ELM.Common.Database;

namespace ELM.Common.AtAGlance.AgentConfiguration
{
    class SystemInformationContainer : ELM.Common.HTML.RowsetTable
    {
        #region Private variables.......................................................................
        /// <summary>
        /// Agent that supplies the template, the report data and the history through
        /// get_ConfigurationReportData.
        /// </summary>
        public TNTAELib.ITNTAgent4 m_pITNTAgent;
        /// <summary>
        /// Compiled once in the constructor and reused by every OutputCategory call.
        /// </summary>
        private XslCompiledTransform m_pxslt;
        /// <summary>
        /// The data currently shown. After a comparison it is replaced by the comparison's right
        /// side, and a filter reset reloads it from the agent.
        /// </summary>
        private XmlDocument m_pxmlData = new XmlDocument();
        private XmlDocument m_pxmlHistory;

        /// <summary>
        /// Maps the dotted category name shown in the drop-down to the div holding that category's
        /// table. It is recreated on every render.
        /// </summary>
        private Dictionary<string, HtmlElement> m_pSections;
        /// <summary>
        /// Stays null until the first render, and RenderTable treats null as the sign that the
        /// header row and Options link still have to be built.
        /// </summary>
        private HtmlElement m_pSelectCategory;
        /// <summary>
        /// Created once with no content. Later renders fill it with the legend or clear it.
        /// </summary>
        private HtmlElement m_pLegend;

        private ContextMenuStrip m_pOptionsMenu;

        private ToolStripMenuItem m_pfilterMenuItem;

        private ToolStripMenuItem m_pCompareMenu;
        /// <summary>
        /// Semicolon-terminated list of checked filter item texts, for example "Added;Changed;",
        /// passed to the template as chkFilter. An empty string means no filter.
        /// </summary>
        private string m_pchkFilter;
        /// <summary>
        /// Set by the filter reset so later renders clear the legend. It is set back to false only
        /// in the first-render branch of RenderTable.
        /// </summary>
        private bool m_bResetSelected; 
        #endregion Private variables

        /// <summary>
        /// The agent must answer ReportXslTemplate, ReportData and ReportHistory with well-formed
        /// XML, or Load and LoadXml throw here. The filter drop-down must have items at indexes 0,
        /// 2, 3, 4 and 6. Indexes 1 and 5 are left unwired.
        /// </summary>
        public SystemInformationContainer(
            SystemInformationAtAGlance parent,
            ToolStripMenuItem tsFilterMenuItem,
            ToolStripMenuItem tsCompareMenuItem,
            ContextMenuStrip msBrowserMenu)
            : base(parent.Session, parent.Browser)
        {
            m_pITNTAgent = parent.Agent;

            StringReader sr = new StringReader((string)m_pITNTAgent.get_ConfigurationReportData(
                "ReportXslTemplate", null));
            XmlReader xr = XmlReader.Create(sr);
            m_pxslt = new XslCompiledTransform();
            m_pxslt.Load(xr);

            m_pxmlData.LoadXml((string)m_pITNTAgent.get_ConfigurationReportData("ReportData", null));

            XmlDocument doc = new XmlDocument();
            doc.LoadXml((string)m_pITNTAgent.get_ConfigurationReportData("ReportHistory", null));

            m_pchkFilter = string.Empty;
            m_pxmlHistory = doc;

            // Filter menu items
            m_pfilterMenuItem = tsFilterMenuItem;
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[2]).Checked = false;//Added
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[3]).Checked = false;//Changed
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[4]).Checked = false;//Removed
            // Index 0 shares the specific handler. OnMenuFilterSpecific treats the text "All" as
            // clearing the other three checks.
            m_pfilterMenuItem.DropDownItems[0].Click += OnMenuFilterSpecific;
            m_pfilterMenuItem.DropDownItems[2].Click += OnMenuFilterSpecific;
            m_pfilterMenuItem.DropDownItems[3].Click += OnMenuFilterSpecific;
            m_pfilterMenuItem.DropDownItems[4].Click += OnMenuFilterSpecific;
            m_pfilterMenuItem.DropDownItems[6].Click += OnMenuFilterReset;

            //Compare Menu Items
            tsCompareMenuItem.DropDownOpening += CompareMenu_DropDownOpening;
            m_pCompareMenu = tsCompareMenuItem;

            // Options menu
            m_pOptionsMenu = msBrowserMenu;
            // Opens leftward, matching OnOptionMenu, which shows it 225 pixels left of the click.
            m_pOptionsMenu.DefaultDropDownDirection = ToolStripDropDownDirection.Left;
        }

        /// <summary>
        /// Builds the waiting banner shown while a comparison runs. {0} is the title, {1} the clock
        /// image, {2} the agent name and {3} the chosen date text.
        /// </summary>
        public static string GetComparingHtml(
            string sTitle,
            string sAgentName,
            string ItemName)
        {
            string html = @"<table class=listview style='margin:5 5 5 5;'>
                                    <thead>
                                        <tr>
                                            <td>
                                                <b>{0}</b>
                                                <br>
                                            </td>
                                        </tr>
                                    </thead>
                                        <tr>
                                            <td>
                                                <img height=30 width=30 style='float:left' border=0 src='{1}'>
                                                <small>Comparing {2}, {3}, please wait...</small>
                                            </td>
                                        </tr>
                                </table>";

            return string.Format(html, sTitle,
                HtmlObject.ImageLocationClock_3,
                sAgentName,
                ItemName);
        }

        /// <summary>
        /// Uses the same CSS classes, Added, Changed and Deleted, that OutputCategory searches for
        /// in the transformed output when it bolds a category.
        /// </summary>
        public static string GetLegendHtml()
        {
            return @"<table style='margin:4 10 0 1;' border='1' cellpadding='3' cellspacing='0'> 
  <tr> 
      <td align='center'> 
          <small>Legend</small>&nbsp; 
      </td>   
      <td class='Added' align='center'> 
          <small>Added</small> 
      </td> 
      <td class='Changed' align='center'> 
          <small>Changed</small> 
      </td> 
       <td class='Deleted' align='center'> 
          <small>Removed</small> 
      </td> 
  </tr> 
 </table> 
";
        }

        /// <summary>
        /// Shown by RenderTable when the data contains a Category named "No Information Available".
        /// </summary>
        public static string GetNoConfigInfoAvailableHtml()
        {
            string part = @"
        <b>No configuration information available.</b> 
        </br> 
            Please assign a Windows Configuration Monitor 
            to this agent if you haven't already done so and 
            allow some time for the Monitor to run. 
";

            return HtmlObject.GetMessageTableHtml(part);
        }

        //*******************************Event Handlers*******************************
        protected override void CreateRowsetTableMenu(object sender, EventArgs e) { }

        //*******************************Build Html*******************************
        public override void RenderTable()
        {
            // Draws from m_pxmlData, which is the agent's report or, after a comparison, the
            // comparison result.
            RenderTable(m_pxmlData);
        }

        /// <summary>
        /// Called on first display, after every filter change and after a comparison. Each call
        /// removes the body and rebuilds the select list, the section dictionary and one div per
        /// non-empty category. The header row and Options link are built only while
        /// m_pSelectCategory is still null. The Added, Changed and Removed filter items are
        /// disabled on that first call and enabled on every later one.
        /// </summary>
        public void RenderTable(XmlNode rootNode)
        {
            // The XPath searches the whole document, so the marker category is found at any depth.
            var bNoInfoAvailable =
                (rootNode.SelectSingleNode("//Category[@name='No Information Available']") != null);

            HtmlElement hdiv = null;
            if (bNoInfoAvailable)
            {
                // Rendering continues after the message. The header, legend and select are still
                // created, but they are not attached to the page.
                RenderDiv(GetNoConfigInfoAvailableHtml());
            }

            // Append options table in header.
            if (m_pSelectCategory == null)
            {
                m_bResetSelected = false;

                HtmlElement hHeaderRow = null;

                if (bNoInfoAvailable == false)
                {
                    // The timestamp and the Options link both go into the first child of this
                    // header line.
                    hHeaderRow = RenderLine(HtmlObject.TableSectionType.Header, @"Configuration on&nbsp;").FirstChild;

                    hHeaderRow.SetAttribute("nowrap", "");
                }

                // Add local time written result to header row then select options button.
                string compareTime = GetLocalTimeFileWrittenAsString(rootNode);

                if (hHeaderRow != null)
                {
                    // Appends the formatted local time after a space. When neither date attribute
                    // exists, only a trailing space is added.
                    hHeaderRow.InnerHtml += (" " + compareTime);
                }

                // Add Options button.
                HtmlElement options = CreateElement("a");

                if (bNoInfoAvailable == false)
                {
                    // AfterBegin makes the link the first child, and its right float places it at
                    // the far side of the header.
                    hHeaderRow.InsertAdjacentElement(HtmlElementInsertionOrientation.AfterBegin, options);
                }

                PELVAVIOElement(options).Style.margin = "4 10 4 10;";
                PELVAVIOElement(options).Style.styleFloat = "right";
                options.SetAttribute("href", "#");
                options.InnerText = "Options";
                options.AttachEventHandler("onclick", new EventHandler(OnOptionMenu));

                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[2]).Enabled = false;
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[3]).Enabled = false;
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[4]).Enabled = false;
            }
            else
            {
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[2]).Enabled = true;
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[3]).Enabled = true;
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[4]).Enabled = true;
            }

            // Append Legend area to container 
            if (m_pLegend == null)
            {
                // No legend HTML is set here, so the first display shows an empty legend area.
                // Later renders fill it in.
                m_pLegend = CreateElement("div");
                PELVAVIOElement(m_pLegend).Style.margin = "10 10 10 10;";

                if (bNoInfoAvailable == false)
                {
                    HtmlContainer.AppendChild(m_pLegend);
                }
            }
            else if (m_pSelectCategory != null)
            {
                if (m_bResetSelected)
                {
                    // After a filter reset the legend stays empty on every later render.
                    m_pLegend.InnerHtml = "";
                }
                else
                {
                    m_pLegend.InnerHtml = GetLegendHtml();
                }
            }

            // Remove all sections below the header (including the scroll section)
            HtmlObject.Remove(GetTableSection(HtmlObject.TableSectionType.Body));

            // Append body table - render first table then append all others, this way the category.
            // drop-down list can used to select tables.
            var linebody = RenderLine(HtmlObject.TableSectionType.Body, "");

            // Shows the category tables at half size.
            linebody.FirstChild.SetAttribute("style", "zoom:50%;");

            // Both the select element and every category div are appended to this element.
            hdiv = linebody.FirstChild;

            // Category menu (to left of header).
            m_pSelectCategory = CreateElement("select");

            // "All" is always option 0. OnSelectCategory compares option text with "all" to show
            // every section.
            var hAll = CreateElement("option");
            hAll.SetAttribute("selected", "true");
            hAll.InnerText = "All";
            m_pSelectCategory.AppendChild(hAll); // Start with "All"

            if (bNoInfoAvailable == false)
            {
                hdiv.AppendChild(m_pSelectCategory);
            }

            m_pSelectCategory.AttachEventHandler("onchange", new EventHandler(OnSelectCategory));

            // A fresh dictionary drops references to divs that went away with the removed body.
            m_pSections = new Dictionary<string, HtmlElement>();
            var nodesCategory = rootNode.SelectNodes("*/Category");

            // With exactly one top-level category the filter string is cleared before
            // transforming, whatever the menu checks show.
            if (nodesCategory.Count == 1)
            {
                m_pchkFilter = string.Empty;
            }

            foreach (XmlNode item in nodesCategory)
            {
                // Every category, nested ones included, is appended flat to the same element in
                // document order.
                OutputCategory(hdiv, item);
            }
        }

        private string GetLocalTimeFileWrittenAsString(XmlNode rootNode)
        {
            XmlNode attrLocalDate = rootNode.SelectSingleNode(@"/*/@localDate");
            string compareTime = string.Empty;

            if (attrLocalDate != null)
            {
                compareTime = attrLocalDate.Value;
            }

            if (compareTime.Length == 0)
            {
                attrLocalDate = rootNode.SelectSingleNode(@"/*/@utcDate");

                if (attrLocalDate != null)
                {
                    compareTime = attrLocalDate.Value;
                }
            }

            // Format and add to header
            if (compareTime.Length > 0)
            {
                // Invariant parsing keeps the result independent of the user's locale. Text
                // without an offset parses as an unspecified kind, and ToLocalTime treats that as
                // UTC.
                DateTime CreateTime = DateTime.Parse(compareTime, DateTimeFormatInfo.InvariantInfo).ToLocalTime();
                compareTime = CreateTime.ToString("u", DateTimeFormatInfo.InvariantInfo);
                // The "u" pattern ends in "Z". Dropping the last character leaves "yyyy-MM-dd
                // HH:mm:ss" in local time, which the compare menu also sorts by string.
                compareTime = compareTime.Remove(compareTime.Length - 1);
            }

            return compareTime;
        }

        /// <summary>
        /// Transforms one Category node with the shared template. The result is kept only if it
        /// contains a table row, and a kept result yields a div, an option and a dictionary entry.
        /// Named subcategories are then visited, even when the parent produced nothing.
        /// </summary>
        private void OutputCategory(HtmlElement parent, XmlNode item)
        {
            StringBuilder html = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();
            xmlSettings.ConformanceLevel = ConformanceLevel.Auto;

            XmlWriter writer = XmlWriter.Create(html, xmlSettings);

            //*********Append in data writing process*************
            XsltArgumentList param = new XsltArgumentList();
            // Parameters are in the empty namespace. "False" stops the template handling
            // subcategories itself, because the loop below visits them.
            param.AddParam("recursiveCategories", "", "False");
            param.AddParam("chkFilter", "", m_pchkFilter);  //argument for filtering
            
            // The transform's output depends on m_pchkFilter, so a filter can leave a category
            // with no rows.
            m_pxslt.Transform(item, param, writer);

            string sData = html.ToString();
            // A category with no rows gets neither an option nor a section, so it cannot be chosen
            // in the drop-down.
            if (sData.IndexOf("<tr") > -1)
            {
                // Output this category and add it to the section and the drop-down list.
                var hdiv = CreateElement("div");
                hdiv.InnerHtml = sData;
                parent.AppendChild(hdiv);
                var hOption = CreateElement("option");
                hOption.InnerText = NodeName(item);
                m_pSelectCategory.AppendChild(hOption);

                // Bolds the option when the output contains any change class. For example, a
                // section with one "Changed" row is bold even if the rest are unchanged.
                if ((sData.IndexOf("class=\"Deleted\"") > -1) ||
                    (sData.IndexOf("class=\"Changed\"") > -1) ||
                    (sData.IndexOf("class=\"Added\"") > -1))
                {
                    hOption.SetAttribute("style", "font-weight:bold;");
                }

                // Two categories with the same dotted name both get options, but the later div
                // replaces the earlier one in the dictionary.
                m_pSections[hOption.InnerText] = hdiv;
            }

            // Recursively check for nested subcategory nodes.
            foreach (var child in item.SelectNodes("Category[@name]"))
            {
                OutputCategory(parent, child as XmlNode);
            }
        }

        /// <summary>
        /// Joins names up the chain of named ancestors. For example, Category "Hardware" holding
        /// Category "Disk" gives "Hardware.Disk". The walk stops at the first parent without a name
        /// attribute.
        /// </summary>
        private string NodeName(XmlNode item)
        {
            if ((item.ParentNode == null)
                || (item.ParentNode.Attributes["name"] == null))
            {
                return (item.Attributes["name"].Value);
            }

            // Prepend the parent names for sub-categories.
            return (NodeName(item.ParentNode)
                + @"." + item.Attributes["name"].Value);
        }

        /// <summary>
        /// Runs as the select's onchange handler. ApplyFilter and CompareAgent_Thread also call it
        /// directly with nulls after re-rendering, so it relies only on the select's state. When a
        /// browser event is present, its bubbling and default action are cancelled. Every section
        /// is hidden first, and then either all of them or the selected one is shown again.
        /// </summary>
        protected void OnSelectCategory(Object Target, EventArgs e)
        {
            if (Window.@event != null)
            {
                Window.@event.cancelBubble = true;
                Window.@event.returnValue = false;
            }

            // Hide all sections.
            foreach (var section in this.m_pSections)
            {
                PELVAVIOElement(section.Value).Style.display = "none";
            }

            // The choice is found through the options' selected attribute, not through the event.
            var s = GetSelection(m_pSelectCategory);
            if (s != null)
            {
                var item = s.InnerText;
                if (item.ToLower() == @"all")
                {
                    // Display all sections.
                    foreach (var section in this.m_pSections)
                    {
                        PELVAVIOElement(section.Value).Style.display = "inline";
                    }

                    return; // Ignore the rest.
                }

                // Display this section with all parents and the table footer.
                PELVAVIOElement(m_pSections[item]).Style.display = "inline";
                // Makes the chosen section's div ancestors visible as well, walking up until a
                // non-div element or the top.
                var p = m_pSections[item].Parent;
                while ((p != null)
                    && (p.TagName.ToLower() == @"div"))
                {
                    PELVAVIOElement(p).Style.display = "inline";
                    p = p.Parent;
                }
            }
        }

        /// <summary>
        /// Returns the first child option whose selected attribute converts to true, or null when
        /// none does.
        /// </summary>
        HtmlElement GetSelection(HtmlElement selectField)
        {
            foreach (HtmlElement o in selectField.Children)
            {
                if (Convert.ToBoolean(o.GetAttribute("selected")))
                {
                    return o;
                }
            }

            return null;
        }

        protected void OnOptionMenu(Object Target, EventArgs e)
        {
            // Only reacts to a real browser click. The screen coordinates come from the event, so
            // a direct call does nothing.
            if (Window.@event == null || Window.@event.srcElement == null)
            {
                return;
            }

            Window.@event.cancelBubble = true;
            Window.@event.returnValue = false;

            if (m_pOptionsMenu != null)
            {
                // Opens the menu 225 pixels left of the click, matching the leftward drop
                // direction set in the constructor.
                m_pOptionsMenu.Show(Window.@event.screenX - 225, Window.@event.screenY);
            }
        }

        /// <summary>
        /// Drops the filter and any comparison. It clears the filter string, marks the reset for
        /// the legend, strips the extra header rows, reloads the agent's own data and re-renders
        /// through ApplyFilter.
        /// </summary>
        private void OnMenuFilterReset(Object sender, EventArgs e)
        {
            m_pchkFilter = string.Empty;
            m_bResetSelected = true;

            HtmlElement hHeader = GetTableSection(HtmlObject.TableSectionType.Header);

            // Remove all sections except the first.
            while (hHeader.Children.Count > 1)
            {
                // Removes every header row after the first, such as the "Compared to" lines that
                // CompareAgent_Thread adds.
                HtmlObject.Remove(hHeader.Children[1]);
            }

            var sTxml = (string)m_pITNTAgent.get_ConfigurationReportData("ReportData", null);
            // Replaces any comparison result with the agent's current report.
            m_pxmlData.LoadXml(sTxml);

            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[2]).Checked = false;
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[3]).Checked = false;
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[4]).Checked = false;

            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[2]).Enabled = false;
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[3]).Enabled = false;
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[4]).Enabled = false;

            ApplyFilter();

        }

        // Filter Diff
        private void OnMenuFilterSpecific(object sender, EventArgs e)
        {
            // Toggles the clicked item's text in the filter string. Starting empty, clicking Added
            // gives "Added;", then Changed gives "Added;Changed;", and Added again gives
            // "Changed;".
            var item = (ToolStripMenuItem)sender;

            if (item.Checked == true)
            {
                m_pchkFilter = m_pchkFilter.Replace(item.Text + @";", "");
                item.Checked = false;
            }
            else
            {
                m_pchkFilter = m_pchkFilter + item.Text + @";";
                item.Checked = true;
            }

            // Choosing All unchecks the three change filters. The check below then leaves All
            // checked and the filter empty.
            if (item.Text == @"All")
            {
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[2]).Checked = false;
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[3]).Checked = false;
                ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[4]).Checked = false;
            }

            // If Added, Changed and Removed are all unchecked - check All
            ((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[0]).Checked = (

                !((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[2]).Checked &&
                !((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[3]).Checked &&
                !((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[4]).Checked);

            // Check All and reset filter string
            if (((ToolStripMenuItem)m_pfilterMenuItem.DropDownItems[0]).Checked)
            {
                // With only All checked, any "All;" or leftover entries are discarded, so the
                // template gets an empty chkFilter.
                m_pchkFilter = string.Empty;
            }

            ApplyFilter();
        }

        /// <summary>
        /// Re-renders while keeping the chosen drop-down position. RenderTable creates a new select
        /// that starts at "All", so the old selectedIndex is saved first and then restored. The
        /// index is a position, so if filtering changes which categories have rows, the same index
        /// can point at a different category.
        /// </summary>
        private void ApplyFilter()
        {
            string iIndex = m_pSelectCategory.GetAttribute("selectedIndex");

            RenderTable(m_pxmlData);

            m_pSelectCategory.SetAttribute("selectedIndex", iIndex);
            // Reapplies section visibility for the restored index.
            OnSelectCategory(null, null);
        }

        /// <summary>
        /// Rebuilds the top compare level every time it opens. "All Agents" is tagged with a
        /// string, and each non-empty agent category is tagged with its collection. Their agent
        /// lists are built only when they open.
        /// </summary>
        private void CompareMenu_DropDownOpening(object sender, EventArgs e)
        {
            if (m_pCompareMenu.DropDownItems.Count > 0)
            {
                m_pCompareMenu.DropDownItems.Clear();
            }

            ToolStripMenuItem allAgents = new ToolStripMenuItem("All Agents");
            allAgents.Tag = "All Agents";
            allAgents.DropDownOpening += CompareMenu_CategoryOpening;

            m_pCompareMenu.DropDownItems.Add(allAgents);

            // Categories with no agents are skipped, so they never appear.
            foreach (TNTAELib.ITNTAgentCollection category in (TNTCMNLib.ITNTItemCollection)this.Session.ITNTSession.AgentCategoryCollection)
            {
                if (category.Count == 0)
                {
                    continue;
                }

                ToolStripMenuItem menuItem = new ToolStripMenuItem(category.ItemName);
                menuItem.Tag = category;

                menuItem.DropDownOpening += CompareMenu_CategoryOpening;

                m_pCompareMenu.DropDownItems.Add(menuItem);
            }
        }

        // Create sub tools menu items for the next menu level
        void CompareMenu_CategoryOpening(object sender, EventArgs e)
        {
            // Builds an entry's agent list the first time it opens. A string tag marks "All
            // Agents", which lists the whole session collection; a collection tag lists only that
            // category.
            var menuItem = (ToolStripMenuItem)sender;

            // Exit if menu sub directors are is already made
            if (menuItem.DropDownItems.Count > 0)
            {
                return;
            }

            // Determine agent class and create agent list
            if (menuItem.Tag is string)
            {
                foreach (TNTAELib.ITNTAgent4 agent in (TNTCMNLib.ITNTItemCollection)this.Session.ITNTSession.AgentCollection)
                {
                    // Skips agents of the monitor, activity, dataview and availability classes,
                    // and any agent whose ReportData is empty. Each remaining agent is asked for
                    // its ReportData while the menu opens.
                    if ((agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_MONITOR_AGENT) ||
                        (agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_ACTIVITY_AGENT) ||
                        (agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_DATAVIEW_AGENT) ||
                        (agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_AVAILABILITY_AGENT) ||
                        ((string)agent.get_ConfigurationReportData("ReportData", null) == string.Empty)) 
                    {
                        continue;
                    }
                    ToolStripMenuItem agentItem = new ToolStripMenuItem(agent.ItemName);
                    agentItem.Tag = agent;
                    //add all agents to the menu
                    agentItem.DropDownOpening += CompareAgent_Opening;
                    menuItem.DropDownItems.Add(agentItem);
                }
            }
            else
            {
                var agents = (TNTAELib.ITNTAgentCollection)menuItem.Tag;
                // add new agents to menu
                foreach (TNTAELib.ITNTAgent4 agent in agents)
                {
                    if ((agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_MONITOR_AGENT) ||
                        (agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_ACTIVITY_AGENT) ||
                        (agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_DATAVIEW_AGENT) ||
                        (agent.Class == TNTAELib.PELVAVIOClassEnum.TNTCLASS_AVAILABILITY_AGENT) ||
                        ((string)agent.get_ConfigurationReportData("ReportData", null) == string.Empty))
                    {
                        continue;
                    }

                    var compare = new ToolStripMenuItem(agent.ItemName);

                    compare.Tag = agent;
                    compare.DropDownOpening += CompareAgent_Opening;

                    menuItem.DropDownItems.Add(compare);
                }
            }

            // An entry left with no agents is disabled, so it cannot open an empty list.
            if (menuItem.DropDownItems.Count == 0)
            {
                menuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Lists the agent's comparable snapshots the first time its entry opens. Each diff date in
        /// ReportHistory becomes one item. If the agent's current report has information, its
        /// timestamp is added last and may replace the final history item. An agent with neither is
        /// disabled.
        /// </summary>
        void CompareAgent_Opening(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;

            // Exit if menu sub directors are is already made
            if (menuItem.DropDownItems.Count > 0)
            {
                return;
            }

            var agent = (TNTAELib.ITNTAgent4)menuItem.Tag;

            var doc = new XmlDocument();
            doc.LoadXml((string)agent.get_ConfigurationReportData("ReportHistory", null));

            // Selects the date attribute of every diff element directly under the history's root.
            XmlNodeList fileDate = doc.SelectNodes(@"/*/diff/@date");

            foreach (XmlNode node in fileDate)
            {
                // These dates are formatted like the header time but without conversion to local
                // time.
                var CreateTime = DateTime.Parse(node.Value, DateTimeFormatInfo.InvariantInfo);
                var stringTime = CreateTime.ToString("u", DateTimeFormatInfo.InvariantInfo);
                stringTime = stringTime.Remove(stringTime.Length - 1);

                var menuDate = new ToolStripMenuItem(stringTime);
                menuDate.Tag = agent;
                menuDate.Click += this.CompareAgentDate_Click;

                menuItem.DropDownItems.Add(menuDate);
            }

            doc.LoadXml((string)agent.get_ConfigurationReportData("ReportData", null));
            // The current time is added only when the data's root element is SystemInformation.
            var si = doc.SelectSingleNode(@"/SystemInformation");
            if (si != null)
            {
                var bNoInfoAvailable =
                    (doc.SelectSingleNode("//Category[@name='No Information Available']") != null);
                if (bNoInfoAvailable == false)
                {
                    string StringTime = GetLocalTimeFileWrittenAsString(doc);

                    if (menuItem.DropDownItems.Count > 0)
                    {
                        // If last menu item is current, remove it so everything shows under history menu with the current time on top
                        if (string.Compare(StringTime, menuItem.DropDownItems[menuItem.DropDownItems.Count - 1].ToString()) < 1)
                        {
                            menuItem.DropDownItems.Remove(menuItem.DropDownItems[menuItem.DropDownItems.Count - 1]);
                        }
                    }

                    // The item text doubles as the date key that CompareAgent_Thread passes to
                    // MergeHistory.
                    var menuNew = new ToolStripMenuItem(StringTime);

                    menuNew.Tag = agent;
                    menuNew.Click += this.CompareAgentDate_Click;

                    menuItem.DropDownItems.Add(menuNew);
                }
            }

            if (menuItem.DropDownItems.Count == 0)
            {
                menuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Starts a comparison with the chosen agent and date. It hides the container and legend,
        /// shows a waiting banner, and starts a query whose properties carry the agent, the date
        /// text and the banner for CompareAgent_Thread. Exceptions here are caught and dropped, so
        /// a failed start leaves no error message.
        /// </summary>
        private void CompareAgentDate_Click(object sender, EventArgs e)
        {
            try
            {
                var item = (ToolStripMenuItem)sender;
            
                // Get the agent for this window
                var agent = (TNTAELib.ITNTAgent4)item.Tag;

                // Remove Render indicator
                PELVAVIOElement(HtmlElement).Style.display = "none";

                //remove legend area
                PELVAVIOElement(m_pLegend).Style.display = "none";

                //Render UI that String rendering is occurring
                var hourglass = CreateElement("div");
                // The banner is appended to HtmlContainer, so it stays visible while HtmlElement
                // is hidden.
                HtmlContainer.AppendChild(hourglass);

                hourglass.InnerHtml = GetComparingHtml(Title, agent.ItemName, item.Text);

                var query = new ELM.Common.Database.Query(Session);
                query.Properties["agent"] = agent;
                query.Properties["date"] = item.Text;
                query.Properties["hourglass"] = hourglass;
                // The completion handler reads back the agent, date and banner from these
                // properties.
                query.QueryCompleted += new QueryCompleteEventHandler(CompareAgent_Thread);
                query.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Finishes a comparison. It merges the agent's current data with its history at the chosen
        /// date, then compares the shown data against that merge. The Right part of the result
        /// becomes the new data, and the page is re-rendered with a "Compared to" header line. It
        /// then restores the chosen category, removes the banner, and shows the container and
        /// legend again.
        /// </summary>
        private void CompareAgent_Thread(object sender, EventArgs e)
        {
            var query = (ELM.Common.Database.Query)sender;
            var agent = (TNTAELib.ITNTAgent4)query.Properties["agent"];
            var historyFile = (string)query.Properties["date"];
            var configFile = (string)agent.get_ConfigurationReportData("ReportData", null);
            var historyDoc = (string)agent.get_ConfigurationReportData("ReportHistory", null);

            // Compare the config data to find historical data specific to the same config
            TNTCMNLib.ITNTXmlParser2 objDiffXP = Session.GetXmlParser();

            // The date text chosen in the menu selects which history snapshot is merged with the
            // agent's current data.
            objDiffXP.MergeHistory(configFile, historyDoc, historyFile, out string mergedHistoryXml);

            // The left side is whatever is shown now, which after an earlier comparison is that
            // comparison's result rather than the original report.
            objDiffXP.CompareContent(m_pxmlData.InnerXml, mergedHistoryXml, out string resultXml);

            var doc = new XmlDocument();
            doc.LoadXml(resultXml);

            //-------------------------------
            //
            // Keep track of which category is selected so similar category can remain selected to help
            // contrast changes.
            //
            string selectedCategoryIndex = m_pSelectCategory.GetAttribute("selectedIndex");

            // The Right element's inner XML must be a single root element for LoadXml to accept
            // it.
            m_pxmlData.LoadXml(doc.SelectSingleNode(@"/*/Right").InnerXml);
            this.RenderTable(m_pxmlData);

            HtmlElement hHeaderRow =
                RenderLine(HtmlObject.TableSectionType.Header, $"Compared to {agent.ItemName} {historyFile}").FirstChild;
            hHeaderRow.SetAttribute("nowrap", "");

            // Reselect same category as last time.
            m_pSelectCategory.SetAttribute("selectedIndex", selectedCategoryIndex);
            // Restores the saved index and shows the matching section.
            OnSelectCategory(null, null);
            //-------------------------------

            //remove hourglass
            HtmlElement hourglass = (HtmlElement)query.Properties["hourglass"];
            // Takes the banner out of the page once the compared data is drawn.
            HtmlObject.Remove(hourglass);

            PELVAVIOElement(HtmlElement).Style.display = "inline";

            //show legend area
            PELVAVIOElement(m_pLegend).Style.display = "inline";
        }
    }
}
