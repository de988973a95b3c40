/*
 * Carries a new data bounding rectangle for an axis to event handlers, together with the axis type
 * and optionally a scale type, label type and restore flag, all read-only. Every constructor
 * except the parameterless one chains to the two-argument form. Any value a constructor does not
 * take keeps its default: a zero enum value or false.
 */
using System;
using System.Drawing;

using Valdezo.Utils.Debug;

namespace Valdezo.Glib.Axis
{
	/// <summary>
	/// Summary description for DataBoundEventArgs.
	/// </summary>
	public class DataBoundEventArgs : EventArgs {

		private RectangleF newBound;
		private AxisTypes axisType;
		private AxisScaleTypes scaleType;
		private bool restore;
		private AxisLabelTypes labelType;

		public DataBoundEventArgs () {
		}

		public DataBoundEventArgs (RectangleF newDataBound, AxisTypes axisType) {
			this.newBound = newDataBound;
			this.axisType = axisType;
		}		

		public DataBoundEventArgs (RectangleF newDataBound, AxisTypes axisType, AxisScaleTypes scaleType) : 
			this (newDataBound, axisType) {
			this.scaleType = scaleType;
		}

		/// <summary>
		/// This is the only constructor that sets LabelType and RestoreOriginal.
		/// </summary>
		public DataBoundEventArgs (RectangleF newDataBound, AxisTypes axisType, AxisScaleTypes scaleType, AxisLabelTypes labelType, bool restore) : this (newDataBound, axisType) {
			this.scaleType = scaleType;
			this.restore = restore;
			this.labelType = labelType;
		}

		public AxisLabelTypes LabelType {
			get {
				return labelType;
			}
		}

		public bool RestoreOriginal {
			get {
				return restore;
			}
		}

		public AxisScaleTypes ScaleType {
			get {
				return scaleType;
			}
		}

		public AxisTypes AxisType {
			get {
				return axisType;
			}
		}

		public RectangleF DataBound {
			get {
				return newBound;
			}
		}
	}
}
