/*
 * Holds how a scheduled report is delivered (by file, email or database, in which format and
 * orientation, with mail server and SMTP credentials) and moves these settings between personal
 * settings, other instances and XML attributes. New builds a default from personal settings and
 * the assembly location. CopyTo and CopyFrom duplicate all ten values. WriteXml writes the values
 * as attributes of an element the caller has opened, and ReadXml reads that element back through
 * PopulateFromXmlNode. The attribute name constants link writing and reading, so both sides must
 * use the same names.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using ELM.Common.Utils;
using PELVAVIO.Tpf.Reports;

namespace ELM.Reports.CustomReports.ReportSchedule
{
    public class ScheduleDelivery : IXmlSerializable
	{
		/// <summary>
		/// These are the values an instance starts with: empty strings, File delivery, Pdf format,
		/// orientation 0 and authentication off. PopulateFromXmlNode keeps the format and
		/// orientation values when their attributes are empty.
		/// </summary>
		private string m_psSendToEmail = String.Empty;
		private string m_psFromEmail = String.Empty;
		private string m_psMailServerName = String.Empty;
		private ScheduleDeliveryType m_peDeliveryType = ScheduleDeliveryType.File;
		private Formats m_peDeliveryFormat = Formats.Pdf;
		private string m_psFileName = String.Empty;
        private bool m_bUseSmtpAuthentication = false;
        private string m_sSmtpUsername = String.Empty;
        private string m_sSmtpPassword = String.Empty;
        private int m_nDeliveryOrientation = 0;


        /// <summary>
        /// WriteXml and PopulateFromXmlNode both use these attribute names, and New also uses the
        /// three SMTP names as personal-settings keys. Changing any literal, including the exact
        /// spelling of the password name, stops existing XML and settings from being found.
        /// </summary>
        public const string CONST_ATTR_NAME_FILENAME = "FileName";
        public const string CONST_ATTR_NAME_EMAILSERVER = "EmailServer";
        public const string CONST_ATTR_NAME_EMAILSENDTO = "EmailSendTo";
        public const string CONST_ATTR_NAME_EMAILFROM = "EmailFrom";
        public const string CONST_ATTR_NAME_DELIVERYTYPE = "DeliveryType";
        public const string CONST_ATTR_NAME_DELIVERYFORMAT = "DeliveryFormat";
        public const string CONST_ATTR_NAME_DELIVERYORIENTATION = "DeliveryOrientation";
        public const string CONST_ATTR_NAME_USE_SMTP_AUTHENTICATION = "UseSmtpAuthentication";
        public const string CONST_ATTR_NAME_SMTP_USERNAME = "SmtpUsername";
        public const string CONST_ATTR_NAME_SMTP_PASSWORD = "SmtpPassord";

        public int DeliveryOrientation
        {
            get
            {
                return m_nDeliveryOrientation;
            }
            set
            {
                m_nDeliveryOrientation = value;
            }
        }

		public Formats DeliveryFormat
		{
			get { return m_peDeliveryFormat; }
			set { m_peDeliveryFormat = value; }
		}

		public ScheduleDeliveryType DeliveryType
		{
			get { return m_peDeliveryType; }
			set { m_peDeliveryType = value; }
		}
		public string Filename
		{
			get { return m_psFileName; }
			set { m_psFileName = value; }
		}

		public string EmailSendTo
		{
			get { return m_psSendToEmail; }
			set { m_psSendToEmail=value; }
		}
		public string EmailFrom
		{
			get { return m_psFromEmail; }
			set { m_psFromEmail=value; }
		}
		public string EmailServer
		{
			get { return m_psMailServerName; }
			set { m_psMailServerName=value; }
		}

        public bool UseSmtpAuthentication
        {
            get  { return m_bUseSmtpAuthentication; }
            set  { m_bUseSmtpAuthentication = value; }
        }

        public string SmtpUsername
        {
            get  { return m_sSmtpUsername; }
            set  { m_sSmtpUsername = value; }
        }

        public string SmtpPassword
        {
            get  { return m_sSmtpPassword; }
            set  { m_sSmtpPassword = value; }
        }

		public ScheduleDelivery()
		{}

		/// <summary>
		/// This copy constructor takes every value from sd through CopyFrom.
		/// </summary>
		public ScheduleDelivery(ScheduleDelivery sd)
		{
			CopyFrom(sd);
		}

        public static ScheduleDelivery New()
        {
            ScheduleDelivery psdRet = new ScheduleDelivery();
            psdRet.EmailServer = PersonalSettings.Item("SMTPGateway").Value;
            try
            {
                string sPrefsType = PersonalSettings.Item("ScheduleDelivery").Value;
                // An empty or "None" preference keeps the File default. Any other value is parsed
                // ignoring case. Any exception in this try block, such as one from an unknown
                // name, sets Database rather than File.
                if (sPrefsType != null && sPrefsType.Length > 0 && sPrefsType != "None")
                    psdRet.DeliveryType = (ScheduleDeliveryType)Enum.Parse(typeof(ScheduleDeliveryType), sPrefsType, true);
            }
            catch
            {
                psdRet.DeliveryType = ScheduleDeliveryType.Database;
            }
            psdRet.EmailSendTo = PersonalSettings.Item("ScheduleSendTo").Value;
            psdRet.EmailFrom = PersonalSettings.Item("ScheduleSendFrom").Value;

            // fill in default filename
            string sPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            // The search runs on a lower-cased copy so that "\Bin\" also matches, while the
            // substring is cut from the original path so its casing is kept. For
            // C:\App\bin\Release\ELM.dll the cut is at \bin\, giving C:\App. For C:\App\ELM.dll
            // there is no \bin\, so the cut is at the last separator, which also gives C:\App.
            string sPathLower = sPath.ToLower();
            int nIdx = sPathLower.LastIndexOf("\\bin\\");
            if (nIdx == -1)
                nIdx = sPath.LastIndexOfAny(new char[] { '\\', '/' });

            // The %ReportName%, %Year%, %Month%, %Day% and %Time% tokens are stored literally.
            // With the example above, the result is C:\App\Reports\ELM Editor
            // Reports\%ReportName%\%Year%_%Month%_%Day% %Time%.
            psdRet.Filename = String.Format("{0}\\Reports\\ELM Editor Reports\\%ReportName%\\%Year%_%Month%_%Day% %Time%", sPath.Substring(0, nIdx));

            // Only the text "true", in any case, turns authentication on; any other value leaves
            // the false default.
            if ( string.Equals(PersonalSettings.Item( CONST_ATTR_NAME_USE_SMTP_AUTHENTICATION).Value, "true", StringComparison.OrdinalIgnoreCase))
				psdRet.UseSmtpAuthentication = true;

            psdRet.SmtpUsername = PersonalSettings.Item(CONST_ATTR_NAME_SMTP_USERNAME).Value;
            psdRet.SmtpPassword = PersonalSettings.Item(CONST_ATTR_NAME_SMTP_PASSWORD).Value;
            return psdRet;
        }

		/// <summary>
		/// Creates a new instance and copies all ten values into it, so whatever the caller's
		/// variable held before is replaced, not filled in. When adding a setting, extend this
		/// method, CopyFrom, PopulateFromXmlNode and WriteXml together.
		/// </summary>
		public void CopyTo(out ScheduleDelivery sd)
		{
			sd = new ScheduleDelivery();
			sd.DeliveryType = this.DeliveryType;
			sd.DeliveryFormat = this.DeliveryFormat;
			sd.EmailFrom = this.EmailFrom;
			sd.EmailSendTo = this.EmailSendTo;
			sd.EmailServer = this.EmailServer;
			sd.Filename = this.Filename;
            sd.UseSmtpAuthentication = this.UseSmtpAuthentication;
            sd.SmtpUsername = this.SmtpUsername;
            sd.SmtpPassword = this.SmtpPassword;
            sd.DeliveryOrientation = this.DeliveryOrientation;
		}

		/// <summary>
		/// Overwrites every value of this instance with the values of sd, which is the reverse
		/// direction of CopyTo.
		/// </summary>
		public void CopyFrom(ScheduleDelivery sd)
		{
			DeliveryType = sd.DeliveryType;
			DeliveryFormat = sd.DeliveryFormat;
			EmailFrom = sd.EmailFrom;
			EmailSendTo = sd.EmailSendTo;
			EmailServer = sd.EmailServer;
			Filename = sd.Filename;
            UseSmtpAuthentication = sd.UseSmtpAuthentication;
            SmtpUsername = sd.SmtpUsername;
            SmtpPassword = sd.SmtpPassword;
            DeliveryOrientation = sd.DeliveryOrientation;
		}

        /// <summary>
        /// Reads each attribute of the node into its matching property in turn. It returns false
        /// for a null node or when any step throws. Otherwise it returns whatever the final
        /// GetAttribute call, for orientation, returned, because bRet is overwritten at each read.
        /// </summary>
        private bool PopulateFromXmlNode(XmlNode xnReportSchedule)
        {
            if (xnReportSchedule == null)
                return false;
            bool bRet = true;
            try
            {
                string sTemp = String.Empty;

                //type
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_DELIVERYTYPE, out sTemp);
                // Unlike in New, this parse is case-sensitive. An empty or unrecognized type
                // throws and jumps to the outer catch, so every property after it keeps its
                // previous value.
                this.DeliveryType = (ScheduleDeliveryType)Enum.Parse(typeof(ScheduleDeliveryType), sTemp);

                //email sendto
                string sSendTo = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_EMAILSENDTO, out sSendTo);
                this.EmailSendTo = sSendTo;

                //from
                string sFrom = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_EMAILFROM, out sFrom);
                this.EmailFrom = sFrom;

                //server
                string sServerName = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_EMAILSERVER, out sServerName);
                this.EmailServer = sServerName;

                //filename
                string sFilename = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_FILENAME, out sFilename);
                this.Filename = sFilename;

                string sUseSMTPAuth = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_USE_SMTP_AUTHENTICATION, out sUseSMTPAuth);
                // Lower-casing before the comparison lets this match the "True" and "False" text
                // that WriteXml produces with bool.ToString.
                if (sUseSMTPAuth.ToLower() == "true")
                    this.UseSmtpAuthentication = true;
                else
                    this.UseSmtpAuthentication = false;

                //SMTP username
                string sSmtpUsername = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_SMTP_USERNAME, out sSmtpUsername);
                this.SmtpUsername = sSmtpUsername;

                //SMTP password
                string sSmtpPassword = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_SMTP_PASSWORD, out sSmtpPassword);
                this.SmtpPassword = sSmtpPassword;

                string sDeliveryFormat = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_DELIVERYFORMAT, out sDeliveryFormat);
                // The format changes only when the attribute was read and is non-empty; otherwise
                // the current value, Pdf on a new instance, stays. An unrecognized name falls back
                // to Pdf without failing the whole read.
                if (bRet && !String.IsNullOrEmpty(sDeliveryFormat))
                {
                    try
                    {
                        this.DeliveryFormat = (Formats)Enum.Parse(typeof(Formats), sDeliveryFormat);
                    }
                    catch 
                    {
                        this.DeliveryFormat = Formats.Pdf;
                    }
                }

                string sDeliveryOrientation = String.Empty;
                bRet = XmlHelper.GetAttribute(xnReportSchedule, CONST_ATTR_NAME_DELIVERYORIENTATION, out sDeliveryOrientation);
                // Orientation follows the same pattern. "1" gives 1; a non-number such as "abc"
                // makes Convert.ToInt32 throw, which sets 0; an empty value keeps the current
                // orientation.
                if (bRet && !String.IsNullOrEmpty(sDeliveryOrientation))
                {
                    try
                    {
                        this.DeliveryOrientation = Convert.ToInt32(sDeliveryOrientation);
                    }
                    catch
                    {
                        this.DeliveryOrientation = 0;
                    }
                }
            }
            catch
            {
                bRet = false;
            }
            return bRet;
        }

        public string ToXml()
        {
            return XmlHelper.ToXml(this);
        }

        public static ScheduleDelivery FromXml(string sXml)
        {
            return (ScheduleDelivery)XmlHelper.FromXml(sXml, typeof(ScheduleDelivery));
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            // Each element will have its own schema data
            // We won't make use of the Schema stuff
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            System.Xml.XmlDocument xmlDoc = new XmlDocument();
            // ReadOuterXml returns the current element with its content and moves the reader past
            // it, so the caller's reader carries on at the next node. Loading that text on its own
            // makes the element the document's first child.
            string MyXml = reader.ReadOuterXml();
            xmlDoc.LoadXml(MyXml);

            XmlNode rootNode = xmlDoc.ChildNodes[0];
            // The flag that PopulateFromXmlNode returns is not checked here. After a failure, the
            // properties read before the error keep their new values.
            PopulateFromXmlNode(rootNode);
        }

        /// <summary>
        /// Writes attributes only. The enums are written by name and the boolean as "True" or
        /// "False", which matches the parsing in PopulateFromXmlNode.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            // writer.WriteStartElement is handled by calling methods.

            writer.WriteAttributeString(CONST_ATTR_NAME_DELIVERYTYPE, this.DeliveryType.ToString());
            writer.WriteAttributeString(CONST_ATTR_NAME_EMAILSERVER, this.EmailServer);
            writer.WriteAttributeString(CONST_ATTR_NAME_EMAILSENDTO, this.EmailSendTo);
            writer.WriteAttributeString(CONST_ATTR_NAME_EMAILFROM, this.EmailFrom);
            writer.WriteAttributeString(CONST_ATTR_NAME_FILENAME, this.Filename);
            writer.WriteAttributeString(CONST_ATTR_NAME_USE_SMTP_AUTHENTICATION, this.UseSmtpAuthentication.ToString());
            writer.WriteAttributeString(CONST_ATTR_NAME_SMTP_USERNAME, this.SmtpUsername);
            writer.WriteAttributeString(CONST_ATTR_NAME_SMTP_PASSWORD, this.SmtpPassword);
            writer.WriteAttributeString(CONST_ATTR_NAME_DELIVERYFORMAT, this.DeliveryFormat.ToString());
            writer.WriteAttributeString(CONST_ATTR_NAME_DELIVERYORIENTATION, this.DeliveryOrientation.ToString());
        }

        #endregion
    }
}
