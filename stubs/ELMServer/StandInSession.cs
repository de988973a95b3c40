// Stand-in for the ELM server's session (TNTCMN Session): the ELM server commands the monitored
// machines, so it is not rebuilt. The stand-in server runs in the caller's process on this machine
// only; its items live in StandInServer, its database is the SQLite file named by ELM_DATABASE,
// and it answers every licence and evaluation property as expired.
using System;
using System.Runtime.InteropServices;
using TNTCMNLib;
using PELVAVIOConstantsLib;

namespace ELMServer
{
	public class StandInSession : StandInItem, ITNTSession4
	{
		private bool m_bConnected = true;

		public StandInSession(string serverName) : base(StandInServer.Name, StandInServer.SessionItemType)
		{
			if (!StandInServer.IsThisMachine(serverName))
				throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
			ItemIndex = StandInServer.Name;
			Description = "ELM server stand-in";
			try
			{
				StandInServer.SetRunning(true);
			}
			catch (Exception)
			{
				// the registry is not writable here: clients find no running server
			}
		}

		public string ServerName
		{
			get { return StandInServer.Name; }
		}

		public new int Enabled
		{
			get { return m_bConnected ? 1 : 0; }
			set { }
		}

		public void connect(string ServerName)
		{
			if (!StandInServer.IsThisMachine(ServerName))
				throw new COMException("The RPC server is unavailable.", unchecked((int)0x800706BA));
			m_bConnected = true;
		}

		public void Disconnect()
		{
			m_bConnected = false;
		}

		public void CheckAccess(PELVAVIOAccessEnum Access)
		{
		}

		public object Database
		{
			get { return new StandInDatabase(); }
		}

		public PELVAVIOFavoritesCollection AgentCategoryCollection
		{
			get { return StandInServer.AgentCategories; }
		}

		public TNTWZLib.ITNTItemCollection AgentCollection
		{
			get { return StandInServer.Agents; }
		}

		public TNTWZLib.ITNTItemCollection MonitorCollection
		{
			get { return StandInServer.Monitors; }
		}

		public TNTWZLib.ITNTItem AlertView
		{
			get { return StandInServer.AlertView; }
		}

		public object Configuration
		{
			get { return new StandInConfiguration(); }
		}

		public override object get_Properties(object PropertyId)
		{
			return StandInServer.get_Properties(PropertyId);
		}

		public override void set_Properties(object PropertyId, object Value)
		{
			StandInServer.set_Properties(PropertyId, Value);
		}

		/// <summary>
		/// Flag 17: the server as &lt;Item Name Index Type Registration&gt; holding an &lt;Item Type
		/// Index Name Description/&gt; for each of its views.
		/// </summary>
		public override string get_XML(int Flags)
		{
			if (Flags != 17)
				return base.get_XML(Flags);
			System.Text.StringBuilder xml = new System.Text.StringBuilder();
			xml.AppendFormat("<Item Name=\"{0}\" Index=\"{1}\" Type=\"{2}\" Registration=\"{3}\">",
				System.Security.SecurityElement.Escape(ItemName), ItemIndex, ItemType, StandInServer.Registration);
			foreach (StandInView view in StandInServer.Views)
				xml.AppendFormat("<Item Type=\"{0}\" Index=\"{1}\" Name=\"{2}\" Description=\"{3}\"/>",
					view.ItemType, view.ItemIndex, System.Security.SecurityElement.Escape(view.ItemName), System.Security.SecurityElement.Escape(view.Description));
			return xml.Append("</Item>").ToString();
		}

		public string GetHTML(string Page, string Parameters)
		{
			return StandInServer.GetHTML(Page, Parameters);
		}

		public string get_DatabaseConnectionString(string DatabaseId)
		{
			return StandInDatabase.ConnectionString;
		}

		/// <summary>When the database was last written, in seconds from 1970-01-01 (local time).</summary>
		public int get_DateDatabaseLastWritten(string DatabaseId)
		{
			return (int)(StandInDatabase.LastWritten - new DateTime(1970, 1, 1)).TotalSeconds;
		}

		public void ELMAdvisorAdvise(ITNTELMAdvisorAdviseSink pSink, string User)
		{
			AdvisorDropFolder.Advise(pSink);
		}

		public void ELMAdvisorUnadvise(ITNTELMAdvisorAdviseSink pSink, string User)
		{
			AdvisorDropFolder.Unadvise(pSink);
		}
	}

	/// <summary>The server's configuration: the licence has expired.</summary>
	public class StandInConfiguration : ITNTConfiguration
	{
		public string LicenseExpires
		{
			get { return StandInServer.Registration; }
		}
	}
}
