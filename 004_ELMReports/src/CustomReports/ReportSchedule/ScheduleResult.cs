/*
 * Holds the outcome of one scheduled report run (timing, file name, report names, an error flag
 * and an HTML body) and converts it to and from XML through IXmlSerializable. The HTML body starts
 * as a generic error page, so a run that never stores a result still reads as failed.
 * SetErrorMessage and SetExceptionErrorMessage replace that body with an error page titled by
 * ReportName and set the flag. WriteXml emits attributes plus a Result element holding the encoded
 * body as CDATA. ReadXml reparses that element and restores each field, leaving the defaults for
 * any value that fails to convert.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using ELM.Common.Utils;
using ELM.Common.Database;
using ELM.Common;
using CalbeNia.ELM;
using PELVAVIO.Data;
using System.Diagnostics;

namespace ELM.Reports.CustomReports.ReportSchedule
{
	public class ScheduleResult :IXmlSerializable
	{
		private string m_psFileName = string.Empty;
		/// <summary>
		/// Starts as the generic error page, so a result that is never filled in still shows an
		/// error. It changes through the ReportResult setter, which the error methods and XML
		/// reading also use.
		/// </summary>
		private string m_psReportResult = DEFAULT_ERROR_MESSAGE;
		/// <summary>
		/// Both times default to DateTime.MaxValue. With neither set, TimeUsed is zero. With only
		/// Started set, it is the span from Started up to MaxValue; with only Finished set, it is
		/// negative.
		/// </summary>
		private DateTime m_dtStarted = DateTime.MaxValue;
		private DateTime m_dtFinished = DateTime.MaxValue;
		private string m_psReportName = string.Empty;
		private string m_psReportFullName = string.Empty;
		private bool m_bErrorOccurred = false;

        private DataContainer m_oContainer;

		public const string CONST_ATTR_REPORTNAME="ReportName";
		public const string CONST_ATTR_ERROROCCURRED="ErrorOccurred";
		public const string CONST_ATTR_FILENAME="FileName";
		public const string CONST_ATTR_STARTED="Started";
		public const string CONST_ATTR_FINISHED="Finished";
		public const string CONST_ELEMENT_RESULT="Result";

		private string m_sExtendedErrorResult = string.Empty;

		public const string DEFAULT_ERROR_MESSAGE = @"
            <HTML>            
                <HEAD>
                    <title>Schedule Result</title>
                </HEAD>
                <BODY>
                    <P>
                        <B>ERROR</B>
                    </P>
                    <PRE>
                       There was an unspecified error when attempting to generate your report.
                    </PRE>
                </BODY>
            </HTML>";

		public ScheduleResult()
		{
		}

        /// <summary>
        /// Gets the amount of time taken to generate the report
        /// </summary>
        public TimeSpan TimeUsed
        {
            get
            {
                return Finished - Started;
            }
        }

		/// <summary>
		/// Gets or sets the time the report started
		/// </summary>
		public DateTime Started
		{
			get
			{
				return m_dtStarted;
			}
			set
			{
				m_dtStarted = value;
			}
		}

		/// <summary>
		/// Gets or sets the time the report finished
		/// </summary>
		public DateTime Finished
		{
			get
			{
				return m_dtFinished;
			}
			set
			{
				m_dtFinished = value;
			}
		}

		/// <summary>
		/// Gets or sets the filename for the report result
		/// </summary>
		public string FileName
		{
			get
			{
				return m_psFileName;
			}
			set
			{
				m_psFileName = value;
			}
		}

		/// <summary>
		/// Gets or sets the result string for this report
		/// </summary>
		public string	ReportResult
		{
			get
			{
				return m_psReportResult;
			}
			set
			{
				m_psReportResult = value;
			}
		}

		/// <summary>
		/// Gets or sets the report name.
		/// </summary>
		public string ReportName
		{
			get
			{
				return m_psReportName;
			}
			set
			{
				m_psReportName = value;
			}
		}

        /// <summary>
        /// Gets or sets the full report name.
        /// </summary>
        public string ReportFullName
        {
            get
            {
                return m_psReportFullName;
            }
            set
            {
                m_psReportFullName = value;
            }
        }


		/// <summary>
		/// Read-only to callers. It becomes true only through SetErrorMessage or
		/// SetExceptionErrorMessage, or is restored from the ErrorOccurred attribute by ReadXml.
		/// </summary>
		public bool ErrorOccurred
		{
			get
			{
				return m_bErrorOccurred;
			}
		}

		/// <summary>
		/// Gets or sets the data container
		/// </summary>
        public DataContainer Container
		{
			get
			{
				// Created lazily and named after this class. A null assigned through the setter is
				// replaced on the next read, so the getter never returns null.
				if(m_oContainer == null)
				{
                    m_oContainer = new DataContainer(typeof(ScheduleResult).Name);
				}
				return m_oContainer;
			}
            set
            {
                m_oContainer = value;
            }
		}

		public string ExtendedErrorResult
		{
			get
			{
				return m_sExtendedErrorResult;
			}
			set
			{
				m_sExtendedErrorResult = value;
			}
		}
        
		/// <summary>
		/// Keeps the raw message in ExtendedErrorResult and builds the page title from the current
		/// ReportName, so ReportName must be set before this call for the page to carry it.
		/// </summary>
		public void SetErrorMessage(string sMessage)
		{
			ExtendedErrorResult = sMessage;
			m_bErrorOccurred = true;
			ReportResult = GetHtmlForErrorResult(this.ReportName,sMessage);
		}
		public void SetExceptionErrorMessage(Exception ex)
		{
			ExtendedErrorResult = ex.Message;
			m_bErrorOccurred = true;
			ReportResult = GetHtmlForExceptionErrorResult(this.ReportName,ex);
		}
		/// <summary>
		/// The wrapping Exception is never thrown, so its Source and StackTrace are null;
		/// string.Format writes null arguments as empty text, leaving those parts of the page
		/// blank.
		/// </summary>
		public void SetExceptionErrorMessage(string sException)
		{
			SetExceptionErrorMessage(new Exception(sException));
		}

		public static string GetHtmlForErrorResult(string sReportName, string sErrorMessage)
		{
			string sResult = @"
            <HTML>            
                <HEAD>
                    <title>{0}</title>
                </HEAD>
                <BODY>
                    <P>
                        <B>ERROR</B>
                    </P>
                    <P style='margin: 5 5 5 5;text-align:left;COLOR:Red'>
                        {1}
                    </P>
                </BODY>
            </HTML>";
            sResult = string.Format(sResult, sReportName, sErrorMessage);
			return sResult;
		}

		public static string GetHtmlForExceptionErrorResult(string sReportName, Exception exException)
		{
			string sResult = @"
            <HTML>            
                <HEAD>
                    <title>{0}</title>
                </HEAD>
                <BODY>
                    <P>
                        <B>{1}</B>
                    </P>
                    <P style='margin: 5 5 5 5;text-align:left;COLOR:Red'>
                        {2}
                    </P>
                    <PRE>
                        {3}
                    </PRE>
                </BODY>
            </HTML>";
			// The message goes in bold, Source in the red paragraph, and the stack trace inside
			// PRE so its line breaks are kept.
			sResult = String.Format(sResult, sReportName,exException.Message,exException.Source,exException.StackTrace);
			return sResult;
		}


        /// <summary>
        /// Returns the xml representation of this object,.
        /// </summary>
        public string ToXml()
        {
            return ELM.Common.Utils.XmlHelper.ToXml(this);
        }

        public static ScheduleResult FromXml(string sXml)
        {
            return ((ScheduleResult)XmlHelper.FromXml(sXml, typeof(ScheduleResult)));
        }

        /// <summary>
        /// Populates a report result from a XmlNode.
        /// </summary>
        private bool InternalPopulateFromXmlNode(XmlNode xnResult)
        {
            if (xnResult == null) return false;
            // Every lookup overwrites bResult, so the returned value reflects only the final
            // Result element lookup, or false when an exception reaches the outer catch.
            bool bResult = true;
            try
            {
                string sReportName = string.Empty;
                bResult = XmlHelper.GetAttribute(xnResult, ScheduleResult.CONST_ATTR_REPORTNAME, out sReportName);
                this.ReportName = sReportName;

                string sErrorOccuredString = string.Empty;
                bResult = bResult = XmlHelper.GetAttribute(xnResult, ScheduleResult.CONST_ATTR_ERROROCCURRED, out sErrorOccuredString);
                // Each conversion has its own empty catch, so a missing or malformed value keeps
                // the current field value (false, or DateTime.MaxValue for the times) and reading
                // goes on with the next attribute.
                try
                {
                    m_bErrorOccurred = Convert.ToBoolean(sErrorOccuredString);
                }
                catch { }

                string sStarted = string.Empty;
                bResult = XmlHelper.GetAttribute(xnResult, ScheduleResult.CONST_ATTR_STARTED, out sStarted);
                try
                {
                    // Convert.ToDateTime parses with the current culture, matching the
                    // culture-dependent "G" format written by WriteXml, so a result written under
                    // one culture may not read back under another.
                    this.Started = Convert.ToDateTime(sStarted);
                }
                catch { }

                string sFinished = string.Empty;
                bResult = XmlHelper.GetAttribute(xnResult, ScheduleResult.CONST_ATTR_FINISHED, out sFinished);
                try
                {
                    this.Finished = Convert.ToDateTime(sFinished);
                }
                catch { }


                string sFileName = string.Empty;
                bResult = XmlHelper.GetAttribute(xnResult, ScheduleResult.CONST_ATTR_FILENAME, out sFileName);
                this.FileName = sFileName;

                string sReportResult = string.Empty;
                bResult = XmlHelper.GetXMLNodeContent(xnResult, ScheduleResult.CONST_ELEMENT_RESULT, XmlHelper.XmlContentType.Text, out sReportResult);
                // Reverses the HtmlEncodedString.Encode step that WriteXml applies before storing
                // the body as CDATA.
                string sDecodedReportResult = HtmlEncodedString.Decode(sReportResult);
                this.ReportResult = sDecodedReportResult;
            }
            catch (Exception ex)
            {
                bResult = false;
                using (PELVAVIOTrace oTrace = new PELVAVIOTrace(this.GetType(), "InternalPopulateFromXmlNode"))
                {
                    oTrace.TraceException(ex);
                }
            }
            return bResult;
        }


        #region IXmlSerializable Members

        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return (null);
        }

        public void ReadXml(System.Xml.XmlReader reader)
        {
            XmlDocument xdDoc = new XmlDocument();
            // ReadOuterXml consumes the whole current element with its attributes and Result child
            // and moves the reader past it; loaded alone into a document, that element becomes the
            // first child node.
            string sXml = reader.ReadOuterXml();
            xdDoc.LoadXml(sXml);
            XmlNode xnResult = xdDoc.ChildNodes[0];
            InternalPopulateFromXmlNode(xnResult);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // These attribute writes must come before WriteStartElement below, because attributes
            // can only be added while the enclosing element's start tag is still open.
            writer.WriteAttributeString(ScheduleResult.CONST_ATTR_REPORTNAME, ReportName);
            writer.WriteAttributeString(ScheduleResult.CONST_ATTR_ERROROCCURRED, ErrorOccurred.ToString());
            writer.WriteAttributeString(ScheduleResult.CONST_ATTR_STARTED, Started.ToString("G"));
            writer.WriteAttributeString(ScheduleResult.CONST_ATTR_FINISHED, Finished.ToString("G"));
            writer.WriteAttributeString(ScheduleResult.CONST_ATTR_FILENAME, FileName);

            writer.WriteStartElement(ScheduleResult.CONST_ELEMENT_RESULT);

            string encoded = HtmlEncodedString.Encode(this.ReportResult);
            writer.WriteCData(encoded);

            writer.WriteEndElement(); 
        }

        #endregion
	}
}
