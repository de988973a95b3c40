/*
 * Static geometry helpers for laying out chart controls inside rectangles.
 * GetControlDockStyleBound and GetContolFreeSpace place docked children and compute what is left
 * over. CalculateAxisSpace carves an axis band off a shared bound passed by reference, and
 * CalculateScrollBarSpace then places the matching scroll bar against that band; calling them in
 * that order for each axis side consumes the plot area step by step. CrossIntersect clips an axis
 * to the span of another bound, and the remaining methods turn alignment enums and bounds into
 * StringFormat objects and image-map coordinate text.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using Valdezo.Glib.Axis;
using Valdezo.Glib.Axis.Label;
using Valdezo.Glib.Container;

namespace Valdezo.Glib.Container.Layout {
    public class LayoutUtils {

        #region Constructor

        public LayoutUtils() {

        }
        #endregion

        /// <summary>
        /// Top and Bottom stretch to the parent's full width and keep only size.Height; Left and
        /// Right stretch to full height and keep only size.Width. Custom and any other value ignore
        /// the parent and use location and size as given. E.g. parent (0,0,200,100) with size 50x30
        /// docked Bottom gives (0,70,200,30).
        /// </summary>
        public static RectangleF GetControlDockStyleBound(RectangleF parentBound, PointF location, SizeF size, Position dockPosition) {
            if (dockPosition == Position.Custom) {
                return new RectangleF(location, size);
            }

            switch (dockPosition) {
                case Position.Top:
                    return new RectangleF(parentBound.X,
                                            parentBound.Y,
                                            parentBound.Width,
                                            size.Height);

                case Position.Bottom:
                    return new RectangleF(parentBound.X,
                                            parentBound.Bottom - size.Height,
                                            parentBound.Width,
                                            size.Height);

                case Position.Left:
                    return new RectangleF(parentBound.X,
                                            parentBound.Y,
                                            size.Width,
                                            parentBound.Height);

                case Position.Right:
                    return new RectangleF(parentBound.Right - size.Width,
                                            parentBound.Y,
                                            size.Width,
                                            parentBound.Height);
                default:
                    return new RectangleF(location, size);

            }


        }

        /// <summary>
        /// Reads the control's internal coordinates, the same four values SetBounds writes.
        /// </summary>
        public static RectangleF GetBounds(ILayoutableControl control) {
            return new RectangleF(control.InternalX, control.InternalY,
                control.InternalWidth, control.InternalHeight);
        }



        public static void SetBounds(ILayoutableControl control, RectangleF newBound) {
            control.InternalX = newBound.X;
            control.InternalY = newBound.Y;
            control.InternalWidth = newBound.Width;
            control.InternalHeight = newBound.Height;
        }

        #region for AxisLayout
        /// <summary>
        /// Clips an axis so it spans only crossBound's extent along its own direction: a horizontal
        /// axis keeps its clip to fullBound's vertical range but crossBound's left and right, a
        /// vertical axis the reverse. Any other control type is rejected before any bound is
        /// changed.
        /// </summary>
        public static void CrossIntersect(RectangleF fullBound, RectangleF crossBound, object control) {
            if (!(control is AdditionalAxis) && !(control is Axis.Axis) &&
                !(control is XYAxis)) {
                throw new ArgumentException("contol must be a AdditionalAxis, Axis, or XYAxis only.");
            }

            // Full width of fullBound with the vertical span of crossBound; used for vertical
            // axes.
            RectangleF verticalBound = RectangleF.FromLTRB(fullBound.Left,
                                                           crossBound.Top,
                                                           fullBound.Right,
                                                           crossBound.Bottom);

            RectangleF horizontalBound = RectangleF.FromLTRB(crossBound.Left,
                                                             fullBound.Top,
                                                             crossBound.Right,
                                                             fullBound.Bottom);

            if (control is AdditionalAxis) {
                if (((AdditionalAxis)control).AxisType == AxisTypes.Horizontal) {
                    ((AdditionalAxis)control).Bound = RectangleF.Intersect(((AdditionalAxis)control).Bound,
                                                                           horizontalBound);

                } else {
                    ((AdditionalAxis)control).Bound = RectangleF.Intersect(((AdditionalAxis)control).Bound,
                                                                           verticalBound);
                }

            } else if (control is XYAxis ||
                       control is Axis.Axis) {

                // XYAxis and Axis share this branch and are both handled through the Axis.Axis
                // cast.
                if (((Axis.Axis)control).Style.AxisType == AxisTypes.Horizontal) {
                    ((Axis.Axis)control).Bound = RectangleF.Intersect(((Axis.Axis)control).Bound,
                                                                      horizontalBound);
                } else {
                    ((Axis.Axis)control).Bound = RectangleF.Intersect(((Axis.Axis)control).Bound,
                                                                      verticalBound);
                }
            }
        }

        /// <summary>
        /// Returns the band for one axis, of thickness spaceInfo.Width. For the four outer sides it
        /// also shrinks bound by that thickness plus the scroll bar width, so the next call works
        /// on what remains. E.g. bound (0,0,100,50), Left, Width 10, scroll bar 5: returns
        /// (0,0,10,50) and bound becomes (15,0,85,50); the 5-unit gap is left for
        /// CalculateScrollBarSpace.
        /// </summary>
        public static RectangleF CalculateAxisSpace(Point center, ref RectangleF bound, AxisSpaceInfo spaceInfo) {
            Valdezo.Utils.Debug.MDebug.Log(" (LayoutUtils) CalculateAxisSpace ");
            if (spaceInfo.Side == AxisSide.Left) {
                float left = bound.X;
                bound.X += spaceInfo.Width + spaceInfo.SrollBarWidth;
                bound.Width -= spaceInfo.Width + spaceInfo.SrollBarWidth;
                return new RectangleF(left, bound.Y, spaceInfo.Width, bound.Height);

            } else if (spaceInfo.Side == AxisSide.Right) {
                // Right and Bottom keep X or Y and only shrink the size, so the band sits at the
                // outer edge and the scroll bar gap lies between it and the reduced bound. With
                // the same numbers, Right returns (90,0,10,50) and bound becomes (0,0,85,50).
                float left = bound.Right - spaceInfo.Width;
                bound.Width -= spaceInfo.Width + spaceInfo.SrollBarWidth;
                return new RectangleF(left, bound.Y, spaceInfo.Width, bound.Height);

            } else if (spaceInfo.Side == AxisSide.Top) {
                float top = bound.Y;
                bound.Y += spaceInfo.Width + spaceInfo.SrollBarWidth;
                bound.Height -= spaceInfo.Width + spaceInfo.SrollBarWidth;
                return new RectangleF(bound.X, top, bound.Width, spaceInfo.Width);

            } else if (spaceInfo.Side == AxisSide.Bottom) {
                float top = bound.Bottom - spaceInfo.Width;
                bound.Height -= spaceInfo.Width + spaceInfo.SrollBarWidth;
                return new RectangleF(bound.X, top, bound.Width, spaceInfo.Width);

            } else if (spaceInfo.Side == AxisSide.VerticalInside) {
                // Inside bands are placed relative to the center point, offset by the scroll bar
                // width, and leave bound unchanged.
                return new RectangleF(bound.X, center.Y + spaceInfo.SrollBarWidth, bound.Width, spaceInfo.Width);

            } else if (spaceInfo.Side == AxisSide.HorizontalInside) {
                return new RectangleF(center.X + spaceInfo.SrollBarWidth, bound.Y, spaceInfo.Width, bound.Height);

            } else {
                // Any other side yields an empty rectangle and leaves bound untouched.
                return (RectangleF)Rectangle.Empty;

            }
        }

        /// <summary>
        /// Takes the axis band from CalculateAxisSpace and places a strip scrollBarWidth thick on
        /// its inner side, filling the gap that call reserved. E.g. Left band (0,0,10,50) with
        /// width 5 gives (10,0,5,50); Right band (90,0,10,50) gives (85,0,5,50).
        /// </summary>
        public static RectangleF CalculateScrollBarSpace(RectangleF bound, AxisSide axisSide, int scrollBarWidth) {
            Valdezo.Utils.Debug.MDebug.Log(" (LayoutUtils) CalculateScrollBarSpace ");
            if (axisSide == AxisSide.Left) {
                float left = bound.Right;
                return new RectangleF(left, bound.Y, scrollBarWidth, bound.Height);

            } else if (axisSide == AxisSide.Right) {
                float left = bound.Left - scrollBarWidth;
                return new RectangleF(left, bound.Y, scrollBarWidth, bound.Height);

            } else if (axisSide == AxisSide.Top) {
                float top = bound.Bottom;
                return new RectangleF(bound.X, top, bound.Width, scrollBarWidth);

            } else if (axisSide == AxisSide.Bottom) {
                float top = bound.Top - scrollBarWidth;
                return new RectangleF(bound.X, top, bound.Width, scrollBarWidth);

            } else if (axisSide == AxisSide.VerticalInside) {
                // For inside axes the strip sits just before the band, which CalculateAxisSpace
                // pushed forward by the same width, so the strip starts at the center point.
                return new RectangleF(bound.X, bound.Y - scrollBarWidth, bound.Width, scrollBarWidth);

            } else if (axisSide == AxisSide.HorizontalInside) {
                return new RectangleF(bound.X - scrollBarWidth, bound.Y, scrollBarWidth, bound.Height);

            } else {
                return (RectangleF)Rectangle.Empty;

            }
        }
        #endregion

        /// <summary>
        /// Maps the horizontal part of the alignment to Alignment (Left Near, Center Center, Right
        /// Far) and the vertical part to LineAlignment (Top Near, Middle Center, Bottom Far). A new
        /// StringFormat, which is IDisposable, is created on every call and owned by the caller.
        /// </summary>
        public static System.Drawing.StringFormat ConvertEnumtoStrigFormat(ContentAlignment textAlign) {
            StringFormat format = new StringFormat();

            switch (textAlign) {
                case ContentAlignment.BottomCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Far;
                    break;

                case ContentAlignment.BottomLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Far;
                    break;

                case ContentAlignment.BottomRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Far;
                    break;

                case ContentAlignment.MiddleCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Center;
                    break;

                case ContentAlignment.MiddleRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Center;
                    break;

                case ContentAlignment.TopCenter:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopLeft:
                    format.Alignment = StringAlignment.Near;
                    format.LineAlignment = StringAlignment.Near;
                    break;

                case ContentAlignment.TopRight:
                    format.Alignment = StringAlignment.Far;
                    format.LineAlignment = StringAlignment.Near;
                    break;

                // Values that are not one of the nine single alignments, such as combined flags,
                // fall back to centering both ways.
                default:
                    format.Alignment = StringAlignment.Center;
                    format.LineAlignment = StringAlignment.Center;
                    break;
            }

            return format;
        }

        #region GetContolFreeSpace
        /// <summary>
        /// Subtracts docked children from the parent and returns the remaining rectangle; with no
        /// children it is a copy of parentBound. A child at the parent's top-left counts as docked
        /// Left when it is full height, or Top when it is full width; the height test wins when it
        /// is both. Any other child counts as docked Right or Bottom when its right or bottom edge
        /// matches. Edges are compared with exact float equality, so children must sit exactly on
        /// the parent's edges.
        /// </summary>
        public static RectangleF GetContolFreeSpace(RectangleF parentBound, params RectangleF[] childsControl) {
            RectangleF result = new RectangleF(parentBound.Location, parentBound.Size);

            for (int i = 0; i < childsControl.Length; ++i) {

                if (parentBound.Location == childsControl[i].Location) {

                    if ((parentBound.Height) == (childsControl[i].Height)) {
                        result.X += childsControl[i].Width;
                        result.Width -= childsControl[i].Width;
                    } else if ((parentBound.Width) == (childsControl[i].Width)) {
                        result.Y += childsControl[i].Height;
                        result.Height -= childsControl[i].Height;
                    }

                } else {

                    // The width check stops a full-width Bottom child, whose right edge also
                    // matches, from being taken as Right. E.g. parent (0,0,100,50) with children
                    // (0,0,20,50) and (0,40,100,10) gives (20,0,80,40).
                    if ((parentBound.Right) == (childsControl[i].Right) && (childsControl[i].Width < parentBound.Width)) {
                        result.Width -= childsControl[i].Width;
                    } else if ((parentBound.Bottom) == (childsControl[i].Bottom) && (childsControl[i].Height < parentBound.Height)) {
                        result.Height -= childsControl[i].Height;
                    }
                }
            }

            return result;
        }
        #endregion


        /// <summary>
        /// Formats the control as left,top,right,bottom, the coordinate order of a rect area in an
        /// HTML image map.
        /// </summary>
        public static string GetImageMapBounds(ILayoutableControl control) {
            StringBuilder builder = new StringBuilder();
            builder.Append(control.InternalX);
            builder.Append(",");
            builder.Append(control.InternalY);
            builder.Append(",");
            builder.Append(control.InternalX + control.InternalWidth);
            builder.Append(",");
            builder.Append(control.InternalY + control.InternalHeight);

            return builder.ToString();
        }

    }
}
