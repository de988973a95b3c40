/*
 * Runs scheduled report jobs in a background loop. Each pass reads every schedule job description
 * and asks CheckRunDate whether the job's date and time have arrived; if so, RunReport fetches the
 * report page over HTTP and saves it as a page archive. RunReport records an in-progress result
 * and saves it under the report definition's lock. After the fetch it re-reads the job, advances
 * the next run date through UpdateScheduleDefinition and saves the final result. Exceptions go to
 * a per-job _Errors.htm file and to an optional HTML trace file shared by all methods, and
 * TerminateThread ends the loop within about a second.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Threading;
using System.Web;
using ELM.Common.MHTML;
using TNTCMNLib;
using CalbeNia.ELM;
using ELM.Common;
using ELM.Resources;
using ELM.WebViewer.Data;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Reports
{
  public class ReportScheduler
  {
    /// <summary>
    /// Optional HTML trace writer; it stays null when no ReportSchedulerTraceFile is configured,
    /// and RecordLog then writes nothing.
    /// </summary>
    private StreamWriter m_TraceFile;
    private string m_sTraceFileName = "";
    /// <summary>
    /// Set only while TestSchedulerThread runs, so exceptions that have no job are also echoed into
    /// the caller's buffer.
    /// </summary>
    private StringBuilder m_sbTestOutput;
    /// <summary>
    /// When true, UpdateScheduleDefinition steps a job forward from its previous run date, so
    /// missed periods are run one by one; when false it steps from today.
    /// </summary>
    private bool m_bCatchupFlg;
    /// <summary>
    /// Polled by the scheduler loop and by each one-second sleep step; once set, the loop finishes
    /// the current job pass and exits.
    /// </summary>
    private bool m_bTerminateThread;
    private System.Threading.Thread m_Thread;
    /// <summary>
    /// Hold the report thread.
    /// </summary>
    public System.Threading.Thread Thread
    {
      get
      {
        // Created lazily on first access and returned again on later reads; the caller must still
        // Start it.
        if (m_Thread == null)
          m_Thread = new Thread(new ThreadStart(ReportSchedulerThread));
        return m_Thread;
      }
    }

    public ReportScheduler()
    {
      // Do not trace. Scheduler is asynchronous event-driven process - operate with large gaps.

      // Allow for problems with app.setting and catch settings it if it exists
      try
      {
        // A missing or unparsable setting leaves catch-up enabled; for example a value such as
        // "yes" fails TryParse and yields true.
        if (!bool.TryParse(AppSettings.Value["ReportCatchupFlag"], out m_bCatchupFlg))
          m_bCatchupFlg = true;
        m_sTraceFileName = AppSettings.Value["ReportSchedulerTraceFile"];
        if (m_sTraceFileName != null && m_sTraceFileName.Length > 0)
        {
          // Opened with append false, so an earlier trace is overwritten; AutoFlush keeps the file
          // current while the scheduler runs for long periods.
          m_TraceFile = new StreamWriter(m_sTraceFileName, false);
          m_TraceFile.AutoFlush = true;
          m_TraceFile.WriteLine("<html>");
          RecordLog("Starting the ELM Reports Scheduler Service<br>");
        }
      }
      catch
      {
        // Any failure while reading settings or opening the trace file still leaves catch-up on,
        // and the trace writer may remain null.
        m_bCatchupFlg = true;
      }
    }

    public void TerminateThread()
    {
      // Only sets the flag; the loop notices it at its next one-second sleep step or at the end of
      // the current job pass.
      m_bTerminateThread = true;
    }

    public void TestSchedulerThread(StringBuilder sbTestOutput)
    {
      m_sbTestOutput = sbTestOutput;
      try
      {
        // Runs the full loop on the calling thread and returns only after TerminateThread; if the
        // flag is already set, the do-while still makes exactly one pass over the jobs.
        ReportSchedulerThread();
      }
      catch (Exception ex)
      {
        RecordException(null, "TestSchedulerThread method", ex);
      }
      // Cleared so that later exceptions are no longer written into the caller's buffer.
      m_sbTestOutput = null;
    }

    /// <summary>
    /// Writes a formatted line into the trace file.
    /// </summary>
    /// <param name="format"></param>
    /// <param name="args"></param>
    public void RecordLog(string format, params object[] args)
    {
      if (m_TraceFile == null)
        return;
      if (format == string.Empty)
        return;

      // Check size of existing file
      long lSize = 0;
      FileInfo fi;
      // Once the trace file reaches 50,000,000 bytes it is reopened without append, which
      // truncates it, and a fresh <html> header is written; no older trace is kept.
      if (File.Exists(m_sTraceFileName))
      {
        fi = new FileInfo(m_sTraceFileName);
        lSize = fi.Length;
      }
      if (lSize >= 50000000) // 50 MB
      {
        // Close and reopen the file
        m_TraceFile.Close();
        m_TraceFile = null;
        m_TraceFile = new StreamWriter(m_sTraceFileName, false);
        m_TraceFile.AutoFlush = true;
        m_TraceFile.WriteLine("<html>");
      }

      StringBuilder sb = new StringBuilder();
      // Each entry is timestamped and ends with <br> because the trace is read as HTML.
      sb.AppendFormat("{0}: ", DateTime.Now);
      sb.AppendFormat(format, args);
      sb.AppendFormat("<br>");
      m_TraceFile.Write(sb.ToString());
    }

    /// <summary>
    /// Traces the job information into the log.
    /// </summary>
    /// <param name="sjd"></param>
    /// <param name="sLocation"></param>
    /// <param name="ex"></param>
    public void RecordException(ScheduleJobDescriptionXml sjd, string sLocation, Exception ex)
    {
      // Without a job there is no output file to attach errors to, so the exception goes only to
      // the trace and, during a test run, to the test buffer.
      if (sjd == null)
      {
        RecordLog("Exception at: {0}<br>{1}", sLocation, ex);
        if (m_sbTestOutput != null)
          m_sbTestOutput.AppendFormat("Exception at: {0}<br>{1}<br>", sLocation, ex);
        return;
      }

      string sFileName;
      // Errors sit beside the job's output; for example an OutputFile of Reports\Daily gives
      // Reports\Daily_Errors.htm. RunReport deletes this file at the start of each run.
      sFileName = string.Format("{0}_Errors.htm", sjd.OutputFile);
      FileInfo fi = new FileInfo(sFileName);
      if (!Directory.Exists(fi.DirectoryName))
      {
        fi.Directory.Create();
      }

      // Opened in append mode, so every recorded exception adds its own <html> line and red block
      // to the same file.
      StreamWriter tw = new StreamWriter(sFileName, true);
      tw.WriteLine("<html>");
      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("<font color=#ff0033>{0}: ", DateTime.Now);
      sb.AppendFormat("Exception at: {0}<br>", sLocation);
      sb.AppendFormat("{0} {1}<br>", ex.Source, ex.Message);
      // Walks the inner exception chain; after the loop ex is the innermost exception, so the
      // stack trace written is the innermost one's.
      while (ex.InnerException != null)
      {
        ex = ex.InnerException;
        sb.AppendFormat("{0}<br>{1}<br>", ex.Source, ex.Message);
      }
      sb.AppendFormat("Stack Trace:<br>{0}</font><br>", ex.StackTrace);
      tw.Write(sb.ToString());
      tw.Close();

      RecordLog("{0}", sb.ToString());
    }

    /// <summary>
    /// The scheduler thread loop. This routine sits in a loop until the application
    /// is shutting down. We cycle through each schedule job. If a job is past due,
    /// or the current system time is greater then a job's time we trigger the job
    /// and update the next run schedule for that job.
    /// </summary>
    public void ReportSchedulerThread()
    {
      using (PELVAVIOTrace objTrace = new PELVAVIOTrace(GetType(), "ReportSchedulerThread"))
      {
        objTrace.DebugTrace("Begin");

        // Cleans the cache periodically
        DateTime purgeDate = DateTime.Now;
        // The first cache purge happens only after more than an hour has passed since the loop
        // started.
        TimeSpan purgePeriod;
        purgePeriod = new TimeSpan(1, 0, 0);// every hour, it will purge

        do
        {
          // Clean the cache every hour
          if (DateTime.Now - purgeDate > purgePeriod)
          {
            purgeDate = DateTime.Now;
            CacheManager.Clean();
          }

          // Job descriptions are re-read on every pass, so jobs added or edited elsewhere are
          // picked up within one cycle.
          ArrayList jobs = ReportDefinitionManager.GetScheduleJobDescriptions(null);
          objTrace.DebugTrace(string.Format("iterating over {0} schedule jobs", jobs.Count));
          foreach (ScheduleJobDescriptionXml job in jobs)
          {
            try
            {
              objTrace.DebugTrace(string.Format("job {0} frequency {1} data {2}", job.Name, job.Frequency.ToString(), job.FrequencyDate.ToString()));
              // Completed one-time jobs stay in the list but are skipped.
              if (job.Frequency == enumFreqType.Once && job.FrequencyCompleted)
                continue;

              if (CheckRunDate(job))
                RunReport(job);
            }
            catch (Exception ex)
            {
              // A failing job is logged to its own error file and the loop moves on to the next
              // job.
              RecordException(job, "ReportSchedulerThread method", ex);
            }
          }

          // Sleep in one second steps so that the thread can respond quickly on application exit
          int WaitTime = 20;// set to min to give a chance to process
          // Starting at 20, the pre-decrement allows 19 one-second sleeps, so a new pass begins
          // about 19 seconds after the previous pass finished.
          while (!m_bTerminateThread && --WaitTime > 0)
            System.Threading.Thread.Sleep(1000);
        }
        while (!m_bTerminateThread);

        // The trace file is closed only when the loop ends.
        if (m_TraceFile != null)
        {
          RecordLog("<br>Stopping the ELM Reports Scheduler Service<br>");
          m_TraceFile.Close();
        }
      }
    }

    /// <summary>
    /// Determines if now is when a report should be ran.
    /// </summary>
    /// <param name="sjd"></param>
    /// <returns></returns>
    private bool CheckRunDate(ScheduleJobDescriptionXml sjd)
    {
      bool bRunReport;

      try
      {
        TimeSpan ts = new TimeSpan(sjd.FrequencyTime.Hour, sjd.FrequencyTime.Minute, sjd.FrequencyTime.Second);
        // A job is due when its FrequencyDate is before today, or is today and the FrequencyTime
        // time of day has been reached. For example, a FrequencyDate of today with 08:30 runs at
        // any pass from 08:30 on, while one of yesterday runs at once. DateTime.Today is midnight.
        if
          (
          (sjd.FrequencyDate < DateTime.Today)
          || ((sjd.FrequencyDate == DateTime.Today) && (ts <= DateTime.Now.TimeOfDay))
          )
        {
          RecordLog("<b>{0}</b> (File: {1}, Frequency: {2}, FrequencyDate: {3}) (it's time to run it)", 
            sjd.Name, sjd.Report, sjd.Frequency.ToString(), sjd.FrequencyDate.ToShortDateString());
          bRunReport = true;
        }
        else
          bRunReport = false;
      }
      catch
      {
        throw;
      }
      return bRunReport;
    }

    private void RunReport(ScheduleJobDescriptionXml sjd)
    {
      // Log the name of the report
      try
      {
        // Removes errors left by an earlier run; failures such as a locked file are ignored.
        string sFileName = string.Format("{0}_Errors.htm", sjd.OutputFile);
        File.Delete(sFileName);
      }
      catch
      {
      }

      string sTitle = "RunReport: {0}";
      RecordLog(sTitle, sjd.Report);

      sjd.RemoveOrphanedJobResultEntries();

      // create a job result
      ScheduleJobResultXml sjrInProgress = new ScheduleJobResultXml();
      // This in-progress result is what the saved definition shows while the page is being
      // fetched.
      sjrInProgress.Result = ScheduleJobResultXml.INPROGRESS;
      sjrInProgress.Value = "Report is being generated now";
      sjrInProgress.Started = DateTime.Now;
      sjd.AddScheduleJobResult(sjrInProgress);

      TimeSpan reportTimeout = new TimeSpan(0, 180, 0);
      // Waits up to 180 minutes for an editable copy of the definition; a null result or a
      // read-only copy ends the run without saving the job.
      ReportDefinitionXml rd = ReportDefinitionManager.GetEditableReport(sjd.Report, null, reportTimeout);
      if (rd == null)
      {
        sTitle = "ReportDefinitionManager.GetReport failed! {0}";
        RecordLog(sTitle, sjd.Report);
        return;
      }
      if (rd.ReadOnly)
      {
        sTitle = "Report being edited by {0} - report not run ";
        RecordLog(sTitle, rd.EditUserName);
        rd.Dispose();
        return;
      }

      // The in-progress result is saved first, under the definition's lock, before the long HTTP
      // fetch.
      using (rd.Lock)
      {
        rd.AddScheduleJob(sjd);
        rd.Save();
      }

      try
      {
        // Create the full path name for for HttpRequest
        string sURL = AppSettings.Value["ApplicationPath"];
        sURL += AppSettings.Value["ReportASPPage"];
        sURL += string.Format("?{0}={1}", PELVAVIOReport.IDS_REPORTFILE, HttpUtility.UrlEncode(sjd.Report));
        sURL += string.Format("&{0}={1}", PELVAVIOReport.IDS_SCHEDULEID, sjd.ID);
        sURL += string.Format("&{0}=true", PELVAVIOReport.IDS_PRINTABLE);
        sURL += string.Format("&{0}=true", PELVAVIOReport.IDS_SCHEDULEDJOB);

        // Set the full name of the output file
        string sSavedFileName = sjd.OutputFile + AppSettings.Value["SaveFileExtension"];

        sTitle = "<a href='{0}' target=_blank>{0}</a>";
        RecordLog(sTitle, sURL);

        FileInfo fi = new FileInfo(sSavedFileName);
        if (!fi.Directory.Exists)
        {
          sTitle = "CreateDirectory: {0}";
          RecordLog(sTitle, fi.DirectoryName);
          fi.Directory.Create();
        }

        sTitle = "WriteFile: <a target=_blank href='../{0}'>{0}</a>";
        RecordLog(sTitle, sSavedFileName);

        HtmlRequest htmlRequest = new HtmlRequest();
        htmlRequest.AuthenticationRequired = true;
        // Fetches the URL with authentication and stores the page archive at the output path; any
        // exception lands in the catch below with the result still in progress.
        htmlRequest.SavePageArchive(sSavedFileName, HtmlRequest.FileStorage.Memory, sURL);

        sjrInProgress.Result = ScheduleJobResultXml.COMPLETED;
        sjrInProgress.Value = string.Empty;
        sjrInProgress.File = sSavedFileName;
      }
      catch (Exception ex)
      {
        sjrInProgress.Result = ScheduleJobResultXml.ERRORSINREPORT;
        sjrInProgress.Value = string.Empty; // default incase we have a problem in the next passage
        sjrInProgress.Completed = DateTime.Now;
        try
        {
          // Joins the HTML-encoded message of every exception in the chain, one per line, into the
          // result's Value.
          for (Exception exc = ex; exc != null; exc = exc.InnerException)
          {
            if (sjrInProgress.Value != string.Empty)
              sjrInProgress.Value += "\r\n";
            sjrInProgress.Value += HttpUtility.HtmlEncode(exc.Message);
          }
        }
        catch { }
        RecordException(sjd, "RunReport", ex);
      }

      // The job is re-read by ID under the lock because the definition may have changed during the
      // fetch. The next run date is advanced on that fresh copy, then the result is added and
      // saved.
      using (rd.Lock)
      {
        // It is very possible that the static variables are now  stale. So we would need
        // to fetch the job again before writing our result out

        sjd = rd.GetScheduleJob(sjd.ID);
        UpdateScheduleDefinition(sjd);

        // Set here for both outcomes, replacing the time stored in the error path.
        sjrInProgress.Completed = DateTime.Now;
        sjd.AddScheduleJobResult(sjrInProgress);

        rd.AddScheduleJob(sjd);
        rd.Save();
      }
      // Remove the report from the cache
      ReportDefinitionManager.DeleteTemporyReportDefinitionFromCache(sjd.Report);

      // Dispose object
      rd.Dispose();

      RecordLog("RunReport: Completed");
    }

    private void UpdateScheduleDefinition(ScheduleJobDescriptionXml sjd)
    {
      try
      {
        // Catch-up mode steps forward from the job's own previous date. A daily job three days
        // behind therefore stays due on the following passes and runs once per missed day until
        // its date moves past the current day and time.
        if (m_bCatchupFlg)
        {
          switch (sjd.Frequency)
          {
            case enumFreqType.Once:
              sjd.FrequencyCompleted = true;
              break;

            case enumFreqType.Daily:
              sjd.FrequencyDate = sjd.FrequencyDate.AddDays(1);
              break;

            case enumFreqType.Weekly:
              sjd.FrequencyDate = sjd.FrequencyDate.AddDays(7);
              break;

            case enumFreqType.Monthly:
              sjd.FrequencyDate = sjd.FrequencyDate.AddMonths(1);
              break;

            case enumFreqType.SemiMonthly:
              // Semi-monthly alternates between the 1st and the 15th. Day 1 moves to the 15th of
              // the same month; any other day moves to the 1st of the next month, and month 12
              // rolls to month 1 of the next year.
              if (sjd.FrequencyDate.Day == 1)
              {
                sjd.FrequencyDate = new DateTime(sjd.FrequencyDate.Year, sjd.FrequencyDate.Month, 15);
              }
              else
              {
                int iMonth = (sjd.FrequencyDate.Month != 12) ? sjd.FrequencyDate.Month + 1 : +1;
                int iYear = (iMonth != 1) ? sjd.FrequencyDate.Year : sjd.FrequencyDate.Year + 1;
                sjd.FrequencyDate = new DateTime(iYear, iMonth, 1);
              }
              break;

            case enumFreqType.Quarterly:
              sjd.FrequencyDate = sjd.FrequencyDate.AddMonths(3);
              break;

            case enumFreqType.SemiAnnually:
              sjd.FrequencyDate = sjd.FrequencyDate.AddMonths(6);
              break;

            case enumFreqType.Annually:
              sjd.FrequencyDate = sjd.FrequencyDate.AddYears(1);
              break;

            default:
              // An unknown frequency throws here. RunReport does not catch it, so the scheduler
              // loop records it in the job's error file.
              throw new InvalidOperationException(LocalizedString.FormatMessage("IDS_ERROR_INVALID_FREQUENCY", sjd.Frequency));
          }
        }
        else
        {
          // Without catch-up the next date is counted from today, so missed periods are skipped;
          // for example, a weekly job run late moves to seven days after today.
          switch (sjd.Frequency)
          {
            case enumFreqType.Once:
              sjd.FrequencyCompleted = true;
              break;

            case enumFreqType.Daily:
              sjd.FrequencyDate = DateTime.Today.AddDays(1);
              break;

            case enumFreqType.Weekly:
              sjd.FrequencyDate = DateTime.Today.AddDays(7);
              break;

            case enumFreqType.Monthly:
              sjd.FrequencyDate = DateTime.Today.AddMonths(1);
              break;

            case enumFreqType.SemiMonthly:
              // Day 1 still selects the 15th, but of the current month; any other day selects the
              // 1st of the month after today's.
              if (sjd.FrequencyDate.Day == 1)
              {
                sjd.FrequencyDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 15);
              }
              else
              {
                int iMonth = (DateTime.Today.Month != 12) ? DateTime.Today.Month + 1 : +1;
                int iYear = (iMonth != 1) ? DateTime.Today.Year : DateTime.Today.Year + 1;
                sjd.FrequencyDate = new DateTime(iYear, iMonth, 1);
              }
              break;

            case enumFreqType.Quarterly:
              sjd.FrequencyDate = DateTime.Today.AddMonths(3);
              break;

            case enumFreqType.SemiAnnually:
              sjd.FrequencyDate = DateTime.Today.AddMonths(6);
              break;

            case enumFreqType.Annually:
              sjd.FrequencyDate = DateTime.Today.AddYears(1);
              break;

            default:
              throw new InvalidOperationException(LocalizedString.FormatMessage("IDS_ERROR_INVALID_FREQUENCY", sjd.Frequency));
          }
        }
      }
      catch
      {
        throw;
      }
    }

    private static int MIN2MSEC(uint min)
    {
      return Convert.ToInt32(min * 60 * 1000);
    }
  }
}
