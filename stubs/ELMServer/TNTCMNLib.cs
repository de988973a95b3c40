// Stand-in for the ELM server's TNTCMN type library (TNTCMNLib): sessions, items and item
// collections, the Advisor's advise sink, report import. Only the members the ELM parts call.
// The item interfaces of TNTWZLib and TNTAELib derive from these, and members answer the most
// derived interface, so one stand-in object serves every library's view of an item.
using System;
using System.Collections;

namespace TNTCMNLib
{
	public enum PELVAVIOAccessEnum
	{
		tntaRead = 1,
		tntaWrite = 2,
	}

	/// <summary>An item of the ELM server (session, agent, category, monitor item, view).</summary>
	public interface ITNTItem
	{
		string ItemName { get; set; }
		string ItemIndex { get; }
		int ItemType { get; }
		string Description { get; set; }
		int Enabled { get; set; }
		/// <summary>A property by id (a PELVAVIOPropertyIdEnum member or its number) or by name.</summary>
		object get_Properties(object PropertyId);
		void set_Properties(object PropertyId, object Value);
		string get_XML(int Flags);
		void WriteLock(object pLock);
		void ReleaseWriteLock(object pLock);
	}

	/// <summary>A collection of server items, by name, index or position; a missing one throws DISP_E_MEMBERNOTFOUND.</summary>
	public interface ITNTItemCollection : ITNTItem, IEnumerable
	{
		int Count { get; }
		[System.Runtime.CompilerServices.IndexerName("ItemAt")]
		TNTWZLib.ITNTItem this[object Index] { get; }
		TNTWZLib.ITNTItem get_Item(object Index);
		TNTWZLib.ITNTItem Find(string Query);
		TNTWZLib.ITNTItem get_Find(string Query);
		void AddXMLItems(string Xml);
		void DeleteItem(object Item);
	}

	/// <summary>The agent categories (each one an agent collection).</summary>
	public interface PELVAVIOFavoritesCollection : TNTWZLib.ITNTItemCollection
	{
	}

	public interface ITNTELMAdvisorAdviseSink
	{
		void SendDesktopNotification(string sEventData, string sMessage);
	}

	public interface ITNTConfiguration
	{
		string LicenseExpires { get; }
	}

	public interface ITNTSession : ITNTItem
	{
		string ServerName { get; }
		object Database { get; }
		PELVAVIOFavoritesCollection AgentCategoryCollection { get; }
		TNTWZLib.ITNTItemCollection AgentCollection { get; }
		TNTWZLib.ITNTItemCollection MonitorCollection { get; }
		TNTWZLib.ITNTItem AlertView { get; }
		object Configuration { get; }
		void connect(string ServerName);
		void Disconnect();
		void CheckAccess(PELVAVIOAccessEnum Access);
		string GetHTML(string Page, string Parameters);
		string get_DatabaseConnectionString(string DatabaseId);
		int get_DateDatabaseLastWritten(string DatabaseId);
	}

	public interface ITNTSession2 : ITNTSession
	{
		void ELMAdvisorAdvise(ITNTELMAdvisorAdviseSink pSink, string User);
		void ELMAdvisorUnadvise(ITNTELMAdvisorAdviseSink pSink, string User);
	}

	public interface ITNTSession3 : ITNTSession2
	{
	}

	public interface ITNTSession4 : ITNTSession3, TNTWZLib.ITNTSession3
	{
	}

	public interface ITNTSessionConnect
	{
		object get_Session(string ServerName);
	}

	/// <summary>Implemented by the report folder the console imports a report into.</summary>
	public interface ITNTImportEditorReport
	{
		void ImportReportXml(ITNTSession4 iPELVAVIOSession4, string sReportXml);
	}

	/// <summary>Connects to the stand-in server; it runs in this process and serves this machine.</summary>
	public class SessionConnect : ITNTSessionConnect
	{
		public object get_Session(string ServerName)
		{
			return new ELMServer.StandInSession(ServerName);
		}
	}
}
