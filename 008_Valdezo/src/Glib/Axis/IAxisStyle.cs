/*
 * Axis style contract with decimal Min and Max bounds, a double StepScale and a scale type.
 */
using Valdezo.Utils.Serialization;
using Valdezo.Glib.Styles;

namespace Valdezo.Glib.Axis
{
	public interface IAxisStyle
	{
		decimal Max { set; get; }
		decimal Min { set; get; }
		double StepScale { set; get; }
		AxisScaleTypes ScaleType { set; get; }
	}
}
