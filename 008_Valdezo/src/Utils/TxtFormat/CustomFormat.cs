/*
 * Replaces angle-bracketed upper-case keywords in text, such as <DATE>, with the current date or
 * time. FindKeyword locates the tokens, Parse strips the brackets and formats DateTime.Now for the
 * matching keyword, and ToString substitutes each result. FindProperties and FindRangeWord are
 * separate helpers for name=value tags and comma-separated lists.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Threading;

namespace Valdezo.Utils.TxtFormat
{
	/// <summary>
	/// Replaces date and time keywords in text.
	/// </summary>
	public class CustomFormat
	{       
		
		public CustomFormat()
		{
		}

		private string[] keywords = new string[] { "DATE", "TIME", "DATETIME", "NOW"};

		public static string Parse(string input)
		{
			// Removes one character from each end, so an input shorter than two characters throws.
			// An unknown keyword returns an empty string, which erases that token in ToString.
			input = input.Substring(1, input.Length-2);
			switch (input)
			{

			case "DATETIME":
				CultureInfo myCI = Thread.CurrentThread.CurrentCulture;
				DateTime myDT = DateTime.Now;
				// All four cases use the current culture. DATETIME gives the short date with the
				// long time, and NOW gives the long date with no time.
				return myDT.ToString("G", myCI);
			case "DATE":
				return DateTime.Now.ToString("d");
			case "TIME":
				return DateTime.Now.ToString("t");
			case "NOW":
				return DateTime.Now.ToString("D");
			
			default:
				break;
			}
			return string.Empty;
		}

		// <(\w+)\s*=(\w+)\s*> finds attribute

		public static string[] FindProperties(string input)
		{
			// Returns an empty array, never null, when nothing matches. A null input passes the
			// empty-string check, and Regex.Matches then throws.
			string[] s = new string[0];
			string parretern = @"<(\w+)\s*=(\w+)\s*>";
			if(input != "")
			{
				MatchCollection r = Regex.Matches(input,parretern);
				if(r.Count >0)
				{
					s = new string[r.Count];
					for (int i=0;i< s.Length;i++)
					{
						s[i] = r[i].ToString();
					}
				}
			}
		
			return s;
		}

		public static string[] FindKeyword(string input)
		{
			string[] s = new string[0];
			// Matches a bracketed run of word characters that excludes lower-case ASCII letters,
			// digits and underscore, so "<DATE>" matches but "<Date>" and "<DATE_1>" do not.
			string parretern =@"(<\b[^\Wa-z0-9_]+\b>)";
			if(input != "")
			{
				MatchCollection r = Regex.Matches(input,parretern);
				if(r.Count >0)
				{
					s = new string[r.Count];
					for (int i=0;i< s.Length;i++)
					{
						s[i] = r[i].ToString();
					}
				}
			}
			
			return s;
		}

		public static string ToString(string input) 
		{
			string val = string.Empty;

			if(input != null)
			{
				string[] keywords =FindKeyword(input);
				if(keywords.Length != 0)
				{
					foreach (string s in keywords)
					{
						// An empty val means no replacement has happened yet, so the first pass
						// reads from input. Each token is used as a regex pattern and every
						// occurrence is replaced, so in "<DATE> <DATE>" both are replaced on the
						// first pass.
						if(val == "")
						{
							val = Regex.Replace(input,s,Parse(s));
						}
						else
						{
							val = Regex.Replace(val,s,Parse(s));
						}						
					
					}
				}
				else
				{
					val = input;
				}
			}
			return val;
		}
		/// <summary>
		/// Split a comma-separated string
		/// </summary>
		/// <param name="input"></param>
		/// <returns></returns>
		public static string[] FindRangeWord(string input)
		{
			string[] range;
			// An empty input gives one empty element; a null input throws.
			range = input.Split(',');

			return range;

		}
	}
}
