/*
 * Wraps one JobResult XML element and exposes its attributes as typed properties that read and
 * write the element in place, so changes show up in whatever document owns it. The parameterless
 * constructor builds a detached element with empty attributes and a fresh GUID id. The other
 * constructor adopts an existing element. Dates are kept as DateTime.ToString text and parsed
 * back. The element's inner XML holds the job's value. ResultLink turns a result into HTML for the
 * schedule pages, and DeleteFile removes the output file from disk.
 */
using System;
using System.IO;
using System.Xml;

namespace ELM.WebViewer.Data {
    // format: <JobResult id='' result='' file='' started='' completed='' value='[xml of datacriteria] results' />
    public class ScheduleJobResultXml {
        private XmlNode rootNode;
        public ScheduleJobResultXml() {
            XmlDataDocument doc = new XmlDataDocument();
            // The literal has no XML declaration, so FirstChild is the JobResult element itself.
            doc.LoadXml(string.Format("<{0} id='' result='' file='' started='' completed=''/>", NODENAME));
            rootNode = doc.FirstChild;
            ID = System.Guid.NewGuid().ToString();
        }
        /// <summary>
        /// The node is stored before the type check, but a non-element node still ends in an
        /// exception, so no instance is returned for it.
        /// </summary>
        public ScheduleJobResultXml(XmlNode rootNode) {
            this.rootNode = rootNode;
            if (rootNode.NodeType != XmlNodeType.Element) {
                throw new Exception(string.Format("Invalid XML node type: {0}", rootNode.NodeType.ToString()));
            }
        }

        public System.Xml.XmlNode XmlNode {
            get { return rootNode; }
        }

        public void CopyTo(System.Xml.XmlNode target) {
            // Wrapping the target means it must be an element. Setting Value replaces the target's
            // children but leaves its attributes alone.
            ScheduleJobResultXml sjrx = new ScheduleJobResultXml(target);
            sjrx.Value = this.Value;
            sjrx.ID = this.ID;
            sjrx.Result = this.Result;
            sjrx.File = this.File;
            sjrx.Started = this.Started;
            sjrx.Completed = this.Completed;
        }

        public string ID {
            get { return XmlHelper.AttributeValue(rootNode, "id"); }
            set { XmlHelper.SetAttributeValue(rootNode, "id", value); }
        }
        public string Result {
            get { return XmlHelper.AttributeValue(rootNode, "result"); }
            set { XmlHelper.SetAttributeValue(rootNode, "result", value); }
        }
        public string File {
            get { return XmlHelper.AttributeValue(rootNode, "file"); }
            set { XmlHelper.SetAttributeValue(rootNode, "file", value); }
        }
        public string FullPath {
            get {
                // A name with no colon has no drive letter and counts as relative to the
                // application path. For example, "Out\r.mht" becomes ApplicationPath +
                // "\Out\r.mht", while "D:\r.mht" is returned unchanged.
                if (File.IndexOf(":") == -1) {
                    return Global.ApplicationPath + @"\" + File;
                }
                else {
                    return File;
                }
            }
        }
        public string Value {
            get { return rootNode.InnerXml; }
            set { rootNode.InnerXml = value; }
        }
        public DateTime Started {
            get {
                // A missing or unparsable attribute yields DateTime.MinValue instead of an
                // exception.
                DateTime dt = DateTime.MinValue;
                try {
                    dt = DateTime.Parse(XmlHelper.AttributeValue(rootNode, "started"));
                }
                catch { }
                return dt;
            }
            set { XmlHelper.SetAttributeValue(rootNode, "started", value.ToString()); }
        }
        public DateTime Completed {
            get {
                DateTime dt = DateTime.MinValue;
                try {
                    dt = DateTime.Parse(XmlHelper.AttributeValue(rootNode, "completed"));
                }
                catch { }
                return dt;
            }
            set { XmlHelper.SetAttributeValue(rootNode, "completed", value.ToString()); }
        }
        public string Duration {
            get {
                // A start at 10:00:00 and a completion at 10:05:30 give "00:05:30". If only
                // Started fails to parse, MinValue makes the span very large.
                return (Completed - Started).ToString();
            }
        }
        public string ResultLink {
            get {
                string link;
                if (Result == COMPLETED) {
                    // The doubled braces leave a literal {0} in the href, and the other branch
                    // escapes its braces as well. Both results therefore come out intact when the
                    // caller passes them through string.Format.
                    link = string.Format(@"<a href='{0}' target=_blank title='View schedule job results'>{1} {2} {3}</a>",
                        string.Format("ReportHistory.aspx?{0}={{0}}&id={1}", ELM.WebViewer.Reports.PELVAVIOReport.IDS_REPORTFILE, ID),
                        Result,
                        Completed.ToShortDateString() + " " + Completed.ToShortTimeString(),
                        Duration
                    );
                }
                else {
                    link = string.Format(@"{0} {1}<br>{2}", 
                        Result,
                        Started.ToShortDateString() + " " + Started.ToShortTimeString(),
                        Value
                    );
                    link = link.Replace("{", "{{"); // protect UNIX style errors from formatting
                    link = link.Replace("}", "}}");
                }
                return link;
            }
        }
        public ScheduleJobDescriptionXml ScheduleJobDescriptionXml {
            get {
                // results are 2 nodes under desctiprions
                XmlNode descriptionResultsNode = XmlNode.ParentNode;
                // A detached element, such as one built by the parameterless constructor, has no
                // description above it.
                if (descriptionResultsNode == null)
                    return null;
                if (descriptionResultsNode.ParentNode == null)
                    return null;
                return new ScheduleJobDescriptionXml(descriptionResultsNode.ParentNode);
            }
        }

        /// <summary>
        /// Result is compared against these texts, and COMPLETED alone gets a link in ResultLink.
        /// </summary>
        public static string NODENAME = "JobResult";
        public static string INPROGRESS = "In Progress";
        public static string COMPLETED = "Completed";
        public static string ERRORSINREPORT = "Errors Occurred";


		public void DeleteFile() {
                try {
                        FileInfo file = new FileInfo(this.FullPath);
                        DirectoryInfo folder = file.Directory;
                        if (file.Exists) {
                                file.Delete();
                        }
                        // Only top-level files are counted, and Delete(true) also removes any
                        // subfolders. Any I/O error, including a missing folder, is swallowed.
                        if (folder.GetFiles().Length == 0) {
                                folder.Delete(true);
                        }
                } catch { }
	}
    }
}
