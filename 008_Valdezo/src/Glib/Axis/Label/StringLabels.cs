using Valdezo.Utils;
using Valdezo.Utils.Debug;
using Valdezo.Glib.Axis;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// Labels of a coordinate axis containing StringLabel elements.
	/// </summary>
	public class StringLabels : AxisLabels
	{
		public StringLabels() : base()
		{
		}

		public override void SortbyValue()
		{
			// do nothing...
		}
		
		public override string GetMaxString()
		{
			string Result = string.Empty;
			for (int i=0; i<Count; i++)
			{
				if (((StringItem) this[i]).ToString().Length > Result.Length)
					Result = ((StringItem) this[i]).ToString();
			}
			return Result;
		}

		/// <summary>
		/// Overload of method GetMaxString
		/// </summary>
		public override string GetMaxString(LabelFormat labelFormat)
		{
			string Result = string.Empty;
			for (int i=0; i<Count; i++)
			{
				if (((StringItem) this[i]).ToString(labelFormat).Length > Result.Length)
					Result = ((StringItem) this[i]).ToString(labelFormat);
			}
			return Result;
		}

	}
}
