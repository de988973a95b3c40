/*
 * Typed data set behind the advisor's grid: the desktop notifications received and the connection
 * history of the servers. It is saved with the servers and responses in the user's .dat file, so
 * it rebuilds its typed tables when it is deserialized.
 */
using System;
using System.Data;
using System.IO;
using System.Runtime.Serialization;

namespace ELM.AdvisorClient
{
	[Serializable]
	public class NotificationData : DataSet
	{
		private DesktopNotificationsDataTable m_tableDesktopNotifications;
		private ConnectEventsDataTable m_tableConnectEvents;

		public NotificationData()
		{
			DataSetName = "NotificationData";
			m_tableDesktopNotifications = new DesktopNotificationsDataTable();
			m_tableConnectEvents = new ConnectEventsDataTable();
			Tables.Add(m_tableDesktopNotifications);
			Tables.Add(m_tableConnectEvents);
		}

		protected NotificationData(SerializationInfo info, StreamingContext context) : this()
		{
			ReadXml(new StringReader(info.GetString("XmlDiffGram")), XmlReadMode.DiffGram);
		}

		public DesktopNotificationsDataTable DesktopNotifications
		{
			get { return m_tableDesktopNotifications; }
		}

		public ConnectEventsDataTable ConnectEvents
		{
			get { return m_tableConnectEvents; }
		}

		public class DesktopNotificationsDataTable : DataTable
		{
			public DesktopNotificationsDataTable() : base("DesktopNotifications")
			{
				Columns.Add("Message", typeof(string));
				Columns.Add("EventType", typeof(int));
				Columns.Add("EventTypeDescription", typeof(string));
				Columns.Add("TimeWritten", typeof(DateTime));
				Columns.Add("Source", typeof(string));
				Columns.Add("Category", typeof(string));
				Columns.Add("CategoryNumber", typeof(int));
				Columns.Add("EventID", typeof(int));
				Columns.Add("UserName", typeof(string));
				Columns.Add("MachineName", typeof(string));
				Columns.Add("Description", typeof(string));
				Columns.Add("ServerName", typeof(string));
				Columns.Add("IsAlert", typeof(bool));
				Columns.Add("IsRead", typeof(bool));
			}

			public DesktopNotificationsRow NewDesktopNotificationsRow()
			{
				return (DesktopNotificationsRow)NewRow();
			}

			public void AddDesktopNotificationsRow(DesktopNotificationsRow row)
			{
				Rows.Add(row);
			}

			protected override Type GetRowType()
			{
				return typeof(DesktopNotificationsRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new DesktopNotificationsRow(builder);
			}
		}

		public class DesktopNotificationsRow : DataRow
		{
			internal DesktopNotificationsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string Message { get { return (string)this["Message"]; } set { this["Message"] = value; } }
			public int EventType { get { return (int)this["EventType"]; } set { this["EventType"] = value; } }
			public string EventTypeDescription { get { return (string)this["EventTypeDescription"]; } set { this["EventTypeDescription"] = value; } }
			public DateTime TimeWritten { get { return (DateTime)this["TimeWritten"]; } set { this["TimeWritten"] = value; } }
			public string Source { get { return (string)this["Source"]; } set { this["Source"] = value; } }
			public string Category { get { return (string)this["Category"]; } set { this["Category"] = value; } }
			public int CategoryNumber { get { return (int)this["CategoryNumber"]; } set { this["CategoryNumber"] = value; } }
			public int EventID { get { return (int)this["EventID"]; } set { this["EventID"] = value; } }
			public string UserName { get { return (string)this["UserName"]; } set { this["UserName"] = value; } }
			public string MachineName { get { return (string)this["MachineName"]; } set { this["MachineName"] = value; } }
			public string Description { get { return (string)this["Description"]; } set { this["Description"] = value; } }
			public string ServerName { get { return (string)this["ServerName"]; } set { this["ServerName"] = value; } }
			public bool IsAlert { get { return (bool)this["IsAlert"]; } set { this["IsAlert"] = value; } }
			public bool IsRead { get { return (bool)this["IsRead"]; } set { this["IsRead"] = value; } }
		}

		public class ConnectEventsDataTable : DataTable
		{
			public ConnectEventsDataTable() : base("ConnectEvents")
			{
				Columns.Add("ServerName", typeof(string));
				Columns.Add("EventType", typeof(int));
				Columns.Add("EventTime", typeof(DateTime));
				Columns.Add("Message", typeof(string));
				Columns.Add("EventTypeDescription", typeof(string));
			}

			public ConnectEventsRow NewConnectEventsRow()
			{
				return (ConnectEventsRow)NewRow();
			}

			protected override Type GetRowType()
			{
				return typeof(ConnectEventsRow);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new ConnectEventsRow(builder);
			}
		}

		public class ConnectEventsRow : DataRow
		{
			internal ConnectEventsRow(DataRowBuilder builder) : base(builder)
			{
			}

			public string ServerName { get { return (string)this["ServerName"]; } set { this["ServerName"] = value; } }
			public int EventType { get { return (int)this["EventType"]; } set { this["EventType"] = value; } }
			public DateTime EventTime { get { return (DateTime)this["EventTime"]; } set { this["EventTime"] = value; } }
			public string Message { get { return (string)this["Message"]; } set { this["Message"] = value; } }
			public string EventTypeDescription { get { return (string)this["EventTypeDescription"]; } set { this["EventTypeDescription"] = value; } }
		}
	}
}
