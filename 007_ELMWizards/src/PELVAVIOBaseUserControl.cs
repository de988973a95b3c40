/*
 * A base WinForms user control for wizard input fields. A subclass supplies its current value by
 * overriding GetControlValue. ValidateInput checks that value against the InputRequired flag and
 * then against the ControlType format, and throws a validation exception carrying a resource
 * message when a check fails. IsValid walks the direct child controls, validates each child of
 * this type and recurses into it, and turns the first failure into a balloon message or a trace
 * entry plus a false result. The static helpers IsEmpty and AtLeastOneControlSelected define what
 * counts as empty, including a group that has nothing checked.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ELM.Common.Utils;
using CalbeNia.ELM;

namespace ELM.Wizards
{
    public class PELVAVIOBaseUserControl : System.Windows.Forms.UserControl
    {
        #region Delegates

        public delegate void GenericPELVAVIOUserControlDelegate(object sender, EventArgs e);

        /// <summary>
        /// The format rule applied by ValidateInput. Multiline, Password and None have no format
        /// case there, so they are only subject to the required check.
        /// </summary>
        public enum PELVAVIOControlValidationType
        {
            None,
            ControlGroupAtLeastOneSelected,
            TextOnly,
            Multiline,
            IntegerOnly,
            Password,
            FileOnly,
            DateTimeOnly,
            TimeOnly,
            DateOnly,
            PhoneNumberOnly,
            IPAddressOnly,
            EmailFormat
        };

        public enum PELVAVIOControlValidationError
        {
            None,
            IntegerError,
            FileError,
            DateTimeError,
            TimeOnlyError,
            DateOnlyError,
            PhoneNumberError,
            IPAddressError,
            RequiredInputError,
            TextOnlyError,
            EmailFormatError,
            ControlGroupAtLeastOneSelectedError
        }
        #endregion Delegates

        #region Data Members
        private PELVAVIOControlValidationType m_pControlType = PELVAVIOControlValidationType.None;
        private bool m_pbRequired = false;
        protected PELVAVIOControlValidationError ValidationError = PELVAVIOControlValidationError.None;

        #endregion Data Members

        #region TNTWZUserControl

        private void InitializeComponent()
        {
            // 
            // TNTWZUserControl
            // 
            this.SuspendLayout();
            this.Name = "TNTWZUserControl";
            this.Size = new System.Drawing.Size(482, 254);
            this.ResumeLayout(false);

        }

        #endregion TNTWZUserControl

        #region Properties

        /// <summary>
        /// Indicates what type of control this is.
        /// </summary>
        /// <value>PELVAVIOControlValidationType</value>
        [Description("The wizard control data type.")]
        [Category("Wizard Control Properties")]
        [DefaultValue(PELVAVIOControlValidationType.None)]
        [RefreshProperties(RefreshProperties.All)]
        public virtual PELVAVIOControlValidationType ControlType
        {
            get { return m_pControlType; }
            set { m_pControlType = value; }
        }

        /// <summary>
        /// Indicates that input is required.
        /// </summary>
        /// <value>Boolean</value>
        [RefreshProperties(RefreshProperties.All)]
        [Category("Wizard Control Properties")]
        [Description("Indicates whether or not input is required before moving to the next step")]
        [DefaultValue(false)]
        public bool InputRequired
        {
            get { return m_pbRequired; }
            set { m_pbRequired = value; }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns the control value.  Default returns new object.
        /// </summary>
        protected virtual object GetControlValue()
        {
            // Returns a new non-null object so that controls which do not override this method
            // still pass the null check in ValidateInput.
            return new object();
        }

        /// <summary>
        /// Validates the input in the control; throws if it is not valid.
        /// </summary>
        public virtual void ValidateInput()
        {
            // A disabled control skips every check, including the required check, so it never
            // blocks the wizard.
            if (!Enabled)
                return;

            //Default user control.
            object objValue = GetControlValue();
            // A null value is raised as a TNTWZException rather than a validation exception, so
            // IsValid reports it through its general catch, which traces it instead of showing a
            // balloon.
            if (objValue == null)
                throw new TNTWZException("Object value cannot be null");
            
            bool bValid = true;

            // This runs before the ControlType None return, so a required field with no format
            // rule still fails when it is empty or whitespace only.
            if (InputRequired && IsEmpty(objValue))
            {
                throw new PELVAVIOValidationException(GetErrorMessage("FieldRequired"),
                    null, this);
            }

            if (ControlType == PELVAVIOControlValidationType.None)
                return; 

            //Check the format.
            if (!IsEmpty(objValue))
            {
                // The format is checked only for non-empty values, so an optional field left blank
                // passes.
                switch (ControlType)
                {
                    case PELVAVIOControlValidationType.DateOnly:
                        {
                            bValid = AppSettings.IsDate(objValue);
                            break;
                        }
                    // TimeOnly, DateOnly and DateTimeOnly all use the same IsDate test, so they
                    // accept the same inputs.
                    case PELVAVIOControlValidationType.TimeOnly:
                        {
                            bValid = AppSettings.IsDate(objValue);
                            break;
                        }
                    case PELVAVIOControlValidationType.DateTimeOnly:
                        {
                            bValid = AppSettings.IsDate(objValue);
                            break;
                        }
                    case PELVAVIOControlValidationType.TextOnly:
                        {
                            bValid = AppSettings.IsText(objValue);
                            break;
                        }
                    case PELVAVIOControlValidationType.IntegerOnly:
                        {
                            bValid = AppSettings.IsInteger(objValue);
                            break;
                        }
                    case PELVAVIOControlValidationType.EmailFormat:
                        {
                            bValid = AppSettings.IsEmail(objValue);
                            break;
                        }
                    case PELVAVIOControlValidationType.PhoneNumberOnly:
                        {
                            // Digit groups joined by dashes, as the phone mask builds them.
                            bValid = System.Text.RegularExpressions.Regex.IsMatch(objValue.ToString(), @"^\d+(-\d+)*$");
                            break;
                        }
                    case PELVAVIOControlValidationType.IPAddressOnly:
                        {
                            bValid = System.Text.RegularExpressions.Regex.IsMatch(objValue.ToString(), @"^((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)$");
                            break;
                        }
                    case PELVAVIOControlValidationType.FileOnly:
                        {
                            // Only characters that are illegal in a path are rejected; whether the
                            // file exists is not checked.
                            bValid = objValue.ToString().IndexOfAny(System.IO.Path.GetInvalidPathChars()) < 0;
                            break;
                        }
                    case PELVAVIOControlValidationType.ControlGroupAtLeastOneSelected:
                        {
                            // A value that is not a ControlCollection is accepted unchanged.
                            if (objValue is Control.ControlCollection &&
                                !AtLeastOneControlSelected((Control.ControlCollection)objValue))
                                bValid = false;

                            break;
                        }
                }
                //Throw exception if not valid.
                if (!bValid)
                    throw new PELVAVIOValidationException(
                        GetErrorMessage(ControlType.ToString()),
                        null, this);
            }
        }

        /// <summary>
        /// Gets the error message from the resource file.
        /// </summary>
        /// <param name="sName">String</param>
        private string GetErrorMessage(string sName)
        {
            // The resource key is either "FieldRequired" or the ControlType name, for example
            // "IPAddressOnly". ResourceManager.GetString returns null when no entry with that key
            // exists.
            return ELM.Wizards.UserControls.ValidationErrorMessages.ResourceManager.GetString(sName);
        }

        /// <summary>
        /// Recursively validates all the controls on this control.
        /// </summary>
        public virtual bool IsValid()
        {
            // This starts as true, so a control with no child of this type counts as valid.
            bool bValid = true;
            try
            {
                //Default.
                foreach (Control control in Controls)
                {
                    //If this is a PELVAVIO control..
                    if (control is PELVAVIOBaseUserControl)
                    {
                        //Cast it..
                        PELVAVIOBaseUserControl pControl = (PELVAVIOBaseUserControl)control;
                        //Validate the control..
                        pControl.ValidateInput();

                        //Check to see if the control is valid. Break if no.
                        bValid = pControl.IsValid();
                        // Each child's own value is validated first, then its children through the
                        // recursive IsValid call. The loop stops at the first child that reports
                        // false. This control's own ValidateInput is not called here.
                        if (!bValid)
                            break;
                    }
                }
            }
            catch (PELVAVIOValidationException exp)
            {
                //Always show the message before continuing..
                exp.ShowMessageBalloon();
                // The validation message is shown before false is returned, so the user sees why
                // the wizard cannot move on.
                bValid = false;
            }
            catch (Exception e)
            {
				// Any other exception is traced under the method name "IsValid" and reported as
				// false instead of propagating to the caller.
				using (PELVAVIOTrace pTrace = new PELVAVIOTrace(GetType(), "IsValid"))
					pTrace.TraceException(e);
                bValid = false;
             }

            return bValid;
        }

        /// <summary>
        /// Determines whether or not the object value is empty.
        /// </summary>
        public static bool IsEmpty(object objValue)
        {
            // Null is reported as not empty. ValidateInput rejects null before it ever asks about
            // emptiness.
            if (objValue == null)
                return false;

            //Strings..
            if (AppSettings.IsText(objValue) || objValue is String)
            {
                // Whitespace-only text counts as empty, for example "   " trims to "" and returns
                // true.
                return (objValue.ToString().Trim() == string.Empty);
            }
            //Numeric..
            else
                if (AppSettings.IsNumeric(objValue))
                return false;

            //Group Values..
            else
                if (objValue is Control.ControlCollection)
            {
                // A group value is empty when none of its direct children is selected.
                if (!AtLeastOneControlSelected((Control.ControlCollection)objValue))
                    return true;
                else return false;
            }

            // Any other kind of value is never considered empty.
            return false;
        }

        /// <summary>
        /// Determines whether or not at least one control in the collection is checked or not.
        /// </summary>
        public static bool AtLeastOneControlSelected(Control.ControlCollection cControlCollection)
        {
            // A null collection counts as having nothing selected.
            if (cControlCollection == null)
                return false;

            bool bFound = false;

            // Only direct children are inspected, and the loop does not stop early. Deeper levels
            // are reached only through the values of nested controls of this type.
            foreach (Control control in cControlCollection)
            {
                if (control is System.Windows.Forms.CheckBox)
                {
                    System.Windows.Forms.CheckBox pChk = (System.Windows.Forms.CheckBox)control;
                    if (pChk.Checked)
                        bFound = true;
                }

                if (control is System.Windows.Forms.RadioButton)
                {
                    System.Windows.Forms.RadioButton pRad = (System.Windows.Forms.RadioButton)control;
                    if (pRad.Checked)
                        bFound = true;
                }

                if (control is PELVAVIOBaseUserControl)
                {
                    PELVAVIOBaseUserControl pControl = (PELVAVIOBaseUserControl)control;
                    // A nested control counts as selected when its own value is non-empty. If that
                    // value is itself a ControlCollection, IsEmpty calls back into this method, so
                    // the check recurses through nested groups.
                    if (!PELVAVIOBaseUserControl.IsEmpty(pControl.GetControlValue()))
                        bFound = true;
                }
            }

            return bFound;
        }
        #endregion Methods
    }
}
