/*
 * Event data holding one ChartViews value, set through the constructor or ChartView; the
 * parameterless constructor leaves the enum's zero value.
 */
namespace Valdezo.Glib.Styles
{
    using System;

    /// <summary>
    /// Event data carrying a chart view.
    /// </summary>
    public class ChartViewEventArgs : EventArgs
    {
        private ChartViews views;

        public ChartViewEventArgs()
        {
        }

        public ChartViewEventArgs(ChartViews view)
        {
            views = view;
        }

        public ChartViews ChartView
        {
            get { return views; }
            set { views = value; }
        }
    }
}
