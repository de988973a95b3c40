/*
 * Wraps a HitTestInfo as event data, exposing its column and row labels, column and row numbers
 * and value as read-only properties that read through to the wrapped object on each access, and
 * formats them as a multi-line text summary.
 */
using System;

namespace Valdezo.Utils.HitTest
{

    public class HitTestEventArgs : EventArgs
    {

        #region Fields (1)

        /// <summary>
        /// Set only by the constructor; every property below reads from it.
        /// </summary>
        private HitTestInfo info;

        #endregion Fields

        #region Constructors (1)

        public HitTestEventArgs(HitTestInfo info)
        {
            this.info = info;
        }

        #endregion Constructors

        #region Properties (5)

        public string ColumnLabel
        {
            get { return info.ColumnLabel; }
        }

        public string RowLabel
        {
            get { return info.RowLabel; }
        }

        public int ColumnNumber
        {
            get { return info.ColumnNumber; }
        }

        public int RowNumber
        {
            get { return info.RowNumber; }
        }

        public double Value
        {
            get { return info.Value; }
        }

        #endregion Properties

        #region Methods (1)

        /// <summary>
        /// Produces five lines in the order column label, column number, row label, row number,
        /// value, each of the first four ending with a CRLF.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder str = new System.Text.StringBuilder();

            str.Append("Column : ");
            str.Append(this.ColumnLabel + "\r\n");
            str.Append("ColumnNumber : ");
            str.Append(this.ColumnNumber + "\r\n");

            str.Append("Row : ");
            str.Append(this.RowLabel + "\r\n");
            str.Append("RowNumber : ");
            str.Append(this.RowNumber + "\r\n");

            str.Append("Value : ");
            // The value is appended last with no trailing line break, and is formatted with the
            // current culture, so its decimal separator can vary.
            str.Append(this.Value);

            return str.ToString();
        }


        #endregion Methods

    }

}
