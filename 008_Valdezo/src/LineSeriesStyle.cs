/*
 * Holds the pen and marker settings for a line series and reports edits through the ValueChanged
 * event. Each property setter compares the new value with the stored one and raises the event only
 * on a real change. This keeps listeners from being triggered by repeated assignments of the same
 * value. The attributes group the properties and supply defaults and editors for a property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using Valdezo.Glib;
using Valdezo.Glib.Design;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Glib.Design.TypeConverters;

using Valdezo.Glib.Drawing;

using Valdezo.Elements.Markers;
namespace Valdezo
{
    /// <summary>
    /// the Style of the Serie of type line.
    /// </summary>
    [TypeConverter(typeof(LineSeriesStyleTypeConverter))]
    public sealed class LineSeriesStyle
    {
        #region ValueChanged Event
        /// <summary>
        /// Every setter raises this with EventArgs.Empty, and handlers receive this style as the
        /// sender.
        /// </summary>
        public event EventHandler ValueChanged;

        private void Value_Changed(EventArgs e)
        {
            if (ValueChanged != null)
                ValueChanged(this, e);
        }
        #endregion
        #region Fields

        private DashStyle dashStyle;
        private LineCap endCapStyle;
        private LineJoin lineJoin;
        private int thickness;
        private bool visible;
        private int markerSize;
        private MarkerType markerType;
       
        #endregion


        /// <summary>
        /// dashStyle, endCapStyle and lineJoin keep their zero enum values, which are Solid, Flat
        /// and Miter. These match the DefaultValue attributes below.
        /// </summary>
        public LineSeriesStyle()
        {
            markerSize = 10;
            // Set to 2 to match the DefaultValue(2) on Thickness.
            thickness = 2;
            visible = true;
        }

        #region Properties

        [Category("SereisStyle")]
        [DefaultValue(DashStyle.Solid)]
        [Description("The style used for dashed lines drawn with this Serie.")]
        [Editor(typeof(DashStyleEditor), typeof(UITypeEditor))]
        public DashStyle DashStyle
        {
            get { return dashStyle; }
            set 
            { 
                // DashStyle.Custom is refused without notice: the stored value stays the same and
                // no event fires.
                if (dashStyle != value && value != DashStyle.Custom)
                {
                    dashStyle = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }
        [Category("SereisStyle")]
        [DefaultValue(LineCap.Flat)]
        [Editor(typeof(EndCapStyleEditor), typeof(UITypeEditor))]
        [Description("the cap style used at the end of lines drawn with this Serie.")]

        public LineCap EndCapStyle
        {
            get { return endCapStyle; }
            set 
            {
                // Like LineJoin, this fires the event only when the new enum value differs from
                // the stored one.
                if (endCapStyle != value)
                {
                    endCapStyle = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }
        [Category("SereisStyle")]
        [DefaultValue(LineJoin.Miter)]
        [Description("the join style for the ends of two consecutive lines drawn with this Serie.")]
        public LineJoin LineJoin
        {
            get { return lineJoin; }
            set 
            { 
                if (lineJoin != value)
                {
                    lineJoin = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }
        [Description("the width of this Serie.")]
        [DefaultValue(2)]
        [Category("SereisStyle")]
        public int Thickness
        {
            get { return thickness; }
            set
            {
                // There is no range check, so zero or negative widths are stored and announced
                // like any other value.
                if (thickness != value)
                {
                    thickness = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }
        [Description("Determines whether the Serie Style visible or hidden")]
        [DefaultValue(true)]
        [Category("SereisStyle")]
        public bool Visible
        {
            get { return visible; }
            set
            {
                if (visible != value)
                {
                    // Hiding or showing the series also goes through ValueChanged, so one listener
                    // covers both visibility and appearance.
                    visible = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }
        #endregion

        [Category("Marker")]
        [Description("Marker Size")]
        public int MarkerSize
        {
            get { return markerSize; }
            set
            {
                if (markerSize != value)
                {
                    // Any int is accepted here, including zero or negative sizes; the constructor
                    // starts this at 10.
                    markerSize = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }
        [Category("Marker")]
        [Description("Marker Size")]
        public MarkerType MarkerType
        {
            get { return markerType; }
            set
            {
                if (markerType != value)
                {
                    markerType = value;
                    Value_Changed(EventArgs.Empty);
                }
            }
        }
    }
}
