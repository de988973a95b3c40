// Starts the custom report Scheduler as the ELM server process did; the "SVR" in this program's
// name makes each Report it runs work without a window.
// Usage: ELMReportsSVR.exe [seconds]   (runs until Enter, or for the given seconds)
using System;
using System.Threading;
using ELM.Reports.CustomReports.ReportSchedule;

static class Program
{
	static void Main(string[] args)
	{
		Scheduler scheduler = new Scheduler();
		scheduler.Start();
		Console.WriteLine("Scheduler started");
		if (args.Length > 0)
			Thread.Sleep(int.Parse(args[0]) * 1000);
		else
			Console.ReadLine();
		scheduler.Stop();
		CalbeNia.ELM.PELVAVIOTrace.StopTracerThread();
	}
}
