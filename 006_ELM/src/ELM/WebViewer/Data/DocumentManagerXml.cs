/*
 * Keeps one process-wide cache of parsed XmlDocuments for two sources, XML files on disk and
 * ITNTItem objects read through get_XML, keyed by a lower-cased name. Callers use Load or LoadXml,
 * which call the matching GetItem overload. GetItem returns the cached entry, reloading it first
 * if its source looks newer, or else builds, stores and returns a new entry. File entries reload
 * when the file's last write time moves forward; item entries reload when the item's modified time
 * is later or 20 seconds have passed since their last reload. Every access to the shared list
 * happens under a lock on that list.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;
using TNTWZLib;
using PELVAVIOConstantsLib;

namespace ELM.WebViewer.Data
{
	public class DocumentManagerXml : System.Collections.CollectionBase
	{
		/// <summary>
		/// Not constructed from outside; all state lives in the static CacheEntries list.
		/// </summary>
		private DocumentManagerXml()
		{
		}

		#region CacheEntry
		/// <summary>
		/// Shape shared by both entry kinds; Name is the key the entry is stored under.
		/// </summary>
		public interface CacheEntry
		{
			string Name {get;}
			XmlDocument XmlDocument {get;}
			void Reload();
		}
		#endregion

		#region FileCacheEntry
		public class  FileCacheEntry : CacheEntry
		{
			private System.IO.FileInfo m_FileInfo;
			private XmlDocument m_XmlDocument;

			private FileCacheEntry()
			{}

			public FileCacheEntry(System.IO.FileInfo FileInfo)
			{
				m_FileInfo = FileInfo;
				Reload();
			}

			public void Reload()
			{
				string sXML = string.Empty;
				// Refresh rereads the file attributes, so the LastWriteTime that GetItem compares
				// against reflects the disk at this load.
				m_FileInfo.Refresh();
				using (System.IO.StreamReader sr = System.IO.File.OpenText(this.FileInfo.FullName)) {
					sXML = sr.ReadToEnd();
					// An empty file leaves the current document as it was, which is null when the
					// entry is first built.
					if( !String.IsNullOrEmpty(sXML) ) {
						// Clean up old filter names to new names
						sXML = sXML.Replace("TNTEE.EventFilter", "TNTEE.IncludeFilter");
						m_XmlDocument = new XmlDocument();
						m_XmlDocument.PreserveWhitespace = true;
						m_XmlDocument.LoadXml(sXML);
					}
				}
			}
			public string Name
			{
				// Lower-casing makes path lookups case-insensitive; ReleaseCacheEntry lowers its
				// argument to match.
				get { return m_FileInfo.FullName.ToLower(); }
			}
			public FileInfo FileInfo
			{
				get {return m_FileInfo;}
			}
			public XmlDocument XmlDocument
			{
				get {return m_XmlDocument;}
			}
		}
		#endregion

		#region ITNTItemCacheEntry
		public class  ITNTItemCacheEntry : CacheEntry
		{
			private string m_sName;
			private XmlDocument m_XmlDocument;
			private DateTime m_ModifiedAt = DateTime.Now;
			private DateTime m_LastReloadedAt = DateTime.Now;

			private ITNTItemCacheEntry()
			{}

			public ITNTItemCacheEntry(ITNTItem pITNTItem, int nFlags)
			{
				m_sName = pITNTItem.ItemIndex.ToLower();
				Reload(pITNTItem, nFlags);
			}

			/// <summary>
			/// Item entries need the item and flags to reload, so GetItem calls the overload below
			/// instead.
			/// </summary>
			public void Reload()
			{
				throw new NotSupportedException();
			}
			
			public void Reload(ITNTItem pITNTItem, int nFlags)
			{
				string sXML = pITNTItem.get_XML(nFlags);
				m_ModifiedAt = GetLastModified(pITNTItem);
				m_LastReloadedAt = DateTime.Now;
				m_XmlDocument = new XmlDocument();
				m_XmlDocument.PreserveWhitespace = true;
				m_XmlDocument.LoadXml(sXML);
			}
			public string Name
			{
				get { return m_sName; }
			}

			public static DateTime GetLastModified(TNTWZLib.ITNTItem pITNTItem) {
				DateTime dtModifiedTime = DateTime.MinValue;
				// Starting from an empty string lets GetType below work when get_Properties
				// throws. Any non-DateTime result gives DateTime.MinValue, so such an item never
				// counts as modified and reloads only on the 20-second rule.
				object oModifiedTime = "";
				try {
					oModifiedTime = pITNTItem.get_Properties(PELVAVIOPropertyIdEnum.PELVAVIOPropertyIdModifiedTime);
				} catch {}
				if(oModifiedTime.GetType() == typeof(DateTime)) {
					dtModifiedTime = (DateTime)oModifiedTime;
				}
				return dtModifiedTime;
			}

			public XmlDocument XmlDocument
			{
				get {return m_XmlDocument;}
			}
			public DateTime ModifiedAt
			{
				get {return m_ModifiedAt;}
			}
			public DateTime LastReloadedAt
			{
				get {return m_LastReloadedAt;}
			}
		}
		#endregion

		/// <summary>
		/// Holds both entry kinds under one key space; SortedList.Add throws ArgumentException for
		/// a key already present.
		/// </summary>
		static private SortedList CacheEntries = new SortedList();


		/// <summary>
		/// Index is a position in sorted key order, not in insertion order.
		/// </summary>
		public static CacheEntry GetItem(int Index)
		{
			lock (CacheEntries) {
				return (CacheEntry)CacheEntries.GetByIndex(Index);
			}
		}

		public static void Add(CacheEntry item)
		{
			lock (CacheEntries) {
				CacheEntries.Add(item.Name, item);
			}
		}

		public static void ReleaseCacheEntry(string sName)
		{
			lock (CacheEntries) {
				CacheEntries.Remove(sName.ToLower());
			}
		}

		public static FileCacheEntry GetItem(FileInfo FileInfo)
		{
			lock (CacheEntries) {
			FileCacheEntry cacheEntry = null;
			object o = CacheEntries[FileInfo.FullName.ToLower()];
			if( o != null && o.GetType() == typeof(FileCacheEntry) ) {
				cacheEntry = (FileCacheEntry)o;
			}
			if( cacheEntry != null ) {
				// Example: if the entry was loaded at write time 10:00 and the file is rewritten
				// at 10:05, the fresh FileInfo is newer, and Reload rereads through the entry's
				// own FileInfo; the argument is not stored.
				if( FileInfo.LastWriteTime > cacheEntry.FileInfo.LastWriteTime ) {
					cacheEntry.Reload();
				}
				return cacheEntry;
			}
			cacheEntry = new FileCacheEntry(FileInfo);
			CacheEntries.Add(cacheEntry.Name, cacheEntry);
			return cacheEntry;
			}
		}

		/// <summary>
		/// Returns null on any SystemException, such as a missing file or bad XML; otherwise it
		/// returns the cached instance, which stays shared with other callers until a reload
		/// replaces it.
		/// </summary>
		public static XmlDocument Load(string sFilename)
		{
			try {
				FileCacheEntry cacheEntry = DocumentManagerXml.GetItem (new FileInfo (sFilename));
				return cacheEntry.XmlDocument;
			} catch (System.SystemException) {
			}
			return null;
		}

		public static ITNTItemCacheEntry GetItem(TNTWZLib.ITNTItem pITNTItem, int nFlags)
		{
			lock (CacheEntries) {
			ITNTItemCacheEntry cacheEntry = null;
			object o = CacheEntries[pITNTItem.ItemIndex.ToLower()];
			if( o != null && o.GetType() == typeof(ITNTItemCacheEntry) ) {
				cacheEntry = (ITNTItemCacheEntry)o;
			}
			if (cacheEntry != null) {
				DateTime dtLastModified = ITNTItemCacheEntry.GetLastModified(pITNTItem);
				// Example: last reloaded at 10:00:00 with an unchanged modified time, a call at
				// 10:00:15 returns the cached document and one at 10:00:21 reloads.
				if( dtLastModified > cacheEntry.ModifiedAt ||
					DateTime.Now > (cacheEntry.LastReloadedAt + new TimeSpan(0, 0, 0, 20))) {
					cacheEntry.Reload(pITNTItem, nFlags);
				}
				return cacheEntry;
			}
			cacheEntry = new ITNTItemCacheEntry(pITNTItem, nFlags);
			CacheEntries.Add(cacheEntry.Name, cacheEntry);
			return cacheEntry;
			}
		}

		/// <summary>
		/// The key is the item index alone, so flags only take effect when an entry is built or
		/// reloaded.
		/// </summary>
		public static XmlDocument LoadXml(TNTWZLib.ITNTItem pITNTItem)
		{
			return LoadXml(pITNTItem, (int)XmlXformType.xform_xml);
		}
		/// <summary>
		/// Unlike Load, failures are wrapped in a new SystemException and rethrown rather than
		/// turned into null.
		/// </summary>
		public static XmlDocument LoadXml(TNTWZLib.ITNTItem pITNTItem, int nFlags)
		{
			try {
				ITNTItemCacheEntry cacheEntry = DocumentManagerXml.GetItem (pITNTItem, nFlags);
				return cacheEntry.XmlDocument;
			} catch (System.SystemException jsError) {
				throw new SystemException("Error loading xml from ITNTItem", jsError);
			}
		}

		/// <summary>
		/// Removal is by item index, so the next LoadXml for this item builds a fresh entry.
		/// </summary>
		public static void ReleaseCacheEntry(TNTWZLib.ITNTItem pITNTItem)
		{
			ReleaseCacheEntry(pITNTItem.ItemIndex);
		}
	}
}
