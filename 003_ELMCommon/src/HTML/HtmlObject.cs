/*
 * Renders HTML content into a document hosted by a WinForms WebBrowser, using both the managed
 * HtmlElement wrappers and the mshtml COM interfaces, and leaves the actual content to each
 * subclass's Render. It can be built in two ways. Given an existing container element, the
 * constructor builds its element immediately. Given a browser, it waits for DocumentCompleted,
 * then creates a div container in the body with an element of Tag inside it, replays recorded
 * stylesheets, raises its events and calls Render. HtmlContainer and HtmlElement are the shared
 * state: element creation, Append and every document accessor need HtmlContainer to be set first.
 * Static helpers build HTML fragments and resource paths, insert deduplicated link and script
 * elements into the head, and toggle collapse images.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using mshtml;
using System.Runtime.InteropServices;
using System.Diagnostics;
using ELM.Resources;
using ELM.Common.Utils;
using CalbeNia.ELM;

namespace ELM.Common.HTML
{
    /// <summary>
    /// 
    /// </summary>
    public abstract class HtmlObject : IDisposable
    {
        #region Constants
        /// <summary>
        /// 
        /// </summary>
        public const string CONST_STRING_CLASS_NAME_ALTERNATEROW = "alternaterow";
        #endregion

        #region Private Members
        /// <summary>
        /// Both constructors overwrite this with their argument. CreateElement builds HtmlElement
        /// from it, and CheckForTableStyle and Refresh compare it with "table" case-insensitively.
        /// </summary>
        private string m_psTag = "div";
        /// <summary>
        /// DocumentCompleted sets an ID attribute on the new container only when this value has
        /// non-whitespace content, so the empty default means no attribute is written.
        /// </summary>
        private string m_psID = string.Empty;
        /// <summary>
        /// A static cache shared by all instances, filled lazily by ELMMMCDotCSSFullPath. A null or
        /// empty value means the path has not been computed yet.
        /// </summary>
        private static string s_sCssFileUrl = null;
        /// <summary>
        /// This and the next two fields back the custom event accessors below. The raising code
        /// reads them directly and invokes them only when they are non-null.
        /// </summary>
        private CreateMenuEvent m_CreateMenuEvent;
        private DocumentCompletedEvent m_DocumentCompletedEvent;
        private HtmlObjectEvent m_HtmlObjectEvent;
        /// <summary>
        /// Holds the element most recently returned by CreateElement or _CreateElement. It is
        /// assigned on both the marshalled path and the direct path.
        /// </summary>
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(HtmlElement))]	
        private HtmlElement m_plastElement;
        /// <summary>
        /// The browser whose DocumentCompleted event drives the deferred build. AttachEventHandler
        /// assigns it at most once.
        /// </summary>
        private WebBrowser m_pWebBrowser;
        /// <summary>
        /// Holds every URL passed to the instance AddStylesheet, including URLs that were not
        /// inserted because the document had no head yet. DocumentCompleted replays them into each
        /// newly loaded document.
        /// </summary>
        private ArrayList m_pstylesheets = new ArrayList();
        #endregion

        #region Public Members
        /// <summary>
        /// The element that holds the rendered content
        /// </summary>
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(HtmlElement))]
        public HtmlElement HtmlContainer;
        /// <summary>
        /// The element created with the tag of this object
        /// </summary>
        [MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef = typeof(HtmlElement))]
        public HtmlElement HtmlElement;
        /// <summary>
        /// Base location of the log engine resources
        /// </summary>
        public static string TNTLENLocation = "res://tntlen.dll/";
        #endregion

        #region Public Events and constants
        #region Delegates
        /// <summary>
        /// 
        /// </summary> 
        public delegate void CreateMenuEvent(object sender, EventArgs e);
        /// <summary>
        /// 
        /// </summary>
        public enum DirectionType
        {
            /// <summary>
            /// The numeric values are explicit, so ASC is 0 and DESC is 1 when the enum is cast to
            /// an integer.
            /// </summary>
            ASC = 0,
            DESC = 1
        };
        /// <summary>
        /// 
        /// </summary>
        public delegate void DocumentCompletedEvent(object sender, WebBrowserDocumentCompletedEventArgs e);
        /// <summary>
        /// 
        /// </summary>
        public delegate void HtmlObjectEvent(object sender, IHTMLEventObj e);
        /// <summary>
        /// Lets CreateElement hand _CreateElement to Control.Invoke so that the element is created
        /// on the browser's own thread.
        /// </summary>
        private delegate HtmlElement CreateElementDelegate( string tag);
        /// <summary>
        /// Which table are we in?
        /// </summary>
        public enum TableSectionType
        {
            /// <summary>
            /// A table header section
            /// </summary>
            Header,
            /// <summary>
            /// The main body of the table
            /// </summary>
            Body,
            /// <summary>
            /// 
            /// </summary>
            Footer
        };
        /// <summary>
        /// 
        /// </summary>
        [ComVisible(true)]
        public enum ReportSectionStyle
        {
            /// <summary>
            /// 
            /// </summary>
            RowGrid,
            /// <summary>
            /// 
            /// </summary>
            SummaryGrid,
            /// <summary>
            /// 
            /// </summary>
            Html,
            /// <summary>
            /// 
            /// </summary>
            Chart,
            /// <summary>
            /// 
            /// </summary>
            Glossary
        };
        /// <summary>
        /// 
        /// </summary>
        public enum CollapseContollerType
        {
            /// <summary>
            /// 
            /// </summary>
            Expanded,
            /// <summary>
            /// 
            /// </summary>
            Collapsed
        }
        #endregion
        
        #region Events
        /// <summary>
        /// 
        /// </summary> 
        public event CreateMenuEvent OnCreateMenu 
        {
            // Adds a handler without a lock. It takes a snapshot of the field and combines the new
            // handler into it. CompareExchange then stores the result only if the field still
            // equals the snapshot. If another thread changed the field in between, the loop
            // retries with a fresh snapshot, so concurrent subscriptions are not lost.
            add
            {
                CreateMenuEvent evtOrg, evtPrev;
                do
                {
                    evtPrev = m_CreateMenuEvent;
                    evtOrg = (CreateMenuEvent)System.Delegate.Combine(evtPrev, value);
                    // CompareExchange returns the value the field held before the call. That value
                    // equals evtPrev exactly when the swap took place, which ends the loop.
                    evtOrg = (CreateMenuEvent)System.Threading.Interlocked.CompareExchange(ref m_CreateMenuEvent, evtOrg, evtPrev);
                } while (evtOrg != evtPrev);
            }
            // Uses the same retry loop with Delegate.Remove. Removing a handler that was never
            // added leaves the list as it is and succeeds on the first pass. Removing the last
            // handler leaves the field null.
            remove
            {
                CreateMenuEvent evtOrg, evtPrev;
                do
                {
                    evtPrev = m_CreateMenuEvent;
                    evtOrg = (CreateMenuEvent)System.Delegate.Remove(evtPrev, value);
                    evtOrg = (CreateMenuEvent)System.Threading.Interlocked.CompareExchange(ref m_CreateMenuEvent, evtOrg, evtPrev);
                } while (evtOrg != evtPrev);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public event DocumentCompletedEvent OnDocumentCompleted 
        {
            // Uses the same compare-and-swap subscription loop as OnCreateMenu, applied to
            // m_DocumentCompletedEvent.
            add
            {
                DocumentCompletedEvent evtOrg, evtPrev;
                do
                {
                    evtPrev = m_DocumentCompletedEvent;
                    evtOrg = (DocumentCompletedEvent)System.Delegate.Combine(evtPrev, value);
                    evtOrg = (DocumentCompletedEvent)System.Threading.Interlocked.CompareExchange(ref m_DocumentCompletedEvent, evtOrg, evtPrev);
                } while (evtOrg != evtPrev);
            }
            // Removes a handler with the same retry loop. When the last handler goes, the field
            // becomes null and DocumentCompleted skips raising the event.
            remove
            {
                DocumentCompletedEvent evtOrg, evtPrev;
                do
                {
                    evtPrev = m_DocumentCompletedEvent;
                    evtOrg = (DocumentCompletedEvent)System.Delegate.Remove(evtPrev, value);
                    evtOrg = (DocumentCompletedEvent)System.Threading.Interlocked.CompareExchange(ref m_DocumentCompletedEvent, evtOrg, evtPrev);
                } while (evtOrg != evtPrev);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public event HtmlObjectEvent OnContextMenu 
        {
            // Uses the same lock-free add loop, here for the handlers that _ContextMenu invokes
            // with the raw IHTMLEventObj.
            add
            {
                HtmlObjectEvent evtOrg, evtPrev;
                do
                {
                    evtPrev = m_HtmlObjectEvent;
                    evtOrg = (HtmlObjectEvent)System.Delegate.Combine(evtPrev, value);
                    evtOrg = (HtmlObjectEvent)System.Threading.Interlocked.CompareExchange(ref m_HtmlObjectEvent, evtOrg, evtPrev);
                } while (evtOrg != evtPrev);
            }
            // Removes a handler with the same retry loop. When none remain, _ContextMenu goes
            // straight to deciding whether to show the strip.
            remove
            {
                HtmlObjectEvent evtOrg, evtPrev;
                do
                {
                    evtPrev = m_HtmlObjectEvent;
                    evtOrg = (HtmlObjectEvent)System.Delegate.Remove(evtPrev, value);
                    evtOrg = (HtmlObjectEvent)System.Threading.Interlocked.CompareExchange(ref m_HtmlObjectEvent, evtOrg, evtPrev);
                } while (evtOrg != evtPrev);
            }
        }
        #endregion
        #endregion Public Properties

        #region Properties
        /// <summary>
        /// 
        /// </summary>
        public static string ELMMMCDotCSSFullPath 
        {
            // The path is resolved once through AppSettings.CreateFullFileSystemPathUrl and then
            // served from the static cache. A cached empty string counts as missing and is
            // recomputed.
            get
            {
                if (s_sCssFileUrl == null || s_sCssFileUrl.Length == 0)
                {
                    s_sCssFileUrl = AppSettings.CreateFullFileSystemPathUrl(@"WebSite\ELMMMC.css");
                }
                return s_sCssFileUrl;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public DispHTMLHtmlElement Element
        {
            get
            {
                // Returns null until an element exists. Otherwise it casts the underlying COM
                // object to the mshtml dispatch interface, and that cast throws
                // InvalidCastException if the object does not support the interface.
                if (HtmlElement == null)
                    return null;
                return (DispHTMLHtmlElement)HtmlElement.DomElement;
            }
        }
        public IHTMLDOMNode IHTMLDOMNode
        {
            get
            {
                // When Element is null this yields null, because casting a null reference
                // succeeds.
                return (IHTMLDOMNode)Element;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public DispHTMLBody Body
        {
            get
            {
                // Every document-based accessor goes through Document, so each of them returns
                // null while HtmlContainer is unset.
                if (Document == null)
                    return null;
                return (DispHTMLBody)Document.body;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public DispHTMLHeadElement Head
        {
            get
            {
                if (Document == null)
                    return null;
                // Takes the first head element by index. Passing null as the name argument to item
                // means the lookup is by the index 0 alone.
                IHTMLElementCollection ele = Document.getElementsByTagName("head");
                if (ele.length == 0)
                    return null;
                return (DispHTMLHeadElement)ele.item(null, 0);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public DispHTMLDocument Document
        {
            get
            {
                // The document is reached through the container element, not through the browser.
                // In the browser-based path it stays null until DocumentCompleted has created the
                // container.
                if (HtmlContainer == null)
                    return null;
                DispHTMLHtmlElement html = (DispHTMLHtmlElement)HtmlContainer.DomElement;
                return (DispHTMLDocument)html.document;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public DispHTMLWindow2 Window
        {
            get
            {

                // _ContextMenu reads the current DOM event through this window's event property.
                if (Document == null)
                    return null;
                return (DispHTMLWindow2)Document.parentWindow;
            }
        }
        /// <summary>
        /// The webbrowser object to insert the container table into
        /// </summary>
        public WebBrowser WebBrowser
        {
            set
            {
                // The setter only stores the browser. Hooking DocumentCompleted happens in
                // AttachEventHandler.
                m_pWebBrowser = value;
            }
            get
            {
                return m_pWebBrowser;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public string Tag
        {
            set
            {
                // A new value only takes effect the next time Refresh or DocumentCompleted creates
                // the element. The element that already exists keeps its tag.
                m_psTag = value;
            }
            get
            {
                return m_psTag;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public string ID
        {
            set
            {
                m_psID = value;
            }
            get
            {
                return m_psID;
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public ContextMenuStrip ContextMenuStrip = new ContextMenuStrip();
        /// <summary>
        /// The message shown when there is no data to report.
        /// </summary>
        public virtual string NoDataMessage
        {
            get
            {
                // Virtual, so subclasses can replace the default text.
                return "No data to report.";
            }
        }
        /// <summary>
        /// The image shown while querying the database or rendering.
        /// </summary>
        public static string ImageLocationClock_3
        {
            get
            {
                return PutTogetherPath(TNTLENImagesLocation, "clock_3.gif");
            }
        }
        
        #endregion Properties

        #region Constructors and Destructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="elementContainer"></param>
        /// <param name="Tag"></param>
        public HtmlObject(HtmlElement elementContainer, string Tag)
        {
            // The container must be assigned before Clear and CreateElement, because both depend
            // on it. With a null container, Clear returns quietly and CreateElement then throws.
            // No browser is set here, so CreateElement goes straight to _CreateElement.
            HtmlContainer = elementContainer;
            this.Tag = Tag;
            // Clear wipes whatever the container already held before the new element is appended.
            Clear();
            HtmlElement = CreateElement(this.Tag);
            Append(HtmlElement);
            // Every right-click inside the container is routed to _ContextMenu.
            HtmlContainer.AttachEventHandler("oncontextmenu", new EventHandler(_ContextMenu));

            // Applies the table styling only when Tag is "table".
            CheckForTableStyle();
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="browser"></param>
        /// <param name="Tag"></param>
        /// <param name="sID"></param>
        public HtmlObject(WebBrowser browser, string Tag, string sID)
        {
            // This constructor builds nothing. HtmlContainer and HtmlElement stay null until the
            // browser raises DocumentCompleted, so calls to CreateElement or Append before then
            // throw.
            this.Tag = Tag;
            this.ID = sID;
            AttachEventHandler(browser);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="browser"></param>
        protected virtual void AttachEventHandler(WebBrowser browser)
        {
            // Returns at once if a browser is already attached, so a second call neither replaces
            // the browser nor adds a second handler. A null browser leaves WebBrowser null and
            // attaches nothing.
            if (WebBrowser != null)
                return;
            try
            {
                WebBrowser = browser;

                if (WebBrowser != null)
                {
                    WebBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(DocumentCompleted);
                }
            }
            catch (Exception e)
            {
                // Exceptions raised while subscribing are shown in a message box and are not
                // rethrown.
                MessageBox.Show(e.Message);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual void Dispose()
        {
            // A new delegate for the same method and target compares equal to the one subscribed
            // earlier, so this removes the subscription made in AttachEventHandler.
            if (WebBrowser != null)
            {
                WebBrowser.DocumentCompleted -= new WebBrowserDocumentCompletedEventHandler(DocumentCompleted);
            }
            // The strip is disposed only when it has no owning container. A strip that belongs to
            // a container is left for that container to dispose.
            if (ContextMenuStrip != null && ContextMenuStrip.Container == null)
                ContextMenuStrip.Dispose();
        }
        #endregion Constructors and Destructors

        #region Public Methods
        #region Abstract Methods
        /// <summary>
        /// 
        /// </summary>
        public abstract void Render( );
        #endregion

        /// <summary>
        /// 
        /// </summary> 
        public void CreateMenu(object sender, EventArgs e)
        {
            // Ignores the incoming sender and raises OnCreateMenu with this object as the sender.
            // Nothing happens when there is no strip or no subscriber.
            if (ContextMenuStrip != null)
                if (m_CreateMenuEvent != null)
                    m_CreateMenuEvent(this, e);
        }
        /// <summary>
        /// 
        /// </summary>
        public void CheckForTableStyle()
        {
            // The comparison lowers the case first, so "TABLE" and "Table" also match. Each of the
            // three calls wraps HtmlElement in a new PELVAVIOElement.
            if (Tag.ToLower() == "table")
            {
                PELVAVIOElement(HtmlElement).ClassName = "listview";
                PELVAVIOElement(HtmlElement).Style.width = "98%";
                PELVAVIOElement(HtmlElement).Style.margin = "5 5 5 5";
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Runs on every document load. The order matters: the old container is cleared, a new
            // container and element are built in the new document, stylesheets are replayed,
            // subscribers run, menus are built, and Render runs last so that it finds everything
            // in place.
            WebBrowser wb = (WebBrowser)sender;
            // This clears the container that belonged to the previous document, if there was one,
            // before the field is replaced.
            Clear();
            // The browser's document is used directly, because CreateElement needs HtmlContainer,
            // and HtmlContainer is only now being created.
            HtmlContainer = wb.Document.CreateElement("div");
            if (ID.Trim().Length > 0)
            {
                HtmlContainer.SetAttribute("ID", ID);
            }
            // The loaded document must have a body. The container is appended after any content
            // the body already holds.
            wb.Document.Body.AppendChild(HtmlContainer);
            HtmlElement = wb.Document.CreateElement(this.Tag);
            HtmlContainer.AppendChild(HtmlElement);
            HtmlContainer.AttachEventHandler("oncontextmenu", new EventHandler(_ContextMenu));

            CheckForTableStyle();

            // The list is swapped out before the replay because AddStylesheet appends to
            // m_pstylesheets, and adding to an ArrayList while enumerating it throws
            // InvalidOperationException. Duplicates carry over: adding "a.css" twice records it
            // twice but produces only one link element.
            ArrayList pOldStyleSheets = m_pstylesheets;
            m_pstylesheets = new ArrayList();

            foreach (string sStyleSheetLine in pOldStyleSheets)
            {
                AddStylesheet(sStyleSheetLine);
            }

            // Subscribers run after the container and stylesheets exist and before Render, so they
            // can add elements or set state that Render will use.
            if (m_DocumentCompletedEvent != null)
            {
                m_DocumentCompletedEvent(this, e);
            }
            // This repeats what CreateMenu does, so that menu builders run once for each loaded
            // document.
            if (ContextMenuStrip != null && m_CreateMenuEvent != null)
                m_CreateMenuEvent(this, new EventArgs());

            // Exceptions from Render are written into the page by ReportException instead of
            // escaping from the browser event.
            try
            {
                Render();

            }
            catch (Exception ex)
            {
                ReportException(ex);
            }
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="tag"></param>
        public HtmlElement CreateElement(string tag )
        {
            // Marshals the call to the browser's thread when it comes from another thread.
            // InvokeRequired returns false while no handle exists, and the IsHandleCreated check
            // covers that case explicitly. Invoke blocks until _CreateElement has run on the
            // browser's thread.
            if ((WebBrowser != null)
                && WebBrowser.IsHandleCreated
                && WebBrowser.InvokeRequired)
            {
                HtmlObject.CreateElementDelegate de = new HtmlObject.CreateElementDelegate(
                    _CreateElement);
                // The lock on the browser serialises cross-thread creation calls for this browser
                // and the assignment to m_plastElement that goes with them.
                lock (WebBrowser)
                {
                    m_plastElement = (HtmlElement)WebBrowser.Invoke(de, new object[] { tag});
                    return m_plastElement;
                }
            }
            else
            {
                return _CreateElement(tag);
            }
        }
        private HtmlElement _CreateElement( string tag)
        {
            // Precondition: the container must exist, because new elements come from the
            // container's own document.
            if (this.HtmlContainer == null)
                throw new Exception("Cannot create html elements until the DocumentCompleted event is fired.");
            // The element is created in the document but is not attached to anything. Callers must
            // Append it or insert it somewhere themselves.
            m_plastElement = HtmlContainer.Document.CreateElement(tag);
            return m_plastElement;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="newElement"></param>
        public void Append(HtmlElement newElement )
        {
            // Each element is appended after the container's existing children, so the order of
            // Append calls is the order in which the elements are displayed.
            if (HtmlContainer == null)
                throw new Exception("Cannot create html elements until the DocumentCompleted event is fired.");
            HtmlContainer.AppendChild(newElement);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="heHtmlElement"></param>
        /// <returns></returns>
        public static bool Remove( HtmlElement heHtmlElement)
        {
            // Unwraps the managed element to its DOM node and delegates to the IHTMLDOMNode
            // overload. Any exception, including a failed cast, turns into false.
            if (heHtmlElement == null) return false;
            bool bRet = true;
            try
            {
                bRet = Remove((IHTMLDOMNode) heHtmlElement.DomElement);
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="HtmlDomNode"></param>
        /// <returns></returns>
        public static bool Remove( IHTMLDOMNode HtmlDomNode)
        {
            // Returns false for a null node, for a detached node with no parent, when removeChild
            // returns null, and when removeChild throws. It returns true only after the parent has
            // accepted the removal.
            if (HtmlDomNode == null) return false;
            if (HtmlDomNode.parentNode == null) return false;
            bool bRet = true;
            try
            {
                if (HtmlDomNode.parentNode.removeChild(HtmlDomNode) == null)
                    bRet = false;
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="elGenericHtmlElement"></param>
        /// <returns></returns>
        public static bool Remove( DispHTMLGenericElement elGenericHtmlElement)
        {
            // The generic element is cast to IHTMLDOMNode and handled by the node overload. A
            // failed cast is caught and reported as false.
            if (elGenericHtmlElement == null) 
                return false;
            bool bRet = true;
            try
            {
                bRet = HtmlObject.Remove((IHTMLDOMNode) elGenericHtmlElement);
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// 
        /// </summary>
        public void Clear()
        {
            // Without a container this does nothing. Setting InnerHtml to empty drops every child,
            // including the current HtmlElement, but the HtmlElement field keeps pointing at the
            // removed element until something reassigns it.
            if (HtmlContainer == null)
                return;
            HtmlContainer.InnerHtml = "";
        }
        /// <summary>
        /// 
        /// </summary>
        public virtual void Refresh()
        {
            // Rebuilds from scratch, then renders. It needs HtmlContainer, because CreateElement
            // throws without it, and that exception is not caught here since it happens outside
            // the try block.
            Clear();
            HtmlElement = CreateElement(this.Tag);
            Append(HtmlElement);
           // Applies the "listview" class and the margin like CheckForTableStyle does, but leaves
           // the width unset.
           if (this.Tag.ToLower() == "table")
            {
                PELVAVIOElement(HtmlElement).ClassName = "listview";
                PELVAVIOElement(HtmlElement).Style.margin = "5 5 5 5";
            }
            try
            {
                Render();
            }
            catch (Exception e)
            {
                ReportException(e);
            }
        }
        public void ReportException(Exception ex)
        {
            try
            {
                // Writes the message in bold and the stack trace in small text into a div appended
                // to the container, with CRLF line breaks in the trace converted to <br>.
                RenderDiv("<p><b>{0}</b></p><p><small>{1}</small></p>",
                       ex.Message, ex.StackTrace.Replace("\r\n", "<br>")
                       );
            }
            catch
            {
            }

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        protected void _ContextMenu(object target, EventArgs e)
        {
            // Stops the event from reaching outer handlers. Setting returnValue to true beforehand
            // lets OnContextMenu subscribers set it to false, which stops the strip from being
            // shown. The @ prefix is needed because event is a C# keyword.
            Window.@event.cancelBubble = true;
            Window.@event.returnValue = true;
            if (m_HtmlObjectEvent != null)
                m_HtmlObjectEvent(this, Window.@event);
            // The strip appears at the event's screen coordinates only if no subscriber cleared
            // returnValue.
            if (ContextMenuStrip != null && (bool)Window.@event.returnValue)
            {
                ContextMenuStrip.Show(Window.@event.screenX, Window.@event.screenY);
                 
            }
            // Setting returnValue to false cancels the browser's own context menu, whether or not
            // the strip was shown.
            Window.@event.returnValue = false;
        }

        /// <summary>
        /// 
        /// </summary>
        public PELVAVIOElement PELVAVIOElement(HtmlElement e)
        {
            // Returns a new wrapper on every call. Nothing is cached, so the callers repeat the
            // call for each property they set.
            return new PELVAVIOElement(e);
        }

        /// <summary>
        /// 
        /// </summary>
        public void AddStylesheet(string url)
        {
            // The URL is recorded before any check, so it is remembered even when there is no head
            // yet or when a matching link already exists. DocumentCompleted relies on this for the
            // replay.
            m_pstylesheets.Add(url);
            if (Head == null)
                return;
            IHTMLElementCollection linkElements = Document.getElementsByTagName("link");
            foreach (DispHTMLLinkElement link in linkElements)
            {
                if (link.href != null)
                {
                    // A link counts as a duplicate if its href matches case-insensitively, or if
                    // its id equals "L" followed by the URL's hash code in lowercase hex. Links
                    // whose href is null are skipped entirely, whatever their id is.
                    if (link.href.ToLower() == url.ToLower() || link.id == ("L" + url.GetHashCode().ToString("x")))
                        return;
                }
            }
            // Goes through CreateElement, so the link is created on the browser's thread when
            // needed. The new element is then appended to the head.
            DispHTMLLinkElement linkElement = (DispHTMLLinkElement)CreateElement("link").DomElement;
            linkElement.rel = "STYLESHEET";
            linkElement.type = "text/css";
            linkElement.href = url;
            linkElement.id = ("L" + url.GetHashCode().ToString("x"));
            Head.appendChild((IHTMLDOMNode)linkElement);

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="htmlDocument"></param>
        /// <param name="url"></param>
        public static void AddStylesheet(HtmlDocument htmlDocument, string url)
        {
            // Works on any HtmlDocument, independent of an instance, and throws when the document
            // has no head.
            DispHTMLDocument doc = (DispHTMLDocument)htmlDocument.DomDocument;
            IHTMLElementCollection htmlElementCollection = doc.getElementsByTagName("head");
            if (htmlElementCollection.length == 0)
                throw new Exception("No <head> defined");
            DispHTMLHeadElement head = (DispHTMLHeadElement)htmlElementCollection.item(null, 0);
            htmlElementCollection = doc.getElementsByTagName("link");
            foreach (DispHTMLLinkElement link in htmlElementCollection)
            {
                if (link.href != null)
                {
                    // This variant stores and compares its marker in title rather than id. Its
                    // marker therefore never matches links added by the instance method, although
                    // a matching href still prevents a duplicate.
                    if (link.href.ToLower() == url.ToLower() || link.title == ("L" + url.GetHashCode().ToString("x")))
                        return;
                }
            }
            // The element comes from the given document directly, with no marshalling to another
            // thread.
            DispHTMLLinkElement linkElement = (DispHTMLLinkElement)htmlDocument.CreateElement("link").DomElement;
            linkElement.rel = "STYLESHEET";
            linkElement.type = "text/css";
            linkElement.href = url;
            linkElement.title = ("L" + url.GetHashCode().ToString("x"));
            head.appendChild((IHTMLDOMNode)linkElement);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="htmlDocument"></param>
        /// <param name="url"></param>
        public static void AddJavascriptLink(HtmlDocument htmlDocument, string url)
        {
            // Uses the same head lookup and duplicate test as the static AddStylesheet, applied to
            // script src and to an "S"-prefixed hash stored in id.
            DispHTMLDocument doc = (DispHTMLDocument)htmlDocument.DomDocument;
            IHTMLElementCollection htmlElementCollection = doc.getElementsByTagName("head");
            if (htmlElementCollection.length == 0)
                throw new Exception("No <head> defined");
            DispHTMLHeadElement head = (DispHTMLHeadElement)htmlElementCollection.item(null, 0);
            htmlElementCollection = doc.getElementsByTagName("script");
            foreach (DispHTMLScriptElement link in htmlElementCollection)
            {
                // Inline scripts, whose src is null, are skipped by the duplicate test.
                if (link.src != null)
                {
                    if (link.src.ToLower() == url.ToLower() || link.id == ("S" + url.GetHashCode().ToString("x")))
                        return;
                }
            }
            DispHTMLScriptElement SE = (DispHTMLScriptElement)htmlDocument.CreateElement("script").DomElement;
            SE.language = "javascript";
            SE.src = url;
            SE.id = ("S" + url.GetHashCode().ToString("x"));
            head.appendChild((IHTMLDOMNode)SE);
       }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="name"></param>
        /// <param name="script"></param>
        public void AddJavascript(string name, string script)
        {
            // Requires HtmlContainer and a head, because Document and Head are used without null
            // checks. Scripts are deduplicated by id, compared case-insensitively with name, so
            // adding a second script under the same name does nothing.
            IHTMLElementCollection htmlElementCollection = Document.getElementsByTagName("script");
            foreach (DispHTMLScriptElement link in htmlElementCollection)
            {
                if (link.id != null)
                {
                    if (link.id.ToLower() == name.ToLower())
                        return;
                }
            }

            DispHTMLScriptElement dispScript = (DispHTMLScriptElement)CreateElement("script").DomElement;
            dispScript.id = name;
            dispScript.language = "javascript";
            // The code goes into the element's innerHTML, so the script is inline and has no src.
            dispScript.innerHTML = script;
            string sOuterHtml = dispScript.outerHTML;
            Head.appendChild((IHTMLDOMNode)dispScript);

        }
        /// <summary>
        /// 
        /// </summary>
        public virtual HtmlElement RenderDiv(string format, params object[] args)
        {
            // The arguments are formatted into the format string with String.Format, so any
            // literal braces in format must be doubled. For example, "<p>{0}</p>" with "x"
            // produces a div holding <p>x</p>. The div is appended after the existing content.
            HtmlElement heReturnElement = CreateElement("div");
            heReturnElement.InnerHtml = String.Format(format, args);
            PELVAVIOElement(heReturnElement).Style.margin = "5 10 10 5";
            Append(heReturnElement);
            return heReturnElement;
            
        }
        /// <summary> Gets the location of the images of the log engine resources.
        /// </summary>
        /// <returns>returns a location in the format:
        /// res://tntlen.dll/images/</returns>
        public static string TNTLENImagesLocation
        {
           get
           {
               return TNTLENLocation
                   + @"images/";
           }
        }
        /// <summary> Gets the location of the css files of the log engine resources.
        /// </summary>
        /// <returns>returns a location in the format:
        /// res://tntlen.dll/css/</returns>
        public static string TNTLENCSSLocation
        {
            get
            {
                return TNTLENLocation
                    + @"css/";
            }
        }
        /// <summary> Used when passing in a string containing a file name, this function will put it together properly with the string containing the file path.
        /// </summary>
        /// <param name="sFilePath">The file path. Can be empty.</param>
        /// <param name="sFileName">The file name.</param>
        /// <returns>returns a file and properly formatted path in the format:
        /// res://tntlen.dll/css/expand.gif</returns>
        public static string PutTogetherPath(string sFilePath, string sFileName)
        {
            // Both inputs are trimmed first, so null for either one throws here.
            sFilePath = sFilePath.Trim();
            sFileName = sFileName.Trim();
            // Adds "/" when the path is non-empty and ends with neither kind of slash, so an empty
            // path stays empty and adds no leading separator.
            if ((sFilePath.Length > 0 && !sFilePath.EndsWith("/"))
                && !sFilePath.EndsWith("\\"))
            {
                sFilePath = sFilePath += "/";
            }
            // Strips one leading "\" or "/" from the file name. An empty name fails both
            // StartsWith tests, so Remove never runs on an empty string.
            if ((sFileName.Length > 0
                && sFileName.StartsWith(@"\"))
                || sFileName.StartsWith("/")
                )
            {
                sFileName = sFileName.Remove(0, 1);
            }
            // Only the path has its backslashes converted. For example, ("C:\img", "\a.gif")
            // becomes "C:/img/a.gif", and ("", "/x.gif") becomes "x.gif".
            sFilePath = sFilePath.Replace(@"\", "/");
            return sFilePath + sFileName;
        }

        /// <summary> Used to toggle the expand and collapse image from expanded to contracted.
        /// </summary>
        /// <param name="heCollapseButton">This is the HtmlElement (i.e. type is DispHTMImgElement) image that will be toggled.
        /// It must be an image.</param>
        /// <param name="sStyle">This is the string varible that has the HTML element's current style. When the
        /// collapse button is toggled, this will be updated with the new style.</param>
        /// <returns>true on success, false on fail.</returns>
        public static bool SetCollapseImage( ref HtmlElement heCollapseButton, ref string sStyle)
        {
            // The starting value is only a placeholder, because the overload overwrites it on
            // success. This overload discards the resulting state.
            CollapseContollerType eCollapseType = CollapseContollerType.Collapsed;
            return SetCollapseImage(ref heCollapseButton, ref sStyle, ref eCollapseType);
        }

        /// <summary> Used to toggle the expand and collapse image from expanded to contracted.
        /// </summary>
        /// <param name="heCollapseButton">This is the HtmlElement (i.e. type is DispHTMImgElement) image that will be toggled.
        /// It must be an image.</param>
        /// <param name="sStyle">This is the string varible that has the HTML element's current style. When the
        /// collapse button is toggled, this will be updated with the new style.</param>
        /// <param name="eCollapseType">Returned depending on if the collapse button was in an expanded
        /// state or a collapsed state.</param>
        /// <returns>true on success, false on fail.</returns>
        public static bool SetCollapseImage(
            ref HtmlElement heCollapseButton, 
            ref string sStyle,
            ref CollapseContollerType eCollapseType)
        {
            // Toggles based on the current src. If it contains "collapse", the section was
            // expanded: the image switches to expand.gif, sStyle becomes "none" and the type
            // becomes Collapsed. Any other src switches to collapse.gif, "inline" and Expanded.
            // The image URLs are literal strings, so changing TNTLENLocation does not affect them.
            if (heCollapseButton == null) 
                return false;
            bool bSuccess = true;
            try
            {
                string sCurrSrc = heCollapseButton.GetAttribute("src").ToLower();
                if (sCurrSrc.IndexOf("collapse") > -1)
                {
                    heCollapseButton.SetAttribute("src", "res://tntlen.dll/images/expand.gif");
                    sStyle = "none";
                    eCollapseType = CollapseContollerType.Collapsed;
                }
                else
                {
                    heCollapseButton.SetAttribute("src", "res://tntlen.dll/images/collapse.gif");
                    sStyle = "inline";
                    eCollapseType = CollapseContollerType.Expanded;
                }
            }
            catch
            {
                // Any failure, for example while reading or writing the attribute, is reported as
                // false.
                bSuccess = false;
            }
            return bSuccess;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sTypeValue"></param>
        /// <param name="sTypeFullPath"></param>
        /// <returns></returns>
        public static bool GetEventTypeImagePath(string sTypeValue, ref string sTypeFullPath)
        {
            // Null or blank input returns false and leaves sTypeFullPath untouched.
            if (sTypeValue == null || sTypeValue.Trim().Length < 1)
                return false;
            bool bSuccess = true;
            try
            {
                sTypeValue = sTypeValue.Trim();
                string file = string.Empty;
                // The two full audit phrases are matched case-insensitively before the
                // first-letter rule. Without this check both would reduce to "A", which the switch
                // does not handle.
                if (sTypeValue.ToLower() == "audit success" || sTypeValue.ToLower() == "audit failure")
                {
                    file = sTypeValue.ToLower() == "audit failure" ? "I_eventauditfailure_ne.ico" : "I_eventauditsuccess_ne.ico";
                }
                else
                {
                    // Only the first character is used from here on. For example, "Warning"
                    // becomes "W" and selects the warning icon, and "error" becomes "e" and
                    // selects the error icon.
                    if (sTypeValue.Length > 1)
                        sTypeValue = sTypeValue.Substring(0, 1);
                    // Each case lists both letter cases. A letter with no case leaves file empty,
                    // so the result is just the image directory path and the method still returns
                    // true.
                    switch (sTypeValue)
                    {
                        case "c":
                        case "C":
                            file = "I_eventcritical_ne.ico";
                            break;
                        case "s":
                        case "S":
                            file = "I_eventauditsuccess_ne.ico";
                            break;
                        case "i":
                        case "I":
                            file = "I_eventauditinformational_ne.ico";
                            break;
                        case "e":
                        case "E":
                            file = "I_eventerror_ne.ico";
                            break;
                        case "f":
                        case "F":
                            file = "I_eventauditfailure_ne.ico";
                            break;
                        case "w":
                        case "W":
                            file = "I_eventwarning_ne.ico";
                            break;
                        case "v":
                        case "V":
                            file = "I_eventverbose_ne.ico";
                            break;
                    } // end of switch (sTypeValue)...
                }
                sTypeFullPath = string.Format("file://{0}", PutTogetherPath(AppSettings.ImageDirectoryPath, file));
            }
            catch
            {
                bSuccess = false;
            }
            return bSuccess;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="heHtmlElement"></param>
        /// <returns></returns>
        public static bool ClearAllChildElements( HtmlElement heHtmlElement)
        {
            bool bRet = true;
            try
            {
                // Tries to empty the element by clearing its InnerText. A null element is skipped
                // and the method still returns true.
                if (heHtmlElement != null && heHtmlElement.InnerHtml != null)
                {
                    string s =  heHtmlElement.GetAttribute("InnerText") ;
                    if (s != null || s.Length > 0)
                    {
                        heHtmlElement.SetAttribute("InnerText", "");
                    }
                }
            }
            catch (NotSupportedException)
            {
                // If the InnerText approach throws NotSupportedException, the method instead
                // removes each child through Remove(HtmlElement). Other exceptions propagate, and
                // the return value is true whenever the method returns normally.
                foreach (HtmlElement htmlElement in heHtmlElement.Children)
                {
                    Remove(htmlElement);
                }
            }
            return bRet;
        }
        /// <summary> Used to convert a string containing the InnerHtml of an html element into a HtmlElement and then returned.
        /// </summary>
        /// <param name="sHtml">The passed in string in html that will be converted to HtmlElement.</param>
        /// <param name="heElement">The HtmlElement returned containing the caller's HtmlElement with the data passed
        /// in from sHtml with the InnerHtml set to the data in sHtml.</param>
        /// <returns>true if successful, false if not.</returns>
        public bool GetHtmlElementFromStringHtml(
            string sHtml,
            ref HtmlElement heElement
            )
        {
            // Returns false, leaving heElement unchanged, for blank HTML or a null heElement. The
            // incoming element is only checked for null and is then replaced.
            if (sHtml == null || sHtml.Trim().Length < 1)
                return false;
            if (heElement == null)
                return false;
            bool bReturn = true;
            try
            {
                // The temporary DIV is never appended, so it serves only to parse the string. For
                // example, "<span>a</span><span>b</span>" yields the first span only.
                HtmlElement SubEle = CreateElement("DIV");
                // Because we don't want our Tbody and Thead in their own DIVs,
                // we created a psuedo div and now we're extracting the inside of it.
                SubEle.InnerHtml = sHtml;
                // HTML that parses to no element children, such as plain text, makes this index
                // throw. The exception is caught below and the method returns false.
                heElement = SubEle.Children[0];
            }
            catch (Exception e)
            {
                // The exception is recorded through PELVAVIOTrace.TraceException inside a using
                // block, so the trace object is disposed before false is returned.
                using (PELVAVIOTrace pelvavioTrace
                    = new PELVAVIOTrace(this.GetType(),
                    "GetHtmlElementFromStringHtml"))
                {
                    pelvavioTrace.TraceException(e);
                }
                bReturn = false;
            }
            return bReturn;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="eTableSectionType"></param>
        /// <returns></returns>
        public static string GetTableSectionTypeString( TableSectionType eTableSectionType)
        {
            // An enum value outside the three named members, such as an integer cast to the enum,
            // returns the empty string.
            string sSectionType = string.Empty;
            if (eTableSectionType
                == TableSectionType.Header)
            {
                sSectionType = "thead";
            }
            else if (eTableSectionType == TableSectionType.Body)
            {
                sSectionType = "tbody";
            }
            else if (eTableSectionType == TableSectionType.Footer)
            {
                sSectionType = "tfoot";
            }
            return sSectionType;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sMessage"></param>
        protected void ShowMessageTable(string sMessage)
        {
            // Creates the element from the container's document directly, without CreateElement's
            // thread marshalling, so it needs HtmlContainer. The message is appended after the
            // existing content and nothing is cleared first.
            HtmlElement heMessageElement = this.HtmlContainer.Document.CreateElement("DIV");
            heMessageElement.InnerHtml = HtmlObject.GetMessageTableHtml(sMessage);
            HtmlContainer.AppendChild(heMessageElement);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sTitle"></param>
        /// <returns></returns>
        public static string GetQueryingDatabaseHtml(string sTitle)
        {
            // {0} is the bold title and {1} is the clock image URL. The template contains no
            // literal braces, which String.Format requires; any braces added to it must be
            // doubled. The body row has no tbody, so the HTML parser inserts one implicitly.
            return string.Format(
                @"
                                    <table class=listview width='98%' style='margin:5 5 5 5;'>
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
                                                <small>Querying database, please wait...</small>
                                            </td>
                                        </tr>
                                    </table>"
                                    , sTitle, ImageLocationClock_3);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        public static string GetMessageTableHtml(string sMessage)
        {
            // Wraps the message, inserted as is, in a centred paragraph inside a single-cell
            // table.
            return string.Format(
"<TABLE class=ListView style='margin:5 5 5 5;'> \n" +
"    <TBODY> \n" +
"        <TR> \n" +
"           <TD> \n" +
"                <p style='text-align:center;'> \n" +
"                    {0} \n" +
"                </p> \n" +
"            </TD> \n" +
"        </TR> \n" +
"    </TBODY> \n" +
"</TABLE> \n"
                ,sMessage);
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sTitle"></param>
        /// <returns></returns>
        protected string GetRenderingDisplayhtml(string sTitle)
        {
            // Uses the same layout as GetQueryingDatabaseHtml with different status text. It is an
            // instance method, but it uses no instance state.
            return string.Format(
                                    @"
                                    <table class=listview width='98%' style='margin:5 5 5 5;'>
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
                                            <small>Rendering display...</small>
                                        </td>
                                    </tr>
                                    </table>", sTitle, ImageLocationClock_3);

        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        public static string GetDivErrorMessageHtmlString(string sMessage)
        {
            // The message is wrapped twice. "Oops" becomes a centred paragraph, and that paragraph
            // is placed in bold inside a DIV with class red.
            sMessage = HtmlObject.GetTextParagraphHtml(sMessage);
            string sRetVal =
                @"<DIV class='red'>
                                <b>
                                    {0}
                                </b>
                             </DIV>";
            sRetVal = String.Format(sRetVal, sMessage);
            return sRetVal;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        protected static string GetSessionHasBeenDisconnectedStringHtml()
        {
            // String.Format is called with no arguments, so it returns the text unchanged as long
            // as the text contains no braces.
            return string.Format("<p class=red>\r\n" +
                "                                              <b>\r\n" +
                "                                                 Session has been disconnected from the server\r\n" +
                "                                              </b>\r\n" +
                      "                                   </p>");
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="sSession"></param>
        /// <returns></returns>
        public static string GetProductCodeBodyID(Session sSession)
        {
            // Without a session the result is ELMProductCodes.ELMGeneral as a string, with no
            // suffix. With a session the result is the product code that AppSettings derives from
            // sSession.ITNTSession, followed by "IDBody".
            string sProductCodeBodyID = ELMProductCodes.ELMGeneral + "";
            if (sSession != null)
            {
                sProductCodeBodyID = AppSettings.GetELMProductCodeFromSession(sSession.ITNTSession) + "";
                sProductCodeBodyID += "IDBody";
            }

            return sProductCodeBodyID;
        }

        /// <summary>
        /// Fills three placeholders: the section name in bold, the description after a line break,
        /// and the main content in the single body cell. All three are inserted as raw HTML.
        /// </summary>
        public static string GetTableForHtmlElementInnerHtml(
            string sSectionName,
            string sDescription,
            string sMainCellContent
            )
        {
            string sHtml =
                @"<table class=listview style='margin:5 5 5 5;'>
                                <thead>
                                    <tr>
                                        <td><b>{0}</b><br>{1}</td>
                                    </tr>
                                </thead>
                                <tbody>
                                    <tr>
                                        <td>{2}</td>
                                    </tr>
                                </tbody>
                            </table>";
            sHtml = string.Format(sHtml,
                sSectionName,
                sDescription,
                sMainCellContent);
            return sHtml;
        }

        /// <summary>
        /// The message is centred with a margin on each side. GetDivErrorMessageHtmlString builds
        /// on this output.
        /// </summary>
        public static string GetTextParagraphHtml(string sMessage)
        {
            string s = @"<p style='margin: 5 5 5 5;text-align:center;'>
                                {0}
                            </p>";
            s = string.Format(s, sMessage);
            return s;
        }
        #endregion Public Methods
    }
}
