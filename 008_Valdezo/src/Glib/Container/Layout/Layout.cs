#region using
using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
#endregion

#region using Extend

#endregion

namespace Valdezo.Glib.Container.Layout
{
    public interface IParent
    {
        double width { get; }

        double height { get; }
    }

    public interface ILayoutManager
    {
        void DoLayout(object sender, EventArgs e);
    }

    public interface ILayoutableControl
    {
        float InternalY { set; get; }

        float InternalX { set; get; }

        float InternalWidth { set; get; }

        float InternalHeight { set; get; }
    }

    /// <summary>
    /// Specifies the position of an docked Element relaiver to its parent.
    /// </summary>
    public enum Position
    {
        Top,

        Bottom,

        Left,

        Right,

        Custom
    }
    
    /// <summary>
    /// Define a interface to indicate the position of object in a dcok control
    /// </summary>
    public interface IDockableObject
    {
        Layout.Position DockPosition { set; get; }
        bool DockFill { set; get; }
    }
}
