// Stand-in for the ELM server's TNTCMN type library (TNTCMNLib): sessions, items and item
// collections, encryption and XML parsing helpers. Only the members the ELM parts call.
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
		object get_Properties(object PropertyId);
		void set_Properties(object PropertyId, object Value);
		string get_XML(int Flags);
		void WriteLock(object pLock);
		void ReleaseWriteLock(object pLock);
	}

	/// <summary>A collection of server items, by name, index or position.</summary>
	public interface ITNTItemCollection : ITNTItem, IEnumerable
	{
		int Count { get; }
		[System.Runtime.CompilerServices.IndexerName("ItemAt")]
		ITNTItem this[object Index] { get; }
		ITNTItem get_Item(object Index);
		ITNTItem Find(string Query);
		ITNTItem get_Find(string Query);
		void AddXMLItems(string Xml);
		void DeleteItem(object Item);
	}

	/// <summary>Categories of agents (each one an agent collection).</summary>
	public interface PELVAVIOFavoritesCollection : ITNTItemCollection
	{
	}

	public interface ITNTELMAdvisorAdviseSink
	{
		void SendDesktopNotification(string sEventData, string sMessage);
	}

	public interface ITNTSession : ITNTItem
	{
		string ServerName { get; }
		object Database { get; }
		PELVAVIOFavoritesCollection AgentCategoryCollection { get; }
		ITNTItemCollection AgentCollection { get; }
		ITNTItemCollection MonitorCollection { get; }
		ITNTItem AlertView { get; }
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

	public interface ITNTSession4 : ITNTSession3
	{
	}

	public interface ITNTConfiguration
	{
		string LicenseExpires { get; }
	}

	public interface ITNTSessionConnect
	{
		object get_Session(string ServerName);
	}

	/// <summary>Connects to the stand-in server; it runs in this process.</summary>
	public class SessionConnect : ITNTSessionConnect
	{
		public object get_Session(string ServerName)
		{
			return new ELMServer.StandInSession(ServerName);
		}
	}
}
