/*
 * Lets the user choose how often a report runs and when, and optionally a date range and agent
 * categories. Picking a frequency in m_Type runs propertyType_SelectedIndexChanged, which changes
 * the format of m_RunAt and shows either the day-of-month row or the weekday group. The
 * HasDataRange and HasAgentCategories setters show or hide their controls and fill their lists.
 * Callers read the choices back through SelectedDateRange and SelectedAgentCategories. Set Session
 * and DateRange before setting the matching Has property to true, because the setters read them
 * only at that moment. The setters add to the lists without clearing them first.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using TNTCMNLib;
using ELM.Common.Database;

namespace ELM.Reports.CustomReports.ReportSchedule
{
    ///<summary>Class to display Schedule type and set the Properties and Method
    /// </summary>
    ///
    public partial class ScheduleType : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Read only when HasAgentCategories is set to true. If it is null at that point, the
        /// category controls are shown but the list stays empty.
        /// </summary>
        private Common.Session m_oSession = null;    //Serevr session obj.
        private bool m_bHasAgentCategories = false;  
        /// <summary>
        /// Holds the value the caller set, not what the user picked; SelectedDateRange reports the
        /// user's choice. It is used only to preselect the combo inside the HasDataRange setter, so
        /// setting it afterwards does not move the selection.
        /// </summary>
        private PELVAVIODateRange m_eDateRange;
        private bool m_bHasDataRange = false;

        public ScheduleType()
        {
            InitializeComponent();
            // Moving the selection from -1 to 0 raises SelectedIndexChanged, so the layout for the
            // first frequency is applied before the control is first shown.
            m_Type.SelectedIndex = 0;
            // Replaces the label text set in InitializeComponent.
            this._label_AgentCategories.Text = "Select Category: \nIf none selected, default is All Agents";
        }

        private void propertyType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Picks up the current user culture's patterns, so the Run At field follows the user's
            // regional time and date settings.
            DateTimeFormatInfo format = DateTimeFormatInfo.CurrentInfo;

            //Get user culture date tiem to display to user(combox)
            switch (m_Type.Text)
            {
                case "Once":
                    {
                        // A single run needs a full date as well as a time, so the up-down spinner
                        // is turned off and the calendar drop-down is used, showing time followed
                        // by date.
                        m_RunAt.ShowUpDown = false;
                        m_RunAt.CustomFormat = String.Format("{0} {1}", format.ShortTimePattern, format.ShortDatePattern);
                        // The table holds both the day-of-month row and the weekday group; hiding
                        // and disabling it removes both from view and tab order.
                        tableLayoutPanel1.Visible = false;
                        tableLayoutPanel1.Enabled = false;
                    }
                    break;

                case "Daily":
                    {
                        // A daily run repeats, so only the time is edited, using the spinner.
                        m_RunAt.ShowUpDown = true;
                        m_RunAt.CustomFormat = format.ShortTimePattern;
                        tableLayoutPanel1.Visible = false;
                        tableLayoutPanel1.Enabled = false;
                    }
                    break;

                case "Weekly":
                    {
                        m_RunAt.ShowUpDown = true;
                        m_RunAt.CustomFormat = format.ShortTimePattern;
                        // Row 0 holds the day-of-month panel. A height of 0 collapses it so the
                        // weekday group moves to the top of the table.
                        tableLayoutPanel1.RowStyles[0].Height = 0;
                        tableLayoutPanel1.Controls["m_Days"].Visible = true;
                        tableLayoutPanel1.Controls["m_Days"].Enabled = true;

                        tableLayoutPanel1.Visible = true;
                        tableLayoutPanel1.Enabled = true;
                    }
                    break;
                case "Monthly":
                    {
                        m_RunAt.ShowUpDown = true;
                        m_RunAt.CustomFormat = format.ShortTimePattern;
                        // Gives row 0 its height back (the designer sets 31) so the day-of-month
                        // combo shows. The weekday group is hidden and disabled.
                        tableLayoutPanel1.RowStyles[0].Height = 35;
                        tableLayoutPanel1.Controls["m_Days"].Visible = false;
                        tableLayoutPanel1.Controls["m_Days"].Enabled = false;
                        tableLayoutPanel1.Visible = true;
                        tableLayoutPanel1.Enabled = true;
                    }
                    break;
            } //end of switch
        }

        ///<summary>
        ///Returns true if data is valid
        ///</summary>
        public bool IsValid()
        {
            // Performs no check and always reports the data as valid.
            return true;
        }
        ///<summary>This method should be called before ptop is shown
        ///It allows to set default values befrore user sees them.
        ///</summary>
        public void OnShow()
        {
        }
        ///<summary>Makes last minute changes to the the data. 
        ///Returns true if all changes were made, if unsuccessful, returns false.
        /// </summary>
        ///
        public bool OnFinialize()
        {
            // Makes no changes and always reports success.
            return true;
        }

        #region public members

        /// <summary>
        /// Gets or sets the Session object
        /// </summary>
        public Common.Session Session
        {
            get
            {
                return m_oSession;
            }
            set
            {
                m_oSession = value;
            }
        }

        /// <summary>
        /// Controls the visibility of Agent Category user input
        /// </summary>
        public bool HasAgentCategories
        {
            get
            {
                return m_bHasAgentCategories;
            }
            set
            {
                m_bHasAgentCategories = value;
                // The six category controls are always shown or hidden together, whatever the
                // Session state.
                this._label_AgentCategories.Visible = m_bHasAgentCategories;
                this._label_CategoryDescription.Visible = m_bHasAgentCategories;
                this.m_checkListBox_AgentCategories.Visible = m_bHasAgentCategories;
                this.m_textBox_CategoryDescription.Visible = m_bHasAgentCategories;
                this._button_CheckAll.Visible = m_bHasAgentCategories;
                this._button_UnCheckAll.Visible = m_bHasAgentCategories;

                // The list is filled only when categories are turned on and a session exists.
                // Turning categories off hides the list but keeps its items.
                if (m_bHasAgentCategories && Session != null)
                {
                    PELVAVIOFavoritesCollection collection = Session.ITNTSession.AgentCategoryCollection;

                    // The favorites collection is enumerated through its ITNTItemCollection
                    // interface.
                    foreach (TNTCMNLib.ITNTItem oAgentCategory in (TNTCMNLib.ITNTItemCollection)collection)
                    {
                        //Don't show reserved "All Agents" category
                        if (oAgentCategory.ItemName.CompareTo("All Agents") != 0)
                        {
                            // Each category is wrapped so the list shows ItemName through ToString
                            // and can give a description when the item is selected.
                            AgentListItem item = new AgentListItem();
                            item.Item = oAgentCategory;
                            m_checkListBox_AgentCategories.Items.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the date range initially selected in the data range user input.
        /// </summary>
        public PELVAVIODateRange DateRange
        {
            get
            {
                return m_eDateRange;
            }
            set
            {
                m_eDateRange = value;
            }
        }

        /// <summary>
        /// Controls the visibility of data range user input.  Used by Call Volume, Abandoned Calls, and Call Handling Effieciency reports.
        /// </summary>
        public bool HasDataRange
        {
            get
            {
                return m_bHasDataRange;
            }
            set
            {
                m_bHasDataRange = value;

                // The label, combo and description box are always shown or hidden together.
                this._ComboBox_ReportDateRange.Visible = m_bHasDataRange;
                this._Label_ReportDateRange.Visible = m_bHasDataRange;
                this.m_textBox_DateRangeDescription.Visible = m_bHasDataRange;

                if (m_bHasDataRange)
                {
                    //ComboBox localizations are generated dynamically here to add flexibility
                    foreach (PELVAVIODateRange dateRange in EnumHandler<PELVAVIODateRange>.GetValues)
                    {
                        // None is never offered, so the user cannot pick it from the list.
                        if (dateRange != PELVAVIODateRange.NoChange) //Exclude "None"
                        {
                            // The combo holds display strings, not enum values. SelectedDateRange
                            // converts the selected string back with FromDisplayString.
                            this._ComboBox_ReportDateRange.Items.Add(EnumHandler<PELVAVIODateRange>.ToDisplayString(dateRange));
                        }
                    }

                    // FindString matches the start of an item's text and ignores case. When
                    // DateRange is None or its text is not listed, the result is -1, so the first
                    // listed range is chosen. Setting SelectedIndex raises
                    // Event_SelectDateRange_Changed, which fills the description box.
                    int drIndex = this._ComboBox_ReportDateRange.FindString(EnumHandler<PELVAVIODateRange>.ToDisplayString(DateRange));
                    if (drIndex < 0)
                    {
                        drIndex = 0;
                    }
                    this._ComboBox_ReportDateRange.SelectedIndex = drIndex;
                }
            }
        }

        /// <summary>
        /// Retrieve currently selected Date Range value (based of current item in Date Range combobox)
        /// </summary>
        public PELVAVIODateRange SelectedDateRange
        {
            get
            {
                // Remains the enum's zero value when nothing is selected or when the conversion
                // throws.
                PELVAVIODateRange result = 0;
                try
                {
                    if (this._ComboBox_ReportDateRange.SelectedItem != null)
                    {
                        result = EnumHandler<PELVAVIODateRange>.FromDisplayString(this._ComboBox_ReportDateRange.SelectedItem.ToString());
                    }
                }
                catch (Exception ex)
                {
                    // The exception is traced and not rethrown, so callers get the zero value.
                    Tracer.Exception(null, ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Selected Report Date Range combobox changed
        /// </summary>
        private void Event_SelectDateRange_Changed(object sender, EventArgs e)
        {
            ELM.Common.Database.PELVAVIODateRange dateRangeValue = this.SelectedDateRange;
            // The resource key is the prefix plus the upper-cased enum name. For example, a member
            // named Abc gives IDS_DATERANGE_ABC.
            this.m_textBox_DateRangeDescription.Text = ELM.Resources.LocalizedString.GetLocalizedStringByID("IDS_DATERANGE_" + dateRangeValue.ToString().ToUpper());
        }
        
        private void _AgentCheckBox_IndexChanged(object sender, EventArgs e)
        {
            // CheckOnClick is on, so a single click both selects an item and toggles its check.
            if (m_checkListBox_AgentCategories.SelectedItem != null)
            {
                AgentListItem item = m_checkListBox_AgentCategories.SelectedItem as AgentListItem;
                if (item != null)
                {
                    this.m_textBox_CategoryDescription.Text = item.Description;
                }
            }
            else
            {
                // A blank item supplies the same placeholder text that is shown when a category
                // has no description.
                AgentListItem emptyItem = new AgentListItem();
                this.m_textBox_CategoryDescription.Text = emptyItem.Description;
            }

            //Clear selection box.
            if (this.Parent != null)
            {
                this.Parent.Focus();
            }
            // Repaints the list after focus has moved away.
            if (sender is Control)
                ((Control)sender).Refresh();
        }

        /// <summary>
        /// Client Event to check all categories.
        /// </summary>
        private void _button_CheckAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.m_checkListBox_AgentCategories.Items.Count; ++i)
            {
                this.m_checkListBox_AgentCategories.SetItemChecked(i, true);
            }
            // If an item was selected, clearing the selection raises _AgentCheckBox_IndexChanged,
            // which resets the description box to the placeholder.
            this.m_checkListBox_AgentCategories.SelectedItem = null;
        }

        /// <summary>
        /// Client Event to uncheck all categories.
        /// </summary>
        private void _button_UnCheckAll_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < this.m_checkListBox_AgentCategories.Items.Count; ++i)
            {
                this.m_checkListBox_AgentCategories.SetItemChecked(i, false);
            }
            this.m_checkListBox_AgentCategories.SelectedItem = null;
        }    
        
        /// <summary>
        /// Selected agent category names, seperated by ";".  If none are selected, all agents are represented by "All Agents".
        /// </summary>
        public string SelectedAgentCategories
        {
            get
            {
                string agents = string.Empty;
                try
                {
                    CheckedListBox.CheckedItemCollection checkedItems = this.m_checkListBox_AgentCategories.CheckedItems;
                    // When nothing is checked, the reserved "All Agents" name is returned. That
                    // name is never in the list, so it cannot be returned together with other
                    // names.
                    if (checkedItems.Count <= 0)
                    {
                        agents = "All Agents";
                    }
                    else
                    {
                        // Names appear in list order. For example, checking B and A in a list
                        // ordered A, B returns "A;B".
                        foreach (object selectedItem in checkedItems)
                        {
                            AgentListItem item = selectedItem as AgentListItem;
                            if (item != null)
                            {
                                // A separator is added only before the second and later names, so
                                // there is no leading or trailing ";".
                                if (!string.IsNullOrEmpty(agents))
                                {
                                    agents += ";";
                                }
                                agents += item.ToString();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Tracer.Exception(null, ex);
                    // On failure the result is an empty string, not "All Agents", so callers can
                    // tell the two cases apart.
                    agents = string.Empty;
                }
                return agents;
            }
        }

        /// <summary>Custom listbox item for AgentCategory data</summary>
        private class AgentListItem
        {
            private TNTCMNLib.ITNTItem m_oItem;

            public TNTCMNLib.ITNTItem Item
            {
                get { return m_oItem; }
                set { m_oItem = value; }
            }

            public string Description
            {
                get
                {
                    // Both a null Item and an empty description fall back to the placeholder. It
                    // matches the initial text of the description box.
                    if (Item != null && !string.IsNullOrEmpty(Item.Description))
                    {
                        return Item.Description;
                    }
                    else
                    {
                        return "*No description for selected Category.";
                    }
                }
            }

            public override string ToString()
            {
                if (Item != null)
                {
                    return Item.ItemName;
                }
                // Without an Item, the default object text (the type name) is what would be shown
                // and joined.
                return base.ToString();
            }
        }
        #endregion

    }//End of public partial class ScheduleType : UserControl
}//end of namespace
