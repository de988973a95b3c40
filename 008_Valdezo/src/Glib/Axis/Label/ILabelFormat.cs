/*
 * Contract for turning any value, passed as object, into label text.
 */
using System;

namespace Valdezo.Glib.Axis.Label
{
    public interface ILabelFormat
    {
        String Convert(object value);
    }
}
