/*
 * Receives window messages for the client through a NativeWindow and turns them into calls on the
 * main advisor form or into updates of popup state. One constructor ties it to the main form, so
 * the activate and terminate messages invoke that form's open and exit menu handlers. The other
 * constructor only seeds the popup deadline. A popup callback message carries a code in LParam
 * that selects shown, closed or clicked handling; each updates the static
 * ELMAdvisorForm.PopupBalloonShowing flag, this instance's own flag, or both. UpdateTimeOut
 * moves the deadline forward, and CheckPopupTimeOut clears the form's flag once that deadline has
 * passed.
 */
using System;
using System.Windows.Forms;

namespace ELM.AdvisorClient
{

    /// <summary>
    /// This is our custom message window attached to the advisor client.  This permits us to handle multiple messages
    /// posted to the threads of the advisor client.
    /// </summary>
    public class AdvisorMessageWindow : NativeWindow
    {
        /// <summary>
        /// Message numbers compared with message.Msg in WndProc; a sender must post exactly these
        /// values.
        /// </summary>
        public const int WM_ACTIVATE_MINIMIZED_ADVISOR = 0x0403;
        public const int WM_TERMINATE_ADVISOR = 0x0405;
        public const int WM_POPUP_WINDOW_CALLBACK = 0x0407;

        /// <summary>
        /// 100 milliseconds added on top of every span given to UpdateTimeOut.
        /// </summary>
        private static TimeSpan s_timeSpanForFunctionCall = new TimeSpan(0, 0, 0, 0, 100);

        // This member variable contains the main advisor form, if any.
        private ELMAdvisorForm m_formAdvisor;

        /// <summary>
        /// This constructor is used to handle messages to the main form of the advisor client.
        /// </summary>
        /// <param name="formAdvisor">The main advisor form</param>
        public AdvisorMessageWindow(ELMAdvisorForm formAdvisor)
        {
            // Only this constructor sets the form. An instance built with the other constructor
            // ignores the activate and terminate messages.
            m_formAdvisor = formAdvisor;
        }

        /// <summary>
        /// This constructor is used to handle messages to the message pop-up window.
        /// </summary>
        /// <param name="dateTimeTimeOut">The current time of the system tray popup window.</param>
        public AdvisorMessageWindow(DateTime dateTimeTimeOut)
        {
            // Used as the deadline that CheckPopupTimeOut compares with the current time.
            m_DateTimeTimeOut = dateTimeTimeOut;
        }

        // This member variable contains the current desktop notification being displayed.
        private ELM.AdvisorLibrary.DesktopNotification m_desktopNotification;

        /// <summary>
        /// This property sets the current desktop notification being displayed.  This is used when a callback occurs 
        ///   so this class can determine which desktop notification was clicked.
        /// </summary>
        public ELM.AdvisorLibrary.DesktopNotification DesktopNotificationData
        {
            set
            {
                // Stored so that PopupClicked can pass on the notification that was shown; it
                // stays null until set.
                m_desktopNotification = value;
            }
        }

        /// <summary>
        /// This function calls the popup balloon read callback passig the desktop notification being displayed.
        /// </summary>
        public void PopupClicked()
        {
            // Hands the stored notification to the form's static handler, then clears only the
            // local flag. The form's PopupBalloonShowing flag is not changed here.
            ELMAdvisorForm.PopupBalloonRead(m_desktopNotification);
            m_bPopupIsShowingOrWillShow = false;
        }

        /// <summary>
        /// Member variable containing whether or not the balloon popup (notification item) is currently showing
        /// or is about to be shown in our advisor window.
        /// </summary>
        private bool m_bPopupIsShowingOrWillShow = false;

        /// <summary>
        /// This property gets or sets whether the popup is currently shown or about to be shown.
        /// </summary>
        public bool PopupShowingOrWillShow
        {
            get
            {
                return m_bPopupIsShowingOrWillShow;
            }
            set
            {
                m_bPopupIsShowingOrWillShow = value;
            }
        }

        /// <summary>
        /// Member variable use to reset the ELMAdvisorForm.PopupBalloonShowing to flase because
        /// the Windows message sometimes does not get sent.
        /// </summary>
        private DateTime m_DateTimeTimeOut = System.DateTime.Now;
        /// <summary>
        /// Sets the timeout for the popup balloon showing member variable
        /// in ELMAdvisor Form.
        /// </summary>
        public DateTime TimeOut
        {
            set
            {
                m_DateTimeTimeOut = value;
            }

            get
            {
                return m_DateTimeTimeOut;
            }
        }

        /// <summary>
        /// Call is made everytime the PopupBalloon is called to Update the timeout
        /// </summary>
        public TimeSpan UpdateTimeOut
        {
            set
            {
                // Measured from the moment of the call. Example: a 5-second span gives a deadline
                // 5.1 seconds from now.
                m_DateTimeTimeOut = System.DateTime.Now + value + AdvisorMessageWindow.s_timeSpanForFunctionCall;
            }
        }

        /// <summary>
        /// If the current time is greater than the m_DateTimeTimeOut, 
        /// the ELMAdvisor Form popup windows is reset.
        /// </summary>
        public void CheckPopupTimeOut()
        {
            // This only clears the form's static flag; this instance's own flag is left as it is.
            if (System.DateTime.Now >= m_DateTimeTimeOut)
                ELMAdvisorForm.PopupBalloonShowing = false;
        }

        /// <summary>
        /// This is called when we have recieved the popup shown callback.
        /// </summary>
        public void PopupShown()
        {
            // Sets both flags, so the form and this window agree that a popup is up.
            ELMAdvisorForm.PopupBalloonShowing = true;
            m_bPopupIsShowingOrWillShow = true;
        }

        /// <summary>
        /// This is called when we have recieved the popup closed callback.
        /// </summary>
        public void PopupClosed()
        {
            ELMAdvisorForm.PopupBalloonShowing = false;
            m_bPopupIsShowingOrWillShow = false;
        }

        /// <summary>
        /// This overrides the message handling to ensure we answer the message
        /// window.
        /// </summary>
        /// <param name="message"></param>
        protected override void WndProc(ref Message message)
        {
            // Each recognized message is handled and then also passed to base.WndProc, like every
            // other message.
            switch (message.Msg)
            {
                case WM_ACTIVATE_MINIMIZED_ADVISOR:
                    if (m_formAdvisor != null)
                        m_formAdvisor.mnuOpen_Click(null, null);
                    break;
                    
                case WM_TERMINATE_ADVISOR:
                    if (m_formAdvisor != null)
                        m_formAdvisor.mnuExit_Click(null, null);
                    break;

                case WM_POPUP_WINDOW_CALLBACK:
                    // LParam holds the callback code. NIN_BALLOONHIDE (1027) and NIN_BALLOONTIMEOUT (1028) are both
                    // treated as closed, and any other code is ignored.
                    switch ((int)message.LParam)
                    {
                        case Win32Support.PELVAVIOWin32Support.NIN_BALLOONSHOW:
                            PopupShown();
                            break;

                        case Win32Support.PELVAVIOWin32Support.NIN_BALLOONHIDE:
                            PopupClosed();
                            break;

                        case Win32Support.PELVAVIOWin32Support.NIN_BALLOONTIMEOUT:
                            PopupClosed();
                            break;

                        case Win32Support.PELVAVIOWin32Support.NIN_BALLOONUSERCLICK:
                            PopupClicked();
                            break;
                    }
                    break;
            }

            // Lets NativeWindow complete default handling for every message, including the ones
            // handled above.
            base.WndProc (ref message);
        }
    }
}
