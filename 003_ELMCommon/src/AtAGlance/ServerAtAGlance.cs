/*
 * Builds the server status page. The Session setter reruns the base setup; AddContainers sets the
 * left header from the session's item and server names and adds outage, optional alert, agent,
 * database and ELM status containers in that order; CreateAtAGlanceMenu fills the browser's
 * context menu. The containers get the session and browser passed in, while the header and the
 * alert check read this.Session, so both should refer to the same session.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using System.Xml.Xsl;

using ELM.Common.Utils;
using ELM.Common.AtAGlance.Containers;
using ELM.Common.HTML;

using PELVAVIO;
using TNTCMNLib;
using TNTAELib;
using EvnoVia;
using PELVAVIOConstantsLib;

namespace ELM.Common.AtAGlance
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    [Guid("840DD79C-2636-4485-8F3F-EC971B9A45F3")]
    public partial class ServerAtAGlance : BaseAtAGlance
    {
        public override Session Session
        {
            get
            {
                return base.Session;
            }
            set
            {
                base.Session = value;
                // Runs only after base.Session is assigned, so the setup sees the new session;
                // each assignment repeats it.
                InitializeBaseAtAGlance();
            }
        }

        public ServerAtAGlance()
        {
            InitializeComponent();
        }

        public override void AddContainers(Session sSession, WebBrowser bBrowser)
        {
            // Title for the browser, displayed on the left side.
            string sTitle = string.Format("<B>{0}</B> <P>Server Status Information - {1} </P>",
                                   this.Session.ITNTSession.ItemName,
                                   this.Session.ITNTSession.ServerName);
            LeftHeaderTitle = sTitle;

            // The property arrives as an object and the cast unboxes it, throwing if it is not a
            // bool; when false the alerts container is left out, giving four containers instead of
            // five.
            bool bHasAM = (bool)this.Session.ITNTSession.get_Properties(PELVAVIOPropertyIdEnum.PELVAVIOProperty_HasAM);

            // Now instantiate the various containers to display on the At-A-Glance

            // Current Outages Container
            this.Add(new CurrentOutagesContainer(sSession, bBrowser));

            // Current Alerts Container (if HasAM = True)
            if (bHasAM)
            {
                this.Add(new CurrentAlertsContainer(sSession, bBrowser));
            }

            // Agents Containers
            this.Add(new AgentStatusContainer(sSession, bBrowser));

            //Database Stats Container
            this.Add(new DatabaseStatusContainer(sSession, bBrowser));

            //ELM Status container
            this.Add(new ELMStatusContainer(sSession, bBrowser));
        }

        public override void CreateAtAGlanceMenu(object sender, EventArgs e)
        {
            // The sender must be an HtmlObject whose ContextMenuStrip exists, otherwise the cast
            // or the item access throws.
            HtmlObject m_HTMLObject = (HtmlObject)sender;

            // A separator goes in only when earlier items exist, so the menu does not start with
            // one.
            if (m_HTMLObject.ContextMenuStrip.Items.Count > 0)
                m_HTMLObject.ContextMenuStrip.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem serverMenu = new ToolStripMenuItem("ELM Server");
            serverMenu.DropDownItems.Add("Properties...", null, this.propertiesMenuItem_Click);
            serverMenu.DropDownItems.Add(new ToolStripSeparator());

            // The tools entries land in the ELM Server submenu after Properties and its separator.
            ToolsMenu tools = new ToolsMenu(this.Session.ITNTSession.ServerName);
            tools.AddMenuItems(serverMenu);
            m_HTMLObject.ContextMenuStrip.Items.Add(serverMenu);

            // Built as its own item because the Add(text, image, handler) overload used for the
            // others cannot set the F5 shortcut.
            ToolStripMenuItem refreshItem = new ToolStripMenuItem("Refresh");
            refreshItem.Click += new EventHandler(refreshMenuItem_Click);
            refreshItem.ShortcutKeys = Keys.F5;
            refreshItem.ShowShortcutKeys = true;

            // Common Operations here.
            m_HTMLObject.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            m_HTMLObject.ContextMenuStrip.Items.Add("Print...", null, this.printMenuItem_Click);
            m_HTMLObject.ContextMenuStrip.Items.Add("Save As...", null, this.saveasMenuItem_Click);
            m_HTMLObject.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            m_HTMLObject.ContextMenuStrip.Items.Add(refreshItem);
            m_HTMLObject.ContextMenuStrip.Items.Add(new ToolStripSeparator());
            m_HTMLObject.ContextMenuStrip.Items.Add("View Source", null, this.viewSourceToolStripMenuItem_Click);
        }

    }
}
