/*
 * Builds a list of string labels spaced along an axis from a scale range and an array of label
 * texts. The subclass constructor walks the scale from Start to Stop and picks the text for each
 * step. It also advances a drawing position by the scale increment along the axis direction, and
 * GetInstance then hands out the finished list. Steps that fall outside the text array get a
 * disabled placeholder label rather than being dropped, so positions stay evenly spaced.
 */
using System;
using Valdezo.Glib.Axis;

using System.Drawing;

using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using Valdezo.Utils;
using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Axis.Label {
    public abstract class AxisLabelBuilder {

        protected AxisLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, RectangleF dataBound) {

        }

        public abstract AxisLabels GetInstance();
    }

    public class StringLabelBuilder : AxisLabelBuilder {

        /// <summary>
        /// Stays null when Start is not below Stop, so GetInstance returns null in that case.
        /// </summary>
        private AxisLabels axisLabel = null;

        public StringLabelBuilder(ScaleInfo scaleInfo, AxisStyle style, string[] stringItems,
                                  RectangleF dataBound, bool fitBorder) : base(scaleInfo, style, dataBound) {
            MDebug.Log(" (StringLabelBuilder) Constructor " + scaleInfo.ToString() + " DataBound : " + dataBound.ToString());
            if (scaleInfo.Start < scaleInfo.Stop) {   //order가 맞지 않다면 의미가 없다.//
                axisLabel = new StringLabels();
                int start = (int)scaleInfo.Start;
                int stop = (int)scaleInfo.Stop;
                float incre = (float)(scaleInfo.Scale);

                PointF position = new PointF(dataBound.Left, dataBound.Top);

                // Loop indices are truncated from the scale's float Start and Stop; the index
                // selects a text, while the position moves by the unrounded increment.
                for (int i = start; i <= stop; ) {
                    if (i >= 0 && i <= stringItems.Length) {
                        // With fitBorder each index maps straight to stringItems[i]; without it
                        // labels are shifted by one, so index 0 adds nothing and index 1 shows
                        // stringItems[0]. For example Start 0, Stop 3 and three items without
                        // fitBorder give items 0, 1, 2 at steps 1 to 3, while step 0 only advances
                        // the position.
                        if (fitBorder && i < stringItems.Length) {
                            axisLabel.Add(new StringItem(position, stringItems[i]));
                        } else {
                            if(i>=1) {
                                axisLabel.Add(new StringItem(position, stringItems[i - 1]));
                            }
                        }
                    } else {
                        // Indices below zero or past the array still occupy a slot, as disabled
                        // placeholders.
                        int index = axisLabel.Add(new StringItem(position, "Label#" + (i).ToString()));
                        axisLabel[index].Enable = false;
                    }

                    if(scaleInfo.AutoIncrease) {
                        ++i;
                    } else {
                        // Max(1, ...) keeps the loop advancing when the scale is below one, since
                        // casting e.g. 0.5 to int gives 0.
                        i += Math.Max(1, (int)incre);
                    }
                    

                    // The position moves by the increment on every pass, even when the index only
                    // grows by one under AutoIncrease.
                    if (style.AxisType == AxisTypes.Horizontal) {
                        position.X += incre;
                    } else {
                        position.Y += incre;
                    }
                }
            }
        }

        public override AxisLabels GetInstance() {
            return axisLabel;
        }
    }
}
