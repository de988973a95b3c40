using System;
using Drawing = System.Drawing;
using SizeF = System.Drawing.SizeF;
using StringFormat = System.Drawing.StringFormat;
using Valdezo.Glib.Drawing;

namespace Valdezo.Charts {
    #region DataPointLabelEventArgs

    /// <summary>
    /// Event data carrying a data point and the style used for its label.
    /// </summary>
    public class DataPointLabelEventArgs : System.EventArgs {
        private DataPoint datapoint;
        private DataPointStyle style;

        /// <summary>
        /// Gets the LabelItem
        /// </summary>
        public DataPoint Item {
            get { return datapoint; }
        }

        /// <summary>
        /// Initialize a new DataPointLabelEventArgs
        ///</summary>
        public DataPointLabelEventArgs(DataPoint item) {
            datapoint = item;
        }

        /// <summary>
        /// Get/Set the DataPointLabelStyle 
        /// </summary>
        public DataPointStyle Style {
            get { return style; }
            set { style = value; }
        }
    }
    #endregion

}
