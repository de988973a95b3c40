/*
 * Builds a per-culture string table from an XML node and picks an entry by two-letter language
 * code, falling back to English. The table comes either from TNTSTRING children, each tagged with
 * a culture attribute, or from the node's own text. Static helpers build an instance and read it
 * at the thread's UI or formatting culture, or look up and format strings from the assembly's
 * resource table. Equality, hashing and ordering use only the English entry.
 */
using System;
using System.Collections.Specialized;
using System.Resources;
using System.Xml;
using System.Threading;

namespace ELM.Resources
{
	public class LocalizedString : IComparable
	{
		protected static ResourceManager s_LocalizationResourceManager;
		private NameValueCollection m_LocalizedStrings = new NameValueCollection();              
		private readonly string ENGLISH_CULTURE_STRING = "en";
		
		public LocalizedString( XmlNode xmlNode )
		{
			try
			{
				if ( xmlNode == null )
				{
					// ArgumentNullException derives from ArgumentException, so the catch below
					// takes it, and a null node gives an empty, invalid instance instead of an
					// exception.
					throw new ArgumentNullException("You must pass a valid XmlNode to construct a LocalizedString object." );
				}
				XmlNodeList xmlNodeList = xmlNode.SelectNodes("./TNTSTRING");

				// Unless there is at least one child and every child is a TNTSTRING element, the
				// node's whole inner text is one string; a plain text node has one child and no
				// TNTSTRING, so it takes this path.
				if ( xmlNodeList.Count != xmlNode.ChildNodes.Count ||
					xmlNodeList.Count < 1 )
				{
					string culture = ENGLISH_CULTURE_STRING;
					XmlAttribute culture_attribute = xmlNode.Attributes["culture"];
					if ( culture_attribute != null && culture_attribute.Value.Length > 0 )
					{
						culture = culture_attribute.Value;
						// A tagged node for another language is dropped, so culture "fr" read on
						// an "en" UI thread leaves the table empty.
						if ( GetCultureString() != culture )
						{
							return;
						}
					}

					string existingString = m_LocalizedStrings[culture];
					if ( existingString != null && existingString.Length > 0 )
					{
						throw new ArgumentException( "TNTSTRING nodes may not have peers representing the same culture." );
					}

					m_LocalizedStrings[culture] = xmlNode.InnerText;
				}
				else
				{
					// Individual localized string nodes are specified
					foreach ( XmlNode pelvavioString in xmlNodeList )
					{
						string culture = ENGLISH_CULTURE_STRING;
						XmlAttribute culture_attribute = pelvavioString.Attributes["culture"];
						if ( culture_attribute != null && culture_attribute.Value.Length > 0 )
						{
							culture = culture_attribute.Value;
						}

						// A second entry for a culture whose earlier text is non-empty throws, and
						// the catch below turns that into an empty table; an earlier empty entry
						// is simply overwritten.
						string existingString = m_LocalizedStrings[culture];
						if ( existingString != null && existingString.Length > 0 )
						{
							throw new ArgumentException( "TNTSTRING nodes may not have peers representing the same culture." );
						}

						m_LocalizedStrings[culture] = pelvavioString.InnerText;
					}
					// There must be a valid English string defined
					bool bEnglishStringDefined = false;
					foreach ( string key in m_LocalizedStrings.Keys )
					{
						if ( key == ENGLISH_CULTURE_STRING )
						{
							bEnglishStringDefined = true;
							break;
						}
					}
					// With no "en" entry, the first TNTSTRING's text becomes the English fallback.
					if ( !bEnglishStringDefined )
					{						
						m_LocalizedStrings[ENGLISH_CULTURE_STRING] = xmlNode.ChildNodes[0].InnerText;
					}
				}
			}
			catch ( ArgumentException )
			{
				this.m_LocalizedStrings.Clear();
			}
			catch ( SystemException )
			{
				// Other system exceptions also empty the table but still reach the caller.
				this.m_LocalizedStrings.Clear();
				throw;
			}
		}
		

		static LocalizedString()
		{
			// GetString returns null for an unknown id, and FormatMessage then passes that null to
			// string.Format as the format, which throws.
			s_LocalizationResourceManager = new ResourceManager( "ELM.Resources.PELVAVIOResources", typeof(LocalizedString).Assembly);
		}

		public static string GetLocalizedStringByID(string id)
		{
			return s_LocalizationResourceManager.GetString(id);
		}

		public static string GetCultureString() 
		{
			// Only the two-letter language is kept, so fr-FR and fr-CA both give "fr"; culture
			// attributes are matched against this code.
			return( System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName );
		}

		public static string GetThreadLocalizedString( XmlNode xmlNode )
		{
			LocalizedString localizedString = new LocalizedString( xmlNode );
			return( localizedString.GetString( GetCultureString() ) );
		}

		public static string GetSystemLocalizedString( XmlNode xmlNode )
		{
			LocalizedString localizedString = new LocalizedString( xmlNode );
			// Unlike GetThreadLocalizedString, this reads CurrentCulture, the formatting culture,
			// which can differ from the UI culture.
			return( localizedString.GetString(System.Threading.Thread.CurrentThread.CurrentCulture.TwoLetterISOLanguageName) );
		}

        /// <summary>
        /// Format a message using args from the localized key...
        /// </summary>
        /// <param name="LocalizedStringByID_format">key to a localized string containing {0},{1} placeholders</param>
        /// <param name="args">list of objects that implement IFormattable</param>
        /// <returns></returns>
        public static string FormatMessage(string LocalizedStringByID_format, params object[] args)
        {
            return string.Format(GetLocalizedStringByID(LocalizedStringByID_format), args);
        }

		public bool IsValidLocalizedString
		{
			get { return m_LocalizedStrings.Count > 0; }
		}

		public string ThreadLocalizedString
		{
			get { return GetString( GetCultureString() ); }
		}

		public string DefaultLocalizedString
		{
			get { return GetString( ENGLISH_CULTURE_STRING ); }
		}

		public NameValueCollection AvailableStrings
		{
			get { return m_LocalizedStrings; }
		}

		public string GetString( string culture )
		{
			if ( !IsValidLocalizedString )
			{
				// An empty table, from a null node, a duplicate culture or a dropped
				// foreign-culture node, throws here.
				throw new InvalidOperationException();
			}
			if ( m_LocalizedStrings[culture] != null )
			{
				return( m_LocalizedStrings[culture] );
			}
			// Can return null: a single node tagged "de" read on a German thread stores only "de",
			// so there is no English entry.
			return( m_LocalizedStrings[ENGLISH_CULTURE_STRING] );
		}

		#region Support Basic Equality, Comparison and Hashing, so LocalizedString will operate well as a dictionary key, 
		public override int GetHashCode()
		{
			string defaultString = GetString( ENGLISH_CULTURE_STRING );
			// Null English text hashes to zero, consistent with Equals, which compares only the
			// English text.
			return defaultString == null ? 0 : defaultString.GetHashCode();
		}

		public override bool Equals( Object obj )
		{
			if ( obj == null || GetType() != obj.GetType() )
			{
				return false;
			}
			LocalizedString ls = ( LocalizedString ) obj;
			return ( DefaultLocalizedString == ls.DefaultLocalizedString );
		}

		public static bool operator ==( LocalizedString ls1, LocalizedString ls2 )
		{
			if ( (Object) ls1 == null )
				return (Object) ls2 == null;

			return ls1.Equals( ls2 );
		}

		public static bool operator !=( LocalizedString ls1, LocalizedString ls2 )
		{
			if ( (Object) ls1 == null )
				return (Object) ls2 != null;

			return !ls1.Equals( ls2 );
		}

		public int CompareTo(Object obj)
		{
			if ( obj == null || GetType() != obj.GetType() )
			{
				// Null or another type sorts before this instance; otherwise the English texts are
				// compared culture-sensitively, with null first.
				return -1;
			}
			LocalizedString ls = ( LocalizedString ) obj;
			return ( string.Compare( DefaultLocalizedString, ls.DefaultLocalizedString ) );
		}
		#endregion
  }
}
