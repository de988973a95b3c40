/*
 * Holds an ordered list of keyword and description entries, converts it to and from XML, and
 * renders it as an HTML table. Serialization is custom: WriteXml writes each Entry with an
 * XmlSerializer, and ReadXml loads the element into an XmlDocument and rebuilds the list from the
 * Entry nodes the XPath constant selects. Most methods report failure with a bool and trace the
 * exception rather than throwing. CleanGlossaryEntries and PopulateFromXmlDocument replace the
 * list instance rather than changing it in place.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using ELM.Common.Utils;

namespace ELM.Reports.CustomReports.ReportGlossary
{
    public class Glossary : System.Xml.Serialization.IXmlSerializable
    {
        #region Constants

        /// <summary>
        /// Matches Entry elements under any Glossary element in the document. ReadXml passes the
        /// element's own outer XML, so entries are found only when that element is named Glossary.
        /// </summary>
        public const string CONST_STRING_GLOSSARY_XPATH = "//Glossary/Entry";

        #endregion Constants

        #region Public Properties

        [XmlIgnore]
        public string ToXml
        {
            get { return XmlHelper.ToXml(this); }
        }

        /// <summary>
        /// -1 when the list is empty.
        /// </summary>
        public int MaxIndex
        {
            get { return GlossaryEntries.Count - 1; }
        }

        public int EntryCount
        {
            get { return GlossaryEntries.Count; }
        }

        
        [XmlIgnore]
        public List<Entry> GlossaryEntries = new List<Entry>();

        /// <summary>
        /// Each read builds a new glossary holding Entry.Copy of every entry, so edits to the copy
        /// do not touch this one.
        /// </summary>
        [XmlIgnore]
        public Glossary Copy
        {
            get
            {
                Glossary gCopyGlossary = new Glossary();
                gCopyGlossary.GlossaryEntries.Clear();
                foreach (Entry eCurrent in this.GlossaryEntries )
                {
                    gCopyGlossary.GlossaryEntries.Add(eCurrent.Copy);
                }
                return gCopyGlossary;
            }
        }
        #endregion Public Properties


        #region Constructors
        public Glossary()
        {
        }
        #endregion Constructors


        #region Public Methods
        /// <summary>
        /// Keeps the order and drops null and IsEmpty entries, storing copies of the survivors; for
        /// example, [A, null, empty, B] becomes [copy of A, copy of B]. The list is assigned last,
        /// so an exception leaves it unchanged and returns false.
        /// </summary>
        public bool CleanGlossaryEntries()
        {
            if (this.GlossaryEntries == null)
            {
                return false;
            }
            bool bSuccess = true;
            try
            {
                int iCurrentIndex = 0;
                if (bSuccess)
                {
                    iCurrentIndex = this.EntryCount;
                }
                List<Entry> lNewEntries = new List<Entry>();
                if (bSuccess)
                {
                    for (int iCount = 0; iCount < iCurrentIndex; iCount++)
                    {
                        if (this.GlossaryEntries[iCount] != null)
                        {
                            if (!(this.GlossaryEntries[iCount].IsEmpty))
                            {
                                lNewEntries.Add(this.GlossaryEntries[iCount].Copy);
                            }
                        }
                    }
                }

                if (bSuccess)
                {
                    this.GlossaryEntries = lNewEntries;
                }
            }
            catch (Exception exc)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace tntt = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "CleanGlossaryEntries"))
                {
                    tntt.TraceException(exc);
                }
            }
            return bSuccess;
            
        }

        /// <summary>
        /// Builds one row per entry, with the keyword and description HTML-encoded. The
        /// "alternaterow" class goes on odd indexes, so entries 0, 1 and 2 get "", "alternaterow"
        /// and "". An empty list yields one placeholder row. On an exception, sHtml stays empty and
        /// the result is false.
        /// </summary>
        public bool GetHtml(out string sHtml)
        {
            sHtml = string.Empty;
            bool bSuccess = true;
            try
            {
                
                int iLength = 0;
                if (bSuccess)
                {
                    iLength = this.GlossaryEntries.Count;
                }
                string sGlossaryHtml = string.Empty;
                if(iLength < 0)
                {
                    bSuccess = false;
                }
                if (iLength == 0)
                {
                    sGlossaryHtml += string.Format(@"
                                        <tr class='' >
                                            <td colspan=3>
                                                No glossary entries to display.
                                            </td>
                                        </tr>");
                }
                else if (iLength > 0)
                {
                    string sCurrentRow = string.Empty;
                    string sClass = string.Empty;
                    for (int iCount = 0; iCount < iLength; iCount++)
                    {
                        sCurrentRow = string.Empty;
                        sClass = string.Empty;
                        sClass = ((iCount + 1) % 2 == 0) ? "alternaterow" : "";

                        sCurrentRow = string.Format(@"   
                        <tr class='{0}' >
                            <td>
                                {1}
                            </td>
                            <td colspan=2>
                                {2}
                            </td>
                         </tr>", sClass,
                                System.Net.WebUtility.HtmlEncode(this.GlossaryEntries[iCount].Keyword),
                                System.Net.WebUtility.HtmlEncode(this.GlossaryEntries[iCount].Description));

                        sGlossaryHtml += sCurrentRow;
                    }
                }

                if (!bSuccess)
                {
                    string sErrorMessage = ELM.Common.HTML.HtmlObject.GetDivErrorMessageHtmlString("Unable to display glossary entries.");
                    sGlossaryHtml += string.Format(@"
                                        <tr class='' >
                                            <td colspan=3>
                                                {0}
                                            </td>
                                        </tr>", sErrorMessage);
                }
                sHtml = GetGlossaryTableHtml(sGlossaryHtml);
            }
            catch (Exception exc)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace tntt = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "RenderGlossary"))
                {
                    tntt.TraceException(exc);
                }
            }
            return bSuccess;
        }
        /// <summary>
        /// The inner HTML is passed as a Format argument rather than as part of the format string,
        /// so braces inside it do not break formatting.
        /// </summary>
        public static string GetGlossaryTableHtml(string sInnerHtml)
        {
            string sGlossaryHtml = string.Format(@"
            <table class=listview style='margin:5;'>
                <thead style='cursor:hand;'>
                    <tr>
                        <th colspan=3 style='text-align:left'>
                            <img style='float:right;margin:3;' src='{0}'>
                            <h1>Glossary</h1>
                        </th>
                    </tr>
                    <tr>
                        <th nowrap>
                            <b>Key Word</b>
                        </th>
                        <th colspan=2>
                            <b>Definition</b>
                        </th>
                    </tr>
                </thead>
                <tbody>
                    {1}
                </tbody>
             </table>",
                "images/collapse.gif",
                sInnerHtml);
            return sGlossaryHtml;
        }

        /// <summary>
        /// Exactly string.Empty returns false with a null glossary, as does any deserialization
        /// exception. The trace uses a literal type name because there is no instance here.
        /// </summary>
        public static bool FromXml(string sXml, out Glossary gGlossary)
        {
            gGlossary = null;
            if (sXml == string.Empty)
            {
                return false;
            }
            bool bSuccess = true;
            try
            {
                Glossary gSerializedGlossary = null;
                if (bSuccess)
                {
                    gSerializedGlossary = (Glossary)XmlHelper.FromXml(sXml, typeof(Glossary));
                }
                if (bSuccess)
                {
                    gGlossary = gSerializedGlossary;
                }
            }
            catch (Exception exc)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace tntt = new CalbeNia.ELM.PELVAVIOTrace("ReportGlossary.Glossary", "FromXml"))
                {
                    tntt.TraceException(exc);
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// One scratch Entry is refilled for each node, and its Copy is stored, so stored items
        /// never share that instance. Nodes that PopulateFromXmlNode rejects are skipped without
        /// notice. No matching nodes gives an empty list that replaces the current entries.
        /// </summary>
        public bool PopulateFromXmlDocument(XmlDocument xdGlossary)
        {
            if (xdGlossary == null)
            {
                return false;
            }
            bool bSuccess = true;
            try
            {
                XmlNodeList xnlGlossary = null;
                if (bSuccess)
                {
                    xnlGlossary = xdGlossary.SelectNodes(CONST_STRING_GLOSSARY_XPATH);
                }

                if (xnlGlossary == null)
                {
                    bSuccess = false;
                }
                List<Entry> lNewEntries = new List<Entry>();
                Entry eTemp = new Entry();
                if (bSuccess && xnlGlossary.Count > 0)
                {
                    foreach (XmlNode xnCurrent in xnlGlossary)
                    {
                        if (eTemp.PopulateFromXmlNode(xnCurrent))
                        {
                            lNewEntries.Add(eTemp.Copy);
                        }
                    }
                }

                if (bSuccess)
                {
                    this.GlossaryEntries = lNewEntries;
                }
            }
            catch (Exception exc)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace tntt = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "PopulateFromXmlDocument"))
                {
                    tntt.TraceException(exc);
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// An index past the last entry returns false without tracing. Other RemoveAt failures,
        /// such as a negative index, are caught, traced and return false.
        /// </summary>
        public bool RemoveGlossaryEntryAt(int iGlossaryIndex)
        {
            if (iGlossaryIndex > this.GlossaryEntries.Count - 1)
            {
                return false;
            }
            bool bSuccess = true;
            try
            {
                this.GlossaryEntries.RemoveAt(iGlossaryIndex);
            }
            catch (Exception exc)
            {
                bSuccess = false;
                using (CalbeNia.ELM.PELVAVIOTrace tntt = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "RemoveGlossaryEntryAt"))
                {
                    tntt.TraceException(exc);
                }
            }
            return bSuccess;
        }
        #endregion Public Methods

        #region IXmlSerializable Members

        /// <summary>
        /// No schema is supplied, as IXmlSerializable expects.
        /// </summary>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// ReadOuterXml consumes the whole element and moves the reader past it, which the calling
        /// serializer relies on. With a null XmlResolver, LoadXml resolves no external resources.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            System.Xml.XmlDocument xdReport = new XmlDocument();
            xdReport.XmlResolver = null;
            string sXmlToLoad = reader.ReadOuterXml();
            xdReport.LoadXml(sXmlToLoad);
            this.PopulateFromXmlDocument(xdReport);
        }

        /// <summary>
        /// One serializer is reused, and each entry is written as its own element inside the
        /// element the caller has already opened. ReadXml later selects these elements by the name
        /// Entry.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            XmlSerializer xsGlossaryEntries =
            new XmlSerializer(typeof(Entry));
            foreach (Entry eCurrent in this.GlossaryEntries)
            {
                xsGlossaryEntries.Serialize(writer, eCurrent);
            }
         }

        #endregion
    }
}
