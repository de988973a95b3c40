// Does the ELM console's part for the custom report controls of 004: shows the report folder tree
// (ReportFolder and its ReportFolderEntry items) with a Report control for the selected report, or
// the ScheduleList, each given a Session on the (stand-in) ELM server.
// Usage: ELMReportsExample.exe [ReportFolder|ScheduleList [server]]
using System;
using System.Windows.Forms;
using ELM.Common;
using ELM.Reports.CustomReports;
using ELM.Reports.CustomReports.ReportSchedule;

static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		Session session = new Session();
		session.Server = args.Length > 1 ? args[1] : "localhost";

		Form form = new Form();
		form.Text = "ELM console example - " + session.Server;
		form.Size = new System.Drawing.Size(800, 600);
		if (args.Length > 0 && args[0] == "ScheduleList")
		{
			ScheduleList scheduleList = new ScheduleList();
			scheduleList.Session = session;
			scheduleList.Dock = DockStyle.Fill;
			form.Controls.Add(scheduleList);
		}
		else
		{
			TreeView tree = new TreeView();
			tree.Dock = DockStyle.Left;
			tree.Width = 250;
			ReportFolder root = new ReportFolder();
			root.Id = Guid.Empty;
			tree.Nodes.Add(AddEntries(root.GetRootFolder(session)));
			tree.AfterSelect += delegate(object sender, TreeViewEventArgs e)
			{
				ReportFolderEntry entry = (ReportFolderEntry)e.Node.Tag;
				if (entry.EntryType != FolderEntryType.Report)
					return;
				Report report = entry.ReportField;
				report.Dock = DockStyle.Fill;
				form.Controls.Add(report);
				report.BringToFront();
				report.Render();
			};
			form.Controls.Add(tree);
		}
		Application.Run(form);
		CalbeNia.ELM.PELVAVIOTrace.StopTracerThread();
	}

	static TreeNode AddEntries(ReportFolderEntry entry)
	{
		TreeNode node = new TreeNode(entry.ReportName);
		node.Tag = entry;
		Console.WriteLine("{0} {1}", entry.EntryType, entry.ReportName);
		ReportFolder folder = entry as ReportFolder;
		if (folder != null)
		{
			if (folder.Count == 0)
				folder.RootFolder(folder.Session, folder.ContainerType);
			for (int i = 0; i < folder.Count; i++)
				node.Nodes.Add(AddEntries((ReportFolderEntry)folder.GetItemAt(i)));
		}
		return node;
	}
}
