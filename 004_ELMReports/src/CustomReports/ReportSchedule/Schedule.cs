using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Threading;
using System.Globalization;
using System.Net.Mail;
using System.Net;
using System.IO;

using TNTRELib;
using ELM.Common;
using ReportSectionStyle = ELM.Common.HTML.HtmlObject.ReportSectionStyle;
using ELM.Common.Utils;
using ELM.Common.Database;
using CalbeNia.ELM;

using PELVAVIO;
using PELVAVIO.Data;
using PELVAVIO.Data.Formatters;
using PELVAVIO.Data.Converters;
using PELVAVIO.Tpf.Reports;
using PELVAVIO.Utils.Strings;

namespace ELM.Reports.CustomReports.ReportSchedule
{
	public class Schedule
	{
		//--- Static variable for the Culture Info.
		public static CultureInfo	s_ciCulture = Thread.CurrentThread.CurrentCulture;

		//member variables
		private Guid				m_guidReportIdx		= new Guid();
		private ScheduleStatusType	m_Status;
		private DateTime			m_dtScheduledToRunAt = DateTime.Now;
		private ScheduleDefinition	m_pScheduleDefinition = null;

		public ScheduleDefinition Definition
		{
			get { return m_pScheduleDefinition; }
			set { m_pScheduleDefinition = value; }
		}

		/// <summary>
		/// Gets or sets MyCulture. read from the database and applies it to the selected date. the current is the Culture that the information is in
		/// when it is stored to the database. if it is not the database may not be able to resolve the Ditance DateTime for selection.
		/// </summary>
		private CultureInfo MyCulture
		{
			get { return s_ciCulture;}
			set 
			{
				if(value.Name != "en-US")
				{
					s_ciCulture = CultureInfo.InvariantCulture;
				}
				else
				{
					s_ciCulture = value;
				}
			} 
		}

		/// <summary>
		/// Gets the report IDX.
		/// </summary>
		/// <value>The report IDX.</value>
		public Guid ReportIDX
		{
			get { return m_guidReportIdx; }
		}


		/// <summary>
		/// Gets or sets the schedule IDX.
		/// </summary>
		/// <value>The schedule IDX.</value>
		public Guid ScheduleIDX
		{
			get { return this.Definition.ScheduleIDX; }
			set { this.Definition.ScheduleIDX = value; }
		}


		/// <summary>
		/// Gets the scheduled to run at date time.
		/// </summary>
		/// <value>The scheduled to run at date time.</value>
		public DateTime ScheduledToRunAtDateTime
		{
			get { TimeSpan oMilliseconds = new TimeSpan(0, 0, 0, 0, m_dtScheduledToRunAt.Millisecond);
				m_dtScheduledToRunAt -= oMilliseconds;
				return m_dtScheduledToRunAt;
			}
		}

		/// <summary>
		/// Gets the status.
		/// </summary>
		/// <value>The status.</value>
		public ScheduleStatusType Status
		{
			get { return m_Status; }
		}


		
		/// <summary>
		/// Initializes a new instance of the <see cref="Schedule"/> class.
		/// </summary>
		public Schedule()
		{
			this.MyCulture = s_ciCulture;
		}
		
		
		/// <summary>
		/// Initializes a new instance of the <see cref="Schedule"/> class.
		/// </summary>
		/// <param name="Session">The ELM session.</param>
		/// <param name="row">XmlNode retrun from a query from the database.</param>
		private Schedule(Session Session, XmlNode row)
		{
			this.MyCulture = s_ciCulture;
			if(Session.ITNTDatabase.DatabaseFailover != (int)DatabaseInFailover.NotFailover)
			{
				throw new Exception("Database is in failover mode");
			}

			// Set the Current ReportScheduleDefinition
			string sScheduleDefinition		= row.Attributes["ScheduleDefinition"].Value;
			XmlDocument xScheduleDefinition = new XmlDocument();
			xScheduleDefinition.LoadXml(sScheduleDefinition);
			this.Definition					= ScheduleDefinition.FromXml(xScheduleDefinition.OuterXml);

			// Set the Scheduled To Run At Date Time
			m_dtScheduledToRunAt			= DateTime.Parse(row.Attributes["ScheduleAt"].Value, this.MyCulture);

			// Schedule IDX
			this.ScheduleIDX				= new Guid(row.Attributes["ScheduleIdx"].Value);
			// Report IDX
			m_guidReportIdx					= new Guid(row.Attributes["ReportIdx"].Value);
			// Status
			m_Status						= (ScheduleStatusType)Enum.Parse(typeof(ScheduleStatusType), row.Attributes["ScheduleStatus"].Value, true);
		}


		#region Report Retrival Methods

		/// <summary>
		/// Gets the report definition associated with this Schedule.
		/// </summary>
		/// <param name="session">The session used to retrive the Definition.</param>
		/// <param name="rDef">The variable to get the definition.</param>
		/// <returns>
		/// true if the ReportDefinition was retrived from the DB.  False if the Report could not be retrived because 
		/// it did not exist, an exception occurred etc.
		/// </returns>
		public bool GetReportDefinition(Session session, out ReportDefinition rDef)
		{
			rDef = new ReportDefinition();

			if(session == null)
				return false;

			
			bool bSuccess = true;

			try
			{
				ReportDefinition.LoadDefinition(session,this.ReportIDX, out rDef );
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "GetReportDefinition"))
					trace.TraceException(ex);
			}

			return bSuccess;
		}



		#endregion

	
		#region Get Schedule Info. From Database

		/// <summary>
		/// Gets the arrayList of all Schedules in the Database (no matter what status they are in)
		/// </summary>
		/// <param name="Session"></param>
		/// <param name="alSchedules"></param>
		/// <returns></returns>
		public static bool GetArrayListOfSchedules(Session Session, out ArrayList alSchedules)
		{
			alSchedules = new ArrayList();
			return GetArrayListOfSchedules(Session, ScheduleStatusType.Any, out alSchedules );
		}


		/// <summary>
		/// Gets an arrayList of the Schedules for the given status.
		/// </summary>
		/// <param name="eStatus"></param>
		/// <param name="alSchedules"></param>
		/// <returns></returns>
		private static bool GetArrayListOfSchedules(Session session, ScheduleStatusType eStatus, 
				out ArrayList alSchedules)
		{
			alSchedules = new ArrayList();
			if(session == null)
				return false;

			if(session.ITNTDatabase == null)
				return false;

			if(session.IsFailoverMode)
				return false;

			bool bSuccess = true;

			
			try
			{
				string sqlCommand = @"SELECT 
									PELVAVIOScheduleIdx, 
									PELVAVIOReportIdx, 
									PELVAVIOScheduleAt, 
									PELVAVIOScheduleStatus,
									PELVAVIOScheduleDefinition 
								FROM 
									PELVAVIOReportSchedules ";
				if ( eStatus != ScheduleStatusType.Any )
				{
					sqlCommand = sqlCommand + String.Format("WHERE PELVAVIOScheduleStatus = '{0}'", eStatus);
				}

				string sXml;
				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery = sqlCommand;
					session.ITNTDatabase.Execute();
					sXml	=	session.ITNTDatabase.XML;
				}

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(sXml);

				foreach(XmlNode row in doc.SelectNodes("//TNTROW"))
				{
					alSchedules.Add( new Schedule(session, row) );
				}
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace trace = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "GetArrayListOfSchedules"))
					trace.TraceException(ex);
			}

			return bSuccess;
		}
		
		/// <summary>
		/// This method gets a list of Scheduled reports. 
		/// </summary>
		/// <param name="alSchedules"> the list is put into the arraylist passed into the function call.
		/// if an exception occurrs this value must be checked for null.</param>
		public static bool GetArrayListOfReportsScheduledToRun(Session session, out ArrayList alSchedules)
		{
			alSchedules = new ArrayList();

			if(session == null)
				return false;

			if(session.ITNTDatabase == null)
				return false;

			if(session.IsFailoverMode)
				return false;

			bool bSuccess = true;

			
			try
			{
				string sqlCommand = String.Format(@"
								SELECT 
									PELVAVIOScheduleIdx, 
									PELVAVIOReportIdx, 
									PELVAVIOScheduleAt, 
									PELVAVIOScheduleStatus,
									PELVAVIOScheduleDefinition 
								FROM 
									PELVAVIOReportSchedules 
								WHERE
									PELVAVIOScheduleStatus = '{0}'
								  ", ScheduleStatusType.Scheduled.ToString());

				string sXml;

				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery	= sqlCommand;
					session.ITNTDatabase.Execute();
					sXml	=	session.ITNTDatabase.XML;
				}

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(sXml);

				foreach(XmlNode row in doc.SelectNodes("//TNTROW"))
				{
					alSchedules.Add( new Schedule(session, row) );
				}
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace trace = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "GetArrayListOfReportsScheduledToRun"))
					trace.TraceException(ex);
			}

			return bSuccess;
		}



		#endregion
	

		/// <summary>
		/// Creates a new Schedule to start running.
		/// </summary>
		/// <param name="Session">The ELM Session.</param>
		/// <param name="guidReportIdx"></param>
        /// <returns></returns>
		public static Schedule New(Session Session, Guid guidReportIdx)
		{
			if(Session.ITNTDatabase.DatabaseFailover != (int)DatabaseInFailover.NotFailover)
			{
				return null;
			}

			Schedule sReturn			= new Schedule();

			sReturn.Definition			= ScheduleDefinition.New();
			sReturn.m_guidReportIdx		= guidReportIdx;
			sReturn.m_Status			= ScheduleStatusType.Scheduled;
			DateTime dtNextRunAt		= DateTime.MinValue;
			sReturn.GetNextScheduleDateTime(out dtNextRunAt);
			sReturn.m_dtScheduledToRunAt= dtNextRunAt;


			// There is no need to store anything at this point.

			return sReturn;
		}


		
        /// <summary>
        /// Gets the string representing the OA date of the <paramref name="dt"/> parameter.
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
		public static string GetOADate(DateTime dt)
		{
			#region Get the OADate
			
			TimeSpan oMilliseconds		= new TimeSpan(0,0,0,0,dt.Millisecond);
			dt							-= oMilliseconds;

			double dbOADateTime			= dt.ToOADate();
			// => need to subtract 2,  starting from january the 1st, 1900. 
			// to the database
			dbOADateTime				-= 2;	

			string sOADateTime		= dbOADateTime.ToString(s_ciCulture);
			#endregion
	
			return sOADateTime;
		}


		/// <summary>
		/// Doubles the single quotes of a value that is placed inside a quoted SQL string.
		/// </summary>
		/// <param name="sValue"></param>
		/// <returns></returns>
		private static string SqlEscape(string sValue)
		{
			if(sValue == null)
				return null;

			return sValue.Replace("'", "''");
		}


		/// <summary>
		/// Stores the Current Schedule to the Database using the current ScheduleIDX.
		/// if the ScheduleIDX passed is Empty (i.e. only the first time, it is stored) during routines
		/// only the status is updates as the report is run.
		/// </summary>
		/// <param name="session"></param>
		/// <returns></returns>
		public bool StoreScheduleData(Session session)
		{
			if(session == null)
				return false;
			
			bool bSuccess = true;

			try
			{
				if(ScheduleTypeEnum.Once == Definition.Frequency)
					m_dtScheduledToRunAt	= DateTime.Parse(Definition.RunOnDay.ToString() + " " + Definition.RunAtTime.ToString());
				else
				{
					m_dtScheduledToRunAt	= DateTime.Now;
					DateTime dt				= DateTime.MaxValue;
					if(GetNextScheduleDateTime(out dt))
					{
						TimeSpan oMilliseconds	= new TimeSpan(0,0,0,0,dt.Millisecond);
						dt						-= oMilliseconds;
						m_dtScheduledToRunAt = dt;
					}
				}

				string dtRunAt = GetOADate(m_dtScheduledToRunAt);
		
				string sqlCommand = @"if not exists(
									SELECT '1' 
									FROM 
										PELVAVIOReportSchedules 
									WHERE 
										PELVAVIOReportIdx = '{0}' 
										AND PELVAVIOScheduleIdx = '{1}' 
										AND PELVAVIOScheduleStatus = '{4}' 
									)
                        INSERT INTO 
						                PELVAVIOReportSchedules 
			                            (
                                        PELVAVIOReportIdx,
                                        PELVAVIOScheduleIdx,
                                        PELVAVIOScheduleAt,
                                        PELVAVIOScheduleStatus,
                                        PELVAVIOScheduleDefinition
                                        ) 
			                            values
                                        (
                                        '{0}',
                                        '{1}',
                                        {2},
                                        '{4}',
                                        '{3}') 
			                            	
			"
						+ @" 
						" +

						@"else
                        UPDATE 
                                PELVAVIOReportSchedules 
                        SET 
                                PELVAVIOScheduleAt={2}, 
                                PELVAVIOScheduleStatus='{4}', 
                                PELVAVIOScheduleDefinition='{3}'

                        WHERE 
                                PELVAVIOReportIdx = '{0}' 
                                AND PELVAVIOScheduleIdx = '{1}' 
                                AND PELVAVIOScheduleStatus = '{4}' 
                ";

				sqlCommand = String.Format(  sqlCommand,  ReportIDX, ScheduleIDX, dtRunAt, SqlEscape(Definition.ToXml()),  ScheduleStatusType.Scheduled);

				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery = sqlCommand;
					session.ITNTDatabase.Execute();
				}

				// Store the Defaults in the Registry
				ELM.Common.Utils.PersonalSettings.Item("SMTPGateway").Value			= this.Definition.Delivery.EmailServer;

				ELM.Common.Utils.PersonalSettings.Item("ScheduleDelivery").Value	= this.Definition.Delivery.DeliveryType.ToString();
				ELM.Common.Utils.PersonalSettings.Item("ScheduleSendTo").Value		= this.Definition.Delivery.EmailSendTo;
				ELM.Common.Utils.PersonalSettings.Item("ScheduleSendFrom").Value	= this.Definition.Delivery.EmailFrom;
				ELM.Common.Utils.PersonalSettings.Item("ScheduleFrequency").Value	= this.Definition.Frequency.ToString();
				ELM.Common.Utils.PersonalSettings.Item("ScheduleRunOn").Value		= this.Definition.RunOnDay.ToString();

				ELM.Common.Utils.PersonalSettings.Item("UseSmtpAuthentication").Value	= this.Definition.Delivery.UseSmtpAuthentication.ToString();
				ELM.Common.Utils.PersonalSettings.Item("SmtpUsername").Value			= this.Definition.Delivery.SmtpUsername;
				ELM.Common.Utils.PersonalSettings.Item("SmtpPassord").Value				= this.Definition.Delivery.SmtpPassword;

			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(this.GetType(), "StoreScheduleData"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
		}
		

		/// <summary>
		/// gets a single schedule determined by the ID of the schedule. This information is in the
		/// XML document returned from the query.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="gScheduleIdx"></param>
		/// <param name="scSchedule"></param>
		/// <returns></returns>
		public static bool GetSchedule(Session session, Guid gScheduleIdx, out Schedule scSchedule)
		{
			scSchedule = new Schedule();

			if(session == null)
				return false;

			if(session.ITNTDatabase.DatabaseFailover != (int)DatabaseInFailover.NotFailover)
				return false;

			if(gScheduleIdx == Guid.Empty)
				return false;

			bool bSuccess = true;

			try
			{
				string sqlCommand = string.Format(@"
							SELECT 
								PELVAVIOScheduleIdx, 
								PELVAVIOReportIdx, 
								PELVAVIOScheduleAt, 
								PELVAVIOScheduleStatus, 
								PELVAVIOScheduleDefinition 
							 
							FROM 
								PELVAVIOReportSchedules 
							
							WHERE 
								PELVAVIOScheduleIdx = '{0}'", gScheduleIdx.ToString() );

				string sXml;
				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery = sqlCommand;
					session.ITNTDatabase.Execute();
					sXml = session.ITNTDatabase.XML;
				}

				XmlDocument xq = new XmlDocument();
				xq.LoadXml(sXml);
				XmlNode xn = xq.SelectSingleNode("//TNTROW");

				if(xn == null)
					bSuccess = false;
				
				if(bSuccess)
					scSchedule = new Schedule(session, xn);
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "GetSchedule"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
			
		}

		
		/// <summary>
		/// This method sets the current Schedule to the scheduled Status.
		/// *** The Schedule will not be "Saved", the calling class must save the schedule ***
		/// </summary>
		private void InternalSetStatusToScheduled(DateTime dtNextRunAtTime)
		{
			this.m_Status = ScheduleStatusType.Scheduled;
			this.m_dtScheduledToRunAt = dtNextRunAtTime;
			return;
		}
		
		/// <summary>
		/// This method sets the current Schedule to the completed Status.
		/// *** The Schedule will not be "Saved", the calling class must save the schedule ***
		/// </summary>
		private void InernalSetStatusToCompleted()
		{
			this.m_Status = ScheduleStatusType.Completed;
			return;
		}
		

		/// <summary>
		/// This Method sets the current schedule to the running Status.
		/// *** The Schedule will not be "Saved", the calling class must save the schedule ***
		/// </summary>
		private void InternalSetStatusToRunning()
		{
			this.m_Status = ScheduleStatusType.Running;
			return;
		}

		
		/// <summary>
		/// Gets the contents of the report into a packet info for sending.
		/// </summary>
		/// <param name="session">The ELM session needed for running the report.</param>
		/// <param name="srResult">The result to hold the contents of the report.</param>
		/// <returns>true if the  report was processed successfuly, false if the report was not or an exception occurred.</returns>
		private bool InternalGetReportContents(Session session, ref ScheduleResult srResult)
		{
			bool bSuccess = true;
			using(PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "InternalGetReportContents" ))
			{
				Report rReport = null;
				try
				{
					string sError					= string.Empty;
					srResult.Started				= System.DateTime.Now;

					trace.DebugTrace(@"Creating report to run");
					//-------------------------------------------------
					// Create the Report to clean the filter strings
					// and then proceeds for all other options.
					rReport = new Report();
					rReport.Session = session;
						rReport.LoadDefinition(this.ReportIDX);
					ReportDefinition rdef = rReport.ReportDefinition;

					// Clear Out ALL of the FILTER strings
					if (    rdef != null 
						 && rdef.ReportSections != null )
					{
						foreach ( ReportSection rs in rdef.ReportSections )
						{
							if (    rs.Style == ReportSectionStyle.RowGrid
								 || rs.Style == ReportSectionStyle.SummaryGrid
								 || rs.Style == ReportSectionStyle.Chart )
							{
								if (  !string.IsNullOrEmpty( rs.Sql ) )
								{
                                    string sTempReportXml = rs.Sql;

                                    if (    !string.IsNullOrEmpty(sTempReportXml)
                                         && sTempReportXml.IndexOf("PELVAVIOInDateRange", 0, StringComparison.CurrentCultureIgnoreCase) >= 0 )
									{
										StringFormatterDateRange formatterTIDR	= new StringFormatterDateRange();
										string sFormatDate						= "{0:PELVAVIOInDateRange," + Definition.DateRange.ToString()+ "}";
										sTempReportXml							= string.Format( formatterTIDR, sFormatDate, sTempReportXml);
										if( string.IsNullOrEmpty( sTempReportXml ) )
										{
											Tracer.Developer(@"StringFormatterDateRange [ PELVAVIOInDateRange ] Failed", Result.Values.ParamInvalidError);
											sTempReportXml					= rs.Sql;
										}
									}


                                    if (    !string.IsNullOrEmpty(sTempReportXml)
                                         && sTempReportXml.IndexOf("FN_DateFunction", 0, StringComparison.CurrentCultureIgnoreCase) >= 0 )
                                    {
                                        StringFormatterDateRange formatterTIDR  = new StringFormatterDateRange();
                                        string sFormatDate                      = "{0:FN_DateFunction," + Definition.DateRange.ToString()+ "}";
                                        sTempReportXml                          = string.Format( formatterTIDR, sFormatDate, sTempReportXml);
                                        if ( string.IsNullOrEmpty( sTempReportXml) )
                                        {
                                            Tracer.Developer(@"StringFormatterDateRange [ PELVAVIOInDateRange ] Failed", Result.Values.ParamInvalidError);
                                        }
                                    }

									if ( !string.IsNullOrEmpty(sTempReportXml) )
									{
                                        rs.Sql  = sTempReportXml;
									}


								}
							}
						}
					}
					// Set the Date Range Options only if we had them set...
						if ( this.Definition.DateRange != PELVAVIODateRange.NoChange )
					{
						ReportDefinition reportDef = rReport.ReportDefinition;
						if (   reportDef != null 
							&& reportDef.ReportSections != null )
						{
							foreach ( ReportSection rs in reportDef.ReportSections )
							{
								if ( !string.IsNullOrEmpty(rs.Sql) )
								{
									string sTempReportXml = rs.Sql;
									if ( sTempReportXml.IndexOf("PELVAVIOInDateRange", 0, StringComparison.CurrentCultureIgnoreCase) >= 0 )
									{
										StringFormatterDateRange formatterTIDR	= new StringFormatterDateRange();
										string sFormatDate						= "{0:PELVAVIOInDateRange," + Definition.DateRange.ToString() + "}";
										sTempReportXml							= string.Format( formatterTIDR, sFormatDate, sTempReportXml);
										if( string.IsNullOrEmpty( sTempReportXml ) )
										{
											Tracer.Developer(@"StringFormatterDateRange [ PELVAVIOInDateRange ] Failed", Result.Values.ParamInvalidError);
											sTempReportXml					= rs.Sql;
										}
									}

									if (    !string.IsNullOrEmpty(sTempReportXml)
                                         && sTempReportXml.IndexOf("FN_DateFunction", 0, StringComparison.CurrentCultureIgnoreCase) >= 0 )
                                    {
                                        StringFormatterDateRange formatterTIDR  = new StringFormatterDateRange();
                                        string sFormatDate                      = "{0:FN_DateFunction," + Definition.DateRange.ToString()+ "}";
                                        sTempReportXml                          = string.Format( formatterTIDR, sFormatDate, sTempReportXml);
                                        if ( string.IsNullOrEmpty( sTempReportXml) )
                                        {
                                            Tracer.Developer(@"StringFormatterDateRange [ PELVAVIOInDateRange ] Failed", Result.Values.ParamInvalidError);
                                        }
                                    }

									if ( !string.IsNullOrEmpty(sTempReportXml) )
									{
										rs.Sql = sTempReportXml;
									}
								}
							}
						}
					}
				
					srResult.ReportName		= rReport.ReportName;
					srResult.ReportFullName = rReport.ReportDefinition.GetFullName( session );
					trace.DebugTrace(string.Format(@"Creating XML for {0}", srResult.ReportFullName) );

					Result oResult			= rReport.CreateDefaultXML();
					if ( oResult.IsOK )
					{
						DataContainer dc		= new DataContainer(typeof(DataContainer).Name);

						IRef irefDataContainer				= new Ref(XtmlKeys.DataContainer);
						irefDataContainer.Items.AddItem		(XtmlKeys.Version, DataManager.FormatVersion);
						irefDataContainer.Items.AddItem		(XtmlKeys.TimeStamp, DateTime.Now);
						irefDataContainer.Items.AddItem		(XtmlKeys.Root, typeof(ScheduleResult).Name);

						IRef irefScheduleResult				= new Ref(typeof(ScheduleResult).Name );
						irefScheduleResult.Items.AddItem		(XtmlKeys.Title, srResult.ReportName );
						irefScheduleResult.Items.AddItem		(@"ErrorOccurred", srResult.ErrorOccurred);
						irefScheduleResult.Items.AddItem		(@"Started", srResult.Started);
						irefScheduleResult.Items.AddItem		(@"Finished", System.DateTime.Now);
						irefScheduleResult.Items.AddItem		(@"xerror", srResult.ExtendedErrorResult);

						if ( !string.IsNullOrEmpty(srResult.FileName) )
						{
							irefScheduleResult.Items.AddItem		(@"FileName", srResult.FileName);
						}

						irefScheduleResult.Nodes.AddItem		(oResult.Content as DataContainer );
						irefDataContainer.Nodes.AddItem		(irefScheduleResult);
						dc.Content				= irefDataContainer;

						srResult.Container		= dc;
					}
					srResult.ReportResult	= sError;
					srResult.Finished		= DateTime.Now;

				}
				catch(Exception ex)
				{
					bSuccess = false;
					trace.TraceException( ex );
					srResult.SetErrorMessage( @"An error occurred while attempting to get the contents of the report.");
				}
				finally
				{
					if(rReport != null)
						rReport.Dispose();
				}
			}
			return bSuccess;
		}



		/// <summary>
		/// This method will run the Report that the is in the current ScheduleInstance.
		/// </summary>
		/// <param name="session">The ELM session used to run the reports.</param>
		/// <returns>true if the report ran and was sent in sucessfully, false if the report was not run or not sent sucessfully or an exception occurred.</returns>
		public bool RunReportSchedule(Session session)
		{
			if(session == null)
				return false;

			bool bSuccess = true;

			ScheduleResult srResult = new ScheduleResult();
			bool bExists = true;

			bSuccess = ELM.Reports.CustomReports.ReportDefinition.DoesReportDefinitionExist(session, this.ReportIDX, out bExists);
			if(bSuccess && (!bExists))
			{
				srResult.SetErrorMessage("Unable to find the report definition associated with this Report Schedule.");
			}
			
			try
			{

				// Set the current Schedule to in the RunningNow State.
				this.InternalSetStatusToRunning();
				bSuccess &= Schedule.InteralUpdateScheduleStatusInDataBase(session, this);

				// if we are able to get the contents of the report continue.
				if(!srResult.ErrorOccurred)
					bSuccess &= InternalGetReportContents(session, ref srResult);

				// Deliver the report to the location given in the Schedule instance.
				bSuccess &= InternalDeliverReport(ref srResult);

				if(srResult.ErrorOccurred && srResult.Container != null)
				{
					IRef irefScheduleResult				= (srResult.Container.Content as IRef).Nodes.FindByKey(@"ScheduleResult");
					if ( irefScheduleResult != null )
					{
						IRef irefExtendedError = irefScheduleResult.Items.FindByKey(@"xerror");
						if ( irefExtendedError != null )
						{
							irefExtendedError.Content = srResult.ExtendedErrorResult;
						}
					}
				}

				// Store the report result in the db.
				if(this.Definition.Frequency		== ScheduleTypeEnum.Once ||
				   this.Definition.Frequency	== ScheduleTypeEnum.None)
				{
					// Set the current schedule to Comeplete status if the report only runs onece.
					InernalSetStatusToCompleted();
					bSuccess &= InteralUpdateScheduleStatusInDataBase(session, this);
				}
				else
				{
					// Update to return to a schedule status for the next time the report needs to be run.
					DateTime dt = DateTime.MaxValue;
					bSuccess	&= this.GetNextScheduleDateTime(out dt);
					
					if(dt == DateTime.MaxValue)
					{
						srResult.SetErrorMessage("There was an error with the schedule definition xml.");
					}
					InternalSetStatusToScheduled(dt);
					bSuccess	&= InteralUpdateScheduleStatusInDataBase(session, this);
				}

				bSuccess &= InternalStoreResultsInDatabase(session, srResult);
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace trace = new PELVAVIOTrace(GetType(), "RunReportSchedule"))
					trace.TraceException( ex );

				srResult.SetErrorMessage( @"An error occurred while attempting to run the report.");
				bSuccess &= InternalStoreResultsInDatabase(session, srResult);
			}

			return bSuccess;
		}

		/// <summary>
		/// Updated the status in the Database for the Schedule
		/// </summary>
		/// <param name="session"></param>
		/// <param name="scSchedule"></param>
		/// <returns></returns>
		private static bool InteralUpdateScheduleStatusInDataBase(Session session, Schedule scSchedule)
		{
			if(session == null)
				return false;

			if(scSchedule.ScheduleIDX == Guid.Empty)
				return false;

			if(scSchedule.ReportIDX == Guid.Empty)
				return false;

			bool bSuccess = true;

			try
			{
				string sqlCommand = @"
                    UPDATE 
                        PELVAVIOReportSchedules 
                    
                    SET 
                        PELVAVIOScheduleStatus = '{0}'";

				if(scSchedule.ScheduledToRunAtDateTime != DateTime.MaxValue)
				{
					sqlCommand		+= @", PELVAVIOScheduleAt = {1} ";
				}

				sqlCommand			+= @"
                    WHERE 
                        PELVAVIOReportIdx = '{2}' 
                        AND PELVAVIOScheduleIdx = '{3}'";

				string sOADateTime	= Schedule.GetOADate(scSchedule.ScheduledToRunAtDateTime);

				sqlCommand			= string.Format( sqlCommand, 
														scSchedule.Status.ToString(), 
														sOADateTime,
														scSchedule.ReportIDX.ToString(),
														scSchedule.ScheduleIDX.ToString());

				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery	= sqlCommand;
					session.ITNTDatabase.Execute();
				}
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "UpdateScheduleStatusInDataBase"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
			
		}
		
        /// <summary>
        /// Replaces the token items in the sFilename parameter with the instance
        /// actual values and returns a modified string.
        /// </summary>
        /// <param name="sFileName"></param>
        /// <param name="sReportName"></param>
        /// <returns></returns>
        public static string ExpandFileNameString(string sFileName, string sReportName)
		{
			sFileName = sFileName.Replace("%ELMInstallPath%", ELM.Common.Utils.AppSettings.GetApplicationDirectory());
			sFileName = sFileName.Replace("%ReportName%",	sReportName);

			DateTime dt		= DateTime.Now;
			String sTime	= String.Format("{0}_{1}", dt.Hour.ToString(), dt.Minute.ToString() );
			sFileName		= sFileName.Replace("%Time%",	sTime);
			sFileName		= sFileName.Replace("%Month%",	dt.Month.ToString() );
			sFileName		= sFileName.Replace("%Year%",	dt.Year.ToString() );
			sFileName		= sFileName.Replace("%Day%",	dt.Day.ToString() );

			return sFileName;
		}
		
		/// <summary>
		/// Attempts to deliver the scheduled and run report through the various options.
		/// </summary>
		/// <param name="srResult"></param>
		/// <returns></returns>
		private bool InternalDeliverReport(ref ScheduleResult srResult)
		{
			bool bSuccess = true;

			try
			{
				if(this.Definition.Delivery.DeliveryType == ScheduleDeliveryType.Email)
				{
					// send the report as an email attachment
					bSuccess = this.DeliverReportWithEmail(ref srResult);

				}
				else if(this.Definition.Delivery.DeliveryType == ScheduleDeliveryType.File)
				{
					// save the report to a hard drive destination.
					bSuccess = InternalDeliverReportWithFile(ref srResult);
				}
				else if(this.Definition.Delivery.DeliveryType == ScheduleDeliveryType.Database)
				{
					// do nothing, just store the report in the db.
				}

			}
			catch(Exception ex)
			{
				bSuccess = false;
				srResult.SetErrorMessage("An error occurred while attempting to deliver the report.");
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(GetType(), "SendReport"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
		}


		/// <summary>
		/// Saves the report to a hard drive destination based on the file data in the schedule instance.
		/// </summary>
		/// <param name="srResult">The result holding the report data to save to the hardrive.</param>
		/// <returns>true if the report was sucessfully save to the hard drive, false if it was not or an exception occurred.</returns>
		private bool InternalDeliverReportWithFile(ref ScheduleResult srResult)
		{
			bool bSuccess   = true;
            Result oResult  = new Result();
			try
			{
                ReportDetails details	= null; 
				srResult.FileName		= this.Definition.Delivery.Filename;
                srResult.FileName       = ExpandFileNameString( srResult.FileName, StringConverter.SafeFileName(srResult.ReportName) );
				srResult.FileName		= srResult.FileName + "." + this.Definition.Delivery.DeliveryFormat.ToString().ToLower();
						
				FileInfo fi = new FileInfo(srResult.FileName);
				if(!fi.Directory.Exists)
				{
					fi.Directory.Create();
				}

                details     = _GetReportDetails(srResult);
                if ( details == null )
                {
                    oResult = Tracer.Developer(@"Local [ details ] IsNull", Result.Values.ObjectNullError);
                }
                else
                {
                    oResult = _WriteReport (details);
                    if( oResult.NotOK )
                    {
                        Tracer.Developer(@"Local [ _WriteReport ] Failed", Result.Values.ParamInvalidError);
                    }
                }
			}
			catch(Exception ex)
			{
				bSuccess = false;
				srResult.SetErrorMessage("An error occurred while attempting to save the report file to the hard drive.");
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(GetType(), "InternalDeliverReportWithFile"))
				    ttLog.TraceException(ex);
			}
			finally
			{
				if(oResult.NotOK)
				{
					bSuccess = false;
				}
			}
			return bSuccess;
		}


		/// <summary>
		/// Sends the Contents of the current report with an email using the schedule information.
		/// </summary>
		/// <param name="srResult">The results of the report to send in the email.</param>
		/// <returns>True if the report was sent sucessfully, false if it was not or an exception occurred.</returns>
		public bool DeliverReportWithEmail(ref ScheduleResult srResult)
		{
			bool bSuccess	= true;
			string sFile	= string.Empty;

			try
			{
				string sFrom  = string.Empty;
				if(this.Definition.Delivery.EmailFrom.Trim() == string.Empty || this.Definition.Delivery.EmailFrom.Length < 1)
				{
					sFrom	 = System.Windows.Forms.SystemInformation.UserName + "@" + System.Windows.Forms.SystemInformation.ComputerName;
				}
				else
				{
					sFrom = this.Definition.Delivery.EmailFrom;
				}

				string sTo = this.Definition.Delivery.EmailSendTo;
                if (!String.IsNullOrEmpty(sTo))
                {
                    sTo = sTo.Replace(";", ",");
                }
				MailMessage myMail = new MailMessage(sFrom, sTo);
				myMail.IsBodyHtml = true;
							
				// Get information about the schedule we are re running
				DateTime dtNextRun		= DateTime.MinValue;
				DateTime dtCreateAt	    = DateTime.Now;
				this.GetNextScheduleDateTime(out dtNextRun);

				myMail.IsBodyHtml = true;

				string sBody	  = @"<P><B>Northwind ELM Editor generated report.</B></P>";
				sBody			 += @"<table style=""border-style:none"" width=""100%"" >";
				string strRowHeader	  = @"<tr align=left><th align=left width=""75"" bgcolor=""#E0E0E0"" scope=""row"" style=""border-style:solid;border-width:1px"">{0}</th>";
				string strRowValue	  = "<td width=\"300\" style=\"border-style:solid;border-width:1px\">{0}</td></tr>";

				sBody			 += string.Format(	strRowHeader, "Report Name");
				sBody			 += string.Format(	strRowValue, srResult.ReportFullName);
                sBody += string.Format(strRowHeader, "Created at");
				sBody			 += string.Format(	strRowValue, dtCreateAt );
				sBody			 += string.Format(	strRowHeader, "Time used");
				sBody			 += string.Format(	strRowValue, string.Format( "{0}:{1}:{2}", srResult.TimeUsed.Hours.ToString("00"), srResult.TimeUsed.Minutes.ToString("00"), srResult.TimeUsed.Seconds.ToString("00") ) );
				sBody			 += string.Format(	strRowHeader, "Frequency");
				sBody			 += string.Format(	strRowValue, this.Definition.Frequency.ToString() );
				sBody			 += string.Format(	strRowHeader, "Next Run Is");
				if(this.Definition.Frequency != ScheduleTypeEnum.Once && this.Definition.Frequency != ScheduleTypeEnum.None)
				{
					sBody		 += string.Format(	strRowValue, string.Format( "{0} {1}", dtNextRun.ToShortDateString(), dtNextRun.ToShortTimeString() ) );
				}
				else
				{
					sBody		 += string.Format(	strRowValue, "N/A" );
				}

				sBody			 += string.Format(	strRowHeader, "Date Range");
				if(this.Definition.DateRange == PELVAVIODateRange.NoChange)
				{
					sBody		 += string.Format(	strRowValue, "N/A");
				}
				else
				{
					sBody		 += string.Format(	strRowValue, EnumHandler<PELVAVIODateRange>.ToDisplayString(this.Definition.DateRange));
				}


				sBody			 += string.Format(	strRowHeader, "Monitoring Categories");
				if ( string.IsNullOrEmpty( this.Definition.AgentCategories ) )
				{
					sBody		 += string.Format(	strRowValue, "N/A");
				}
				else
				{
					sBody		 += "<td width=\"300\" style=\"border-style:solid;border-width:1px\">";
					string[] arrayCat = this.Definition.AgentCategories.Split(';');
					foreach(string sItem in arrayCat)
					{
						sBody	 += "<dt>" + sItem + "</dt>";
					}
					sBody		 += "</td>";
				}

				if( ScheduleTypeEnum.Weekly == this.Definition.Frequency)
				{

					sBody		 += string.Format(	strRowHeader, "Run on Days");
					sBody		 += "<td width=\"300\" style=\"border-style:solid;border-width:1px\">";
					if(this.Definition.RunOnSunday)
					{
						sBody	 += "<dt>Sunday</dt>";
					}
					if(this.Definition.RunOnMonday)
					{
						sBody	 += "<dt>Monday</dt>";
					}
					if(this.Definition.RunOnTuesday)
					{
						sBody	 += "<dt>Tuesday</dt>";
					}
					if(this.Definition.RunOnWednesday)
					{
						sBody	 += "<dt>Wednesday</dt>";
					}
					if(this.Definition.RunOnThursday)
					{
						sBody	 += "<dt>Thursday</dt>";
					}
					if(this.Definition.RunOnFriday)
					{
						sBody	 += "<dt>Friday</dt>";
					}
					if(this.Definition.RunOnSaturday)
					{
						sBody	 += "<dt>Saturday</dt>";
					}			
					sBody		 += "</td>";
				}

				if( ScheduleTypeEnum.Monthly == this.Definition.Frequency )
				{
					sBody		 += string.Format(	strRowHeader, "Run on Day");
					sBody		 += string.Format(	strRowValue, this.Definition.RunOnDay.ToString() );	
				}

				sBody			 += "</table>";

				myMail.Body	= sBody;
                myMail.Subject = @"ELM Report: " + srResult.ReportName;

				// save out a temp file to attach.
				string sDateAndTime	= string.Format( "{0:MM.dd.yyTH.mm.ss.ffff}", DateTime.Now );
				
                ReportDetails details   = _GetReportDetails (srResult);
  			    details.ReportPath	    = Path.GetTempPath()
                                            + StringConverter.SafeFileName(srResult.ReportName)
                                            + " "
                                            + sDateAndTime 
                                            + "."
                                            + details.Format.ToString();
                Result result           = _WriteReport(details);

				using(FileStream fs		= new FileStream(details.ReportPath, FileMode.Open))
				{
                    fs.Seek(0, SeekOrigin.Begin);

                    if ( result.IsOK )
                    {
					    // set up email packet
					    Attachment attachment	= new Attachment(fs, Path.GetFileName( details.ReportPath ) );
                        attachment.Name         = StringConverter.SafeFileName(srResult.ReportName) + "." + details.Format.ToString();

					    sFile					= details.ReportPath;
					    // create email attachment
					    myMail.Attachments.Add(attachment);
                    }
                    else
                    {
				        sBody += string.Format( strRowHeader, "Report Creation");
				        sBody += string.Format( strRowValue, "Failed");
				        myMail.Body = sBody;
                    }

					SmtpClient myEmail = new SmtpClient(this.Definition.Delivery.EmailServer);
					if(this.Definition.Delivery.UseSmtpAuthentication)
					{
						myEmail.Credentials = new NetworkCredential(this.Definition.Delivery.SmtpUsername, this.Definition.Delivery.SmtpPassword);
					}
					else
					{
						myEmail.Credentials = CredentialCache.DefaultNetworkCredentials;
					}
					// send email!
					myEmail.Send(myMail);

					fs.Close();
				}
			}
			catch(InvalidOperationException ioe)
			{
				bSuccess = false;
				srResult.SetErrorMessage("There was an error when attempting to deliver the report through email.");
						
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(GetType(), "DeliverReportWithEmail"))
					ttLog.TraceException(ioe);
			}
			catch(SmtpFailedRecipientsException ex)
			{	//Fails when recipients are unknown.
				bSuccess = false;
				srResult.SetErrorMessage("There was an error when attempting to deliver the report through email.");

				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(GetType(), "DeliverReportWithEmail"))
					ttLog.TraceException(ex);
			}
			catch(SmtpException ex)
			{	//Other Email Sending Errors
				bSuccess = false;
				srResult.SetErrorMessage("There was an error when attempting to deliver the report through email.");

				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(GetType(), "DeliverReportWithEmail"))
					ttLog.TraceException(ex);
			}
			catch(Exception ex)
			{
				bSuccess = false;
				srResult.SetErrorMessage("There was an error when attempting to deliver the report through email.");
						
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(GetType(), "DeliverReportWithEmail"))
					ttLog.TraceException(ex);
			}
			finally
			{
				if(!string.IsNullOrEmpty(sFile))
				{
					if(File.Exists(sFile))
						File.Delete(sFile);
				}
			}

			return bSuccess;
		}


		/// <summary>
		/// This stores the Result in the Schedule instance into the database
		/// it additionally updates the status of the Report if it is requied.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="srResult"></param>
		/// <returns></returns>
		private bool InternalStoreResultsInDatabase(Session session, ScheduleResult srResult)
		{
			if(session == null)
				return false;

			bool bSuccess = true;

			try
			{
				bSuccess = InteralVerifyScheduleExistsInDatabase(session, ScheduleIDX, ReportIDX, Status, Definition);

				if(bSuccess)
					bSuccess = InternalUpdateResultsInDatabase(session, this, srResult);
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace(GetType(), "StoreScheduleResultsInDatabase"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
		}


		/// <summary>
		/// Stores the Results of the scheduled Report run to the database.
		/// also stores the last time the report was ran and the status to the
		/// Status after this processing is complete.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="scSchedule"></param>
		/// <param name="srResult"></param>
		/// <returns></returns>
		private static bool InternalUpdateResultsInDatabase(Session session, Schedule scSchedule, ScheduleResult srResult)
		{
			if(session == null)
				return false;

			bool bSuccess = true;

			try
			{

				// This is where we build the DataContainer that we want to return from the server.
				// Convert the ScheduleResult description back into a valid DataContainer 
				// and this is then stored in the database.
				string sDataContainer	= string.Empty;
				if ( null != srResult.Container )
				{
					DataContainer dcReport = null;
					Result result = DataManager.Execute(new DataFormatterDatabase(srResult.Container , @"to-database"));
					if ( result.IsOK )
					{
						dcReport			= result.Content as DataContainer;
						result				= DataManager.Execute(new DataConverterXmlString(dcReport));
					
						if ( result.IsOK )
						{
							// Content must be returned as an XML Report 
							sDataContainer	= result.Content as string;

							StringFormatterSql formatterSql = new StringFormatterSql();
							string sFormat					= "{0:sqlxml-safe}";
							sDataContainer					= string.Format( formatterSql, sFormat, sDataContainer);
						}
						else
						{
							Tracer.Developer(@"Failed to Convert DataContainer to XML", Result.Values.InvokeError);
						}
					}
					else
					{
						Tracer.Developer(@"Failed to Format DataContainer to Database Format", Result.Values.InvokeError);
					}
				}
				else
				{
					Tracer.Developer( @"Param.Property [ " + "srResult.Container" + @" ] IsNull", Result.Values.ObjectNullError );
				}

				string dtRunAt = GetOADate(scSchedule.ScheduledToRunAtDateTime);

				string sqlCommand = @"                
                    UPDATE 
                        PELVAVIOReportSchedules 
                    SET 
                        PELVAVIOScheduleAt = {0}, 
                        PELVAVIOScheduleStatus = '{1}', 
                        PELVAVIOScheduleResult = '{2}',
                        PELVAVIOLastScheduleFailed = {3}, 
                        PELVAVIOOutputFilePath = '{6}'
                    WHERE 
                        PELVAVIOReportIdx = '{4}' 
                        AND PELVAVIOScheduleIdx = '{5}'";

				sqlCommand  = string.Format( sqlCommand, 
												dtRunAt,
												scSchedule.Status.ToString(), 
												sDataContainer ,
												Convert.ToInt32(srResult.ErrorOccurred),
												scSchedule.ReportIDX.ToString(), 
												scSchedule.ScheduleIDX.ToString(), 
											    SqlEscape(srResult.FileName));

				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery		= sqlCommand;
					session.ITNTDatabase.Execute();
				}
			}
			catch(Exception ex)
			{
				bSuccess	= false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "InternalStoreResultsInDatabase"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
		}

		
		/// <summary>
		/// Verifies the Current schedule exists before trying to run it.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="guidScheduleID"></param>
		/// <param name="guidReportID"></param>
		/// <param name="eStatus"></param>
		/// <param name="scSheduleInstance"></param>
		/// <returns></returns>
		private static bool InteralVerifyScheduleExistsInDatabase(Session session, Guid guidScheduleID, Guid guidReportID, ScheduleStatusType eStatus, ScheduleDefinition scSheduleInstance)
		{
			if(session == null)
				return false;

			bool bSuccess = true;

			try
			{
				string sXML		= scSheduleInstance.ToXml();
				string dtRunAt	= GetOADate(DateTime.Now);
												
               	string sqlCommand = @"if not exists(
                                    SELECT 
                                        '1' 
                                    FROM 
                                        PELVAVIOReportSchedules 
                                    WHERE 
                                        PELVAVIOReportIdx = '{0}' 
                                        AND PELVAVIOScheduleIdx = '{1}' 
                                         
                                    )

                      INSERT INTO 
                            PELVAVIOReportSchedules 
                            (       
                                PELVAVIOReportIdx,
                                PELVAVIOScheduleIdx,
                                PELVAVIOScheduleAt,
                                PELVAVIOScheduleStatus,
                                PELVAVIOScheduleDefinition
                            ) 
                        VALUES(
                                '{0}',
                                '{1}',
                                {2},
                                '{3}',
                                '{4}'
                               ) 
                    ";

				sqlCommand		= string.Format(sqlCommand, guidReportID, guidScheduleID, dtRunAt, eStatus, SqlEscape(sXML) );

				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery = sqlCommand;
					session.ITNTDatabase.Execute();
				}
			}
			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "VerifyScheduleExistsInDatabase"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
		}



		#region Delete Methods
		
		public static bool DeleteSchedule(Session session, Guid gScheduleID, Guid gReportID, ScheduleStatusType eStatus)
		{
			if(session == null)
				return false;

			if(gScheduleID == Guid.Empty)
				return false;

			if(gReportID == Guid.Empty)
				return false;

			bool bSuccess = true;

			try
			{
				string sqlCommand = string.Format(@"
                        DELETE
                        FROM 
                            PELVAVIOReportSchedules 
                        WHERE 
                            PELVAVIOReportIdx = '{0}' 
                            AND PELVAVIOScheduleIdx = '{1}'
                            AND PELVAVIOScheduleStatus = '{2}'
                ", gReportID.ToString(),  gScheduleID.ToString(), eStatus.ToString());

				lock(session.ITNTDatabase)
				{
					session.ITNTDatabase.SQLQuery	= sqlCommand;
					session.ITNTDatabase.Execute();
				}

			}

			catch(Exception ex)
			{
				bSuccess = false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "DeteleSchedule"))
					ttLog.TraceException(ex);
			}
			return bSuccess;
		}



		public static bool DeleteResults(Session session, System.Collections.Generic.List<Guid> lScheduledIDs)
		{
			bool bSuccess = true;
			
			try
			{
				foreach(Guid guid in lScheduledIDs)
				{
					bSuccess &= DeleteResult(session, guid);
				}
			}
			catch(Exception ex)
			{
				bSuccess		= false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "DeleteAllResults"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
		}

		public static bool DeleteResult(Session session, Guid gScheduleID)
		{
			bool bSuccess = true;
			
			try
			{
				Schedule oItem = null;
				bSuccess = GetSchedule(session, gScheduleID, out oItem );
				if(bSuccess && oItem != null)
				{
					if(oItem.Status == ScheduleStatusType.Completed)
					{
						DeleteSchedule(session, gScheduleID);
					}
					else
					{
						string sqlCommand = string.Format(@"
							UPDATE 
								PELVAVIOReportSchedules 
							SET
								PELVAVIOScheduleResult = NULL,
								PELVAVIOLastScheduleFailed = 0
							WHERE
								PELVAVIOScheduleIDX = '{0}'", gScheduleID.ToString() );

						lock(session.ITNTDatabase)
						{
							session.ITNTDatabase.SQLQuery	= sqlCommand;
							session.ITNTDatabase.Execute();
						}
					}
				}
			}
			catch(Exception ex)
			{
				bSuccess		= false;
				using(PELVAVIOTrace ttLog = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", "DeleteResult"))
					ttLog.TraceException(ex);
			}

			return bSuccess;
		}



		public static void DeleteSchedule(Session session, Guid guidScheduleIdx)
		{
			lock(session.ITNTDatabase)
			{
				session.ITNTDatabase.SQLQuery	= string.Format(
					@"DELETE FROM PELVAVIOReportSchedules 
                        WHERE PELVAVIOScheduleIdx = '{0}'", guidScheduleIdx );
				session.ITNTDatabase.Execute();		
			}
		}

		public static void DeleteAllSchedules(Session session, Guid guidReportIdx)
		{
			lock(session.ITNTDatabase)
			{
				session.ITNTDatabase.SQLQuery	= string.Format(
					@"DELETE FROM PELVAVIOReportSchedules 
                        WHERE PELVAVIOReportIdx = '{0}' ", guidReportIdx );
				session.ITNTDatabase.Execute();		
			}
		}


		#endregion

		/// <summary>
		/// Sets the scheduled run time of the Schedule to now.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="guidScheduleIdx"></param>
		/// <returns></returns>
		public static bool RunNow(Session session, Guid guidScheduleIdx)
		{
			bool bSuccess		= true;

			using(PELVAVIOTrace trace = new PELVAVIOTrace("ELM.Reports.CustomReports.ReportSchedule.Schedule", ""))
			{
				try
				{
					string dtRunNow = GetOADate(DateTime.Now);		
					string sqlCommand = string.Format(@"
                    UPDATE 
                        PELVAVIOReportSchedules 
                    SET 
                        PELVAVIOScheduleAt = {0} 
                    WHERE 
                        PELVAVIOScheduleIdx = '{1}' 
                        AND PELVAVIOScheduleStatus = '{2}'", dtRunNow, guidScheduleIdx, ScheduleStatusType.Scheduled );
                    trace.DebugTrace( String.Format("RunNow run  {0} run at {1}", guidScheduleIdx.ToString(), dtRunNow ));

					lock(session.ITNTDatabase)
					{
						session.ITNTDatabase.SQLQuery	= sqlCommand;
						session.ITNTDatabase.Execute();
					}
				}
				catch(Exception ex)
				{
					bSuccess = false;
					trace.TraceException(ex);
				}
			}

			return bSuccess;
		}

		public void SetSendTo(string sEmail, string sSmtpGateway, string sFrom)
		{
			this.Definition.Delivery.DeliveryType		= ScheduleDeliveryType.Email;
			this.Definition.Delivery.EmailSendTo		= sEmail;
			this.Definition.Delivery.EmailServer		= sSmtpGateway;
			this.Definition.Delivery.EmailFrom			= sFrom;
		}

		public void SetFile(string sFileName)
		{
			this.Definition.Delivery.DeliveryType		= ScheduleDeliveryType.File;
			this.Definition.Delivery.Filename			= sFileName;
		}

		public void SetNone()
		{
			this.Definition.Delivery.DeliveryType		= ScheduleDeliveryType.Database;
		}
		
		/// <summary>
		/// Gets the next date time for running of this schedule.
		/// </summary>
		/// <param name="dtNextScheduleAt">The variable to set with the next date time this report should run.</param>
		/// <returns>true Sets the date time of this report to run, false if the date could not be determined or an exception occurrs.</returns>
		public bool GetNextScheduleDateTime(out DateTime dtNextScheduleAt)
		{
			dtNextScheduleAt		= DateTime.MaxValue;
			bool bSuccess			= true;

			try
			{
                DateTime dtTemp     = DateTime.Parse(DateTime.Now.ToShortDateString() + " " + this.Definition.RunAtTime);    
				bool bCanAddDay		= false;

				if(Definition.Frequency == ScheduleTypeEnum.Daily || 
					Definition.Frequency == ScheduleTypeEnum.Monthly ||
					Definition.Frequency == ScheduleTypeEnum.Weekly)
				{
					// if run at time is in the future
					DateTime dt = DateTime.Now;
					if(dt.Day == dtTemp.Day && dt.Month == dtTemp.Month)
					{
						if(dt.TimeOfDay < dtTemp.TimeOfDay &&
						   (Definition.Frequency == ScheduleTypeEnum.Daily ||
						    (Definition.Frequency == ScheduleTypeEnum.Weekly && Definition.IsReportScheduledToRunOnWeekDay(dtTemp, s_ciCulture)) ||
						    (Definition.Frequency == ScheduleTypeEnum.Monthly && dtTemp.Day == Convert.ToInt32(Definition.RunOnDay))))
						{
							bCanAddDay = true;
						}
					}							
				}

				if(Definition.Frequency != ScheduleTypeEnum.Once)
				{
					if(Definition.Frequency == ScheduleTypeEnum.Daily)
					{
						if(!bCanAddDay)
						{
							dtTemp	= dtTemp.AddDays(1.0);
						}
					}
					else if(Definition.Frequency == ScheduleTypeEnum.Weekly)
					{
						if(!bCanAddDay)
						{
							for(int i = 0; i < 7; i++)
							{
								// Adding additional days until the current day the run day is reached.
								dtTemp	= dtTemp.AddDays(1.0);
								
								if(Definition.IsReportScheduledToRunOnWeekDay(dtTemp,s_ciCulture))
								{
									break;
								}
								if(6 == i)
								{
									// this will casue an error.
									dtTemp = DateTime.MaxValue;
								}
							}
						}
					}
					else if(Definition.Frequency == ScheduleTypeEnum.Monthly)
					{
						if(!bCanAddDay)
						{
							// Adding additional days until the current Day is reached.
							int iDayToRun = Convert.ToInt32(Definition.RunOnDay);
							int iMonth    = dtTemp.Month + 1;

							for(int i = 0; i < 31; i++)
							{
								// add on one day.
								dtTemp	= dtTemp.AddDays(1.0);
								
								if(dtTemp.Day == iDayToRun || (iDayToRun > 28 && 1 == dtTemp.Day && iMonth == dtTemp.Month))
								{
									break;
								}
                                if(30 == i )
                                {
                                    // this will casue an error.
                                    dtTemp = DateTime.MaxValue;
                                }
							}
						}
					}
					else
					{
						// This will Force a error if an invalid value is sent into the Schedule definition
						dtTemp = DateTime.MaxValue;
					}
				}
				if(!bCanAddDay && Definition.Frequency != ScheduleTypeEnum.Once)
				{
					// For some reason the code never got into the block
					// this just insures that the check for what the next time
					// may be something later, and the time of day of the
					// original dt is still present.
					if(dtTemp < DateTime.Now)
					{
						// move it out to the next day.
						dtTemp.AddDays(1.0);
					}
				}

				///////////////////////////////////////
				/// it equals the datetime less the miliseconds
				TimeSpan oMilliseconds	= new TimeSpan(0,0,0,0,dtTemp.Millisecond);
				dtTemp					-= oMilliseconds;

				if(bSuccess)
				{
					dtNextScheduleAt = dtTemp;
				}
			}
			catch(Exception ex)
			{
				bSuccess			= false;
				using(PELVAVIOTrace trace = new PELVAVIOTrace(this.GetType(), "GetNextScheduleDateTime"))
					trace.TraceException(ex);
			}

			return bSuccess;
		}

        /// <summary>
        /// Writes the report content to the report path in the requested format.
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        Result _WriteReport(ReportDetails details)
        {
            Result result               = new Result();
            ReportProvider   writer     = null;
            try
            {
                if ( details == null )
                {
                    return Tracer.Developer(@"Local [ details ] IsNull", Result.Values.ObjectNullError);
                }
                writer              = new ReportProvider();
                writer.Details      = details;

                // Open for Writing 
                result              = writer.Open();
                if ( result.IsOK )
                {
                    // Execute the providers methods
                    result      = writer.Execute();
                    if ( result.NotOK )
                    {
                        Tracer.Developer(@"Local [ provider.Execute ] Failed", Result.Values.ParamInvalidError);
                    }
                }
                else
                {
                    Tracer.Developer(@"Local [ Open ] Failed", Result.Values.ParamInvalidError );
                }

            }
            catch ( System.Exception ex )
            {
                result          = Tracer.Exception(null, ex);
            }
            finally
            {
                if( null != writer )
                {
                    Result innerResult = writer.Close();
                    if( innerResult.NotOK )
                    {
                        result = innerResult;
                    }
                }
            }

            return result;
        }



        ReportDetails _GetReportDetails(ScheduleResult schedule)
        {
            Result result       = new Result();
            ReportDetails rdef  = null;
            try
            {
                if (schedule == null)
                {
                    result      = Tracer.Developer(@"Param [ " + "schedule" + @" ] IsNull", Result.Values.ObjectNullError);
                }
                if (result.IsOK)
                {
                    rdef            = new ReportDetails();
                    rdef.Format			= this.Definition.Delivery.DeliveryFormat;
                    rdef.ReportPath		= schedule.FileName;
                    rdef.Content        = schedule.Container;
                    rdef.Orientation    = this.Definition.Delivery.DeliveryOrientation;
                }
            }
            catch ( Exception ex )
            {
                result          = Tracer.Exception(null, ex);
            }
            finally
            {
                if(result.NotOK)
                {
                    rdef        = null;
                }
            }
            return rdef;
        }
	}
}
