/*
 * Collects event records that arrive through a COM interface into a fixed 14-column DataTable and
 * bulk-inserts them through the base class's table-valued stored procedure call. Callers must call
 * Initialize first, which defines the columns and names the procedure and parameter, then AddRow
 * once per event, then InsertTable. When the procedure reports no affected rows,
 * CheckFirstRowInserted looks up the first buffered event in a view to tell whether the batch was
 * stored.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.InteropServices;

namespace CalbeNia.ELM
{
    /// <summary>
    /// Fixed GUID and no generated class interface, so COM clients reach the class through the
    /// interfaces it implements.
    /// </summary>
    [Guid("50BAAE4A-EA22-47A0-8228-83546806DB31")]
    [ClassInterface(ClassInterfaceType.None)] 
    [ComVisible(true)]
    public class EventBatchInsert : CalbeNia.ELM.BatchInsert, TNTRELib.ITNTEventInsert
    {
        #region Public Member Functions
        /// <summary>
        /// Returns 1 when a row matching the first buffered event's TimeGenerated and PELVAVIOIndex
        /// exists in the view, and 0 when none does or the table is empty. Only the first row is
        /// checked, so one match counts for the whole batch.
        /// </summary>
        public override int CheckFirstRowInserted(string sConnectionString)
        {
            int nRowFound = 0;
            using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(this.GetType(), "CheckFirstRowInserted"))
            {
                try
                {
                    // An empty batch has nothing to look up, so it returns 0 with a warning rather
                    // than reading Rows[0].
                    if (m_dataTable.Rows.Count == 0)
                    {
                        pelvavioTrace.WarningTrace("No rows in table insert");
                        return 0;
                    }

                    using (SqlConnection conn = new SqlConnection(sConnectionString))
                    {
                    conn.Open();

                    string sQuery = "Select * from [INTERNAL].[SV_MergeEvents] where TimeGenerated=@p_TimeGenerated and PELVAVIOIndex=@p_PELVAVIOIndex";
                    using (SqlCommand comm = new SqlCommand(sQuery, conn))
                    {
                    // Columns 0 and 1 are read as Int32 and Int64, the types Initialize gives
                    // TimeGenerated and PELVAVIOIndex.
                    comm.Parameters.Add("@p_TimeGenerated", SqlDbType.Int).Value = m_dataTable.Rows[0].Field<int>(0);
                    comm.Parameters.Add("@p_PELVAVIOIndex", SqlDbType.BigInt).Value = m_dataTable.Rows[0].Field<Int64>(1);

                    using (SqlDataReader reader = comm.ExecuteReader())
                    {
                    // Only the presence of a match matters; no row contents are read.
                    if (reader.HasRows)
                        nRowFound = 1;

                    reader.Close();
                    }
                    }
                    }
                }
                catch (Exception e)
                {
                    pelvavioTrace.TraceException(e); throw e;
                }

            }
            return nRowFound;
        }

        /// <summary>
        /// Writes the struct's fields by column index 0 to 13, so the order here must match the
        /// column order in Initialize. Before Initialize the table has no columns and this indexing
        /// fails.
        /// </summary>
        public void AddRow(TNTRELib.EventRowData eventRowData)
        {
            DataRow dataRow = m_dataTable.NewRow();
            dataRow[0] = eventRowData.nTimeGenerated;
            dataRow[1] = eventRowData.nIndex;
            dataRow[2] = eventRowData.nTimeReceivedOffset;
            dataRow[3] = eventRowData.byteTimeZoneDim;
            dataRow[4] = eventRowData.nComputerDim;
            dataRow[5] = eventRowData.nSourceDim;
            dataRow[6] = eventRowData.nEventId;
            dataRow[7] = eventRowData.charType;
            dataRow[8] = eventRowData.nLogDim;
            dataRow[9] = eventRowData.nCategoryDim;
            dataRow[10] = eventRowData.nUserDim;
            dataRow[11] = eventRowData.nMessageDim;
            dataRow[12] = eventRowData.byteServerDim;
            dataRow[13] = eventRowData.bstrParameters;

            m_dataTable.Rows.Add(dataRow);
        }

        public void Initialize()
        {
            // Column order matters because AddRow fills columns by index and CheckFirstRowInserted
            // reads columns 0 and 1 by index. A second Initialize call adds the same names again,
            // which DataColumnCollection rejects with DuplicateNameException.
            m_dataTable.Columns.Add("TimeGenerated", typeof(Int32));
            m_dataTable.Columns.Add("PELVAVIOIndex", typeof(Int64));
            m_dataTable.Columns.Add("TimeReceivedOffset", typeof(Int32));
            m_dataTable.Columns.Add("TimeZoneID", typeof(byte));
            m_dataTable.Columns.Add("ComputerID", typeof(Int32));
            m_dataTable.Columns.Add("SourceID", typeof(Int32));
            m_dataTable.Columns.Add("EventID", typeof(Int32));
            m_dataTable.Columns.Add("EventType", typeof(char));
            m_dataTable.Columns.Add("LogID", typeof(Int32));
            m_dataTable.Columns.Add("CategoryID", typeof(Int32));
            m_dataTable.Columns.Add("UserNameID", typeof(Int32));
            m_dataTable.Columns.Add("FormatID", typeof(Int32));
            m_dataTable.Columns.Add("ELMServerID", typeof(byte));
            m_dataTable.Columns.Add("Parameter", typeof(string));

            // Names the procedure and the table-valued parameter that the base InsertTable uses.
            m_sCommandName = "INTERNAL.PR_InsertIntoView";
            m_sParameterName = "@p_SourceEvents";
        }
        #endregion

        /// <summary>
        /// Delegates unchanged to the base insert.
        /// </summary>
        public override void InsertTable(string sConnectionString, int nTempTable)
        {
            base.InsertTable(sConnectionString, nTempTable);
        }
    }
}
