// Stand-in for the ELM server's report engine type library (TNTRELib): the database and its SQL
// query objects. The batch-insert part of this library stays in 011_CalbeNia.
using System;

namespace TNTRELib
{
	/// <summary>Runs a query on one of the server's databases and answers its rows as XML.</summary>
	public interface ITNTDatabaseSQLQuery
	{
		string SQLQuery { get; set; }
		void Execute();
		/// <summary>The rows of the last query, &lt;TNTROWSET&gt;&lt;TNTROW column="value" .../&gt;&lt;/TNTROWSET&gt;.</summary>
		string XML { get; }
		int RecordsRead { get; }
		/// <summary>The columns of the last query, "name:type;..." (1 integer, 2 real, 3 text, 4 boolean).</summary>
		string QueryFields { get; }
		object get_QueryPerformance(string SQLQuery);
		void GetDatabaseProperties(out string Properties);
		/// <summary>The rows of the last query as an array [column, row].</summary>
		void GetRowsEx(out Array Rows, out int Records);
	}

	public interface ITNTDatabase3 : ITNTDatabaseSQLQuery
	{
		int DatabaseFailover { get; }
		int DatabaseStoreUnavailable { get; }
		string DatabaseSettings { get; }
		object get_Property(string Name);
		void set_Property(string Name, object Value);
		ITNTDatabaseSQLQuery get_PELVAVIODatabaseSQLQuery(object Database);
	}
}
