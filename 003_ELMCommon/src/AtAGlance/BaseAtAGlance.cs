/*
 * Hosts a WebBrowser that renders a page assembled from HTML container objects.
 * InitializeBaseAtAGlance clears the container list, starts navigation, asks subclasses for
 * content through AddContainers (or adds an expired-license notice instead), and then adds a
 * footer. When the document finishes loading, Browser_DocumentCompleted tags the body, injects two
 * scripts and rebuilds the header from the current titles. Every container goes through Add, which
 * routes its menu request to CreateAtAGlanceMenu. Refresh then walks the containers in the order
 * they were added. Session and Browser must be set before initialization, because every step reads
 * them.
 */
using System;
using System.Collections;
using System.IO;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ELM.Common.Utils;
using mshtml;
using ELM.Common.HTML;

namespace ELM.Common.AtAGlance
{
	/// <summary>
	/// Summary description for BaseAtAGlance.
	/// </summary>
    [Guid("648381DB-3E87-435a-A7DF-67B13501BEAC")]
    [ComVisible(true)]
	public class BaseAtAGlance : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Session property whose boolean value decides whether the expired-license notice replaces
        /// the normal containers. The integer is cast to the enum because no named member is used.
        /// </summary>
        private const PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum EvaluationExpiredPropertyId = (PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum)4718597;

		/// <summary>
		/// Designer container owned by this class. A subclass that declares its own private field
		/// of the same name owns a separate container.
		/// </summary>
		private System.ComponentModel.IContainer components;
        //own
        private Session m_pSession;
        /// <summary>
        /// Static, so one cached page path is shared by every instance in the process.
        /// </summary>
        private static string s_sElmUiUrl;
        /// <summary>
        /// Shared with subclasses through the Browser property. Every container and the header and
        /// footer are bound to this instance.
        /// </summary>
        private System.Windows.Forms.WebBrowser m_pBrowser;
        private ContextMenuStrip m_pBrowserMenu;
        /// <summary>
        /// The header is recreated on every DocumentCompleted, so this reference always points at
        /// the newest header.
        /// </summary>
        protected ELM.Common.HTML.PageHeader m_pageHeader;
        protected ELM.Common.HTML.PageFooter m_pageFooter;
        
		public BaseAtAGlance()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

        #region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
        #endregion

        #region Visual Designer stuff 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Header property of the BaseAtAGlance class.
        /// <para>
        /// Gets or Sets the PageHeader
        /// </para>
        /// </summary>
        /// <returns>PageHeader of the page as an HtmlObject</returns>
        public ELM.Common.HTML.PageHeader Header
        {
            get { return m_pageHeader; }
            set { m_pageHeader = value; }
        }

        /// <summary>
        /// Browser property of the BaseAtAGlance class.
        /// <para>
        /// Gets or Sets the WebBrowser control
        /// </para>
        /// </summary>
        /// <returns>WebBrowser control</returns>
        public virtual System.Windows.Forms.WebBrowser Browser
        {
            get { return m_pBrowser; }
            set
            {
                // The DocumentCompleted handler is attached only when a different browser is
                // assigned, so reassigning the same instance does not subscribe twice. The value
                // must not be null unless it equals the current browser, because the handler is
                // attached to it directly.
                if (m_pBrowser != value)
                {
                    value.DocumentCompleted +=
                        new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(
                        this.Browser_DocumentCompleted);
                }
                m_pBrowser = value;
            }
        }
        /// <summary>
        /// BrowserMenue property of the BaseAtAGlance class.
        /// <para>
        /// Gets or Sets the Browser menu itself
        /// </para>
        /// </summary>
        /// <returns>Menu of the Browser</returns>
        public virtual ContextMenuStrip BrowserMenu
        {
            get { return m_pBrowserMenu; }
            set { m_pBrowserMenu = value; }
        }

        public virtual Session Session
        {
            get { return m_pSession; }
            set { m_pSession = value; }
        }

        public static string ELMUIHtmlFullPath
        {
            get
            {
                // The path is built lazily and built again while it is still null or empty. After
                // that, every call returns the cached string.
                if (s_sElmUiUrl == null || s_sElmUiUrl.Length == 0)
                {
                    s_sElmUiUrl = ELM.Common.Utils.AppSettings.CreateFullFileSystemPathUrl(@"WebSite\elmUI.htm");
                }
                return s_sElmUiUrl;
            }
        }

        public string LeftHeaderTitle
        {
            get
            {
                if (m_pageHeader != null)
                    return m_pageHeader.LeftTitle;
                return string.Empty;
            }
			set
			{
                // Unlike the other title setters, this one creates a header when none exists yet.
                // That lets subclasses set the left title inside AddContainers, before the
                // document has loaded.
                if (m_pageHeader == null)
                    m_pageHeader = new PageHeader(this.Session, Browser);
                if (m_pageHeader != null)
                {
                    m_pageHeader.LeftTitle = value;
                    // The page is refreshed only once the header has a loaded document. Before
                    // that, the title is only stored, and DocumentCompleted later carries it into
                    // the rebuilt header.
                    if (m_pageHeader.Document != null)
                        Refresh();
                }
			}
		}

        public string RightHeaderTitle
        {
            get
            {
                if (m_pageHeader != null)
                    return m_pageHeader.RightTitle;
                return string.Empty;
            }
			set
			{
                // When no header exists yet, the value is dropped, so this title survives only
                // when it is set after a header has been created.
                if (m_pageHeader != null)
                {
                    m_pageHeader.RightTitle = value;
                    if (m_pageHeader.Document != null)
                        Refresh();
                }
			}
		}

        public string PageTitle
        {
            get
            {
                if (m_pageHeader != null)
                    return m_pageHeader.PageTitle;
                return string.Empty;
            }
            set
            {
                // As with the right title, a page title set before any header exists is not kept.
                if (m_pageHeader != null)
                {
                    m_pageHeader.PageTitle = value;
                    if (m_pageHeader.Document != null)
                        Refresh();
                }
            }
        }

        #endregion

        #region Initialization Methods

        public void InitializeBaseAtAGlance()
        {
            // Empty titles leave the header's own defaults in place, because AddHeader skips blank
            // values.
            InitializeBaseAtAGlance(string.Empty, string.Empty);
        }

        public void InitializeBaseAtAGlance(string sLeftTitle, string sRightTitle)
        {
            InitializeBaseAtAGlance(sLeftTitle, sRightTitle, ELMUIHtmlFullPath);
        }

        public void InitializeBaseAtAGlance(string sLeftTitle, string sRightTitle, string sNavigateToUrl)
        {
            // Clearing first keeps a re-initialization from stacking a second set of containers
            // onto the old ones. Items removed here still hold the OnCreateMenu subscription that
            // Add made.
            containers.Clear();

            // Non-blank titles are stored on the header so DocumentCompleted carries them into the
            // rebuilt header.
            if (m_pageHeader == null && (sLeftTitle + sRightTitle).Trim().Length > 0)
                m_pageHeader = new ELM.Common.HTML.PageHeader(Session, Browser);
            if (sLeftTitle != null && sLeftTitle.Trim().Length > 0)
                m_pageHeader.LeftTitle = sLeftTitle;
            if (sRightTitle != null && sRightTitle.Trim().Length > 0)
                m_pageHeader.RightTitle = sRightTitle;

            // WebBrowser.Navigate returns before the page loads, so the containers below are
            // created against a document that is still loading. The header is added later, in
            // DocumentCompleted.
            Browser.Navigate(sNavigateToUrl);

            try
            {
                // The property value is unboxed straight to bool. A null session, a non-bool value
                // or a failure inside AddContainers lands in the catch below.
                if ((bool)Session.ITNTSession.get_Properties(EvaluationExpiredPropertyId))
                {
                    Add(new HTML.ProductExpired(Session, this.Browser));
                    // If no header exists yet, the RightHeaderTitle setter ignores this value.
                    RightHeaderTitle = "The Product Evaluation License Expired";
                }
                else
                {
                    AddContainers(Session, this.Browser);
                }
            }
            catch (Exception ex)
            {
                using (CalbeNia.ELM.PELVAVIOTrace trace = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(),
                    @"InitializeBaseAtAGlance"))
                {
                    // The exception is traced and swallowed, so the control still gets a footer
                    // and stays usable with whatever containers were added before the failure.
                    trace.TraceException(ex);
                }
            }

            // The footer always runs last, after the content containers, whichever branch was
            // taken.
            AddFooter();

        }

        public virtual void AddHeader(string sLeftTitle, string sRightTitle)
        {
            // The previous header is disposed before it is replaced. Only the field is repointed
            // here; the containers list keeps any earlier entries.
            if (m_pageHeader != null)
                m_pageHeader.Dispose();

            m_pageHeader = new ELM.Common.HTML.PageHeader(Session, Browser);
            
            // Blank or whitespace-only titles are skipped, leaving the new header's defaults. A
            // null title would throw on Trim, so callers pass string.Empty instead.
            if (sLeftTitle.Trim().Length > 0)
                m_pageHeader.LeftTitle = sLeftTitle;
            if (sRightTitle.Trim().Length > 0)
                m_pageHeader.RightTitle = sRightTitle;

            this.Add(m_pageHeader);
        }

        public virtual void AddFooter()
        {
            // Same replace-and-dispose pattern as AddHeader, so each initialization ends with a
            // single current footer reference.
            if (m_pageFooter != null)
                m_pageFooter.Dispose();

            m_pageFooter = new ELM.Common.HTML.PageFooter(Session, Browser);
            this.Add(m_pageFooter);
        }

        #endregion

        #region Events

        /// <summary>
        /// Runs after each completed navigation. The body id must be set before the header is
        /// rebuilt, because it marks the product code on the loaded page.
        /// </summary>
        public virtual void Browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            string szClass = ELM.Common.HTML.HtmlObject.GetProductCodeBodyID(Session);
            Browser.Document.Body.SetAttribute(@"id", szClass);
            // The filter and sort scripts are added to the live document after loading, because
            // navigation replaces the document and would discard them.
            ELM.Common.HTML.HtmlObject.AddJavascriptLink(Browser.Document,
                @"res://tntlen.dll/script/elmFilterTable.js");
            ELM.Common.HTML.HtmlObject.AddJavascriptLink(Browser.Document,
                @"res://tntlen.dll/script/elmSortTable.js");
            // Both arguments are read from the old header before AddHeader disposes it. This is
            // how titles set earlier carry over into the new header. For example, "Outages" set
            // during initialization reappears in the rebuilt header.
            AddHeader(LeftHeaderTitle, RightHeaderTitle);
            // The new header never saw the load event itself, so the event is forwarded to let it
            // bind to the finished document.
            Header.DocumentCompleted(sender, e);
        }

        #endregion

        #region Containers
        /// <summary>
        /// Must hold only HtmlObject instances, because Refresh casts each entry. Items should
        /// arrive through Add so that their menus are wired.
        /// </summary>
        public ArrayList containers = new ArrayList();

		/// <summary>
		/// The add method to add HTML objects to the web browser control. This should only
        /// be used by child classes.
		/// </summary>
        public void Add(ELM.Common.HTML.HtmlObject item)
		{
            containers.Add(item);
            // Each container raises OnCreateMenu to have its context menu built. Routing it here
            // lets a subclass override build the same menu for every container.
            item.OnCreateMenu += new HTML.HtmlObject.CreateMenuEvent(CreateAtAGlanceMenu);
		}

        /// <summary>
        /// Builds the context menu of a container. Extended classes add their items here.
        /// </summary>
		public virtual void CreateAtAGlanceMenu(object sender, EventArgs e)
		{
			
		}

        /// <summary>
        /// Refreshes the control and every container.
        /// </summary>
		public override void Refresh()
		{
            // The control repaints first, then each container refreshes in the order it was added.
            base.Refresh();
            
            foreach (ELM.Common.HTML.HtmlObject o in containers)
            {
                o.Refresh();
            }
		}

        /// <summary>
        /// This class is used by any extended class to add the actual containers.
        /// This is used by InitializeBaseAtAGlance.
        /// </summary>
        public virtual void AddContainers(Session sSession, System.Windows.Forms.WebBrowser WebBrowser)
        {
            
        }
        #endregion

        #region Context Menu event handlers
        protected void viewSourceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Replaces the visible body with the markup of the whole html element, shown as plain
            // text. The page's content is overwritten until it is rebuilt.
            this.Browser.Document.Body.InnerText = this.Browser.Document.Body.Parent.OuterHtml;
        }

        protected virtual void saveasMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveDialog = new SaveFileDialog();

            saveDialog.AddExtension = true;
            // Four filter entries, with .mht first and also the default extension, so a name typed
            // without an extension gets .mht.
            saveDialog.Filter = "Web Archive single file (*.mht)|*.mht|Excel Workbook (*.xls)|*.xls|Word Document (*.doc)|*.doc|Text File (*.txt)|*.txt";

            saveDialog.DefaultExt = "mht";
            // The control's Name is used as the suggested file name.
            saveDialog.FileName = this.Name;
            // Windows versions below major 6 keep user files in "My Documents", and later versions
            // in "Documents", so the initial folder is chosen by OS major version.
            if (System.Environment.OSVersion.Version.Major < 6)
            {
                saveDialog.InitialDirectory = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\My Documents");
            }
            else
            {
                saveDialog.InitialDirectory = Environment.ExpandEnvironmentVariables("%USERPROFILE%\\Documents");
            }
            DialogResult result = saveDialog.ShowDialog();

            if (result == DialogResult.OK)
            {
                ELM.Common.MHTML.HtmlRequest myRequest = new ELM.Common.MHTML.HtmlRequest();
                myRequest.WebBrowser = this.Browser;
                // HtmlRequest archives the browser's current page to the chosen path. Nothing is
                // written when the dialog is cancelled.
                myRequest.SavePageArchive(saveDialog.FileName, ELM.Common.MHTML.HtmlRequest.FileStorage.DiskTemporary);
            }
        }

        protected void refreshMenuItem_Click(object sender, EventArgs e)
        {
            // Routes to the overridden Refresh, so every container reloads, not just the control
            // surface.
            Refresh();
        }

		protected virtual void propertiesMenuItem_Click(object sender, System.EventArgs e)
		{
            // By default this edits the session's own item. Subclasses override it to edit their
            // specific item.
            Session.DoWizardEditItem(Session.ITNTSession);
        }

        protected void printMenuItem_Click(object sender, EventArgs e)
        {
            Browser.ShowPrintDialog();
        }

        protected void printpreviewMenuItem_Click(object sender, EventArgs e)
        {
            Browser.ShowPrintPreviewDialog();
        }

		#endregion
    }
}
