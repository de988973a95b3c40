using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using Xunit;

namespace SystemTests
{
    public class TracerTests
    {
        [Fact]
        public void Exception_RaisesAddItemWithMessageAndValue_AndTheItemSerialises()
        {
            TracerItem traced = null;
            TracerEventHandler handler = (s, e) => traced = e.Item;
            Tracer.AddItem += handler;
            try
            {
                Result result = Tracer.Exception("reading the log", new InvalidOperationException("log closed"));
                Assert.Equal(Result.Values.ErrException, result.Value);
                Assert.True(result.NotOK);
            }
            finally
            {
                Tracer.AddItem -= handler;
            }
            Assert.Equal("reading the log", traced.Elements[TracerItem.Keys.Message]);
            Assert.Equal("ErrException", traced.Elements[TracerItem.Keys.ResultValue]);
            Assert.Equal("Exception", traced.Elements[TracerItem.Keys.TracerType]);
            Assert.Equal("log closed", traced.Elements[TracerItem.Keys.ExceptionMessage]);
            Assert.Equal("TracerTests", traced.Elements[TracerItem.Keys.ObjectName]);

            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream stream = new MemoryStream())
            {
                formatter.Serialize(stream, traced);
                stream.Position = 0;
                TracerItem copy = (TracerItem)formatter.Deserialize(stream);
                Assert.Equal("log closed", copy.Elements[TracerItem.Keys.ExceptionMessage]);
            }
        }

        [Fact]
        public void AFailingSubscriber_NeverReachesTheCaller()
        {
            TracerEventHandler handler = (s, e) => { throw new InvalidOperationException("subscriber"); };
            Tracer.AddItem += handler;
            try
            {
                Result result = Tracer.Developer("no table", Result.Values.NotFound);
                Assert.Equal(Result.Values.ErrTracer_Exception, result.Value);
            }
            finally
            {
                Tracer.AddItem -= handler;
            }
        }

        [Fact]
        public void ATraceFromAWorkerThread_WithNoUIObject_ReachesTheSubscribers()
        {
            TracerItem traced = null;
            TracerEventHandler handler = (s, e) => traced = e.Item;
            Tracer.InitializeTracer(null, null);
            Tracer.AddItem += handler;
            try
            {
                Thread worker = new Thread(() => Tracer.Developer("from a worker", Result.Values.NotFound));
                worker.Start();
                worker.Join();
            }
            finally
            {
                Tracer.AddItem -= handler;
                Tracer.UIThreadID = 0;
            }
            Assert.NotNull(traced);
            Assert.Equal("from a worker", traced.Elements[TracerItem.Keys.Message]);
        }

        [Fact]
        public void AddItemToCollection_KeepsOnlyTheNewestItems()
        {
            int max = Tracer.MaxInternalCollectionSize;
            Tracer.TracerItems = null;
            Tracer.MaxInternalCollectionSize = 2;
            try
            {
                for (int i = 0; i < 3; i++)
                    Tracer.AddItemToCollection(new TracerItem("item" + i, null, null, Result.Values.OK, TracerItemTypes.Action));
                Assert.Equal(2, Tracer.TracerItems.Count);
                Assert.Equal("item1", Tracer.TracerItems[0].Elements[TracerItem.Keys.Message]);
            }
            finally
            {
                Tracer.MaxInternalCollectionSize = max;
            }
        }
    }
}
