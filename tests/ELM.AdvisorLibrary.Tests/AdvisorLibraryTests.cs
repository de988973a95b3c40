using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using ELM.AdvisorLibrary;
using Xunit;

namespace ELM.AdvisorLibrary.Tests
{
	public class AdvisorLibraryTests : IDisposable
	{
		private readonly string m_sDropFolder = Path.Combine(Path.GetTempPath(), "elm-advisor-lib-" + Guid.NewGuid().ToString("N"));

		public AdvisorLibraryTests()
		{
			Directory.CreateDirectory(m_sDropFolder);
			Environment.SetEnvironmentVariable("ELM_NOTIFICATIONS", m_sDropFolder);
		}

		public void Dispose()
		{
			Globals.StopTracing();
			Directory.Delete(m_sDropFolder, true);
		}

		private static Queue WaitForNotifications(Server server)
		{
			for (int i = 0; i < 50; i++)
			{
				Queue queue = server.QueuedDesktopNotifications;
				if (queue.Count > 0)
					return queue;
				Thread.Sleep(100);
			}
			return new Queue();
		}

		[Fact]
		public void ConnectReceivesTheServersNotificationsAndDisconnects()
		{
			Server server = new Server("localhost");
			server.Connect(true);
			Assert.Equal(ServerState.Connected, server.State);
			Assert.True(server.IsConnected);

			File.WriteAllText(Path.Combine(m_sDropFolder, "1.txt"), "Error|MyApp|Disk|1001|alice|WS1|Disk C is almost full\n");
			Queue queue = WaitForNotifications(server);

			Assert.Equal(1, queue.Count);
			DesktopNotification notification = (DesktopNotification)queue.Dequeue();
			Assert.Equal("LOCALHOST", notification.Server);
			Assert.Equal("Disk C is almost full", notification.Message);
			Assert.Equal(EventLogEntryType.Error, notification.Event.EventLogType);
			Assert.Equal(1001, notification.Event.EventID);
			Assert.Equal("MyApp", notification.Event.Source);
			Assert.Equal("alice", notification.Event.UserName);
			Assert.Equal("WS1", notification.Event.MachineName);

			server.Disconnect();
			Assert.Equal(ServerState.Disconnected, server.State);
			Assert.False(server.IsConnected);
			Assert.Equal(ConnectEventType.Success, server.ConnectEvents.GetLastEvent().EventType);
			Assert.Null(server.ConnectEvents.GetLastError());
		}

		[Fact]
		public void UnreachableServerKeepsItsErrorStateAndOneEventPerRepeatedFailure()
		{
			Server server = new Server("nosuchhost.invalid");
			Assert.ThrowsAny<Exception>(() => server.Connect(true));
			Assert.ThrowsAny<Exception>(() => server.Connect(true));

			Assert.Equal(ServerState.Error, server.State);
			Assert.Equal(1, server.ConnectEvents.Count);
			ConnectEvent lastError = server.ConnectEvents.GetLastError();
			Assert.Equal(ConnectEventType.Failure, lastError.EventType);
			Assert.StartsWith("Exception unable to connect to the server.", lastError.Message);
		}

		[Fact]
		public void SavedServersComeBackWithNameAndHistoryButDisconnected()
		{
			Server failed = new Server("nosuchhost.invalid");
			Assert.ThrowsAny<Exception>(() => failed.Connect(true));
			ServersCollection servers = new ServersCollection();
			servers.Add(failed);
			servers.Add(new Server("localhost"));
			servers.Add(new Server("LocalHost"));

			MemoryStream stream = new MemoryStream();
			new BinaryFormatter().Serialize(stream, servers);
			stream.Position = 0;
			ServersCollection loaded = (ServersCollection)new BinaryFormatter().Deserialize(stream);

			Assert.Equal(2, loaded.Count);
			Assert.Equal("NOSUCHHOST.INVALID", loaded[0].Name);
			Assert.Equal(ServerState.Disconnected, loaded[0].State);
			Assert.Equal(ConnectEventType.Failure, loaded[0].ConnectEvents.GetLastError().EventType);
			Assert.True(loaded.Contains(new Server("Localhost")));
			Assert.Throws<ApplicationException>(() => new Server(""));
		}

		[Fact]
		public void AdviseSinkParsesTheWireFormatAndHandsOnTenAtATime()
		{
			ELMAdvisorAdviseSink sink = new ELMAdvisorAdviseSink("SRV");
			sink.SendDesktopNotification("x", "ignored");
			string[] types = { "1", "2", "8", "16", "4" };
			for (int i = 0; i < 12; i++)
			{
				string sData = string.Join(((char)3).ToString(), new string[] {
					types[i % 5], "46000.5", "Src", "Cat", i.ToString(), "user", "machine", i == 0 ? "0" : "1", "message " + i });
				sink.SendDesktopNotification(sData, "message " + i);
			}

			Queue first = sink.QueuedDesktopNotifications;
			Assert.Equal(10, first.Count);
			Assert.Equal(2, sink.QueuedDesktopNotifications.Count);

			EventLogEntryType[] expected = { EventLogEntryType.Error, EventLogEntryType.Warning, EventLogEntryType.SuccessAudit,
				EventLogEntryType.FailureAudit, EventLogEntryType.Information };
			for (int i = 0; i < 5; i++)
			{
				PELVAVIOEvent pelvavioEvent = ((DesktopNotification)first.Dequeue()).Event;
				Assert.Equal(expected[i], pelvavioEvent.EventLogType);
				Assert.Equal(i, pelvavioEvent.EventID);
				Assert.Equal(i != 0, pelvavioEvent.IsAlert);
				Assert.Equal(DateTime.FromOADate(46000.5), pelvavioEvent.TimeWritten);
			}
		}
	}
}
