/*
 * Loads report definition XML files from a configured folder and wraps each one in a
 * ReportDefinitionXml. That object exposes attributes and node sets under the TNTREPORT element,
 * and guards edits with a machine-wide named mutex chosen by file name. ReportDefinitionManager is
 * the static entry point. GetReport resolves a name to a file inside the definitions folder and
 * caches the parsed object in the ASP.NET cache by full path, so the entry is dropped when the
 * file changes. GetEditableReport works on a copy of that object, or rebuilds one from XML kept by
 * CacheManager, and stamps the editing user so every other user gets a read-only copy while the
 * cached XML lives. Save requires the caller to hold Lock first; listing, sorting, category and
 * schedule-job queries all go through GetReport.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.Web;
using System.Web.Caching;
using System.Xml;

namespace ELM.WebViewer.Data
{
    #region ReportDefinitionXml

    public class ReportDefinitionXml : IDisposable
    {
        /// <summary>
        /// Element names used to build XPath queries below; each is matched anywhere in the
        /// document through a // prefix.
        /// </summary>
        public const string TNTREPORTCHAPTER = "TNTREPORTCHAPTER";
        public const string TNTGLOSSARYENTRY = "GlossaryEntry";
        public const string MONITORITEM = "MonitorItem";
        /// <summary>
        /// Parsed document with whitespace preserved; it stays null when the file text is empty,
        /// and XML then returns an empty string.
        /// </summary>
        private XmlDocument m_objXMLReportDefinition;
        /// <summary>
        /// Count of acquires not yet released; Save treats a positive value as proof that the
        /// caller holds the lock.
        /// </summary>
        private int m_nLockCount;
        private FileInfo	m_FileInfo;
        /// <summary>
        /// Created lazily on the first lock from the lower-cased file name with a Global prefix, so
        /// every instance and process using the same file name contends for one mutex.
        /// </summary>
        private Mutex		m_mutex;
        /// <summary>
        /// Set by GetEditableReport when another user owns the edit; Save refuses to write while it
        /// is true. It is not stored in the XML.
        /// </summary>
        private bool		m_bReadOnly;
        /// <summary>
        /// Set by InternalDispose; AcquireWriteLock throws ObjectDisposedException once it is true.
        /// </summary>
        private bool		m_bDisposed;

        #region Constructor

        /// <summary>
        /// Reads the whole file while holding the named mutex, so no other lock holder writes the
        /// file mid-read. Any SystemException is rethrown as an Exception that names the file and
        /// keeps the original as its inner exception.
        /// </summary>
        public ReportDefinitionXml(FileInfo fileinfo)
        {
            try
            {
                m_FileInfo = fileinfo;

                string xml = string.Empty;

                using (ReportDefinitionXml.WriteLock WriteLock = Lock)
                {
                    xml = string.Empty;
                    using (StreamReader sr = File.OpenText(m_FileInfo.FullName))
                    {
                        xml = sr.ReadToEnd();
                        if (!String.IsNullOrEmpty(xml))
                        {
                            // Each occurrence of the first type name in the raw text becomes the
                            // second before parsing, so a later Save writes only the second name
                            // back.
                            xml = xml.Replace("TNTEE.EventFilter", "TNTEE.IncludeFilter");
                            m_objXMLReportDefinition = new XmlDocument();
                            // Keeping whitespace preserves the file's layout when Save writes it
                            // back, including the newline-and-tab nodes that Agents and
                            // ScheduleJobs insert.
                            m_objXMLReportDefinition.PreserveWhitespace = true;
                            m_objXMLReportDefinition.LoadXml(xml);
                        }
                    }
                }
            }
            catch (System.SystemException exc)
            {
                m_objXMLReportDefinition = null;
                throw new Exception(String.Format("Error loading {0}", m_FileInfo.FullName), exc);
            }
        }

        public void Dispose()
        {
            InternalDispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Closes the mutex and marks the object disposed so later locking throws. The document is
        /// kept, so members that read only the document still work. Exceptions are swallowed so
        /// this can also run from the finaliser.
        /// </summary>
        protected virtual void InternalDispose()
        {
            try
            {
                if (null != m_mutex)
                {
                    m_mutex.Close();
                    m_mutex = null;
                }
                m_FileInfo = null;
                m_bDisposed = true;
            }
            catch { }
        }

        /// <summary>
        /// Finaliser
        /// </summary>
        ~ReportDefinitionXml()
        {
            InternalDispose();
        }

        /// <summary>
        /// Deep-copies by re-parsing the source's OuterXml, so edits to the copy leave the shared
        /// cached original untouched. The copy shares the FileInfo and therefore the same named
        /// mutex, and its ReadOnly starts false.
        /// </summary>
        public ReportDefinitionXml(ReportDefinitionXml Copy)
        {
            m_FileInfo = Copy.m_FileInfo;
            // The lock is released when the using block ends, so the new object comes back
            // unlocked.
            using (this.Lock)
            {
                m_objXMLReportDefinition = new XmlDocument();
                m_objXMLReportDefinition.PreserveWhitespace = true;
                m_objXMLReportDefinition.LoadXml(Copy.m_objXMLReportDefinition.OuterXml);
            }
        }

        /// <summary>
        /// Builds a report from XML text such as the edit copy kept in CacheManager, while keeping
        /// the file identity that locking and saving use.
        /// </summary>
        public ReportDefinitionXml(string sXML, FileInfo fileInfo)
        {
            m_FileInfo = fileInfo;
            using (this.Lock)
            {
                m_objXMLReportDefinition = new XmlDocument();
                m_objXMLReportDefinition.PreserveWhitespace = true;
                m_objXMLReportDefinition.LoadXml(sXML);
            }
        }
        #endregion

        #region Locking

        /// <summary>
        /// Each read acquires the mutex at once and returns a new holder. The holder must be
        /// disposed, normally with using, or the mutex stays owned by this thread.
        /// </summary>
        public WriteLock Lock
        {
            get { return new WriteLock(this); }
        }

        public class WriteLock : IDisposable
        {
            private ReportDefinitionXml m_report;
            public WriteLock(ReportDefinitionXml report)
            {
                m_report = report;
                report.AcquireWriteLock();
            }

            public void Dispose()
            {
                if (m_report != null)
                    m_report.ReleaseWriteLock();
            }
        }

        /// <summary>
        /// Creates the named mutex on first use, then blocks until this thread owns it. A Mutex can
        /// be re-entered by its owning thread, so each acquire needs exactly one matching release.
        /// </summary>
        protected void AcquireWriteLock()
        {
            if (m_bDisposed)
            {
                throw new ObjectDisposedException("ReportDefinitionXml");
            }

            try
            {
                if (null == m_mutex)
                {
                    bool boolCreateNew;
                    // initiallyOwned is false, so ownership comes only from the WaitOne below; the
                    // created-new flag is not read.
                    m_mutex = new Mutex(false,
                        "Global\\" + m_FileInfo.Name.ToLower(), 
                        out boolCreateNew);
                }

                m_mutex.WaitOne();
                m_nLockCount++;
            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex still hands ownership to this thread, so the count is raised
                // just as after a normal wait.
                m_nLockCount++;
            }
            catch (System.Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Lowers the count and releases one level of ownership. Failures such as releasing from a
        /// thread that does not own the mutex are swallowed, after the count has already been
        /// lowered.
        /// </summary>
        protected void ReleaseWriteLock()
        {
            if (null != m_mutex)
            {
                try
                {
                    m_nLockCount--;
                    m_mutex.ReleaseMutex();
                }
                catch { }
            }
        }

        #endregion Locking

        #region Properties
        public string XML
        {
            get
            {
                if (null != m_objXMLReportDefinition)
                {
                    return m_objXMLReportDefinition.OuterXml;
                }
                else
                {
                    return "";
                }
            }
        }
        /// <summary>
        /// Reads and writes the title attribute of the TNTREPORT element through XmlHelper, with an
        /// empty default. SortComparer sorts by it.
        /// </summary>
        public string Title
        {
            get
            {
                return XmlHelper.ChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "title", "");
            }
            set
            {
                XmlHelper.SetChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "title", value);
            }
        }

        /// <summary>
        /// Holds the upper-cased, backslash-doubled name stamped by GetEditableReport; comparing it
        /// with the current user decides ReadOnly.
        /// </summary>
        public string EditUserName
        {
            get
            {
                return XmlHelper.ChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "editUserName", "");
            }
            set
            {
                XmlHelper.SetChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "editUserName", value);
            }
        }

        /// <summary>
        /// Stamped with the local time when an edit copy is first created and cleared by Save,
        /// together with EditUserName.
        /// </summary>
        public string EditStartTime
        {
            get
            {
                return XmlHelper.ChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "editStartTime", "");
            }
            set
            {
                XmlHelper.SetChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "editStartTime", value);
            }
        }

        public bool ReadOnly
        {
            get
            {
                return m_bReadOnly;
            }
            set
            {
                m_bReadOnly = value;
            }
        }
        public string Description
        {
            get
            {
                return XmlHelper.ChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "description", "");
            }
        }
        /// <summary>
        /// The defaultdaterange attribute is read with no default and compared in lower case, so
        /// None and NONE also mean no change. Any other value goes to
        /// PELVAVIODateRangeType.Convert.
        /// </summary>
        public ELM.Common.Database.PELVAVIODateRange DefaultDateRange
        {
            get
            {
                string sDateRange = XmlHelper.ChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "defaultdaterange");
                
                // "none" is a special condition that exists for the query report to chart report interface
                if (sDateRange.ToLower() == "none")
                {
                    return Common.Database.PELVAVIODateRange.NoChange;
                }

                return Reports.PELVAVIODateRangeType.Convert(sDateRange);
            }
        }

        /// <summary>
        /// False only for the none marker; any other value counts as using a date range.
        /// </summary>
        public bool UsesDateRange
        {
            get
            {
                string sDateRange = XmlHelper.ChildAttributeValue(m_objXMLReportDefinition, "TNTREPORT", "defaultdaterange");
                
                // "none" is a special condition that exists for the query report to chart report interface
                if (sDateRange.ToLower() == "none")
                {
                    return false;
                }

                return true;
            }
        }
        /// <summary>
        /// Only the file name, without its directory. It names the mutex, forms the edit cache key
        /// and is the target file name in Save.
        /// </summary>
        public string FileName
        {
            get
            {
                return m_FileInfo.Name;
            }
        }
        
        public FileInfo FileInfo
        {
            get
            {
                return m_FileInfo;
            }
        }

        public XmlNodeList Chapters
        {
            get
            {
                string strXPath = String.Format("//{0}", TNTREPORTCHAPTER);

                string strProductCode = ELM.Common.Utils.AppSettings.Value["ELMProductCode"];
                if (strProductCode.StartsWith("ELM"))
                {
                    strXPath += String.Format(
                        "[@product='ELM' or not(@product)]");
                }
                else if (strProductCode.StartsWith("EPM"))
                {
                    strXPath += String.Format(
                        "[@product='EPM' or not(@product)]");
                }

                return m_objXMLReportDefinition.SelectNodes(strXPath);
            }
        }

        public XmlNodeList GlossaryNodes
        {
            get
            {
                string strXPath = String.Format("//{0}", TNTGLOSSARYENTRY);
                return m_objXMLReportDefinition.SelectNodes(strXPath);
            }
        }

        public XmlNodeList QueryNodes
        {
            get
            {
                return m_objXMLReportDefinition.SelectNodes("//QUERY");
            }
        }

        /// <summary>
        /// Returns the TNTAGENTS element. If it is missing, the getter first appends a
        /// newline-and-tab whitespace node and then a new TNTAGENTS element at the end of the first
        /// TNTREPORT, so reading this property can change the document.
        /// </summary>
        public XmlNode Agents
        {
            get
            {
                XmlNode AgentNode = m_objXMLReportDefinition.SelectSingleNode("//TNTAGENTS");
                if (AgentNode == null)
                {
                    XmlNode ReportNode = m_objXMLReportDefinition.SelectSingleNode("//TNTREPORT");
                    AgentNode = m_objXMLReportDefinition.CreateNode(XmlNodeType.Element, "TNTAGENTS", null);
                    XmlWhitespace whitespace = ReportNode.OwnerDocument.CreateWhitespace("\r\n\t");
                    ReportNode.AppendChild(whitespace);
                    ReportNode.AppendChild(AgentNode);
                }
                return AgentNode;
            }
        }

        /// <summary>
        /// Expands each Category child of TNTAGENTS into its agents through
        /// AgentUtilities.CategoryAgents and merges them by key; when two categories list the same
        /// agent, the later category's value wins. Unlike Agents, it never creates TNTAGENTS and
        /// returns an empty collection without it.
        /// </summary>
        public System.Collections.Specialized.NameValueCollection AssignedAgents(Session ELMSession)
        {
            System.Collections.Specialized.NameValueCollection AssignedAgents = new System.Collections.Specialized.NameValueCollection();
            XmlNode AgentNode = m_objXMLReportDefinition.SelectSingleNode("//TNTAGENTS");
            if (null != AgentNode)
            {
                XmlNodeList categoryNodes = AgentNode.SelectNodes("Category");
                foreach (XmlNode xmlNode in categoryNodes)
                {
                    System.Collections.Specialized.NameValueCollection agentList = ELM.WebViewer.Utilities.AgentUtilities.CategoryAgents(ELMSession, xmlNode.InnerText);
                    foreach (string agent in agentList)
                    {
                        AssignedAgents[agent] = agentList[agent];
                    }
                }
            }
            return AssignedAgents;
        }

        public bool SQLDebug
        {
            get
            {
                XmlNode PELVAVIOReportNode = m_objXMLReportDefinition.SelectSingleNode("//TNTREPORT");
                // A missing sqldebug attribute gives false; text that is not a boolean makes
                // Convert.ToBoolean throw FormatException.
                return System.Convert.ToBoolean(XmlHelper.AttributeValue(PELVAVIOReportNode, "sqldebug", "false"));
            }
        }

        #endregion Properties

        #region Methods

        public void Save()
        {
            // Writes into the shared definitions folder under this report's file name.
            Save(ReportDefinitionManager.ReportDefinitionsFolder);
        }

        public void Save(string path)
        {
            // A zero count means no Lock on this object is outstanding; the mutex field alone can
            // remain from an earlier, already released lock.
            if (m_mutex == null || m_nLockCount <= 0)
            {
                throw new InvalidOperationException(ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_ERROR_LOCK_REPORT_BEFORE_SAVING"));
            }

            if (ReadOnly)
            {
                throw new InvalidOperationException(ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_ERROR_SAVING_READ_ONLY_REPORT"));
            }
            // The edit markers are cleared in memory before writing, so the saved file names no
            // edit owner.
            EditStartTime = "";
            EditUserName = "";
            // A folder path without a trailing backslash gets one before FileName is appended.
            if (!path.EndsWith("\\"))
            {
                path += "\\";
            }
            string fileUrl = path + FileName;
            if (File.Exists(fileUrl))
            {
                // Setting only the Archive attribute clears any others, such as read-only, so the
                // existing file can be overwritten.
                File.SetAttributes(fileUrl, FileAttributes.Archive);
            }
            if (m_objXMLReportDefinition != null)
            {
                // When no document was loaded, nothing is written, although the file attributes
                // have already been reset.
                m_objXMLReportDefinition.Save(fileUrl);
            }
        }
        #endregion

        #region Schedule Jobs
        /// <summary>
        /// Replaces any job with the same id, stamps the item with this report's file name, copies
        /// it into a new SCHEDULE element and reformats the container's whitespace. Nothing reaches
        /// disk until Save.
        /// </summary>
        public void AddScheduleJob(ScheduleJobDescriptionXml item)
        {
            // remove the job if it already exists
            RemoveScheduleJob(item);

            item.Report = FileName;                         // assign the report file name to the item
            XmlNode nodeJob = ScheduleJobs;
            XmlNode nodeItem = m_objXMLReportDefinition.CreateElement("SCHEDULE");

            // copy the contents of the item onto the report schedule job
            item.CopyTo(nodeItem);
            // Prepending keeps the most recently added job first in document order.
            nodeJob.PrependChild(nodeItem);
            XmlHelper.FormatXml(nodeJob);
        }

        public void RemoveScheduleJob(ScheduleJobDescriptionXml item)
        {
            // find the schedule job by its id
            XmlNode NodeDescription = ScheduleJobs.SelectSingleNode("*[@id='" + item.ID + "']");
            // Only direct children of SCHEDULEJOBDESCRIPTIONS whose id attribute matches are
            // removed; reading ScheduleJobs above creates that container if it was missing.
            if (NodeDescription != null)
            {
                ScheduleJobs.RemoveChild(NodeDescription);
            }
        }

        /// <summary>
        /// Used for the values in the schedule job description list on the schedule fixed views page
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public ScheduleJobDescriptionXml GetScheduleJob(string sID)
        {
            // find the schedule job by its id
            XmlNode NodeDescription = m_objXMLReportDefinition.SelectSingleNode("//*[@id='" + sID + "']");
            // The query matches any element in the document with that id, not only SCHEDULE
            // children, and takes the first in document order.
            if (NodeDescription != null)
            {
                return new ScheduleJobDescriptionXml(NodeDescription);
            }
            return null;
        }

        /// <summary>
        /// This is the result used for the single result aggregate expandable table widget
        /// </summary>
        public ScheduleJobResultXml ScheduleJobResult
        {
            get
            {
                // Takes only the first result element found under any Results element;
                // ScheduleJobResults returns all of them in document order.
                XmlNode node = m_objXMLReportDefinition.SelectSingleNode(String.Format("//Results/{0}", ScheduleJobResultXml.NODENAME));
                if (node == null)
                    return null;

                return new ScheduleJobResultXml(node);
            }
        }


        /// <summary>
        /// This returns an array of results, used for multiple result aggregates
        /// </summary>
        public System.Collections.ArrayList ScheduleJobResults
        {
            get
            {
                System.Collections.ArrayList alResults = new System.Collections.ArrayList();
                XmlNodeList nodeList = m_objXMLReportDefinition.SelectNodes(String.Format("//Results/{0}", ScheduleJobResultXml.NODENAME));
                foreach (XmlNode node in nodeList)
                {
                    alResults.Add(new ScheduleJobResultXml(node));
                }
                return alResults;
            }
        }

        public XmlNode ScheduleJobs
        {
            get
            {
                // Locks on the document object so two threads of this process cannot both find the
                // container missing and add two. It does not take the named mutex.
                lock (m_objXMLReportDefinition)
                {
                //find the SCHEDULEJOBDESCRIPTIONS node in report definition
                XmlNode JobNode = m_objXMLReportDefinition.SelectSingleNode("//SCHEDULEJOBDESCRIPTIONS");

                if (JobNode == null)
                {
                    //add the SCHEDULEJOBDESCRIPTIONS node if it does not exist in report definition
                    XmlNode ReportNode = m_objXMLReportDefinition.SelectSingleNode("//TNTREPORT");
                    // The new container goes at the end of the first TNTREPORT, after a
                    // newline-and-tab whitespace node, so a TNTREPORT element has to exist.
                    JobNode = m_objXMLReportDefinition.CreateNode(XmlNodeType.Element, "SCHEDULEJOBDESCRIPTIONS", null);
                    XmlWhitespace whitespace = ReportNode.OwnerDocument.CreateWhitespace("\r\n\t");
                    ReportNode.AppendChild(whitespace);
                    ReportNode.AppendChild(JobNode);
                }
                return JobNode;
                }
            }
        }

        /// <summary>
        /// Get all schedule jobs defined in the report.
        /// </summary>
        public XmlNodeList ScheduleJobDescriptions
        {
            get
            {
                // Only SCHEDULE children are returned, and reading this can add an empty container
                // to the document.
                return ScheduleJobs.SelectNodes("SCHEDULE");
            }
        }

        /// <summary>
        /// Used for the value in the Schedule Results dropdown on the view/print schedule results page
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public ScheduleJobResultXml GetScheduleJobResult(string sID)
        {
            // Uses the same document-wide id lookup as GetScheduleJob, so whichever element with
            // that id comes first is wrapped as a result.
            XmlNode NodeDescription = m_objXMLReportDefinition.SelectSingleNode("//*[@id='" + sID + "']");
            if (NodeDescription != null)
                return new ScheduleJobResultXml(NodeDescription);
            return null;
        }

        public void RemoveScheduleJobResult(ScheduleJobResultXml result)
        {
            // Detaches the wrapped node from its parent in memory; the file changes only on Save.
            result.XmlNode.ParentNode.RemoveChild(result.XmlNode);
        }
        #endregion

        #region Monitor Items For This Report
        /// <summary>
        /// Property that determines if this report can be assigned to agents
        /// by checking if it has any monitor items
        /// </summary>
        public bool AssignToAgents
        {
            get
            {
                // Counts monitor items of every product and enabled state, unlike MonitorItemsXml.
                XmlNodeList objXmlNodeList = m_objXMLReportDefinition.SelectNodes(String.Format("//{0}", MONITORITEM));
                return objXmlNodeList.Count > 0;
            }
        }

        /// <summary>
        /// Returns a list of all monitor items for a report
        /// </summary>
        /// <returns></returns>
        public System.Collections.ArrayList MonitorItems(ItemState enumItemState)
        {
            // Collects distinct, non-empty id attributes in first-seen order from the items that
            // MonitorItemsXml selects.
            System.Collections.ArrayList MonitorItemList = new System.Collections.ArrayList();
            XmlNodeList MonitorItemNodes = MonitorItemsXml(enumItemState);
            foreach (XmlNode node in MonitorItemNodes)
            {
                string strID = XmlHelper.AttributeValue(node, "id", "");
                if (strID != String.Empty && !MonitorItemList.Contains(strID))
                {
                    MonitorItemList.Add(strID);
                }
            }
            return MonitorItemList;
        }

        public XmlNodeList MonitorItemsXml(ItemState enumItemState)
        {
            string strXPath = String.Format("//{0}", MONITORITEM);

            string strProductCode = ELM.Common.Utils.AppSettings.Value["ELMProductCode"];
            string strProductOnly = "";

            // The product-code prefix picks one filter, which keeps items tagged with that product
            // or with no product attribute at all.
            if (strProductCode.StartsWith("ELM"))
            {
                strProductOnly += String.Format(
                    " (@product='ELM' or not(@product))");
            }
            else if (strProductCode.StartsWith("EPM"))
            {
                strProductOnly += String.Format(
                    " (@product='EPM' or not(@product))");
            }
            else if(strProductCode.StartsWith("EEM"))
            {
                strProductOnly += String.Format(
                    " (@product='EEM' or not(@product))");
            }
            else
            {
                strProductOnly += String.Format(
                    " (@product>'' or not(@product))");
            }

            // Example: Enabled with an ELM code builds //MonitorItem[@enabled!='False' and
            // @enabled!='false' and (@product='ELM' or not(@product))]. An item with no enabled
            // attribute matches neither Enabled nor Disabled, because XPath comparisons against a
            // missing attribute are false, so it appears only under Any.
            switch (enumItemState)
            {                
                case ItemState.Enabled:
                    strXPath += String.Format("[@enabled!='False' and @enabled!='false' and {0}]", strProductOnly);
                    break;

                case ItemState.Disabled:
                    strXPath += String.Format("[(@enabled='False' or @enabled='false') and {0}]", strProductOnly);
                    break;

                default: // Any
                    strXPath += String.Format("[{0}]", strProductOnly);
                    break;
            }
            
            return m_objXMLReportDefinition.SelectNodes(strXPath);
        }

        public System.Collections.ArrayList MonitorItemSourceFiles
        {
            get
            {
                // Distinct, non-empty src attributes across all monitor items the product filter
                // keeps, whatever their enabled state, in first-seen order.
                System.Collections.ArrayList SourceFileList = new System.Collections.ArrayList();
                XmlNodeList SourceFileNodes = MonitorItemsXml(ItemState.Any);
                foreach (XmlNode node in SourceFileNodes)
                {
                    string strSource = XmlHelper.AttributeValue(node, "src", "");
                    if (strSource != String.Empty && !SourceFileList.Contains(strSource))
                    {
                        SourceFileList.Add(strSource);
                    }
                }
                return SourceFileList;
            }
        }

        #endregion Monitor Items For This Report

        #region Configuration
        /// <summary>
        /// Determines if the report is associated with a agent guid
        /// </summary>
        /// <param name="sGuid"></param>
        /// <returns></returns>
        public bool AgentInUse(string sGuid)
        {
            // True when the whole text of some Category under TNTAGENTS equals the guid exactly,
            // case included.
            return m_objXMLReportDefinition.SelectSingleNode(String.Format("//TNTAGENTS/Category[.='{0}']", sGuid)) != null;
        }

        public bool MonitorItemInUse(string sGuid)
        {
            // Matches a MonitorItem with that id whatever its product or enabled state.
            return m_objXMLReportDefinition.SelectSingleNode(String.Format("//{0}[@id='{1}']", MONITORITEM, sGuid)) != null;
        }

        public bool Configured
        {
            get
            {
                XmlNodeList objXmlNodeList = m_objXMLReportDefinition.SelectNodes("//TNTAGENTS/Category");
                //If report needs to be assigned to agents and is not
                //then its not configured correctly... a report that isn't assignable is configured
                return !AssignToAgents || objXmlNodeList.Count != 0;
            }
        }
        #endregion Configuration
    }

    #endregion ReportDefintion

    #region ReportDefinitionManager

    /// <summary>
    /// Static helpers only; the private constructor prevents instances.
    /// </summary>
    public class ReportDefinitionManager
    {
        public enum Sort
        {
            Title,
            Description
        }
        public enum Direction
        {
            Ascending,
            Descending
        }

        private ReportDefinitionManager()
        {
        }

        #region members

        /// <summary>
        /// Compares two ReportDefinitionXml objects by Title or Description using a
        /// case-insensitive comparer for the current culture. Descending swaps the arguments
        /// instead of negating the result. Any element that is not a ReportDefinitionXml makes the
        /// cast throw.
        /// </summary>
        public class SortComparer : System.Collections.IComparer
        {
            Sort        enumSort;
            Direction   enumDirection;
            public SortComparer(Sort enumSort, Direction enumDirection)
            {
                this.enumSort = enumSort;
                this.enumDirection = enumDirection;
            }
            int System.Collections.IComparer.Compare(Object x, Object y)
            {
                if (enumDirection == Direction.Ascending )
                {
                    if (enumSort == Sort.Description)
                    {
                        return (new System.Collections.CaseInsensitiveComparer()).Compare(((ReportDefinitionXml)x).Description, ((ReportDefinitionXml)y).Description);
                    }
                    else
                    {
                        return (new System.Collections.CaseInsensitiveComparer()).Compare(((ReportDefinitionXml)x).Title, ((ReportDefinitionXml)y).Title);
                    }
                }
                else
                {
                    if (enumSort == Sort.Description)
                    {
                        return (new System.Collections.CaseInsensitiveComparer()).Compare(((ReportDefinitionXml)y).Description, ((ReportDefinitionXml)x).Description);
                    }
                    else
                    {
                        return (new System.Collections.CaseInsensitiveComparer()).Compare(((ReportDefinitionXml)y).Title, ((ReportDefinitionXml)x).Title);
                    }
                }
            }
        }

        #endregion
        #region Report Definitions Folder

        private static string s_sReportDefinitionsFolder;
        /// <summary>
        /// Built on first use from Global.ApplicationPath plus the ELMReportDefinitionsPath setting
        /// and kept for the life of the process. A trailing backslash is ensured so file names can
        /// be appended directly.
        /// </summary>
        public static string ReportDefinitionsFolder
        {
            get
            {
                if (s_sReportDefinitionsFolder == null)
                {
                    s_sReportDefinitionsFolder = Global.ApplicationPath + ELM.Common.Utils.AppSettings.Value["ELMReportDefinitionsPath"];
                    if (!s_sReportDefinitionsFolder.EndsWith("\\"))
                    {
                        s_sReportDefinitionsFolder += "\\";
                    }
                }
                return s_sReportDefinitionsFolder;
            }
        }
        #endregion Report Definitions Folder

        #region Report Definition Categories
        private static System.Xml.XmlDocument s_xmlDocumentReportsCategories;
        /// <summary>
        /// Loaded once from ReportCategories.xml under the application path and never reloaded
        /// afterwards.
        /// </summary>
        private static System.Xml.XmlDocument XmlDocumentReportCategories
        {
            get
            {
                if (s_xmlDocumentReportsCategories == null)
                {
                    s_xmlDocumentReportsCategories = new System.Xml.XmlDocument();
                    s_xmlDocumentReportsCategories.Load(Global.ApplicationPath + @"\ReportCategories.xml");
                }
                return s_xmlDocumentReportsCategories;
            }
        }

        #endregion ReportDefinitionCategories

        #region temporary report caching stuff
        public static void DeleteTemporyReportDefinitionFromCache(string sReportName)
        {
            // Dropping the cached edit XML lets the next GetEditableReport start again from the
            // file, stamped for whoever calls it.
            CacheManager.Delete(ReportDefinitionManager.GetEditReportCacheName(sReportName));
        }
        public static void UpdateReportDefinitionInCache(ReportDefinitionXml report)
        {
            TimeSpan ts = new TimeSpan(0, 30, 0); // half an hour
            // Stores the report's current XML, including its EditUserName, under the edit key with
            // a 30-minute lifetime, so changes survive between requests and other users keep
            // getting read-only copies.
            CacheManager.Add(ReportDefinitionManager.GetEditReportCacheName(report.FileName), ts, report.XML);

        }
        public static string GetEditReportCacheName(string sReportName)
        {
            // Example: report.xml gives the key EditReportXmlCache/report.xml.
            return "EditReportXmlCache/" + sReportName;
        }
        #endregion 

        public static ELM.WebViewer.Data.ReportDefinitionXml GetEditableReport(string strReportName, System.Web.HttpContext httpContext)
        {
            // Uses a 30-minute lifetime for the edit copy.
            return GetEditableReport(strReportName, httpContext, new TimeSpan(0, 30, 0));
        }

        public static ELM.WebViewer.Data.ReportDefinitionXml GetEditableReport(string strReportName, System.Web.HttpContext httpContext, TimeSpan timeSpanCacheLife)
        {
            ReportDefinitionXml report = null;
            string path = "";
            string userName = "";

            path = ReportDefinitionsFolder + strReportName;
            FileInfo info = new FileInfo(path);
            // Rejects names that resolve outside the folder, such as ones containing .. segments,
            // before any file is read.
            if (!IsInReportDefinitionsFolder(info))
            {
                throw new ArgumentException(String.Format("Report {0} is not in the report definitions folder", strReportName), "strReportName");
            }
            if (httpContext != null)
            {
                // The single backslash in a domain-qualified name is doubled and the whole name is
                // upper-cased below. Both context and no-context paths produce this same form, so
                // it matches the stored EditUserName.
                userName = httpContext.User.Identity.Name.Replace(@"\", @"\\");
            }
            else// httpContext is null - only happens when running a schedule job (which is a system/administrative task)
            {
                System.Security.Principal.WindowsIdentity id = System.Security.Principal.WindowsIdentity.GetCurrent();
                userName = id.Name.Replace(@"\", @"\\");
            }
            userName = userName.ToUpper();

            // A non-null value means someone already opened this report for editing while that
            // cached XML is still held.
            string sCacheReport = (string)CacheManager.Get(ReportDefinitionManager.GetEditReportCacheName(strReportName), timeSpanCacheLife);

            if (sCacheReport == null)
            {
                // The first editor works on a deep copy of the shared report from GetReport, so
                // the stamped edit fields never reach the object other readers share.
                report = new ReportDefinitionXml(GetReport(info.FullName, httpContext) as ELM.WebViewer.Data.ReportDefinitionXml);
                report.EditStartTime = DateTime.Now.ToLongTimeString();
                report.ReadOnly = false;
                report.EditUserName = userName;

                // Caching the stamped XML is what makes every later caller see this user as the
                // edit owner.
                CacheManager.Add(ReportDefinitionManager.GetEditReportCacheName(strReportName), timeSpanCacheLife, report.XML);
            }
            else
            {
                // Later callers rebuild from the cached XML; only a user whose name equals the
                // stamped EditUserName gets a writable copy.
                report = new ReportDefinitionXml(sCacheReport, info);
                if (report.EditUserName != userName)
                {
                    report.ReadOnly = true;
                }
                else
                {
                    report.ReadOnly = false;
                }
            }

            return report;
        }

        /// <summary>
        /// Accepts either the path of an existing file or a name relative to the definitions
        /// folder; either way the resolved path must lie inside that folder.
        /// </summary>
        public static ReportDefinitionXml GetReport(string strReportName,System.Web.HttpContext httpContext)
        {
            ReportDefinitionXml report = null;
            FileInfo info = new FileInfo(strReportName);

            // A relative name is first resolved against the current directory; if a file exists
            // there it is used as-is, and the folder check below then rejects it unless it lies
            // inside the folder.
            if (File.Exists(strReportName))
            {
                info = new FileInfo(strReportName);
            }
            else
            {
                info = new FileInfo(ReportDefinitionsFolder + strReportName);
            } 

            if (!IsInReportDefinitionsFolder(info))
            {
                throw new ArgumentException(String.Format("Report {0} is not in the report definitions folder", strReportName), "strReportName");
            }

            if (httpContext != null)
            {
                // Cached by full path; the type check also passes over anything else stored under
                // the same key.
                object obj = httpContext.Cache[info.FullName];
                if ((obj != null) && (obj.GetType() == typeof(ReportDefinitionXml)))
                {
                    return (ReportDefinitionXml)obj;
                }
                else
                {
                    report = new ReportDefinitionXml(info);
                    // The dependency on the file from its last write time evicts the entry when
                    // the file changes, so the next call parses it again.
                    CacheDependency dependency = new CacheDependency(info.FullName, info.LastWriteTime);
                    httpContext.Cache.Insert(info.FullName, report, dependency);
                }
            }
            else
            {

                // Without a context nothing is cached and every call parses the file again, so the
                // caller holds the only reference.
                report = new ReportDefinitionXml(info);
            }

            return report;
        }

        /// <summary>
        /// Fetches or parses every *.xml report in the folder and returns true at the first one
        /// that both lists the agent category and contains the monitor item. A missing folder gives
        /// false.
        /// </summary>
        public static bool IsAgentAndMonitorItemInUse(string sAgentGuid, string sMonitorItemGuid, System.Web.HttpContext objContext)
        {
            DirectoryInfo dir = new DirectoryInfo(ReportDefinitionsFolder);
            if (!dir.Exists)
            {
                return false;
            }

            foreach (FileInfo fileInfo in dir.GetFiles("*.xml"))
            {
                ReportDefinitionXml xmlReportDefinition = GetReport(fileInfo.FullName, objContext) as ReportDefinitionXml;
                if (xmlReportDefinition != null)
                    if ((xmlReportDefinition.AgentInUse(sAgentGuid)) && (xmlReportDefinition.MonitorItemInUse(sMonitorItemGuid)))
                    {
                        return true;
                    }
            }

            return false;
        }

        public static ArrayList GetScheduleJobDescriptions(System.Web.HttpContext objContext)
        {
            // Gathers the SCHEDULE elements of every report, in the order GetFiles returns the
            // files and newest-first within each report.
            System.Collections.ArrayList alJobDescriptions = new System.Collections.ArrayList();
            if (objContext != null)
            {
                if (alJobDescriptions == null)
                    objContext.Trace.Write("No ArrayList");
                else
                    objContext.Trace.Write("Got ArrayList");
            }

            DirectoryInfo dir = new DirectoryInfo(ReportDefinitionsFolder);

            if (!dir.Exists)
            {
                return alJobDescriptions;
            }
            if (objContext != null)
            {
                if (dir == null)
                    objContext.Trace.Write(String.Format("No {0} dir info", ReportDefinitionsFolder));
                else
                    objContext.Trace.Write(String.Format("Got {0} dir info", ReportDefinitionsFolder));
            }
            foreach (FileInfo fileInfo in dir.GetFiles("*.xml"))
            {
                ReportDefinitionXml report = null;
                try
                {
                    if (objContext != null)
                    {
                        if (fileInfo == null)
                            objContext.Trace.Write("NO FILE INFO");
                        else
                            objContext.Trace.Write(String.Format("Processing {0} report", fileInfo.FullName));
                    }
                    report = GetReport(fileInfo.FullName, objContext);

                    // Reading ScheduleJobDescriptions may add an empty container to a cached
                    // report in memory.
                    if ((report != null) && (report.ScheduleJobDescriptions != null))
                    {
                        if (objContext != null)
                        {
                            objContext.Trace.Write("Looking for Job descriptions");
                        }
                        foreach (XmlNode node in report.ScheduleJobDescriptions)
                        {
                            ScheduleJobDescriptionXml item = new ScheduleJobDescriptionXml(node);
                            alJobDescriptions.Add(item);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // With a context, a report that fails aborts the scan. Without one, as in
                    // scheduled runs, that file is skipped and the scan continues.
                    if (objContext != null)
                    {
                        throw exc;
                    }
                }
                finally
                {
                    // Reports are disposed only without a context, because with one GetReport
                    // returns shared objects from the ASP.NET cache that other requests still use.
                    if ((objContext == null) && (report != null))
                    {
                        report.Dispose();
                    }
                }
            }
            return alJobDescriptions;
        }

        public static System.Collections.ArrayList GetReports(Sort enumSort, System.Web.HttpContext httpContext)
        {
            // Defaults to ascending order.
            return GetReports(enumSort, Direction.Ascending, httpContext);
        }
        public static System.Collections.ArrayList GetReports(Sort enumSort, Direction enumDirection, System.Web.HttpContext httpContext)
        {
            System.Collections.ArrayList objArrayList = GetReports(httpContext);
            SortComparer objSortComparer = new SortComparer(enumSort, enumDirection);
            // ArrayList.Sort is not stable, so reports with equal keys may come back in any order.
            objArrayList.Sort(objSortComparer);
            return objArrayList;
        }

        /// <summary>
        /// Returns one report per *.xml file, unsorted; a file that fails to load makes the whole
        /// call throw.
        /// </summary>
        public static System.Collections.ArrayList GetReports(System.Web.HttpContext objContext)
        {
            System.Collections.ArrayList objArrayList = new System.Collections.ArrayList();

            DirectoryInfo dir = new DirectoryInfo(ReportDefinitionsFolder);

            if (dir.Exists)
            {
                foreach (FileInfo fileInfo in dir.GetFiles("*.xml"))
                {
                    objArrayList.Add(GetReport(fileInfo.FullName, objContext));
                }
            }
            return objArrayList;
        }

        public static void DeleteReport(string sName, HttpContext objContext)
        {
            DirectoryInfo dir = new DirectoryInfo(ReportDefinitionsFolder);

            // sName is used as a GetFiles search pattern and only the first match is deleted; when
            // nothing matches, the index throws IndexOutOfRangeException.
            FileInfo fileInfo = dir.GetFiles(sName)[0];
            if (!IsInReportDefinitionsFolder(fileInfo))
            {
                throw new ArgumentException(String.Format("Report {0} is not in the report definitions folder", sName), "sName");
            }
            fileInfo.Delete();
        }

        private static bool IsInReportDefinitionsFolder(FileInfo info)
        {
            // Compares full paths without regard to case against the folder with a trailing
            // separator, so a sibling folder whose name only starts with the same text, such as
            // Reports2 beside Reports, is not accepted.
            string folder = Path.GetFullPath(ReportDefinitionsFolder);
            if (!folder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                folder += Path.DirectorySeparatorChar;
            }
            return info.FullName.StartsWith(folder, StringComparison.OrdinalIgnoreCase);
        }
        #region ReportCategories
        public static XmlNodeList Categories
        {
            get
            {
                // Every Category element under ReportCategories in the category file, in document
                // order.
                return XmlDocumentReportCategories.SelectNodes("//ReportCategories/Category");
            }
        }
        public static XmlNode GetCategoryNode(string sCategoryName)
        {
            // Returns the first Category whose name attribute equals the given text exactly, or
            // null.
            return XmlDocumentReportCategories.SelectSingleNode(String.Format("//ReportCategories/Category[@name='{0}']", sCategoryName));
        }
        /// <summary>
        /// Looks up the Report children of the named category, loads each one through GetReport by
        /// its XmlFileName attribute, and sorts the result with SortComparer. An unknown category
        /// gives an empty list.
        /// </summary>
        public static ArrayList GetReportsInCategory(string sCategoryName, Sort enumSort, Direction enumDirection, System.Web.HttpContext httpContext)
        {
            ArrayList alReports = new ArrayList();
            XmlNodeList nodelist = XmlDocumentReportCategories.SelectNodes(String.Format("//ReportCategories/Category[@name='{0}']/Report", sCategoryName));
            foreach (XmlNode node in nodelist)
            {
                alReports.Add(GetReport(XmlHelper.AttributeValue(node, "XmlFileName"), httpContext));
            }
            SortComparer objSortComparer = new SortComparer(enumSort, enumDirection);
            alReports.Sort(objSortComparer);
            return alReports;
        }
        #endregion ReportCategories
    }

    #endregion ReportDefintionManager
}
