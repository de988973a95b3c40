using System;
using System.Data;
using PELVAVIO.Data.Converters;
using Xunit;

namespace PELVAVIO.Data.Tests
{
    public class ConverterTests
    {
        const string RowSet = "<TNTROWSET><TNTROW Error=\"none\" Computer=\"web01\"/><TNTROW Computer=\"db01\">busy</TNTROW></TNTROWSET>";

        [Fact]
        public void XmlString_ToContainerAndBack()
        {
            Result result = DataManager.Execute(new DataConverterXmlString(RowSet));
            DataContainer container = (DataContainer)result.Content;
            IRef rowSet = (IRef)container.Content;
            Assert.Equal("TNTROWSET", rowSet.Key);
            Assert.Equal(2, rowSet.Nodes.Count);
            Assert.Equal("none", rowSet.Nodes[0].Items.GetItemContent(XtmlKeys.Error));
            Assert.Equal("web01", rowSet.Nodes[0].Items.GetItemContent("Computer"));
            Assert.Equal("busy", rowSet.Nodes[1].Content);

            string xml = (string)DataManager.Execute(new DataConverterXmlString(container)).Content;
            IRef again = (IRef)((DataContainer)DataManager.Execute(new DataConverterXmlString(xml)).Content).Content;
            Assert.Equal("db01", again.Nodes[1].Items.GetItemContent("Computer"));
            Assert.Equal("busy", again.Nodes[1].Content);
        }

        [Fact]
        public void XmlString_WritesTheDeclarationOfItsUtf()
        {
            DataContainer container = (DataContainer)DataManager.Execute(new DataConverterXmlString(RowSet)).Content;
            string xml = (string)DataManager.Execute(new DataConverterXmlString(container, XtmlUtf.UTF16)).Content;
            Assert.StartsWith("<?xml version='1.0' encoding='UTF-16'?>", xml);
        }

        [Fact]
        public void Execute_RefusesWhatTheConverterCannotTake()
        {
            Assert.Equal(Result.Values.ParamIsNullOrEmpty, DataManager.Execute(null).Value);
            Result wrongType = DataManager.Execute(new DataConverterXmlString(42));
            Assert.Equal(Result.Values.InvalidType, wrongType.Value);
            Assert.Null(wrongType.Content);
            Assert.Equal(Result.Values.NoContent, DataManager.Execute(new DataConverterXmlString(new DataContainer("empty"))).Value);
        }

        static DataTable Events()
        {
            DataTable table = new DataTable("Events");
            table.Columns.Add("Computer", typeof(string));
            table.Columns.Add("EventID", typeof(int));
            table.Rows.Add("web01", 4625);
            table.Rows.Add("db01", 7036);
            return table;
        }

        [Fact]
        public void DataTable_ToContainerAndBack()
        {
            DataContainer container = (DataContainer)DataManager.Execute(new DataConverterDataTable(Events())).Content;
            Result result = DataManager.Execute(new DataConverterDataTable(container));
            DataTable table = (DataTable)result.Content;
            Assert.Equal("Events", table.TableName);
            Assert.Equal(typeof(int), table.Columns["EventID"].DataType);
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal("db01", table.Rows[1]["Computer"]);
            Assert.Equal(7036, table.Rows[1]["EventID"]);
        }

        [Fact]
        public void DataTable_FromXmlTextConvertsTheCells()
        {
            DataContainer container = (DataContainer)DataManager.Execute(new DataConverterDataTable(Events())).Content;
            string xml = (string)DataManager.Execute(new DataConverterXmlString(container)).Content;
            DataContainer read = (DataContainer)DataManager.Execute(new DataConverterXmlString(xml)).Content;
            DataTable table = (DataTable)DataManager.Execute(new DataConverterDataTable(read)).Content;
            Assert.Equal(4625, table.Rows[0]["EventID"]);
        }

        [Fact]
        public void DataTable_WithoutRowsHasNoTypeRow()
        {
            DataTable empty = Events();
            empty.Rows.Clear();
            DataContainer container = (DataContainer)DataManager.Execute(new DataConverterDataTable(empty)).Content;
            Result result = DataManager.Execute(new DataConverterDataTable(container));
            Assert.Equal(Result.Values.NotFound, result.Value);
            Assert.Null(result.Content);
        }

        public class Schedule
        {
            public string Name;
            public int Hour;
        }

        [Fact]
        public void Object_ToContainerAndBack()
        {
            Schedule schedule = new Schedule { Name = "nightly", Hour = 2 };
            DataContainer container = (DataContainer)DataManager.Execute(new DataConverterObject<Schedule>(schedule)).Content;
            Assert.Equal("Schedule", ((IRef)container.Content).Key);
            Schedule copy = (Schedule)DataManager.Execute(new DataConverterObject<Schedule>(container)).Content;
            Assert.Equal("nightly", copy.Name);
            Assert.Equal(2, copy.Hour);
        }
    }
}
