/*
 * Orders ScheduleJobDescriptionXml objects for sorting. Repeating jobs come before one-time jobs,
 * where one-time means FrequencyCompleted with a Frequency of 0. Among repeating jobs, those not
 * running come before running ones, then order is by FrequencyDate, then by Name. One-time jobs
 * are ordered by Name, and a null on either side compares equal.
 */
using System;
using System.IO;									//StreamReader
using System.Collections;
using ELM.WebViewer.Data;

namespace ELM.WebViewer.WebControls
{

	/// <summary>
	/// Summary description for ScheduleComparer.
	/// </summary>
	public class ScheduleComparer:IComparer
	{
		#region Public Methods

		#region IComparer interface Methods

		/// <summary>
		/// Return me whether or not y is greater then x
		/// </summary>
		/// <param name="x">One Job</param>
		/// <param name="y">Another Job</param>
		/// <returns></returns>
		public int Compare(object x, object y)
		{
			// Any argument that is not a ScheduleJobDescriptionXml throws an InvalidCastException.
			ScheduleJobDescriptionXml xScheduleJobDescription = (ScheduleJobDescriptionXml) x;
			ScheduleJobDescriptionXml yScheduleJobDescription = (ScheduleJobDescriptionXml) y;

			if(xScheduleJobDescription == null || yScheduleJobDescription == null)
			{
				return 0;
			}

			string xSortMemberValue;
			bool xIsRepeating	= false;
			bool xIsRunning		= false;

			if(xScheduleJobDescription.FrequencyCompleted && (uint) xScheduleJobDescription.Frequency == 0)
			{
				xSortMemberValue	= xScheduleJobDescription.Name;
			}
			else
			{
				xIsRepeating		= true;
				// Only the first result is checked; a job is running when that result reads "In
				// Progress".
				if(xScheduleJobDescription.ScheduleJobResults.Count > 0)
				{
					ScheduleJobResultXml xScheduleJobResult = (ScheduleJobResultXml) xScheduleJobDescription.ScheduleJobResults[0];
					if(xScheduleJobResult.Result == "In Progress")
					{
						xIsRunning	= true;
					}
				}

				// The fixed-width yyyyMMdd form makes string order match date order and ignores
				// the time of day.
				xSortMemberValue	= xScheduleJobDescription.FrequencyDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
			}

			string ySortMemberValue;
			if(yScheduleJobDescription.FrequencyCompleted && (uint) yScheduleJobDescription.Frequency == 0)
			{
				// A repeating x with a one-time y returns -1, so x sorts first.
				if(xIsRepeating)
				{
					return -1;
				}
				if(xIsRunning)
				{
					return -1;
				}
				ySortMemberValue	= yScheduleJobDescription.Name;
			}
			else
			{
				if(!xIsRepeating)
				{
					return 1;
				}

				bool yIsRunning			= false;
				if(yScheduleJobDescription.ScheduleJobResults.Count > 0)
				{
					ScheduleJobResultXml yScheduleJobResult = (ScheduleJobResultXml) yScheduleJobDescription.ScheduleJobResults[0];
					if(yScheduleJobResult.Result == "In Progress")
					{
						yIsRunning	= true;
					}
				}

				// A running job sorts after one that is not running, whatever their dates.
				if(xIsRunning && !yIsRunning)
				{
					return 1;
				}

				if(!xIsRunning)
				{
					if(yIsRunning)
					{
						return -1;
					}
				}

				ySortMemberValue	= yScheduleJobDescription.FrequencyDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

				// Jobs on the same day fall back to comparing by Name.
				if(xSortMemberValue == ySortMemberValue)
				{
					xSortMemberValue	= xScheduleJobDescription.Name;
					ySortMemberValue	= yScheduleJobDescription.Name;
				}
			}

			return xSortMemberValue.CompareTo(ySortMemberValue);
		}
		#endregion

		#endregion Public Methods

	}
}
