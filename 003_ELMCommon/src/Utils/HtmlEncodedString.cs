using System;
using System.Collections;

namespace ELM.Common.Utils
{
	public class HtmlEncodedString
	{

		// Dictionary to associate html encoded tags
		private string m_sValue;
		private ArrayList m_tags = new ArrayList ();

		// Constructors
		public HtmlEncodedString (string sString)
		{
			m_sValue = sString;
			m_tags.Add (new DictionaryEntry ("&lt;", "<"));
			m_tags.Add (new DictionaryEntry ("&gt;", ">"));
			m_tags.Add (new DictionaryEntry ("&apos;", "'"));
			m_tags.Add (new DictionaryEntry ("&quot;", "\""));
			m_tags.Add (new DictionaryEntry ("&#09;", "\t"));
			m_tags.Add (new DictionaryEntry ("&#13;", "\r"));
			m_tags.Add (new DictionaryEntry ("&#10;", "\n"));
			m_tags.Add (new DictionaryEntry ("&#12;", "\f"));
			m_tags.Add (new DictionaryEntry ("&#00;", "\0"));
			m_tags.Add (new DictionaryEntry ("&#35;REL", "#REL"));
			m_tags.Add (new DictionaryEntry ("&#35;ABS", "#ABS"));
		}
		// Methods
		// To encode a string to an html string (very useful when passing parameter with HTTP POST
		public static string Encode (string sValue)
		{
			HtmlEncodedString oEncodedString = new HtmlEncodedString (sValue);
			return oEncodedString.Encode ();
		}
		// To encode the current string
		public string Encode ()
		{
			string tEncodingValue = m_sValue;
			tEncodingValue = tEncodingValue.Replace ("&", "&amp;");
			foreach (DictionaryEntry entry in m_tags)
			{
				tEncodingValue = tEncodingValue.Replace ((string)entry.Value, (string)entry.Key);
			}
			return tEncodingValue;
		}
		// To decode a string formatted with HTML encoding
		public static string Decode (string sValue)
		{
			HtmlEncodedString oEncodedString = new HtmlEncodedString (sValue);
			return oEncodedString.Decode ();
		}
		// To decode the current string
		public string Decode ()
		{
			string tDecodedString = m_sValue;
			foreach (DictionaryEntry entry in m_tags)
			{
				tDecodedString = tDecodedString.Replace ((string)entry.Key, (string)entry.Value);
			}
			tDecodedString = tDecodedString.Replace ("&amp;", "&");
			return tDecodedString;
		}
	}
}
