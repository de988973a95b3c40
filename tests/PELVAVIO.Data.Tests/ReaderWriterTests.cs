using System;
using System.Data;
using System.IO;
using PELVAVIO.Data.Converters;
using PELVAVIO.Data.Formatters;
using PELVAVIO.Data.Readers;
using PELVAVIO.Data.Writers;
using Xunit;

namespace PELVAVIO.Data.Tests
{
    public class ReaderWriterTests
    {
        static string TempFile(string extension)
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
        }

        static Ref Report()
        {
            DataTable table = new DataTable("Events");
            table.Columns.Add("Computer", typeof(string));
            table.Columns.Add("EventID", typeof(int));
            table.Rows.Add("web01", 4625);
            DataContainer container = (DataContainer)DataManager.Execute(new DataConverterDataTable(table)).Content;
            Ref report = new Ref("Report");
            report.Items.AddItem(XtmlKeys.Title, "Failed logons");
            report.Nodes.AddItem((IRef)container.Content);
            return report;
        }

        [Fact]
        public void WriterXml_WritesAFileThatReaderXmlReadsBack()
        {
            string path = TempFile(".xml");
            try
            {
                Assert.True(DataManager.Execute(new DataWriterXml(path, Report())).IsOK);
                Assert.StartsWith("<?xml version='1.0' encoding='UTF-8'?>", File.ReadAllText(path));

                Result result = DataManager.Execute(new DataReaderXml(path));
                DataContainer container = (DataContainer)result.Content;
                Assert.Equal(path, container.Items.GetItemContent(XtmlKeys.Path));
                Ref report = (Ref)container.Content;
                Assert.Equal("Report", report.Key);
                Assert.Equal("Failed logons", report.Items.GetItemContent(XtmlKeys.Title));
                IRef rows = report.Nodes.FindByKey(XtmlKeys.Table).Nodes.FindByKey(XtmlKeys.Rows);
                Assert.Equal("4625", rows.Nodes[1].Nodes[1].Items.GetItemContent(XtmlKeys.Content));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReaderXml_MissingFile()
        {
            Assert.Equal(Result.Values.FILE_NOT_FOUND, DataManager.Execute(new DataReaderXml(TempFile(".xml"))).Value);
        }

        [Fact]
        public void WriterCsv_WritesEachTable()
        {
            string path = TempFile(".csv");
            try
            {
                Assert.True(DataManager.Execute(new DataWriterCsv(path, Report())).IsOK);
                Assert.Equal(new[] { ":Name", "\"Events\"", ":Computer,EventID", "\"web01\",4625", " " }, File.ReadAllLines(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        // The database form keeps a row's columns as items named by their hex escaped
        // column names; the row with ROW_INDEX 0 names the columns' types.
        static DataContainer DatabaseForm()
        {
            Ref dataSet = new Ref(XtmlKeys.DATA_SET);
            Ref header = new Ref(XtmlKeys.DATA);
            header.Items.AddItem(XtmlKeys.ROW_INDEX, "0");
            header.Items.AddItem("Event_x0020_ID", "System.Int32");
            dataSet.Nodes.AddItem(header);
            Ref row = new Ref(XtmlKeys.DATA);
            row.Items.AddItem(XtmlKeys.ROW_INDEX, "1");
            row.Items.AddItem("Event_x0020_ID", "4625");
            dataSet.Nodes.AddItem(row);
            Ref table = new Ref(XtmlKeys.Table);
            table.Nodes.AddItem(dataSet);
            Ref root = new Ref("ScheduleResult");
            root.Nodes.AddItem(table);
            return new DataContainer("DataContainer", root);
        }

        [Fact]
        public void FormatterDatabase_FromDatabaseAndBack()
        {
            Result result = DataManager.Execute(new DataFormatterDatabase(DatabaseForm(), "from-database"));
            DataContainer nested = (DataContainer)result.Content;
            Ref dataSet = ((Ref)nested.Content).Nodes.FindByKey(XtmlKeys.Table).Nodes.FindByKey(XtmlKeys.DATA_SET);
            Ref header = dataSet.Nodes.FindByKeyPropertyValue(XtmlKeys.DATA, XtmlKeys.ROW_INDEX, 0);
            Assert.Equal("Event_x0020_ID", header.Nodes[0].Items.GetItemContent(XtmlKeys.Column));
            Assert.Equal("System.Int32", header.Nodes[0].Items.GetItemContent(XtmlKeys.DATA_TYPE));
            Ref row = dataSet.Nodes.FindByKeyPropertyValue(XtmlKeys.DATA, XtmlKeys.ROW_INDEX, 1);
            Assert.Equal("4625", row.Nodes[0].Items.GetItemContent(XtmlKeys.Column));

            result = DataManager.Execute(new DataFormatterDatabase(nested, "to-database"));
            Ref flat = ((Ref)((DataContainer)result.Content).Content).Nodes.FindByKey(XtmlKeys.Table).Nodes.FindByKey(XtmlKeys.DATA_SET);
            Assert.Equal("4625", flat.Nodes[1].Items.GetItemContent("Event_x0020_ID"));
            Assert.False(flat.Nodes[1].HasNodes);
        }

        [Fact]
        public void FormatterDatabase_WithoutContainer()
        {
            Result result = DataManager.Execute(new DataFormatterDatabase("not a container", "to-database"));
            Assert.Equal(Result.Values.NOT_FOUND, result.Value);
            Assert.Equal(Result.Values.ParamIsNullOrEmpty, DataManager.Execute(new DataFormatterDatabase(DatabaseForm(), null)).Value);
        }
    }
}
