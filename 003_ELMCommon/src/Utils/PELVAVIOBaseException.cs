/*
 * An application exception that can serialize itself and its chain of inner exceptions to XML, and
 * append that XML to a log file when the application settings turn logging on.
 */
using System;
using System.IO;
using System.Xml;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace ELM.Common.Utils
{
    /// <summary>
    /// PELVAVIO Exception classes.
    /// </summary>
    [Serializable()]
    public class PELVAVIOBaseException : ApplicationException
    {
        public PELVAVIOBaseException() { }
        public PELVAVIOBaseException(string message) : base(message) { }
        public PELVAVIOBaseException(string message, Exception inner) : base(message, inner) { }
        /// <summary>
        /// Serialization constructor, which allows the exception to be reconstructed from
        /// SerializationInfo, for example across application domains.
        /// </summary>
        protected PELVAVIOBaseException(SerializationInfo info, StreamingContext context)
            : base(info, context) { }

        #region WriteException
        /// <summary>
        /// Writes the exception information to the log file.
        /// </summary>
        public void WriteException()
        {
            // Logging runs only when the setting exists and equals "true", ignoring case and
            // surrounding spaces. Any other value, or a missing key, writes nothing.
            if (AppSettings.Value["PELVAVIOException.WriteExceptions"] != null &&
                AppSettings.Value["PELVAVIOException.WriteExceptions"].ToLower().Trim() == "true")
            {
                string exceptionFile;

                exceptionFile = (AppSettings.Value["PELVAVIOException.ExceptionFile"] ?? string.Empty).Trim();
                // A blank or missing file setting falls back to a log file in the application
                // directory as the target.
                if (exceptionFile.Trim() == string.Empty)
                {
                    DirectoryInfo myDir = new DirectoryInfo(AppSettings.GetApplicationDirectory());
                    if (myDir == null)
                    {
                        throw new PELVAVIOBaseException("While attempting to write out an exception, no directory was found to write to.");
                    }

                    exceptionFile = Path.Combine(myDir.ToString(), "PELVAVIOException.xml");
                }

                // Append mode creates the file if needed and adds each document after earlier
                // ones. The file therefore holds a series of ExceptionLog documents with no
                // separators.
                using (FileStream fs = File.Open(exceptionFile, FileMode.Append, FileAccess.Write))
                {
                    using (StreamWriter m_streamWriter = new StreamWriter(fs))
                    {
                        m_streamWriter.Write(ToXml().OuterXml);
                    }
                }
            }
        }
        #endregion WriteException

        #region ToXml
        /// <summary>
        /// Returns the XmlDocument formed from the aggregated exceptions.
        /// </summary>
        /// <returns>XmlDocument.</returns>
        public XmlDocument ToXml()
        {
            XmlDocument xmlDoc = new XmlDocument();

            // The root ExceptionLog element wraps exactly one top-level Exception element, the one
            // for this instance.
            XmlElement rootElement = xmlDoc.CreateElement("ExceptionLog");
            xmlDoc.AppendChild(rootElement);

            XmlElement parentExceptionElement = PopulateExceptionElement(xmlDoc, this);
            rootElement.AppendChild(parentExceptionElement);

            XmlElement innerExceptionsElement = xmlDoc.CreateElement("InnerExceptions");
            // The InnerExceptions element is added even when there is no inner exception, so the
            // element is always present, possibly empty.
            parentExceptionElement.AppendChild(innerExceptionsElement);

            Exception exMember = new Exception();
            exMember = this.InnerException;

            // The chain is flattened: each nested exception becomes a sibling under
            // InnerExceptions. For example, A wrapping B wrapping C gives A's element with B and C
            // side by side.
            while (exMember != null)
            {
                innerExceptionsElement.AppendChild(PopulateExceptionElement(xmlDoc, exMember));
                exMember = exMember.InnerException;
            }

            return xmlDoc;
        }

        /// <summary>
        /// Populates the Xml document with the information from the exception.
        /// </summary>
        /// <param name="xmlDoc">XmlDocument to fill.</param>
        /// <param name="ex">Exception that contains the data.</param>
        /// <returns>Exception element.</returns>
        private static XmlElement PopulateExceptionElement(XmlDocument xmlDoc, Exception ex)
        {
            XmlElement exceptionElement = xmlDoc.CreateElement("Exception");

            XmlAttribute typeAttribute = xmlDoc.CreateAttribute("Type");
            typeAttribute.Value = ex.GetType().ToString();
            exceptionElement.Attributes.Append(typeAttribute);

            XmlAttribute dateAttribute = xmlDoc.CreateAttribute("ExceptionDate");
            // Date and time are taken when the XML is built, not when the exception was thrown,
            // and each element reads the clock separately. The short formats depend on the current
            // culture.
            dateAttribute.Value = DateTime.Now.ToShortDateString();
            exceptionElement.Attributes.Append(dateAttribute);

            XmlAttribute timeAttribute = xmlDoc.CreateAttribute("ExceptionTime");
            timeAttribute.Value = DateTime.Now.ToShortTimeString();
            exceptionElement.Attributes.Append(timeAttribute);

            XmlElement messageElement = xmlDoc.CreateElement("Message");
            messageElement.InnerText = ex.Message;
            exceptionElement.AppendChild(messageElement);

            XmlElement sourceElement = xmlDoc.CreateElement("Source");
            sourceElement.InnerText = ex.Source;
            exceptionElement.AppendChild(sourceElement);

            XmlElement stackTraceElement = xmlDoc.CreateElement("StackTrace");
            // StackTrace is null for an exception that was never thrown, which leaves the element
            // empty.
            stackTraceElement.InnerText = ex.StackTrace;
            exceptionElement.AppendChild(stackTraceElement);

            return exceptionElement;
        }
        #endregion ToXml
    }
}
