using System;
using System.Data;
using CalbeNia.ELM;
using TNTRELib;
using Xunit;

namespace CalbeNia.Tests
{
    public class BatchInsertTests
    {
        // Shows the table of rows that InsertTable hands to SQL Server.
        class EventBatch : EventBatchInsert
        {
            public DataTable Table { get { return m_dataTable; } }
        }

        static EventRowData Row(int nTimeGenerated, long nIndex, string sParameters)
        {
            EventRowData row = new EventRowData();
            row.nTimeGenerated = nTimeGenerated;
            row.nIndex = nIndex;
            row.byteTimeZoneDim = 3;
            row.nEventId = 4625;
            row.charType = (sbyte)'W';
            row.byteServerDim = 1;
            row.bstrParameters = sParameters;
            return row;
        }

        [Fact]
        public void InitializeAndAddRow_BuildTheTableOfRows()
        {
            EventBatch batch = new EventBatch();
            batch.Initialize();
            batch.AddRow(Row(1700000000, 5000000000L, "user=alice"));
            batch.AddRow(Row(1700000060, 5000000001L, "user=bob"));

            Assert.Equal(14, batch.Table.Columns.Count);
            Assert.Equal(2, batch.Table.Rows.Count);
            DataRow row = batch.Table.Rows[1];
            Assert.Equal(1700000060, row["TimeGenerated"]);
            Assert.Equal(5000000001L, row["PELVAVIOIndex"]);
            Assert.Equal((byte)3, row["TimeZoneID"]);
            Assert.Equal('W', row["EventType"]);
            Assert.Equal("user=bob", row["Parameter"]);
        }

        [Fact]
        public void CheckFirstRowInserted_WithoutRowsAsksNoServer()
        {
            EventBatchInsert batch = new EventBatchInsert();
            batch.Initialize();
            Assert.Equal(0, batch.CheckFirstRowInserted("no server is asked"));
        }
    }
}
