/*
 * Sends a DataTable that a subclass has filled to a SQL Server stored procedure as one
 * table-valued parameter, then checks that the batch was stored. A subclass sets the procedure
 * name, the parameter name and the table columns, adds rows, and then calls InsertTable. When the
 * server reports zero affected rows, InsertTable asks the subclass's CheckFirstRowInserted whether
 * the first row is present before it decides that the insert failed.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace CalbeNia.ELM
{
    public abstract class BatchInsert
    {
        #region Instance Member Variables
        /// <summary>
        /// Stored procedure that InsertTable runs; the subclass must set it, and the parameter name
        /// below, before InsertTable is called.
        /// </summary>
        protected string m_sCommandName;
        protected string m_sParameterName;

        /// <summary>
        /// Rows collected for one batch, sent whole as the structured parameter.
        /// </summary>
        protected DataTable m_dataTable = new DataTable();
        #endregion

        public abstract int CheckFirstRowInserted(string sConnectionString);
        public virtual void InsertTable(string sConnectionString, int nTempTable)
        {
            using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(this.GetType(), "InsertTable"))
            {
                try
                {
                    using (SqlConnection sqlConnection = new SqlConnection(sConnectionString))
                    using (SqlCommand sqlCommand = sqlConnection.CreateCommand())
                    {

                    sqlCommand.CommandTimeout = 3600; // 1 hour
                    sqlCommand.CommandType = CommandType.StoredProcedure;
                    sqlCommand.CommandText = m_sCommandName;

                    // SqlDbType.Structured sends the whole DataTable in one call as a table-valued
                    // parameter.
                    SqlParameter sqlParameterTable = new SqlParameter(m_sParameterName, SqlDbType.Structured);
                    sqlParameterTable.Value = m_dataTable;
                    sqlCommand.Parameters.Add(sqlParameterTable);

                    SqlParameter sqlParameterUseTempTable = new SqlParameter("@p_UseTempTable", SqlDbType.Int);
                    sqlParameterUseTempTable.Value = nTempTable;
                    sqlCommand.Parameters.Add(sqlParameterUseTempTable);

                    sqlConnection.Open();
                    int nRowsInserted = sqlCommand.ExecuteNonQuery();

                    int nFirstRow = 0;
                    // Only an exact 0 leads to the first-row lookup, whose subclass result
                    // replaces the count and is logged as the first row. A negative count skips
                    // the lookup and, when rows were sent, reaches the DataException below.
                    if (nRowsInserted == 0)
                    {
                        nRowsInserted = CheckFirstRowInserted(sConnectionString);
                        nFirstRow = nRowsInserted;
                    }

                    // Notifciation
                    pelvavioTrace.DebugTrace(string.Format("{0} rows inserted via {1}, num rows in insertion attempt {2}, first row {3}", nRowsInserted, m_sCommandName, m_dataTable.Rows.Count, nFirstRow));

                    // This should not be possible
                    if ((m_dataTable.Rows.Count > 0) && (nRowsInserted <= 0))
                        throw (new DataException("No rows inserted"));

                    // Disposed only after the checks pass; on an exception the table is left as is
                    // and control goes to the catch.
                    m_dataTable.Dispose();
                    }
                }
                catch (Exception e)
                {
                    // Logs the exception through the trace before rethrowing it to the caller.
                    pelvavioTrace.TraceException(e); throw e;
                }
            }
        }
    }
}
