using System;
using Valdezo.Utils.Serialization;
using Valdezo.Glib.Styles;
using System.Web;

namespace Valdezo.Glib.Axis
{
    public delegate void AxisScaleEventHandler(object sender, AxisScaleEventArgs e);
    public delegate void AxisDataBoundEventHandler(object sender, DataBoundEventArgs e);


    /// <summary>
    /// Label display mode of an axis on the Y system
    /// </summary>
    public enum AxisLabelTypes
    {
        NumericLabel, DateTimeLabel, ValueLabel,
        // the category axis, whose values are indices: the scale keeps whole steps and pads one unit each side
        Value = NumericLabel
    }

    [Serializable]
    public enum StringLabelTypes
    {
        Default, Custom, Category, Series, Value
    }

    [Serializable]
    public enum AxisSide
    {
        Left, Right, Top, Bottom, VerticalInside, HorizontalInside
    }

    [Serializable]
    public enum AxisTypes
    {
        Horizontal, Vertical
    }


    [Serializable]
    public enum AxisScaleTypes
    {
        Auto, Percent, Unit, Log,
        // the automatic linear scale
        Linear = Auto
    }

    [Serializable]
    public enum TickMark
    {
        /// <summary>
        /// 不显示标示
        /// </summary>
        None,
        /// <summary>
        /// 标示显示在图形坐标系内
        /// </summary>
        Inside,
        /// <summary>
        /// 标示显示在图形坐标系内外
        /// </summary>
        Cross,
        /// <summary>
        /// 标示显示在图形坐标系外
        /// </summary>
        Outside
    }

    [Serializable]
    public enum AutoLabelTypes
    {
        NotOverlapped,
        Staggered,
        Rotate45,
        Rotate90,
        StaggeredRotate90,
        Truncated,
        TruncatedStaggered
    }

}
