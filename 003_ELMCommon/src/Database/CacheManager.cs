/*
 * Keeps serialized objects and images as files in a cache folder under the user's temp directory,
 * one file per item name, with each file's creation timestamp holding its expiry time. The static
 * Add, Get, IsExpired, Filepath and Delete methods each build a short-lived CacheItem or
 * ImageCacheItem to map the name to a path and do the file work. Add and Get start a background
 * thread on first use, and it calls Clean every ten minutes until Stop is called. Clean and the
 * item methods lock on the type and on path strings so that file access on the same path is
 * serialized.
 */
using System;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Formatters.Binary;

using System.Data;
using CalbeNia.ELM;

namespace ELM.Common.Database
{
	public class CacheManager
	{
		private CacheManager()
		{
		}
		#region GeneralProperties
		public static string CacheDirectory
		{
			get
			{
				return Environment.ExpandEnvironmentVariables(@"%TEMP%\ELM\Cache");
			}
		}
		public static string DefaultCacheFileType
		{
			get
			{
				return ".tmp";
			}
		}
		public static TimeSpan DefaultCacheLife
		{
			get
			{
				return s_timeSpanDefaultCacheLife;
			}
		}
		#endregion
		#region "Add"
		public static string Add(string Name, object Data)
		{
			return Add(Name,DefaultCacheLife,Data);
		}
		public static string Add(string Name, TimeSpan CacheLife, object Data)
		{
			return Add(Name,DefaultCacheFileType,CacheLife,Data);
		}
		/// <summary>
		/// Returns the full path written, or an empty string when Data is null, in which case
		/// nothing is saved.
		/// </summary>
		public static string Add(string Name, string Filetype,TimeSpan CacheLife, object Data)
		{
			if (s_CacheManagerThread == null)
				Start();

			if (Data == null)
				return string.Empty;

			string strFilename = null;
			using (CacheItem ci = new CacheItem(Name,Filetype,CacheLife,Data))
			{
				ci.Save();
				strFilename = ci.m_FileInfo.FullName;
			}
			return strFilename;
		}
		/// <summary>
		/// Adds an image to the cache manager.
		/// </summary>
		/// <param name="Name">The name to assign to the image</param>
		/// <param name="CacheLife">The lenght of time the cached image should remain valid</param>
		/// <param name="Image">The Image to be cached</param>
		/// <param name="ImageFormat">The format of the image</param>
		public static string Add(string Name, ImageFormat ImageFormat, TimeSpan CacheLife, Image Image)
		{
			if (s_CacheManagerThread == null)
				Start();

			string strFilename = null;
			using (ImageCacheItem ici = new ImageCacheItem(Name,ImageFormat,CacheLife,Image))
			{
				ici.Save();
				strFilename = ici.m_FileInfo.FullName;
			}

			return strFilename;
		}
		#endregion
		#region "Get"
		public static object Get(string Name)
		{
			return Get(Name,DefaultCacheFileType);
		}

		/// <summary>
		/// Returns null when the file is missing, when its expiry stamp has passed, or when
		/// deserialization fails inside Load.
		/// </summary>
		public static object Get(string Name, string Filetype)
		{
			if (s_CacheManagerThread == null)
				Start();

			using (CacheItem ci = new CacheItem(CacheFileName(Name,Filetype)))
			{
				// Expired also covers a missing file, so Load is only reached for a file that
				// exists.
				if (ci.Expired)
					return null;
				ci.Load();
				return ci.Data;
			}
		}
		#endregion
		#region "Dataset.Get"
		public static DataSet GetDataSet(string Name)
		{
			object o = Get(Name);
			if (o is DataSet)
				return (DataSet)o;
			else
				return null;
		}
		#endregion
		public static bool IsExpired(string Filename)
		{
			return IsExpired(Filename,DefaultCacheFileType);
		}
		/// <summary>
		/// The cache life passed here is never used by Expired, which reads only the file's stored
		/// stamp.
		/// </summary>
		public static bool IsExpired(string Filename, string Filetype)
		{
			using (CacheItem ci = new CacheItem(Filename,Filetype,DefaultCacheLife))
				return ci.Expired;
		}
		public static string Filepath(string Filename)
		{
			return Filepath(Filename,DefaultCacheFileType);
		}
		public static string Filepath(string Filename, string Filetype)
		{
			using (CacheItem ci = new CacheItem(Filename,Filetype,DefaultCacheLife))
				return ci.m_FileInfo.FullName;
		}

		#region "Delete"
		public static void Delete(string Name)
		{
			using (CacheItem ci = new CacheItem(Name))
			{
				ci.Delete();
			}
		}
		#endregion
		#region "Cleaning Method - Clean"
		/// <summary>
		/// Age is judged by last write time against a fixed one-hour cutoff, not by the expiry
		/// stamp, so a file written 61 minutes ago is removed even if its expiry is later.
		/// </summary>
		public static void Clean()
		{
			lock (typeof(CacheManager))
			{
				string strFolderLocation = CacheDirectory;
				if ((strFolderLocation == null)||(strFolderLocation.Length == 0))
					return;
				if (!Directory.Exists(strFolderLocation))
					return;

				System.DateTime dateCleanFiles = System.DateTime.Now;
				dateCleanFiles = dateCleanFiles.Subtract(new TimeSpan(1,0,0));

				foreach(string strFileName in Directory.GetFiles(strFolderLocation))
				{
					FileInfo fi = new FileInfo(strFileName);
					if (fi.LastWriteTime < dateCleanFiles)
					{
						lock(fi.FullName)
						{
							try
							{
								fi.Delete();
							}
							catch
							{}
						}
					}
				}
			}
		}
		#endregion "Cleaning Method - Clean"
	
		/// <summary>
		/// A name that already contains a dot is used unchanged, so "a.dat" stays "a.dat";
		/// otherwise the file type gets a leading dot if it lacks one ("tmp" becomes ".tmp") and is
		/// appended to the name's hash code in hex.
		/// </summary>
		public static string CacheFileName(string CacheItemName, string FileType)
		{
			if (CacheItemName.IndexOf(".") > -1)
				return CacheItemName;
			if (FileType.IndexOf(".") == -1)
				FileType = "." + FileType;
			return CacheItemName.GetHashCode().ToString("x") + FileType;
		}
		#region "TRACING"
		public static void TraceCacheInformation(string CacheItemName)
		{
			using (PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace("ELM.Common.Database.CacheManager","TraceCacheInformation"))
			{
				CacheItem ci = new CacheItem(CacheItemName);
				if (ci.Exists)
					pelvavioTrace.DebugTrace(string.Format("Cache Filename: {0}  Created: {1}  Expires: {2}  Size: {3}",CacheItemName,ci.Created.ToShortTimeString(),ci.Expires.ToShortTimeString(),ci.Size));
			}
		}
		#endregion

		#region "Background Processing"
		private static TimeSpan s_timeSpanDefaultCacheLife = new TimeSpan(0,30,0);
		private static ManualResetEvent s_manualResetEventStopThread = new ManualResetEvent(false);
		private static Thread s_CacheManagerThread = null;

		/// <summary>
		/// WaitOne returns true only when Stop sets the event, so each timeout runs Clean and a
		/// signal ends the loop without cleaning again.
		/// </summary>
		private static void CacheManagerThread()
		{
			int iWaitTimeout = 600000;	//ten minutes
			bool bStopThread = false;
			while(!bStopThread)
			{
				bStopThread = s_manualResetEventStopThread.WaitOne(iWaitTimeout, false);
				
				try
				{
					if (!bStopThread)
						Clean();	
				}
				catch (Exception)
				{
				}
			}
		}
		#endregion

		#region "Background Thread Control"
		/// <summary>
		/// Idempotent under the type lock, so concurrent first calls from Add or Get create only
		/// one thread.
		/// </summary>
		public static void Start()
		{
			lock(typeof(CacheManager))
			{
				if (s_CacheManagerThread != null)
					return;
				s_manualResetEventStopThread.Reset();
				s_CacheManagerThread = new Thread(new ThreadStart(CacheManagerThread));
				s_CacheManagerThread.Start();
			}
		}
		/// <summary>
		/// Signals the loop, waits up to ten seconds for it to exit, then aborts and clears the
		/// reference so that a later Start can create a new thread.
		/// </summary>
		public static void Stop()
		{
			if (s_CacheManagerThread == null)
				return;

			if (s_manualResetEventStopThread != null)
			{
				s_manualResetEventStopThread.Set();
				s_CacheManagerThread.Join(10000);
			}
			s_CacheManagerThread.Abort();
			s_CacheManagerThread = null;
		}
		#endregion

		#region "CacheItem"
		/// <summary>
		/// Wraps one cache file; the parameterless constructor leaves m_FileInfo null and the cache
		/// life at MinValue, so the file members cannot be used on such an instance.
		/// </summary>
		public class CacheItem : IDisposable
		{
			public FileInfo m_FileInfo = null;
			public object m_Data = null;
			/// <summary>
			/// MinValue is the marker that CanSave treats as "do not store".
			/// </summary>
			public TimeSpan m_CacheLife = TimeSpan.MinValue;

			public CacheItem(string Name, string Filetype, TimeSpan CacheLife, object Data)
			{
				m_FileInfo = GetFileInfo(CacheManager.CacheFileName(Name,Filetype));
				m_CacheLife = CacheLife;
				m_Data = Data;
			}
			public CacheItem(string Name, string Filetype, TimeSpan CacheLife)
				: this(Name,Filetype,CacheLife,null)
			{}
			public CacheItem(string Name, string Filetype)
				: this(Name,Filetype,CacheManager.DefaultCacheLife,null)
			{}
			public CacheItem(string Name)
				: this(Name,CacheManager.DefaultCacheFileType,CacheManager.DefaultCacheLife,null)
			{}
			public CacheItem()
			{}


			public void Dispose()
			{
				//Release the FileInfo object, as well as the objects data                
				m_FileInfo = null;
				m_Data = null;
			}

			/// <summary>
			/// A name without a backslash is placed in CacheDirectory, so "x.tmp" becomes the cache
			/// folder path plus "\x.tmp"; a name with a backslash is taken as a full path.
			/// </summary>
			private FileInfo GetFileInfo(string CacheItemName)
			{
				string PathFileName = CacheItemName;
				if (CacheItemName.IndexOf("\\") == -1)
				{
					PathFileName = CacheManager.CacheDirectory;
					if (!PathFileName.EndsWith(@"\"))
						PathFileName += @"\";

					PathFileName += CacheItemName;
				}
				return new FileInfo(PathFileName);
			}

			public TimeSpan CacheLife
			{
				get{return m_CacheLife;}
				set{m_CacheLife = value;}
			}
			public object Data
			{
				get {return m_Data;}
			}
			public bool Exists
			{
				get
				{
					lock(m_FileInfo.FullName)
						return m_FileInfo.Exists;
				}
			}
			public bool Expired
			{
				get
				{
					if (!Exists)
						return true;
					lock(m_FileInfo.FullName)
						return (Expires < System.DateTime.Now);
				}
			}
			public DateTime Created
			{
				get
				{
					lock(m_FileInfo.FullName)
						return m_FileInfo.LastWriteTime;
				}
			}
			/// <summary>
			/// Save writes now plus the cache life into the file's creation time, so this value is
			/// an expiry time and not when the file was made.
			/// </summary>
			public DateTime Expires
			{
				get
				{
					lock(m_FileInfo.FullName)
						return m_FileInfo.CreationTime;
				}
			}
			public long Size
			{
				get
				{
					if (!Exists)
						return 0;
					lock(m_FileInfo.FullName)
						return m_FileInfo.Length;
				}
			}
			/// <summary>
			/// Creates the cache folder when needed; with the MinValue life it deletes any existing
			/// file and refuses the save.
			/// </summary>
			protected bool CanSave
			{
				get
				{
					if (!Directory.Exists(CacheManager.CacheDirectory))
						Directory.CreateDirectory(CacheManager.CacheDirectory);

					if (m_CacheLife == TimeSpan.MinValue)
					{
						Delete();
						return false;
					}
					return true;
				}
			}

			public virtual void Save()
			{
				lock(string.Intern(m_FileInfo.FullName))
				{
					if (!CanSave)
						return;

					FileStream fs = null;
					try
					{
						// FileMode.Create overwrites any earlier file for the same name.
						fs = new FileStream(m_FileInfo.FullName,FileMode.Create,FileAccess.Write,FileShare.None);
						BinaryFormatter formatter = new BinaryFormatter();
						formatter.Serialize(fs, m_Data);
					}
					catch (Exception ex)
					{
						PELVAVIOTrace pelvavioTrace = new PELVAVIOTrace(this.GetType(),"Save");
						try{
                                pelvavioTrace.TraceException(ex);
						}
						finally{pelvavioTrace.Dispose();}
					}
					finally
					{
						if (fs != null)
							fs.Close();
					}
					// The expiry stamp is set after the stream is closed, since the write itself
					// would not change creation time but must finish first.
					m_FileInfo.CreationTime = DateTime.Now + m_CacheLife;
				}
			}

			public virtual void Load()
			{
				if (!m_FileInfo.Exists) 
					return;

				lock(string.Intern(m_FileInfo.FullName))
				{
					// FileShare.ReadWrite lets other handles keep the file open while it is read.
					FileStream fs = new FileStream(m_FileInfo.FullName,FileMode.Open,FileAccess.Read,FileShare.ReadWrite);
					try
					{
						BinaryFormatter formatter = new BinaryFormatter();
						m_Data = formatter.Deserialize(fs);
					}
					catch 
					{
						m_Data = null;
					}
					fs.Close();
				}
			}

			public void Delete()
			{
				if (!m_FileInfo.Exists)
					return;

				lock(m_FileInfo.FullName)
					m_FileInfo.Delete();
			}
			public override int GetHashCode()
			{
				return m_FileInfo.FullName.GetHashCode();
			}

		}
		#endregion
		#region "ImageCacheItem"
		public class ImageCacheItem : CacheItem
		{
			private ImageFormat m_ImageFormat;

			/// <summary>
			/// The file type comes from ImageFormat.ToString(), so ImageFormat.Png yields a ".Png"
			/// extension.
			/// </summary>
			public ImageCacheItem(string Name, ImageFormat ImageFormat, TimeSpan CacheLife, Image Image)
				: base(Name,ImageFormat.ToString(),CacheLife,Image)
			{
				this.m_ImageFormat = ImageFormat;
			}
			public ImageCacheItem(string Name, Image Image)
				: this(Name,ImageFormat.Png,CacheManager.DefaultCacheLife,Image)
			{}

			public override void Save()
			{
				lock(string.Intern(m_FileInfo.FullName))
				{
					if (!CanSave)
						return;

					Image img = (Image) m_Data;
					img.Save(this.m_FileInfo.FullName, this.m_ImageFormat);
					m_FileInfo.CreationTime = DateTime.Now + m_CacheLife;
				}
			}

			public override void Load()
			{
				if (!m_FileInfo.Exists)
					return;
				lock(string.Intern(m_FileInfo.FullName))
				{
					Image img = Image.FromFile(m_FileInfo.FullName);
					m_Data = img;
				}
			}
			public void Pin()
			{
				// Moves the expiry stamp to 24 hours from now without rewriting the file.
				m_FileInfo.CreationTime = DateTime.Now + new TimeSpan(24,0,0);
			}
		}
		#endregion

	}
}
