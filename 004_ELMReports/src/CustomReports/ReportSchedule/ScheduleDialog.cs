/*
 * Edits a report schedule through a two-tab wizard: one tab holds timing and scope, the other
 * holds delivery. Edit, New and EmailReport load or create a Schedule into m_pSchedule and set
 * m_pSession. BindData then copies the schedule's definition into the child controls before the
 * dialog is shown. On finish, the handler reads the controls back into the same definition. It
 * then stores the schedule through the session, or, when m_report was set by EmailReport, renders
 * that report and emails it at once. Email-only mode removes the schedule tab and nulls
 * m_ScheduleType, so both BindData and the finish handler branch on that null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ELM.Common;
using ELM.Common.Database;
using ELM.Wizards;
using PELVAVIO.Utils.Extensions.EnumExtensions;
using PELVAVIO.Utils.Strings;
using PELVAVIO.Tpf.Reports;

namespace ELM.Reports.CustomReports.ReportSchedule
{
    public partial class ScheduleDialog : PELVAVIOWizardDialog
    {

        #region Methods

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first. The designer sets HasDataRange and
        /// HasAgentCategories to false and Session to null, and the assignments below then replace
        /// those values with the caller's.
        /// </summary>
        public ScheduleDialog(Session session, bool bHasDateRange, bool bHasAgentCategories, PELVAVIODateRange dateRange)
		{
			InitializeComponent();

            // The handler's bool result reports to the wizard base whether finishing succeeded.
            this.OnFinish += new WizardButtonEventHandler( ScheduleDialog_OnFinish );

            // This range takes precedence in BindData over the schedule's stored range unless it
            // equals NoChange.
            m_ScheduleType.DateRange = dateRange;
            m_ScheduleType.Session = session;
            m_ScheduleType.HasDataRange = bHasDateRange;
            m_ScheduleType.HasAgentCategories = bHasAgentCategories;

            this.OnWizardPageChanging += new WizardPageChanging(ScheduleDialog_OnWizardPageChanging);
        }
        #endregion Constructor

        /// <summary>
        /// Sets the wizard title and description from the tab index, 0 for schedule and 1 for
        /// delivery; any other index leaves them unchanged. It always returns true and never
        /// touches e.Cancel.
        /// </summary>
        private bool ScheduleDialog_OnWizardPageChanging( object sender, TabControlCancelEventArgs e )
        {
            PELVAVIOTabControl tabControl = sender as PELVAVIOTabControl;
            if( tabControl != null )
            {
                if( tabControl.SelectedIndex == 0 )
                {
                    this.WizardTitle = "Report Schedule and Scope";
                    this.WizardDescription = "Define report delivery schedule, and if applicable, report date range and Monitoring Categories";
                }
                else if( tabControl.SelectedIndex == 1 )
                {
                    this.WizardTitle = "Report Delivery and Format";
                    this.WizardDescription = "Define report format, delivery method, and destination";
                }
            }
            // Runs for any sender, so if this event fires it overwrites the caption that
            // EmailReport set.
            this.Text = "ELM Editor Report Schedule Properties";
            return true;
        }

        #region Show Methods

        /// <summary>
        /// GetSchedule fills m_pSchedule through an out parameter. When no schedule matches the
        /// index, nothing is bound or shown and the caller gets no signal.
        /// </summary>
        public void Edit(Session session, Guid guidScheduleIdx)
        {
            m_pSession = session;
            Schedule.GetSchedule(session, guidScheduleIdx, out m_pSchedule);
            if (m_pSchedule != null)
            {
                // Replaces the range passed to the constructor with the stored one, so BindData
                // selects the stored range unless it is NoChange.
                m_ScheduleType.DateRange = m_pSchedule.Definition.DateRange;
                BindData();
                // Modeless, in properties style, while New opens in wizard style.
                Show(WizardStyleType.Properties);
            }
        }

        /// <summary>
        /// Builds a fresh schedule for the report. The constructor's date range is kept, so
        /// BindData prefers it over the new schedule's default.
        /// </summary>
        public void New(Session session, Guid guidReportIdx)
        {
            m_pSession = session;
            m_pSchedule = Schedule.New(session, guidReportIdx);
            BindData();
            Show(WizardStyleType.Wizard);
        }

        /// <summary>
        /// Prepares a one-off email of an already built report. A null report returns without
        /// showing anything. Setting m_report makes the finish handler deliver immediately instead
        /// of storing a schedule.
        /// </summary>
        public void EmailReport(Report report)
        {
            if (report == null)
            {
                return;
            }
            this.m_report = report;



            // Clean the dialog for an email only
            m_pSession = m_report.Session;
            m_pSchedule = Schedule.New(m_pSession, m_report.Id);
            // The schedule control is detached and nulled before its page is removed. BindData
            // skips the schedule section and the finish handler forces Frequency to Once because
            // of this null.
            m_tabPage1.Controls.Remove(m_ScheduleType);
            m_ScheduleType = null;
            TabControl.Controls.Remove(m_tabPage1);
            m_tabPage1 = null;
            this.Name = "ScheduleDialog";
            this.WizardDescription = "Define ELM Editor report email destination";
            this.WizardTitle = "Email ELM Editor Report";
            this.Text = "Email ELM Editor Report";
            BindData();

            // SetEmailOnly runs after BindData has filled the delivery fields, and the dialog then
            // opens modally, unlike Edit and New.
            if (m_Delivery != null)
            {
                m_Delivery.SetEmailOnly();
                this.ShowDialog(WizardStyleType.Properties);
            }
        }

        #endregion Show Methods

        #endregion Methods

        #region Properties
        /// <summary>
        /// The setter swaps the schedule without rebinding the controls. The finish handler writes
        /// into whichever schedule is set at that moment.
        /// </summary>
        public Schedule Schedule
		{
			get
			{
				return m_pSchedule;
            }
            set
            {
                m_pSchedule = value;
            }
		}

        /// <summary>
        /// Both index properties dereference m_pSchedule, so they need Edit or New to have loaded a
        /// schedule first; a null schedule throws NullReferenceException.
        /// </summary>
        public Guid ReportIdx
        {
            get
            {
                return m_pSchedule.ReportIDX;
            }
        }

        public Guid ScheduleIdx
        {
            get
            {
                return m_pSchedule.ScheduleIDX;
            }
        }
        #endregion Properties

        #region Private

        #region Member Variables
        private TabPage m_tabPage2;

		/// <summary>
		/// Null after EmailReport. Every use in BindData and the finish handler checks for this
		/// first.
		/// </summary>
		private ScheduleType m_ScheduleType;
		private DeliveryTypeControl m_Delivery;

		/// <summary>
		/// The schedule being edited. The finish handler writes the control values back into its
		/// Definition.
		/// </summary>
		private Schedule m_pSchedule;
		private Session	m_pSession;
        /// <summary>
        /// Set only by EmailReport. A non-null value selects immediate email delivery on finish.
        /// </summary>
        private Report m_report;
        #endregion Member Variables

        #region Methods

        #region User Interface

        /// <summary>
        /// Copies m_pSchedule.Definition into the controls. Each combo is matched by the text of an
        /// enum value through FindString, which returns the first item beginning with that text,
        /// ignoring case, or -1. A miss or an out-of-range index falls back to item 0. The method
        /// ends by letting the base class update its navigation buttons.
        /// </summary>
        private void BindData()
        {
            int nFindString;

            // Show Schedule types
            if (m_ScheduleType != null)
            {
                //
                // If you changes the sequence or order of the enums in "ScheduleTypeEnum" ensure that this code is modified to reflect the change. 	
                //
                nFindString = m_ScheduleType.m_Type.FindString(this.Schedule.Definition.Frequency.ToString());
                // Requires the combo items to follow ScheduleTypeEnum's order one to one. A
                // Frequency whose name matches no item gives -1, which is reset to 0 and selects
                // the first item.
                if (nFindString < 0 || nFindString > EnumHandler<ScheduleTypeEnum>.Count - 1)
                {
                    nFindString = 0;
                }

                m_ScheduleType.m_Type.SelectedIndex = nFindString;

				//
				// If you change the sequence or order of the enum "PELVAVIODateRange" in "ELM.Common.Database.cs" 
                // ensure that this code is modified to reflect the change. 	
				//
				if (m_ScheduleType.HasDataRange)
				{
					// Any exception while selecting the range is swallowed, and the combo keeps
					// its previous selection.
					try
					{
						if (m_ScheduleType._ComboBox_ReportDateRange.Items.Count > 0)
						{
							// The dialog's own DateRange wins unless it is NoChange, in which case
							// the schedule's stored range is looked up by its display string.
							if (m_ScheduleType.DateRange != PELVAVIODateRange.NoChange)
							{
								nFindString = m_ScheduleType._ComboBox_ReportDateRange.FindString(m_ScheduleType.DateRange.ToDisplayString());
							}
							else
							{
								nFindString = m_ScheduleType._ComboBox_ReportDateRange.FindString(this.Schedule.Definition.DateRange.ToDisplayString());
							}

							if (nFindString < 0 || nFindString > EnumHandler<PELVAVIODateRange>.Count)
							{
								nFindString = 0;
							}

							m_ScheduleType._ComboBox_ReportDateRange.SelectedIndex = nFindString;
						}
					}
					catch (Exception)
					{
					}
				}

                //
                // Set Checkboxes for Agent Categories
                //
                if (m_ScheduleType.HasAgentCategories)
                {
                    try
                    {
                        if (m_ScheduleType.m_checkListBox_AgentCategories.Items.Count > 0)
                        {
                            // Categories are stored as one semicolon-separated string. For example
                            // "A;;B;" splits into "A", "", "B" and "". The empty parts are
                            // skipped, and "A" and "B" are checked if an item begins with them.
                            // Names with no match are ignored, and items already checked are never
                            // unchecked.
                            string agtCat = this.Schedule.Definition.AgentCategories;
                            string[] sAgtCat_arr = agtCat.Split(';');
                            foreach (string cat_str in sAgtCat_arr)
                            {
                                if (!string.IsNullOrEmpty(cat_str))
                                {
                                    int n = m_ScheduleType.m_checkListBox_AgentCategories.FindString(cat_str);
                                    if (n >= 0)
                                    {
                                        m_ScheduleType.m_checkListBox_AgentCategories.SetItemChecked(n, true);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }


                }

                //
                // Schedule options
                //
                DateTime scheduleDateTime = DateTime.Now;
                string day = string.Empty;
                int monthlyDay;

                // First treats RunOnDay as a day of the month. For example, with RunOnDay "31" and
                // RunAtTime "14:30" in a 30-day month, the day clamps to 30 and the result is the
                // 30th of the current month at 14:30.
                try
                {
                    //==========================================
                    // Monthly
                    //==========================================
                    monthlyDay = Convert.ToInt32(this.Schedule.Definition.RunOnDay);
                    day = monthlyDay.ToString();
                    DateTime now = DateTime.Now;
                    DateTime runAtTime = DateTime.Parse(this.Schedule.Definition.RunAtTime);
                    scheduleDateTime = new DateTime(now.Year, now.Month, Math.Min(monthlyDay, DateTime.DaysInMonth(now.Year, now.Month))).Add(runAtTime.TimeOfDay);
                }
                catch
                {
                    //===================================
                    // Once and Daily 
                    //===================================
                    day = this.Schedule.Definition.RunOnDay;
                    // Reached when RunOnDay is not an integer or RunAtTime fails to parse. The day
                    // text, such as the short date the finish handler stores for Once, is joined
                    // with the time and parsed as one value. If this parse fails, the exception
                    // leaves BindData uncaught.
                    scheduleDateTime = DateTime.Parse(day + " " + this.Schedule.Definition.RunAtTime);
                }

                // If no item begins with the day text, FindString gives -1, which clears the
                // selection.
                m_ScheduleType.m_RunOn.SelectedIndex = m_ScheduleType.m_RunOn.FindString(day);
                m_ScheduleType.m_RunAt.Value = scheduleDateTime;

                // Set the day check boxes
                m_ScheduleType.m_Mon.Checked = this.Schedule.Definition.RunOnMonday;
                m_ScheduleType.m_Tue.Checked = this.Schedule.Definition.RunOnTuesday;
                m_ScheduleType.m_Wed.Checked = this.Schedule.Definition.RunOnWednesday;
                m_ScheduleType.m_Thu.Checked = this.Schedule.Definition.RunOnThursday;
                m_ScheduleType.m_Fri.Checked = this.Schedule.Definition.RunOnFriday;
                m_ScheduleType.m_Sat.Checked = this.Schedule.Definition.RunOnSaturday;
                m_ScheduleType.m_Sun.Checked = this.Schedule.Definition.RunOnSunday;
            }

            // Show Delivery types
            if (m_Delivery != null)
            {
                // The clamp to 0 or 1 means binding can select only the first two delivery types.
                nFindString = m_Delivery.m_Type.FindString(m_pSchedule.Definition.Delivery.DeliveryType.ToString());

                if (nFindString < 0 || nFindString > 1)
                {
                    nFindString = 0;
                }

                m_Delivery.m_Type.SelectedIndex = nFindString;

                m_Delivery.m_Email.Text = m_pSchedule.Definition.Delivery.EmailSendTo;
                m_Delivery.m_MailServer.Text = m_pSchedule.Definition.Delivery.EmailServer;
                m_Delivery.m_Filename.Text = m_pSchedule.Definition.Delivery.Filename;
                m_Delivery.m_textBoxFromEmail.Text = m_pSchedule.Definition.Delivery.EmailFrom;
                m_Delivery.m_checkBoxUseSmtpAuthentication.Checked = m_pSchedule.Definition.Delivery.UseSmtpAuthentication;
                if( m_pSchedule.Definition.Delivery.UseSmtpAuthentication )
                {
                    // This flag is only ever raised here, never cleared.
                    m_Delivery.m_bShowSMTPAuthentication = true;
                }
                m_Delivery.m_textBoxSmtpUserName.Text = m_pSchedule.Definition.Delivery.SmtpUsername;
                m_Delivery.m_textBoxSmtpPassword.Text = m_pSchedule.Definition.Delivery.SmtpPassword;

				//
				// If you change the sequence or the enums in "PELVAVIO.Tpf.Reports.Formats"
                // ensure that this code is modified to reflect the change. 	
				nFindString = m_Delivery.m_comboBoxFileFormat.FindString(m_pSchedule.Definition.Delivery.DeliveryFormat.ToString().ToUpper());
                if (nFindString < 0 || nFindString > 1)
                {
                    nFindString = 0;
                }

                m_Delivery.m_comboBoxFileFormat.SelectedIndex = nFindString;
	
				// If you change the sequence or the order enums in "PELVAVIO.Tpf.Reports.PageOrientations"
                // ensure that this code is modified to reflect the change.
				nFindString = m_pSchedule.Definition.Delivery.DeliveryOrientation;
                if (nFindString < 0 || nFindString > 1)
                {
                    nFindString = 0;
                }

				m_Delivery.m_comboBoxOrientation.SelectedIndex = nFindString;
            }

            base.EnableDisableNextBackButtons();

        }
        #endregion User Interface

        #region Schedule Wizard Events

        /// <summary>
        /// Create/Update Schedule.
        /// </summary>
        private bool ScheduleDialog_OnFinish(object sender, EventArgs e)
        {
            // Copies the controls back into the schedule, then stores it or emails the report. It
            // returns false if delivery validation fails or any exception is raised, and true
            // otherwise.
            bool bOk = true;
            Cursor cursorSave = Cursor.Current;
            
            PELVAVIO.Tpf.Reports.ReportProvider SystemProvider;
            PELVAVIO.Tpf.Reports.Formats defaultFormatter;
            string formatString;

            try
            {
                // Get the current settings on the delivery options to see if we have valid options
                if (m_Delivery.IsValid() == false)
                {
                    // Returns before the cursor changes or any field is written, so the schedule
                    // is untouched.
                    return false;
                }
                // The finally block restores the saved cursor on every path after this point.
                Cursor.Current = Cursors.WaitCursor;

                //
                // Save schedule settings
                //
                if (m_ScheduleType == null)
                {
                    // Email-only mode has no schedule controls, so only the frequency is set; run
                    // day, time and weekdays stay as Schedule.New left them.
                    this.Schedule.Definition.Frequency = ScheduleTypeEnum.Once;
                }
                else
                {
                    // The combo text must equal a ScheduleTypeEnum name, ignoring case. Otherwise
                    // Enum.Parse throws, the message is shown, and the method returns false.
                    this.Schedule.Definition.Frequency = (ScheduleTypeEnum)Enum.Parse(typeof(ScheduleTypeEnum), m_ScheduleType.m_Type.Text, true);

                    if (this.Schedule.Definition.Frequency == ScheduleTypeEnum.Once)
                    {
                        // Once stores a date in the current culture's short date pattern, and the
                        // time below uses the short time pattern. BindData parses both back under
                        // that culture.
                        this.Schedule.Definition.RunOnDay = m_ScheduleType.m_RunAt.Value.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                    }
                    else
                    {
                        this.Schedule.Definition.RunOnDay = m_ScheduleType.m_RunOn.Text;
                    }

                    this.Schedule.Definition.RunAtTime = m_ScheduleType.m_RunAt.Value.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern);

                    this.Schedule.Definition.RunOnMonday = m_ScheduleType.m_Mon.Checked;
                    this.Schedule.Definition.RunOnTuesday = m_ScheduleType.m_Tue.Checked;
                    this.Schedule.Definition.RunOnWednesday = m_ScheduleType.m_Wed.Checked;
                    this.Schedule.Definition.RunOnThursday = m_ScheduleType.m_Thu.Checked;
                    this.Schedule.Definition.RunOnFriday = m_ScheduleType.m_Fri.Checked;
                    this.Schedule.Definition.RunOnSaturday = m_ScheduleType.m_Sat.Checked;
                    this.Schedule.Definition.RunOnSunday = m_ScheduleType.m_Sun.Checked;

					this.Schedule.Definition.DateRange = m_ScheduleType.SelectedDateRange;
                    this.Schedule.Definition.AgentCategories = m_ScheduleType.SelectedAgentCategories;
                }

                //
                // Save sechedule delivery settings
                //
                this.Schedule.Definition.Delivery = ScheduleDelivery.New();

				// A fresh delivery object drops the previous values, so fields of the type not
				// chosen end up as ScheduleDelivery.New leaves them. The type is parsed from the
				// combo text up to its first space.
				this.Schedule.Definition.Delivery.DeliveryType = (ScheduleDeliveryType)Enum.Parse(typeof(ScheduleDeliveryType), m_Delivery.m_Type.Text.Split(' ')[0], true);


                // Get a mapping to the report provider so we can have the default format
                SystemProvider = new PELVAVIO.Tpf.Reports.ReportProvider();
                // This provider's default format is used below when no file format is selected.
                defaultFormatter = SystemProvider.DefaultFormatter;
                

				// Set only when the combo is visible. The Email and File branches below may
				// overwrite it again.
				if (m_Delivery.m_comboBoxFileFormat.Visible == true)
				{
					// If you change the sequence or the order of the enums "PELVAVIO.Tpf.Reports.Formats" ensure 
					// that the following is modified to accretiely reflect the change.	
					this.Schedule.Definition.Delivery.DeliveryFormat = (PELVAVIO.Tpf.Reports.Formats)Enum.Parse(typeof(PELVAVIO.Tpf.Reports.Formats), m_Delivery.m_comboBoxFileFormat.SelectedItem.ToString(), true);
				}

				// Stored as a raw index, matching how BindData reads it back.
				if (m_Delivery.m_comboBoxOrientation.Visible == true)
				{
					this.Schedule.Definition.Delivery.DeliveryOrientation = m_Delivery.m_comboBoxOrientation.SelectedIndex;
				}

                if (this.Schedule.Definition.Delivery.DeliveryType == ScheduleDeliveryType.Email)
                {
                    this.Schedule.Definition.Delivery.EmailSendTo = m_Delivery.m_Email.Text;
                    this.Schedule.Definition.Delivery.EmailServer = m_Delivery.m_MailServer.Text;
                    this.Schedule.Definition.Delivery.EmailFrom = m_Delivery.m_textBoxFromEmail.Text;
                    this.Schedule.Definition.Delivery.UseSmtpAuthentication = m_Delivery.m_checkBoxUseSmtpAuthentication.Checked;
                    this.Schedule.Definition.Delivery.SmtpUsername = m_Delivery.m_textBoxSmtpUserName.Text;
                    this.Schedule.Definition.Delivery.SmtpPassword = m_Delivery.m_textBoxSmtpPassword.Text;
                    // The item is reshaped by the upper-first-only format and parsed ignoring
                    // case. A failure is swallowed, leaving the format set earlier or the delivery
                    // object's initial value.
                    try
                    {
                        if (m_Delivery.m_comboBoxFileFormat.SelectedIndex < 0)
                        {
                            this.Schedule.Definition.Delivery.DeliveryFormat = defaultFormatter;
                        }
                        else
                        {
                            PELVAVIO.Utils.Strings.StringFormatterCase formatter = new PELVAVIO.Utils.Strings.StringFormatterCase();
                            formatString = string.Format(formatter, "{0:upper-first-only}", m_Delivery.m_comboBoxFileFormat.SelectedItem.ToString());
                            this.Schedule.Definition.Delivery.DeliveryFormat = (PELVAVIO.Tpf.Reports.Formats)Enum.Parse(typeof(PELVAVIO.Tpf.Reports.Formats), formatString, true);    
                        }
                    }
                    catch { }
                }

                else if (this.Schedule.Definition.Delivery.DeliveryType == ScheduleDeliveryType.File)
                {
                    this.Schedule.Definition.Delivery.Filename = m_Delivery.m_Filename.Text;

                    try
                    {
                        // Same format rule as the Email branch: no selection means the default
                        // format, and a parse failure keeps the earlier value.
                        if (m_Delivery.m_comboBoxFileFormat.SelectedIndex < 0)
                        {
                            this.Schedule.Definition.Delivery.DeliveryFormat = defaultFormatter;
                        }
                        else
                        {
                            PELVAVIO.Utils.Strings.StringFormatterCase formatter = new PELVAVIO.Utils.Strings.StringFormatterCase();
                            formatString = string.Format(formatter, "{0:upper-first-only}", m_Delivery.m_comboBoxFileFormat.SelectedItem.ToString());
                            this.Schedule.Definition.Delivery.DeliveryFormat = (PELVAVIO.Tpf.Reports.Formats)Enum.Parse(typeof(PELVAVIO.Tpf.Reports.Formats), formatString, true);

                        }
                    }
                    catch { }
                }

                //
                // Store the schedule definition
                //		
                if( m_report != null )
                {
                    // The report is rendered as MHT between the Started and Finished timestamps
                    // and sent at once. In this mode the schedule itself is never stored.
                    ScheduleResult scheduleResult = new ScheduleResult();
                    scheduleResult.Started      = DateTime.Now;
                    scheduleResult.ReportName   = m_report.ReportName;
                    scheduleResult.ReportFullName   = m_report.ReportDefinition.GetFullName( m_pSession );
                    scheduleResult.ReportResult = m_report.GetReportAsMht();
                    scheduleResult.Finished     = DateTime.Now;
                    this.Schedule.DeliverReportWithEmail( ref scheduleResult );
                }
                else
                {
                    // The normal path persists the definition through the session captured by Edit
                    // or New.
                    this.Schedule.StoreScheduleData(m_pSession);
                    this.Refresh();
                }
            }
            catch (Exception _e)
            {
                // Any failure, including an unparseable combo value, is shown to the user and
                // reported as false.
                bOk = false;
                MessageBox.Show(_e.Message);
            }
            finally
            {
                Cursor.Current = cursorSave;
            }

            return bOk;
        }
        #endregion Schedule Wizard Events

		#endregion Methods
        #endregion Private

    }
}
