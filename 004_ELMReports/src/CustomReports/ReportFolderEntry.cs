using System;
using System.Collections.Generic;
using System.Threading;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using System.IO;
using TNTCMNLib;
using ELM.Common;
using ELM.Common.Utils;

namespace ELM.Reports.CustomReports
{
	[Serializable]
	[ComVisible(true)]
	[Guid("D547FC36-8760-4FF5-89CB-EB2FA8D3589E")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComDefaultInterface(typeof(ITNTCustomReportFolderEntry))]
	public class ReportFolderEntry : ITNTCustomReportFolderEntry, IXmlSerializable

	{
		#region Fields
		private Report m_report = null;
		internal ReportFolder _ParentFolder = null;
		internal FolderEntryType _EntryType;
		internal Guid _ContainerType = Guid.Empty;
		#endregion Fields

		#region Public Methods

		internal ReportFolderEntry()
		{
		}
		
		#endregion Public Methods

		#region Properties
		/*
		 * Get the _Session object if we have one or call for the _Session object from the nearest ancestor.
		 * 
		 */
		[XmlIgnore]
		public Session Session
		{
			get
			{
				if (ParentFolder != null) return ParentFolder.Session;

				return ReportField.Session;
			}
			set
			{
				ReportField.Session = value;
			}

		}
        /// <summary>
        /// The ReportName property is used in reportfolder functions.
        /// </summary>
		public string ReportName
		{
			get
			{
				return ReportField.ReportName;
			}
			set
			{
				// Eliminate any invalid characters from the task name or the Rules will get confused.
				string sCleanOutRegExp = @"[<>'""]";
				System.Text.RegularExpressions.Regex rxClean = new System.Text.RegularExpressions.Regex(sCleanOutRegExp);
				System.Text.RegularExpressions.MatchCollection mcClean = rxClean.Matches(value);
				string sCleanName = value;
				if (mcClean.Count > 0)
				{
					// Tell the user we found at least one bogus character in the name and we are removing it.
					System.Windows.Forms.MessageBox.Show("The following special characters ( < > ' \" ) are not allowed in report names. " +
											"These characters will be eliminated from the report name.", "Invalid Characters Specified",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

					sCleanName = rxClean.Replace(value, string.Empty);
				}

				// Set the name by first, make sure its different, removing it from the parent folder
				// Changing the name then re-adding it to the parent folder to version the name if it conflicts different,
				// Set report name to be sCleanName after the parent folder to prohibit saving of bogus name.
				if (ParentFolder != null && ReportField.ReportName != sCleanName)
				{
					if (ReportField.LockReportForEditing(true))
					{
						ReportFolder parentFolder = ParentFolder;
						parentFolder.Remove(this);
						ParentFolder = null;
						ReportField.ReportName = sCleanName;
						parentFolder.Add(this);
						_ParentFolder = parentFolder;
						ReportField.Edit_Finish(null, null);
					}
				}
				else ReportField.ReportName = sCleanName;
			}
		}

		public Guid Id
		{
			get
			{
				return ReportDefinition.Id;
			}
			set
			{
				this.ReportDefinition.Id = value;
			}
		}

		public ReportFolder ParentFolder
		{
			get
			{
				return _ParentFolder;
			}
			set
			{
				_ParentFolder = value;
			}
		}

		public void MoveTo(ReportFolder parentFolder)
		{

				ParentFolder = parentFolder;

		}

		public Guid ContainerType
		{
			get
			{
				return _ContainerType;
			}
		}

		public FolderEntryType EntryType
		{
			get
			{
				return _EntryType;
			}
		}

		public ITNTCustomReport ITNTCustomReportField
		{
			get
			{
				return ReportField;
			}
			set
			{
				m_report = (Report)value;
			}
		}
		#endregion Properties

		#region Private Properties
		[XmlIgnore]
		public Report ReportField
		{
			get
			{
				if (m_report == null) m_report = new Report();
				return m_report;
			}
			set
			{
				m_report = value;
			}
		}
		#endregion Private Properties

        /// <summary>
        /// The definition of the report held by ReportField.
        /// </summary>
		public ReportDefinition ReportDefinition
		{
			get
			{
				Report rpt = ReportField;
				if (rpt != null)
					return this.ReportField.ReportDefinition;
				return null;
			}
		}

		#region XML Input/Output

		/// <summary>
		/// Takes the object's public variables and produces an XML document from this object. The actual return is a string
		/// of XML.
		/// </summary>
		[XmlIgnore]/* Must define XmlIgnore because Xml is the word put before all the elements in the document object if not defined, .*/
		public virtual string Xml
		{
			get
			{
				return XmlHelper.ToXml(this);
			}
		}

		public virtual ReportFolderEntry FromXml(string xml)
		{
			if (xml != null)
			{
				ReportFolderEntry rEntry = null;
				if (xml.IndexOf("<ReportFolder ") > -1)
					rEntry = (ReportFolderEntry)XmlHelper.FromXml(xml, typeof(ReportFolder));
				if (rEntry == null && xml.IndexOf("<ReportFolderEntry ") > -1)
					rEntry = (ReportFolderEntry)XmlHelper.FromXml(xml, typeof(ReportFolderEntry));

				return rEntry;
			}
			return null;

		}

		internal virtual bool PopupDuplicateReportMessageIfNecessary()
		{
			ReportDefinition rptDef = null;
			ReportDefinition.LoadDefinition(Session, Id, out rptDef);
			bool bDupFound = false;
			if (rptDef != null)
			{
				bDupFound = true;
				System.Windows.Forms.MessageBox.Show(string.Format("XML not imported because ELM Editor Report or Folder with ID: {0}, Name: {1}, already exists.", Id.ToString(), rptDef.Name), Session.ELMProductName());
			}
			return bDupFound;
		}
		#endregion
		#region Clipboard access
		/// <summary>
		/// Test if the clipboard contains report data.
		/// </summary>
		/// <returns>True if the clipboard contains report data</returns>
		public bool IsClipboardDataPresent()
		{
			return ClipboardDataPresent();
		}
		/// <summary>
		/// Test if the clipboard contains report data.
		/// </summary>
		/// <returns>True if the clipboard contains report data</returns>
		public static bool ClipboardDataPresent()
		{
			System.Windows.Forms.DataFormats.Format format = System.Windows.Forms.DataFormats.GetFormat(typeof(ReportFolderEntry).ToString());
			System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
			if (data != null && data.GetDataPresent(format.Name))
				return true;
			if (data != null && data.GetDataPresent(System.Windows.Forms.TextDataFormat.Text.ToString()))
			{
				string s = (string)(data.GetData(System.Windows.Forms.TextDataFormat.Text.ToString()));
				if (s.IndexOf("<ReportFolder ") > -1 || s.IndexOf("<ReportFolderEntry ") > -1)
					return true;
			}
			return false;
		}
		/// <summary>
		/// Copies the contents of this ReportFolderEntry standard format and to the windows clipboard.
		/// </summary>
		public void CopyToClipboard()
		{
			string data = this.Xml;
			System.Windows.Forms.DataFormats.Format format = System.Windows.Forms.DataFormats.GetFormat(typeof(ReportFolderEntry).ToString());
			System.Windows.Forms.DataObject dataObject = new System.Windows.Forms.DataObject(format.Name, data);
			dataObject.SetText(data, System.Windows.Forms.TextDataFormat.Text);
			
			System.Windows.Forms.Clipboard.SetDataObject(dataObject);
		}
		/// <summary>
		/// Returns the ReportFolderEntry on the clipboard, should only be called when ReportFolderEntry.ClipboardDataPresent == true.
		/// </summary>
		/// <returns>A ReportFolderEntry</returns>
		public virtual ReportFolderEntry GetClipboardData()
		{
			return ClipboardData();
		}
		/// <summary>
		/// Returns the ReportFolderEntry on the clipboard, should only be called when ReportFolderEntry.ClipboardDataPresent == true.
		/// </summary>
		/// <returns>A ReportFolderEntry</returns>
		public static ReportFolderEntry ClipboardData()
		{
			if (!ClipboardDataPresent()) return null;
			System.Windows.Forms.DataFormats.Format format = System.Windows.Forms.DataFormats.GetFormat(typeof(ReportFolderEntry).ToString());
			System.Windows.Forms.IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
			string s = null;
			if (data.GetDataPresent(format.Name))
				s = (string)(data.GetData(format.Name));
			else if (data.GetDataPresent(System.Windows.Forms.TextDataFormat.Text.ToString()))
				s = (string)(data.GetData(System.Windows.Forms.TextDataFormat.Text.ToString()));
			ReportFolderEntry value = null;
			if (s != null)
			{
				try
				{
					/* Don't use FromXml, it sometimes confuses reports and folders and results in just one or the other being copied */
					if (s.IndexOf("<ReportFolder ") > -1)
						value = (ReportFolderEntry)XmlHelper.FromXml(s, typeof(ReportFolder));
					else						
						value = (ReportFolderEntry)XmlHelper.FromXml(s, typeof(ReportFolderEntry));
				}
				catch { }
			}
			return value;
		}
		#endregion Clipboard access			


		/// <summary>
		/// Saves the definition in this object to the ELM Editor reports database.
		/// </summary>
		public virtual void Save()
		{
			if (Session == null)
			{
				return;
			}

			try
			{
				if (Id == Guid.Empty)
					Id = Guid.NewGuid();
				Monitor.Enter(Session.ITNTDatabaseSQLQueryField);

				Session.ITNTDatabaseSQLQueryField.SQLQuery =
					string.Format(@"IF NOT EXISTS(SELECT 1 FROM PELVAVIOReportDefinitions WHERE PELVAVIOReportIdx = '{0}') 
                    INSERT INTO PELVAVIOReportDefinitions 
                        (PELVAVIOReportIdx,PELVAVIOReportName, PELVAVIOParentFolder, PELVAVIOReportType, PELVAVIOIsFolder, PELVAVIOReportDefinition)
                        VALUES('{0}','{1}','{2}','{3}','{4}','{5}')
                  ELSE
                    UPDATE PELVAVIOReportDefinitions 
                        SET PELVAVIOReportName='{1}', PELVAVIOParentFolder='{2}', PELVAVIOReportType='{3}', PELVAVIOReportDefinition='{5}'
                        WHERE (PELVAVIOReportIdx = '{0}')", 

					Id.ToString(),
					(ReportField.ReportName ?? string.Empty).Replace("'", "''"),
					_ParentFolder == null ? Guid.Empty : _ParentFolder.Id,
					_ContainerType,
					_EntryType == FolderEntryType.Folder ? "Y" : "N",
					(ELM.Common.Utils.HtmlEncodedString.Encode(this.ReportDefinition.Xml) ?? string.Empty).Replace("'", "''"));
				Session.ITNTDatabaseSQLQueryField.Execute();
			}
			finally
			{
				Monitor.Exit(Session.ITNTDatabaseSQLQueryField);
			}
		}
        /// <summary>
        /// Export's given xml to an external file.
        /// </summary>
		public void ExportFileDialog()
		{

			System.Windows.Forms.SaveFileDialog sd = new System.Windows.Forms.SaveFileDialog();
			sd.AddExtension = true;
			sd.Filter = "Xml file (*.xml)|*.xml";
			sd.DefaultExt = "xml";
			sd.CheckFileExists = false;
			sd.FileName = ReportName + ".xml";
			string[] invalidChars = new string[] { "/", "\\", ":", "*", "?", "\"", "<", ">", "|" };
			foreach (string invalidChar in invalidChars)
			{
				sd.FileName = sd.FileName.Replace(invalidChar, "");
			}
			sd.InitialDirectory = (string)(PersonalSettings.Item("ExportFileDirectory").Value);
			if (sd.InitialDirectory.Length < 1)
			{
				if (System.Environment.OSVersion.Version.Major < 6)
					sd.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\My Documents");
				else
					sd.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\Documents");
			}
			if (sd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				using (StreamWriter sw = new StreamWriter(sd.FileName))
				{
					// Encode to UTF-8 not UTF-16
					string s = this.Xml;
					s = s.Replace("utf-16", "utf-8");
					sw.Write(s);

					sw.Flush();
					sw.Close();
				}
				int i = sd.FileName.LastIndexOf("\\");
				if (i > 0)
					PersonalSettings.Item("ExportFileDirectory").Value = sd.FileName.Substring(0, i);
			}
		}
        /// <summary>
        /// Deletes this report after asking the user to confirm.
        /// </summary>
		public virtual bool Delete()
		{
			return Delete(1);
		}
        /// <summary>
        /// Deletes this report. nPrompt 0 asks nothing, 1 asks about this report, any other value asks about that many entries.
        /// </summary>
		public virtual bool Delete(int nPrompt)
		{
			// lock is an actual delete, we need to make sure we are the owner before allowing the delete
			Report report = new Report();
			report.Session = Session;
			report.ReportDefinition = ReportDefinition;
			if (!report.LockReportForEditing(nPrompt != 0))
				return false;
			if (1 == nPrompt)
			{
				if (System.Windows.Forms.MessageBox.Show(string.Format("Are you sure you want to delete '{0}'?\nThis cannot be undone.", ReportName), "Verify Delete", System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				{
					report.Edit_Cancel(null, null);
					return false;
				}
			}
			else if (0 != nPrompt)
			{
				if (System.Windows.Forms.MessageBox.Show(string.Format("Are you sure you want to delete {0} reports/report folders?\nThis cannot be undone.", nPrompt.ToString()), "Verify Delete", System.Windows.Forms.MessageBoxButtons.YesNo,
					System.Windows.Forms.MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
				{
					report.Edit_Cancel(null, null);
					return false;
				}
			}
			
			try
			{
				Monitor.Enter(Session.ITNTDatabaseSQLQueryField);
				Session.ITNTDatabaseSQLQueryField.SQLQuery = string.Format("DELETE FROM PELVAVIOReportDefinitions WHERE PELVAVIOReportIdx = '{0}' OR PELVAVIOParentFolder = '{0}'", Id);
				Session.ITNTDatabaseSQLQueryField.Execute();
			
			}

			finally
			{
				Monitor.Exit(Session.ITNTDatabaseSQLQueryField);
			}
			
			report.Edit_Cancel(null, null);
			if(_ParentFolder != null) _ParentFolder.Remove(ReportField.ReportName);
			_ParentFolder = null;
			return true;
		}

		#region IXmlSerializable Members

		public virtual System.Xml.Schema.XmlSchema GetSchema()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public virtual void ReadXml(System.Xml.XmlReader reader)
		{
			ReportName = reader.GetAttribute("name");
			_EntryType = (FolderEntryType)(System.Enum.Parse(typeof(FolderEntryType), reader.GetAttribute("entryType")));
			if (EntryType == FolderEntryType.Report)
			{
				if (reader.ReadToDescendant("ReportDefinition"))
				{
					ReportDefinition.ReadXml(reader);
				}
			}
			else
			{
				Id = new Guid(reader.GetAttribute("id"));
			}
			ReportField.ReportDefinition.HasBeenLoadedFromXml = true;
		}

		public virtual void WriteXml(System.Xml.XmlWriter writer)
		{
			writer.WriteAttributeString("name", ReportName);
			writer.WriteAttributeString("entryType", _EntryType.ToString());
			if (EntryType == FolderEntryType.Report)
			{
				ReportDefinition rptDefClone = null;
				if (ReportDefinition.LoadDefinition(Session, Id, out rptDefClone))
				{
					writer.WriteStartElement("ReportDefinition");
					rptDefClone.Folder = ParentFolder == null ? Guid.Empty : ParentFolder.Id;
					rptDefClone.WriteXml(writer);
					writer.WriteEndElement();
				}

			}
			else
			{
				writer.WriteAttributeString("id", Id.ToString());
			}
		}

		#endregion


	}
}
