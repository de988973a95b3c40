using System;
using System.Collections;
using System.Security.Permissions;

using TNTCMNLib;
using EvnoVia;
using PELVAVIOConstantsLib;
using TNTRELib;

using System.Threading;
using System.Windows.Forms;



namespace ELM.Reports.CustomReports.ReportSchedule
{
	public class Scheduler
	{
		const string ERROR_MESS_NO_CONNECTION = "There is no connection to the database."; 

		public ELM.Common.Session m_Session = new ELM.Common.Session();

		public bool  m_bRunThread = true;
		static Scheduler s_ReportMonitor;
		static Thread s_ReportMonitorThread;
		
		public Scheduler()
		{		
		}
		~Scheduler()
		{
			//Destructor
			Stop();
		}
		public void Start()
		{
			// Start thread

			using (CalbeNia.ELM.PELVAVIOTrace tracer = new CalbeNia.ELM.PELVAVIOTrace( this.GetType(), "Start" ))
			{
                tracer.DebugTrace("Start custom reports thread");

                if (s_ReportMonitorThread != null)
                {
                    tracer.WarningTrace("Already running!!!!");
                    throw new Exception("CustomReportScheduler thread already started");
                }
                s_ReportMonitor = new Scheduler();

                tracer.DebugTrace("creating custom reports thread");
                
                s_ReportMonitorThread = new Thread(new ThreadStart(s_ReportMonitor.CustomReportSchedulerThread));

                tracer.DebugTrace("Set custom reports thread apartment");
                
                s_ReportMonitorThread.SetApartmentState(ApartmentState.STA);

                tracer.DebugTrace("Starting custom reports thread");
                
                s_ReportMonitorThread.Start();
			}
		}
		public void Stop()
		{
			// Stop the thread.
			if (s_ReportMonitorThread == null)
				return;

			try
			{
                if (s_ReportMonitor != null)
                {
                    s_ReportMonitor.TerminateThread();
                }

                //Wait until the thread dies...
                s_ReportMonitorThread.Join(60000);
                s_ReportMonitorThread.Abort();
			}
			catch (System.SystemException)
			{
			}

			s_ReportMonitorThread = null;
			s_ReportMonitor   = null;
		}

		private void CustomReportSchedulerThread()
		{
            using (CalbeNia.ELM.PELVAVIOTrace tracer = new CalbeNia.ELM.PELVAVIOTrace(this.GetType(), "CustomReportSchedulerThread"))
			{
				try
				{

                    tracer.DebugTrace("Restarting any reports that were interrupted.");
					
                    //
                    // Must kickstart all "running" reports to be "scheduled" just in case they were active
                    // when the database was shutdown.
                    //
                    m_Session.Server = "localhost";                    
                    lock (m_Session.ITNTDatabase)
                    {
                        m_Session.ITNTDatabase.SQLQuery = string.Format(@"
                            UPDATE 
                                PELVAVIOReportSchedules 
                            SET 
                                PELVAVIOScheduleStatus = '{0}',
                                PELVAVIOScheduleResult = ''
                            WHERE 
                                PELVAVIOScheduleStatus = '{1}'", 
                            ScheduleStatusType.Scheduled.ToString(), 
                            ScheduleStatusType.Running.ToString());
                        
                        m_Session.ITNTDatabase.Execute();
                    }

                    tracer.DebugTrace("Executed SQL Query to restart interrupted reports");
                }
				catch (Exception e)
				{
					if (m_Session != null)
						m_Session.ITNTSession = null;
					tracer.TraceException(e);
				}
			
				int timeoutCounter = 0;

                tracer.DebugTrace("Starting Do Loop");
                
                do
				{
                    int sleepTime = 20;
                    while (m_bRunThread && (sleepTime = sleepTime - 1 )> 0) 
                    {
                        Thread.Sleep(1000);
                    }

                    try
                    {
                        timeoutCounter++;
                        if (timeoutCounter > 180)
                        {
                            m_Session.ITNTDatabase = null;
                            timeoutCounter = 0;
                        }

                        tracer.DebugTrace("Getting schedule list");

                        ArrayList schedules = new ArrayList();

                        bool expired = (bool)m_Session.ITNTSession.get_Properties(PELVAVIOPropertyIdEnum.PELVAVIOPropLicenseExpired);

                        if (expired)
                        {
                            tracer.WarningTrace("License expired, not looking for schedule list");
                        }
                        else
                        {
                            Schedule.GetArrayListOfReportsScheduledToRun(m_Session, out schedules);
                        }

                        tracer.DebugTrace(string.Format("Iterating over {0} schedules", schedules.Count));

                        foreach (Schedule schedule in schedules)
                        {
                            if (ELM.Common.Utils.AppSettings.IsTracingOn())
                            {
                                ReportDefinition reportDef = null;
                                schedule.GetReportDefinition(m_Session, out reportDef);

                                if (reportDef != null)
                                    tracer.DebugTrace(string.Format("Schedule {0} run at {1}", reportDef.Name, schedule.ScheduledToRunAtDateTime.ToString()));
                                else
                                    tracer.DebugTrace(string.Format("Could not get rep def, schedule run at {0}", schedule.ScheduledToRunAtDateTime.ToString()));
                            }

                            if (schedule.ScheduledToRunAtDateTime <= DateTime.Now)
                            {
                                m_Session.EnsureSessionUsingCurrentDatabase();
                                schedule.RunReportSchedule(m_Session);
                            }
                        }
					}
					catch(Exception e)
					{
						if (m_Session != null)
							m_Session.ITNTSession = null;

						tracer.TraceException(e);
					}
				}
				while (m_bRunThread);
			}
		}

        public void TerminateThread()
        {
            m_bRunThread = false;
        }

	}
}
