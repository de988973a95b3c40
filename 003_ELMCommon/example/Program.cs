// Does the ELM console's part for the at-a-glance controls: creates a control, gives it a
// Session on the (stand-in) ELM server and, for an agent page, an agent, and shows it.
// Usage: ELMConsoleExample.exe [server [agent [Normal|Inventory|Outages]]]
using System;
using System.Windows.Forms;
using ELM.Common;
using ELM.Common.AtAGlance;

static class Program
{
	[STAThread]
	static void Main(string[] args)
	{
		Session session = new Session();
		session.Server = args.Length > 0 ? args[0] : "localhost";

		BaseAtAGlance control;
		if (args.Length > 1)
		{
			AgentAtAGlance agentAtAGlance = new AgentAtAGlance();
			agentAtAGlance.Session = session;
			if (args.Length > 2)
				agentAtAGlance.DisplayStyle = (AgentAtAGlance.DisplayStyleType)Enum.Parse(typeof(AgentAtAGlance.DisplayStyleType), args[2]);
			agentAtAGlance.Agent = (TNTAELib.ITNTAgent4)session.ITNTSession.AgentCollection[args[1]];
			control = agentAtAGlance;
		}
		else
		{
			ServerAtAGlance serverAtAGlance = new ServerAtAGlance();
			serverAtAGlance.Session = session;
			control = serverAtAGlance;
		}

		Form form = new Form();
		form.Text = "ELM console example - " + session.Server;
		form.Size = new System.Drawing.Size(800, 600);
		control.Dock = DockStyle.Fill;
		form.Controls.Add(control);
		foreach (ELM.Common.HTML.HtmlObject item in control.containers)
			Console.WriteLine(item.GetType().Name);
		Application.Run(form);
	}
}
