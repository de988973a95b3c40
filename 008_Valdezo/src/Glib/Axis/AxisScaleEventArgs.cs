/*
 * Carries the AxisScaleTypes value for an axis scale change to event handlers; the parameterless
 * constructor leaves it at the enum's default.
 */
using System;



namespace Valdezo.Glib.Axis {
	public class AxisScaleEventArgs : System.EventArgs {
        private AxisScaleTypes scaleType;
 
        public AxisScaleEventArgs() {
        }
        public AxisScaleEventArgs(AxisScaleTypes scaleType) {
            this.scaleType = scaleType;
        }

        public AxisScaleTypes ScaleType {
            get { return scaleType; }
        }
    }
}
