using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using ELM.Common.Utils;
using ELM.Common.Database;
using ELM.Common;
using System.Globalization;

namespace ELM.Reports.CustomReports.ReportSchedule
{
	/// <summary>
	/// Class to store report schedule parameters.
	/// </summary>
	public class ScheduleDefinition : IXmlSerializable
	{
		public const string 
			CONST_ATTR_RUNATTIME="RunAtTime",
			CONST_ATTR_RUNONDAY="RunOnDay",
			CONST_ATTR_MON="Mon",
			CONST_ATTR_TUE="Tue",
			CONST_ATTR_WED="Wed",
			CONST_ATTR_THU="Thu",
			CONST_ATTR_FRI="Fri",
			CONST_ATTR_SAT="Sat",
			CONST_ATTR_SUN="Sun",
			CONST_ATTR_SCHEDULEIDX="ScheduleIDX",
			CONST_ATTR_FREQUENCY="Frequency";


		private ScheduleDelivery m_pscDelivery = new ScheduleDelivery();
		private ScheduleTypeEnum m_peFrequency;
		private string m_psRunOn = string.Empty;
		private string m_psRunAt = string.Empty;
		private bool m_pbMonday = true;
		private bool m_pbTuesday = true;
		private bool m_pbWednesday = true;
		private bool m_pbThursday = true;
		private bool m_pbFriday = true;
		private bool m_pbSaturday = true;
		private bool m_pbSunday = true;
		private Guid m_guidScheduleIdx;
        private PELVAVIODateRange m_eDateRange;
        private string m_sAgentCategories;

		public ScheduleDefinition()
		{
		}

		public ScheduleDefinition(ScheduleDefinition si)
		{
			CopyFrom(si);
		}

		/// <summary>
		/// Gets/Sets the scheduleIDX
		/// </summary>
		public Guid ScheduleIDX
		{
			get
			{
				return m_guidScheduleIdx;
			}
			set
			{
				m_guidScheduleIdx = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the report should run on a monday. This value is applicable when the report frequency is set to weekly, and ignored otherwise.
		/// </summary>
		public bool RunOnMonday
		{
			get
			{
				return m_pbMonday;
			}
			set
			{
				m_pbMonday = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether the report should run on a tuesday. This value is applicable when the report frequency is set to weekly, and ignored otherwise.
		/// </summary>
		public bool RunOnTuesday
		{
			get
			{
				return m_pbTuesday;
			}
			set
			{
				m_pbTuesday = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the report should run on a wednesday. This value is applicable when the report frequency is set to weekly, and ignored otherwise.
		/// </summary>
		public bool RunOnWednesday
		{
			get
			{
				return m_pbWednesday;
			}
			set
			{
				m_pbWednesday = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the report should run on a thursday. This value is applicable when the report frequency is set to weekly, and ignored otherwise.
		/// </summary>
		public bool RunOnThursday
		{
			get
			{
				return m_pbThursday;
			}
			set
			{
				m_pbThursday = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the report should run on a friday. This value is applicable when the report frequency is set to weekly, and ignored otherwise.
		/// </summary>
		public bool RunOnFriday
		{
			get
			{
				return m_pbFriday;
			}
			set
			{
				m_pbFriday = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the report should run on a saturday. This value is applicable when the report frequency is set to weekly, and ignored otherwise.
		/// </summary>
		public bool RunOnSaturday
		{
			get
			{
				return m_pbSaturday;
			}
			set
			{
				m_pbSaturday = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the report should run on a sunday. This value is applicable when the report frequency is set to weekly, and ignored otherwise.
		/// </summary>
		public bool RunOnSunday
		{
			get
			{
				return m_pbSunday;
			}
			set
			{
				m_pbSunday = value;
			}
		}

		/// <summary>
		/// Gets or sets the day of the month the report should run on.
		/// </summary>
		public string RunOnDay
		{
			get
			{
				return m_psRunOn;
			}
			set
			{
				m_psRunOn = value;
			}
		}

		/// <summary>
		/// Gets or sets the time the report should run at in hours:minutes
		/// </summary>
		public string RunAtTime
		{
			get
			{
				return m_psRunAt;
			}
			set
			{
				m_psRunAt = value;
			}
		}

        /// <summary>
        /// Gets or sets the schedule delivery option..
        /// </summary>
        public ScheduleDelivery Delivery
		{
			get
			{
				return m_pscDelivery;
			}
			set
			{
				m_pscDelivery = value;
			}
		}

		/// <summary>
		/// Gets or sets the Schedule Frequency
		/// </summary>
		public ScheduleTypeEnum Frequency
		{
			get
			{
				return m_peFrequency;
			}
			set
			{
				m_peFrequency = value;
			}
		}

        /// <summary>
        /// Gets or sets the range of time the report should cover
        /// </summary>
        public PELVAVIODateRange DateRange
        {
            get
            {
                return m_eDateRange;
            }
            set
            {
                m_eDateRange = value;
            }
        }

        public string AgentCategories
        {
            get
            {
                return m_sAgentCategories;
            }
            set
            {
                m_sAgentCategories = value;
            }
        }






		/// <summary>
		/// CopyTo function creates a copy of the existing ScheduleDefinition into another ScheduleDefinition.
		/// </summary>
		public void CopyTo (out ScheduleDefinition si)
		{
            si = new ScheduleDefinition();

			si.ScheduleIDX = this.ScheduleIDX;
			si.Delivery.CopyFrom(this.Delivery);
			si.Frequency = this.Frequency;
			si.RunOnDay = this.RunOnDay;
			si.RunAtTime = this.RunAtTime;
			si.RunOnDay = this.RunOnDay;
			si.RunOnFriday = this.RunOnFriday;
			si.RunOnMonday = this.RunOnMonday;
			si.RunOnSaturday = this.RunOnSaturday;
			si.RunOnSunday = this.RunOnSunday;
			si.RunOnThursday = this.RunOnThursday;
			si.RunOnTuesday = this.RunOnTuesday;
			si.RunOnWednesday = this.RunOnWednesday;
            si.DateRange = this.DateRange;
            si.AgentCategories = this.AgentCategories;
		}
		public void CopyFrom(ScheduleDefinition si)
		{
			this.ScheduleIDX = si.ScheduleIDX;
			this.Delivery = new ScheduleDelivery(si.Delivery);
			this.Frequency = si.Frequency;
			this.RunOnDay = si.RunOnDay;
			this.RunAtTime = si.RunAtTime;
			this.RunOnDay = si.RunOnDay;
			this.RunOnFriday = si.RunOnFriday;
			this.RunOnMonday = si.RunOnMonday;
			this.RunOnSaturday = si.RunOnSaturday;
			this.RunOnSunday = si.RunOnSunday;
			this.RunOnThursday = si.RunOnThursday;
			this.RunOnTuesday = si.RunOnTuesday;
			this.RunOnWednesday = si.RunOnWednesday;
            this.DateRange = si.DateRange;
            this.AgentCategories = si.AgentCategories;
		}


		protected virtual void Initialize()
		{
			ScheduleIDX = System.Guid.NewGuid();
			Delivery = ScheduleDelivery.New();
			RunAtTime = DateTime.Now.ToString("t");
			RunOnDay = DateTime.Now.ToString("dd");
			RunOnFriday = true;
			RunOnMonday = true;
			RunOnSaturday = true;
			RunOnSunday = true;
			RunOnThursday = true;
			RunOnTuesday = true;
			RunOnWednesday = true;
            DateRange = default(PELVAVIODateRange);
            AgentCategories = string.Empty;


			string sFrequency = PersonalSettings.Item("ScheduleFrequency").Value;
			if( sFrequency != null && sFrequency.Length > 0 )
			{
				this.Frequency = (ScheduleTypeEnum) System.Enum.Parse(typeof(ScheduleTypeEnum), sFrequency, true);
			}
			else
			{
				this.Frequency = ScheduleTypeEnum.Once;
			}

			if( this.Frequency == ScheduleTypeEnum.Monthly )
			{
				string sRunOnDay = PersonalSettings.Item("ScheduleRunOn").Value;
				
				if (sRunOnDay != null && sRunOnDay.Length > 0)
					this.RunOnDay = sRunOnDay;
			}
		}

		public static ScheduleDefinition New()
		{
			ScheduleDefinition sdScheduleDefinition = new ScheduleDefinition();
			sdScheduleDefinition.Initialize();
			return sdScheduleDefinition;
		}


        /// <summary>
        /// Populates a scheduledefinition from a XmlNode.
        /// </summary>
        private bool PopulateFromXmlNode(XmlNode xnReportSchedule)
        {
            if (xnReportSchedule == null) return false;
            bool bResult = true;
            try
            {
                string sScheduleIDX = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_SCHEDULEIDX, out sScheduleIDX);
                Guid guidSchedule = Guid.Empty;
                guidSchedule = new Guid(sScheduleIDX);
                m_guidScheduleIdx = guidSchedule;

                string sFrequency = string.Empty;
				bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_FREQUENCY, out sFrequency);
				ScheduleTypeEnum freq = ScheduleTypeEnum.None;
				if(bResult)
				{
					freq = (ScheduleTypeEnum) Enum.Parse(typeof(ScheduleTypeEnum), sFrequency);
				}
                m_peFrequency = freq;

                string sRunOn = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_RUNONDAY, out sRunOn);
                m_psRunOn = sRunOn;

                string sRunAt = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_RUNATTIME, out sRunAt);
                m_psRunAt = sRunAt;

                string sRunMon = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_MON, out sRunMon);
                m_pbMonday = Convert.ToBoolean(sRunMon);

                string sRunTue = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_TUE, out sRunTue);
                m_pbTuesday = Convert.ToBoolean(sRunTue);

                string sRunWed = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_WED, out sRunWed);
                m_pbWednesday = Convert.ToBoolean(sRunWed);

                string sRunThu = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_THU, out sRunThu);
                m_pbThursday = Convert.ToBoolean(sRunThu);

                string sRunFri = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_FRI, out sRunFri);
                m_pbFriday = Convert.ToBoolean(sRunFri);

                string sRunSat = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_SAT, out sRunSat);
                this.RunOnSaturday = Convert.ToBoolean(sRunSat);

                string sRunSun = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, ScheduleDefinition.CONST_ATTR_SUN, out sRunSun);
                this.RunOnSunday= Convert.ToBoolean(sRunSun);

                    
				string sDateRange = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, typeof(PELVAVIODateRange).Name, out sDateRange);
                PELVAVIODateRange dateRange = 0;
				if(bResult)
				{
                    dateRange = EnumHandler<PELVAVIODateRange>.FromString(sDateRange);
				}
                
                m_eDateRange = dateRange;



                string sAgentCategories = string.Empty;
                bResult = XmlHelper.GetAttribute(xnReportSchedule, "AgentCategories", out sAgentCategories);
                this.AgentCategories = "All Agents"; //Default to all
                if (bResult)
                {
                    this.AgentCategories = sAgentCategories;
                }


                XmlNode oChild = xnReportSchedule.ChildNodes[0];
                Delivery = ScheduleDelivery.FromXml(oChild.OuterXml);
            }
            catch
            {
                bResult = false;
            }
            return bResult;
        }


        /// <summary>
        /// Returns the xml representation of this object,.
        /// </summary>
        public string ToXml()
        {
            return ELM.Common.Utils.XmlHelper.ToXml(this);
        }

        public static ScheduleDefinition FromXml(string sXml)
        {
            return ((ScheduleDefinition)XmlHelper.FromXml(sXml, typeof(ScheduleDefinition)));
        }

		public bool IsReportScheduledToRunOnWeekDay(DateTime dtTempScheduleAt, System.Globalization.CultureInfo s_ciCulture)
		{
			//SCHEDULE - CHECK TO SEE WHETHER WE OUGHT TO RUN THE REPORT ON THE 
			//SPECIFIED DAY, This is only used for Weekly Schedule
			string sDayOfWeek = dtTempScheduleAt.ToString("ddd", s_ciCulture);
            sDayOfWeek = sDayOfWeek.ToUpper().Trim();
			bool bResult=false;
            if (sDayOfWeek == ScheduleDefinition.CONST_ATTR_MON.ToUpper().Trim())
                bResult = this.RunOnMonday;
            else if (sDayOfWeek == ScheduleDefinition.CONST_ATTR_TUE.ToUpper().Trim())
                bResult = this.RunOnTuesday;
            else if (sDayOfWeek == ScheduleDefinition.CONST_ATTR_WED.ToUpper().Trim())
                bResult = this.RunOnWednesday;
            else if (sDayOfWeek == ScheduleDefinition.CONST_ATTR_THU.ToUpper().Trim())
                bResult = this.RunOnThursday;
            else if (sDayOfWeek == ScheduleDefinition.CONST_ATTR_FRI.ToUpper().Trim())
                bResult = this.RunOnFriday;
            else if (sDayOfWeek == ScheduleDefinition.CONST_ATTR_SAT.ToUpper().Trim())
                bResult = this.RunOnSaturday;
            else if (sDayOfWeek == ScheduleDefinition.CONST_ATTR_SUN.ToUpper().Trim())
                bResult = this.RunOnSunday;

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
            string sXml = reader.ReadOuterXml();
            xdDoc.LoadXml(sXml);
            XmlNode xnReportSchedule = xdDoc.ChildNodes[0];
            PopulateFromXmlNode(xnReportSchedule);
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_SCHEDULEIDX, ScheduleIDX.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_FREQUENCY, Frequency.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_RUNATTIME, RunAtTime);
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_RUNONDAY, RunOnDay.ToString());

            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_MON, RunOnMonday.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_TUE, RunOnTuesday.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_WED, RunOnWednesday.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_THU, RunOnThursday.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_FRI, RunOnFriday.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_SAT, RunOnSaturday.ToString());
            writer.WriteAttributeString(ScheduleDefinition.CONST_ATTR_SUN, RunOnSunday.ToString());

            writer.WriteAttributeString(EnumHandler<PELVAVIODateRange>.XmlName, EnumHandler<PELVAVIODateRange>.XmlValue(DateRange));
            writer.WriteAttributeString("AgentCategories", AgentCategories);


            XmlSerializer ser = new XmlSerializer(typeof(ScheduleDelivery));
            ser.Serialize(writer, Delivery);
        }

        #endregion
	}
}
