/*
 * Represents a report folder as a node in a tree of report entries, holding its children in a list
 * sorted and keyed by report name. RootFolder queries the database for the rows whose parent is
 * this folder's Id and hands the rowset to Init, which builds each child and attaches it through
 * Add. Add detaches an entry from its previous folder, gives it a unique name and saves it under
 * this folder. Delete, import and XML export all load this folder's children first when none are
 * loaded, then work through the tree recursively. The IDictionary members expose the same sorted
 * list.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using CalbeNia.ELM;
using TNTCMNLib;
using ELM.Common;
using ELM.Common.Utils;

namespace ELM.Reports.CustomReports
{
	[Serializable]
	[ComVisible(true)]
	[Guid("E5E4ACA7-548C-401D-8645-629F3767E78B")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class ReportFolder : ReportFolderEntry, ITNTImportEditorReport, IDictionary, IXmlSerializable
	{
		/// <summary>
		/// Keyed by ReportName, so renaming an entry means removing it and re-adding it under the
		/// new key; integer positions in GetItemAt and the indexer follow this sort order.
		/// </summary>
		SortedList<string, ReportFolderEntry> _Entries = new SortedList<string, ReportFolderEntry>();

		public ReportFolder()
		{
			// Save writes the IsFolder column as "Y" and WriteXml writes entryType Folder because
			// of this value.
			this._EntryType = FolderEntryType.Folder;
		}
		
		/// <summary>
		/// Folders pass true so a new folder with no session is named "New Folder"; report entries
		/// go through Add(ReportFolderEntry), which saves them at once.
		/// </summary>
		public ReportFolderEntry CreateNew(FolderEntryType type)
		{
			if(type == FolderEntryType.Folder)
				return Add(new ReportFolder(), true);
			else
				return Add(new ReportFolderEntry());
		}
		public void ImportReportXml(ITNTSession4 iPELVAVIOSession4, string sReportXml)
		{
			this.Session = new Session();
			this.Session.ITNTSession = (ITNTSession3)iPELVAVIOSession4;
			// An empty Id makes this folder act as the top level, so the imported entry is saved
			// with an empty parent folder.
			this.Id = Guid.Empty;
			ReportFolderEntry rFolder = FromXml(sReportXml);
			this.Add(rFolder);
		}
		/*! \cond */
		internal ReportFolderEntry Add(ReportFolder folder)
		{
			return Add(folder, false);
		}

		internal ReportFolderEntry Add(ReportFolder folder, bool bSetNameWhenSettingSession)
		{
			// Computed before the session is assigned: a folder that had no session or came from
			// another session is saved, together with its children, after it is attached.
			bool bSave = folder.Session != Session;
			
			if(folder.Session == null)
			{
				folder.Session = Session;
				if (bSetNameWhenSettingSession)
					folder.ReportName = "New Folder";
			}
			// The folder is removed from its old parent by its current name before it gets a
			// deduplicated name, so it is never listed under both folders.
			if (folder.ParentFolder != null)
			{
				folder.ParentFolder.Remove(folder);
			}
			folder._ContainerType = this._ContainerType;
			folder.ReportName = DeduplicateName(folder);
			folder._ParentFolder = this;
			this[folder.ReportName] = folder;
			if (bSave)
				folder.Save();
			return folder;
		}
		/*! \endcond */
		internal ReportFolderEntry Add(ReportFolderEntry entry)
		{
			if (entry is ReportFolder)
				return Add((ReportFolder)entry);

			// The entry is already a child of this folder, so only its container type is refreshed
			// and nothing is saved.
			if (entry.ParentFolder == this)
			{
				entry._ContainerType = _ContainerType;
				return entry;
			}

			Report rpt = null;
			if (entry.ParentFolder != null)
			{
				rpt = entry.ReportField;
				// A report moved from another folder must first be locked for editing, unless it
				// came from XML; if the lock fails, the entry is returned unchanged and stays in
				// its old folder.
				if (!entry.ReportDefinition.HasBeenLoadedFromXml)
				{
					if (!rpt.LockReportForEditing(true))
					{
						return entry;
					}
				}
				entry.ParentFolder.Remove(entry);
			}
			entry.Session = Session;
			entry.ReportName = DeduplicateName(entry);
			entry._ContainerType = this._ContainerType;
			this[entry.ReportName] = entry;
			entry._ParentFolder = this;
			entry.Save();
			// Releases the lock taken above, once the entry has been saved under this folder.
			if (rpt != null)
				rpt.Edit_Cancel(null, null);
			return entry;
		}
		/*! \cond */
		internal ReportFolderEntry Add(Report rpt)
		{
			// CreateNew has already added and saved a blank entry; it is taken out again so it can
			// take the report's name and be re-keyed under that name.
			ReportFolderEntry entry = CreateNew(FolderEntryType.Report);
			Remove(entry);
			entry.ReportField = rpt;
			entry.ReportName = DeduplicateName(entry);
			entry._ContainerType = this._ContainerType;
			this[entry.ReportName] = entry;
			entry._ParentFolder = this;
			entry.Save();
			return entry;
		}
		/*! \endcond */

		/// <summary>
		/// Saves this object and pushes the containertype onto all child folders. Calls the base save function.
		/// </summary>
		public override void Save()
		{
			// The base class saves this folder's own row first; each child then inherits the
			// container type and session and saves itself, and child folders recurse through this
			// override.
			base.Save();
			foreach (ReportFolderEntry entry in _Entries.Values)
			{
				entry._ContainerType = this._ContainerType;
				if (entry.Session == null) entry.Session = this.Session;
				entry.Save();
			}
		}

		/// <summary>
		/// Returns report item at the given zero based index from the internal list.
		/// </summary>
		public object GetItemAt(int nItem)
		{
			// An out-of-range index returns null instead of throwing.
			if (nItem < 0 || nItem >= _Entries.Count)
			return null;
			return _Entries[_Entries.Keys[nItem]];
		}

		/// <summary>
		/// Deletes the given report folder, with a user prompt verifying that they want to delete the item that is selected.
		/// </summary>
		public override bool Delete()
		{
			return Delete(1);
		}

		/// <summary>
		/// nPrompt 0 asks nothing and is used for child folders, 1 names this folder, and any other
		/// value shows it as a count; the method returns false if the user declines.
		/// </summary>
		public override bool Delete(int nPrompt)
		{
			if(1 == nPrompt)
			{
				if (MessageBox.Show(string.Format("Are you sure you want to delete '{0}' and all its contents?\nThis cannot be undone.", ReportName), "Verify Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return false;
			}
			else if(0 != nPrompt)
			{
				if (MessageBox.Show(string.Format("Are you sure you want to delete {0} reports/report folders?\nThis cannot be undone.", nPrompt.ToString()), "Verify Delete", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
					return false;
			}

			bool bReturn = false;

			Cursor prevCursor = Cursor.Current;

			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// we need to populate ourselves first if we haven't done an enumeration yet
				if(Count == 0)
					this.RootFolder(Session, _ContainerType);
				// we take over _Entries to prevent from blocking... we do this so that the enumeration in root folder is never locked while we are doing
				// delete.
				SortedList<string, ReportFolderEntry> entriesToDelete = _Entries;
				_Entries = new SortedList<string, ReportFolderEntry>();
				// Only sub-folders are deleted one by one, each without a prompt and each
				// recursing into its own children; report rows are removed by the base delete,
				// whose query matches this Id as the row id or as the parent folder.
				foreach(ReportFolderEntry entry in entriesToDelete.Values)
				{
					if(entry.EntryType == FolderEntryType.Folder)
						entry.Delete(0);
				}
				_Entries.Clear();

				// delete this folder
				bReturn = base.Delete(0);
			}
			finally
			{
				Cursor.Current = prevCursor;
			}

			return bReturn;
		}
		/*! \cond */
		public ReportFolder GetRootFolder(Session Session)
		{
			return GetRootFolder(Session, Guid.Empty);
		}

		public ReportFolder RootFolder(Session Session)
		{
			return RootFolder(Session, Guid.Empty);
		}

		/// <summary>
		/// The given session is adopted only when this folder has none; RootFolder itself never
		/// changes the session.
		/// </summary>
		public ReportFolder GetRootFolder(Session session, Guid guidContainerType)
		{
			if (this.Session == null) this.Session = session;
			return RootFolder(session, guidContainerType);
		}
		
		public ReportFolder RootFolder(Session session, Guid guidContainerType)
		{
			Cursor prevCursor = Cursor.Current;

			try
			{
				// A folder with an empty Id is the top level and gets the display name.
				if (Id == Guid.Empty)
				{
					ReportName = "ELM Editor Folder";
				}
				Cursor.Current = Cursors.WaitCursor;
				// The list is cleared before the query, so a failed query leaves the folder empty;
				// the error is traced and swallowed, and this folder is still returned.
				_Entries.Clear();
				_ContainerType = guidContainerType;
				
				session.ITNTDatabaseSQLQueryField.SQLQuery = string.Format(
					@"SELECT PELVAVIOReportName, PELVAVIOReportIdx as PELVAVIOFolderIdx, PELVAVIOParentFolder, PELVAVIOIsFolder, PELVAVIOReportDefinition
                        FROM PELVAVIOReportDefinitions
                        WHERE (PELVAVIOReportType = '{0}' AND PELVAVIOParentFolder = '{1}') ",
						guidContainerType.ToString(), Id.ToString());

				session.ITNTDatabaseSQLQueryField.Execute();
				Init(session.ITNTDatabaseSQLQueryField.XML);
			}
			catch (Exception ex)
			{
				using (PELVAVIOTrace t = new PELVAVIOTrace(GetType(), "RootFolder"))
					t.TraceException(ex);
			}
			finally
			{
				Cursor.Current = prevCursor;
			}
			return this;
		}

		/* This really belongs somewhere higher up in the project, but I want to provide the dup check here also,
		 * this really needs to belong with the base class it all can work that way,
		 * */
		public bool PopupDuplicateReportMessageIfNecessary(ReportFolderEntry reportFolderEntry)
		{
			// A null entry counts as no duplicate; the session is set so the lookup queries this
			// folder's database.
			if (reportFolderEntry == null)
			return false;
			reportFolderEntry.Session = this.Session;
			return reportFolderEntry.PopupDuplicateReportMessageIfNecessary();
		}

		/// <summary>
		/// Checks this folder's own Id first, then each child recursively, and stops at the first
		/// duplicate; each duplicate found shows its own message.
		/// </summary>
		internal override bool PopupDuplicateReportMessageIfNecessary()
		{
			bool bDupFound = base.PopupDuplicateReportMessageIfNecessary();
			if (!bDupFound)
			{
				foreach (ReportFolderEntry item in _Entries.Values)
				{
					item.Session = this.Session;
					bDupFound = item.PopupDuplicateReportMessageIfNecessary();
					if (bDupFound)
						break;
				}
			}
			return bDupFound;
		}
		/*! \endcond */
        /// <summary>
        /// private, internal function that assists with Xml input/output. It is called from the public RootFolder funtion.
        /// </summary>
        /// <param name="sXmlRowset"></param>
		private void Init(string sXmlRowset)
		{
			// Each TNTROW is one child row; its ReportDefinition attribute holds HTML-encoded XML,
			// the same form Save writes. A row that fails to parse is traced and skipped, and the
			// remaining rows still load.
			XmlDocument xDoc = new XmlDocument();
			xDoc.LoadXml(sXmlRowset);
			XmlNodeList xReports = xDoc.SelectNodes("//TNTROW");

			foreach (XmlNode xNode in xReports)
			{
				try
				{
					XmlAttribute xIsFolder = xNode.Attributes["IsFolder"];
					ReportFolderEntry rFolder = null;
					if (xIsFolder.Value == "Y")
					{
						rFolder = new ReportFolder();
					}
					else
					{
						rFolder = new ReportFolderEntry();
					}
					rFolder.Session = Session;
					string xml = HtmlEncodedString.Decode(xNode.Attributes["ReportDefinition"].Value);
					XmlDocument xmldoc = new XmlDocument();
					xmldoc.LoadXml(xml);
					rFolder.ReportDefinition.PopulateFromXMLNode(xmldoc.SelectSingleNode("/ReportDefinition"));
					// Report entries pass through Add(ReportFolderEntry), which saves them again;
					// folders already carry this session, so Add(ReportFolder) does not save them.
					Add(rFolder);
				}
				catch (Exception ex)
				{
						using (PELVAVIOTrace t = new PELVAVIOTrace(GetType(), "Init"))
						t.TraceException(ex);
				}
			}
		}
        /// <summary>
        /// Opens window for user select items to read into the database.
        /// </summary>
		public bool ImportFileDialog()
		{
			OpenFileDialog sd = new OpenFileDialog();
			sd.AddExtension = true;
			sd.Filter = "Xml file (*.xml)|*.xml";
			sd.DefaultExt = "xml";
			sd.CheckFileExists = true;
			sd.Multiselect = true;
			sd.InitialDirectory = (string)(PersonalSettings.Item("ImportFileDirectory").Value);
			if (sd.InitialDirectory.Length < 1)
				sd.InitialDirectory = System.Environment.ExpandEnvironmentVariables("%USERPROFILE%\\My Documents");
			if (sd.ShowDialog() == DialogResult.OK)
			{
				int nImports = 0;
				Cursor oldCursor = Cursor.Current;
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					string sPath = string.Empty;
					
					// Files are imported one at a time. A file that is not report XML shows an
					// error; a duplicate is skipped after its message. Any other file is added and
					// saved. The method returns true only if at least one file was imported.
					foreach(string item in sd.FileNames)
					{
						if (File.Exists(item))
						{
							if (sPath.Length == 0)
							{
								int i = item.LastIndexOf("\\");
								if (i > 0)
									sPath = item.Substring(0, i);
							}
							StreamReader sr = new StreamReader(item);
							string xml = sr.ReadToEnd();
							sr.Close();
							ReportFolderEntry rf = FromXml(xml);
							if (rf != null)
							{
								if (!this.PopupDuplicateReportMessageIfNecessary(rf))
								{
									Add(rf);
									rf.Save();
									nImports++;
								}
							}
							else
							{
								MessageBox.Show("Failed importing report, the XML is not valid report xml.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
							}
						}
					}
					// The folder of the first existing file is remembered, and an empty string is
					// stored when no file existed.
					PersonalSettings.Item("ImportFileDirectory").Value = sPath;
				}
				finally
				{
					Cursor.Current = oldCursor;
				}
				return nImports > 0;
			}
			return false;
		}

		/// <summary>
		/// Contains matches the entry by reference or by name, so a clash adds a counter starting
		/// at 2. For example, with "Sales" and "Sales (2)" present, an incoming "Sales" becomes
		/// "Sales (3)".
		/// </summary>
		internal string DeduplicateName(ReportFolderEntry entry)
		{
			if (Contains(entry))
			{
				string baseName = entry.ReportName;
				int iNext = 2;
				string newName = entry.ReportName;
				while (Contains(newName))
				{
					newName = string.Format("{0} ({1})", baseName, iNext++);
				}
				entry.ReportName = newName;
			}
			return entry.ReportName;
		}

		#region IDictionary Members

		public void Add(object key, object value)
		{
			// The key is ignored because the entry's name becomes the key; values of any other
			// type are silently dropped.
			if (value is ReportFolder)
				Add((ReportFolder)value);
			else if (value is ReportFolderEntry)
				Add((ReportFolderEntry)value);
			else if (value is Report) // note that we can't extract the folders from the rootfolder so we need to see if we can add reports
				Add((Report)value);
		}

		public void Clear()
		{
			_Entries.Clear();
		}

		public bool Contains(object key)
		{
			if (key is string)
				return _Entries.ContainsKey((string)key);
			else if (key is ReportFolderEntry)
			{
				// A different entry that has the same name still counts as contained, which is
				// what DeduplicateName relies on.
				ReportFolderEntry rfe = (ReportFolderEntry)key;
				if (_Entries.ContainsValue(rfe)) return true;
				if (_Entries.ContainsKey(rfe.ReportName)) return true;
			}
			return false;
		}

		public IDictionaryEnumerator GetEnumerator()
		{
			return (IDictionaryEnumerator)_Entries.GetEnumerator();
		}

		public bool IsFixedSize
		{
			get { return false;  }
		}

		public bool IsReadOnly
		{
			get
			{
				// A folder without a session is treated as read-only.
				if (Session == null) return true;
				return Session.IsReadOnly;
			}
		}

		public ICollection Keys
		{
			get { return (ICollection)_Entries.Keys; }
		}

		public ICollection Values
		{
			get { return (ICollection)_Entries.Values; }
		}

		public void Remove(object key)
		{
			// Removal is by the entry's current name, so an entry must be removed before it is
			// renamed; an int key removes by sorted position.
			if (key is ReportFolderEntry)
				_Entries.Remove(((ReportFolderEntry)key).ReportName);
			if(key is string)
				_Entries.Remove((string)key);
			if(key is int)
				_Entries.RemoveAt((int)key);

		}
		/// <summary>
		/// A string key that is not present throws from the underlying SortedList. The setter only
		/// stores the value and neither sets its parent nor saves it, which is left to Add.
		/// </summary>
		public object this[object key]
		{
			get
			{
				if (key is string)
					return _Entries[(string)key];
				else if (key is int)
					return _Entries[_Entries.Keys[(int)key]];
				else
					return null;
			}
			set
			{
				if(key is string && value is ReportFolderEntry)
					_Entries[(string)key] = (ReportFolderEntry)value;
				else
					throw new ArgumentException("The key or value type is invalid.");
			}
		}

		#endregion

		#region ICollection Members

		public void CopyTo(Array array, int index)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public int Count
		{
			get { return _Entries.Count; }
		}

		public bool IsSynchronized
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public object SyncRoot
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		#endregion

		#region IEnumerable Members

		/// <summary>
		/// Non-generic enumeration yields the names, not the entries.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _Entries.Keys.GetEnumerator();
		}

		#endregion

		#region IXmlSerializable Members

		public override System.Xml.Schema.XmlSchema GetSchema()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		#endregion

		#region Folder Import/Export

		/// <summary>
		/// The base class reads this folder's own attributes. Each child element is then read as
		/// its own subtree and built by its entryType, and Add attaches it under the usual naming
		/// and saving rules.
		/// </summary>
		public override void ReadXml(XmlReader reader)
		{
			base.ReadXml(reader);
			while (reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					
					XmlReader subReader = reader.ReadSubtree();
					subReader.Read();
					ReportFolderEntry entry = null;
					switch ((FolderEntryType)(System.Enum.Parse(typeof(FolderEntryType), subReader.GetAttribute("entryType"))))
					{
						case FolderEntryType.Folder:
						{
							entry = new ReportFolder();
							break;
						}
						case FolderEntryType.Report:
						{
							entry = new ReportFolderEntry();
							break;
						}
						default:
						// Inside the switch, continue moves on to the next node of the while loop,
						// so entry types other than Folder and Report are skipped.
						continue;
					}
					entry.ReadXml(subReader);
					subReader.Close();
					Add(entry);
				}
			}
		}

		public override void WriteXml(XmlWriter writer)
		{
			base.WriteXml(writer);
			// An unloaded folder fetches its children first; each child is wrapped in a
			// ReportFolderEntry element, and child folders recurse through this override in the
			// shape ReadXml expects.
			if (Count == 0)
				RootFolder(Session, _ContainerType);
			foreach (ReportFolderEntry entry in _Entries.Values)
			{
				writer.WriteStartElement("ReportFolderEntry");
				entry.WriteXml(writer);
				writer.WriteEndElement();
			}
		}

		#endregion

		private static Dictionary<string, ReportFolder> s_dictionaryConnectionStringToRootFolder = new Dictionary<string, ReportFolder>();
	}
}
