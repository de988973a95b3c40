/*
 * A drop-down editor control that shows a table of names mapped to booleans as a checked list,
 * with an "All" row at index 0 above the names in sorted order. SetItems fills both the list and
 * the items table, and the ItemCheck handler keeps the table in step with the user's clicks. The
 * OK button closes the drop-down through the editor service passed to the constructor, and callers
 * read the edited states back through Items.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Design.UIEditors
{
	/// <summary>
	/// CheckBoxsUI class
	/// </summary>
	internal class CheckBoxsUI : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.Container components;
		
		private Hashtable items;
		/// <summary>
		/// Holds the sorted keys; list row i+1 shows keys[i] because row 0 is "All".
		/// </summary>
		string [] keys;
		#region Designer
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Panel panel2;
        #endregion

		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.okButton = new System.Windows.Forms.Button();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.SlateGray;
			this.panel1.Controls.AddRange(new System.Windows.Forms.Control[] {
																																					 this.okButton});
			this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel1.Location = new System.Drawing.Point(0, 88);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(152, 32);
			this.panel1.TabIndex = 1;
			// 
			// okButton
			// 
			this.okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.okButton.Location = new System.Drawing.Point(84, 5);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(64, 24);
			this.okButton.TabIndex = 13;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.BackColor = System.Drawing.SystemColors.ControlLight;
			this.checkedListBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.checkedListBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(222)));
			this.checkedListBox1.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(152, 84);
			this.checkedListBox1.TabIndex = 2;
			this.checkedListBox1.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox1_ItemCheck);
			// 
			// panel2
			// 
			this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
																																					 this.checkedListBox1});
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(152, 88);
			this.panel2.TabIndex = 3;
			// 
			// CheckBoxsUI
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.panel2,
																																	this.panel1});
			this.Name = "CheckBoxsUI";
			this.Size = new System.Drawing.Size(152, 120);
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		// These Datas implement the ValueChanged event handler.

		#region DataChanged Event

		public event EventHandler ValueChanged;

		private void OnValueChanged()
		{
			if (ValueChanged != null)
				ValueChanged(this, EventArgs.Empty);
		}

		#endregion

		private IWindowsFormsEditorService ownerSrv;
		
		public CheckBoxsUI(IWindowsFormsEditorService srv) : base()
		{
			InitializeComponent();
			ownerSrv = srv;

			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.ResizeRedraw, true);
	
			items = new Hashtable();
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
				if(components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		public void SetItems(Hashtable newItems)
		{
			try
			{
				this.SuspendLayout();
				// Set so that adding checked rows and ticking "All" here does not run the
				// ItemCheck handler.
				suspend=true;
				
				items = new Hashtable();
				keys = new string[newItems.Count];
				newItems.Keys.CopyTo(keys,0);
				Array.Sort(keys);

				bool bAllChecked = true;
				this.checkedListBox1.Items.Add("All",CheckState.Unchecked);
				for (int i = 0; i < newItems.Count; i++)
				{
					// Every value must be a bool; any other type throws, and the exception is
					// logged below, leaving the list only partly filled.
					bool bChecked = (bool) newItems[keys[i]];
					items.Add(keys[i], bChecked);

					checkedListBox1.Items.Add(keys[i], bChecked);
					if (!bChecked)
					{
						if (bAllChecked)
							bAllChecked = false;
					}
				}

				// "All" starts checked only when every value is true, which also holds for an
				// empty table.
				if (bAllChecked)
					this.checkedListBox1.SetItemChecked(0,true);
			}
			catch(Exception e)
			{
				
				MDebug.Log("Generate UI Editor for Check Box False "+e.Message.ToString(),MDebug.Level.Red);
			}
			suspend=false;
			this.ResumeLayout();
		}

		public Hashtable Items
		{
			get { return items; }
			set { items = value; }
		}
		bool suspend;

		private void checkedListBox1_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			// True while this control changes rows itself, because SetItemChecked raises ItemCheck
			// again.
			if (suspend) return;
			if (e.NewValue != e.CurrentValue)
			{
				// Clicking "All" copies its new state to every key and every row.
				if (this.checkedListBox1.SelectedIndex == 0) 
				{
					suspend=true;
					if (e.NewValue == CheckState.Checked)
					{
						for (int i = 0; i < keys.Length; i++)
						{
							items[keys[i]] = true;
							this.checkedListBox1.SetItemChecked(i + 1, true);
						}
					}
					else if (e.NewValue == CheckState.Unchecked)
					{
						for (int i = 0; i < keys.Length; i++)
						{
							items[keys[i]] = false;
							this.checkedListBox1.SetItemChecked(i + 1, false);
						}
					}
					suspend=false;
				} 
				else 
				{
					// The row index minus one gives the key, so row 2 maps to keys[1].
					if (e.NewValue == CheckState.Checked)
						items[keys[e.Index-1]] = true;
					else if (e.NewValue == CheckState.Unchecked)
						items[keys[e.Index-1]] = false;
				}
			}
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			ownerSrv.CloseDropDown();
		}
	}
}
