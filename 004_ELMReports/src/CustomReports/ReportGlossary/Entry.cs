/*
 * Holds one glossary pair, a keyword and its description, and converts it to and from XML through
 * IXmlSerializable. WriteXml emits the two values as attributes named by the shared constants.
 * ReadXml parses the current element into a DOM node and hands it to PopulateFromXmlNode, which
 * the XmlNode constructor also uses.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ELM.Common.Utils;
using CalbeNia.ELM;

namespace ELM.Reports.CustomReports.ReportGlossary
{
    public class Entry : IXmlSerializable
    {
        [XmlIgnore]
        public Entry Copy
        {
            get
            {
                // Strings are immutable, so changes to either entry's fields later don't affect
                // the other.
                Entry entry = new Entry();
                entry.Description = Description;
                entry.Keyword = Keyword;
                return entry;
            }
        }

        [XmlIgnore]
        public bool IsEmpty
        {
            get
            {
                // True only when both fields are null or whitespace; Keyword "  " with Description
                // "x" gives false.
                bool bEmpty = false;
                if (Keyword == null || Keyword.Trim() == string.Empty)
                {
                    if (Description == null || Description.Trim() == string.Empty)
                    {
                        bEmpty = true;
                    }
                }
                return bEmpty;
            }
        }

        [XmlIgnore]
        public string ToXml
        {
            get
            {
                return ELM.Common.Utils.XmlHelper.ToXml(this);
            }
        }


        #region Funtions to maintain the Xml tags in case of Serialize and Deserialize   
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlDocument doc = new XmlDocument();
            // ReadOuterXml consumes the whole current element, leaving the reader after it as the
            // serializer expects, and the copied text becomes a document whose first child is that
            // element.
            doc.InnerXml = reader.ReadOuterXml();
            XmlNode child = doc.ChildNodes[0];

            // The boolean result is dropped: a wrong element name leaves the fields unchanged, and
            // a missing attribute leaves them partly empty.
            PopulateFromXmlNode(child);
        }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteAttributeString(CONST_STRING_ATTRIBUTE_KEYWORD, Keyword);
            writer.WriteAttributeString(CONST_STRING_ATTRIBUTE_DESCRIPTION, Description);
        }
        #endregion

        [XmlIgnore]
        public string Keyword = string.Empty;
        [XmlIgnore]
        public string Description = string.Empty;

        /// <summary>
        /// Shared by WriteXml and PopulateFromXmlNode, so renaming one changes both the written and
        /// the expected attribute.
        /// </summary>
        public const string CONST_STRING_ATTRIBUTE_KEYWORD = "keyword";
        public const string CONST_STRING_ATTRIBUTE_DESCRIPTION = "description";


        public Entry()
        {
        }

        public Entry(XmlNode xnEntry)
        {
            PopulateFromXmlNode(xnEntry);
        }

        public bool PopulateFromXmlNode(XmlNode xnEntry)
        {
            if (xnEntry == null) return false;
            // The node must be named exactly like the class, Entry; otherwise the fields stay as
            // they were.
            if (xnEntry.Name != typeof(Entry).Name.ToString()) return false;

            bool bReturnValue = true;
            try
            {
                // Both fields are cleared first, so a failed read never keeps values from an
                // earlier population.
                this.Keyword = string.Empty;
                this.Description = string.Empty;

                // get keyword
                string strKeyword = string.Empty;
                if (bReturnValue)
                {
                    bReturnValue = XmlHelper.GetAttribute(xnEntry, CONST_STRING_ATTRIBUTE_KEYWORD, out strKeyword);
                }

                if (bReturnValue)
                {
                    this.Keyword = strKeyword;
                }

                // get description
                string strDescription = string.Empty;

                // The description is read only if the keyword attribute was found, so a missing
                // keyword leaves both fields empty and returns false.
                if (bReturnValue)
                {
                    bReturnValue = XmlHelper.GetAttribute(xnEntry, CONST_STRING_ATTRIBUTE_DESCRIPTION, out strDescription);
                }

                if (bReturnValue)
                {
                    this.Description = strDescription;
                }
            }
            catch (Exception err)
            {
                bReturnValue = false;
                using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(this.GetType(), "GetEntryNodeList"))
                {
                    pelvavioTrace.TraceException(err);
                }
            }
            return bReturnValue;
        }
    }
}
