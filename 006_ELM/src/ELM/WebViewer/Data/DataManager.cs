/*
 * Runs SQL queries for report pages and returns DataSets, caching each result under the connection
 * string plus the query text. The public DoQuery checks the cache first, then falls back to the
 * private DoQuery, which talks to the database. It then pivots the result through Transform when
 * the query asks for it and caches what it ends up with. The private DoQuery consults the session
 * for a failover flag and, when needed, for the default connection string. The connection it opens
 * is created once and kept for later calls until Dispose releases it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

using ELM.WebViewer;
using ELM.WebViewer.Reports;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Data
{
	/// <summary>
	/// Summary description for DataManager.
	/// </summary>
	public sealed class DataManager : System.IDisposable
	{
		/// <summary>
		/// Comes from the constructor or, when empty, is filled in from the session on the first
		/// query; it is also the first part of every cache key.
		/// </summary>
		private string m_sConnectionString;
		/// <summary>
		/// Created lazily by the private DoQuery and reused by later queries on the same instance;
		/// Dispose releases and clears it.
		/// </summary>
		private System.Data.IDbConnection m_DBConnection;

		/// <summary>
		/// Used to detect database failover and to read the default connection string; the private
		/// DoQuery refuses to run when it is null.
		/// </summary>
		private TNTWZLib.ITNTSession m_pITNTSession;

		private DataManager()
		{
		}


		/// <summary>
		/// Releases only the connection, so a later query on this instance creates a new one.
		/// </summary>
		public void Dispose()
		{
			if (m_DBConnection != null)
			{
				m_DBConnection.Dispose();
			}
			m_DBConnection = null;
		}

		public DataManager(string sConn, TNTWZLib.ITNTSession pITNTSession)
		{
			m_sConnectionString = sConn;
			m_pITNTSession = pITNTSession;
		}

		/// <summary>
		/// Returns the cached DataSet when one exists, otherwise queries, pivots when asked and
		/// caches; database errors are traced and rethrown, while a failed pivot yields null and
		/// nothing is cached.
		/// </summary>
		public DataSet DoQuery(QueryXml Query, TimeSpan CacheLife, HttpContext Context)
		{
			DateTime startTime = DateTime.Now;

			if (Context != null)
			{
				Context.Trace.Warn(String.Format("Getting data for query \n({0})\n at {1}", Query.QueryString, startTime.ToShortTimeString()));
			}
			//check cache
			DataSet dsResults = CacheManager.GetDataSet(m_sConnectionString + Query.QueryString, CacheLife);

			if (dsResults == null)
			{
				if (Context != null)
				{
					Context.Trace.Write("Running query against database\n");
				}
				try 
				{
					dsResults = DoQuery(Query, Context);
				} 
				catch (Exception ex)
				{
					if (Context != null)
					{
						if (ex.InnerException == null || ex.InnerException.Message == null)
						{
							Context.Trace.Warn(String.Format("DoQuery exception (no inner){0}\n", ex.Message));
						}
						else 
						{
							Context.Trace.Warn(String.Format("DoQuery exception {0}\nInner: {1}\n", ex.Message, ex.InnerException.Message));
						}
					}
					throw;
				}

				if (dsResults != null)
				{
					TimeSpan tsQueryLength = (DateTime.Now - startTime);
					// The cache life is stretched to the query's own run time, e.g. a 30-second
					// cache life for a query that took 45 seconds becomes 45 seconds.
					if (tsQueryLength.TotalSeconds > CacheLife.TotalSeconds)
					{
						CacheLife = tsQueryLength;
					}
					
					if (Query.TransformData)
					{
						DataSet dsTransformed = Transform(Query, dsResults, Context);
						
						// Transform returns a new DataSet or null on error; either way the raw
						// result is disposed and replaced.
						if (dsTransformed != dsResults)
						{
							dsResults.Dispose();
							dsResults = dsTransformed;
						}
					}

					// Only results with tables are cached, so empty ones are queried again next
					// time.
					if (dsResults != null && dsResults.Tables.Count > 0)
					{
						CacheManager.Add(m_sConnectionString + Query.QueryString, CacheLife, dsResults);
					}
				}
			}

			if (Context != null)
			{
				Context.Trace.Write(String.Format("Done getting data for query \n({0})\n at {1}", Query.QueryString, System.DateTime.Now.ToShortTimeString()));
			}

			return dsResults;
		}

		/// <summary>
		/// Pivots the first table into one row per distinct group-by value, keyed on it, with one
		/// column per distinct pivot value holding the value column. For example, source rows
		/// (A,X,1), (A,Y,2), (B,X,3) as group, pivot, value give row A with X=1, Y=2 and row B with
		/// X=3. SystemExceptions are reported through ErrorDetails and return null; an empty source
		/// throws before the try.
		/// </summary>
		public DataSet Transform(QueryXml Query, DataSet source, HttpContext Context)
		{
			if (source.Tables.Count < 1)
			{
				throw new SystemException(ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_ERROR_NO_DATA"));
			}
			try 
			{
				string pivotColumn = Query.PivotOnColumn;
				string groupByColumn = Query.GroupByColumn;
				string valueColumn = Query.ValueColumn;

				DataSet dsTransformed =  new DataSet("DataSet");
				DataTable dstTable = new DataTable("Table");

				dsTransformed.Tables.Add(dstTable);

				DataColumn[] tKeys = new DataColumn[1];
				DataColumn tKeyColumn = new DataColumn(groupByColumn);
				tKeys[0]=tKeyColumn;
				dstTable.Columns.Add(tKeyColumn);
				dstTable.PrimaryKey= tKeys;


				//Create a column for each unqiue value in the pivot column
				foreach(DataRow row in source.Tables[0].Rows)
				{
					//get unique pivot value to act as column names in new table
					string strColumnName = row[pivotColumn].ToString();
					// The column type comes from the first row seen for that pivot value; if that
					// value is DBNull, no column is added yet, and a later non-null row adds it.
					if (!dstTable.Columns.Contains(strColumnName))
					{
						Type Colype = row[valueColumn].GetType();
						if ("System.DBNull" != Colype.FullName)
						{
							dstTable.Columns.Add(strColumnName, Colype);
						}
					}
				}

				DataRowCollection drcRows =  dstTable.Rows;
				foreach(DataRow row in source.Tables[0].Rows)
				{
					// Empty values, including DBNull, which prints as an empty string, are skipped
					// so they neither create rows nor overwrite earlier values.
					if (row[valueColumn].ToString() == "")
					{
						continue;
					}
					bool bNewRow = false;
					// Find uses the primary key set above, so repeated group-by values fold into
					// one row; a repeated group-and-pivot pair overwrites the earlier value.
					DataRow drRow = drcRows.Find(row[groupByColumn]);
					if (drRow == null)
					{
						drRow = dstTable.NewRow();
						drRow[groupByColumn]= row[groupByColumn];
						bNewRow = true;
					}
		
					drRow.BeginEdit();
					drRow[row[pivotColumn].ToString()] = row[valueColumn];
					drRow.EndEdit();
					if (bNewRow) 
					{
						drcRows.Add(drRow);
					}	
				}
			
				dsTransformed.AcceptChanges();
				dstTable.AcceptChanges();

				return dsTransformed;
			} 
			catch (SystemException ex)
			{
				ELM.WebViewer.Reports.ErrorDetails.AppendException(ex, Context);
			} 
			return null;
		}

		/// <summary>
		/// Throws when there is no session or the database reports failover, and wraps query errors
		/// in a SystemException carrying the query text; a partly filled DataSet is disposed before
		/// rethrowing.
		/// </summary>
		private DataSet DoQuery(QueryXml Query, HttpContext Context)
		{
			DataSet dsReturn = null;
			try 
			{
				if (m_pITNTSession == null)
				{
					throw new InvalidOperationException("Couldn't connect to ELM Server to get DB Type");
				}
				string sQuery = Query.QueryString;
				bool bFailover = false;
				if (m_pITNTSession != null) 
				{
					try 
					{
						// A member-not-found COM error is ignored, so a database object without
						// the failover property counts as not failed over.
						TNTRELib.ITNTDatabase3 Database = (TNTRELib.ITNTDatabase3)m_pITNTSession.Database;
						if (Database != null && Database.DatabaseFailover != 0)
						{
							bFailover = true;
						}
					}
					catch (System.Runtime.InteropServices.COMException ex)
					{
						if (ex.ErrorCode != (int)PELVAVIOReport.HRESULT.DISP_E_MEMBERNOTFOUND)
						{
							throw new SystemException("ITNTSession.get_Properties failed", ex);
						}
					}
					// During failover the response is marked 500 with the localized unavailable
					// message before throwing.
					if (bFailover)
					{
						string resource = ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_DATABASE_UNAVAILABLE");
						if (Context != null)
						{
							Context.Response.StatusCode = 500;
							Context.Response.StatusDescription = resource;
						}
						throw new System.Exception(resource);
					}
				}
				if (m_pITNTSession != null) 
				{
					try 
					{
						// The dateformat setting makes date literals in the query read as month,
						// day, year.
						sQuery = "set dateformat mdy "+ sQuery;
					} 
					catch (Exception ex)
					{
						throw new SystemException("Error in SQL Query: " + Query.QueryString + "\nsQuery: " +
														sQuery + "\nMsg: "+ ex.Message, ex);
					}
				}
				if (m_DBConnection == null)
				{
					
					try {														
						m_DBConnection = new SqlConnection(m_sConnectionString);
					} catch {
						m_DBConnection = null;
					}
					// With no connection string supplied, the session's default is fetched and
					// stored, so later queries and cache keys use it.
					if (m_DBConnection == null || m_sConnectionString == null || m_sConnectionString.Length < 1)
					{
						if (m_sConnectionString == null || m_sConnectionString.Length < 1)
						{
							m_sConnectionString = (string)m_pITNTSession.get_Properties(PELVAVIOConstantsLib.PELVAVIOPropertyIdEnum.PELVAVIO_PROPID_LOGIN_DEFAULT_DBCONNECT_STRING);
						}
						m_DBConnection = new SqlConnection(m_sConnectionString);
					}				
				}

				IDbDataAdapter myAdapter = new SqlDataAdapter(sQuery, (SqlConnection)m_DBConnection);
				dsReturn = new DataSet();
				try 
				{
					IDbCommand selectCmd = myAdapter.SelectCommand;
					int defaultTimeout = 0;
					defaultTimeout = Convert.ToInt32(AppSettings.Value["DatabaseQueryTimeout"]);
					
					selectCmd.CommandTimeout = defaultTimeout;
					myAdapter.Fill(dsReturn);
					// Empty results are traced with the SQL: a warning when no table came back, a
					// plain entry when the first table has no rows.
					if (Context == null)
					{
					}
					else if (dsReturn.Tables.Count == 0)
					{
						Context.Trace.Warn("DataManager",sQuery); 
					}
					else if (dsReturn.Tables[0].Rows.Count == 0)
					{
						Context.Trace.Write("DataManager",sQuery);
					}
				} 
				catch (SqlException Err)
				{
					// This one SQL error number gets its own login-failure message; other SQL
					// errors keep the SqlException as the inner exception.
					if (Err.Number == 18452)
					{
						throw new Exception("Login failure.  Reason: A trusted connection has not been established with the remote SQL Server.<br><br>See vendor KB article: <a href=\"http://support.example/Support/KBA/KBXML/050425JP1.xml\">050425JP1</a>");
					}
					Context.Trace.Write("Data Manager", "Sql error num: " + Err.Number + " exception error code: "+Err.ErrorCode);
					throw new SystemException("SqlException Error in SQL Query<br>" +
											 Query.QueryString, Err);
				} 
				catch (Exception Err)
				{
					throw new SystemException("Error in SQL Query<br>" +
											 Query.QueryString, Err);
				}
			} 
			catch (Exception fail)
			{
				if (dsReturn != null)
				{
					dsReturn.Dispose();
					dsReturn = null;
				}
				throw fail;
			}
			return dsReturn;
		}

		public string ConnectionString
		{
			get { 
				return m_sConnectionString;
			}
		}

	}

}
