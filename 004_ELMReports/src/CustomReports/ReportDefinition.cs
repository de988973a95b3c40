using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using ELM.Common;
using ELM.Common.Utils;
using TNTRELib;
using CalbeNia.ELM;
using ELM.Common.HTML;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;


namespace ELM.Reports.CustomReports
{
    [Serializable]
    public class ReportDefinition : IXmlSerializable, IDisposable
    {
        #region Constants

        public const string CONST_STRING_ATTRIBUTE_NAME = "Name";
        public const string CONST_STRING_ATTRIBUTE_ID = "Id";
        public const string CONST_STRING_ATTRIBUTE_FOLDER = "Folder";
        public const string CONST_STRING_ATTRIBUTE_CONTAINER_TYPE = "ContainerType";
        #endregion

        #region Private Properties

        /// <summary>
        /// Flag to know whether this report definition has a context menu open
        /// </summary>
        private bool m_bIsContextMenuOpen = false;

        /// <summary>
        /// Flag to know whether this report has been loaded from xml or not
        /// So that when the Xml property is invoked we know whether to serialize the sections
        /// or for the sections to serialize their own selves
        /// </summary>
        private bool m_bHasBeenLoadedFromXml = false;

        #endregion      
    
        #region Properties

        private string _Name = "New Report";
        [XmlAttribute]
        public string Name
        {
            get 
            { 
                return _Name; 
            }
            set 
            {
                if (value.Length > 254)
                {
                    _Name = value.Substring(0, 254);
                }
                else if (value.Length > 0)
                {
                    _Name = value;
                }
            }
        }
        /// <summary>
        /// Returns the full name including all parents
        /// </summary>
        /// <param name="Session"></param>
        /// <returns></returns>
        public string GetFullName(Session Session)
        {
            string sFullName = string.Empty;

            Guid guidParent = Id;
            Array aryRecordSet = null;
            int iRecords = 0;
            bool bLock = false;
            object oDatabaseLock = null;
            try
            {
                oDatabaseLock = Session.ITNTDatabase;
                System.Threading.Monitor.Enter(oDatabaseLock, ref bLock);

                while (guidParent != Guid.Empty)
                {
                    Session.ITNTDatabase.SQLQuery = string.Format(@"
                            select PELVAVIOParentFolder,PELVAVIOReportName 
                                from PELVAVIOReportDefinitions
                                where PELVAVIOReportIdx = '{0}'", guidParent);

                    Session.ITNTDatabase.Execute();

                    aryRecordSet = null;
                    iRecords = 0;
                    Session.ITNTDatabase.GetRowsEx(out aryRecordSet, out iRecords);

                    if (aryRecordSet.Length != 2)
                    {
                        break;
                    }
                    else
                    {
                        guidParent = new Guid((String)aryRecordSet.GetValue(0, 0));
                        if (sFullName.Length > 0)
                        {
                            sFullName = (String)aryRecordSet.GetValue(1, 0) + " / " + sFullName;
                        }
                        else
                        {
                            sFullName = (String)aryRecordSet.GetValue(1, 0);
                        }
                    }
                }
            }
            finally
            {
                if (bLock)
                {
                    System.Threading.Monitor.Exit(oDatabaseLock);
                }
            }

            return sFullName;
        }

        private Guid _Id = Guid.NewGuid();
        [XmlAttribute]
        public Guid Id
        {
            get 
            { 
                return _Id; 
            }
            set 
            { 
                _Id = value; 
            }
        }
        
        private Guid _Folder = Guid.Empty;
        [XmlAttribute]
        public Guid Folder
        {
            get 
            { 
                return _Folder; 
            }
            set 
            { 
                _Folder = value; 
            }
        }

        private Guid _ContainerType = Guid.Empty;
        [XmlAttribute]
        public Guid ContainerType
        {
            get 
            {
                return _ContainerType; 
            }
            set 
            { 
                _ContainerType = value; 
            }
        }

        private string _Description = "Sample report.";
        [XmlElement]
        public string Description
        {
            get 
            {
                return _Description; 
            }
            set 
            { 
                _Description = value; 
            }
        }

        [XmlIgnore]
        public bool IsContextMenuOpen
        {
            get 
            { 
                return m_bIsContextMenuOpen; 
            }
            set 
            { 
                m_bIsContextMenuOpen = value; 
            }
        }

        [XmlIgnore]
        public bool HasBeenLoadedFromXml
        {
            get 
            { 
                return m_bHasBeenLoadedFromXml; 
            }
            set 
            { 
                m_bHasBeenLoadedFromXml = value; 
            }
        }

        [XmlIgnore]
        public bool HasParseXmlErrors
        {
            get
            {
                bool bHasParseXmlErrors = false;
                foreach (ReportSection section in this.ReportSections)
                {
                    if (section.HasParseXmlError == true)
                    {
                        bHasParseXmlErrors = section.HasParseXmlError;
                    }
                }
                return bHasParseXmlErrors;
            }
        }
        #endregion


        #region Public Methods

        #region Constructors

        public ReportDefinition() { }

        #endregion

        #region Overrides
        /// <summary>
        /// Disposes all the report sections within.
        /// </summary>
        public void Dispose()
        {
            foreach (ReportSection reportsection in this.ReportSections)
            {
                reportsection.Dispose();
            }
            this.ReportSections.Clear();
        }
        #endregion

        #region Report Section Methods

        /// <summary>
        /// Returns the report section specified by the given global unique identifier, else null
        /// </summary>
        /// <param name="guidReportSectionIdx"></param>
        /// <returns></returns>
        public ReportSection Item(Guid guidReportSectionIdx)
        {
            if (guidReportSectionIdx == Guid.Empty)
            {
                return null;
            }

            bool bGood = true;
            ReportSection oReportSection = null;
            try
            {
                if (ReportSectionExists(guidReportSectionIdx) == true)
                {
                    int iReportSectionIndex = -1;
                    bGood = GetReportSectionIndex(guidReportSectionIdx, out iReportSectionIndex);
                    if (bGood == true && iReportSectionIndex > -1)
                    {
                        oReportSection = ReportSections[iReportSectionIndex];
                    }
                }
            }
            catch
            {
                bGood = false;
            }

            return oReportSection;
        }

        /// <summary>
        /// Verifies whether the specified report section exists
        /// </summary>
        /// <param name="guidReportSectionId"></param>
        /// <returns></returns>
        public bool ReportSectionExists(Guid guidReportSectionId)
        {
            bool bExist = false;
            bool bGood = true;
            try
            {
                int iReportSectionIndex = -1;
                bGood = GetReportSectionIndex(guidReportSectionId, out iReportSectionIndex);
                if (bGood == true)
                {
                    bExist = (iReportSectionIndex > -1);
                }
            }
            catch
            {
                bGood = false;
                bExist = false;
            }

            return bExist;
        }

        /// <summary>
        /// Returns the index of the data report section specified by the globally unique identifier
        /// returns -1 if it is not found or an error occurred.
        /// </summary>
        /// <param name="guidReportSectionIdx"></param>
        /// <returns></returns>
        public bool GetReportSectionIndex(Guid guidReportSectionIdx, out int iReportSectionIndex)
        {
            iReportSectionIndex = -1;
            if (guidReportSectionIdx == Guid.Empty)
            {
                return false;
            }

            if (ReportSections == null)
            {
                return false;
            }

            bool bGood = true;
            try
            {
                if (ReportSections.Count > 0)
                {
                    for (int iCounter = 0; iCounter < ReportSections.Count; iCounter++)
                    {
                        if (ReportSections[iCounter].Id == guidReportSectionIdx)
                        {
                            iReportSectionIndex = iCounter;
                        }
                    }
                }
            }
            catch
            {
                bGood = false;
            }

            return bGood;
        }

        /// <summary>
        /// Removes all duplicate data report sections matching the globally unique identifier
        /// Caution : All data report sections should contain an HTML value. If the data report section by
        /// the globally unique id exists only once an error occurred clearing the html entry.
        /// </summary>
        /// <returns></returns>
        private bool RemoveAllDuplicateReportSections()
        {
            if (ReportSections == null)
            {
                return false;
            }

            bool bReturn = true;
            try
            {
                ArrayList arrIdent = new ArrayList();

                foreach (ReportSection si in this.ReportSections)
                {
                    if (!arrIdent.Contains(si.Id))
                    {
                        arrIdent.Add(si.Id);
                    }
                }

                for (int iCounter = 0; iCounter < arrIdent.Count; iCounter++)
                {
                    bReturn = RemoveDuplicateReportSections((Guid)arrIdent[iCounter]);
                    if (bReturn == false)
                    {
                        break;
                    }
                }
            }
            catch
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Removes all the report sections matching the given report section id
        /// Caution : All data report sections should contain an HTML value. If the data report section by
        /// the globally unique id exists only once an error occurred clearing the html entry.
        /// </summary>
        /// <param name="guidReportSectionID"></param>
        /// <returns></returns>
        private bool RemoveDuplicateReportSections(Guid guidReportSectionID)
        {
            if (guidReportSectionID == Guid.Empty)
            {
                return false;
            }

            bool bReturn = true;
            try
            {
                ArrayList arrRemoveIndex = new ArrayList();

                foreach (ReportSection si in ReportSections)
                {
                    if (si.Id == guidReportSectionID)
                    {
                        arrRemoveIndex.Add(si);
                    }
                }

                for (int counter = 0; counter < arrRemoveIndex.Count; counter++)
                {
                    if (counter != 0)
                    {
                        ReportSections.Remove((ReportSection)arrRemoveIndex[counter]);
                    }
                }

                foreach (ReportSection si in ReportSections)
                {
                    if (si.Style == ReportSectionStyle.Html)
                    {
                        si.Sql = string.Empty;
                    }
                    else
                    {
                        si.Html = string.Empty;
                    }
                }
            }
            catch
            {
                bReturn = false;
            }

            return bReturn;
        }

        /// <summary>
        /// Adds the report section to the report sections associated with this entity and returns the report section.
        /// Note : If the report section with the same global unique identifier exists in the collection. It is replaced
        /// with the new report section.
        /// </summary>
        /// <returns>the added report section, else null</returns>
        public ReportSection AddReportSection()
        {
            return AddReportSection(new ReportSection());
        }

        /// <summary>
        /// Adds the report section to the report sections associated with this entity
        /// and returns the report section.
        /// Note : If the report section with the same global unique identifier exists in the collection. It is replaced
        /// with the new report section.
        /// </summary>
        /// <param name="rs"></param>
        /// <returns>the added report section, else null</returns>
        public ReportSection AddReportSection(ReportSection rs)
        {
            if (rs == null)
            {
                return null;
            }
            bool bGood = true;
            try
            {
                if (bGood == true)
                {
                    bGood = RemoveAllDuplicateReportSections();
                }

                int reportSectionsIndex = ReportSections.Count;

                if (bGood == true && ReportSectionExists(rs.Id))
                {
                    bGood = GetReportSectionIndex(rs.Id, out reportSectionsIndex);
                    if (bGood == true)
                    {
                        bGood = RemoveReportSectionAt(reportSectionsIndex);
                    }
                }

                if (bGood == true)
                {
                    ReportSections.Insert(reportSectionsIndex, rs);
                }
            }
            catch
            {
                rs = null;
            }

            return rs;
        }

        /// <summary>
        /// Removes the report section at the given index
        /// </summary>
        /// <param name="iIndex"></param>
        /// <returns></returns>
        public bool RemoveReportSectionAt(int iIndex)
        {
            if (iIndex < 0)
            {
                return false;
            }
            if (ReportSections == null)
            {
                return false;
            }

            if (iIndex > ReportSections.Count - 1)
            {
                return false;
            }

            bool bGood = true;
            try
            {
                ReportSections.RemoveAt(iIndex);
            }
            catch
            {
                bGood = false;
            }

            return bGood;
        }

        /// <summary>
        /// Removes the given report section from the collection.
        /// </summary>
        /// <param name="rsReportSection"></param>
        /// <returns></returns>
        public ReportSection RemoveReportSection(ReportSection rsReportSection)
        {
            RemoveReportSection(rsReportSection.Id);
            return rsReportSection;
        }

        /// <summary>
        /// Removes the report section specified by the given global unique identifier
        /// </summary>
        /// <param name="guidReportSectionID"></param>
        /// <returns></returns>
        public bool RemoveReportSection(Guid guidReportSectionID)
        {
            if (guidReportSectionID == Guid.Empty)
            {
                return false;
            }

            bool bGood = true;
            try
            {
                int iIndex = -1;

                if (bGood == true)
                {
                    bGood = GetReportSectionIndex(guidReportSectionID, out iIndex);
                }

                if (bGood == true)
                {
                    bGood = RemoveReportSectionAt(iIndex);
                }
            }
            catch
            {
                bGood = false;
            }

            return bGood;
        }

        /// <summary>
        /// When the Up button is clicked we expect this method to be called. Here, we are actually shifting the
        /// report sections locations and calling the Move method for those report sections.
        /// </summary>
        /// <param name="rs"></param>
        public void MoveUp(ReportSection rs)
        {
            int iIndex = ReportSections.IndexOf(rs);
            if (iIndex > 0)
            {
                ReportSections.RemoveAt(iIndex);
                ReportSections.Insert(iIndex - 1, rs);
            }
            rs.MoveUp(ReportSections[iIndex]);
        }

        /// <summary>
        /// When the Down button is clicked we expect this method to be called. Here, we are actually shifting the
        /// report sections locations and calling the Move method for those report sections.
        /// </summary>
        /// <param name="rs"></param>
        public void MoveDown(ReportSection rs)
        {
            int iIndex = ReportSections.IndexOf(rs);
            if (iIndex < ReportSections.Count - 1)
            {
                ReportSections.RemoveAt(iIndex);
                ReportSections.Insert(iIndex + 1, rs);
            }
            rs.MoveDown(ReportSections[iIndex]);
        }
        #endregion

        #region Xml Methods

        /// <summary>
        /// Returns the xml representation of this
        /// </summary>
        public string Xml
        {
            get
            {
                RemoveAllDuplicateReportSections();
                return XmlHelper.ToXml(this);
            }
        }

        /// <summary>
        /// Returns a report definition by the given xml string
        /// </summary>
        /// <param name="sXml"></param>
        /// <returns></returns>
        public static ReportDefinition FromXml(string sXml)
        {
            return (ReportDefinition)XmlHelper.FromXml(sXml, typeof(ReportDefinition));
        }
        #endregion


        /// <summary>
        /// Renders all the report sections inside the webbrowser
        /// </summary>
        /// <param name="browser"></param>
        public void Render(Session Session, WebBrowser browser)
        {
            foreach (ReportSection oReportSection in this.ReportSections)
            {
                Render(Session, browser, oReportSection);
            }
        }
        /// <summary>
        /// returns true if all reportsections render completed
        /// </summary>
        public bool RenderCompleted
        {
            get
            {
                foreach (ReportSection oReportSection in this.ReportSections)
                {
                    if (!oReportSection.RenderCompleted)
                        return false; 
                }
                return true;
            }
        }


        /// <summary>
        /// Renders the given report section within web browser (on the specified browser)
        /// </summary>
        /// <param name="webBrowser"></param>
        /// <param name="reportSection"></param>
        public void Render(Session session, WebBrowser webBrowser, ReportSection reportSection)
        {
            if (webBrowser.Document == null)
            {
                return;
            }

            if (reportSection == null)
            {
                foreach (ReportSection rs in this.ReportSections)
                {
                    rs.Render(session, webBrowser);
                }

                return;
            }


            if (webBrowser.Document == null)
            {
                return;
            }

            HtmlElement div = reportSection.Render(session, webBrowser); ;
            //Handle the click event
            div.MouseEnter += new HtmlElementEventHandler(ReportSection_Selected);
            div.MouseLeave += new HtmlElementEventHandler(ReportSection_Selected);
            div.MouseDown += new HtmlElementEventHandler(ReportSection_Selected);
        }
        #endregion

        #region Events, Delegates and Event Handlers

        public delegate void ReportSectionEventHandler(Object sender, HtmlElementEventArgs e);
        /// <summary>
        /// Occurs when a report section is selected within the template browser (not the treeview or anywhere else).
        /// </summary>
        public event ReportSectionEventHandler OnSectionSelected;

        /// <summary>
        /// Invoked whenever a report section is clicked within the webbrowser. This methods
        /// raises the OnSectionSelected event.
        /// </summary>
        private void ReportSection_Selected(object sender, HtmlElementEventArgs e)
        {
            if (OnSectionSelected == null)
            {
                return;
            }

            switch (e.EventType)
            {
                case "mousedown": //If the context menu was invoked using a right click!
                    IsContextMenuOpen = true;
                    break;
                default:
                    break;
            }

            if (e.EventType == "mouseenter" || IsContextMenuOpen)
            {
                HtmlElement htmlSectionDiv = (HtmlElement)sender;
                sender = this.Item(new Guid(htmlSectionDiv.Id));
            }
            else // We need to signal that we want to clear the selection
            {
                sender = this;
            }


            OnSectionSelected(sender, e);
        }
        #endregion

        /// <summary>
        /// Adds a report section to the collection.
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="sDescription"></param>
        /// <param name="sValue">A Sql for a Chart or Markers, or it is Html for an Html Report Section</param>
        /// <param name="style"></param>
        public void AddSection(string sName, string sDescription, string sValue, ReportSectionStyle style)
        {
            ReportSection oReportSection = new ReportSection();
            oReportSection.Name = sName;
            if (sDescription != null && sDescription.StartsWith("BreakOnColumn"))
            {
                oReportSection.BreakOnColumn = true;
                sDescription = sDescription.Replace("BreakOnColumn", "");
            }
            oReportSection.Description = sDescription;

            oReportSection.Style = style;


            if (oReportSection.Style == ReportSectionStyle.Html)
            {
                oReportSection.Html = sValue;
            }
            else
            {
                oReportSection.Sql = sValue;
            }

            this.AddReportSection(oReportSection);
        }
        #region "Load Definitions"

        /// <summary>
        /// Saves the report definition to the database
        /// </summary>
        /// <returns></returns>
        public bool Save(Session Session)
        {
            bool bReturn = true;
            using (PELVAVIOTrace oTrace = new PELVAVIOTrace(GetType(), "Save", this.Name, this.Id))
            {
                try
                {
                    if (Session == null)
                    {
                        oTrace.WarningTrace("Cannot save, Session is null");
                        bReturn = false;
                    }
                    if (HasParseXmlErrors == true)
                    {
                        oTrace.WarningTrace("Cannot save, one of the report sections has some parse xml errors.");
                        bReturn = false;
                    }

                    if (bReturn == true)
                    {
                        RemoveAllDuplicateReportSections();
                    }
                    if (bReturn == true)
                    {
                        ITNTDatabaseSQLQuery query = Session.ITNTDatabaseSQLQueryField;
                        query.SQLQuery = string.Format(@"IF NOT EXISTS(SELECT '1' FROM PELVAVIOReportDefinitions WHERE PELVAVIOReportIdx = '{0}')
                    INSERT INTO PELVAVIOReportDefinitions 
                      (PELVAVIOReportIdx,PELVAVIOReportType,PELVAVIOParentFolder,PELVAVIOReportName,PELVAVIOReportDefinition,PELVAVIOIsFolder) 
                       VALUES('{0}','{1}','{2}','{3}','{4}','N') 
                  ELSE
                    UPDATE PELVAVIOReportDefinitions 
                      SET PELVAVIOReportDefinition='{4}'  
                      WHERE PELVAVIOReportIdx='{0}' 
                ",
                          this.Id,
                          this.ContainerType,
                          this.Folder,
                          this.Name.Replace("'", "''"),
                          HtmlEncodedString.Encode(Xml).Replace("'", "''"));
                    }
                    if (bReturn == true)
                    {
                        Session.ITNTDatabaseSQLQueryField.Execute();
                    }
                }
                catch (Exception e)
                {
                    bReturn = false;
                    oTrace.TraceException(e);
                }
                oTrace.DebugTrace("End");
            }

            return bReturn;
        }
        /// <summary>
        /// Does the report definition exist in the database
        /// </summary>
        /// <param name="sSession"></param>
        /// <param name="gReportIdx"></param>
        public static bool DoesReportDefinitionExist(Session sSession, Guid gReportIdx, out bool bReportExists)
        {
            bReportExists = true;
            if (sSession == null)
            {
                return false;
            }

            bool bGood = true;

            try
            {
                string query = string.Format(@"
                            SELECT 
                                PELVAVIOReportIDX
                            FROM
                                PELVAVIOReportDefinitions
                            WHERE
                                PELVAVIOReportIDX = '{0}'"
                                , gReportIdx.ToString());

                ITNTDatabase3 pITNTDatabase3 = sSession.ITNTDatabase;
                pITNTDatabase3.SQLQuery = query;
                pITNTDatabase3.Execute();
                string sXml = pITNTDatabase3.XML;

                if (pITNTDatabase3.RecordsRead < 1)
                {
                    bReportExists = false;
                }

            }
            catch (Exception ex)
            {
                bGood = false;
                using (CalbeNia.ELM.PELVAVIOTrace oTrace = new CalbeNia.ELM.PELVAVIOTrace("ReportDefinition", "DoesReportDefinitionExist", "None", gReportIdx))
                {
                    oTrace.TraceException(ex);
                }

            }

            return bGood;
        }
        /// <summary>
        /// Loads one report definition by the specified reportid
        /// </summary>
        /// <param name="Session"></param>
        /// <param name="guidReportIdx"></param>
        /// <returns></returns>
        public static bool LoadDefinition(Session Session, Guid guidReportIdx, out ReportDefinition pReportDefinition)
        {
            pReportDefinition = null;
            if (Session == null)
            {
                return false;
            }

            if (Session.IsFailoverMode)
            {
                pReportDefinition = new ReportDefinition();
                ReportSection oReportSection = new ReportSection();
                oReportSection.Style = ReportSectionStyle.Html;
                oReportSection.Html = "<center>No data to report while in failover.</center>";
                pReportDefinition.AddReportSection(oReportSection);
                return true;
            }

            string query = string.Format(@"
                SELECT PELVAVIOReportName,PELVAVIOReportDefinition from PELVAVIOReportDefinitions 
                 WHERE PELVAVIOReportIdx = '{0}'", guidReportIdx);

            Session.ITNTDatabaseSQLQueryField.SQLQuery = query;
            Session.ITNTDatabaseSQLQueryField.Execute();

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(Session.ITNTDatabaseSQLQueryField.XML);
            XmlNode xnNode = xmlDoc.SelectSingleNode("//TNTROW");
            if (xnNode != null)
            {
                string sXmlDefn = HtmlEncodedString.Decode(xnNode.Attributes["ReportDefinition"].Value);
                pReportDefinition = ReportDefinition.FromXml(sXmlDefn);
            }

            if (pReportDefinition != null)
            {
                pReportDefinition.Id = guidReportIdx;
            }

            return (pReportDefinition != null);
        }

        #endregion

        #region Object Overrides

        public static bool operator ==(ReportDefinition leftRD, ReportDefinition rightRD)
        {
            // If one is null, but not both, return false.
            if (((object)leftRD == null))
            {
                return ((object)rightRD == null);
            }

            return leftRD.Equals(rightRD);
        }

        public static bool operator !=(ReportDefinition leftRD, ReportDefinition rightRD)
        {
            // If one is null, but not both, return true.
            if (((object)leftRD == null))
            {
                return !((object)rightRD == null);
            }

            return !leftRD.Equals(rightRD);
        }

        public override bool Equals(object objectRHS)
        {
            if (!(objectRHS is ReportDefinition))
                return (false);
            ReportDefinition comparandLHS = this;
            ReportDefinition comparandRHS = (ReportDefinition)objectRHS;

            // If both are null, or both are same instance, return true.
            if (object.ReferenceEquals(comparandLHS, comparandRHS))
                return (true);

            // If one is null, but not both, return false.
            if (((object)comparandLHS == null) || ((object)comparandRHS == null))
                return (false);

            //Look at all the different stuff that makes the report definition unique
            if (comparandLHS.Id != comparandRHS.Id
                || comparandLHS.Name != comparandRHS.Name
                || comparandLHS.Folder != comparandRHS.Folder
                || comparandLHS.ReportSections.Count != comparandRHS.ReportSections.Count)
            {
                return false;
            }

            for (int iCounter = 0; iCounter < comparandLHS.ReportSections.Count; iCounter++)
            {
                if (comparandLHS.ReportSections[iCounter] != comparandRHS.ReportSections[iCounter])
                {
                    return false;
                }
            }

            return (true);
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        #endregion

        #region Populate From Xml

        /// <summary>
        /// Populates this from an XML node
        /// </summary>
        /// <param name="xnDefNode"></param>
        /// <returns></returns>
        public bool PopulateFromXMLNode(XmlNode xnDefNode)
        {
            bool bGood = true;
            using (PELVAVIOTrace oTrace = new PELVAVIOTrace(GetType(), "PopulateFromXMLNode", this.Name, this.Id))
            {
                try
                {
                    if (xnDefNode == null)
                    {
                        oTrace.WarningTrace("xnDefNode is equal to null");
                        bGood = false;
                    }
                    if (xnDefNode.Name.Trim().ToLower() != "reportdefinition")
                    {
                        oTrace.WarningTrace("xnSectionNode is not a report definition node.");
                        bGood = false;
                    }

                    string sName = string.Empty;
                    if (bGood)
                    {
                        bGood = XmlHelper.GetAttribute(xnDefNode, CONST_STRING_ATTRIBUTE_NAME, out sName);
                    }
                    if (bGood)
                    {
                        Name = sName;
                    }

                    string sId = string.Empty;
                    if (bGood)
                    {
                        bGood = XmlHelper.GetAttribute(xnDefNode, CONST_STRING_ATTRIBUTE_ID, out sId);
                    }
                    if (bGood)
                    {
                        Id = new Guid(sId);
                    }

                    string sFolder = string.Empty;
                    if (bGood)
                    {
                        bGood = XmlHelper.GetAttribute(xnDefNode, CONST_STRING_ATTRIBUTE_FOLDER, out sFolder);
                    }
                    if (bGood)
                    {
                        this.Folder = new Guid(sFolder);
                    }

                    string sContainerType = string.Empty;
                    if (bGood)
                    {
                        bGood = XmlHelper.GetAttribute(xnDefNode, CONST_STRING_ATTRIBUTE_CONTAINER_TYPE, out sContainerType);
                    }
                    if (bGood)
                    {
                        this.ContainerType = new Guid(sContainerType);
                    }

                    XmlNode xnDescription = xnDefNode.SelectSingleNode("Description");
                    if (bGood && xnDescription != null)
                    {
                        this.Description = xnDescription.InnerText;
                    }

                    XmlNodeList listReportSections = null;
                    if (bGood)
                    {
                        listReportSections = xnDefNode.SelectNodes("ReportSections/ReportSection");
                    }
                    ReportSection oReportSection = null;
                    foreach (XmlNode xnReportSection in listReportSections)
                    {
                        // Try to load it....
                        oReportSection = ReportSection.FromXml(xnReportSection.OuterXml);

                        if (oReportSection != null && oReportSection.Chart.ChartType == Valdezo.ChartTypes.Doughnut)
                        {
                            oReportSection.Chart.ChartType = Valdezo.ChartTypes.VerticalBar;

                            // Add this at the beginning of the Description
                            oReportSection.Description = "In ELM 6.7, Doughnut charts were removed. This section was auto-converted to a Vertical Bar chart.  " + oReportSection.Description;
                        }


                        //as long as it is a valid report section
                        if (oReportSection != null)
                        {
                            AddReportSection(oReportSection.Copy);
                        }
                    }



                    this.m_bHasBeenLoadedFromXml = true;
                }
                catch (Exception e)
                {
                    bGood = false;
                    oTrace.TraceException(e);
                }

            }
            return bGood;

        }
        #endregion

        #region IXmlSerializable Members

        [XmlArrayItem(ElementName = "ReportSection", Type = typeof(ReportSection))]
        public List<ReportSection> ReportSections = new List<ReportSection>();


        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {

            XmlDocument xdXml = new XmlDocument();
            xdXml.XmlResolver = null;
            xdXml.InnerXml = reader.ReadOuterXml();
            XmlNode xnDefNode = xdXml.SelectSingleNode("//ReportDefinition");
            PopulateFromXMLNode(xnDefNode);

            return;
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(ReportDefinition.CONST_STRING_ATTRIBUTE_NAME, this.Name);
            writer.WriteAttributeString(ReportDefinition.CONST_STRING_ATTRIBUTE_ID, this.Id.ToString());
            writer.WriteAttributeString(ReportDefinition.CONST_STRING_ATTRIBUTE_FOLDER, this.Folder.ToString());
            writer.WriteAttributeString(ReportDefinition.CONST_STRING_ATTRIBUTE_CONTAINER_TYPE, this.ContainerType.ToString());
            writer.WriteElementString("Description", this.Description);


            writer.WriteStartElement("ReportSections");
            foreach (ReportSection rs in this.ReportSections)
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ReportSection));
                serializer.Serialize(writer, rs);
            }
            writer.WriteEndElement();

        }
        #endregion

        public void Render(Session oSession)
        {
            foreach (ReportSection rs in ReportSections)
            {
                rs.Render(oSession);
            }
        }

    }
}
