/*
 * Holds tick-mark labels in an untyped list and offers index and name lookup, add and remove,
 * sorting by numeric value through ValueCompare, and a search for the longest formatted label.
 * Derived classes must supply the GetMaxString overloads that take no format or a LabelFormat; the
 * ILabelFormat overload is shared by all of them. After Dispose the list is null, so any later
 * call that reaches it throws NullReferenceException.
 */
#region Using directives

using System;
using System.Collections;
using System.Windows.Forms;

#endregion

namespace Valdezo.Glib.Axis.Label
{
    /// <summary>
    /// Supports behavior for collection of <see cref="TickMarkItem"/> objects.
    /// </summary>
    public abstract class AxisLabels : IDisposable
    {
        /// <summary>
        /// Add accepts only TickMarkItem, which is what the casts in the indexers and in
        /// ValueCompare rely on.
        /// </summary>
        ArrayList items;

        /// <summary>
        /// Initializes a new instance of the <see cref="AxisLabels"/> class. 
        /// </summary>
        protected AxisLabels()
            : base()
        {
            items = new ArrayList();
        }

        /// <summary>
        /// Releases all resources used.
        /// </summary>
        public void Dispose()
        {
            if (items != null)
            {
                items = null;
            }
        }

        /// <overloads>
        /// Gets a <see cref="TickMarkItem"/>.
        /// </overloads>
        /// <summary>
        /// Gets a <see cref="TickMarkItem"/> at the specified index.
        /// </summary>
        /// <param name="index">The index of the <see cref="TickMarkItem"/> item.</param>
        /// <returns>A <see cref="TickMarkItem"/> item.</returns>
        public TickMarkItem this[int index]
        {
            get
            {
                return (TickMarkItem)items[index];
            }
        }

        /// <summary>
        /// Gets a <see cref="TickMarkItem"/> at the specified name.
        /// </summary>
        /// <param name="name">The name of the <see cref="TickMarkItem"/> item.</param>
        /// <returns>A <see cref="TickMarkItem"/> item.</returns>
        public TickMarkItem this[string name]
        {
            get
            {
                // When IndexOf finds no match it returns -1, and the ArrayList indexer then throws
                // ArgumentOutOfRangeException.
                return (TickMarkItem)items[items.IndexOf(name)];
            }
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Adds a <see cref="TickMarkItem"/> to the collection.
        /// </summary>
        /// <param name="item">A <see cref="TickMarkItem"/>.</param>
        /// <returns>The position in which the added item is placed in the collection.</returns>
        public int Add(TickMarkItem item)
        {
            // ArrayList.Add returns the index where the item landed, which equals the count before
            // the call.
            return items.Add(item);
        }

        /// <summary>
        /// Removes a <see cref="TickMarkItem"/> from the collection.
        /// </summary>
        /// <param name="item"><see cref="TickMarkItem"/> to remove from the collection.</param>
        public void Remove(TickMarkItem item)
        {
            // Removes only the first matching entry; if nothing matches, the list is left
            // unchanged.
            items.Remove(item);
        }

        /// <summary>
        /// Gets the maximum length of item in the collection.
        /// </summary>
        /// <returns>The maximum length of String object in the collection.</returns>
        public abstract string GetMaxString();

        /// <summary>
        /// Sorts the collection by its value (floating point) in ascending order.
        /// </summary>
        public virtual void SortbyValue()
        {
            // ArrayList.Sort is not stable, so labels with equal values may swap places.
            items.Sort(new ValueCompare());
        }

        /// <summary>
        /// Gets the maximum length of item in the collection.
        /// </summary>
        /// <param name="labelFormat">Specifies the tick mark formatting information.</param>
        /// <returns>The maximum length of String object in the collection.</returns>
        public abstract string GetMaxString(LabelFormat labelFormat);

        /// <summary>
        /// Gets the maximum length of item in the collection.
        /// </summary>
        /// <param name="iLabelFormat">An <see cref="ILabelFormat"/> object.</param>
        /// <returns>The maximum length of String object in the collection.</returns>
        public virtual string GetMaxString(ILabelFormat iLabelFormat)
        {
            // Starting from the empty string means an empty collection returns String.Empty.
            string strMax = String.Empty;
            for (int i = 0; i < Count; i++)
            {
                // Only a strictly longer string replaces the current one, so among equally long
                // labels the first one wins; for example, "10", "250", "999" yields "250". A
                // winning item is formatted twice.
                if (this[i].ToString(iLabelFormat).Length > strMax.Length)
                {
                    strMax = this[i].ToString(iLabelFormat);
                }
            }

            return strMax;
        }
    }

    /// <summary>
    /// Orders TickMarkItem objects by their Value read as a double, for SortbyValue.
    /// </summary>
    internal class ValueCompare : IComparer
    {
        /// <summary>
        /// Compares an another.
        /// </summary>
        /// <param name="x">Objects to compare.</param>
        /// <param name="y">Objects to compare.</param>
        /// <returns>0 if equal, -1 if x less then y, 1 if x greater then y.</returns>
        public int Compare(object x, object y)
        {
            if (!(x is TickMarkItem) && !(y is TickMarkItem))
            {
                throw new ArgumentException("The objects to compare must be of type 'TickMarkItem'");
            }
            else
            {
                double lValue = (double)((TickMarkItem)x).Value;
                double rValue = (double)((TickMarkItem)y).Value;

                // Double.CompareTo treats NaN as smaller than any number, so labels whose value is
                // NaN sort first.
                return lValue.CompareTo(rValue);
            }
        }
    }
}
