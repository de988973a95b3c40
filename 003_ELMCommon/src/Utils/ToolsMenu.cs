using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using TNTAELib;

namespace ELM.Common.Utils
{
    public class ToolsMenu
    {
        bool m_bIsIPAgent;
        XmlDocument xml = new XmlDocument();
        List<ToolStripMenuItem> m_menuitems = new List<ToolStripMenuItem>();
        string m_sAgentName = string.Empty;
        bool m_bEnabled = true;

        public ToolsMenu()
        {
            // always load the machine name first
            // so we have some sort of default value to use
            m_sAgentName = SystemInformation.ComputerName;

            // things are loaded from default user roaming AppData directory
            string sPath = Environment.ExpandEnvironmentVariables(@"%APPDATA%\ELM\elmCustomToolsMenu.xml");

            try
            {
                if (File.Exists(sPath))
                {
                    xml.Load(sPath);
                }
                else
                {
                    xml.LoadXml(XmlHelper.LoadResourceString("res://tntlen.dll/elmCustomToolsMenuDefaults.xml"));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(string.Format("Error loading {0}\r\n{1}\r\n{2}", sPath, e.Message, e.StackTrace), "Error");
            }
        }

        public ToolsMenu(string sAgentName) : this()
        {
            m_sAgentName = sAgentName;
        }

        public ToolsMenu(ITNTAgent4 agent)
            : this()
        {
            m_sAgentName = agent.ItemName;
            // ELM7 and later supports it as a boolean, but ELM5 agents dont, they return an int
            m_bIsIPAgent = Convert.ToBoolean(agent.IPAgent);
        }

        public string AgentName
        {
            get { return m_sAgentName; }
            set
            {
                m_sAgentName = value;

                if ((m_sAgentName.Length < 1) ||
                    (m_sAgentName.Contains("agents are responding")) ||
                    (m_sAgentName.Contains("agents are not responding")) ||
                    (m_sAgentName == "Name"))
                {
                    // above cases are the summary AtaGlance pages, we shouldnt be able
                    // to modify items, but we can at least display 'em
                    m_bEnabled = false;
                    m_sAgentName = string.Empty;
                }
                else
                {
                    m_bEnabled = true;
                }

                // just going to enable/disable what we have.
                // calls can be made that dont build the list, so we
                // can update and control the state of the items
                foreach (ToolStripMenuItem mi in m_menuitems)
                {
                    XmlNode node = (XmlNode)mi.Tag;
                    mi.Text = node.Attributes["name"].Value.Replace("%computer%", m_sAgentName);
                    mi.Enabled = m_bEnabled;
                }
            }
        }

        public bool Enabled
        {
            get { return m_bEnabled; }
        }

        public ToolStripMenuItem ToolStripMenuItem
        {
            get
            {
                ToolStripMenuItem menu = new ToolStripMenuItem("Tools");
                this.AddMenuItems(menu);
                if (menu.DropDownItems.Count == 0) return null;

                return menu;
            }
        }

        public void AddMenuItems(ToolStripMenuItem menu)
        {
            foreach (XmlNode node in xml.SelectNodes(@"Tools/Item"))
            {
                // if there is no agent name given to us, dont add any items
                // where command is tracerpt () not needed, but also %computer% replacement error would occur
                if ((m_sAgentName == string.Empty) && (node.Attributes["command"].Value.ToLower().IndexOf("%computer%") < 0)) continue;

                string name = node.Attributes["name"].Value.Replace("%computer%", m_sAgentName);

                bool bIsSupported = true;

                if (m_bIsIPAgent)
                {
                    bIsSupported = false;

                    // Only Host Ping and Trace route tools are supported for an IP Agent.
                    if (name.Contains("Ping") || name.Contains("ELM Tracing Tool"))
                    {
                        bIsSupported = true;
                    }
                }

                if (bIsSupported == false)
                    continue;

                ToolStripMenuItem item = new ToolStripMenuItem(name, null, this.OnToolCommand);
                item.Enabled = m_bEnabled;
                item.Tag = node;
                menu.DropDownItems.Add(item);
                m_menuitems.Add(item);
            }            
        }

        private void OnToolCommand(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem item = (ToolStripMenuItem)sender;
                XmlNode node = (XmlNode)item.Tag;

                Process proc = new Process();
                proc.StartInfo.UseShellExecute = true;

                string sCommand = node.Attributes["command"].Value.Replace("%computer%", m_sAgentName);

                proc.StartInfo.FileName = sCommand;
                proc.StartInfo.Arguments = node.Attributes["arguments"].Value.Replace("%computer%", m_sAgentName);

                // always use shellexecute as envvar expansion has been set
                // as default for arguments - this allows custom entries to be xmlized and
                // substituted with meaningful env variables, for us to resolve here.
                proc.StartInfo.Arguments = Environment.ExpandEnvironmentVariables(proc.StartInfo.Arguments);
                proc.Start();
                proc.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("{0}\r\n{1}", ex.Message, ex.StackTrace), "Error");
            }            
        }

    }
}
