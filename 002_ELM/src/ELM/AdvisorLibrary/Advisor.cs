/*
 * Shows a modal dialog that fills a sorted list with the account names of directory user objects
 * and hands the chosen one to a COM caller. Reading SelectedUser is what opens the dialog; the
 * list is filled once at construction and again whenever the operator presses List Users. The
 * domain captured at the last listing is prefixed to the result. ServersCollection keeps at most
 * one Server per name, compared case-insensitively.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using System.DirectoryServices;

namespace ELM.AdvisorLibrary
{
	#region ActiveDirectory Related Code


	[ClassInterface(ClassInterfaceType.AutoDual), Guid("3D738E15-C4DA-37D5-8DD4-A6B27C360552")]
	public class BrowseActiveDirectoryUsersDlg : System.Windows.Forms.Form, TNTWZLib.ITNTBrowseActiveDirectoryUsers
	{
		private System.Windows.Forms.Button m_buttonCancel;
		private System.Windows.Forms.Button m_buttonOK;
		private System.Windows.Forms.Button m_buttonUsers;
		private System.Windows.Forms.Label m_labelDomain;
		private System.Windows.Forms.TextBox m_textBoxDomain;
		private System.Windows.Forms.ListBox m_listBoxUsers;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Set only by the users listing, so the returned prefix is the domain last listed, not the
		/// text-box contents at the moment OK is pressed.
		/// </summary>
		private string m_sDomain = "";

		public BrowseActiveDirectoryUsersDlg()
		{
			InitializeComponent();
			// The text box is still empty here, so the first listing runs with no search root.
			m_buttonUsers_Click(null, null);
		}
		
		public string SelectedUser
		{
			get
			{
				// Blocks until OK or Cancel closes the form, so every read of this property shows
				// the dialog again.
				if (this.ShowDialog() == DialogResult.OK)
				{
					int nIndex = m_listBoxUsers.SelectedIndex;
					// The OK button is disabled while nothing is selected, which is meant to keep
					// this branch from being reached.
					if (-1 == nIndex)
					{
						throw new COMException();
					}

					if (m_sDomain != null && m_sDomain.Length > 0)
					{
						// For example, domain "corp" and account "jdoe" give "CORP\jdoe".
						return m_sDomain.ToUpper().Trim() + "\\" + m_listBoxUsers.Items[nIndex].ToString();
					}
					else
					{
						return m_listBoxUsers.Items[nIndex].ToString();
					}
				}
				else
				{
					// Cancellation is reported to the COM caller as a failing HRESULT rather than
					// as an empty string.
					throw new COMException("The operation was canceled by the user.", Globals.HresultFromWin32ErrorCanceled);
				}
				
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_buttonCancel = new System.Windows.Forms.Button();
			this.m_buttonOK = new System.Windows.Forms.Button();
			this.m_buttonUsers = new System.Windows.Forms.Button();
			this.m_labelDomain = new System.Windows.Forms.Label();
			this.m_textBoxDomain = new System.Windows.Forms.TextBox();
			this.m_listBoxUsers = new System.Windows.Forms.ListBox();
			this.SuspendLayout();
			this.m_buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_buttonCancel.DialogResult = DialogResult.Cancel;
			this.m_buttonCancel.Location = new System.Drawing.Point(153, 272);
			this.m_buttonCancel.Name = "m_buttonCancel";
			this.m_buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.m_buttonCancel.TabIndex = 5;
			this.m_buttonCancel.Text = "Cancel";
			this.m_buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_buttonOK.DialogResult = DialogResult.OK;
			this.m_buttonOK.Enabled = false;
			this.m_buttonOK.Location = new System.Drawing.Point(65, 272);
			this.m_buttonOK.Name = "m_buttonOK";
			this.m_buttonOK.Size = new System.Drawing.Size(75, 23);
			this.m_buttonOK.TabIndex = 4;
			this.m_buttonOK.Text = "OK";
			this.m_buttonUsers.AllowDrop = true;
			this.m_buttonUsers.Location = new System.Drawing.Point(16, 64);
			this.m_buttonUsers.Name = "m_buttonUsers";
			this.m_buttonUsers.Size = new System.Drawing.Size(264, 24);
			this.m_buttonUsers.TabIndex = 2;
			this.m_buttonUsers.Text = "List &Users:";
			this.m_buttonUsers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.m_buttonUsers.Click += new System.EventHandler(this.m_buttonUsers_Click);
			this.m_labelDomain.Location = new System.Drawing.Point(16, 8);
			this.m_labelDomain.Name = "m_labelDomain";
			this.m_labelDomain.Size = new System.Drawing.Size(168, 16);
			this.m_labelDomain.TabIndex = 0;
			this.m_labelDomain.Text = "&Domain:";
			this.m_textBoxDomain.Location = new System.Drawing.Point(16, 32);
			this.m_textBoxDomain.Name = "m_textBoxDomain";
			this.m_textBoxDomain.Size = new System.Drawing.Size(264, 20);
			this.m_textBoxDomain.TabIndex = 1;
			this.m_listBoxUsers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_listBoxUsers.Location = new System.Drawing.Point(16, 96);
			this.m_listBoxUsers.Name = "m_listBoxUsers";
			this.m_listBoxUsers.Size = new System.Drawing.Size(264, 160);
			this.m_listBoxUsers.Sorted = true;
			this.m_listBoxUsers.TabIndex = 3;
			this.m_listBoxUsers.SelectedIndexChanged += new System.EventHandler(this.m_listBoxUsers_SelectedIndexChanged);
			this.AcceptButton = this.m_buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.m_buttonCancel;
			this.ClientSize = new System.Drawing.Size(292, 309);
			this.Controls.Add(this.m_listBoxUsers);
			this.Controls.Add(this.m_textBoxDomain);
			this.Controls.Add(this.m_labelDomain);
			this.Controls.Add(this.m_buttonUsers);
			this.Controls.Add(this.m_buttonOK);
			this.Controls.Add(this.m_buttonCancel);
			this.Name = "BrowseActiveDirectoryUsersDlg";
			this.Text = "Select a User";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void m_buttonUsers_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			try
			{
				m_sDomain = m_textBoxDomain.Text;
				m_listBoxUsers.Items.Clear();

				// Obtain an AD LDAP Interface Pointer
				DirectoryEntry objADEntry = null;
				if (m_sDomain != null && m_sDomain.Length > 0)
				{
					// With no domain the entry stays null, and the DirectorySearcher then searches
					// from its default root.
					objADEntry = new DirectoryEntry ("LDAP://" + m_sDomain);
				}
				
				// Create a Searcher object based on the Directory Entry
				using (objADEntry)
				using (DirectorySearcher objADSearch = new DirectorySearcher (objADEntry, "(&(objectCategory=person)(objectClass=user))"))
				using (SearchResultCollection colSearchResults = objADSearch.FindAll ())

				foreach (SearchResult objSearchResult in colSearchResults)
				{
					ResultPropertyValueCollection colAccountNames = objSearchResult.Properties["samaccountname"];
					if (colAccountNames != null)
					{
						foreach(object objAccountName in colAccountNames)
						{
							string sAccountName = objAccountName.ToString();
							if (sAccountName.Length > 0)
							{
								// An account can have several sAMAccountName values, and each
								// non-empty one becomes its own row.
								m_listBoxUsers.Items.Add(sAccountName);
							}
						}
					}
				}
				
				if (m_listBoxUsers.Items.Count > 0)
				{
					// Preselecting the first row fires SelectedIndexChanged, which enables OK.
					m_listBoxUsers.SelectedIndex = 0;
				}
			}
			catch(System.Exception ex)
			{
				// On failure the list keeps whatever rows were added before the error.
				System.Windows.Forms.MessageBox.Show(
					ex.Message,
					"Error enumerating users",
					System.Windows.Forms.MessageBoxButtons.OK,
					System.Windows.Forms.MessageBoxIcon.Error);
			}
			finally
			{
				m_listBoxUsers.Update();
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
			}
		}

		private void m_listBoxUsers_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Keeps OK usable only while a row is selected.
			m_buttonOK.Enabled = m_listBoxUsers.SelectedIndex >= 0;
		}
	}
	#endregion // ActiveDirectory Related Code


	[Serializable]
	[ComVisible(false)]
	public class ServersCollection : System.Collections.CollectionBase
	{
		public ServersCollection() : base()
		{
		}
		public ServersCollection(int nCapacity) : base(nCapacity)
		{
		}
		public void Add(Server server)
		{
			// For example, with "SRV1" already stored, adding "srv1" is silently ignored.
			if (!Contains(server))
			{
				List.Add(server);
			}
		}
		public void Remove(Server server)
		{
			// Unlike Add, removal relies on the list's own equality check, not on the name.
			List.Remove(server);
		}
		public Server this[int index]
		{
			get
			{
				return (Server) List[index];
			}
		}
		public bool Contains(Server server)
		{
			foreach (Server s in List)
			{
				// Linear scan; passing true ignores case.
				if (String.Compare(server.Name, s.Name, true)==0)
				{
					return true;
				}
			}
			return false;
		}
	}
}
