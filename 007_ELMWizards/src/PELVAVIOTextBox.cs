/*
 * Wraps a docked TextBox in a wizard user control and, depending on the inherited ControlType,
 * reformats keystrokes so that the user builds a dash-separated phone number or a dot-separated IP
 * address while typing. Every keystroke reaches OnKeyPress through the KeyPress handler wired in
 * InitializeComponent, and OnKeyPress passes it on to MaskPhoneSSN or MaskIpAddr. Both masks share
 * the digitPos and DelimitNumber fields, which carry the typing position from one keystroke to the
 * next. Each mask first lets ReplaceSelectionOrInsert handle edits made inside the text. A mask
 * refuses a key by setting e.Handled, or writes text itself with AppendText and then blocks the
 * key.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ELM.Wizards
{
    public class PELVAVIOTextBox : PELVAVIOBaseUserControl
    {
        public delegate void PELVAVIOTextBoxEventHandler(object sender, EventArgs e);

        public enum PELVAVIOTextBoxMaskType
        {
            None = 0,
            Phone = 1,
            IPAddress = 2
        };

        private System.ComponentModel.IContainer components;
        private TextBox txtTextBox;
        /// <summary>
        /// Number of digits in the group being typed, counting the current keystroke. When a
        /// delimiter exists it is recomputed from the last delimiter's position; otherwise it goes
        /// up by one for each digit.
        /// </summary>
        private int digitPos;
        /// <summary>
        /// Number of delimiters the masks have counted in the text. An IP address allows at most
        /// three dots and a phone number reaches two dashes. It is reset together with digitPos
        /// when the whole text is selected or the box is empty.
        /// </summary>
        private int DelimitNumber;


        [Category("Wizard Control Properties"),
        Description("Controls how the text is masked."),
        RefreshProperties(RefreshProperties.All),
        DefaultValue(PELVAVIOTextBoxMaskType.None)]
        public PELVAVIOTextBoxMaskType MaskType;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Initialize Component
        /// <summary>
        /// Subscribes OnKeyPress to the inner box's KeyPress event, which is the only route by
        /// which keystrokes reach the masks.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtTextBox
            // 
            this.txtTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtTextBox.Location = new System.Drawing.Point(0, 0);
            this.txtTextBox.Name = "txtTextBox";
            this.txtTextBox.Size = new System.Drawing.Size(150, 20);
            this.txtTextBox.TabIndex = 0;
            this.txtTextBox.KeyPress += new KeyPressEventHandler(OnKeyPress);
            // 
            // PELVAVIOTextBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtTextBox);
            this.Name = "PELVAVIOTextBox";
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public PELVAVIOTextBox()
		{
            InitializeComponent();
		}

        #region Control Properties

        [Category("Wizard Control Properties"),
        Description("Indicates if the Textbox will be multilined"),
        RefreshProperties(RefreshProperties.All),
        DefaultValue(false)]
        public bool Multiline
        {
            get
            {
                return txtTextBox.Multiline;
            }
            set
            {
                txtTextBox.Multiline = value;
            }
        }

        [Category("Wizard Control Properties"),
        Description("Gets the value of the textbox"),
        RefreshProperties(RefreshProperties.All)]
        public new string Text
        {
            get
            {
                return txtTextBox.Text;
            }
            set
            {
                txtTextBox.Text = value;
            }
        }

        [Category("Wizard Control Properties"),
        Description("Gets or Sets whether or not there are scroll bars."),
        RefreshProperties(RefreshProperties.All)]
        public System.Windows.Forms.ScrollBars ScrollBars
        {
            get
            {
                return txtTextBox.ScrollBars;
            }
            set
            {
                txtTextBox.ScrollBars = value;
            }
        }

        [Category("Wizard Control Properties"),
        Description("Gets or Sets whether or not the text box is read only."),
        RefreshProperties(RefreshProperties.All)]
        public bool ReadOnly
        {
            get
            {
                return txtTextBox.ReadOnly;
            }
            set
            {
                txtTextBox.ReadOnly = value;
            }
        }

        /// <summary>
        /// Trimmed, so leading and trailing spaces are not part of the value returned here, while
        /// the Text property still returns the untrimmed text.
        /// </summary>
        protected override object GetControlValue()
        {
            return txtTextBox.Text.Trim();
        }

        #endregion

        #region Mask Key Press Events

        /// <summary>
        /// Picks the mask from the inherited ControlType; any other type leaves the key to the
        /// TextBox's default handling. The phone mask gets 3 and 3, so a dash follows the third
        /// digit of the first group and the third digit of the second group.
        /// </summary>
        private void OnKeyPress(object sender, KeyPressEventArgs e)
        {
            switch (ControlType)
            {
                case PELVAVIOControlValidationType.PhoneNumberOnly:
                    {
                        MaskPhoneSSN(e, 3, 3);
                    }
                    break;
                case PELVAVIOControlValidationType.IPAddressOnly:
                    {
                        MaskIpAddr(e);
                    }
                    break;
                default:
                    break;
            }
        }


        /// <summary>
        /// Builds dotted text at the end of the box: digits, '.' and backspace are processed, and
        /// every other key is refused by the final else. nLength and nDelimiter describe the text
        /// before this key is applied, so nLength - nDelimiter counts the digits already after the
        /// last dot plus the one being typed.
        /// </summary>
        private void MaskIpAddr(KeyPressEventArgs e)
        {
            int nLength = txtTextBox.Text.Length;
            int nDelimiter = txtTextBox.Text.LastIndexOf(".");


            if ((e.KeyChar == (char)3) ||  //Ctrl+C: copy
                (e.KeyChar == (char)22) || //Ctrl+V: paste
                (e.KeyChar == (char)24) || //Ctrl+X: cut
                (e.KeyChar == (char)26))   //Ctrl+Z: undo
            {
                e.Handled = false;
                return;
            }

            if (Char.IsDigit(e.KeyChar) || (e.KeyChar == '.') || (e.KeyChar == (char)ConsoleKey.Backspace))
            {
                // SelectionLength also equals nLength when the box is empty, so typing into an
                // empty box resets both counters as well. nLength keeps the old length for the
                // rest of this call.
                if (txtTextBox.SelectionLength == nLength) //This indicates that the user selected all text using ctrl+A and then pressed one key, such as a digit or backspace.
                {
                    //clearing the text box and resetting the variables
                    nDelimiter = -1;
                    digitPos = 0;
                    DelimitNumber = 0;
                    txtTextBox.Text = null;
                    if (e.KeyChar == (char)ConsoleKey.Backspace)
                    {
                        return;
                    }
                }
                else if (ReplaceSelectionOrInsert(e, nLength) == true)
                {
                    return;
                }

                if (e.KeyChar != (char)ConsoleKey.Backspace)
                {
                    if (e.KeyChar != '.')
                    {
                        // With a dot present the group length comes from the text; for example,
                        // "192.16" with '8' typed gives 6 - 3 = 3.
                        if (nDelimiter > 0)
                        {
                            digitPos = (nLength - nDelimiter);
                        }
                        else
                        {
                            digitPos = digitPos + 1;
                        }

                        // On the third digit of a group whose value is at most 255, the mask
                        // writes the digit and a dot itself, so "19" + '2' gives "192."; with
                        // nDelimiter at -1 the Substring takes the whole text. Once three dots
                        // exist, or if the value is over 255, the digit is left to the TextBox.
                        if (digitPos == 3)
                        {
                            //Get the current digits after the delimiter
                            String currDigits = txtTextBox.Text.Substring(nDelimiter + 1) + e.KeyChar;
                            int iCurrValue;
                            if (int.TryParse(currDigits, out iCurrValue) && iCurrValue <= 255)
                            {
                                if (DelimitNumber < 3)
                                {
                                    (txtTextBox).AppendText(e.KeyChar.ToString());
                                    (txtTextBox).AppendText(".");
                                    DelimitNumber = DelimitNumber + 1;
                                    e.Handled = true;
                                }
                            }
                        }

                        // For a fourth digit before the third dot, a dot is appended and the
                        // unhandled key is then typed by the TextBox. In the last group the key is
                        // blocked, which caps that group at three digits.
                        if (digitPos == 4)
                        {
                            if (DelimitNumber < 3)
                            {
                                (txtTextBox).AppendText(".");
                                DelimitNumber = DelimitNumber + 1;
                                return;
                            }
                            else
                            {
                                e.Handled = true;
                                return;
                            }
                        }
                    }
                    else //delimiter == '.'
                    {
                        // A typed dot is refused when three dots are already counted or the text
                        // already ends with a dot, so no empty group can form. Otherwise it is
                        // counted and the TextBox inserts it.
                        if ((DelimitNumber + 1) > 3)
                        {
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            if (txtTextBox.Text.EndsWith("."))
                            {
                                e.Handled = true;
                                return;
                            }
                            else
                            {
                                DelimitNumber = DelimitNumber + 1;
                            }
                        }
                    }
                }
                else //delimiter == backspace
                {
                    e.Handled = false;
                    // nLength - nDelimiter is 1 only when the last character is the dot, so this
                    // backspace removes a delimiter and the count drops by one.
                    if ((nLength - nDelimiter) == 1) //if there is only one char left between the current pos and the delimiter then a delim backspace will be appropriate
                    {
                        DelimitNumber = DelimitNumber - 1;
                        if (nDelimiter > -1)
                        {
                            digitPos = nLength - nDelimiter;
                        }
                        else
                        {
                            digitPos = digitPos - 1;
                        }
                    }
                    else //the backspace will just delete the specified char as normal
                    {
                        if (nDelimiter > -1)
                        {
                            // For "192.16" this gives 6 - 3 - 1 = 2; with no dot the count is the
                            // length minus one.
                            digitPos = nLength - nDelimiter - 1;
                        }
                        else
                        {
                            digitPos = nLength - 1;
                        }
                    }
                }
            }
            else
            {
                // Letters, spaces and other symbols are refused.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Follows the same scheme as MaskIpAddr with '-' as the delimiter: nFirstGroupLength is the digit count
        /// of the first group and nSecondGroupLength that of the second, and the mask appends a dash after each.
        /// With 3 and 3, "55" + '5' gives "555-" and "555-12" + '3' gives "555-123-". In the last
        /// group a fifth digit is blocked, because "555-123-4567" gives 12 - 7 = 5.
        /// </summary>
        private void MaskPhoneSSN(KeyPressEventArgs e, int nFirstGroupLength, int nSecondGroupLength)
        {
            int nLength = txtTextBox.Text.Length;
            int nDelimiter = txtTextBox.Text.LastIndexOf("-");

            if ((e.KeyChar == (char)3) ||  //Ctrl+C: copy
                (e.KeyChar == (char)22) || //Ctrl+V: paste
                (e.KeyChar == (char)24) || //Ctrl+X: cut
                (e.KeyChar == (char)26))   //Ctrl+Z: undo
            {
                e.Handled = false;
                return;
            }

            if (Char.IsDigit(e.KeyChar) || (e.KeyChar == '-') || (e.KeyChar == (char)ConsoleKey.Backspace))
            {
                if (txtTextBox.SelectionLength == nLength) //This indicates that the user selected all text using ctrl+A and then pressed one key, such as a digit or backspace.
                {
                    //clearing the text box and resetting the variables
                    nDelimiter = -1;
                    digitPos = 0;
                    DelimitNumber = 0;
                    txtTextBox.Text = null;
                    if (e.KeyChar == (char)ConsoleKey.Backspace)
                    {
                        return;
                    }
                }
                else if (ReplaceSelectionOrInsert(e, nLength) == true)
                {
                    return;
                }

                if (e.KeyChar != (char)ConsoleKey.Backspace)
                {
                    // A typed dash leaves digitPos unchanged and is not added to DelimitNumber.
                    if (e.KeyChar != '-')
                    {
                        if (nDelimiter > 0)
                        {
                            digitPos = (nLength - nDelimiter);
                        }
                        else
                        {
                            digitPos = digitPos + 1;

                        }
                    }
                    
                    // Each rule appends the digit and a dash itself and blocks the key. The
                    // DelimitNumber checks of 1 and 0 tie each rule to its own dash.
                    if ((nDelimiter > -1) && (digitPos == nSecondGroupLength) && (DelimitNumber == 1)  && (e.KeyChar != '-') )
                    {
                        (txtTextBox).AppendText(e.KeyChar.ToString());
                        (txtTextBox).AppendText("-");
                        e.Handled = true;
                        DelimitNumber = DelimitNumber + 1;
                    }
                    if ((digitPos == nFirstGroupLength) && (DelimitNumber == 0) && (e.KeyChar != '-') )
                    {
                        (txtTextBox).AppendText(e.KeyChar.ToString());
                        (txtTextBox).AppendText("-");
                        e.Handled = true;
                        DelimitNumber = DelimitNumber + 1;
                    }

                    // Caps every group at four digits.
                    if (digitPos > 4)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                else //delimiter == backspace
                {
                    // Uses the same delimiter bookkeeping as the backspace branch in MaskIpAddr.
                    e.Handled = false;
                    if ((nLength - nDelimiter) == 1) //if there is only one char left between the current pos and the delimiter then a delim backspace will be appropriate
                    {
                        DelimitNumber = DelimitNumber - 1;
                        if (nDelimiter > -1)
                        {
                            digitPos = nLength - nDelimiter;
                        }
                        else
                        {
                            digitPos = digitPos - 1;
                        }
                    }
                    else //the backspace will just delete the specified char as normal
                    {
                        if (nDelimiter > -1)
                        {
                            digitPos = nLength - nDelimiter - 1;
                        }
                        else
                        {
                            digitPos = nLength - 1;
                        }
                    }
                }
            }
            else
            {
                // Letters, spaces and other symbols are refused.
                e.Handled = true;
            }

        }

        /// <summary>
        /// If the keypress is to replace a selection or if the insert is before the end of the text then handle the keypress
        /// and return true so the caller will quit its logic.
        /// </summary>
        /// <param name="e">event</param>
        ///<param name="len">final length of text</param>
        ///<returns>If the selected character can be inserteded and return true, else return false.</returns>
        private bool ReplaceSelectionOrInsert(KeyPressEventArgs e, int len)
        {
            // The caret is read before Text is assigned because assigning Text moves the caret;
            // each branch restores it afterwards.
            int nPos = txtTextBox.SelectionStart;
            int nSelectionLength = txtTextBox.SelectionLength;

            if (nSelectionLength > 0)
            {
                //Some text was selected so delete it then add the new character, unless the key is a backspace.
                String trimmedText = txtTextBox.Text.Remove(nPos, nSelectionLength);
                // For example, "192.168" with "168" selected (start 4, length 3) and '1' typed
                // becomes "192.1" with the caret at 5.
                if (e.KeyChar == (char)ConsoleKey.Backspace)
                {
                    txtTextBox.Text = trimmedText;
                    e.Handled = true;
                    txtTextBox.SelectionStart = nPos;
                }
                else
                {
                    txtTextBox.Text = trimmedText.Insert(nPos, e.KeyChar.ToString());
                    e.Handled = true;
                    txtTextBox.SelectionStart = nPos + 1;
                }
                return true;
            }
            else if (nSelectionLength == 0 && (txtTextBox.SelectionStart > 0 && txtTextBox.SelectionStart < len))
            {
                //If the user typed the character in the middle of the text then insert the pressed character.
                //If the pressed character is a backspace just delete the previous character.
                String currentText = txtTextBox.Text;

                if (e.KeyChar == (char)ConsoleKey.Backspace)
                {
                    // With the caret at 4 in "192.168", this removes the dot at index 3, giving
                    // "192168".
                    txtTextBox.Text = currentText.Remove(nPos - 1, 1);
                    txtTextBox.SelectionStart = nPos - 1;
                }
                else
                {
                    txtTextBox.Text = currentText.Insert(nPos, e.KeyChar.ToString());
                    txtTextBox.SelectionStart = nPos + 1;
                }

                e.Handled = true;
                return true;
            }

            // Reached for typing at the end of the text or at position 0, which leaves the key to
            // the caller's mask logic.
            return false;
        }

        #endregion
    }
}
