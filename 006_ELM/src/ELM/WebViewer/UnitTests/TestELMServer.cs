/*
 * Diagnostic test page. Given a test query parameter, it runs selected sequences against the ELM
 * COM server and the database, each chosen by its own query flag set to "true", and then prints a
 * table of process resource counters. Errors are written into a hidden PELVAVIOErrorMessage div
 * rather than shown. ShowProcessState keeps a first snapshot in session state and compares later
 * requests against it, using GetProcessInfo for single processes and GetProcessInfoTotals for the
 * whole machine. Other query options end the session or execute another test page; with none of
 * them the page falls back to its base controls.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Web;
using System.Web.UI.HtmlControls;
using System.Xml;
using TNTAELib;
using TNTWZLib;
using System.Security.Policy;

using ELM.Common;
using ELM.WebViewer.Data;
using ELM.WebViewer.Reports;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.UnitTests
{
  public class TestELMServer :TestIndexPage
  {
    /// <summary>
    /// Session key for the baseline snapshot list; the entry is removed when ResetPerfCounters is
    /// true.
    /// </summary>
    const string IDS_PROCESSINGTRACKING = "PROCESSTRACKING";
    #region ServerHtml
    /// <summary>
    /// Check boxes named like the query-string flags that Page_Load reads.
    /// </summary>
    protected HtmlInputCheckBox PELVAVIOSession;
    protected HtmlInputCheckBox PELVAVIOAgentCategories;
    protected HtmlInputCheckBox PELVAVIOAgent;
    protected HtmlInputCheckBox PELVAVIOMonitorItem;
    protected HtmlInputCheckBox PELVAVIOPerformanceCollectionMonitorItem;
    protected HtmlInputCheckBox PELVAVIODatabase;

    //server control definitions
    protected HtmlInputCheckBox SubmitUrl;
    protected HtmlInputCheckBox ResetPerfCounters;
    protected HtmlInputCheckBox StopOnError;
    #endregion

    #region Web Form Designer generated code
    override protected void OnInit(EventArgs e)
    {
      //
      // CODEGEN: This call is required by the ASP.NET Web Form Designer.
      //
      InitializeComponent();
      base.OnInit(e);
    }
    
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.Load += new System.EventHandler(this.Page_Load);
    }
    #endregion


    private void Page_Load(object sender, System.EventArgs e)
    {
      // Opened for every request and disposed in finally, including when Response.End cuts the
      // request short by throwing ThreadAbortException.
      Session Session = new Session();
      try
      {
      if (Context.Request.QueryString["EndSession"] == "true")
      { // end Session
        Context.Session.Abandon();
        Context.Response.Write("<b>Session ended</b>");
        Context.Response.End();
        return;
      }
      else if (Context.Request.QueryString["TestUrl"] != null)
      { // re-map url with query string to asp test page 
        // The whole current query string, TestUrl included, is appended after TestUrl, so the
        // executed page receives every original parameter.
        string sUrl = Context.Request.QueryString["TestUrl"]
          + "&" + Context.Request.QueryString;
        Context.Server.Execute(sUrl);
        Context.Response.End();
        return;
      }

      if (Request.QueryString["test"] != null)
      { 
        Response.Write("<html>\n<head>\n");
        Response.Write("</head>\n<body>\n");
        Response.Write("<div id=PELVAVIODiagnostics style='display:none'></div>\n");
        Response.Write("<b>" + "Test " + HttpUtility.HtmlEncode(Request.QueryString["test"]) + "...</b><br>");

        try
        {
          Response.Write("Acquire Session<br>");

          // Each sequence runs only when its flag equals "true"; several can run in one request,
          // in this order.
          if (Request.QueryString["PELVAVIOSession"] == "true")
          {
            Response.Write("<b>PELVAVIOSession sequence</b><br>");
            string rdoProgID = AppSettings.Value["ELMProductCode"];

            // Create an ITNTSession object and manage the connection to the ELM server
            Type t = typeof(TNTCMNLib.SessionConnect);
            // Creates a separate COM session instead of the shared Session, then connects,
            // disconnects and releases it to exercise the connection cycle.
            ITNTSession rdoSession = (ITNTSession)((TNTCMNLib.ITNTSessionConnect)Activator.CreateInstance(t)).get_Session("");
            rdoSession.connect("");

            rdoSession.Disconnect();
            if (Marshal.IsComObject(rdoSession)) Marshal.ReleaseComObject(rdoSession);
          }

          if (Request.QueryString["PELVAVIOAgentCategories"] == "true")
          {
            Response.Write("<b>PELVAVIOAgentCategories sequence</b><br>");
            ITNTAgentCategoryCollection rdoColl = (ITNTAgentCategoryCollection)Session.PELVAVIOSession.AgentCategoryCollection;

            rdoColl.get_XML(0); // PELVAVIO_VISIBILITY_NORMAL
            try
            {
              // The dummy filter is expected to fail with DISP_E_MEMBERNOTFOUND; any other COM
              // error is rethrown to the outer catch.
              rdoColl.get_Find("x=y");
            }
            catch (COMException ex)
            {
              if (ex.ErrorCode != PELVAVIOReport.HRESULT.DISP_E_MEMBERNOTFOUND) throw ex;
            }
            if (Marshal.IsComObject(rdoColl)) Marshal.ReleaseComObject(rdoColl);
          }

          if (Request.QueryString["PELVAVIOAgent"] == "true")
          {
            Response.Write("<b>PELVAVIOAgent sequence</b><br>");
            ITNTAgentCollection rdoColl = (ITNTAgentCollection)Session.PELVAVIOSession.AgentCollection;

            //add agent
            ITNTAgent rdoAgent = (ITNTAgent)rdoColl.New;
            ITNTMonitorCollection rdoMonitor = (ITNTMonitorCollection)rdoAgent.MonitorCollection;

            if (Marshal.IsComObject(rdoColl)) Marshal.ReleaseComObject(rdoColl);
            if (Marshal.IsComObject(rdoAgent)) Marshal.ReleaseComObject(rdoAgent);
            if (Marshal.IsComObject(rdoMonitor)) Marshal.ReleaseComObject(rdoMonitor);
          }

          if (Request.QueryString["PELVAVIOMonitorItem"] == "true")
          {
            //delete the test event if it exists and replace it with the default
            Response.Write("<b>PELVAVIOMonitorItem sequence</b><br>");
            string sFileName = Global.ApplicationPath + "\\Reports\\Data\\ReportDefinitions\\MonitorItems\\UnitTest.xml"; 
            ITNTItemCollection rdoColl = Session.PELVAVIOSession.MonitorCollection;

            XmlDocument xdoc = DocumentManagerXml.Load(sFileName);
            // Takes the first nested item from UnitTest.xml and reads its INDEX, which identifies
            // the item in the collection.
            XmlNode xnode = xdoc.SelectSingleNode("/TNTITEM/TNTITEMCOLLECTION/TNTITEM");
            string sIndex = XmlHelper.NodeValue(xnode, "INDEX");

            try
            {
              // Removes any earlier copy; a not-found error is tolerated.
              rdoColl.DeleteItem(sIndex);
            }
            catch (COMException ex)
            {
              if (ex.ErrorCode != PELVAVIOReport.HRESULT.DISP_E_MEMBERNOTFOUND) throw ex;
            }
            rdoColl.AddXMLItems(xnode.OuterXml);
            ITNTItem item = null;
            try
            {
              // Lookup by index fails when the stored name is not an exact match, so a Find on the
              // parsed index is the fallback.
              item = (ITNTItem)rdoColl.get_Item(sIndex);
            }
            catch (COMException) // index name is not an exact match
            {
              item = null;
            }
                
            if (item == null)
              item = (ITNTItem)rdoColl.get_Find("XmlParsed.Index=" + sIndex);

            // The item just added is deleted again, so the collection ends without the test item.
            rdoColl.DeleteItem(item);
            if (Marshal.IsComObject(item)) Marshal.ReleaseComObject(item);
            if (Marshal.IsComObject(rdoColl)) Marshal.ReleaseComObject(rdoColl);
          }

          if (Request.QueryString["PELVAVIODatabase"] == "true")
          {
            Response.Write("<b>Database sequence</b><br>");
            // query the database
            ELM.WebViewer.Data.QueryXml qry = new ELM.WebViewer.Data.QueryXml();

            // Query for events
            qry.QueryString = "Select * from PELVAVIOEvents where PELVAVIOIndex = 'x'"; 
            // TimeSpan(0,0,0,900) is 900 seconds, or 15 minutes; the alerts query below passes a
            // zero span.
            DataSet ds = Session.DataManager.DoQuery(qry, new TimeSpan(0, 0, 0, 900), Context);
            ds.Dispose();

            // Query for alerts
            qry.QueryString = "Select * from PELVAVIOAlerts where PELVAVIOIndex = 'x'"; 
            ds = Session.DataManager.DoQuery(qry, new TimeSpan(0, 0, 0, 0), Context);
            ds.Dispose();
          }
        }
        catch(Exception ex)
        {
          // Joins the messages of the whole chain with <br>, followed by the innermost exception's
          // stack trace.
          string sMessage = ex.Message;
          while (ex.InnerException != null)
          {
            ex = ex.InnerException;
            sMessage += "<br>" + ex.Message;
          }
          sMessage += "<br>" + ex.StackTrace;
          Response.Write("<div style='display:none' id=PELVAVIOErrorMessage>" + sMessage + "</div>");
        }

        // dump out the state of this ELM processes have changed
        // This is just for debug assistance
        ShowProcessState(Context);

        Response.Write("\n</body></html>\n");
        Response.Flush();
        Response.End();
      }
      else
      {
        // Without a test parameter the page renders normally through the base page's controls.
        base.CreateChildControls();
      }
      }
      finally
      {
        Session.Dispose();
      }
    }


    public static void ShowProcessState(HttpContext Context)
    {
      Context.Response.Write("<b>Process state</b><br>");
      ArrayList alProcesses = new ArrayList();

      // Get the process state information
      alProcesses.Add(GetProcessInfo(Process.GetCurrentProcess()));
      // Takes the first process named inetinfo and the first named eemsvr, so both must be running
      // or the indexing throws.
      alProcesses.Add(GetProcessInfo(Process.GetProcessesByName("inetinfo")[0]));
      alProcesses.Add(GetProcessInfo(Process.GetProcessesByName("eemsvr")[0]));
      alProcesses.Add(GetProcessInfoTotals());

      // Save the cumulative state for this process
      if (Context.Request.QueryString["ResetPerfCounters"] == "true")
        Context.Session.Remove(IDS_PROCESSINGTRACKING);
      ArrayList alProcessesStart = null;
      // On the first request the current snapshot is stored as the baseline and shown alone; later
      // requests show baseline, current value and difference.
      if (Context.Session[IDS_PROCESSINGTRACKING] == null)
        Context.Session[IDS_PROCESSINGTRACKING] = alProcesses;
      else
        alProcessesStart = ((ArrayList)Context.Session[IDS_PROCESSINGTRACKING]);

      Context.Response.Write("<table width='100%' border=1 cellpadding=2 cellspacing=0 style='font-size:9pt;'>");
      // Rows come from the keys of the first snapshot. Every snapshot is built with the same keys
      // in the same order, so index iState matches between the current and baseline lists.
      foreach (string sKey in (((NameValueCollection)alProcesses[0])).Keys)
      {
        Context.Response.Write(string.Format("<tr><td>{0}</td>", sKey));
        for (int iState = 0; iState < alProcesses.Count; iState++)
        {
          NameValueCollection nvcProcess = (NameValueCollection)alProcesses[iState];
          if (sKey == "Name")
          {
            // The name row spans the three value columns used for each process.
            Context.Response.Write(string.Format("<td align=center colspan=3>{0}</td>", nvcProcess[sKey]));
          }
          else
          { // NumberFormatInfo
            NameValueCollection nvcProcessStart = null;
            if (alProcessesStart != null)
              nvcProcessStart = (NameValueCollection)alProcessesStart[iState];
            int iCurProcVal = Convert.ToInt32(nvcProcess[sKey]);
            if (nvcProcessStart != null)
            {
              int iSavProcVal = Convert.ToInt32(nvcProcessStart[sKey]);
              // Example: 1,000 handles at baseline and 1,200 now show a difference of 200 in
              // coral; equal or lower values are shown in pale green.
              int iDiffProcVal = iCurProcVal - iSavProcVal;
              string sDiffColor = "palegreen";
              if (iCurProcVal > iSavProcVal)
                sDiffColor = "coral";

              Context.Response.Write(string.Format("<td align=right nowrap>{0}</td>", iSavProcVal.ToString("#,##0")));
              Context.Response.Write(string.Format("<td align=right nowrap>{0}</td>", iCurProcVal.ToString("#,##0")));
              Context.Response.Write(string.Format("<td align=right bgcolor='{0}' nowrap>{1}</td>", sDiffColor, iDiffProcVal.ToString("#,##0")));
            }
            else
            {
              Context.Response.Write(string.Format("<td align=right colspan=3>{0}</td>", iCurProcVal.ToString("#,##0")));
            }
          }
        }
        Context.Response.Write("</tr>\n");
      }

      Context.Response.Write("</table>");
    }

    public static NameValueCollection GetProcessInfo(Process proc)
    {
      NameValueCollection nvc = new NameValueCollection();

      nvc["Name"] = proc.ProcessName;
      nvc["HandleCount"] = proc.HandleCount.ToString();
      nvc["Threads"] = proc.Threads.Count.ToString();
      // Memory values are given in kilobytes by integer division; for example, a working set of
      // 52,428,800 bytes becomes 51200.
      nvc["NonpagedSystemMemorySize"] = (proc.NonpagedSystemMemorySize/1024).ToString();
      nvc["PagedMemorySize"] = (proc.PagedMemorySize/1024).ToString();
      nvc["PagedSystemMemorySize"] = (proc.PagedSystemMemorySize/1024).ToString();
      nvc["PrivateMemorySize"] = (proc.PrivateMemorySize/1024).ToString();
      nvc["VirtualMemorySize"] = (proc.VirtualMemorySize/1024).ToString();
      nvc["WorkingSet"] = (proc.WorkingSet/1024).ToString();

      return nvc;
    }

    public static NameValueCollection GetProcessInfoTotals()
    {
      NameValueCollection nvc = new NameValueCollection();
      nvc["Name"] = "System Total";

      // Compute the handle count and threads
      Process[] procs = Process.GetProcesses();
      int iTotal = 0;
      foreach (Process proc in procs)
        iTotal += proc.HandleCount;
      nvc["HandleCount"] = iTotal.ToString();

      iTotal = 0;
      foreach (Process proc in procs)
        iTotal += proc.Threads.Count;
      nvc["Threads"] = iTotal.ToString();

      iTotal = 0;
      // Each process's value is divided by 1024 before summing, so the remainder is dropped per
      // process: 2,047 and 3,072 bytes add up to 1 + 3 = 4.
      foreach (Process proc in procs)
        iTotal += proc.NonpagedSystemMemorySize/1024;
      nvc["NonpagedSystemMemorySize"] = iTotal.ToString();

      iTotal = 0;
      foreach (Process proc in procs)
        iTotal += proc.PagedMemorySize/1024;
      nvc["PagedMemorySize"] = iTotal.ToString();

      iTotal = 0;
      foreach (Process proc in procs)
        iTotal += proc.PagedSystemMemorySize/1024;
      nvc["PagedSystemMemorySize"] = iTotal.ToString();

      iTotal = 0;
      foreach (Process proc in procs)
        iTotal += proc.PrivateMemorySize/1024;
      nvc["PrivateMemorySize"] = iTotal.ToString();

      iTotal = 0;
      foreach (Process proc in procs)
        iTotal += proc.VirtualMemorySize/1024;
      nvc["VirtualMemorySize"] = iTotal.ToString();

      iTotal = 0;
      foreach (Process proc in procs)
        iTotal += proc.WorkingSet/1024;
      nvc["WorkingSet"] = iTotal.ToString();

      return nvc;
    }
  }
}
