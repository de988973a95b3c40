using System.Reflection;
using System.Windows.Forms;
using ELM.Reports.CustomReports.ReportSchedule;
using Xunit;

namespace ELMReports.Tests
{
	public class ScheduleTypeTests
	{
		static T Field<T>(ScheduleType type, string name)
		{
			return (T)typeof(ScheduleType).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(type);
		}

		// Every date range the schedule offers shows its description.
		[Fact]
		public void EveryDateRangeChoiceHasItsDescription()
		{
			ScheduleType type = new ScheduleType();
			type.HasDataRange = true;
			ComboBox ranges = Field<ComboBox>(type, "_ComboBox_ReportDateRange");
			TextBox description = Field<TextBox>(type, "m_textBox_DateRangeDescription");

			Assert.Equal(16, ranges.Items.Count);
			for (int i = 0; i < ranges.Items.Count; i++)
			{
				ranges.SelectedIndex = i;
				Assert.False(string.IsNullOrEmpty(description.Text), ranges.Items[i] + " has no description");
			}
		}
	}
}
