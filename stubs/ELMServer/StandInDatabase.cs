// Stand-in for the ELM server's database objects (TNTRE Database, SQL query): the code's SQL runs,
// turned into SQLite by SqlTranslator, on the SQLite file named by the environment variable
// ELM_DATABASE (default: ELM.db in the temporary folder), created from ELMServer.sql when missing.
// Rows come back as <TNTROWSET><TNTROW .../></TNTROWSET>, one attribute a column in the query's
// order, named without its PELVAVIO prefix, a null column empty.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using Mono.Data.Sqlite;
using TNTRELib;

namespace ELMServer
{
	public class StandInSQLQuery : ITNTDatabaseSQLQuery
	{
		private static readonly object s_lock = new object();

		private string m_sql = "";
		private string m_xml = "<TNTROWSET></TNTROWSET>";
		private string m_fields = "";
		private List<object[]> m_rows = new List<object[]>();

		static StandInSQLQuery()
		{
			SqliteFunction.RegisterFunction(typeof(XmlValueFunction));
			SqliteFunction.RegisterFunction(typeof(CompletedReportScheduleHeaderFunction));
			SqliteFunction.RegisterFunction(typeof(InDateRangeFunction));
			SqliteFunction.RegisterFunction(typeof(DateFunction));
		}

		public static string FileName
		{
			get
			{
				string file = Environment.GetEnvironmentVariable("ELM_DATABASE");
				return string.IsNullOrEmpty(file) ? Path.Combine(Path.GetTempPath(), "ELM.db") : Path.GetFullPath(file);
			}
		}

		public static string ConnectionString
		{
			get { return "Data Source=" + FileName + ";Initial Catalog=" + Path.GetFileNameWithoutExtension(FileName); }
		}

		public static DateTime LastWritten
		{
			get { return File.Exists(FileName) ? File.GetLastWriteTime(FileName) : DateTime.Now; }
		}

		public static string FormatDate(DateTime date)
		{
			return date.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>Opens the database, creating it from the schema when the file is missing or empty.</summary>
		public static SqliteConnection Open()
		{
			string file = FileName;
			lock (s_lock)
			{
				bool create = !File.Exists(file) || new FileInfo(file).Length == 0;
				if (create && !string.IsNullOrEmpty(Path.GetDirectoryName(file)))
					Directory.CreateDirectory(Path.GetDirectoryName(file));
				SqliteConnection connection = new SqliteConnection("Data Source=" + file + ";Version=3;Default Timeout=30");
				connection.Open();
				if (create)
				{
					using (Stream schema = typeof(StandInSQLQuery).Assembly.GetManifestResourceStream("ELMServer.sql"))
					using (StreamReader reader = new StreamReader(schema))
					using (SqliteCommand command = new SqliteCommand(reader.ReadToEnd(), connection))
						command.ExecuteNonQuery();
				}
				return connection;
			}
		}

		public string SQLQuery
		{
			get { return m_sql; }
			set { m_sql = value ?? ""; }
		}

		public string XML
		{
			get { return m_xml; }
		}

		public int RecordsRead
		{
			get { return m_rows.Count; }
		}

		public string QueryFields
		{
			get { return m_fields; }
		}

		/// <summary>Runs SQLQuery; "IF [NOT] EXISTS (query) statement [ELSE statement]" runs the branch its test picks.</summary>
		public void Execute()
		{
			string sql = m_sql;
			lock (s_lock)
			using (SqliteConnection connection = Open())
			{
				string condition, then, otherwise;
				bool negate;
				if (SqlTranslator.SplitIf(sql, out condition, out negate, out then, out otherwise))
				{
					bool exists;
					using (SqliteCommand command = new SqliteCommand("SELECT EXISTS(" + SqlTranslator.Translate(condition) + ")", connection))
						exists = Convert.ToInt64(command.ExecuteScalar()) != 0;
					sql = exists != negate ? then : otherwise;
				}
				List<string> names = new List<string>();
				m_rows = new List<object[]>();
				if (!string.IsNullOrEmpty(sql))
					Read(connection, SqlTranslator.Translate(sql), null, names, m_rows);
				m_fields = Fields(names);
				m_xml = ToXml(names);
			}
		}

		/// <summary>Runs SQLite SQL; the columns and rows of its first result set go to names and rows.</summary>
		private static void Read(SqliteConnection connection, string sql, SqliteParameter[] parameters, List<string> names, List<object[]> rows)
		{
			using (SqliteCommand command = new SqliteCommand(sql, connection))
			{
				if (parameters != null)
					command.Parameters.AddRange(parameters);
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					do
					{
						if (reader.FieldCount == 0 || names.Count > 0)
							continue;
						for (int i = 0; i < reader.FieldCount; i++)
							names.Add(reader.GetName(i));
						while (reader.Read())
						{
							object[] row = new object[reader.FieldCount];
							reader.GetValues(row);
							rows.Add(row);
						}
					}
					while (reader.NextResult());
				}
			}
		}

		/// <summary>The first value of a SQLite query.</summary>
		public static object Scalar(string sql)
		{
			lock (s_lock)
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = new SqliteCommand(sql, connection))
				return command.ExecuteScalar();
		}

		/// <summary>The rows of a SQLite query with parameters, as &lt;TNTROWSET&gt;.</summary>
		public static string Rows(string sql, params SqliteParameter[] parameters)
		{
			StandInSQLQuery query = new StandInSQLQuery();
			List<string> names = new List<string>();
			lock (s_lock)
			using (SqliteConnection connection = Open())
				Read(connection, sql, parameters, names, query.m_rows);
			return query.ToXml(names);
		}

		private string Fields(List<string> names)
		{
			StringBuilder fields = new StringBuilder();
			for (int i = 0; i < names.Count; i++)
			{
				int type = 3;
				foreach (object[] row in m_rows)
				{
					if (row[i] is DBNull)
						continue;
					if (row[i] is long || row[i] is int)
						type = 1;
					else if (row[i] is double)
						type = 2;
					else if (row[i] is bool)
						type = 4;
					break;
				}
				fields.AppendFormat("{0}{1}:{2}", i > 0 ? ";" : "", names[i], type);
			}
			return fields.ToString();
		}

		private string ToXml(List<string> names)
		{
			string[] attributes = new string[names.Count];
			for (int i = 0; i < names.Count; i++)
			{
				string name = names[i];
				if (name.Length > 8 && name.StartsWith("PELVAVIO", StringComparison.OrdinalIgnoreCase))
					name = name.Substring(8);
				attributes[i] = XmlConvert.EncodeLocalName(name);
			}
			StringBuilder xml = new StringBuilder("<TNTROWSET>");
			foreach (object[] row in m_rows)
			{
				xml.Append("<TNTROW");
				for (int i = 0; i < row.Length; i++)
					xml.AppendFormat(" {0}=\"{1}\"", attributes[i], row[i] is DBNull || row[i] == null ? "" : SecurityElement.Escape(Text(row[i])));
				xml.Append("/>");
			}
			xml.Append("</TNTROWSET>");
			return xml.ToString();
		}

		private static string Text(object value)
		{
			if (value is DateTime)
				return FormatDate((DateTime)value);
			if (value is double)
				return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is byte[])
				return Convert.ToBase64String((byte[])value);
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		/// <summary>Checks the query on the database; its cost is the number of steps of its plan.</summary>
		public object get_QueryPerformance(string SQLQuery)
		{
			string condition, then, otherwise;
			bool negate;
			string sql = SqlTranslator.SplitIf(SQLQuery, out condition, out negate, out then, out otherwise) ? condition : SQLQuery;
			int steps = 0;
			lock (s_lock)
			using (SqliteConnection connection = Open())
			using (SqliteCommand command = new SqliteCommand("EXPLAIN QUERY PLAN " + SqlTranslator.Translate(sql), connection))
			using (SqliteDataReader reader = command.ExecuteReader())
				while (reader.Read())
					steps++;
			return string.Format("<TNTROWSET><TNTROW TotalSubtreeCost=\"{0}\"/></TNTROWSET>", steps);
		}

		/// <summary>The database file, its size, when it was last written and the rows of each table.</summary>
		public void GetDatabaseProperties(out string Properties)
		{
			StringBuilder xml = new StringBuilder();
			lock (s_lock)
			using (SqliteConnection connection = Open())
			{
				FileInfo file = new FileInfo(FileName);
				xml.AppendFormat("<databaseProperties name=\"{0}\" file=\"{1}\" sizeKB=\"{2}\" lastWritten=\"{3}\">",
					SecurityElement.Escape(Path.GetFileNameWithoutExtension(file.Name)), SecurityElement.Escape(file.FullName),
					file.Length / 1024, FormatDate(file.LastWriteTime));
				List<string> tables = new List<string>();
				using (SqliteCommand command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name", connection))
				using (SqliteDataReader reader = command.ExecuteReader())
					while (reader.Read())
						tables.Add(reader.GetString(0));
				foreach (string table in tables)
					using (SqliteCommand command = new SqliteCommand("SELECT count(*) FROM [" + table + "]", connection))
						xml.AppendFormat("<table name=\"{0}\" rows=\"{1}\"/>", table, command.ExecuteScalar());
				xml.Append("</databaseProperties>");
			}
			Properties = xml.ToString();
		}

		public void GetRowsEx(out Array Rows, out int Records)
		{
			int columns = m_rows.Count > 0 ? m_rows[0].Length : 0;
			object[,] rows = new object[columns, m_rows.Count];
			for (int r = 0; r < m_rows.Count; r++)
				for (int c = 0; c < columns; c++)
					rows[c, r] = m_rows[r][c] is DBNull ? null : m_rows[r][c];
			Rows = rows;
			Records = m_rows.Count;
		}
	}

	/// <summary>The server's database: one SQLite file, no failover.</summary>
	public class StandInDatabase : StandInSQLQuery, ITNTDatabase3
	{
		private readonly Dictionary<string, object> m_properties = new Dictionary<string, object>();

		public StandInDatabase()
		{
			m_properties["ArchiveEnabled"] = false;
		}

		public int DatabaseFailover
		{
			get { return 0; }
		}

		/// <summary>1 when the database file cannot be opened.</summary>
		public int DatabaseStoreUnavailable
		{
			get
			{
				try
				{
					using (Open())
						return 0;
				}
				catch (Exception)
				{
					return 1;
				}
			}
		}

		/// <summary>The primary connection, encrypted with the key the ELM parts use.</summary>
		public string DatabaseSettings
		{
			get
			{
				TNTCMNLib.PELVAVIOEncryption encryption = new TNTCMNLib.PELVAVIOEncryption();
				encryption.Key = StandInServer.EncryptionKey;
				encryption.DecryptedValue = ConnectionString;
				return string.Format("<databaseSettings><primary connect=\"{0}\"/></databaseSettings>", SecurityElement.Escape(encryption.Value));
			}
		}

		public object get_Property(string Name)
		{
			object value;
			m_properties.TryGetValue(Name, out value);
			return value;
		}

		public void set_Property(string Name, object Value)
		{
			m_properties[Name] = Value;
		}

		/// <summary>A query object on the database a name, connection string or role names: there is one.</summary>
		public ITNTDatabaseSQLQuery get_PELVAVIODatabaseSQLQuery(object Database)
		{
			return new StandInSQLQuery();
		}
	}

	/// <summary>xml_value(xml, xpath): the first node the XPath selects, as text (the xml value() method).</summary>
	[SqliteFunction(Name = "xml_value", Arguments = 2, FuncType = FunctionType.Scalar)]
	public class XmlValueFunction : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			if (args[0] == null || args[0] is DBNull)
				return null;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Convert.ToString(args[0]));
			string xpath = Convert.ToString(args[1]).Trim();
			if (xpath.StartsWith("(") && xpath.EndsWith(")[1]"))
				xpath = xpath.Substring(1, xpath.Length - 5);
			XmlNode node = doc.SelectSingleNode(xpath);
			return node == null ? null : (node is XmlElement ? node.InnerText : node.Value);
		}
	}

	/// <summary>[INTERNAL].[FN_GetCompletedReportScheduleHeader](result): the schedule result document.</summary>
	[SqliteFunction(Name = "FN_GetCompletedReportScheduleHeader", Arguments = 1, FuncType = FunctionType.Scalar)]
	public class CompletedReportScheduleHeaderFunction : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			return args[0];
		}
	}
}
