/*
 * Turns a named date range into concrete start and end instants, relative either to now or to a
 * chosen date. Convert maps a name to the enum value, GetDateRange pairs StartDateOf with
 * EndDateOf, and the overloads without a date use the current date. Each range is half-open: the
 * start is the first instant in it and the end is the first instant after it, so Yesterday runs
 * from the day before up to midnight today.
 */
using System;

using ELM.Common.Database;

namespace ELM.WebViewer.Reports
{
	public class PELVAVIODateRangeType
	{
		
		/// <summary>
		/// Parsing ignores case; a null, empty or unknown name makes Enum.Parse throw, and the
		/// catch turns that into Today, so callers always get a usable range.
		/// </summary>
		public static PELVAVIODateRange Convert(string sDateRangeEnumName )
		{
			try
			{
				return (PELVAVIODateRange)Enum.Parse(typeof(PELVAVIODateRange),sDateRangeEnumName,true);
			}
			catch {}
			return PELVAVIODateRange.Today;
		}

		/// <summary>
		/// Passes the current date, at midnight, into both calculations.
		/// </summary>
		public static void GetDateRange(PELVAVIODateRange range, out DateTime startdate, out DateTime enddate)
		{
			GetDateRange(range,DateTime.Now.Date,out startdate,out enddate);
		}

		public static void GetDateRange(PELVAVIODateRange range, DateTime selectedDate, out DateTime startdate, out DateTime enddate)
		{
			startdate = StartDateOf(range, selectedDate);
			enddate   =   EndDateOf(range, selectedDate);
		}

		public static DateTime StartDateOf(PELVAVIODateRange rangeValue)
		{
			return StartDateOf(rangeValue,DateTime.Now.Date);
		}
		
		/// <summary>
		/// Weeks and months are reached by stepping back from dateValue, so its time of day
		/// survives in every case except the two year cases, which build a new midnight date.
		/// NoChange leaves dateValue as it is. ThisWeek goes back DayOfWeek days to Sunday: a
		/// Wednesday has DayOfWeek 3, so it goes back three days, and LastWeek goes back 3 + 7 = 10
		/// days.
		/// </summary>
		public static DateTime StartDateOf(PELVAVIODateRange rangeValue, DateTime dateValue)
		{
			DateTime date;
			TimeSpan time = new TimeSpan();

			date = dateValue;

			switch (rangeValue) 
			{
				case PELVAVIODateRange.NoChange:
					break;
				case PELVAVIODateRange.Today:
					time = new TimeSpan(0);
					break;
				case PELVAVIODateRange.Yesterday:
					time = new TimeSpan(1,0,0,0);
					break;
				case PELVAVIODateRange.ThisWeek:
					date = date.AddDays(-1* System.Convert.ToInt32(date.DayOfWeek));
					break;
				case PELVAVIODateRange.LastWeek:
					date = date.AddDays(-1* (System.Convert.ToInt32(date.DayOfWeek)+7));
					break;
				case PELVAVIODateRange.ThisMonth:
					date = date.AddDays(-1*(date.Day-1));	// first day of this month
					break;
				case PELVAVIODateRange.LastMonth:
					date = date.AddDays(-1*(date.Day-1));	// first day of this month
					date = date.AddMonths(-1);				// first day of last month
					break;
				case PELVAVIODateRange.ThisQuarter:
					date = date.AddDays(-1*(date.Day-1));	// first day of this month
					// (Month - 1) % 3 is the month's position inside its quarter: for May, (5 - 1)
					// % 3 = 1, so one month back lands on the first of April.
					date = date.AddMonths(-1*((date.Month-1)%3));	// first day of this quarter
					break;
				case PELVAVIODateRange.LastQuarter:
					date = date.AddDays(-1*(date.Day-1));	// first day of this month
					date = date.AddMonths(-1*((date.Month-1)%3));	// first day of this quarter
					date = date.AddMonths(-3);				// first day of last quarter
					break;
				case PELVAVIODateRange.ThisYear:
					date = new DateTime (date.Year,1,1);				// first day of this year
					break;
				case PELVAVIODateRange.LastYear:
					date = new DateTime (date.Year-1,1,1);				// first day of last year
					break;
			}

			// Only Yesterday sets a non-zero offset; the other cases subtract zero here.
			date = date - (TimeSpan)time;

			return date;
		}

		public static DateTime EndDateOf(PELVAVIODateRange rangeValue)
		{
			return EndDateOf(rangeValue,DateTime.Now.Date);
		}

		/// <summary>
		/// Every case starts from dateValue.Date, so the end is always a midnight. It is the start
		/// of the period after the range: ThisMonth gives the first of next month and LastMonth the
		/// first of this month. Default and any unlisted value give the same result as Today, which
		/// is tomorrow.
		/// </summary>
		public static DateTime EndDateOf(PELVAVIODateRange rangeValue, DateTime dateValue)
		{
			DateTime date;
			TimeSpan time = new TimeSpan();

			date = dateValue;

			switch (rangeValue) 
			{
				case PELVAVIODateRange.Today:
				default:
					date = dateValue.Date.AddDays(1);		//tommorow
					break;
				case PELVAVIODateRange.Yesterday:
					date = dateValue.Date;
					break;
				case PELVAVIODateRange.ThisWeek:
					date = dateValue.Date;
					date = date.AddDays(-1* System.Convert.ToInt32(date.DayOfWeek));
					date = date.AddDays(7);					// next week
					break;
				case PELVAVIODateRange.LastWeek:
					date = dateValue.Date;
					date = date.AddDays(-1*System.Convert.ToInt32(date.DayOfWeek));
					break;
				case PELVAVIODateRange.ThisMonth:
					date = dateValue.Date;
					date = date.AddDays(-1*(date.Day-1));	// first day of this month
					date = date.AddMonths(1);				// first day of next month
					break;
				case PELVAVIODateRange.LastMonth:
					date = dateValue.Date;
					date = date.AddDays(-1*(date.Day-1));	// first day of the month
					break;
				case PELVAVIODateRange.ThisQuarter:
					date = dateValue.Date;
					date = date.AddDays(-1*(date.Day-1));		// first day of this month
					date = date.AddMonths(-1*((date.Month-1)%3));	// first day of this quarter
					date = date.AddMonths(3);					// first day of next quarter
					break;
				case PELVAVIODateRange.LastQuarter:
					date = dateValue.Date;
					date = date.AddDays(-1*(date.Day-1));		// first day of this month
					date = date.AddMonths(-1*((date.Month-1)%3));	// first day of this quarter
					break;
				case PELVAVIODateRange.ThisYear:
					date = new DateTime (dateValue.Year+1,1,1); // first day of next year
					break;
				case PELVAVIODateRange.LastYear:
					date = new DateTime (dateValue.Year,1,1);				// first day of this year
					break;
			}

			date = date - (TimeSpan)time;

			return date;
		}
	}

}
