/*
 * Declares the schedule enums and the COM-visible interface through which a schedule list gets its
 * session and redraws.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

using ELM.Common;

namespace ELM.Reports.CustomReports.ReportSchedule
{
		[ComVisible(false)]
		public enum ScheduleTypeEnum
		{
			None,
			Monthly,
			Weekly,
			Daily,
			Once,
		}
		[ComVisible(false)]
		public enum ScheduleDeliveryType
		{
			Email,
			File,
			Database,
		}
		[ComVisible(false)]
		public enum ScheduleStatusType
		{
			Scheduled,
			Running,
			Completed,
			Any,
		}

		/// <summary>
		/// The members are in a different order from ScheduleDeliveryType, so Database is 0 here
		/// but 2 there; convert between the two by name, not by integer cast.
		/// </summary>
		public enum DeliveryTypeOption
		{
			Database,
			File,
			Email,
		}

		[ComVisible(true), Guid("9C92192B-4C82-4215-977C-4D2F4ED7C9B8")]
		public interface ITNTScheduleList
		{
			Session Session {get;set;}
			void RefreshDisplay();
		}
}
