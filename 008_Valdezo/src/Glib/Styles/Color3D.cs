/*
 * Groups style enums: background fill kinds, legend border placement inside or outside, and the
 * color palette choices.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
namespace Valdezo.Glib.Styles
{
    public enum BackgroundStyles
    {
        Default, Gradient, Hatch
    }

    #region Legend enums and class

    public enum LegendBorder
    {
        Internal, External
    }

    #endregion

    #region Palette class and enums

    #region Palette enum
    /// <summary>
    /// Carries the Chart Design category attribute; Custom is the last of seven values.
    /// </summary>
    [Serializable()]
    [Category("Chart Design")]
    public enum Palette
    {
        Default,
        Forest,
        Pastel,
        Dull,
        MultiColor,
        Ocean,
        Custom
    }
    #endregion

    #endregion

}
