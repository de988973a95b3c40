using System;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Security.Cryptography;
using ELM.Common.Database;
using AppSettings = ELM.Common.Utils.AppSettings;

namespace ELM.WebViewer.Data
{
	/// <summary>
	/// Represents a query node within a ELM Report Information and Definition XmlDocument
	/// </summary>
	public class QueryXml
	{
		public enum DateFormatType
		{
			YY,
			YYYY,
			Q,
			DY,
			M,
			MM,
			MMM,
			D,
			DD,
			DDD,
			HH,
			MI,
			SS,
			MonthDay,
			Date,
			LongDate,
			Time
		}
		
		//query string
		string m_sQuery;

		//transform note
		string m_sPivotOnColumn, m_sGroupByColumn, m_sValueColumn;

		//query xml node
		XmlNode m_QueryNode;

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <remarks>Must have a valid query node assigned prior to use</remarks>
		public QueryXml()
		{
		}

		/// <summary>
		/// Class constructor
		/// </summary>
		/// <param name="queryNode">XmlNode representing a ELM Report Information and Definition Query Node</param>
		public QueryXml(XmlNode queryNode)
		{
			QueryNode = queryNode;
		}

		/// <summary>
		/// Gets or sets the query XmlNode
		/// </summary>
		public XmlNode QueryNode
		{
			get
			{
				return m_QueryNode;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentException("Invalid XML query node");
				}

				m_QueryNode = value;

				//load node attribute values
				QueryString = m_QueryNode.InnerXml;
				m_sPivotOnColumn = ELM.WebViewer.Data.XmlHelper.AttributeValue(m_QueryNode, "pivoton_column", "");
				m_sGroupByColumn = ELM.WebViewer.Data.XmlHelper.AttributeValue(m_QueryNode, "groupby_column", "");
				m_sValueColumn = ELM.WebViewer.Data.XmlHelper.AttributeValue(m_QueryNode, "value_column", "");
			}
		}

		/// <summary>
		/// Gets the pivotcol from query node
		/// </summary>
		public string PivotOnColumn
		{
			get
			{
				return m_sPivotOnColumn;
			}
		}

		/// <summary>
		/// Gets the groupby from query node
		/// </summary>
		public string GroupByColumn
		{
			get
			{
				return m_sGroupByColumn;
			}
		}

		/// <summary>
		/// Gets the valueby from query node
		/// </summary>
		public string ValueColumn
		{
			get
			{
				return m_sValueColumn;
			}
		}

		/// <summary>
		/// Gets or sets the report query string
		/// </summary>
		public string QueryString
		{
			get
			{
				return m_sQuery;
			}
			set
			{
				//specify date/time format
				m_sQuery = String.Format("set dateformat mdy {0}", value);

				//replace html encoded chars
				m_sQuery = m_sQuery.Replace("&lt;", "<");
				m_sQuery = m_sQuery.Replace("&gt;", ">");
				m_sQuery = m_sQuery.Replace("&amp;", "&");
				m_sQuery = m_sQuery.Replace("\t", " ");
				m_sQuery = m_sQuery.Replace("!=", "<>");
				while (m_sQuery.IndexOf("  ") > 0)
				{
					m_sQuery = m_sQuery.Replace("  ", " ");
				}
				m_sQuery = m_sQuery.Trim();
			}
		}

		/// <summary>
		/// Parses custom date format specifier
		/// </summary>
		/// <param name="enumDateRange">PELVAVIOPerformance date range value</param>
		public void ParseDateFormat(PELVAVIODateRange enumDateRange)
		{
			string sSearch = "@FormatDateTime(";
			string sLocation = AppSettings.Value["Location"];
			int iIndex = m_sQuery.IndexOf(sSearch);

			while (iIndex > -1)
			{
				//locate date format
				string sFormat = m_sQuery.Substring(iIndex, m_sQuery.IndexOf(")", iIndex + sSearch.Length) - iIndex + 1);

				//store for later
				string[] sParts = sFormat.Split("(,)".ToCharArray());

				//parse
				try
				{
					DateFormatType type = (DateFormatType)Enum.Parse(typeof(DateFormatType), sParts[2], true);

					//for data retrieved from the data range columns, i.e. hour, day, they should always be formatted as a TIME column
					switch (enumDateRange)
					{
						case PELVAVIODateRange.LastHour:
						case PELVAVIODateRange.LastTwoHours:
							type = DateFormatType.Time;
							break;
					}

					ReplaceInQuery(sFormat, ParseDateFormat(sParts[1], type, sLocation));
				}
				catch
				{
					throw new ArgumentOutOfRangeException("format", sFormat, "Invalid format specifier");
				}
				iIndex = m_sQuery.IndexOf(sSearch, iIndex + sSearch.Length);
			}

			ParseDateRange(enumDateRange, sLocation);
		}

		/// <summary>
		/// Parses custom date format specifier
		/// </summary>
		/// <param name="sColumn">Column containing date format</param>
		/// <param name="type">Date format type</param>
		/// <param name="sLocation">Time zone represention of output</param>
		private string ParseDateFormat(string sColumn, DateFormatType type, string sLocation)
		{
			switch (type)
			{
				case DateFormatType.YY:			//digit year
					return string.Format("DATEPART(yy,{0})", sColumn);
				case DateFormatType.YYYY:		//four digit year
					return string.Format("DATEPART(yyyy,{0})", sColumn);
				case DateFormatType.Q:			//quarter
					return string.Format("DATEPART(qq,{0})", sColumn);
				case DateFormatType.DY:			//day of the year
					return string.Format("DATENAME(dy,{0})", sColumn);
				case DateFormatType.M:			//month
					return string.Format("DATEPART(m,{0})", sColumn);
				case DateFormatType.MM:			//leading zero month
					return string.Format("DATEPART(mm,{0})", sColumn);
				case DateFormatType.MMM:		//month abbreviation
					return string.Format("DATENAME(month,{0})", sColumn);
				case DateFormatType.D:			//day
					return string.Format("DATEPART(d,{0})", sColumn);
				case DateFormatType.DD:			//leading zero day
					return string.Format("DATEPART(dd,{0})", sColumn);
				case DateFormatType.DDD:		//day abbreviation
					return string.Format("DATENAME(ddd,{0})", sColumn);
				case DateFormatType.HH:			//leading zero hour
					return string.Format("DATEPART(hh,{0})", sColumn);
				case DateFormatType.MI:			//minute
					return string.Format("DATEPART(mi,{0})", sColumn);
				case DateFormatType.SS:			//second
					return string.Format("DATEPART(ss,{0})", sColumn);
				case DateFormatType.MonthDay:		//Merger of Month Day Labels (i.e Month/Day label)
					return string.Format("DATENAME(mm,{0}) + '/' +  DATENAME(dd,{0})", sColumn);
				case DateFormatType.Date:		//localized formated date
					switch (sLocation)
					{
						case "USA":
							return string.Format("CONVERT(VARCHAR,{0},101)", sColumn);
						case "British/French":
							return string.Format("CONVERT(VARCHAR,{0},103)", sColumn);
						case "German":
							return string.Format("CONVERT(VARCHAR,{0},104)", sColumn);
						case "Italian":
							return string.Format("CONVERT(VARCHAR,{0},105)", sColumn);
						case "Japan":
							return string.Format("CONVERT(VARCHAR,{0},111)", sColumn);
						default:
							return string.Format("Format({0},'MM/dd/yy')", sColumn);
					}
				case DateFormatType.LongDate:	//long date
					return string.Format("CONVERT(VARCHAR,{0},107)", sColumn);
				case DateFormatType.Time:		//time
					return string.Format("SUBSTRING(CONVERT(VARCHAR,{0},8),1,5)", sColumn);
				default:
					throw new ArgumentOutOfRangeException("format", sColumn, "Invalid format specifier");
			}
		}

		/// <summary>
		/// Parses custom date range specifier
		/// </summary>
		/// <param name="enumDateRange">PELVAVIOPerformance date range value</param>
		/// <param name="sLocation">Location of external call</param>
		public void ParseDateRange(PELVAVIODateRange enumDateRange, string sLocation)
		{
			string sSearch = "@FormatDateRange(";
			int iIndex = m_sQuery.IndexOf(sSearch);

			while (iIndex > -1)
			{
				//locate date format
				string sDateRange = m_sQuery.Substring(iIndex, m_sQuery.IndexOf(")", iIndex + sSearch.Length) - iIndex + 1);

				//store for later
				string[] sParts = sDateRange.Split("(,)".ToCharArray());

				//parse
				ReplaceInQuery(sDateRange, ParseDateRange(sParts[1], enumDateRange));

				iIndex = m_sQuery.IndexOf(sSearch, iIndex + sSearch.Length);
			}
		}

		/// <summary>
		/// Parses custom date range specifier
		/// </summary>
		/// <param name="sColumn">Column containing date format</param>
		/// <param name="enumDateRange">Date range</param>
		private string ParseDateRange(string sColumn, PELVAVIODateRange enumDateRange)
		{
			switch (enumDateRange)
			{
				case PELVAVIODateRange.LastHour:
				case PELVAVIODateRange.LastTwoHours:
					return string.Format("substring(convert(varchar,{0},8),1,5)", sColumn);
				case PELVAVIODateRange.LastQuarter:
				case PELVAVIODateRange.Last6Months:
				case PELVAVIODateRange.LastSSDYear:
				case PELVAVIODateRange.LastYear:		//mmm
					return string.Format("substring(convert(varchar,{0},5),4,5)", sColumn);
				default:		//mm/dd
					return string.Format("substring(convert(varchar,{0},10),1,5)", sColumn);
			}
		}

		/// <summary>
		/// Parses custom date range interval specifier
		/// </summary>
		/// <param name="enumDateRange">PELVAVIOPerformance date range value</param>
		private void ParseDateRangeInterval(PELVAVIODateRange enumDateRange)
		{
			string sSearch = "@DateRangeInterval(";
			string sInterval = "Interval";

			switch (enumDateRange)
			{
				case PELVAVIODateRange.LastHour:
				case PELVAVIODateRange.LastTwoHours:
					sInterval = "Hour";
					break;
				case PELVAVIODateRange.LastQuarter:
				case PELVAVIODateRange.Last6Months:
				case PELVAVIODateRange.LastSSDYear:
				case PELVAVIODateRange.LastYear:
					sInterval = "Month";
					break;
				default:
					sInterval = "Day";
					break;
			}

			ReplaceInQuery(sSearch, sInterval);

			if (m_sPivotOnColumn == sSearch)
			{
				m_sPivotOnColumn = sInterval;
			}

			if (m_sGroupByColumn == sSearch)
			{
				m_sGroupByColumn = sInterval;
			}

			if (m_sValueColumn == sSearch)
			{
				m_sValueColumn = sInterval;
			}
		}

		/// <summary>
		/// Determines whether report data is to be transformed
		/// </summary>
		/// <returns>True if transform note was specified, false otherwise</returns>
		public bool TransformData
		{
			get
			{
				if (m_sGroupByColumn == null || m_sPivotOnColumn == null || m_sValueColumn == null)
				{
					return false;
				}

				if (m_sGroupByColumn.Length > 0 && m_sPivotOnColumn.Length > 0 && m_sValueColumn.Length > 0)
				{
					return true;
				}

				return false;
			}
		}

		/// <summary>
		/// Determines whether search string exists within the query
		/// </summary>
		/// <param name="sSearch">String to look for</param>
		/// <returns>Index of where location of string in query string</returns>
		public int ExistsInQuery(string sSearch)
		{
			return m_sQuery.IndexOf(sSearch);
		}

		/// <summary>
		/// Replaces a string within the query with another string
		/// </summary>
		/// <param name="sSearch">String to look for</param>
		/// <param name="sValue">Replacement string value</param>
		public void ReplaceInQuery(string sSearch, string sValue)
		{
			m_sQuery = m_sQuery.Replace(sSearch, sValue);
		}
	}
}
