#define TRACE

using System;
using System.Xml.Serialization;
using System.Threading;
using Microsoft.Win32;
using System.IO;
using System.IO.Compression;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Collections;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.CompilerServices;

using ELM.AdvisorClient.Win32Support;
using ELM.AdvisorLibrary;

using CalbeNia.ELM;

namespace ELM.AdvisorClient
{
	/// <summary>
	/// ELM Advisor GUI form class
	/// </summary>
	public class ELMAdvisorForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Holds the name of the mutex used to signal that an instance of the Advisor is already running
		/// </summary>
		private const string m_csMutexName = "PELVAVIO_Software_ELM_Advisor_Mutex";
		private const string m_sELMAdvisor = "ELM Advisor";
		/// <summary>
		/// Holds a handle to the mutex used to sgnal that an instance is running
		/// </summary>
		private static Mutex s_mutex = null;

		///
		/// Holds the member variable of the applications help file's full path
		///
		private static string s_sHelpFileName = null;

		#region registry member variables

		/// <summary>
		/// Where in the registry we remember if we should launch on windows start
		/// </summary>
		protected static string s_sLaunchOnStartupRegistryKeyName = "LaunchOnStartup";

		#endregion

		/// <summary>
		/// Used to store a reference to the current running instance of this class
		/// </summary>
		private static ELMAdvisorForm s_ELMAdvisorForm = null;

		/// <summary>
		/// Holds a reference to an instance of the Control class.  Used, typically, to
		/// provide a reference to any form that calls Control.Help()
		/// </summary>
		private static System.Windows.Forms.Control s_controlHelp = new System.Windows.Forms.Control();

		/// <summary>
		/// Holds a reference to this instances ELM Advisor Message Window, for the last Advisor Instance that was started
		/// </summary>
		private static IntPtr s_hwndAdvisorMessageWindow = PELVAVIOWin32Support.ZERO_INT_PTR;

		/// <summary>
		/// Holds the process id of the instance of this class
		/// </summary>
		private static int s_nLookForAdvisorProcessId = 0;

		/// <summary>
		/// Icon states
		/// </summary>
		private enum IconState { Disabled = 0, Normal, Received, Error }

		/// <summary>
		/// Current view states
		/// </summary>
		private enum ViewState { Notifications, ConnectHistory }

		/// <summary>
		/// Data grid controls
		/// </summary>
		private DataGridIconTextColumn	dgcType;
		private DataGridColoredTextBoxColumn dgcMessage;
		private NotificationData		m_notificationDataSet;
		private DataGridColoredTextBoxColumn   dgcComputer;
		private DataGridColoredTextBoxColumn	dgcSource;
		private DataGridColoredTextBoxColumn	dgcCategory;
		private DataGridColoredTextBoxColumn	dgcEventID;
		private DataGridColoredTextBoxColumn	dgcUser;
		private DataGridColoredTextBoxColumn	dgcServer;
		private DataGridIconTextColumn	dgcConnectEventType;
		private DataGridColoredTextBoxColumn	dgcConnectServerName;
		private DataGridColoredTextBoxColumn	dgcConnectEventTime;
		private DataGridColoredTextBoxColumn	dgcConnectEventMessage;

		/// <summary>
		/// ImageList to be used to supply icons for the Connect Events grid
		/// </summary>
		private System.Windows.Forms.ImageList imlConnectEvents;
		private System.Windows.Forms.MenuItem mnuView;
		private System.Windows.Forms.MenuItem mnuViewNotifications;
		private System.Windows.Forms.MenuItem mnuViewConnectHistory;
		private System.Windows.Forms.MenuItem mnuViewSep2;
		private System.Windows.Forms.MenuItem mnuViewRefresh;
		private System.Windows.Forms.MenuItem mnuDeleteAllRead;
		private System.Windows.Forms.MenuItem menuItemOptions; 
		private System.Windows.Forms.MenuItem mnuItemOptions;
		private System.Windows.Forms.ToolBarButton btnSeperator2;
		private System.Windows.Forms.MenuItem menuItemDeleteAll;
		private System.Windows.Forms.ToolBarButton btnDeleteAll;
		private System.Windows.Forms.ToolBarButton btnDeleteAllRead;
		/// <summary>
		/// Maximum number of messages to be displayed in the notification grid
		/// A value of zero means this is unlimited.  We save this so that we can remember it
		/// </summary>
		private int m_nMaxNumMessages = 10000;

		/// <summary>
		/// Notification icon
		/// </summary>
		private System.Windows.Forms.NotifyIcon m_notifyIcon;

		/// <summary>
		/// Holds up to 4 possible icons to be displayed in the system tray
		/// </summary>
		private Icon[] m_icons = new Icon[4];

		/// <summary>
		/// Holds where the Main window of this program is displayed.  This is used when we open up a
		/// window with the task bar set to hide, and we want to position windows such as the options window
		/// on top of the main window
		/// </summary>
		private Rectangle m_rectangleWindowPosition = new Rectangle(0, 0, 0, 0);
		private string m_sPosition = "";

		/// <summary>
		/// Holds the path to the msc file to be launched by default
		/// </summary>
		private string m_sConsolePath = "";

		/// <summary>
		/// Current state of our Tray icon.  Can be: normal, received and error
		/// </summary>
		private IconState m_iconState;
		
		/// <summary>
		/// Holds a unique m_NotifyIconID
		/// </summary>
		private uint m_nNotifyIconID = 1;

		/// <summary>
		/// Holds the last error message we showed the user
		/// </summary>
		private string m_sLastErrorMessage = "";

		/// <summary>
		/// Holds the last error server we showed the user
		/// </summary>
		private string m_sLastErrorServer = "";

		/// <summary>
		/// Current view state
		/// </summary>
		private ViewState m_viewState;

		/// <summary>
		/// Current number of unread notifications
		/// </summary>
		private int m_nUnreadCount;

		/// <summary>
		/// Flag whether to auto-launch ELM Advisor on windows start
		/// </summary>
		private bool m_bLaunchOnStartup = true;

		/// <summary>
		/// Flag whether the popup balloon is showing
		/// </summary>
		private bool m_bPopupBalloonShowing;

		/// <summary>
		/// Used to see if the Advisor Message Window is already showing
		/// </summary>
		private AdvisorMessageWindow m_AdvisorMessageWindowBetweenProcesses;

		/// <summary>
		/// Response collection
		/// </summary>
		private ResponseCollection m_responses;

		/// <summary>
		/// Collection of servers to be monitored
		/// </summary>
		private ServersCollection m_servers;

		/// <summary>
		/// Timer object used for timing related things
		/// </summary>
		private System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();

		/// <summary>
		/// Options form
		/// </summary>
		private frmOptions m_frmOptions;

		/// <summary>
		/// Data views
		/// </summary>
		private DataView m_dataViewNotifications;
		private DataView m_dataViewConnectEvents;

		/// <summary>
		/// Flag whether main window is showing
		/// </summary>
		private bool m_bMainWindowIsShowing;

		/// <summary>
		/// ImageList to be used to supply icons to data grid
		/// </summary>
		private System.Windows.Forms.ImageList imlDataGrid;

		/// <summary>
		/// ImageList to be used to supply icons to tray
		/// </summary>
		private System.Windows.Forms.ImageList imlNotify;
		private System.Windows.Forms.MainMenu mnuMain;
		private System.Windows.Forms.ContextMenu mnuContext;
		private System.Windows.Forms.ContextMenu mnuNotify;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuFileClose;
		private System.Windows.Forms.ImageList imlToolbar;
		private System.Windows.Forms.ToolBarButton btnMarkAsRead;
		private System.Windows.Forms.ToolBarButton btnMarkAllAsRead;
		private System.Windows.Forms.ToolBarButton btnDelete;
		private System.Windows.Forms.ToolBarButton btnProperties;
		private System.Windows.Forms.ToolBar toolBar;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuItem mnuOpen;
		private System.Windows.Forms.MenuItem mnuNotifySeparator1;
		private System.Windows.Forms.MenuItem mnuExit;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuMarkAsRead;
		private System.Windows.Forms.MenuItem mnuMarkAllRead;
		private System.Windows.Forms.MenuItem mnuEditSeparator1;
		private System.Windows.Forms.MenuItem mnuDelete;
		private System.Windows.Forms.MenuItem mnuTools;
		private System.Windows.Forms.MenuItem mnuConsole;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpIndex;
		private System.Windows.Forms.MenuItem mnuHelpAbout;
		private System.Windows.Forms.MenuItem mnuOpenConsole;
		private System.Windows.Forms.MenuItem mnuCtxMarkAsRead;
		private System.Windows.Forms.MenuItem mnuCtxMarkAllAsRead;
		private System.Windows.Forms.MenuItem mnuCtxDelete;
		private System.Windows.Forms.MenuItem mnuCtxSeparator;
		private System.Windows.Forms.ToolBarButton btnSeparator1;
		private System.Windows.Forms.ComboBox cboServers;
		private System.Windows.Forms.DataGridTableStyle dgtsNotifications;
		private System.Windows.Forms.DataGridTableStyle dgtsConnectEvents;
		private AdvisorDataGrid m_advisorDataGrid;
		private System.Windows.Forms.ToolBarButton btnSeparator3;
		private System.Windows.Forms.DataGridTextBoxColumn dgcTimeWritten;
		/// <summary>
		/// Creates a new instance of the ELMAdvisorForm class
		/// </summary>
		public ELMAdvisorForm(bool bLaunchOnStartup)
		{
			using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(this.GetType(), ""))
			{
				pelvavioTrace.DebugTrace("In ELMAdvisorForm(bool bLaunchOnStartup) method.");
				m_bLaunchOnStartup = bLaunchOnStartup;

				pelvavioTrace.DebugTrace("Initializing");
				try
				{
					InitializeComponent();
				}
				catch (Exception ex)
				{
					pelvavioTrace.TraceException(ex);
				}

				pelvavioTrace.DebugTrace("Component done");
				InitializeDataGrid();
				pelvavioTrace.DebugTrace("Done Initializing");
				int nX;
				int nY;
				Rectangle rectWorkingArea = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;

				nX = ((rectWorkingArea.Width / 2) - (this.Size.Width / 2));
				nY = ((Screen.PrimaryScreen.WorkingArea.Height / 2) - (this.Size.Height / 2));

				if (nX < 10)
					nX = 10;
				if (nY < 10)
					nY = 10;

				m_rectangleWindowPosition.Location = new Point(nX, nY);
				m_rectangleWindowPosition.Width = this.Width;
				m_rectangleWindowPosition.Height = this.Height;

				this.Location = m_rectangleWindowPosition.Location;

				Assembly a = Assembly.GetExecutingAssembly();

				// load icons from resources
				m_icons[(int)IconState.Disabled] = new Icon(a.GetManifestResourceStream("ELM.AdvisorClient.Icons.NotifyDisabled.ico"));
				m_icons[(int)IconState.Normal] = new Icon(a.GetManifestResourceStream("ELM.AdvisorClient.Icons.NotifyNormal.ico"));
				m_icons[(int)IconState.Received] = new Icon(a.GetManifestResourceStream("ELM.AdvisorClient.Icons.NotifyReceived.ico"));
				m_icons[(int)IconState.Error] = new Icon(a.GetManifestResourceStream("ELM.AdvisorClient.Icons.NotifyError.ico"));

				m_notifyIcon.Icon = m_icons[(int)IconState.Normal];

				m_Timer.Interval = 100;
				m_Timer.Tick += new EventHandler(OnTickTimer);
				m_Timer.Start();

				this.HelpRequested += new HelpEventHandler(ELMAdvisorForm_HelpRequested);

				s_controlHelp.CreateControl();
				this.Text = m_sELMAdvisor;
				pelvavioTrace.DebugTrace("Going to get product name...");

				ELM.AdvisorLibrary.Server.ELMProductName = ELMAdvisorForm.ELMProductName();

				pelvavioTrace.DebugTrace("Exiting ELMAdvisorForm method. Going into ELMAdvisorForm_Load");
			}

		}


		/// <summary>
		/// Clean up resources
		/// </summary>
		/// <param name="disposing">True to dispose of resources, false otherwise</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			foreach (ELM.AdvisorLibrary.Server s in m_servers)
			{
				s.Dispose();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ELMAdvisorForm));
            this.mnuMain = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuFileClose = new System.Windows.Forms.MenuItem();
            this.mnuEdit = new System.Windows.Forms.MenuItem();
            this.mnuMarkAsRead = new System.Windows.Forms.MenuItem();
            this.mnuMarkAllRead = new System.Windows.Forms.MenuItem();
            this.mnuEditSeparator1 = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.mnuDeleteAllRead = new System.Windows.Forms.MenuItem();
            this.menuItemDeleteAll = new System.Windows.Forms.MenuItem();
            this.mnuView = new System.Windows.Forms.MenuItem();
            this.mnuViewNotifications = new System.Windows.Forms.MenuItem();
            this.mnuViewConnectHistory = new System.Windows.Forms.MenuItem();
            this.mnuViewSep2 = new System.Windows.Forms.MenuItem();
            this.mnuViewRefresh = new System.Windows.Forms.MenuItem();
            this.mnuTools = new System.Windows.Forms.MenuItem();
            this.mnuConsole = new System.Windows.Forms.MenuItem();
            this.mnuItemOptions = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.mnuHelpIndex = new System.Windows.Forms.MenuItem();
            this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
            this.mnuContext = new System.Windows.Forms.ContextMenu();
            this.mnuCtxMarkAsRead = new System.Windows.Forms.MenuItem();
            this.mnuCtxMarkAllAsRead = new System.Windows.Forms.MenuItem();
            this.mnuCtxSeparator = new System.Windows.Forms.MenuItem();
            this.mnuCtxDelete = new System.Windows.Forms.MenuItem();
            this.mnuNotify = new System.Windows.Forms.ContextMenu();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuNotifySeparator1 = new System.Windows.Forms.MenuItem();
            this.menuItemOptions = new System.Windows.Forms.MenuItem();
            this.mnuOpenConsole = new System.Windows.Forms.MenuItem();
            this.mnuOpen = new System.Windows.Forms.MenuItem();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.btnSeparator1 = new System.Windows.Forms.ToolBarButton();
            this.btnMarkAsRead = new System.Windows.Forms.ToolBarButton();
            this.btnMarkAllAsRead = new System.Windows.Forms.ToolBarButton();
            this.btnSeperator2 = new System.Windows.Forms.ToolBarButton();
            this.btnDelete = new System.Windows.Forms.ToolBarButton();
            this.btnDeleteAllRead = new System.Windows.Forms.ToolBarButton();
            this.btnDeleteAll = new System.Windows.Forms.ToolBarButton();
            this.btnSeparator3 = new System.Windows.Forms.ToolBarButton();
            this.btnProperties = new System.Windows.Forms.ToolBarButton();
            this.imlToolbar = new System.Windows.Forms.ImageList(this.components);
            this.m_notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.cboServers = new System.Windows.Forms.ComboBox();
            this.m_dataViewNotifications = new System.Data.DataView();
            this.m_notificationDataSet = new NotificationData();
            this.m_advisorDataGrid = new AdvisorDataGrid();
            this.imlDataGrid = new System.Windows.Forms.ImageList(this.components);
            this.imlNotify = new System.Windows.Forms.ImageList(this.components);
            this.imlConnectEvents = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataViewNotifications)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_notificationDataSet)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_advisorDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // mnuMain
            // 
            this.mnuMain.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFile,
            this.mnuEdit,
            this.mnuView,
            this.mnuTools,
            this.mnuHelp});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuFileClose});
            this.mnuFile.Text = "&File";
            // 
            // mnuFileClose
            // 
            this.mnuFileClose.Index = 0;
            this.mnuFileClose.Text = "&Close";
            this.mnuFileClose.Click += new System.EventHandler(this.mnuFileClose_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Index = 1;
            this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuMarkAsRead,
            this.mnuMarkAllRead,
            this.mnuEditSeparator1,
            this.mnuDelete,
            this.mnuDeleteAllRead,
            this.menuItemDeleteAll});
            this.mnuEdit.Text = "&Edit";
            this.mnuEdit.Popup += new System.EventHandler(this.mnuEdit_Popup);
            // 
            // mnuMarkAsRead
            // 
            this.mnuMarkAsRead.Index = 0;
            this.mnuMarkAsRead.Text = "&Mark Read";
            this.mnuMarkAsRead.Click += new System.EventHandler(this.mnuMarkAsRead_Click);
            // 
            // mnuMarkAllRead
            // 
            this.mnuMarkAllRead.Index = 1;
            this.mnuMarkAllRead.Text = "Mark &All Read";
            this.mnuMarkAllRead.Click += new System.EventHandler(this.mnuMarkAllRead_Click);
            // 
            // mnuEditSeparator1
            // 
            this.mnuEditSeparator1.Index = 2;
            this.mnuEditSeparator1.Text = "-";
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 3;
            this.mnuDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.mnuDelete.Text = "&Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // mnuDeleteAllRead
            // 
            this.mnuDeleteAllRead.Index = 4;
            this.mnuDeleteAllRead.Text = "Delete All &Read";
            this.mnuDeleteAllRead.Click += new System.EventHandler(this.mnuDeleteAllRead_Click);
            // 
            // menuItemDeleteAll
            // 
            this.menuItemDeleteAll.Index = 5;
            this.menuItemDeleteAll.Text = "Dele&te All";
            this.menuItemDeleteAll.Click += new System.EventHandler(this.menuItemDeleteAll_Click);
            // 
            // mnuView
            // 
            this.mnuView.Index = 2;
            this.mnuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuViewNotifications,
            this.mnuViewConnectHistory,
            this.mnuViewSep2,
            this.mnuViewRefresh});
            this.mnuView.Text = "&View";
            // 
            // mnuViewNotifications
            // 
            this.mnuViewNotifications.Checked = true;
            this.mnuViewNotifications.Index = 0;
            this.mnuViewNotifications.Text = "&Notification Messages";
            this.mnuViewNotifications.Click += new System.EventHandler(this.mnuViewNotifications_Click);
            // 
            // mnuViewConnectHistory
            // 
            this.mnuViewConnectHistory.Index = 1;
            this.mnuViewConnectHistory.Text = "&Connection History";
            this.mnuViewConnectHistory.Click += new System.EventHandler(this.mnuViewConnectHistory_Click);
            // 
            // mnuViewSep2
            // 
            this.mnuViewSep2.Index = 2;
            this.mnuViewSep2.Text = "-";
            // 
            // mnuViewRefresh
            // 
            this.mnuViewRefresh.Index = 3;
            this.mnuViewRefresh.Text = "Refresh";
            this.mnuViewRefresh.Click += new System.EventHandler(this.mnuViewRefresh_Click);
            // 
            // mnuTools
            // 
            this.mnuTools.Index = 3;
            this.mnuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuConsole,
            this.mnuItemOptions});
            this.mnuTools.Text = "&Tools";
            // 
            // mnuConsole
            // 
            this.mnuConsole.Index = 0;
            this.mnuConsole.Text = "ELM &Console";
            this.mnuConsole.Click += new System.EventHandler(this.mnuConsole_Click);
            // 
            // mnuItemOptions
            // 
            this.mnuItemOptions.Index = 1;
            this.mnuItemOptions.Text = "&Options...";
            this.mnuItemOptions.Click += new System.EventHandler(this.mnuOptions_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Index = 4;
            this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelpIndex,
            this.mnuHelpAbout});
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpIndex
            // 
            this.mnuHelpIndex.Index = 0;
            this.mnuHelpIndex.Text = "&Index";
            this.mnuHelpIndex.Click += new System.EventHandler(this.mnuHelpIndex_Click);
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Index = 1;
            this.mnuHelpAbout.Text = "&About";
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // mnuContext
            // 
            this.mnuContext.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCtxMarkAsRead,
            this.mnuCtxMarkAllAsRead,
            this.mnuCtxSeparator,
            this.mnuCtxDelete});
            this.mnuContext.Popup += new System.EventHandler(this.mnuContext_Popup);
            // 
            // mnuCtxMarkAsRead
            // 
            this.mnuCtxMarkAsRead.Index = 0;
            this.mnuCtxMarkAsRead.Text = "&Mark as Read";
            this.mnuCtxMarkAsRead.Click += new System.EventHandler(this.mnuMarkAsRead_Click);
            // 
            // mnuCtxMarkAllAsRead
            // 
            this.mnuCtxMarkAllAsRead.Index = 1;
            this.mnuCtxMarkAllAsRead.Text = "Mark &All Read";
            this.mnuCtxMarkAllAsRead.Click += new System.EventHandler(this.mnuMarkAllRead_Click);
            // 
            // mnuCtxSeparator
            // 
            this.mnuCtxSeparator.Index = 2;
            this.mnuCtxSeparator.Text = "-";
            // 
            // mnuCtxDelete
            // 
            this.mnuCtxDelete.Index = 3;
            this.mnuCtxDelete.Text = "&Delete";
            this.mnuCtxDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // mnuNotify
            // 
            this.mnuNotify.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuExit,
            this.mnuNotifySeparator1,
            this.menuItemOptions,
            this.mnuOpenConsole,
            this.mnuOpen});
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 0;
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuNotifySeparator1
            // 
            this.mnuNotifySeparator1.Index = 1;
            this.mnuNotifySeparator1.Text = "-";
            // 
            // menuItemOptions
            // 
            this.menuItemOptions.Index = 2;
            this.menuItemOptions.Text = "&Options...";
            this.menuItemOptions.Click += new System.EventHandler(this.mnuOptions_Click);
            // 
            // mnuOpenConsole
            // 
            this.mnuOpenConsole.Index = 3;
            this.mnuOpenConsole.Text = "Open ELM &Console";
            this.mnuOpenConsole.Click += new System.EventHandler(this.mnuConsole_Click);
            // 
            // mnuOpen
            // 
            this.mnuOpen.DefaultItem = true;
            this.mnuOpen.Index = 4;
            this.mnuOpen.Text = "&Open ELM Advisor";
            this.mnuOpen.Click += new System.EventHandler(this.mnuOpen_Click);
            // 
            // toolBar
            // 
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.btnSeparator1,
            this.btnMarkAsRead,
            this.btnMarkAllAsRead,
            this.btnSeperator2,
            this.btnDelete,
            this.btnDeleteAllRead,
            this.btnDeleteAll,
            this.btnSeparator3,
            this.btnProperties});
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imlToolbar;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(712, 28);
            this.toolBar.TabIndex = 1;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // btnSeparator1
            // 
            this.btnSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btnMarkAsRead
            // 
            this.btnMarkAsRead.ImageIndex = 1;
            this.btnMarkAsRead.Tag = "1";
            this.btnMarkAsRead.ToolTipText = "Mark selected as read";
            // 
            // btnMarkAllAsRead
            // 
            this.btnMarkAllAsRead.ImageIndex = 2;
            this.btnMarkAllAsRead.Tag = "2";
            this.btnMarkAllAsRead.ToolTipText = "Mark all as read";
            // 
            // btnSeperator2
            // 
            this.btnSeperator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btnDelete
            // 
            this.btnDelete.ImageIndex = 3;
            this.btnDelete.Tag = "3";
            this.btnDelete.ToolTipText = "Delete selected";
            // 
            // btnDeleteAllRead
            // 
            this.btnDeleteAllRead.ImageIndex = 5;
            this.btnDeleteAllRead.Tag = "4";
            this.btnDeleteAllRead.ToolTipText = "Delete all read";
            // 
            // btnDeleteAll
            // 
            this.btnDeleteAll.ImageIndex = 4;
            this.btnDeleteAll.Tag = "5";
            this.btnDeleteAll.ToolTipText = "Delete all";
            // 
            // btnSeparator3
            // 
            this.btnSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btnProperties
            // 
            this.btnProperties.ImageIndex = 6;
            this.btnProperties.Tag = "6";
            this.btnProperties.ToolTipText = "Options";
            // 
            // imlToolbar
            // 
            this.imlToolbar.ImageSize = new System.Drawing.Size(16, 16);
            this.imlToolbar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlToolbar.ImageStream")));
            this.imlToolbar.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_notifyIcon
            // 
            this.m_notifyIcon.ContextMenu = this.mnuNotify;
            this.m_notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("m_notifyIcon.Icon")));
            this.m_notifyIcon.Text = "";
            this.m_notifyIcon.Visible = true;
            this.m_notifyIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDown);
            this.m_notifyIcon.DoubleClick += new System.EventHandler(this.mnuOpen_Click);
            this.m_notifyIcon.BalloonTipShown += new System.EventHandler(this.m_notifyIcon_BalloonTipShown);
            this.m_notifyIcon.BalloonTipClosed += new System.EventHandler(this.m_notifyIcon_BalloonTipClosed);
            this.m_notifyIcon.BalloonTipClicked += new System.EventHandler(this.m_notifyIcon_BalloonTipClicked);
            this.m_notifyIcon.BalloonTipTitle = "ELM Advisor Notification";
            // 
            // cboServers
            // 
            this.cboServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboServers.Location = new System.Drawing.Point(176, 4);
            this.cboServers.Name = "cboServers";
            this.cboServers.Size = new System.Drawing.Size(121, 21);
            this.cboServers.TabIndex = 2;
            this.cboServers.SelectedIndexChanged += new System.EventHandler(this.cboServers_SelectedIndexChanged);
            // 
            // m_dataViewNotifications
            // 
            this.m_dataViewNotifications.AllowEdit = false;
            this.m_dataViewNotifications.AllowNew = false;
            this.m_dataViewNotifications.Table = this.m_notificationDataSet.DesktopNotifications;
            // 
            // m_notificationDataSet
            // 
            this.m_notificationDataSet.DataSetName = "NotificationData";
            this.m_notificationDataSet.Locale = new System.Globalization.CultureInfo("en-US");
            // 
            // m_advisorDataGrid
            // 
            this.m_advisorDataGrid.CaptionVisible = false;
            this.m_advisorDataGrid.ContextMenu = this.mnuContext;
            this.m_advisorDataGrid.DataMember = "";
            this.m_advisorDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_advisorDataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.m_advisorDataGrid.Location = new System.Drawing.Point(0, 28);
            this.m_advisorDataGrid.Name = "m_advisorDataGrid";
            this.m_advisorDataGrid.RowHeadersVisible = false;
            this.m_advisorDataGrid.Size = new System.Drawing.Size(712, 325);
            this.m_advisorDataGrid.TabIndex = 3;
            this.m_advisorDataGrid.DoubleClick += new System.EventHandler(this.dataGrid_DoubleClick);
            this.m_advisorDataGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.datagrid_KeyPress);
            // 
            // imlDataGrid
            // 
            this.imlDataGrid.ImageSize = new System.Drawing.Size(16, 16);
            this.imlDataGrid.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlDataGrid.ImageStream")));
            this.imlDataGrid.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imlNotify
            // 
            this.imlNotify.ImageSize = new System.Drawing.Size(16, 16);
            this.imlNotify.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlNotify.ImageStream")));
            this.imlNotify.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imlConnectEvents
            // 
            this.imlConnectEvents.ImageSize = new System.Drawing.Size(16, 16);
            this.imlConnectEvents.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imlConnectEvents.ImageStream")));
            this.imlConnectEvents.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ELMAdvisorForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(712, 353);
            this.Controls.Add(this.cboServers);
            this.Controls.Add(this.m_advisorDataGrid);
            this.Controls.Add(this.toolBar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(2000, 2000);
            this.Menu = this.mnuMain;
            this.Name = "ELMAdvisorForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Resize += new System.EventHandler(this.ELMAdvisorForm_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ELMAdvisorForm_Closing);
            this.Load += new System.EventHandler(this.ELMAdvisorForm_Load);
            this.Move += new System.EventHandler(this.ELMAdvisorForm_Move);
            ((System.ComponentModel.ISupportInitialize)(this.m_dataViewNotifications)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_notificationDataSet)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_advisorDataGrid)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Notification balloon clicked event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_notifyIcon_BalloonTipClicked(object sender, System.EventArgs e)
		{
			AdvisorMessageWindow advisorMessageWindow = PopupWindow.AdvisorMessageWindowProperty;
			if (advisorMessageWindow != null){
				advisorMessageWindow.PopupClicked();
			}
		}

		/// <summary>
		/// Notification balloon hidden event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_notifyIcon_BalloonTipClosed(object sender, System.EventArgs e)
		{
			AdvisorMessageWindow advisorMessageWindow = PopupWindow.AdvisorMessageWindowProperty;
			if (advisorMessageWindow != null){
				advisorMessageWindow.PopupClosed();
			}
		}

		/// <summary>
		/// Notification balloon shows event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void m_notifyIcon_BalloonTipShown(object sender, System.EventArgs e)
		{
			AdvisorMessageWindow advisorMessageWindow = PopupWindow.AdvisorMessageWindowProperty;
			if (advisorMessageWindow != null){
				advisorMessageWindow.PopupShown();
			}
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] sArgs)
		{
			bool bUninstall = false;
			bool bTerminate = false;
			bool bInstall = false;
			bool bAutoLaunch = false;
			bool bTrayIconOnly = false;
			foreach (string sArg in sArgs)
			{
				string sUpperArg = sArg.ToUpper();
				int nIndex = sUpperArg.IndexOf("/UNINSTALL");
				if (nIndex != -1)
				{
					bUninstall = true;
					bTerminate = true;
				}
				nIndex = sUpperArg.IndexOf("/TERMINATE");
				if (nIndex != -1)
					bTerminate = true;
				nIndex = sUpperArg.IndexOf("/INSTALL");
				if (nIndex != -1)
					bInstall = true;
				nIndex = sUpperArg.IndexOf("/REG");
				if (nIndex != -1)
					bInstall = true;
				nIndex = sUpperArg.IndexOf("/AUTOLAUNCH");
				if (nIndex != -1)
					bAutoLaunch = true;
				nIndex = sUpperArg.IndexOf("/TRAYICONONLY");
				if (nIndex != -1)
					bTrayIconOnly = true;
			}
			bool bOnlyInstance;
			s_mutex = new Mutex(true, m_csMutexName, out bOnlyInstance);
			if (bOnlyInstance && (!bTerminate) && (!bInstall))
			{
				bool bLaunchOnStartup = true;
				try
				{
					RegistryKey key = Registry.CurrentUser.OpenSubKey(AppSettings.RegistryKey, false);
					if (key != null)
						bLaunchOnStartup = Convert.ToBoolean(key.GetValue(s_sLaunchOnStartupRegistryKeyName, true));
				}
				catch { }
				if (! bAutoLaunch || bLaunchOnStartup)
					System.Windows.Forms.Application.Run(new ELMAdvisorForm(bLaunchOnStartup));

			}
			else if (!bOnlyInstance && !bTrayIconOnly && !bInstall && !bUninstall)
			{
				try
				{
					string sThisApp = Process.GetCurrentProcess().ProcessName;
					if (sThisApp.EndsWith(".VSHost", true, null))
						sThisApp = sThisApp.Remove(sThisApp.Length - 7);
					int nThisAppProccessId = Process.GetCurrentProcess().Id;
					Process[] aProcesses = Process.GetProcessesByName(sThisApp);
					foreach (Process process in aProcesses)
					{
						if (process.Id != nThisAppProccessId)
						{
							ActivateOrTerminateWindow(process.MainWindowHandle, process.Id, bTerminate);
							Environment.Exit(0);
						}
					}
				}
				catch (Exception ex)
				{
					using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace("ELMAdvisorForm", "Main"))
					{
						pelvavioTrace.TraceException(ex);
					}
				}
			}
			if ((bUninstall) || (bInstall))
			{
				ELM.AdvisorLibrary.ELMAdvisorLibraryInstaller installer = new ELM.AdvisorLibrary.ELMAdvisorLibraryInstaller();
				if (bUninstall)
                    installer.Uninstall(null);
				else
                    installer.Install(null);
			}
		}

		/// <summary>
		/// Timer tick event handler
		/// </summary>
		/// <param name="obj">Event source</param>
		/// <param name="eventArgs">Event arguments</param>
		private void OnTickTimer(object obj, EventArgs eventArgs)
		{
			AdvisorLibrary.ServersCollection serversTemp = null;
			try
			{
				if (m_servers == null)
					return;
				//
				// hold a lock on the member collection, while we get a 'copy' (ref) of the
				// items who lie in the collection at this point
				//
				AdvisorLibrary.ServersCollection servers = new AdvisorLibrary.ServersCollection(m_servers.Count);

				try
				{
					Monitor.Enter(serversTemp = m_servers);
					foreach (AdvisorLibrary.Server server in m_servers)
					{
						servers.Add(server);
					}
				}
				finally
				{
					Monitor.Exit(serversTemp);
				}
				//
				// after we have a copy of the original list, we can no longer care
				// whether an item is removed from the original list, since we have 
				// proper references to them all in this list
				//

				s_ELMAdvisorForm = this;
				foreach (AdvisorLibrary.Server server in servers)
				{
					try
					{
						server.Connect();
					}
					catch (Exception ex)
					{
						Trace.WriteLine(string.Format("Unable to connect to server '{0}': {1}", server.Name, ex.Message));
						continue;
					}
					Queue qNotifications = server.QueuedDesktopNotifications;
					while (qNotifications.Count > 0)
					{
						AdvisorLibrary.DesktopNotification desktopNotification = (AdvisorLibrary.DesktopNotification)qNotifications.Dequeue();
						AddNotification(desktopNotification);
						Response response = m_responses[desktopNotification.Event.EventLogType];
						response.QueueResponse(desktopNotification);
					}
				}
				if (this.WindowState == FormWindowState.Minimized)
				{
					if (m_AdvisorMessageWindowBetweenProcesses == null)
					{
						s_nLookForAdvisorProcessId = Process.GetCurrentProcess().Id;
						PELVAVIOWin32Support.CallBack callbackEnumWindows = new PELVAVIOWin32Support.CallBack(FindAdvisorMessageWindow);
						PELVAVIOWin32Support.EnumWindows(callbackEnumWindows, 0);
						if (s_hwndAdvisorMessageWindow != PELVAVIOWin32Support.ZERO_INT_PTR)
						{
							m_AdvisorMessageWindowBetweenProcesses = new AdvisorMessageWindow(this);
							m_AdvisorMessageWindowBetweenProcesses.AssignHandle(s_hwndAdvisorMessageWindow);
						}
					}
				}
				else
				{
					m_AdvisorMessageWindowBetweenProcesses = null;
					s_hwndAdvisorMessageWindow = PELVAVIOWin32Support.ZERO_INT_PTR;
				}
				UpdateIcon();
			}
			catch (Exception exception)
			{
				using (PELVAVIOTrace ttrace = new PELVAVIOTrace(this.GetType(), "OnTickTimer"))
				{
					ttrace.TraceException(exception);
				}
			}
		}

		/// <summary>
		/// View menu open command event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		internal void mnuOpen_Click(object sender, System.EventArgs e)
		{
			if(this.WindowState == System.Windows.Forms.FormWindowState.Minimized)
			{
				this.WindowState = System.Windows.Forms.FormWindowState.Normal;
				this.ShowInTaskbar = true;
			}
			this.Visible = true;
			this.Activate();
			m_bMainWindowIsShowing = true;
		}

		/// <summary>
		/// File menu exit command event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">EventArgs</param>
		internal void mnuExit_Click(object sender, System.EventArgs e)
		{
			PELVAVIOTrace.StopTracerThread();
			ELM.AdvisorLibrary.Globals.StopTracing();
			this.Close();
		}

		/// <summary>
		/// Windows message event handler
		/// </summary>
		/// <param name="m">Windows message</param>
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			if ((m.Msg == PELVAVIOWin32Support.WM_SYSCOMMAND) && (Int32)m.WParam == PELVAVIOWin32Support.SC_CLOSE)
			{
				this.mnuFileClose_Click(null, null);
				return;
			}

			base.WndProc(ref m);
		}

		private void ELMAdvisorForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			foreach (AdvisorLibrary.Server server in m_servers)
			{
				server.Disconnect(false);
			}
			// we do not need the server state any more since we do not
			// connect the server unless the advisor is running
			// when it isn't running, the state has to be 'not connected' 
			// at all times

			m_menuItemSave_Click(null, null);
		}

		/// <summary>
		/// Load user settings from registry
		/// </summary>
		private void LoadSettings()
		{
			RegistryKey key = null;
			try
			{
				key = Registry.CurrentUser.OpenSubKey(AppSettings.RegistryKey, true);
				if (key == null)
					return;
				m_sPosition = key.GetValue("WindowPosition", "").ToString();
				if (m_sPosition.Length > 0)
				{
					string[] sPosition = m_sPosition.Split(',');
					if (sPosition.Length == 4)
					{
						m_rectangleWindowPosition.Location = new Point(Convert.ToInt32(sPosition[0]), Convert.ToInt32(sPosition[1]));
						m_rectangleWindowPosition.Height = Convert.ToInt32(sPosition[2]);
						m_rectangleWindowPosition.Width = Convert.ToInt32(sPosition[3]);
					}
				}
				string sWidths = key.GetValue("ColumnWidths", "").ToString();
				if (sWidths.Length > 0)
				{
					string[] asWidths = sWidths.Split(',');
					for (int i = 0; ((i < asWidths.Length) && (i < dgtsNotifications.GridColumnStyles.Count)); i++)
						dgtsNotifications.GridColumnStyles[i].Width = Convert.ToInt32(asWidths[i]);
				}
				sWidths = key.GetValue("ColumnWidths2", "").ToString();
				if (sWidths.Length > 0)
				{
					string[] asWidths = sWidths.Split(',');
					for (int i = 0; ((i < asWidths.Length) && (i < dgtsConnectEvents.GridColumnStyles.Count)); i++)
						dgtsConnectEvents.GridColumnStyles[i].Width = Convert.ToInt32(asWidths[i]);
				}
				m_sConsolePath = key.GetValue("ConsolePath", "").ToString();
				m_nMaxNumMessages = Convert.ToInt32(key.GetValue("MaxRecords", 10000));
			}
			catch (Exception ex)
			{
				PELVAVIOMessageBox("Error in LoadSettings: " + ex.Message);
			}
		}

		/// <summary>
		/// Save user settings to registry
		/// </summary>
		private void SaveSettings()
		{
			RegistryKey key = null;
			try
			{
				key = Registry.CurrentUser.OpenSubKey(AppSettings.RegistryKey, true);
				if (key == null)
					key = Registry.CurrentUser.CreateSubKey(AppSettings.RegistryKey);

				if (key == null)
				{
					Trace.WriteLine(string.Format("Unable to open or create registry key \"{0}\"", AppSettings.RegistryKey));
					return;
				}

				key.SetValue("WindowPosition", m_sPosition);
				string sWidths = "";
				foreach (DataGridColumnStyle dgc in dgtsNotifications.GridColumnStyles)
				{
					if (sWidths.Length > 0)
						sWidths += ",";
					sWidths += dgc.Width.ToString();
				}
				key.SetValue("ColumnWidths", sWidths);
				sWidths = "";
				foreach (DataGridColumnStyle dgc in dgtsConnectEvents.GridColumnStyles)
				{
					if (sWidths.Length > 0)
						sWidths += ",";
					sWidths += dgc.Width.ToString();
				}
				key.SetValue("ColumnWidths2", sWidths);
				key.SetValue("ConsolePath", m_sConsolePath);
				key.SetValue("MaxRecords", m_nMaxNumMessages);
			}
			catch (Exception ex)
			{
				PELVAVIOMessageBox("Error in SaveSettings: " + ex.Message);
			}
		}
		

		/// <summary>
		/// Form resize event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void ELMAdvisorForm_Resize(object sender, System.EventArgs e)
		{
			switch (this.WindowState)
			{
				case FormWindowState.Minimized:
					ShowInTaskbar = false;
					this.Visible = false;
					m_bMainWindowIsShowing = false;
					break;

				case FormWindowState.Normal:
					if (m_bMainWindowIsShowing && Left >= 0 && ClientRectangle.Height > 1)
					{
						m_rectangleWindowPosition.Location = this.Location;
						m_rectangleWindowPosition.Width = this.Width;
						m_rectangleWindowPosition.Height = this.Height;
					}
					else
					{
						if (m_rectangleWindowPosition.Height > 1)
						{
							this.Location = m_rectangleWindowPosition.Location;
							this.Width = m_rectangleWindowPosition.Width;
							this.Height = m_rectangleWindowPosition.Height;
						}
					}
					if (m_bMainWindowIsShowing)
						m_sPosition = string.Format("{0},{1},{2},{3}", this.Left, this.Top, this.Height, this.Width);
					break;
			}
		}

		/// <summary>
		/// File menu close command event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void mnuFileClose_Click(object sender, System.EventArgs e)
		{
			m_bMainWindowIsShowing = false;
			WindowState = FormWindowState.Minimized;
		}

		/// <summary>
		/// Tools menu options command event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void mnuOptions_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (m_frmOptions != null)
				{
					m_frmOptions.Activate();
					return;
				}
				m_frmOptions = new frmOptions(m_servers, m_responses, m_nMaxNumMessages, m_sConsolePath, m_bLaunchOnStartup);
				if (m_frmOptions.ShowDialog() == DialogResult.OK)
				{
					if ( m_frmOptions.MaxNumMessages > 0 && m_frmOptions.MaxNumMessages < m_notificationDataSet.DesktopNotifications.Rows.Count)
					{
						while (m_frmOptions.MaxNumMessages < m_notificationDataSet.DesktopNotifications.Rows.Count)
						{
							m_notificationDataSet.DesktopNotifications.Rows.RemoveAt(0);
						}
						m_notificationDataSet.DesktopNotifications.AcceptChanges();
					}

					m_nMaxNumMessages = m_frmOptions.MaxNumMessages;
					m_sConsolePath = m_frmOptions.ConsoleFile;
					//
					// this set is a set of servers that we are currently tracking, but
					// are no longer going to be tracking
					//
					AdvisorLibrary.ServersCollection setOrphan = new AdvisorLibrary.ServersCollection();
					AdvisorLibrary.ServersCollection tempServers = null;
					bool lockTaken = false;
					try
					{
						Monitor.Enter(tempServers = m_servers, ref lockTaken);
						// we are going to iterate the original servers collection.  servers may
						// be added or deleted from it while iterating, so we need our locks here
						// in order to ensure that we get a complete copy.
						foreach (AdvisorLibrary.Server server in m_servers)
						{
							//
							// if a server in the current set collection does not exist
							// in the orphan list, the count of the orphan list will be
							// smaller than the count of the newly created servers
							// collection in the options dialog when we iterate it
							//
							// the orphan collection will be used for disposal, while the
							// newly created, accurate collection, will be used to hold
							// the ACTUAL current state
							//
							if (!m_frmOptions.Servers.Contains(server))
							{
								setOrphan.Add(server);
							}
						}
						// remove the servers and dispose the correct ones
						foreach (AdvisorLibrary.Server server in setOrphan)
						{
							server.Dispose();
							m_servers.Remove(server);
						}
						// add the servers that are new in the options dialog
						foreach (AdvisorLibrary.Server server in m_frmOptions.Servers)
						{
							if (!m_servers.Contains(server))
							{
								m_servers.Add(server);
								if (!server.IsConnected)
									server.Connect();
							}
						}
						// update our display to show the new list in the combobox
						PopulateServerComboBox();
					}
					finally
					{
						if (lockTaken)
						{
							Monitor.Exit(tempServers);
						}
					}
					m_responses = m_frmOptions.Responses;
					SetLaunchOnStartup(m_frmOptions.LaunchOnStartup);
				}
			}
			catch (Exception ex)
			{
				PELVAVIOMessageBox("Options error: " + ex.Message);
			}

			m_frmOptions = null;
		}

		/// <summary>
		/// Tool bar button click event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			switch (Convert.ToInt32(e.Button.Tag))
			{
				case 1:
					mnuMarkAsRead_Click(null, null);
					break;

				case 2:
					mnuMarkAllRead_Click(null, null);
					break;

				case 3:
					mnuDelete_Click(null, null);
					break;

				case 4:
					mnuDeleteAllRead_Click(null, null);
					break;
				case 5:
					menuItemDeleteAll_Click(null, null);
					break;
				case 6:
					mnuOptions_Click(null, null);
					break;
			}

		}
#region static functions
		/// <summary>
		/// Handler for messages from all instances of ELMAdvisorForm, displays an error dialog
		/// </summary>
		/// <param name="sMessage">Message to display</param>
		/// <returns>A DialogResult value.</returns>
		public static DialogResult PELVAVIOMessageBox(string sMessage)
		{
			return ELMAdvisorForm.PELVAVIOMessageBox(sMessage, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
		}

		/// <summary>
		/// Handler for messages from all instances of ELMAdvisorForm, displays an error dialog
		/// </summary>
		/// <param name="sMessage">Message to display</param>
		/// <param name="messageBoxIcon">A MessageBoxIcon specifying the Icon to attach to the dialog.</param>
		/// <returns>A DialogResult value.</returns>
		public static DialogResult PELVAVIOMessageBox(string sMessage, System.Windows.Forms.MessageBoxIcon messageBoxIcon)
		{
			return ELMAdvisorForm.PELVAVIOMessageBox(sMessage, System.Windows.Forms.MessageBoxButtons.OK, messageBoxIcon);
		}

		/// <summary>
		/// Handler for messages from all instances of ELMAdvisorForm, displays an error dialog
		/// </summary>
		/// <param name="sMessage">Message to display</param>
		/// <param name="messageBoxButtons">A MessageBoxButtons value which specifies which buttons to display in the dialog.</param>
		/// <param name="messageBoxIcon">A MessageBoxIcon specifying the Icon to attach to the dialog.</param>
		/// <returns>A DialogResult value.</returns>
		public static DialogResult PELVAVIOMessageBox(string sMessage, System.Windows.Forms.MessageBoxButtons messageBoxButtons, System.Windows.Forms.MessageBoxIcon messageBoxIcon)
		{
			return System.Windows.Forms.MessageBox.Show(sMessage, m_sELMAdvisor, messageBoxButtons, messageBoxIcon);
		}
#endregion static functions

		/// <summary>
		/// Form load event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void ELMAdvisorForm_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				LoadSettings();
				LoadData();
				this.Visible = false;
				ShowInTaskbar = false;
				s_ELMAdvisorForm = this;
				this.Icon = m_icons[(int)IconState.Normal];

			}
			catch (Exception exception)
			{
				PELVAVIOMessageBox("Load Form failure: " + exception.Message, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Returns the ELM Product Code
		/// </summary>
		[RegistryPermissionAttribute(SecurityAction.Assert, Read="HKEY_LOCAL_MACHINE\\Software\\PELVAVIO Software")]
		static public string ELMProductCode()
		{
			string sELMProductCode = "EEM"; // default to product we thought of this as being built for

			RegistryKey key = null;
			try
			{
				key = Registry.LocalMachine.OpenSubKey(@"Software\PELVAVIO Software", false);
				if (key != null)
				{
					sELMProductCode = key.GetValue("PELVAVIOProduct").ToString();
				}
			}
			catch (Exception ex)
			{
				using(PELVAVIOTrace ttrace = new PELVAVIOTrace("ELMAdvisorForm", "ELMProductCode")){
					ttrace.TraceException(ex);
				}
			}
			return sELMProductCode;
		}

		/// <summary>
		/// Returns the ELM Product Name
		/// </summary>
		[RegistryPermissionAttribute(SecurityAction.Assert, Read="HKEY_LOCAL_MACHINE\\Software\\PELVAVIO Software")]
		static public string ELMProductName()
		{
			string sELMProductName = "ELM Enterprise Manager"; // default product name

			RegistryKey key = null;
			try
			{
				key = Registry.LocalMachine.OpenSubKey(@"Software\PELVAVIO Software", false);
				if (key != null)
				{
					object oTemp = key.GetValue("ELM Manager Title");
					if (oTemp != null)
						sELMProductName = oTemp.ToString();
				}
			}
			catch (Exception ex)
			{
				using(PELVAVIOTrace ttrace = new PELVAVIOTrace("ELMAdvisorForm", "ELMProductName")){
					ttrace.TraceException(ex);
				}
			}
			return sELMProductName;
		}

		/// <summary>
		/// Get data file directory path
		/// </summary>
		private string DataFileDirectoryPath
		{
			get
			{
				string sDirPath = Application.UserAppDataPath;
				Directory.Delete(sDirPath, true);
				// START KLUDGE: meant to fix issue of hanging on multiple builds in the MM debugger
				int index = sDirPath.LastIndexOf (Path.DirectorySeparatorChar);
				return (sDirPath.Substring(0, index));
				// END KLUDGE
			}
		}

		/// <summary>
		/// Save user data to file
		/// </summary>
		private void SaveData()
		{
			// Append filename to directory path
			string sDataFilePath = DataFileDirectoryPath;

			// Ensure data directory exists
			if (!Directory.Exists(sDataFilePath))
			{
				try
				{
					Directory.CreateDirectory(sDataFilePath);
				}
				catch (Exception ex)
				{
					PELVAVIOMessageBox("Unable to create Data directory: " + ex.Message);
					return;
				}
			}
			sDataFilePath += string.Format(@"\{0}.dat", SystemInformation.UserName);

			// Open/create file
			Stream fileStream = null;
			IFormatter formatter = new BinaryFormatter();
			try
			{
				fileStream = new FileStream(sDataFilePath, FileMode.Create, FileAccess.Write, FileShare.None);
				formatter.Serialize(fileStream, m_servers);
				formatter.Serialize(fileStream, m_responses);
				formatter.Serialize(fileStream, m_notificationDataSet);
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
				Trace.WriteLine(ex.Source);
				PELVAVIOMessageBox(string.Format("Error in SaveData: {0}", ex.Message));
			}
			finally
			{
				if (fileStream != null)
					fileStream.Close();
			}

		}

		/// <summary>
		/// Load user data from file
		/// </summary>
		private void LoadData()
		{
			using(PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(GetType(), "")){
				pelvavioTrace.DebugTrace("Entered LoadData() method.");

				Stream fileStream = null;
				// Used to determine if we will save data after this function is complete
				bool bSaveData = false;

				try
				{
					// Append filename to data directory path
					string sDataFilePath = DataFileDirectoryPath;

					// Ensure data directory exists
					if (!Directory.Exists(sDataFilePath))
					{
						try
						{
							pelvavioTrace.DebugTrace("DataFileDirectoryPath doesn't exist, try to create.");
							Directory.CreateDirectory(sDataFilePath);
						}
						catch (Exception ex)
						{
							Trace.WriteLine(ex.Message);
							return;
						}
						pelvavioTrace.DebugTrace("Created directory.");
					}

					sDataFilePath += string.Format(@"\{0}.dat", SystemInformation.UserName);

					// Exit if file does not exist yet
					if (!File.Exists(sDataFilePath))
					{
						bSaveData = true;
						return;
					}

					IFormatter formatter = new BinaryFormatter();


					this.Cursor = Cursors.WaitCursor;
					try
					{
						fileStream = new FileStream(sDataFilePath, FileMode.Open, FileAccess.Read, FileShare.Read);
					}
					catch (Exception ex)
					{
						PELVAVIOMessageBox(string.Format("Error in LoadData: {0}", ex.Message));
						return;
					}

					// first deserialize the server collection
					try
					{
						m_servers = (AdvisorLibrary.ServersCollection) formatter.Deserialize(fileStream);
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
						m_servers = null;
					}
					try
					{
						m_responses = (ResponseCollection) formatter.Deserialize(fileStream);
					}
					catch
					{
						m_responses = null;
					}

					// then deserialize our ui data
					// this will ensure that our data is valid
					try
					{
						m_notificationDataSet = (NotificationData) formatter.Deserialize(fileStream);
						m_nUnreadCount = GetUnreadCount();
					}
					catch (Exception ex)
					{
						Trace.WriteLine(ex.Message);
					}
				}
				finally
				{
					if(fileStream != null)
						fileStream.Close();

					// add local machine tracking by default if no servers exist
					if(m_servers == null)
					{
						pelvavioTrace.DebugTrace("m_servers is Null, create new server collection.");
						m_servers = new ELM.AdvisorLibrary.ServersCollection();
					}
					foreach (AdvisorLibrary.Server server in m_servers)
					{
						try
						{
							pelvavioTrace.DebugTrace("Trying to connect to: " + server.Name);
							server.Connect(false);
						}
						catch (Exception ex)
						{
							Trace.WriteLine(string.Format("Unable to connect to server {0}: {1}", server.Name, ex.Message));
							continue;
						}
					}

					//
					// set the value of the server combo box to the modified list items
					//
					PopulateServerComboBox();

					// if no responses loaded, create some basic ones
					if (m_responses == null)
					{
						m_responses = new ResponseCollection();
						m_responses.Add(EventLogEntryType.Information, new PopupWindow());
						m_responses.Add(EventLogEntryType.Warning, new PopupWindow());
						m_responses.Add(EventLogEntryType.Error, new PopupWindow());
						m_responses.Add(EventLogEntryType.SuccessAudit, new PopupWindow());
						m_responses.Add(EventLogEntryType.FailureAudit, new PopupWindow());
					}

					m_dataViewNotifications.Table = m_notificationDataSet.DesktopNotifications;
					m_advisorDataGrid.SetDataView("Notifications", m_dataViewNotifications);

					// add localhost to list of servers if no servers exist
					if(m_servers.Count == 0)
					{
						pelvavioTrace.DebugTrace("m_server collection count is 0");
						//
						// this is a kludge to make sure we have registered an event
						// source and can see messages upon startup
						//
						Thread.Sleep(20000);
						AdvisorLibrary.Server server = new AdvisorLibrary.Server(Environment.MachineName);
						pelvavioTrace.DebugTrace("Setting server to local server and calling connect()");
						server.Connect(true);
						if(server.IsConnected)
						{
							bSaveData = true;
							m_servers.Add(server);
						}
					}

					// save valid data
					if(bSaveData == true)
						SaveData();

					this.Cursor = System.Windows.Forms.Cursors.Default;

					// if no servers were connected, launch options dialog
					if(m_servers.Count == 0)
					{
						mnuOptions_Click(null, null);
					}
				}
			}
		}

		/// <summary>
		/// Find a file in the path
		/// </summary>
		/// <param name="sFile">File to find</param>
		/// <param name="sDir">Directory to start looking in</param>
		/// <returns>Path to the file</returns>
		private string FindFileInPath(string sFile, string sDir)
		{
			if (sFile.Length == 0 || sDir.Length == 0)
				return ("");
			string sFilePath;
			if (sDir.Substring(sDir.Length - 1, 1) == @"\")
				sFilePath = string.Format(@"{0}{1}", sDir, sFile);
			else
				sFilePath = string.Format(@"{0}\{1}", sDir, sFile);
			while (!File.Exists(sFilePath) && Directory.Exists(sDir))
			{
				DirectoryInfo directoryInfo = Directory.GetParent(sDir);
				if (directoryInfo == null)
					break;
				sDir = directoryInfo.ToString();
				if (sDir.Substring(sDir.Length - 1, 1) == @"\")
					sFilePath = string.Format(@"{0}{1}", sDir, sFile);
				else
					sFilePath = string.Format(@"{0}\{1}", sDir, sFile);
			}

			if (!File.Exists(sFilePath))
				sFilePath = "";
			return sFilePath;
		}

		/// <summary>
		/// Mark a notification message as read in the grid
		/// </summary>
		/// <param name="desktopNotification">Notification</param>
		private int MarkAsRead(AdvisorLibrary.DesktopNotification desktopNotification)
		{
			if((m_viewState != ViewState.Notifications))
				return -1;
			int nSelectedRow = -1;
			for (int nIndex = m_dataViewNotifications.Count - 1; ((nIndex > -1) && (desktopNotification.Event != null)); nIndex--)
			{
				DataRowView dataRowView = m_dataViewNotifications[nIndex];
				NotificationData.DesktopNotificationsRow desktopNotificationRow = (NotificationData.DesktopNotificationsRow) dataRowView.Row;
				// Use the matching message closest to the end since they are usually the latest
				if(
					desktopNotificationRow.EventID == desktopNotification.Event.EventID &&
					desktopNotificationRow.EventType == (int) desktopNotification.Event.EventLogType &&
					desktopNotificationRow.CategoryNumber  == desktopNotification.Event.CategoryNumber &&
					desktopNotificationRow.IsAlert == desktopNotification.Event.IsAlert &&
					desktopNotificationRow.TimeWritten  == desktopNotification.Event.TimeWritten &&
					desktopNotificationRow.Message == desktopNotification.Message &&
					desktopNotificationRow.Description == desktopNotification.Event.Message &&
					desktopNotificationRow.MachineName == desktopNotification.Event.MachineName &&
					desktopNotificationRow.Source == desktopNotification.Event.Source &&
					desktopNotificationRow.UserName == desktopNotification.Event.UserName)
				{
					if(!desktopNotificationRow.IsRead)
					{
						desktopNotificationRow.IsRead = true;
						m_notificationDataSet.DesktopNotifications.AcceptChanges();
						m_nUnreadCount--;
					}
					nSelectedRow = nIndex;
					break;
				}

			}
			UpdateIcon();
			return nSelectedRow;
		}

		/// <summary>
		/// Mark selected notification messages as read
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">EventArgs</param>
		private void mnuMarkAsRead_Click(object sender, System.EventArgs e)
		{
			if((m_viewState != ViewState.Notifications))
				return;
			if (m_advisorDataGrid.m_arrayListSelectedIndicies.Count == 0)
				return;
			int nCurrentRow = (int) m_advisorDataGrid.m_arrayListSelectedIndicies[0];
			ArrayList alRowsToMark = new ArrayList();
			for (int nIndex = 0; nIndex < m_dataViewNotifications.Count; nIndex++)
			{
				if (m_advisorDataGrid.IsSelected(nIndex) == true)
					alRowsToMark.Add(nIndex);
				else if(sender != null)
					alRowsToMark.Add(nCurrentRow);
			}
			for(int nIndex = 0; nIndex < alRowsToMark.Count; nIndex++)
			{
				int nRowToMark = Convert.ToInt32(alRowsToMark[nIndex]);
				DataRowView dataRowView = m_dataViewNotifications[nRowToMark];
				NotificationData.DesktopNotificationsRow desktopNotificationRow = (NotificationData.DesktopNotificationsRow) dataRowView.Row;
				if(! desktopNotificationRow.IsRead)
				{
					desktopNotificationRow.IsRead = true;
					m_notificationDataSet.DesktopNotifications.AcceptChanges();
					m_nUnreadCount--;
				}
			}

			UpdateIcon();
		}

		/// <summary>
		/// Mark all notification messages as read
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">EventArgs</param>
		private void mnuMarkAllRead_Click(object sender, System.EventArgs e)
		{
			if((m_viewState != ViewState.Notifications))
				return;
			for (int nIndex = 0; nIndex < m_dataViewNotifications.Count; nIndex++)
			{
				DataRowView dataRowView = m_dataViewNotifications[nIndex];
				NotificationData.DesktopNotificationsRow desktopNotificationRow = (NotificationData.DesktopNotificationsRow) dataRowView.Row;
				desktopNotificationRow.IsRead = true;
			}
			m_nUnreadCount = 0;
			UpdateIcon();
		}

		/// <summary>
		/// Add notification message to grid
		/// </summary>
		/// <param name="desktopNotification">Notification message to add</param>
		private void AddNotification(AdvisorLibrary.DesktopNotification desktopNotification)
		{
			// add notification to data grid
			NotificationData.DesktopNotificationsRow notificationRow =
				m_notificationDataSet.DesktopNotifications.NewDesktopNotificationsRow();
			notificationRow.Message = desktopNotification.Message;
			notificationRow.EventType = Convert.ToInt32(desktopNotification.Event.EventLogType);
			notificationRow.EventTypeDescription = desktopNotification.Event.EventLogType.ToString();
			notificationRow.TimeWritten = desktopNotification.Event.TimeWritten;
			notificationRow.Source = desktopNotification.Event.Source;
			notificationRow.Category = desktopNotification.Event.Category;
			notificationRow.CategoryNumber = desktopNotification.Event.CategoryNumber;
			notificationRow.EventID = desktopNotification.Event.EventID;
			notificationRow.UserName = desktopNotification.Event.UserName;
			notificationRow.MachineName = desktopNotification.Event.MachineName;
			notificationRow.Description = desktopNotification.Event.Message;
			notificationRow.ServerName = desktopNotification.Server;
			notificationRow.IsAlert = desktopNotification.Event.IsAlert;
			notificationRow.IsRead = false;

			if (m_nMaxNumMessages > 0)
			{
				while (m_notificationDataSet.DesktopNotifications.Rows.Count > m_nMaxNumMessages - 1)
				{
					m_notificationDataSet.DesktopNotifications.Rows.RemoveAt(0);
				}
			}
			m_notificationDataSet.DesktopNotifications.AddDesktopNotificationsRow(notificationRow);
			m_notificationDataSet.DesktopNotifications.AcceptChanges();
			m_nUnreadCount = GetUnreadCount();
			UpdateIcon();
		}

		/// <summary>
		/// Populate grid with data
		/// </summary>
		private void InitializeDataGrid()
		{
			delegateGetColorForRow getColorForRow = new delegateGetColorForRow(GetColorForNotificationRow);
			delegateGetFontBold getFontBold = new delegateGetFontBold(GetFontBoldForNotificationRow);
			delegateGetIconIndexForRow getIconIndexForRow = new delegateGetIconIndexForRow(GetImageIndexForNotificationRow);

			// Add type column for message item icons
			dgcType = new DataGridIconTextColumn(getColorForRow, getFontBold, getIconIndexForRow, imlDataGrid); // icons
			dgcType.Format = "";
			dgcType.FormatInfo = null;
			dgcType.HeaderText = "Type";
			dgcType.MappingName = "EventTypeDescription";
			dgcType.ReadOnly = true;
			dgcType.Width = 75;

			// Add message body
			dgcMessage = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcMessage.Format = "";
			dgcMessage.FormatInfo = null;
			dgcMessage.HeaderText = "Message";
			dgcMessage.MappingName = "Message";
			dgcMessage.ReadOnly = true;
			dgcMessage.Width = 75;

			// Add time written column
			dgcTimeWritten = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcTimeWritten.Format = "";
			dgcTimeWritten.FormatInfo = null;
			dgcTimeWritten.HeaderText = "Date/Time";
			dgcTimeWritten.MappingName = "TimeWritten";
			dgcTimeWritten.ReadOnly = true;
			dgcTimeWritten.Width = 75;

			// add event log source column
			dgcSource = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcSource.Format = "";
			dgcSource.FormatInfo = null;
			dgcSource.HeaderText = "Source";
			dgcSource.MappingName = "Source";
			dgcSource.ReadOnly = true;
			dgcSource.Width = 75;

			// Add event log category column
			dgcCategory = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcCategory.Format = "";
			dgcCategory.FormatInfo = null;
			dgcCategory.HeaderText = "Category";
			dgcCategory.MappingName = "Category";
			dgcCategory.ReadOnly = true;
			dgcCategory.Width = 75;

			// Add event log EventID column
			dgcEventID = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcEventID.Format = "";
			dgcEventID.FormatInfo = null;
			dgcEventID.HeaderText = "Event";
			dgcEventID.MappingName = "EventID";
			dgcEventID.ReadOnly = true;
			dgcEventID.Width = 75;

			// Add event log UserName
			dgcUser = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcUser.Format = "";
			dgcUser.FormatInfo = null;
			dgcUser.HeaderText = "User";
			dgcUser.MappingName = "UserName";
			dgcUser.ReadOnly = true;
			dgcUser.Width = 75;

			// Add event log MachineName
			dgcComputer = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcComputer.Format = "";
			dgcComputer.FormatInfo = null;
			dgcComputer.HeaderText = "Computer";
			dgcComputer.MappingName = "MachineName";
			dgcComputer.ReadOnly = true;
			dgcComputer.Width = 75;

			// Add event log ServerName column
			dgcServer = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcServer.Format = "";
			dgcServer.FormatInfo = null;
			dgcServer.HeaderText = "Server";
			dgcServer.MappingName = "ServerName";
			dgcServer.ReadOnly = true;
			dgcServer.Width = 75;

			// Create and populate notifications table style
			dgtsNotifications = new DataGridTableStyle();
			dgtsNotifications.DataGrid = m_advisorDataGrid;
			dgtsNotifications.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
																					  dgcType,
																					  dgcTimeWritten,
																					  dgcComputer,
																					  dgcEventID,
																					  dgcMessage,
																					  dgcSource,
																					  dgcCategory,
																					  dgcUser,
																					  dgcServer} );
			dgtsNotifications.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			dgtsNotifications.MappingName = "DesktopNotifications";
			dgtsNotifications.ReadOnly = true;
			dgtsNotifications.RowHeadersVisible = false;

			// Create and populate connect events grid style

			// Replace delegate functions
			getColorForRow = new delegateGetColorForRow(GetColorForConnectionRow);
			getFontBold = new delegateGetFontBold(GetFontBoldForConnectionRow);
			getIconIndexForRow = new delegateGetIconIndexForRow(GetImageIndexForConnectionRow);

			// Add event type column for icons
			dgcConnectEventType = new DataGridIconTextColumn(getColorForRow, getFontBold, getIconIndexForRow, imlConnectEvents);
			dgcConnectEventType.Format = "";
			dgcConnectEventType.FormatInfo = null;
			dgcConnectEventType.HeaderText = "Result";
			dgcConnectEventType.MappingName = "EventTypeDescription";
			dgcConnectEventType.ReadOnly = true;
			dgcConnectEventType.Width = 75;

			// Add ServerName column
			dgcConnectServerName = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcConnectServerName.Format = "";
			dgcConnectServerName.FormatInfo = null;
			dgcConnectServerName.HeaderText = "Server";
			dgcConnectServerName.MappingName = "ServerName";
			dgcConnectServerName.ReadOnly = true;
			dgcConnectServerName.Width = 75;

			// Add EventTime column
			dgcConnectEventTime = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcConnectEventTime.Format = "";
			dgcConnectEventTime.FormatInfo = null;
			dgcConnectEventTime.HeaderText = "Date/Time";
			dgcConnectEventTime.MappingName = "EventTime";
			dgcConnectEventTime.ReadOnly = true;
			dgcConnectEventTime.Width = 75;

			// Add Message column
			dgcConnectEventMessage = new DataGridColoredTextBoxColumn(getColorForRow, getFontBold);
			dgcConnectEventMessage.Format = "";
			dgcConnectEventMessage.FormatInfo = null;
			dgcConnectEventMessage.HeaderText = "Message";
			dgcConnectEventMessage.MappingName = "Message";
			dgcConnectEventMessage.ReadOnly = true;
			dgcConnectEventMessage.Width = 75;

			// Populate data grid style
			dgtsConnectEvents = new DataGridTableStyle();
			dgtsConnectEvents.DataGrid = m_advisorDataGrid;
			dgtsConnectEvents.GridColumnStyles.AddRange(new DataGridColumnStyle[] {
																					   dgcConnectEventType,
																					   dgcConnectServerName,
																					   dgcConnectEventTime,
																					   dgcConnectEventMessage} );
			dgtsConnectEvents.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			dgtsConnectEvents.MappingName = "ConnectEvents";
			dgtsConnectEvents.ReadOnly = true;
			dgtsConnectEvents.RowHeadersVisible = false;

			// Populate data grid
			m_advisorDataGrid.TableStyles.Clear();
			m_advisorDataGrid.TableStyles.Add(dgtsNotifications);
			m_advisorDataGrid.TableStyles.Add(dgtsConnectEvents);
		}

		/// <summary>
		/// Determines image to display for severity level
		/// </summary>
		/// <param name="nRow">Row index</param>
		/// <returns>Image index</returns>
		private int GetImageIndexForNotificationRow(int nRow)
		{
			DataRowView dataRowView = m_dataViewNotifications[nRow];
			EventLogEntryType eventLogEntryType = (EventLogEntryType) dataRowView["EventType"];
			switch (eventLogEntryType)
			{
				case EventLogEntryType.Information:
					return (0);
				case EventLogEntryType.Warning:
					return (1);
				case EventLogEntryType.Error:
					return (2);
				case EventLogEntryType.SuccessAudit:
					return (3);
				case EventLogEntryType.FailureAudit:
					return (4);
			}
			return (0);
		}

		/// <summary>
		/// Determines image to display for connect history events
		/// </summary>
		/// <param name="row">Row index</param>
		/// <returns>Image index</returns>
		private int GetImageIndexForConnectionRow(int row)
		{
			DataRowView drv = m_dataViewConnectEvents[row];
			AdvisorLibrary.ConnectEventType type = (ELM.AdvisorLibrary.ConnectEventType) drv["EventType"];
			switch (type)
			{
				case AdvisorLibrary.ConnectEventType.Success:
					return(0);
				case AdvisorLibrary.ConnectEventType.Failure:
					return(1);
				default:
					return(0);
			}
		}

		/// <summary>
		/// Determines color to display for message severity and whether selected
		/// </summary>
		/// <param name="nRow">Row to determine color for</param>
		/// <returns>Color to display</returns>
		private System.Drawing.Color GetColorForNotificationRow(int nRow)
		{
			if(m_advisorDataGrid.IsSelected(nRow) == true)
				return System.Drawing.Color.FromKnownColor(System.Drawing.KnownColor.HighlightText);

			DataRowView dataRowView = m_dataViewNotifications[nRow];
			EventLogEntryType eventLogEntryType = (EventLogEntryType) dataRowView["EventType"];
			switch (eventLogEntryType)
			{
				case EventLogEntryType.Information:
					return (System.Drawing.Color.FromArgb(0, 0, 128));
				case EventLogEntryType.Warning:
					return (System.Drawing.Color.FromArgb(128, 128, 0));
				case EventLogEntryType.Error:
					return (System.Drawing.Color.FromArgb(128, 0, 0));
				case EventLogEntryType.SuccessAudit:
					return (System.Drawing.Color.FromArgb(0, 0, 128));
				case EventLogEntryType.FailureAudit:
					return (System.Drawing.Color.FromArgb(128, 0, 0));
			}
			return (System.Drawing.Color.FromArgb(0, 0, 128));
		}

		/// <summary>
		/// Determines color to display for connect history events and whether selected
		/// </summary>
		/// <param name="nRow">Row to determine color for</param>
		/// <returns>Color to display</returns>
		private System.Drawing.Color GetColorForConnectionRow(int nRow)
		{
			if(m_advisorDataGrid.IsSelected(nRow) == true)
				return System.Drawing.Color.FromKnownColor(KnownColor.HighlightText);
            DataRowView dataRowView = m_dataViewConnectEvents[nRow];
			AdvisorLibrary.ConnectEventType connectEventType = (AdvisorLibrary.ConnectEventType) dataRowView["EventType"];
			switch (connectEventType)
			{
				case AdvisorLibrary.ConnectEventType.Success:
					return (System.Drawing.Color.FromArgb(0, 0, 128)); 
				case AdvisorLibrary.ConnectEventType.Failure:
					return (System.Drawing.Color.FromArgb(128, 0, 0));
			}
			return (System.Drawing.Color.FromArgb(0, 0, 128));
		}

		/// <summary>
		/// Determines whether to display text bold for a notification message
		/// </summary>
		/// <param name="nRow">Row index</param>
		/// <returns>true to display text in the grid bold, false otherwise</returns>
		private bool GetFontBoldForNotificationRow(int nRow)
		{
			DataRowView dataRowView = m_dataViewNotifications[nRow];
			bool bIsRead = (bool) dataRowView["IsRead"];
			return (! bIsRead);
		}

		/// <summary>
		/// Determines whether to display text bold for a connect history event
		/// </summary>
		/// <param name="nRow">Row index</param>
		/// <returns>true to display text in the grid bold, false otherwise</returns>
		private bool GetFontBoldForConnectionRow(int nRow)
		{
			return (false);
		}

		/// <summary>
		/// Replace icon
		/// </summary>
		/// <param name="iconState">State of the new icon</param>
		/// <param name="bForceNewIcon">Forces the icon to be replaced</param>
		private void SetIcon(IconState iconState, bool bForceNewIcon)
		{
			// if force is true then we hide the notify icon and make a new one
			// the reason is that the image doesn't refresh correctly if we don't

			if (bForceNewIcon || m_notifyIcon == null)
			{
				// save the existing notify icon
				System.Windows.Forms.NotifyIcon previous = m_notifyIcon;

				// create the new notify icon
				m_notifyIcon = new System.Windows.Forms.NotifyIcon(previous.Container);

				// copy the relevant features from the previous one
				m_notifyIcon.Icon = m_icons[(int)iconState];
				m_notifyIcon.ContextMenu = mnuNotify;
				m_notifyIcon.Text = "";
				m_notifyIcon.MouseDown += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDown);
				m_notifyIcon.DoubleClick += new System.EventHandler(this.mnuOpen_Click);
				m_notifyIcon.BalloonTipShown += new System.EventHandler(this.m_notifyIcon_BalloonTipShown);
				m_notifyIcon.BalloonTipClosed += new System.EventHandler(this.m_notifyIcon_BalloonTipClosed);
				m_notifyIcon.BalloonTipClicked += new System.EventHandler(this.m_notifyIcon_BalloonTipClicked);
				m_notifyIcon.BalloonTipTitle = "ELM Advisor Notification";

				// hide and clean up the previous notify icon
				if (previous != null)
				{
					previous.Visible = false;
					previous.Dispose();
				}

				// make the new one visible
				m_notifyIcon.Visible = true;
				m_nNotifyIconID++;
			}

			// otherwise we just want to change the image (if it is a new one)
			else if (m_notifyIcon.Icon != m_icons[(int)iconState])
			{
				m_notifyIcon.Icon = m_icons[(int)iconState];
			}
		}

		public static uint NotifyIconID
		{
			get
			{
				if (s_ELMAdvisorForm == null)
					return (1);
				return (s_ELMAdvisorForm.m_nNotifyIconID);
			}
		}

		/// <summary>
		/// Show a balloon tip from the system tray icon
		/// </summary>
		/// <param name="sMessage">Message</param>
		/// <param name="toolTipIcon">Icon to display in balloon</param>
		/// <param name="nTime">Time in ms to show the balloon</param>
		public static void PopupNotifyIcon(string sMessage, System.Windows.Forms.ToolTipIcon toolTipIcon, int nTime)
		{
			if (s_ELMAdvisorForm == null  || s_ELMAdvisorForm.m_notifyIcon == null)
				return;
			s_ELMAdvisorForm.m_notifyIcon.BalloonTipIcon = toolTipIcon;
			s_ELMAdvisorForm.m_notifyIcon.BalloonTipText = sMessage;
			s_ELMAdvisorForm.m_notifyIcon.ShowBalloonTip(nTime);
		}

		/// <summary>
		/// Delete command event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">EventArgs</param>
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			DataView dataView = m_dataViewNotifications;
			if (m_viewState != ViewState.Notifications)
				dataView = m_dataViewConnectEvents;
			ArrayList alRowsToDelete = new ArrayList();
			for (int nIndex = 0; nIndex < dataView.Count; nIndex++)
			{
				if (m_advisorDataGrid.IsSelected(nIndex))
					alRowsToDelete.Add(nIndex);
			}
			for(int nIndex = alRowsToDelete.Count - 1; nIndex >= 0; nIndex--)
			{
				int nRowToDelete = Convert.ToInt32(alRowsToDelete[nIndex]);
				if(m_viewState == ViewState.Notifications)
				{
					DataRowView dataRowView = m_dataViewNotifications[nRowToDelete];
					if(Convert.ToInt32(dataRowView["IsRead"]) == 0)
						m_nUnreadCount--;
					m_notificationDataSet.DesktopNotifications.Rows.Remove(dataView[nRowToDelete].Row);
				}
				else
				{
					m_notificationDataSet.ConnectEvents.Rows.Remove(dataView[nRowToDelete].Row);
				}
			}
			if(m_viewState == ViewState.Notifications)
				UpdateIcon();
		}

		/// <summary>
		/// Launch the ELM management console file
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void mnuConsole_Click(object sender, System.EventArgs e)
		{
			this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
			System.Windows.Forms.Application.DoEvents();
			try
			{
				// use the configured console file, otherwise look for it from the install directory up
				string sConsoleFile = m_sConsolePath;
				if (sConsoleFile.Length == 0)
				{
					sConsoleFile = FindFileInPath("ELM.msc", Application.StartupPath);
				}
				// if still not found, ask user to provide path
				if (sConsoleFile.Length == 0)
				{
					string sMessage = "The path to your console file was not found, and has not been specified in program options.\rPlease specify the path to your console file in program options and try again.";
					ELMAdvisorForm.PELVAVIOMessageBox(sMessage, System.Windows.Forms.MessageBoxIcon.Warning);
					return;
				}
				try
				{
					Process.Start(sConsoleFile);
				}
				catch (Exception ex)
				{
					string sMessage = string.Format("Unable to launch the console file '{0}'.  {1}", sConsoleFile, ex.Message);
					PELVAVIOMessageBox(sMessage);
					return;
				}
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Store whether to auto launch advisor on startup in registry
		/// </summary>
		/// <param name="bLaunchOnStartup">true to auto launch, false otherwise</param>
		private void SetLaunchOnStartup(bool bLaunchOnStartup)
		{
			RegistryKey key = null;
			try
			{
				key = Registry.CurrentUser.OpenSubKey(AppSettings.RegistryKey, true);
				if (key == null)
				{
					Trace.WriteLine(string.Format("Unable to open the registry key \"{0}\"", AppSettings.RegistryKey));
					return;
				}

				key.SetValue(s_sLaunchOnStartupRegistryKeyName, bLaunchOnStartup);
				m_bLaunchOnStartup = bLaunchOnStartup;
			}
			catch (Exception ex)
			{
				PELVAVIOMessageBox("Unable to set Launch On Startup registry key :" + ex.Message);
			}
		}


		/// <summary>
		/// Show selected notification message in details form
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void dataGrid_DoubleClick(object sender, System.EventArgs e)
		{
			if (m_advisorDataGrid.m_arrayListSelectedIndicies.Count <= 0)
				return;
			if(m_viewState == ViewState.ConnectHistory)
			{
                frmConnectHistoryProperties frmConnectHistoryProperties = new frmConnectHistoryProperties((CurrencyManager) this.BindingContext[m_advisorDataGrid.DataSource]);
				frmConnectHistoryProperties.ShowDialog();
			}
			else
			{
				mnuMarkAsRead_Click(null, null);
				frmNotificationProperties frmNotificationProperties = new frmNotificationProperties((CurrencyManager) this.BindingContext[m_advisorDataGrid.DataSource]);
				frmNotificationProperties.ShowDialog();
			}
		}

		/// <summary>
		/// Show selected notification message in details form if return key is pressed
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Key event arguments</param>
		private void datagrid_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (m_viewState != ViewState.Notifications || (m_advisorDataGrid.m_arrayListSelectedIndicies.Count > 1))
				return;
			if (e.KeyChar != '\r')
				return;
			mnuMarkAsRead_Click(sender, e);
			frmNotificationProperties frmNotificationProperties = new frmNotificationProperties((CurrencyManager) this.BindingContext[m_advisorDataGrid.DataSource]);
			frmNotificationProperties.ShowDialog();
		}

		/// <summary>
		/// Find a hidden message window
		/// </summary>
		/// <param name="hWnd">Window handle</param>
		/// <param name="lParam">Windows param</param>
		/// <returns>true to continue Windows enumeration, false otherwise</returns>
		private static bool FindAdvisorMessageWindow(IntPtr hWnd, ref int lParam)
		{
			int nRestultsWindowProcessId = 0;
			PELVAVIOWin32Support.GetWindowThreadProcessId(hWnd, out nRestultsWindowProcessId);
			if (nRestultsWindowProcessId == s_nLookForAdvisorProcessId)
			{
				StringBuilder stringBuilder = new StringBuilder(256);
				PELVAVIOWin32Support.GetClassName(hWnd, stringBuilder, stringBuilder.Capacity);
				Regex regexClassName = new Regex(@"^WindowsForms10\.Window\.8\.app(\d|\.0)");
				System.Text.RegularExpressions.Match matchClassName = regexClassName.Match(stringBuilder.ToString());
				if (matchClassName.Success)
				{
					PELVAVIOWin32Support.GetWindowText(hWnd, stringBuilder, stringBuilder.Capacity);
					if (stringBuilder.ToString().Length != 0)
					{
						s_hwndAdvisorMessageWindow = hWnd;
						return (false);
					}
				}
			}
			return (true);
		}

		/// <summary>
		/// Activate or terminate an existing instance
		/// </summary>
		/// <param name="hwndInstance">Window handle</param>
		/// <param name="nProcId">Process id of the instance</param>
		/// <param name="bTerminate">Terminate the instance, true, don't terminate, false</param>
		private static void ActivateOrTerminateWindow(IntPtr hwndInstance, int nProcId, bool bTerminate)
		{
			PELVAVIOWin32Support.ManagedWindowPlacement managedWindowPlacement = new PELVAVIOWin32Support.ManagedWindowPlacement();
			PELVAVIOWin32Support.GetWindowPlacement(hwndInstance, managedWindowPlacement);
			// 3 = SW_SHOWMAXIMIZED, 1 = SW_SHOWNORMAL
			if (bTerminate || (managedWindowPlacement.showCmd != PELVAVIOWin32Support.SW_SHOWMAXIMIZED && managedWindowPlacement.showCmd != PELVAVIOWin32Support.SW_SHOWNORMAL))
			{
				s_nLookForAdvisorProcessId = nProcId;
				PELVAVIOWin32Support.CallBack callbackEnumWindows = new PELVAVIOWin32Support.CallBack(FindAdvisorMessageWindow);
				PELVAVIOWin32Support.EnumWindows(callbackEnumWindows, nProcId);
				if (bTerminate)
					PELVAVIOWin32Support.SendMessage(s_hwndAdvisorMessageWindow, AdvisorMessageWindow.WM_TERMINATE_ADVISOR, 0, 0);
				else
					PELVAVIOWin32Support.SendMessage(s_hwndAdvisorMessageWindow, AdvisorMessageWindow.WM_ACTIVATE_MINIMIZED_ADVISOR, 0, 0);
			}
			else
				PELVAVIOWin32Support.SetForegroundWindow(hwndInstance);
		}

		/// <summary>
		/// Switch to notifications message view
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void mnuViewNotifications_Click(object sender, System.EventArgs e)
		{
			if (m_viewState != ViewState.Notifications)
				ShowNotifications();
		}

		/// <summary>
		/// Switch to connection history view
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void mnuViewConnectHistory_Click(object sender, System.EventArgs e)
		{
			if (m_viewState != ViewState.ConnectHistory)
			ShowConnectHistory();
		}

		/// <summary>
		/// Show notification messages in the grid
		/// </summary>
		private void ShowNotifications()
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

				m_viewState = ViewState.Notifications;
				mnuViewConnectHistory.Checked = false;
				mnuViewNotifications.Checked = true;
				btnMarkAsRead.Enabled = true;
				btnDeleteAllRead.Enabled = true;
				btnMarkAllAsRead.Enabled = true;
				m_advisorDataGrid.SetDataView("Notifications", m_dataViewNotifications);

				cboServers_SelectedIndexChanged(null, null);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Show connection history in the grid
		/// </summary>
		private void ShowConnectHistory()
		{
			try
			{
				this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
				m_viewState = ViewState.ConnectHistory;
				mnuViewConnectHistory.Checked = true;
				mnuViewNotifications.Checked = false;
				btnMarkAsRead.Enabled = false;
				btnDeleteAllRead.Enabled = false;
				btnMarkAllAsRead.Enabled = false;

				// clear the existing collection
				m_notificationDataSet.ConnectEvents.Rows.Clear();

				// populate data collection with connect events
				foreach (AdvisorLibrary.Server server in m_servers)
				{
					foreach (AdvisorLibrary.ConnectEvent connectEvent in server.ConnectEvents)
					{
						NotificationData.ConnectEventsRow connectEventRow =
							m_notificationDataSet.ConnectEvents.NewConnectEventsRow();
						connectEventRow.ServerName = server.Name;
						connectEventRow.EventType = (int) connectEvent.EventType;
						connectEventRow.EventTime = connectEvent.EventTime;
						connectEventRow.Message = connectEvent.Message;
						connectEventRow.EventTypeDescription = connectEvent.EventType.ToString();
						m_notificationDataSet.ConnectEvents.Rows.Add(connectEventRow);
					}
				}

				// create data view if necessary
				if (m_dataViewConnectEvents == null )
				{
					m_dataViewConnectEvents = new DataView(m_notificationDataSet.ConnectEvents);
					m_dataViewConnectEvents.Sort = "ServerName, EventTime";
					m_dataViewConnectEvents.AllowEdit = false;
					m_dataViewConnectEvents.AllowDelete = false;
					m_dataViewConnectEvents.AllowNew = false;
				}
				m_advisorDataGrid.SetDataView("ConnectEvents", m_dataViewConnectEvents);
				cboServers_SelectedIndexChanged(null, null);
			}
			finally
			{
				this.Cursor = System.Windows.Forms.Cursors.Default;
			}
		}

		/// <summary>
		/// Determines how many unread messages exist in the collection
		/// </summary>
		/// <returns>Number of unread messages in the collection</returns>
		private int GetUnreadCount()
		{
			// create data view
			DataView dataView = new DataView(m_notificationDataSet.DesktopNotifications);
			dataView.RowFilter = "[IsRead] = 0";
			return (dataView.Count);
		}

		/// <summary>
		/// Refreshes the data grid
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void mnuViewRefresh_Click(object sender, System.EventArgs e)
		{
			string sSaveRowFilter = ((DataView) m_advisorDataGrid.DataSource).RowFilter;
			if (m_viewState == ViewState.Notifications)
				ShowNotifications();
			else
				ShowConnectHistory();
			((DataView) m_advisorDataGrid.DataSource).RowFilter = sSaveRowFilter;
		}

		/// <summary>
		/// Filter the data view based on the selected server
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments</param>
		private void cboServers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			DataView dataView = (DataView) m_advisorDataGrid.DataSource;
			if(dataView == null)
				return;
			if(cboServers.SelectedIndex == 0)
				dataView.RowFilter = "";
			else
				dataView.RowFilter = string.Format("[ServerName]='{0}'", Convert.ToString(cboServers.SelectedItem).Replace("'", "''"));
		}

		/// <summary>
		/// Populates the server combo box
		/// </summary>
		private void PopulateServerComboBox()
		{
			string sSelected = cboServers.SelectedIndex < 0 ? "" : cboServers.SelectedItem.ToString();
			cboServers.Items.Clear();
			cboServers.Items.Add("All Servers");
			foreach (AdvisorLibrary.Server server in m_servers)
			{
				cboServers.Items.Add(server.Name);
			}
			int nSelected = cboServers.FindString(sSelected);
			cboServers.SelectedIndex = (nSelected < 0 ? 0 : nSelected);
		}

		/// <summary>
		/// Updates the icon for state of responses
		/// </summary>
		private void UpdateIcon()
		{
			UpdateIcon(false);
		}

		/// <summary>
		/// (Re)Initializes the tray icon
		/// </summary>
		/// <param name="bForceNewIcon">True to replace tray icon no matter what the previous one was</param>
		private void UpdateIcon(bool bForceNewIcon)
		{
			foreach (AdvisorLibrary.Server server in m_servers)
			{
				if( server.State != AdvisorLibrary.ServerState.Connected)
				{
					AdvisorLibrary.ConnectEvent lastError = server.ConnectEvents.GetLastError();
					if(lastError != null && (server.Name.CompareTo(m_sLastErrorServer) != 0 || lastError.Message.CompareTo(m_sLastErrorMessage) != 0))
					{
						m_sLastErrorServer = server.Name;
						m_sLastErrorMessage = lastError.Message;
						PopupWindow popupWindow = new PopupWindow();
						AdvisorLibrary.DesktopNotification desktopNotification = new ELM.AdvisorLibrary.DesktopNotification(m_sLastErrorMessage);
						popupWindow.DoResponse(desktopNotification);
					}
					SetIcon(IconState.Error, bForceNewIcon);
					return;
				}
			}
			if (m_servers.Count == 0)
			{
				SetIcon(IconState.Disabled, bForceNewIcon);
			}
			else if (m_nUnreadCount > 0)
			{
				SetIcon(IconState.Received, bForceNewIcon);
			}
			else
			{
				SetIcon(IconState.Normal, bForceNewIcon);
			}
		}

		/// <summary>
		/// Delete all read command event handler
		/// </summary>
		/// <param name="sender">Event source</param>
		/// <param name="e">Event arguments.</param>
		private void mnuDeleteAllRead_Click(object sender, System.EventArgs e)
		{
			if(m_viewState != ViewState.Notifications)
				return;
			ArrayList alRowsToDelete = new ArrayList();
			for(int nIndex = 0; nIndex < m_dataViewNotifications.Count; nIndex++)
			{
				DataRowView dataRowView = m_dataViewNotifications[nIndex];
				if(Convert.ToBoolean(dataRowView["IsRead"]) == true)
					alRowsToDelete.Add(nIndex);
			}
			for(int nIndex =alRowsToDelete.Count - 1; nIndex >= 0 ; nIndex--)
			{
				int nRowToDelete = Convert.ToInt32(alRowsToDelete[nIndex]);
				m_notificationDataSet.DesktopNotifications.Rows.Remove(m_dataViewNotifications[nRowToDelete].Row);
			}
			UpdateIcon();
		}

		/// <summary>
		/// Fully qualified path to help file
		/// </summary>
		public static string HelpFileFullPath
		{
			get
			{
				if (s_sHelpFileName == null)
				{
					// get the executing directory
					string sDocPath = Assembly.GetExecutingAssembly().Location;
					int nStart = sDocPath.LastIndexOf("\\");
					// strip of the application name, put in docs directory, and append the chm name
					s_sHelpFileName = sDocPath.Substring(0, nStart + 1) + @"WebSite\ELM.chm";
				}
				return (s_sHelpFileName);
			}
		}

		/// <summary>
		/// Show a HTML help file
		/// </summary>
		/// <param name="sTopic">HTML help file topic</param>
		/// <param name="control">Form of the client making the help request</param>
		public static void ShowHtmlHelp(string sTopic, System.Windows.Forms.Control control)
		{
            string sTopicString = null;
            if (sTopic.IndexOf("ELM_Advisor") == -1)
            {
                sTopicString = string.Format(@"/ELM_Advisor.htm#{0}", sTopic);
            }
            else
            {
                sTopicString = string.Format(@"/{0}.htm", sTopic);
            }

            Help.ShowHelp(s_controlHelp, HelpFileFullPath, sTopicString);
		}

		private void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			AdvisorAboutForm form = new AdvisorAboutForm();
			form.ShowDialog();
		}

		private void mnuHelpIndex_Click(object sender, System.EventArgs e)
		{
			ShowHtmlHelp("ELM_Advisor", this);
		}

		private void ELMAdvisorForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			if (m_frmOptions != null)
				ShowHtmlHelp(m_frmOptions.HelpTopic, m_frmOptions);
			else
				ShowHtmlHelp("ELM_Advisor", this);
		}


		private void notifyIcon_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button != MouseButtons.None)
			{
				m_bPopupBalloonShowing = false;
				// reset advisorMessageWindow.popupShowing
				PopupWindow.ClearPopupShowing();
			}
		}

		public static void PopupBalloonRead(AdvisorLibrary.DesktopNotification desktopNotification)
		{
			if (s_ELMAdvisorForm != null)
			{
				s_ELMAdvisorForm.m_bPopupBalloonShowing = false;
				if (s_ELMAdvisorForm.cboServers != null)
				{
					s_ELMAdvisorForm.cboServers.SelectedIndex = 0;
				}
				int nSelectedRow = s_ELMAdvisorForm.MarkAsRead(desktopNotification);
				s_ELMAdvisorForm.mnuOpen_Click(null, null);

				if (nSelectedRow != -1)
				{
					s_ELMAdvisorForm.m_advisorDataGrid.SelectItem(nSelectedRow);
				}
				s_ELMAdvisorForm.UpdateIcon(true);
			}
		}

		public static bool PopupBalloonShowing
		{
			get
			{
				if (s_ELMAdvisorForm == null)
					return(false);
				return (s_ELMAdvisorForm.m_bPopupBalloonShowing);
			}
			set
			{
				if (s_ELMAdvisorForm != null)
				{
					bool bOldPopupShowing = s_ELMAdvisorForm.m_bPopupBalloonShowing;
					s_ELMAdvisorForm.m_bPopupBalloonShowing = value;
					if (bOldPopupShowing == true && s_ELMAdvisorForm.m_bPopupBalloonShowing == false)
						s_ELMAdvisorForm.UpdateIcon(true);
				}
			}
		}

		public static bool MainWindowIsShowing
		{
			get
			{
				return (s_ELMAdvisorForm != null && s_ELMAdvisorForm.m_bMainWindowIsShowing);
			}
		}

		private void menuItemDeleteAll_Click(object sender, System.EventArgs e)
		{
            if (m_viewState != ViewState.Notifications)
            {
                for (int i = m_dataViewConnectEvents.Count - 1; i >= 0; i--)
                {
                    m_notificationDataSet.ConnectEvents.Rows.Remove(m_dataViewConnectEvents[i].Row);
                }
                return;
            }
			for (int i = m_dataViewNotifications.Count - 1; i >= 0; i--)
			{
				m_notificationDataSet.DesktopNotifications.Rows.Remove(m_dataViewNotifications[i].Row);
			}
			m_nUnreadCount = GetUnreadCount();
			UpdateIcon();
		}

		private void ELMAdvisorForm_Move(object sender, System.EventArgs e)
		{
			if (m_bMainWindowIsShowing && Left >= 0 )
			{
				m_rectangleWindowPosition.Location = this.Location;
				m_sPosition = string.Format("{0},{1},{2},{3}", this.Left, this.Top, this.Height, this.Width);
			}
		}

		private void mnuEdit_Popup(object sender, System.EventArgs e)
		{
			mnuDeleteAllRead.Enabled = m_viewState == ViewState.Notifications;
			mnuMarkAllRead.Enabled = m_viewState == ViewState.Notifications;
			mnuMarkAsRead.Enabled = m_viewState == ViewState.Notifications;
		}

		private void m_menuItemSave_Click(object sender, System.EventArgs e)
		{
			SaveSettings();
			SaveData();
		}

		private void mnuContext_Popup(object sender, System.EventArgs e)
		{
			mnuCtxMarkAsRead.Enabled = m_viewState == ViewState.Notifications;
			mnuCtxMarkAllAsRead.Enabled = m_viewState == ViewState.Notifications;
		}
	}
}
