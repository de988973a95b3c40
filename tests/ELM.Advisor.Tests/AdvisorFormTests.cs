using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ELM.AdvisorClient;
using ELM.AdvisorLibrary;
using Microsoft.Win32;
using Xunit;

namespace ELM.Advisor.Tests
{
	/// <summary>
	/// The advisor's jobs run through its main form and its handlers, as the program joins them,
	/// with the stand-in ELM server of this machine. Each test has its own data folder and drop folder.
	/// </summary>
	public class AdvisorFormTests : IDisposable
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
		private readonly string m_sRoot = Path.Combine(Path.GetTempPath(), "elm-advisor-" + Guid.NewGuid().ToString("N"));
		private readonly string m_sDropFolder;
		private readonly bool m_bHadSettings;

		public AdvisorFormTests()
		{
			m_sDropFolder = Path.Combine(m_sRoot, "drop");
			Directory.CreateDirectory(m_sDropFolder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_sRoot, "config"));
			Environment.SetEnvironmentVariable("ELM_NOTIFICATIONS", m_sDropFolder);
			m_bHadSettings = Registry.CurrentUser.OpenSubKey(AppSettings.RegistryKey) != null;
		}

		public void Dispose()
		{
			Globals.StopTracing();
			if (!m_bHadSettings && Registry.CurrentUser.OpenSubKey(AppSettings.RegistryKey) != null)
				Registry.CurrentUser.DeleteSubKeyTree(AppSettings.RegistryKey);
			Directory.Delete(m_sRoot, true);
		}

		private static T Get<T>(object o, string sField)
		{
			return (T)o.GetType().GetField(sField, Any).GetValue(o);
		}

		private static void Set(object o, string sField, object value)
		{
			o.GetType().GetField(sField, Any).SetValue(o, value);
		}

		private static object Call(object o, string sMethod, params object[] args)
		{
			foreach (MethodInfo method in o.GetType().GetMethods(Any))
			{
				if (method.Name == sMethod && method.GetParameters().Length == args.Length)
					return method.Invoke(o, args);
			}
			throw new MissingMethodException(sMethod);
		}

		private static void Click(object o, string sHandler)
		{
			Call(o, sHandler, null, EventArgs.Empty);
		}

		/// <summary>
		/// Saves the given servers with a popup response for every event type, as a first run leaves
		/// them, and starts a new form on that data.
		/// </summary>
		private static ELMAdvisorForm LoadedForm(params string[] asServers)
		{
			SaveFirstRun(asServers);
			ELMAdvisorForm form = new ELMAdvisorForm(true);
			Call(form, "LoadData");
			return form;
		}

		private static void SaveFirstRun(string[] asServers)
		{
			ELMAdvisorForm first = new ELMAdvisorForm(true);
			ServersCollection servers = new ServersCollection();
			foreach (string sServer in asServers)
				servers.Add(new Server(sServer));
			ResponseCollection responses = new ResponseCollection();
			foreach (EventLogEntryType eventType in Enum.GetValues(typeof(EventLogEntryType)))
				responses.Add(eventType, ResponseType.PopupWindow);
			Set(first, "m_servers", servers);
			Set(first, "m_responses", responses);
			Call(first, "SaveData");
			first.Dispose();
		}

		/// <summary>Runs the action once the modal dialog the form opens is up, then closes it with OK.</summary>
		private static void WhenDialogShows(Func<Form> dialog, Action<Form> action)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 200;
			timer.Tick += delegate
			{
				Form form = dialog();
				if (form == null || !form.Visible)
					return;
				timer.Stop();
				action(form);
				form.DialogResult = DialogResult.OK;
			};
			timer.Start();
		}

		private static NotificationData.DesktopNotificationsDataTable Notifications(ELMAdvisorForm form)
		{
			return Get<NotificationData>(form, "m_notificationDataSet").DesktopNotifications;
		}

		private static DesktopNotification Notification(string sServer, string sType, string sMessage)
		{
			PELVAVIOEvent pelvavioEvent = new PELVAVIOEvent();
			pelvavioEvent.SerializeFromEventDataString(string.Join(((char)3).ToString(), new string[] {
				sType, "46000.5", "Src", "Cat", "7", "user", "machine", "1", sMessage }));
			return new DesktopNotification(pelvavioEvent, sMessage, sServer);
		}

		private static Icon TrayIcon(ELMAdvisorForm form)
		{
			return Get<NotifyIcon>(form, "m_notifyIcon").Icon;
		}

		private static Icon IconFor(ELMAdvisorForm form, int nState)
		{
			return Get<Icon[]>(form, "m_icons")[nState];
		}

		[Fact]
		public void StartShowsTheTrayIconLoadsTheSavedServersAndOpensTheWindow()
		{
			SaveFirstRun(new string[] { "localhost" });
			using (ELMAdvisorForm form = new ELMAdvisorForm(true))
			{
				form.Show();
				Assert.False(form.Visible);
				Assert.True(Get<NotifyIcon>(form, "m_notifyIcon").Visible);
				Assert.Same(IconFor(form, 1), TrayIcon(form));
				Assert.Equal("LOCALHOST", Get<ServersCollection>(form, "m_servers")[0].Name);
				Assert.IsType<PopupWindow>(Get<ResponseCollection>(form, "m_responses")[EventLogEntryType.Error]);
				ComboBox cboServers = Get<ComboBox>(form, "cboServers");
				Assert.Equal(new object[] { "All Servers", "LOCALHOST" }, new System.Collections.ArrayList(cboServers.Items).ToArray());

				Click(form, "mnuOpen_Click");
				Assert.True(form.Visible);
				Assert.Equal(FormWindowState.Normal, form.WindowState);
			}
		}

		[Fact]
		public void OptionsChangeServersResponsesAndSettingsAndAllComeBackAtTheNextStart()
		{
			using (ELMAdvisorForm form = LoadedForm("srv1"))
			{
				Call(form, "SaveSettings");
				WhenDialogShows(() => Get<frmOptions>(form, "m_frmOptions"), delegate(Form dialog)
				{
					Get<TextBox>(dialog, "txtServer").Text = "localhost";
					Click(dialog, "btnAdd_Click");
					Get<ListBox>(dialog, "lstServers").SelectedIndex = 0;
					Click(dialog, "btnRemove_Click");
					Get<ComboBox>(dialog, "cboEventType").SelectedIndex = 2;
					Get<ComboBox>(dialog, "cboResponseType").SelectedIndex = (int)ResponseType.Beep;
					Get<NumericUpDown>(dialog, "nudMaxMessages").Value = 5;
					Get<TextBox>(dialog, "txtConsoleFile").Text = "/opt/elm/ELM.msc";
					Get<CheckBox>(dialog, "chkLaunchOnStartup").Checked = false;
				});
				Click(form, "mnuOptions_Click");

				ServersCollection servers = Get<ServersCollection>(form, "m_servers");
				Assert.Equal(1, servers.Count);
				Assert.Equal("LOCALHOST", servers[0].Name);
				Assert.IsType<BeepResponse>(Get<ResponseCollection>(form, "m_responses")[EventLogEntryType.Error]);
				Assert.IsType<PopupWindow>(Get<ResponseCollection>(form, "m_responses")[EventLogEntryType.Warning]);
				Click(form, "m_menuItemSave_Click");
			}

			using (ELMAdvisorForm form = new ELMAdvisorForm(true))
			{
				Call(form, "LoadSettings");
				Call(form, "LoadData");
				Assert.Equal("LOCALHOST", Get<ServersCollection>(form, "m_servers")[0].Name);
				Assert.IsType<BeepResponse>(Get<ResponseCollection>(form, "m_responses")[EventLogEntryType.Error]);
				Assert.Equal(5, Get<int>(form, "m_nMaxNumMessages"));
				Assert.Equal("/opt/elm/ELM.msc", Get<string>(form, "m_sConsolePath"));
				Assert.Equal("False", Registry.CurrentUser.OpenSubKey(AppSettings.RegistryKey).GetValue("LaunchOnStartup").ToString());
			}
		}

		[Fact]
		public void ConnectedServersNotificationsAppearUnreadWithTheirIconsAndResponses()
		{
			using (ELMAdvisorForm form = LoadedForm("localhost"))
			{
				Get<ServersCollection>(form, "m_servers")[0].Connect(true);
				File.WriteAllText(Path.Combine(m_sDropFolder, "1.txt"),
					"Error|MyApp|Disk|1001|alice|WS1|Disk C is almost full\nWarning|Svc|General|2002|bob|WS2|Service slow\n");
				for (int i = 0; i < 50 && Notifications(form).Rows.Count < 2; i++)
				{
					Thread.Sleep(100);
					Call(form, "OnTickTimer", null, EventArgs.Empty);
				}

				NotificationData.DesktopNotificationsDataTable rows = Notifications(form);
				Assert.Equal(2, rows.Rows.Count);
				NotificationData.DesktopNotificationsRow row = (NotificationData.DesktopNotificationsRow)rows.Rows[0];
				Assert.Equal("Disk C is almost full", row.Message);
				Assert.Equal("LOCALHOST", row.ServerName);
				Assert.Equal("Error", row.EventTypeDescription);
				Assert.False(row.IsRead);
				Assert.True((bool)Call(form, "GetFontBoldForNotificationRow", 0));
				Assert.Equal(2, Call(form, "GetImageIndexForNotificationRow", 0));
				Assert.Equal(1, Call(form, "GetImageIndexForNotificationRow", 1));
				Assert.Equal(2, Get<int>(form, "m_nUnreadCount"));
				Assert.Same(IconFor(form, 2), TrayIcon(form));
			}
		}

		[Fact]
		public void UnreachableServerShowsTheErrorIconAndItsConnectionHistory()
		{
			using (ELMAdvisorForm form = LoadedForm("nosuchhost.invalid"))
			{
				Assert.ThrowsAny<Exception>(() => Get<ServersCollection>(form, "m_servers")[0].Connect(true));
				// An earlier, other error of the same server was shown: this one is shown too.
				Set(form, "m_sLastErrorServer", Get<ServersCollection>(form, "m_servers")[0].Name);
				Set(form, "m_sLastErrorMessage", "an earlier error");
				Call(form, "UpdateIcon");
				Assert.Same(IconFor(form, 3), TrayIcon(form));
				Assert.NotEqual("an earlier error", Get<string>(form, "m_sLastErrorMessage"));

				Click(form, "mnuViewConnectHistory_Click");
				NotificationData.ConnectEventsDataTable history = Get<NotificationData>(form, "m_notificationDataSet").ConnectEvents;
				Assert.Equal(1, history.Rows.Count);
				Assert.Equal("Failure", ((NotificationData.ConnectEventsRow)history.Rows[0]).EventTypeDescription);
				Assert.Equal(1, Call(form, "GetImageIndexForConnectionRow", 0));
			}
		}

		[Fact]
		public void NotificationsAreMarkedReadDeletedFilteredAndShownInProperties()
		{
			using (ELMAdvisorForm form = LoadedForm("srv1", "srv2"))
			{
				Call(form, "AddNotification", Notification("SRV1", "1", "first"));
				Call(form, "AddNotification", Notification("SRV2", "2", "second"));
				Click(form, "mnuMarkAllRead_Click");
				Assert.Equal(0, Get<int>(form, "m_nUnreadCount"));
				Call(form, "AddNotification", Notification("SRV2", "4", "third"));

				Click(form, "mnuDeleteAllRead_Click");
				Assert.Equal(1, Notifications(form).Rows.Count);
				Assert.Equal("third", ((NotificationData.DesktopNotificationsRow)Notifications(form).Rows[0]).Message);

				Call(form, "AddNotification", Notification("SRV1", "1", "fourth"));
				Get<AdvisorDataGrid>(form, "m_advisorDataGrid").SelectItem(0);
				string sShown = null;
				WhenDialogShows(() => FindOpenForm(typeof(frmNotificationProperties)), delegate(Form dialog)
				{
					sShown = Get<TextBox[]>(dialog, "m_textBoxes")[8].Text;
				});
				Click(form, "dataGrid_DoubleClick");
				Assert.Equal("third", sShown);
				Assert.True(((NotificationData.DesktopNotificationsRow)Notifications(form).Rows[0]).IsRead);

				ComboBox cboServers = Get<ComboBox>(form, "cboServers");
				cboServers.SelectedIndex = cboServers.FindStringExact("SRV1");
				Assert.Equal(1, Get<System.Data.DataView>(form, "m_dataViewNotifications").Count);
				Click(form, "menuItemDeleteAll_Click");
				cboServers.SelectedIndex = 0;
				Assert.Equal(1, Notifications(form).Rows.Count);
				Assert.Equal("third", ((NotificationData.DesktopNotificationsRow)Notifications(form).Rows[0]).Message);
			}
		}

		[Fact]
		public void AllServersShowsEveryRowAndDeleteAllUnderAFilterKeepsTheOtherServersUnreadCount()
		{
			using (ELMAdvisorForm form = LoadedForm("srv1", "accounts"))
			{
				Call(form, "AddNotification", Notification("SRV1", "1", "first"));
				Call(form, "AddNotification", Notification("ACCOUNTS", "2", "second"));
				ComboBox cboServers = Get<ComboBox>(form, "cboServers");
				System.Data.DataView view = Get<System.Data.DataView>(form, "m_dataViewNotifications");
				cboServers.SelectedIndex = cboServers.FindStringExact("ACCOUNTS");
				Assert.Equal(1, view.Count);
				cboServers.SelectedIndex = cboServers.FindStringExact("All Servers");
				Assert.Equal(2, view.Count);

				cboServers.SelectedIndex = cboServers.FindStringExact("SRV1");
				Click(form, "menuItemDeleteAll_Click");
				Assert.Equal(1, Notifications(form).Rows.Count);
				Assert.Equal(1, Get<int>(form, "m_nUnreadCount"));
			}
		}

		private static Form FindOpenForm(Type type)
		{
			foreach (Form form in Application.OpenForms)
			{
				if (form.GetType() == type)
					return form;
			}
			return null;
		}

		[Fact]
		public void TrayExitDisconnectsAndSavesTheNotifications()
		{
			Server server;
			SaveFirstRun(new string[] { "localhost" });
			using (ELMAdvisorForm form = new ELMAdvisorForm(true))
			{
				form.Show();
				server = Get<ServersCollection>(form, "m_servers")[0];
				server.Connect(true);
				Call(form, "AddNotification", Notification("LOCALHOST", "1", "kept"));
				Click(form, "mnuExit_Click");
				Assert.False(server.IsConnected);
			}

			using (ELMAdvisorForm form = new ELMAdvisorForm(true))
			{
				Call(form, "LoadData");
				Assert.Equal("kept", ((NotificationData.DesktopNotificationsRow)Notifications(form).Rows[0]).Message);
				Assert.Equal(1, Get<int>(form, "m_nUnreadCount"));
			}
		}

		[Fact]
		public void MaximumNumberOfMessagesDropsTheOldestAndNoServersShowTheDisabledIcon()
		{
			using (ELMAdvisorForm form = LoadedForm("srv1"))
			{
				Set(form, "m_nMaxNumMessages", 2);
				Call(form, "AddNotification", Notification("SRV1", "1", "one"));
				Call(form, "AddNotification", Notification("SRV1", "1", "two"));
				Call(form, "AddNotification", Notification("SRV1", "1", "three"));
				Assert.Equal(2, Notifications(form).Rows.Count);
				Assert.Equal("two", ((NotificationData.DesktopNotificationsRow)Notifications(form).Rows[0]).Message);
				Assert.Equal(2, Get<int>(form, "m_nUnreadCount"));

				Set(form, "m_servers", new ServersCollection());
				Call(form, "UpdateIcon");
				Assert.Same(IconFor(form, 0), TrayIcon(form));
			}
		}

		/// <summary>A delayed response that records itself and can hold its worker until released.</summary>
		private class HeldResponse : Response
		{
			public readonly ManualResetEvent Started = new ManualResetEvent(false);
			public readonly ManualResetEvent Done = new ManualResetEvent(false);
			public ManualResetEvent Release;

			public HeldResponse(ResponseType responseType) : base(responseType, false) {}

			public override void DoResponse(DesktopNotification desktopNotification)
			{
				Started.Set();
				if (Release != null)
					Release.WaitOne(5000);
				Done.Set();
			}

			public override Response Copy() { return new HeldResponse(ResponseType); }

			public override void Dump() {}
		}

		[Fact]
		public void DelayedResponsesQueuedWhileOneRunsAreAllServed()
		{
			HeldResponse beep = new HeldResponse(ResponseType.Beep);
			HeldResponse sound = new HeldResponse(ResponseType.SoundFile);
			beep.Release = new ManualResetEvent(false);
			beep.QueueResponse(null);
			Assert.True(beep.Started.WaitOne(5000));
			sound.QueueResponse(null);
			beep.Release.Set();
			Assert.True(beep.Done.WaitOne(5000));
			Assert.True(sound.Done.WaitOne(5000));
		}

		[Fact]
		public void RowsAddedToAnotherViewLeaveTheShownViewsSelection()
		{
			System.Data.DataTable notifications = new System.Data.DataTable();
			notifications.Columns.Add("Message");
			notifications.Rows.Add("b");
			System.Data.DataView notificationsView = new System.Data.DataView(notifications, "", "Message", System.Data.DataViewRowState.CurrentRows);
			System.Data.DataTable connectEvents = new System.Data.DataTable();
			connectEvents.Columns.Add("ServerName");
			connectEvents.Rows.Add("one");
			connectEvents.Rows.Add("two");
			System.Data.DataView connectEventsView = new System.Data.DataView(connectEvents);

			using (Form form = new Form())
			{
				AdvisorDataGrid grid = new AdvisorDataGrid();
				form.Controls.Add(grid);
				form.Show();
				grid.SetDataView("Notifications", notificationsView);
				grid.SetDataView("ConnectEvents", connectEventsView);
				grid.SelectItem(0);

				notifications.Rows.Add("a");
				Assert.Equal(new object[] { 0 }, grid.m_arrayListSelectedIndicies.ToArray());
			}
		}
	}
}
