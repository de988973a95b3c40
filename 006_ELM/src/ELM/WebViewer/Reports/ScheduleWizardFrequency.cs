/*
 * Builds the wizard page where a scheduled report's start time, frequency and start date are
 * chosen, and writes those choices back into the job description passed to the constructor.
 * CreateChildControls builds the labels, two drop-down lists, a calendar and three validators,
 * then calls CustomizePage to fill the lists and preselect the values already held in the job
 * description. OnNext copies the selections back into that same object, but only once the controls
 * exist. The custom validator rejects a start date earlier than today.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

using ELM.WebViewer.Data;
using ELM.WebViewer.WebControls;


namespace ELM.WebViewer.Reports
{
	public class ScheduleWizardFrequency : PELVAVIOWizardControl
	{
		#region Controls

        protected DropDownList m_timeDropDownList;
        protected DropDownList m_freqDropDownList;
        protected Calendar m_startCalendar;
        protected RequiredFieldValidator m_STRequiredFieldValidator;
        protected RequiredFieldValidator m_FreqRequiredFieldValidator ;
        protected CustomValidator m_CalCustomValidator;
        #endregion

        #region Private Members

        /// <summary>
        /// Shared with the caller: it is read to preselect the controls and updated in OnNext, so
        /// whoever holds this instance sees the user's choices.
        /// </summary>
        private ScheduleJobDescriptionXml jobDescription;

        #endregion

        #region Constructors

        public ScheduleWizardFrequency( ScheduleJobDescriptionXml jobDescription) : base()
        {
            this.jobDescription = jobDescription;
            // The page ID is the FrequencyPage member name as text, so it always matches that enum
            // value.
            this.ID = WizardControlPages.FrequencyPage.ToString();
            Title = "Report Frequency Page";
            TitleDescription = "Please select the start time, end time and agents to configure the report.";
            TitleImage = "../images/ScheduleWizardHeader.gif";
        }

        #endregion

        #region Event Handlers

        protected override void CreateChildControls()
        {
            base.CreateChildControls();
            Label objLabel0 = new Label();
            objLabel0.CssClass = "WizardPage";
            objLabel0.Style["LEFT"] = "8px";
            objLabel0.Style["POSITION"] = "absolute";
            objLabel0.Style["TOP"] = "100px";
            objLabel0.Width = Unit.Pixel( 216 );
            objLabel0.Text = "Select the Report's start time";
            m_timeDropDownList = new DropDownList();
            m_timeDropDownList.ID = "m_timeDropDownList";
            m_timeDropDownList.CssClass = "WizardPage";
            m_timeDropDownList.Style["LEFT"] = "15px";
            m_timeDropDownList.Style["POSITION"] = "absolute";
            m_timeDropDownList.Style["TOP"] = "120px";
            m_timeDropDownList.Width = Unit.Pixel( 184 );

            Label objLabel1 = new Label();
            objLabel1.CssClass = "WizardPage";
            objLabel1.Style["LEFT"] = "264px";
            objLabel1.Style["POSITION"] = "absolute";
            objLabel1.Style["TOP"] = "100px";
            objLabel1.Width = Unit.Pixel( 216 );
            objLabel1.Text = "Select the Report's frequency";
            m_freqDropDownList = new DropDownList();
            m_freqDropDownList.ID = "m_freqDropDownList";
            m_freqDropDownList.CssClass = "WizardPage";
            m_freqDropDownList.Style["LEFT"] = "264px";
            m_freqDropDownList.Style["POSITION"] = "absolute";
            m_freqDropDownList.Style["TOP"] = "120px";
            m_freqDropDownList.Width = Unit.Pixel( 184 );
            
            Label objLabel2 = new Label();
            objLabel2.CssClass = "WizardPage";
            objLabel2.Style["LEFT"] = "15px";
            objLabel2.Style["POSITION"] = "absolute";
            objLabel2.Style["TOP"] = "150px";
            objLabel2.Width = Unit.Pixel( 240 );
            objLabel2.Text = "Please select the Report's start date";
            m_startCalendar = new Calendar();
            m_startCalendar.ID = "m_startCalendar";
            m_startCalendar.CssClass = "WizardPage";
            m_startCalendar.Style["LEFT"] = "15px";
            m_startCalendar.Style["POSITION"] = "absolute";
            m_startCalendar.Style["TOP"] = "170px";
            m_startCalendar.Width = Unit.Pixel(450);
            m_startCalendar.Height = Unit.Pixel(100);
			// Seeding SelectedDate means a stored date counts as chosen, and is checked by the
			// custom validator, even if the calendar is never clicked.
			m_startCalendar.SelectedDate = jobDescription.FrequencyDate;
			m_startCalendar.SelectionChanged += new EventHandler(Calendar_SelectionChanged);

            m_STRequiredFieldValidator = new System.Web.UI.WebControls.RequiredFieldValidator();
            m_STRequiredFieldValidator.CssClass = "WizardPage";
            m_STRequiredFieldValidator.Style["LEFT"] = "8px";
            m_STRequiredFieldValidator.Style["POSITION"] = "absolute";
            m_STRequiredFieldValidator.Style["TOP"] = "45px";
            m_STRequiredFieldValidator.Width = Unit.Pixel( 400 );
            m_STRequiredFieldValidator.Height = Unit.Pixel( 20 );
            m_STRequiredFieldValidator.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            // The check fails only when the selected value is exactly this text.
            m_STRequiredFieldValidator.InitialValue = "No Selection";
            // ControlToValidate refers to the ID string, so it must stay equal to the ID given to
            // the drop-down above.
            m_STRequiredFieldValidator.ControlToValidate = "m_timeDropDownList";
            m_STRequiredFieldValidator.ErrorMessage = "Start Time is a required field!!!";
            m_STRequiredFieldValidator.ForeColor = System.Drawing.Color.Red;

            m_FreqRequiredFieldValidator = new System.Web.UI.WebControls.RequiredFieldValidator();
            m_FreqRequiredFieldValidator.CssClass = "WizardPage";
            m_FreqRequiredFieldValidator.Style["LEFT"] = "8px";
            m_FreqRequiredFieldValidator.Style["POSITION"] = "absolute";
            m_FreqRequiredFieldValidator.Style["TOP"] = "45px";
            m_FreqRequiredFieldValidator.Width = Unit.Pixel( 400 );
            m_FreqRequiredFieldValidator.Height = Unit.Pixel( 20 );
            m_FreqRequiredFieldValidator.Display = System.Web.UI.WebControls.ValidatorDisplay.Dynamic;
            m_FreqRequiredFieldValidator.InitialValue = "No Selection";
            m_FreqRequiredFieldValidator.ControlToValidate = "m_freqDropDownList";
            m_FreqRequiredFieldValidator.ErrorMessage = "Frequency is a required field!!!";
            m_FreqRequiredFieldValidator.ForeColor = System.Drawing.Color.Red;

            m_CalCustomValidator = new CustomValidator();
            m_CalCustomValidator.CssClass = "WizardPage";
            m_CalCustomValidator.Style["LEFT"] = "1px";
            m_CalCustomValidator.Style["POSITION"] = "absolute";
            m_CalCustomValidator.Style["TOP"] = "45px";
            m_CalCustomValidator.Width = Unit.Pixel( 400 );
            m_CalCustomValidator.Height = Unit.Pixel( 20 );
            m_CalCustomValidator.Display = ValidatorDisplay.Dynamic;
            m_CalCustomValidator.ErrorMessage = "Date Cannot be earlier than today!!!";
            // OnServerValidate runs on the server during page validation and decides the
            // calendar's validity.
            m_CalCustomValidator.ServerValidate += new ServerValidateEventHandler( OnServerValidate );
            m_CalCustomValidator.ForeColor = System.Drawing.Color.Red;

            // All three validators sit at TOP 45px, so their dynamic messages appear in the same
            // spot above the inputs.
            this.Controls.Add(m_STRequiredFieldValidator);
            this.Controls.Add(m_FreqRequiredFieldValidator);
            this.Controls.Add( m_CalCustomValidator );
            this.Controls.Add(objLabel0);
            this.Controls.Add(m_timeDropDownList);
            this.Controls.Add(objLabel1);
            this.Controls.Add(m_freqDropDownList);
            this.Controls.Add( objLabel2 );
            this.Controls.Add(m_startCalendar);

            // CustomizePage fills the lists created above, so it must run after they exist.
            CustomizePage();
        }

        private void CustomizePage()
        {
            // Only the time of day is used; starting at midnight on the first of a month lets the
            // loop below stop when the day rolls over.
            DateTime t = new DateTime( 2001, 1, 1, 0, 0, 0 );
            TimeSpan ts = new TimeSpan( 0, 15, 0 );

            // Stepping 15 minutes from midnight, the loop ends when the day becomes the 2nd,
            // giving 96 items, e.g. "12:00 AM", "12:15 AM" … "11:45 PM".
            while (t.Day == 1)
            {
                m_timeDropDownList.Items.Add(t.ToString("hh:mm tt"));
                t = t + ts;
            }

            // The stored time is formatted the same way so FindByText can match it; a time off the
            // 15-minute grid, such as 09:10, finds nothing and the first item, 12:00 AM, is
            // selected.
            string sFindText = jobDescription.FrequencyTime.ToString("hh:mm tt");
            ListItem li = m_timeDropDownList.Items.FindByText( sFindText );
            if( li == null )
            {
                li = m_timeDropDownList.Items[0];
            }
            li.Selected = true;

            // Clearing first keeps exactly one item per enum name.
            m_freqDropDownList.Items.Clear();
            // Items carry the enum member names as text and value, so OnNext can parse the
            // selected value straight back.
            string[] enumNames = Enum.GetNames(typeof(enumFreqType));
            foreach (string str in enumNames)
            {
                m_freqDropDownList.Items.Add(str);
            }

            // ToString gives the member name, matching an item; a value with no named member finds
            // nothing and the first name is selected.
            sFindText = jobDescription.Frequency.ToString();
            li = m_freqDropDownList.Items.FindByText( sFindText );
            if( li == null )
            {
                li = m_freqDropDownList.Items[ 0 ];
            }
            li.Selected = true;

            m_startCalendar.SelectionMode = CalendarSelectionMode.Day;
            // Opens the calendar on the month of the stored date.
            m_startCalendar.VisibleDate = jobDescription.FrequencyDate;
        }

        public override bool OnNext()
        {
            // If the controls were never built, there is nothing to read, so the job description
            // is left as it was and moving on is allowed.
            if (!ChildControlsCreated)
            {
                return true;
            }

            // Convert.ToDateTime parses text such as "09:15 PM" using the current culture, and the
            // result carries the current date; the selected time is what this value conveys.
            jobDescription.FrequencyTime = Convert.ToDateTime(m_timeDropDownList.SelectedValue);

            // Parsing ignores case; the value is always one of the names added in CustomizePage.
            jobDescription.Frequency = (enumFreqType)Enum.Parse(typeof(enumFreqType),m_freqDropDownList.SelectedValue,true);

			jobDescription.FrequencyDate = m_startCalendar.SelectedDate;

            return true;
        }

        private void OnServerValidate( Object source, ServerValidateEventArgs args )
		{
            // DateTime.Today is midnight and calendar dates have no time part, so today passes:
            // with today 10 May, 10 May is valid and 9 May fails.
            args.IsValid = ( m_startCalendar.SelectedDate >= DateTime.Today ) ;
		}

		private void Calendar_SelectionChanged(object sender, System.EventArgs e)
		{
			// Moves the displayed month to the one holding the clicked day.
			m_startCalendar.VisibleDate = m_startCalendar.SelectedDate;
		}
        #endregion
    }
}
