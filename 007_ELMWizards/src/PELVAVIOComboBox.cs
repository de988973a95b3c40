/*
 * Wraps a standard ComboBox in a user control so that wizard pages can treat it like their other
 * input controls. It can also be made read-only without greying it out. The selection and item
 * properties pass through to the inner combo box, and its SelectedIndexChanged event is re-raised
 * as this control's own event. Keyboard events from the inner box are filtered: while ReadOnly is
 * set, typed characters and the Up, Down and Delete keys are swallowed, and all other keys are
 * re-raised on this control. GetControlValue exposes the same best-available value that
 * SelectedValue computes.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

using ELM.Common.Utils;

namespace ELM.Wizards
{
    /// <summary>
    /// An editable combo box.  The combo box allows the user to set the dropdown collection and allows
    /// push-button like functionality (this.SelectedValue and this.SelectedIndex) with added push ability through
    /// (this.SelectedValue)
    /// </summary>
    public class PELVAVIOComboBox : PELVAVIOBaseUserControl
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Fills the whole user control, so the wrapper's size is the combo box's size.
        /// </summary>
        private System.Windows.Forms.ComboBox cboComboBox;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cboComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cboComboBox
            // 
            this.cboComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboComboBox.FormattingEnabled = true;
            this.cboComboBox.Location = new System.Drawing.Point(0, 0);
            this.cboComboBox.Name = "cboComboBox";
            this.cboComboBox.Size = new System.Drawing.Size(173, 21);
            this.cboComboBox.TabIndex = 0;
            this.cboComboBox.SelectedIndexChanged += new System.EventHandler(this.cboComboBox_SelectedIndexChanged);
            this.cboComboBox.KeyPress += new KeyPressEventHandler(this.cboComboBox_KeyPress);
            this.cboComboBox.KeyDown += new KeyEventHandler(this.cboComboBox_KeyDown);
            // 
            // PELVAVIOComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cboComboBox);
            this.Name = "PELVAVIOComboBox";
            this.Size = new System.Drawing.Size(173, 22);
            this.ResumeLayout(false);

        }
        #endregion

        #region Events

        /// <summary>
        /// Has the same signature as EventHandler. Subscribers receive the inner ComboBox as
        /// sender, not this wrapper.
        /// </summary>
        public delegate void PELVAVIOComboBoxEventHandler(object sender, EventArgs e);
        public event PELVAVIOComboBoxEventHandler SelectedIndexChanged;

        #endregion	

        /// <summary>
        /// Class constructor
        /// </summary>
        public PELVAVIOComboBox()
        {
            // Also wires the inner box's selection and key events to the handlers below.
            InitializeComponent();
        }

        [
            Category("Wizard Control Properties"),
            Description("Indicates the value that is selected"),
        ]
        public object SelectedValue
        {
            // Returns the first non-empty value in this order: the bound value, then the
            // highlighted portion of the text, then the whole text. For example, if the user typed
            // "abc" with nothing highlighted and there is no bound value, SelectedValue and
            // SelectedText are both empty, so the result is "abc". Empty strings count as absent,
            // so an empty box gives null.
            get
            {
                if (ComboBox.SelectedValue != null)
                    return ComboBox.SelectedValue;

                if (ComboBox.SelectedText != null && ComboBox.SelectedText != String.Empty)
                    return ComboBox.SelectedText;

                if (ComboBox.Text != null && ComboBox.Text != String.Empty)
                    return this.ComboBox.Text;

                return null;
            }
            set
            {
                // Setting a value writes only the inner box's SelectedValue, even though the
                // getter may fall back to the text.
                cboComboBox.SelectedValue = value;
            }
        }

        [
            Category("Wizard Control Properties"),
            Description("Indicates the index of what is selected"),
        ]
        public int SelectedIndex
        {
            get
            {
                return cboComboBox.SelectedIndex;
            }
            set
            {
                // The inner ComboBox throws for values below -1 or at or beyond the item count.
                if (cboComboBox.SelectedIndex != value)
                    cboComboBox.SelectedIndex = value;
            }
        }

        [
            Category("Wizard Control Properties"),
            Description("Indicates the text of what is selected"),
        ]
        public string SelectedText
        {
            get
            {
                return cboComboBox.SelectedText;
            }
            set
            {
                cboComboBox.SelectedText = value;
            }
        }

        /// <summary>
        /// Optional member for accessing the combo box control.
        /// </summary>
        [
            Category("Wizard Control Properties"),
            Description("Provides access to the combobox of the control."),
        ]
        public System.Windows.Forms.ComboBox ComboBox
        {
            get { return cboComboBox; }
            set { cboComboBox = value; }
        }

        #region Public Properties

        [
            Category("Wizard Control Properties"),
            Description("Provides access to the drop down items of the control."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
            Editor("System.Windows.Forms.Design.StringCollectionEditor, System.Design", "System.Drawing.Design.UITypeEditor, System.Drawing")
        ]
        public System.Windows.Forms.ComboBox.ObjectCollection Items
        {
            // Returns the inner box's live collection, so adding to it changes the drop-down
            // directly.
            get { return this.ComboBox.Items; }
            set
            {
                // The setter copies each element of the given collection into the existing item
                // collection instead of replacing that collection.
                this.ComboBox.Items.Clear();
                foreach (object item in value)
                    this.ComboBox.Items.Add(item);
            }
        }

        [
            Category("Wizard Control Properties"),
            Description("Gets or Sets the text that is displayed in the combo box.")
        ]
        public string Text
        {
            get { return this.cboComboBox.Text; }
            set { this.cboComboBox.Text = value; }
        }

        /// <summary>
        /// Checked only by the key handlers below. Choosing an item with the mouse from the
        /// drop-down is not blocked here.
        /// </summary>
        private bool m_pReadOnly;
        [
            Category("Wizard Control Properties"),
            Description("Gets or Sets whether or not the item is read only.")
        ]
        public bool ReadOnly
        {
            get { return m_pReadOnly; }
            set { m_pReadOnly = value; }
        }

        public bool InvokeRequired
        {
            get { return this.cboComboBox.InvokeRequired; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Searches string items only, comparing them case-insensitively with surrounding spaces
        /// trimmed, and returns the first match. For example, with the items " Alpha", 5 and
        /// "beta", searching for "BETA " returns 2 and the item 5 is skipped. If nothing matches,
        /// the result is -1. A null argument throws when ToLower is called on it.
        /// </summary>
        public int GetIndexofItemText(string sItemText)
        {
            for (int i = 0; i < Items.Count; i++)
                if (Items[i] is string && Items[i].ToString().ToLower().Trim() == sItemText.ToLower().Trim())
                    return i;

            return -1;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Gives the base control the same value that SelectedValue computes.
        /// </summary>
        protected override object GetControlValue()
        {
            return SelectedValue;
        }

        #endregion

        #region Private Methods

        private void cboComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Does nothing when no handler is attached.
            if (SelectedIndexChanged != null)
            {
                SelectedIndexChanged(sender, e);
            }
        }

        #endregion

        private void cboComboBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // While read-only, every character is marked handled, so typing cannot change the
            // text. It is also not forwarded to this control's KeyPress subscribers.
            if (this.ReadOnly)
            {
                e.Handled = true;
                return;
            }
            // Re-raises the key on the wrapper so that handlers attached to PELVAVIOComboBox see what
            // was typed.
            this.OnKeyPress(e);

        }

        private void cboComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (this.ReadOnly)
            {
                // Up and Down would move the selection and Delete would erase text, so these keys
                // are suppressed while read-only. Other keys, such as Tab, still reach this
                // control's KeyDown subscribers.
                if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down || e.KeyCode == Keys.Delete)
                    e.Handled = true;
                else
                    this.OnKeyDown(e);
            }
            else
                this.OnKeyDown(e);


        }
    }
}
