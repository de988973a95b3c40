/*
 * Shows one tray balloon per desktop notification, and keeps a new balloon from appearing while
 * the previous one still counts as showing. DoResponse finds the tray window on the calling thread
 * through NotifyWindowHandle and wraps it in one AdvisorMessageWindow shared by all instances.
 * Under a lock on that object it runs CheckPopupTimeOut and then tests the showing flag before it
 * shows anything. ClearPopupShowing resets the flag from outside, and the configured Timeout, in
 * milliseconds, goes both to the balloon and to the window's UpdateTimeOut.
 */
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text;

namespace ELM.AdvisorClient
{
	using Win32=Win32Support.PELVAVIOWin32Support;

	/// <summary>
	/// Serialization carries only instance fields such as m_nTimeout, never the static message
	/// window.
	/// </summary>
	[Serializable]
	public class PopupWindow : Response
    {
        /// <summary>
        /// One message window shared by every PopupWindow. It holds the showing flag, the timeout
        /// and the notification being shown, and it is replaced when the tray window handle
        /// changes.
        /// </summary>
        static AdvisorMessageWindow s_AdvisorMessageWindow;

        /// <summary>
        /// Lets the next DoResponse show a balloon again, and does nothing before the first balloon
        /// has created the shared window.
        /// </summary>
        public static void ClearPopupShowing()
		{
			if (s_AdvisorMessageWindow != null)
			{
				s_AdvisorMessageWindow.PopupShowingOrWillShow = false;
			}
		}

		public static AdvisorMessageWindow AdvisorMessageWindowProperty
		{
			get { return s_AdvisorMessageWindow; }
		}

        uint m_nTimeout = 5000;
        IntPtr m_notifyWindow = Win32.ZERO_INT_PTR;

        public PopupWindow() : base(ResponseType.PopupWindow)
        {
        }

        /// <summary>
        /// Must be read on the thread that owns the tray window, because only that thread's windows
        /// are enumerated. The field is reset first, so the result is zero when no window matches
        /// instead of a handle left from an earlier search.
        /// </summary>
        public IntPtr NotifyWindowHandle
        {
            get
            {
                uint threadID = Win32.GetCurrentThreadId();
                Win32.EnumThreadWndProc callBack =
                    new Win32.EnumThreadWndProc(FindNotifyWindowCallback);
                m_notifyWindow = Win32.ZERO_INT_PTR;
                Win32.EnumThreadWindows(threadID, callBack, 0);

                return m_notifyWindow;
            }
        }

		public override void DoResponse(ELM.AdvisorLibrary.DesktopNotification desktopNotification)
        {
			if (desktopNotification == null)
			{
				return;
			}

            IntPtr notifyWindowHandle = NotifyWindowHandle;
            // Without a tray window on this thread nothing is shown and the lock is never taken.
            if (notifyWindowHandle != Win32.ZERO_INT_PTR)
            {
                // Careful!!  A popup timeout could cause the s_Advisor
                // object to be nullified, which would cause several
                // null reference exceptions
                if (s_AdvisorMessageWindow == null ||
                    s_AdvisorMessageWindow.Handle != m_notifyWindow)
                {
                    // A replacement window inherits the previous TimeOut, so the wait for a
                    // balloon already showing carries over; the first window starts from now.
                    DateTime lastTimeDisplayed = DateTime.Now;
                    if (s_AdvisorMessageWindow != null)
                        lastTimeDisplayed = s_AdvisorMessageWindow.TimeOut;

                    s_AdvisorMessageWindow = new AdvisorMessageWindow(lastTimeDisplayed);
                    if (s_AdvisorMessageWindow != null)
                        s_AdvisorMessageWindow.AssignHandle(notifyWindowHandle);
                }

                bool entered = false;
                // The lock object is captured once so Exit releases the same object Enter took,
                // even if the static field is reassigned meanwhile; entered keeps Exit from
                // running when Enter did not succeed.
                AdvisorMessageWindow lockObject = s_AdvisorMessageWindow;
				try
				{
                    Monitor.Enter(lockObject, ref entered);

                    s_AdvisorMessageWindow.CheckPopupTimeOut();
                    // A notification that arrives while a balloon is showing or pending is
                    // dropped, not queued.
                    if (s_AdvisorMessageWindow.PopupShowingOrWillShow)
                    {
                        return;
                    }

                    Win32.NotifyIconData nidata = new Win32.NotifyIconData();
                    nidata.cbSize = (uint)Marshal.SizeOf(typeof(Win32.NotifyIconData));
                    nidata.hWnd = notifyWindowHandle;
                    nidata.uID = ELMAdvisorForm.NotifyIconID;
                    // True when the major version is above 5 or the minor above 0, so 5.0 fails
                    // while 5.1 and 6.0 pass. On other versions this method never sets the showing
                    // flag.
                    if (5 < Environment.OSVersion.Version.Major ||
                        0 < Environment.OSVersion.Version.Minor)
                    {
                        s_AdvisorMessageWindow.PopupShowingOrWillShow = true;
                        // allow a balloon tooltip to show up
                        // with user-specified caption and icons
                        nidata.uFlags = Win32.NotifyFlags.Message |
                            Win32.NotifyFlags.Info;
                    }
                    else
                    {
                        nidata.uFlags = Win32.NotifyFlags.Info;
                    }
                    nidata.uTimeoutOrVersion = m_nTimeout;
                    nidata.szInfo = desktopNotification.Message;
                    nidata.szInfoTitle = "ELM Advisor Notification";

                    if (s_AdvisorMessageWindow != null)
                    {
                        // The shared window records the notification and the timeout; 5000 ms
                        // becomes a TimeSpan of 5 seconds.
                        nidata.uCallbackMessage = AdvisorMessageWindow.WM_POPUP_WINDOW_CALLBACK;
                        s_AdvisorMessageWindow.DesktopNotificationData = desktopNotification;
                        s_AdvisorMessageWindow.UpdateTimeOut = new TimeSpan(0, 0, 0, 0, (int)m_nTimeout);
                    }

                    // Error and Warning entries get matching icons; every other type, and a
                    // notification without an event, gets Info.
                    ToolTipIcon toolTipIcon = ToolTipIcon.Info;
                    if (desktopNotification.Event != null)
                    {
                        if (desktopNotification.Event.EventLogType == System.Diagnostics.EventLogEntryType.Error)
                        {
                            toolTipIcon = ToolTipIcon.Error;
                        }
                        else if (desktopNotification.Event.EventLogType == System.Diagnostics.EventLogEntryType.Warning)
                        {
                            toolTipIcon = ToolTipIcon.Warning;
                        }
                    }

                    // The balloon itself is shown through the form's tray icon with the message,
                    // the chosen icon and the timeout in milliseconds.
                    ELMAdvisorForm.PopupNotifyIcon(desktopNotification.Message, toolTipIcon, (int)m_nTimeout);

                    if (5 < Environment.OSVersion.Version.Major ||
                        0 < Environment.OSVersion.Version.Minor)
                    {
                        s_AdvisorMessageWindow.PopupShowingOrWillShow = true;
                    }
                }
				finally
				{
					if (entered)
					{
						Monitor.Exit(lockObject);
					}
				}
            }
        }

        /// <summary>
        /// Only Timeout is copied; the copy starts with no notify window handle.
        /// </summary>
        public override Response Copy()
        {
            PopupWindow pWindow = new PopupWindow();
            pWindow.Timeout = Timeout;
            return pWindow;
        }

        public override void Dump()
        {
            Trace.WriteLine(String.Format("{0} object",GetType().ToString()));
            Trace.Indent();
            Trace.WriteLine(String.Format("Timeout: {0}",Timeout));
            Trace.Unindent();
        }

        public uint Timeout
        {
            get
            {
                return m_nTimeout;
            }
            set
            {
                m_nTimeout = value;
            }
        }

        /// <summary>
        /// EnumThreadWindows calls this for each window of the thread. It reads up to 256
        /// characters of the class name and accepts the first name that starts with
        /// WindowsForms10.Window.0.app followed by a digit or .0. Returning 0 ends the enumeration
        /// with that handle stored in m_notifyWindow, and returning 1 moves on to the next window.
        /// </summary>
        private int FindNotifyWindowCallback(IntPtr hWnd, uint lParam)
        {
            StringBuilder stringBuilder = new StringBuilder(256);
            Win32.GetClassName(hWnd, stringBuilder, stringBuilder.Capacity);
            Regex regexClassName = new Regex(@"^WindowsForms10\.Window\.0\.app(\d|\.0)");
            Match matchClassName = regexClassName.Match(stringBuilder.ToString());
            if (matchClassName.Success)
            {
                m_notifyWindow = hWnd;
                // stop the enumeration
                return 0;
            }
            // else keep on enumerating...
            return 1;
        }
    
    }
}
