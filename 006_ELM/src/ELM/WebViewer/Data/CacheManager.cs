using System;
using System.Web;
using System.IO;
using System.Web.UI;
using System.Data;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using ELM.Common.Database;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Data
{
	/// <summary>
	/// Stores cached objects as files in the cache directory
	/// </summary>
	public class CacheManager
	{
		private static readonly object s_FileLock = new object();

		private class CacheItem
		{
			public FileInfo m_FileInfo;
			public object m_Data;
			public TimeSpan m_CacheLife = TimeSpan.MinValue;

			public CacheItem( string Name, TimeSpan CacheLife, object Data )
			{
				m_FileInfo = GetFileInfo( Name );
				m_CacheLife = CacheLife;
				m_Data = Data;
			}

			public CacheItem(string Name, TimeSpan CacheLife)
			{
				m_FileInfo = GetFileInfo( Name );
				m_CacheLife = CacheLife;
			}

			public CacheItem(string Name)
			{
				m_FileInfo = GetFileInfo( Name );
			}

			public CacheItem()
			{
			}

			private FileInfo GetFileInfo(string CacheItemName)
			{
                //start from the application's physical path
                string sFolder = Global.ApplicationPath;

                if (!sFolder.EndsWith("\\"))
					sFolder += "\\";

                //append the configured cache directory
                sFolder += AppSettings.Value["CacheDirectoryPhysicalPath"];

                if (!sFolder.EndsWith("\\"))
					sFolder += "\\";

                //append the cache file name, i.e. "Cache_<CacheItemName.gethash>.dat"
                sFolder += CacheManager.CacheFileName(CacheItemName);
				return new FileInfo(sFolder);
			}

			public TimeSpan CacheLife
			{
				get
				{
					return m_CacheLife;
				}

				set
				{
					m_CacheLife = value;
				}
			}

			public object Data
			{
				get
				{
					return m_Data;
				}
			}

			public bool Exists
			{
				get
				{
					lock ( this )
					{
						return m_FileInfo.Exists;
					}
				}
			}

			public bool Expired
			{
				get
				{
					lock (this)
					{
						if (!Exists)
							return true;

						if ( m_CacheLife != TimeSpan.MinValue )
						{
							return( ( m_FileInfo.LastWriteTime + m_CacheLife ) < DateTime.Now );
						}
						return( this.Expires < DateTime.Now );
					}
				}
			}
			
			public DateTime Created
			{
				get
				{
					lock (this)	
					{
						return m_FileInfo.LastWriteTime;
					}
				}
			}
			
			public DateTime Expires
			{
				get
				{
					lock ( this )
					{
						return m_FileInfo.CreationTime;
					}
				}
			}
			
			public long Size
			{
				get
				{
					lock ( this )
					{
						if ( !Exists )
						  return 0;
						return m_FileInfo.Length;
					}
				}
			}
			
			public void Save()
			{
				lock ( s_FileLock )
				{
					if ( m_CacheLife == TimeSpan.MinValue )
					{
						Delete();
						return;
					}
				
					//Open a file stream and bin formatter for writing data
					FileStream fs = new FileStream( m_FileInfo.FullName, FileMode.Create, FileAccess.Write, FileShare.None );
					try
					{
					BinaryFormatter bf = new BinaryFormatter();
			
					//Must add the m_Data object when using BinaryFormatter       
					bf.Serialize(fs, m_Data);
					}
					finally
					{
						fs.Close();
					}
					m_FileInfo.CreationTime = DateTime.Now + m_CacheLife;
				}
			}

			public void Load()
			{
				lock ( s_FileLock )
				{
					if (!m_FileInfo.Exists)
						return;
				
					//Open a file stream and bin formatter for reading data
					FileStream fs = new FileStream(m_FileInfo.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

					//If an error occurs during m_Data object conversion set the m_Data to null
					try
					{
						//This method Retrieves m_Data and Casts it back to an object
						BinaryFormatter bf = new BinaryFormatter();
						m_Data = bf.Deserialize(fs);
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
				lock ( s_FileLock )
				{
					//If the file does exist we can remove it from the cache temp directory
					if (m_FileInfo.Exists)
					{
						m_FileInfo.Delete();
					}
				}
			}

			public override int GetHashCode()
			{
				return m_FileInfo.FullName.GetHashCode();
			}
		}
		
        /// <summary>
        /// Prevent instancing
        /// </summary>
		private CacheManager()
		{
		}

		/// <summary>
		/// Adds an item to the cache
		/// </summary>
		/// <param name="Name">The name of the item</param>
		/// <param name="CacheLife">The amount of time the item should stay in the cache</param>
		/// <param name="Data">The data that will be stored in the cache</param>
		public static void Add( string Name, TimeSpan CacheLife, object Data)
		{
			CacheItem Item = new CacheItem(Name, CacheLife, Data);
			Item.Save();
		}

		/// <summary>
		/// Returns a cached DataSet by name
		/// </summary>
		/// <param name="Name">
		/// The name the DataSet was cached under.
		/// ex:
		/// CacheManager.Add("MyCachedReport!", cacheLife, MyRealReportDataSet) will store the dataset
		/// ... elsewhere in your page or in a seperate call ...
		/// GetDataSet("MyCachedReport!", cacheLife) returns it while the cache file is still valid
		/// </param>
		/// <param name="CacheLife">The amount of time the item is valid</param>
		public static DataSet GetDataSet(string Name, TimeSpan CacheLife)
		{
			object obj = Get(Name, CacheLife);

			if ( obj != null && obj.GetType() == typeof( DataSet ) )
			{
				return (DataSet)obj;
			}

			return null;
		}

		/// <summary>
		/// Returns an item by name
		/// </summary>
		/// <param name="Name">The name the item was cached under</param>
		/// <param name="CacheLife">The amount of time the item is valid</param>
		public static object Get(string Name, TimeSpan CacheLife)
		{
			CacheItem Item = new CacheItem(Name, CacheLife);
			
			//This will validate the physical file by its exsistance and last modified date 
			if (Item.Expired)
				return null;
			
			//otherwise restore its object datatype from disk and return that object
			Item.Load();
			return Item.Data;
		}

		/// <summary>
		/// Determines whether or not a cache item has expired
		/// </summary>
		/// <param name="sName">Cache item name</param>
		/// <returns>True if the provided name is null or the item has expired, false otherwise</returns>
		public static bool IsExpired(string sName)
		{
			if (sName == null)
				return true;
			
			CacheItem Item = new CacheItem(sName);
			return Item.Expired;
		}

		/// <summary>
		/// Removes a cache entry by name
		/// </summary>
		/// <param name="Name">
		/// Refrence for the name or FileName of the cache object
		/// </param>
		public static void Delete(string Name)
		{
			//Construct a new cacheitem
			CacheItem Item = new CacheItem(Name);
			
			//This will remove the physicial file
			Item.Delete();
		}

		/// <summary>
		/// Cleans the cache directory of all stale files
		/// </summary>
		public static void Clean()
		{
			try
			{
				Monitor.Enter( typeof( CacheManager ) );

				//get the cache directory and make sure it exists
				string dir = Global.ApplicationPath + "\\Reports\\Data\\Temp";
				if ( dir == null || dir.Length == 0 || !Directory.Exists( dir ) )
					return;
				
				//get a timestamp (datetime) that is 1 hour ago
				DateTime dtMax = DateTime.Now;
				dtMax = dtMax.Subtract( new TimeSpan( 1, 0, 0 ) );
				 
				//go through the cache direcotry and remove all stale cache files
				foreach ( string file in Directory.GetFiles( dir, @"*" ) )
				{
					FileInfo finfo = new FileInfo( file );
					if ( finfo.LastWriteTime < dtMax )
					{
						bool lockWasTaken = false;

						try
						{
							Monitor.Enter(s_FileLock, ref lockWasTaken);
							try
							{
								finfo.Delete();
							}
							catch{}
						}
						finally
						{
						  if (lockWasTaken) {Monitor.Exit(s_FileLock);}
						}
					}
				}
			}
			finally
			{
			  Monitor.Exit( typeof( CacheManager ) );
			}
		}

		/// <summary>
		/// Retreives the cache file name for an item name
		/// </summary>
		/// <param name="CacheItemName">The name of the object you're trying to cache</param>
		/// <returns>
		/// The file name built from the hash code of the item name, e.g. 'Cache_02bd9249.dat'
		/// </returns>
		public static string CacheFileName(string CacheItemName)
		{
			//the same item name always yields the same file name
			//because it is based upon String.GetHashCode()
			return "Cache_" + CacheItemName.GetHashCode().ToString("x") + ".dat";
		}
		
        /// <summary>
        /// Traces the cache.
        /// </summary>
        /// <param name="CacheItemName">Name of the cache item.</param>
        /// <param name="Controls">The controls.</param>
		public static void TraceCacheInformation(string CacheItemName, ControlCollection Controls)
		{
			CacheItem Item = new CacheItem(CacheItemName);
			if (Item.Exists)
				Controls.Add(new LiteralControl(String.Format("<div><small><small>Cache Filename: {0}  Created: {1}  Expires: {2}  Size: {3}</small></small></div>", CacheFileName(CacheItemName), Item.Created.ToShortTimeString(), Item.Expires.ToShortTimeString(), Item.Size )));
		}
	}
}
