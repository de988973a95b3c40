/*
 * Defines two 3D drawing enums: the Cartesian, Spherical and Cylindrical coordinate systems, and a
 * projection kind.
 */
using System.Windows.Forms;
using System.Resources;
using System.ComponentModel.Design;
using Valdezo.Glib.Drawing;
using Valdezo.Utils.Serialization;
using Valdezo.Glib.Styles;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace Valdezo.Glib.Drawing.Drawing3D
{
    public enum Coordinate
    {
        Cartesian, Spherical, Cylindrical
    }

    public enum Projection
    {
        /// <summary>
        /// Perspective is the only projection value.
        /// </summary>
        Perspective
    }

}
