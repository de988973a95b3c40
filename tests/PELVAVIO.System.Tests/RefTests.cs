using System;
using System.Collections.Generic;
using Xunit;

namespace SystemTests
{
    public class RefTests
    {
        // Collects the key of every Ref it visits; answers NotFound on the key given.
        class KeyCollector : RefOperation
        {
            public List<object> Keys = new List<object>();
            public object StopAt;
            public override Result Execute(IRef oRef)
            {
                Keys.Add(oRef.Key);
                if (StopAt != null && oRef.IsKeyEqual(StopAt))
                    return Result.Return(Result.Values.NotFound);
                return new Result();
            }
        }

        static Ref BuildTable()
        {
            Ref root = new Ref("events");
            root.Items.AddItem(XtmlKeys.Name, "Application");
            Ref rows = new Ref(XtmlKeys.Rows);
            for (int i = 0; i < 3; i++)
            {
                Ref row = new Ref(XtmlKeys.Row);
                row.Items.AddItem(XtmlKeys.Number, i);
                row.Nodes.AddItem(new Ref(XtmlKeys.Column, "cell" + i));
                rows.Nodes.AddItem(row);
            }
            root.Nodes.AddItem(rows);
            return root;
        }

        [Fact]
        public void Tree_FindsByKeyAndPropertyValue_AndOperationVisitsEveryNode()
        {
            Ref root = BuildTable();
            Ref rows = root.Nodes.FindByKey(XtmlKeys.Rows);
            Assert.NotNull(rows);
            Assert.Equal("Application", root[XtmlKeys.Name]);

            Ref second = rows.Nodes.FindByKeyPropertyValue(XtmlKeys.Row, XtmlKeys.Number, 1);
            Assert.Equal("cell1", second.Nodes[0].Content);
            Assert.Null(rows.Nodes.FindByKeyPropertyValue(XtmlKeys.Row, XtmlKeys.Number, 7));
            Assert.Null(rows.Nodes.FindByKeyPropertyValue(XtmlKeys.Column, XtmlKeys.Number, 1));

            KeyCollector op = new KeyCollector();
            Assert.True(root.Nodes.Operation(op).IsOK);
            Assert.Equal(new object[] { XtmlKeys.Rows, XtmlKeys.Row, XtmlKeys.Column, XtmlKeys.Row,
                XtmlKeys.Column, XtmlKeys.Row, XtmlKeys.Column }, op.Keys.ToArray());
        }

        [Fact]
        public void Operation_StopsAtFirstResultNotOK()
        {
            KeyCollector op = new KeyCollector { StopAt = XtmlKeys.Row };
            Result result = BuildTable().Nodes.Operation(op);
            Assert.Equal(Result.Values.NotFound, result.Value);
            Assert.Equal(2, op.Keys.Count);
        }

        [Fact]
        public void Indexer_ReplacesAnExistingItemAndAddsAMissingOne()
        {
            Ref root = BuildTable();
            root[XtmlKeys.Name] = "System";
            root[XtmlKeys.Title] = "Events";
            Assert.Equal(2, root.Items.Count);
            Assert.Equal("System", root.Items.GetItemContent(XtmlKeys.Name));
            Assert.Null(root["missing"]);
        }

        [Fact]
        public void Clone_CopiesTheTreeDeeply()
        {
            Ref root = BuildTable();
            Ref copy = (Ref)root.Clone();
            Ref copyRows = copy.Nodes.FindByKey(XtmlKeys.Rows);
            Assert.NotSame(root.Nodes[0], copyRows);
            copyRows.Nodes[0].Nodes[0].Content = "changed";
            Assert.Equal("cell0", root.Nodes.FindByKey(XtmlKeys.Rows).Nodes[0].Nodes[0].Content);
            Assert.Equal(3, copyRows.Nodes.Count);
        }

        [RefElement]
        public class Agent
        {
            [Ref] public string Name { get; set; }
            [Ref] public List<int> Ports { get; set; }
            public string Hidden { get; set; }
        }

        [Fact]
        public void CloneElement_CopiesRefPropertiesOfARefElement_AndSkipsOtherTypes()
        {
            Agent agent = new Agent { Name = "web01", Ports = new List<int> { 80, 443 }, Hidden = "x" };
            Result result = Ref.CloneElement(agent);
            Ref tree = (Ref)result.Content;
            Assert.Equal("Agent", tree.Items.GetItemContent(XtmlKeys.Type));
            Ref props = tree.Nodes.FindByKey(XtmlKeys.Properties);
            Assert.Equal(2, props.Nodes.Count);
            Ref name = props.Nodes.FindByKeyPropertyValue(XtmlKeys.Property, XtmlKeys.Name, "Name");
            Assert.Equal("web01", name.Items.GetItemContent(XtmlKeys.Value));
            Ref ports = props.Nodes.FindByKeyPropertyValue(XtmlKeys.Property, XtmlKeys.Name, "Ports");
            Assert.Equal(2, ports.Nodes.FindByKey(XtmlKeys.Enumeration).Nodes.Count);

            Result plain = Ref.CloneElement("not an element");
            Assert.Equal(Result.Values.OkNull, plain.Value);
            Assert.Null(plain.Content);
        }

        [RefElement]
        public class Listener
        {
            [Ref] public string Name { get; set; }
            [Ref] internal int Port { get; set; }
        }

        [Fact]
        public void CloneElement_CopiesANonPublicRefProperty()
        {
            Result result = Ref.CloneElement(new Listener { Name = "syslog", Port = 514 });
            Assert.True(result.IsOK);
            Ref props = ((Ref)result.Content).Nodes.FindByKey(XtmlKeys.Properties);
            Ref port = props.Nodes.FindByKeyPropertyValue(XtmlKeys.Property, XtmlKeys.Name, "Port");
            Assert.Equal(514, port.Items.GetItemContent(XtmlKeys.Value));
        }
    }
}
