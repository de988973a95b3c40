// Stand-in for the ELM database's date range functions that report SQL calls:
// PELVAVIOInDateRange(date, 'range') is 1 when the date lies in the named range (Today, Yesterday,
// ThisWeek, LastWeek, ThisMonth, LastMonth, ThisQuarter, LastQuarter, ThisYear, LastYear, LastHour,
// LastTwoHours, Last6Months, LastSSDYear; any other name is every date), and
// FN_DateFunction('rangeStart' | 'rangeEnd') is the start or end of the range. Weeks start on Sunday.
using System;
using System.Globalization;
using Mono.Data.Sqlite;

namespace ELMServer
{
	public static class DateRanges
	{
		/// <summary>The range [start, end) of a range name at the time now; false for a name that does not restrict.</summary>
		public static bool Range(string name, DateTime now, out DateTime start, out DateTime end)
		{
			DateTime today = now.Date;
			DateTime week = today.AddDays(-(int)today.DayOfWeek);
			DateTime month = new DateTime(today.Year, today.Month, 1);
			DateTime quarter = new DateTime(today.Year, (today.Month - 1) / 3 * 3 + 1, 1);
			DateTime year = new DateTime(today.Year, 1, 1);
			end = now;
			switch (name)
			{
				case "Today": start = today; end = today.AddDays(1); break;
				case "Yesterday": start = today.AddDays(-1); end = today; break;
				case "ThisWeek": start = week; end = week.AddDays(7); break;
				case "LastWeek": start = week.AddDays(-7); end = week; break;
				case "ThisMonth": start = month; end = month.AddMonths(1); break;
				case "LastMonth": start = month.AddMonths(-1); end = month; break;
				case "ThisQuarter": start = quarter; end = quarter.AddMonths(3); break;
				case "LastQuarter": start = quarter.AddMonths(-3); end = quarter; break;
				case "ThisYear": start = year; end = year.AddYears(1); break;
				case "LastYear": start = year.AddYears(-1); end = year; break;
				case "LastHour": start = now.AddHours(-1); break;
				case "LastTwoHours": start = now.AddHours(-2); break;
				case "Last6Months": start = now.AddMonths(-6); break;
				case "LastSSDYear": start = now.AddYears(-1); break;
				default: start = DateTime.MinValue; end = DateTime.MaxValue; return false;
			}
			return true;
		}
	}

	[SqliteFunction(Name = "PELVAVIOInDateRange", Arguments = 2, FuncType = FunctionType.Scalar)]
	public class InDateRangeFunction : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			DateTime start, end, date;
			if (!DateRanges.Range(Convert.ToString(args[1]), DateTime.Now, out start, out end))
				return 1;
			if (args[0] == null || args[0] is DBNull || !DateTime.TryParse(Convert.ToString(args[0], CultureInfo.InvariantCulture), CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
				return 0;
			return date >= start && date < end ? 1 : 0;
		}
	}

	[SqliteFunction(Name = "FN_DateFunction", Arguments = 1, FuncType = FunctionType.Scalar)]
	public class DateFunction : SqliteFunction
	{
		public override object Invoke(object[] args)
		{
			string name = Convert.ToString(args[0]);
			bool isEnd = name.EndsWith("End", StringComparison.OrdinalIgnoreCase);
			string range = isEnd ? name.Substring(0, name.Length - 3) : name.EndsWith("Start", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 5) : name;
			DateTime start, end;
			DateRanges.Range(range, DateTime.Now, out start, out end);
			return StandInSQLQuery.FormatDate(isEnd ? end : start);
		}
	}
}
