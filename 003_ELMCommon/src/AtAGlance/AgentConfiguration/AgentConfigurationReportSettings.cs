/*
 * Lets the user pick agents and report categories, writing each choice straight into the XML
 * report definition given to the constructor. When shown, agents of four classes are listed in
 * groups and checked if the definition names them, and GetProfile loads each named agent's
 * configuration report data into one group of checkable rows per category. The check handlers,
 * attached only after this filling, add or remove agent, category, column and value elements, and
 * checking an agent also loads its profile. Session must be set before the form is shown.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Xml;

using TNTCMNLib;
using TNTAELib;
using PELVAVIOConstantsLib;

namespace ELM.Common.AtAGlance.AgentConfiguration
{
    public partial class AgentConfigurationReportSettings : Form
    {
        /// <summary>
        /// Holds the hex hash of each listed category's lowercased name, so a category met again in
        /// another agent's profile, in any case, is not listed twice.
        /// </summary>
        private ArrayList m_KnownCategories = new ArrayList();

        /// <summary>
        /// The caller's document, edited in place; initial checks are read from it and every check
        /// change is written under its root element.
        /// </summary>
        private XmlDocument m_xmlReportDefinition;

        /// <summary>
        /// Private so the form is only created with a report definition.
        /// </summary>
        private AgentConfigurationReportSettings()
        {
            InitializeComponent();
        }

        /// <param name="xmlReportDefinition"></param>
        public AgentConfigurationReportSettings(XmlDocument xmlReportDefinition) : this()
        {
            m_xmlReportDefinition = xmlReportDefinition;
        }

        Session m_Session;

        public Session Session
        {
            get { return m_Session; }
            set { m_Session = value; }
        }

        private void AgentConfigurationReportSettings_Shown(object sender, EventArgs e)
        {
            // One list group per agent category collection; a group stays empty when none of its
            // agents has one of the four classes below.
            foreach (ITNTAgentCollection agents in Session.ITNTSession.AgentCategoryCollection)
            {
                System.Windows.Forms.ListViewGroup ListGroup = new System.Windows.Forms.ListViewGroup(agents.ItemName);
                AgentsListView.Groups.Add(ListGroup);

                foreach (ITNTAgent4 oAgent in agents)
                {
                    if ((oAgent.Class == PELVAVIOClassEnum.PELVAVIOClass_EssAgent) ||
                        (oAgent.Class == PELVAVIOClassEnum.PELVAVIOClass_JavaAEServer) ||
                        (oAgent.Class == PELVAVIOClassEnum.PELVAVIOClass_NtAgent) ||
                        (oAgent.Class == PELVAVIOClassEnum.PELVAVIOClass_UxAgent))
                    {
                        System.Windows.Forms.ListViewItem AgentListItem = AgentsListView.Items.Add(oAgent.ItemName);
                        ListGroup.Items.Add(AgentListItem);
                        AgentListItem.SubItems.Add((string)(oAgent.get_Properties(PELVAVIOPropertyIdEnum.PELVAVIOProperty_AGENT_PLATFORM)));
                        // Checked when the definition holds an agent element with this name; no
                        // handler is attached yet, so this does not touch the XML.
                        AgentListItem.Checked = !(m_xmlReportDefinition.SelectSingleNode(String.Format("//agent[@name=\"{0}\"]", AgentListItem.Text)) == null);
                    }
                }
            }
            XmlDocument xmlTemp = new XmlDocument();
            ITNTItemCollection agc = Session.ITNTSession.AgentCollection;
            // Only agents named in the definition have their categories loaded now; others load
            // when the user checks them.
            XmlNodeList nlAgents = m_xmlReportDefinition.SelectNodes("//agent/@name");
            foreach (XmlNode attAgent in nlAgents)
            {
                GetProfile(attAgent.Value);
            }
            // Attached last so the Checked values set while filling the lists neither write to the
            // definition nor load profiles.
            CategoryListView.ItemChecked += new ItemCheckedEventHandler(CategoryListView_ItemChecked);
            AgentsListView.ItemChecked += new ItemCheckedEventHandler(AgentsListView_ItemChecked);
        }

        /// <summary>
        /// Joins the names of nested Category elements from the outermost down with dots, stopping
        /// at a non-Category parent or an unnamed Category. System Summary containing Disks gives
        /// System Summary.Disks, which the Replace turns into Disks; it removes every occurrence,
        /// not just a leading one.
        /// </summary>
        private string CategoryNodeName(XmlNode node)
        {
            if ((node == null) || (node.Name != "Category") || (node.Attributes["name"] == null))
                return String.Empty;
            string sValue = CategoryNodeName(node.ParentNode);
            if (sValue != String.Empty)
                sValue += ".";
            sValue += node.Attributes["name"].Value;
            return sValue.Replace("System Summary.", "");
        }

        private string CategoryNodePath(XmlNode node)
        {
            if ((node == null) || (node.Name != "Category"))
                return String.Empty;
            string sValue = CategoryNodePath(node.ParentNode);
            if (node.Attributes["name"] != null)
                sValue += String.Format("/Category[@name='{0}']", node.Attributes["name"].Value);
            return sValue.TrimStart('/');
        }

        /// <summary>
        /// Adds a group for each not yet listed category that has an Entry, checking rows the
        /// definition already selects. The check handlers may already be attached, so each row gets
        /// its Tag and group before Checked, since the category handler reads both; the nodes it
        /// looks for then already exist.
        /// </summary>
        private void GetProfile(string sAgent)
        {
            XmlDocument xml = new XmlDocument();
            ITNTItemCollection agc = Session.ITNTSession.AgentCollection;
            ITNTAgent4 agt = (ITNTAgent4)agc[sAgent];
            xml.LoadXml((string)agt.get_ConfigurationReportData("ReportData", null));
            foreach (XmlNode category in xml.SelectNodes("//Category"))
            {
                if (category.SelectSingleNode("Entry[1]") == null)
                    continue;
                string categoryName = CategoryNodeName(category);
                if (m_KnownCategories.Contains(categoryName.ToLower().GetHashCode().ToString("x")))
                    continue;
                m_KnownCategories.Add(categoryName.ToLower().GetHashCode().ToString("x"));
                string categoryPath = CategoryNodePath(category);

                ListViewGroup columnGroup = new ListViewGroup(categoryName);
                CategoryListView.Groups.Add(columnGroup);
                columnGroup.Tag = categoryPath;
                // A first Entry with exactly two attributes, one named Value, marks a name/value
                // list: each Entry becomes a row tagged value, its first attribute as text and its
                // second as sample, so the name is expected to come first.
                if ((category.SelectSingleNode("Entry[1]/@Value") != null) && (category.SelectNodes("Entry[1]/@*").Count == 2))
                {
                    foreach (XmlNode value in category.SelectNodes("Entry"))
                    {
                        ListViewItem columnItem = CategoryListView.Items.Add(value.Attributes[0].Value);
                        columnItem.Tag = "value";
                        columnItem.SubItems.Add(value.Attributes[1].Value);
                        columnGroup.Items.Add(columnItem);
                        if (m_xmlReportDefinition.SelectSingleNode(String.Format("//category[@name=\"{0}\"]/value[@name=\"{1}\"]", categoryName, columnItem.Text)) != null)
                            columnItem.Checked = true;
                    }
                    continue;
                }
                // Otherwise the category is a table: the first Entry's attribute names become rows
                // tagged column, with that entry's values as samples.
                StringBuilder seenColumnNames = new StringBuilder();
                foreach (XmlNode column in category.SelectNodes("Entry[1]/@*"))
                {
                    seenColumnNames.Append(";");
                    seenColumnNames.Append(column.Name);
                    ListViewItem columnItem = CategoryListView.Items.Add(column.Name);
                    columnItem.SubItems.Add(column.Value);
                    columnItem.Tag = "column";
                    columnGroup.Items.Add(columnItem);
                    if (m_xmlReportDefinition.SelectSingleNode(String.Format("//category[@name=\"{0}\"]/column[@name=\"{1}\"]", categoryName, columnItem.Text)) != null)
                        columnItem.Checked = true;
                }
                seenColumnNames.Append(";");
                string seenColumnNamesList = seenColumnNames.ToString();
                // Names are kept as ;A;B; so a lookup of ;Name; matches a whole name rather than
                // part of a longer one. With Name and Size in the first Entry and Name, Size and
                // Free in the second, only Free is added here.
                foreach (XmlNode column in category.SelectNodes("Entry[2]/@*"))
                {
                    string columnTag = String.Format(";{0};", column.Name);
                    if (seenColumnNamesList.IndexOf(columnTag) != -1)
                        continue;
                    ListViewItem columnItem = CategoryListView.Items.Add(column.Name);
                    columnItem.SubItems.Add(column.Value);
                    columnItem.Tag = "column";
                    columnGroup.Items.Add(columnItem);
                    if (m_xmlReportDefinition.SelectSingleNode(String.Format("//category[@name=\"{0}\"]/column[@name=\"{1}\"]", categoryName, columnItem.Text)) != null)
                        columnItem.Checked = true;
                }
            }
        }

        /// <summary>
        /// The same agent name can appear in several groups, so every row with that text is set to
        /// the new state along with the definition's agent element.
        /// </summary>
        private void AgentsListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
            {
                XmlNode nodeCategories = m_xmlReportDefinition.SelectSingleNode(String.Format("//agent[@name=\"{0}\"]", e.Item.Text));
                if (nodeCategories == null)
                {
                    nodeCategories = m_xmlReportDefinition.CreateElement("agent");
                    XmlNode nameCategory = m_xmlReportDefinition.CreateAttribute("name");
                    nameCategory.Value = e.Item.Text;
                    nodeCategories.Attributes.SetNamedItem(nameCategory);
                    m_xmlReportDefinition.SelectSingleNode("/*").AppendChild(nodeCategories);
                }
                foreach (ListViewItem oListViewItem in AgentsListView.Items)
                    if (oListViewItem.Text == e.Item.Text)
                        oListViewItem.Checked = true;
                // Only categories not yet listed get new groups; unchecking an agent later leaves
                // its category groups in place.
                GetProfile(e.Item.Text);
            }
            else
            {
                XmlNode nodeCategory = m_xmlReportDefinition.SelectSingleNode(String.Format("//agent[@name=\"{0}\"]", e.Item.Text));
                if (nodeCategory != null)
                    nodeCategory.ParentNode.RemoveChild(nodeCategory);
                foreach (ListViewItem oListViewItem in AgentsListView.Items)
                    if (oListViewItem.Text == e.Item.Text)
                        oListViewItem.Checked = false;
            }
        }

        /// <summary>
        /// A checked row needs a category element named after its group header, carrying the
        /// group's Category path as value, and a child named by the row's Tag (value or column)
        /// with the row's text as name; each is created only if missing.
        /// </summary>
        private void CategoryListView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (e.Item.Checked)
            {
                XmlNode nodeCategory = m_xmlReportDefinition.SelectSingleNode(String.Format("//category[@name=\"{0}\"]", e.Item.Group.Header));
                if (nodeCategory == null)
                {
                    nodeCategory = m_xmlReportDefinition.CreateElement("category");
                    XmlNode nameCategory = m_xmlReportDefinition.CreateAttribute("name");
                    nameCategory.Value = e.Item.Group.Header;
                    nodeCategory.Attributes.SetNamedItem(nameCategory);
                    XmlNode valueCategory = m_xmlReportDefinition.CreateAttribute("value");
                    valueCategory.Value = (String)e.Item.Group.Tag;
                    nodeCategory.Attributes.SetNamedItem(valueCategory);
                    m_xmlReportDefinition.SelectSingleNode("/*").AppendChild(nodeCategory);
                }
                XmlNode nodeColumn = nodeCategory.SelectSingleNode(String.Format("{0}[@name=\"{1}\"]", e.Item.Tag, e.Item.Text));
                if (nodeColumn == null)
                {
                    nodeColumn = m_xmlReportDefinition.CreateElement((String)e.Item.Tag);
                    XmlNode nameColumn = m_xmlReportDefinition.CreateAttribute("name");
                    nameColumn.Value = e.Item.Text;
                    nodeColumn.Attributes.SetNamedItem(nameColumn);
                    nodeCategory.AppendChild(nodeColumn);
                }
            }
            else
            {
                // Removes the matching child, then the category element once no child nodes
                // remain; nothing changes when the child is absent.
                XmlNode nodeColumn = m_xmlReportDefinition.SelectSingleNode(String.Format("//category[@name=\"{0}\"]/{1}[@name=\"{2}\"]", e.Item.Group.Header, e.Item.Tag, e.Item.Text));
                if (nodeColumn == null)
                    return;
                XmlNode nodeCategory = nodeColumn.ParentNode;
                nodeCategory.RemoveChild(nodeColumn);
                if (nodeCategory.ChildNodes.Count == 0)
                {
                    nodeCategory.ParentNode.RemoveChild(nodeCategory);
                }
            }
        }
    }
}
