using System;
using System.Drawing;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// Define the DateTime label builder
	/// @zh 日期与时间格式的轴标签构建类，继承自 AxisLabelBuilder 类
	/// </summary>
	public class DateTimeLabelBuilder : AxisLabelBuilder
	{
		AxisLabels axisLabel;
		TimeSpan timeSpan;
		DefaultDateTimeIncrease increaseType;
		/// <summary>
		/// initialize a new instance with the definite value(xUnitScale)
		/// </summary>
		/// <param name="scaleInfo"> DateTime </param>
		/// <param name="style"> 轴 </param>
		/// <param name="dataBound"> 装入数据后的范围 </param>
		public DateTimeLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound) : this(scaleInfo, style, dataBound, 1.0) { }
		/// <summary>
		/// Initialize a new instance with the definite value(with the scale factor)
		/// </summary>
		/// <param name="scaleInfo"> DateTime </param>
		/// <param name="style"> 轴 </param>
		/// <param name="dataBound"> 装入数据后的范围 </param>
		/// <param name="xUnitScale"> X 方向的伸缩因子 </param>
		public DateTimeLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound, double xUnitScale) : this(scaleInfo, style, dataBound, xUnitScale, DefaultDateTimeIncrease.Days, new TimeSpan(0, 0, 0, 0)) { }
		/// <summary>
		/// Initialize a new instance with the definite value(with increase type)
		/// </summary>
		/// <param name="scaleInfo"> DateTime </param>
		/// <param name="style"> 轴 </param>
		/// <param name="dataBound"> 装入数据后的范围 </param>
		/// <param name="xUnitScale"> X 方向的伸缩因子 </param>
		/// <param name="dateTimeIncrease"> 默认的日期增加量类型 </param>
		/// <param name="timeSpan"> 时间 </param>
		public DateTimeLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound, double xUnitScale, DefaultDateTimeIncrease dateTimeIncrease, System.TimeSpan timeSpan) : base(scaleInfo, style, dataBound)
		{
			this.IncreaseType = dateTimeIncrease;
			this.DateTimeScale = timeSpan;
			if (xUnitScale == 0.0) xUnitScale = 1.0;
			if (scaleInfo.Start < scaleInfo.Stop)
			{
				axisLabel = new DateTimeLabels();
				double start = scaleInfo.Start;
				double stop = scaleInfo.Stop;
				double scale = scaleInfo.Scale;
				System.DateTime date = System.DateTime.Now;
				double current = start;
				PointF location = new PointF(dataBound.Left, dataBound.Top);

				#region date init
				if (scaleInfo.AutoIncrease)
				{
					if (scaleInfo.InitValue != null && scaleInfo.InitValue.GetType() == typeof(System.DateTime))
						date = (System.DateTime)scaleInfo.InitValue;
					else
						date = System.DateTime.Now;
				}
				else
				{
					date = System.DateTime.Now;
				}
				#endregion

				while (current <= stop)
				{
					axisLabel.Add(new DateTimeItem(location, date));
					switch (this.IncreaseType)
					{
						case DefaultDateTimeIncrease.Years:
							date = date.AddYears((int)scale);
							break;
						case DefaultDateTimeIncrease.Months:
							date = date.AddMonths((int)scale);
							break;
						case DefaultDateTimeIncrease.Weeks:
							date = date.AddDays(scale * 7);
							break;
						case DefaultDateTimeIncrease.Days:
							date = date.AddDays(scale);
							break;
						case DefaultDateTimeIncrease.Hours:
							date = date.AddHours(scale);
							break;
						case DefaultDateTimeIncrease.Seconds:
							date = date.AddSeconds(scale);
							break;
						case DefaultDateTimeIncrease.Minutes:
							date = date.AddMinutes(scale);
							break;
						case DefaultDateTimeIncrease.Milliseconds:
							date = date.AddMilliseconds(scale);
							break;
						case DefaultDateTimeIncrease.Ticks:
							date = date.AddTicks((long)scale);
							break;
						default:
							if (!this.DateTimeScale.Equals(new TimeSpan(0, 0, 0, 0)))
								date = date.Add(this.DateTimeScale);
							else
								date = date.Add(new TimeSpan(1, 0, 0, 0));
							break;
					}
					current += scale;
					if (xUnitScale == 0.0)
					{
						if (style.AxisType == AxisTypes.Horizontal)
							location.X += (float)scale;
						else
							location.Y += (float)scale;
					}
					else
					{
						if (style.AxisType == AxisTypes.Horizontal)
							location.X += (float)(scale / xUnitScale);
						else
							location.Y += (float)(scale / xUnitScale);
					}
				}
			}
		}

		/// <summary>
		/// Get or set the increase value type
		/// </summary>
		public DefaultDateTimeIncrease IncreaseType
		{
			get { return increaseType; }
			set { this.increaseType = value; }
		}
		/// <summary>
		/// Get or set the DateTimeScale
		/// </summary>
		public TimeSpan DateTimeScale
		{
			get { return timeSpan; }
			set { this.timeSpan = value; }
		}

		/// <summary>
		/// Get axis label
		/// </summary>
		/// <returns> axisLabel </returns>
		public override AxisLabels GetInstance()
		{
			return axisLabel;
		}
	}
}
