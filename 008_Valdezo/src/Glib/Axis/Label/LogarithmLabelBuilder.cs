/*
 * Builds the tick list for a logarithmic axis, walking each power n of the base from n0 up to n1-1
 * and emitting logbase values base^n*(1+m). The first value of each power and the very last value
 * are flagged true, the rest false. One constructor stores positions in raw log units and the
 * other scales them into the data bound. MakeLogDataRange turns a data range into whole exponents,
 * and GetInstance hands back the built list.
 */
using System;
using System.Drawing;

namespace Valdezo.Glib.Axis.Label
{
    public class LogarithmLabelBuilder : AxisLabelBuilder
    {
        /// <summary>
        /// Stays null when the scale's Start is not below Stop, so GetInstance then returns null.
        /// </summary>
        private AxisLabels axisLabel;
        public LogarithmLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound)
            : base(scaleInfo, style, dataBound)
        {
            if (style.Logbase <= 0)
            {
                throw new ArgumentException(" Can't Calculate Scale (Logbase negative)");
            }
            if (scaleInfo.Start < scaleInfo.Stop)
            {
                axisLabel = new LogarithmLabels();
                double scaleStart = scaleInfo.Start;
                double scaleStop = scaleInfo.Stop;
                double value;
                float logValue;
                bool isXAxis = (style.AxisType == AxisTypes.Horizontal);
                int logbase = style.Logbase;
                int n0 = ScaleManager.Log2Power(logbase, scaleStart, false);
                int n1 = ScaleManager.Log2Power(logbase, scaleStop, true);
                // Only the axis coordinate changes per item; the other stays at the bound's left
                // or top, and each LogItem receives its own copy of this struct.
                PointF pf = new PointF(dataBound.Left, dataBound.Top);
                for (int n = n0; n < n1; n++)
                {
                    for (int m = 0; m < logbase; m++)
                    {
                        // Equals base^n*(m+1); for base 10 and n=2, m from 0 to 9 gives 100, 200,
                        // ..., 1000.
                        value = Math.Pow(logbase, (double)n) + (Math.Pow(logbase, (double)n) * m);
                        logValue = (float)Math.Log(value, logbase);
                        if (isXAxis)
                        {
                            pf.X = logValue;
                        }
                        else
                        {
                            pf.Y = logValue;
                        }
                        // With base 10, n0=0 and n1=2 the true items are 1, 10 and the closing
                        // 100.
                        if (m == 0 || ((n == (n1 - 1)) && (m == (logbase - 1))))
                        {
                            axisLabel.Add(new LogItem(pf, value, true));
                        }
                        else
                        {
                            axisLabel.Add(new LogItem(pf, value, false));
                        }
                    }

                }
            }
        }
        public LogarithmLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound, double xScale)
            : base(scaleInfo, style, dataBound)
        {
            if (style.Logbase <= 0)
            {
                throw new ArgumentException(" Can't Calculate Scale (Logbase negative)");
            }
            if (scaleInfo.Start < scaleInfo.Stop)
            {
                axisLabel = new LogarithmLabels();
                double scaleStart = scaleInfo.Start;
                double scaleStop = scaleInfo.Stop;
                double value;
                // The passed xScale survives only when the bound's extent along the axis is zero.
                double tmpXScale = xScale;
                float logValue;
                bool isXAxis = (style.AxisType == AxisTypes.Horizontal);
                int logbase = style.Logbase;
                int n0 = ScaleManager.Log2Power(logbase, scaleStart, false);
                int n1 = ScaleManager.Log2Power(logbase, scaleStop, true);
                PointF pf;
                if (isXAxis)
                {
                    pf = new PointF(0, dataBound.Top);
                }
                else
                {
                    pf = new PointF(dataBound.Left, 0);
                }
                if (isXAxis)
                {
                    // Powers per unit of width, e.g. 3 powers over a width of 300 give 0.01, so a
                    // log value one above n0 lands at 100.
                    if (dataBound.Width != 0) { tmpXScale = (float)(n1 - n0) / dataBound.Width; }
                }
                else if (dataBound.Height != 0)
                {
                    tmpXScale = (float)(n1 - n0) / dataBound.Height;
                }
                // Reached when n1 equals n0 and the extent was nonzero, or when xScale was zero; 1
                // keeps the division below finite.
                if (tmpXScale == 0)
                {
                    tmpXScale = 1;
                }
                for (int n = n0; n < n1; n++)
                {
                    for (int m = 0; m < logbase; m++)
                    {
                        value = Math.Pow(logbase, (double)n) + (Math.Pow(logbase, (double)n) * m);
                        logValue = (float)Math.Log(value, logbase);
                        if (isXAxis)
                        {
                            // Measured from n0, so the first power sits at offset 0 from the
                            // bound's edge rather than at its log value.
                            pf.X = (float)((logValue - n0) / tmpXScale);
                        }
                        else
                        {
                            pf.Y = (float)((logValue - n0) / tmpXScale);
                        }
                        if (m == 0 || ((n == (n1 - 1)) && (m == (logbase - 1))))
                        {
                            axisLabel.Add(new LogItem(pf, value, true));
                        }
                        else
                        {
                            axisLabel.Add(new LogItem(pf, value, false));
                        }
                    }

                }
            }
        }
        /// <summary>
        /// Returns the whole exponents covering min..max as X = floor(log min) and Y = ceiling(log
        /// max); a non-positive min is first replaced by logbase^-2, before logbase itself is
        /// checked. Example: min 0.5, max 250, base 10 gives logs -0.30 and 2.40, so (-1, 3).
        /// </summary>
        public static PointF MakeLogDataRange(double min, double max, double logbase)
        {
            if (min <= 0)
            {
                min = (float)Math.Pow(logbase, -2);
            }
            if (logbase <= 0)
            {
                throw new Exception(" Can't Calculate Scale (Logbase negative)");
            }
            min = (float)Math.Log(min, logbase);
            max = (float)Math.Log(max, logbase);
            max = (float)Math.Ceiling(max);
            min = Math.Floor(min);
            return new PointF((float)min, (float)max);
        }

        public override AxisLabels GetInstance()
        {
            return axisLabel;
        }
    }
}
