/*
 * Wraps a standard date/time picker that fills the control and ties its display to the validation
 * type held by the base class. Reading or writing ControlType runs
 * SetDateTimeFormattingByValidationType, which sets Format, CustomFormat and ShowUpDown through
 * the wrapper properties. Those wrappers, and the value returned through GetControlValue, act on
 * whichever picker the DateTimePicker property currently holds.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;


namespace ELM.Wizards
{
    public class PELVAVIODateTimePicker : PELVAVIOBaseUserControl
    {
        #region Private Vars

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The designer gives this picker the custom format "hh:mm tt", but WinForms applies
        /// CustomFormat only when Format is Custom, so with the default Long format that string has
        /// no effect.
        /// </summary>
        private System.Windows.Forms.DateTimePicker dtpDateTimePicker;

        #endregion

        #region Private Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is false on the finalizer path, where only the base cleanup runs.
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dtpDateTimePicker = new System.Windows.Forms.DateTimePicker();
            this.SuspendLayout();
            // 
            // dtpDateTimePicker
            // 
            this.dtpDateTimePicker.CustomFormat = "hh:mm tt";
            this.dtpDateTimePicker.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtpDateTimePicker.Location = new System.Drawing.Point(0, 0);
            this.dtpDateTimePicker.Name = "dtpDateTimePicker";
            this.dtpDateTimePicker.Size = new System.Drawing.Size(200, 20);
            this.dtpDateTimePicker.TabIndex = 0;
            this.dtpDateTimePicker.Value = new System.DateTime(2006, 6, 19, 0, 0, 0, 0);
            // 
            // PELVAVIODateTimePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dtpDateTimePicker);
            this.Name = "PELVAVIODateTimePicker";
            this.Size = new System.Drawing.Size(200, 21);
            this.ResumeLayout(false);
        }

        #endregion

        #endregion

        #region Public Properties & Methods

        public PELVAVIODateTimePicker()
        {
            InitializeComponent();
        }

        [Category("Wizard Control Properties")]
        [RefreshProperties(RefreshProperties.All)]
        [Browsable(true), 
        DefaultValue(PELVAVIOControlValidationType.None),
        Description("The wizard control data type.")]
        public override PELVAVIOControlValidationType ControlType
        {
            // Formatting is reapplied on every read, so manual Format or ShowUpDown changes are
            // overwritten whenever ControlType is read while it is TimeOnly, DateOnly or
            // DateTimeOnly.
            get
            {
                SetDateTimeFormattingByValidationType(base.ControlType);
                return base.ControlType;
            }
            set
            {
                base.ControlType = value;

                // Formatting uses the value read back from the base rather than the argument.
                SetDateTimeFormattingByValidationType(base.ControlType);
            }
        }

        [Category("Wizard Control Properties"),
        RefreshProperties(RefreshProperties.All),
        Description("Retrieves the date time picker that this control is based off of.")]
        public DateTimePicker DateTimePicker
        {
            get { return dtpDateTimePicker; }
            // Swapping the reference redirects the wrapper properties, the formatting and
            // GetControlValue to the new picker, but it is not added to Controls here.
            set { dtpDateTimePicker = value; }
        }

        [Category("Wizard Control Properties"),
        RefreshProperties(RefreshProperties.All),
        Description("String that indicates what format the date should be when custom format is set. See DateTimePicker.CustomerFormat in MSDN help for more information.")]
        public string CustomFormat
        {
            get { return DateTimePicker.CustomFormat; }
            set { DateTimePicker.CustomFormat = value; }
        }

        [Category("Wizard Control Properties"),
        RefreshProperties(RefreshProperties.All),
        Description("Enumeration that indicates what format the date should be in. Such as ShortDate, Time, Etc.")]
        public DateTimePickerFormat Format
        {
            get { return DateTimePicker.Format; }
            set { DateTimePicker.Format = value; }
        }

        [Category("Wizard Control Properties"),
        RefreshProperties(RefreshProperties.All),
        Description("If set to true will show up and down arrows instead of the calendar control.")]
        public bool ShowUpDown
        {
            get { return DateTimePicker.ShowUpDown; }
            set { DateTimePicker.ShowUpDown = value; }
        }

        [Category("Wizard Control Properties"),
        RefreshProperties(RefreshProperties.All),
        Description("Retrieves the value of the control.")]
        public DateTime Value
        {
            get { return DateTimePicker.Value; }
            // The picker throws ArgumentOutOfRangeException for values outside its MinDate to
            // MaxDate range.
            set { DateTimePicker.Value = value; }
        }

        protected override object GetControlValue() 
        { 
            // Boxes the DateTime to fit the base class's object-typed value.
            return dtpDateTimePicker.Value; 
        }

        protected void SetDateTimeFormattingByValidationType(PELVAVIOControlValidationType eValidationType)
        {
            // Any other type, including None, leaves the current format settings untouched.
            if (eValidationType == PELVAVIOControlValidationType.TimeOnly)
            {
                Format = DateTimePickerFormat.Time;
                // The Time format has no calendar to drop down, so spin buttons are used for
                // editing.
                ShowUpDown = true;
            }
            else if (eValidationType == PELVAVIOControlValidationType.DateOnly)
            {
                Format = DateTimePickerFormat.Short;
                ShowUpDown = false;
            }
            else if (eValidationType == PELVAVIOControlValidationType.DateTimeOnly)
            {
                Format = DateTimePickerFormat.Custom;
                // For example, 19 June 2006 at 14:05 shows as "06/19/06 02:05 PM": two-digit
                // month, day and year, twelve-hour time and an AM/PM marker.
                CustomFormat = "MM/dd/yy hh:mm tt";
                ShowUpDown = false;
            }
        }

        #endregion
    }
}
