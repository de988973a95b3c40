/*
 * Stores a growable list of double values in a private ArrayList and exposes it through typed
 * double members and through the untyped IList interface. The explicit IList members check for
 * null, unbox to double and forward to the typed methods, so both routes share the same range
 * checks and storage. Max and Min sort a copy of the list rather than the list itself, so reading
 * them never reorders the stored series. Values come back in insertion order through the indexer
 * and the enumerator.
 */
using System;
using System.Collections ;
using System.Collections.Generic ;
using System.ComponentModel;

namespace Valdezo.Data
{
	/// <summary>
	/// A collection of Serie data values.
	/// </summary>
	public sealed class SeriesData : IList 
	{
		/// <summary>
		/// Backing store for every member; it holds boxed doubles, plus whatever AddRange was
		/// given, in insertion order.
		/// </summary>
		private ArrayList items;

		/// <summary>
		/// Creates a new instance of the SeriesData class.
		/// </summary>
        public SeriesData() 
		{
			items = new ArrayList(); 
		}
		//	I don't want to hide the ArrayList in case
		//	someone wants to write their own collection type.
		internal ArrayList InnerArray
		{
			// Hands out the live list, not a copy, so changes made through it appear in the series
			// at once.
			get { return items ; }
		}
		
		/// <summary>
		/// Add data to the end of the series.
		/// </summary>
		/// <param name="value">Valued to add</param>
		/// <returns>Returns the index of the added value in the SeriesData</returns>
		public int Add(double value)
		{
			// ArrayList.Add boxes the double and returns the new position, which is the Count
			// before the call.
			int i = items.Add(value) ;			
			return (i);
		}

		// This allows users of the grid to add their own ICollection type
		// as data. Useful for things like single or multi column list boxes.
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void AddRange(System.Collections.ICollection c)
		{
			// Items are appended as given with no conversion. Every element must be a boxed
			// double, because the indexer, Max and Min unbox with a direct double cast.
			items.AddRange(c);
		}

		/// <summary>
		/// Remove a value from the SeriesData at the specified index.
		/// </summary>
		/// <param name="index">The index at which to remove the value.</param>
		/// <exception cref="ArgumentOutOfRangeException">If the index is out of bounds.</exception>
		public void RemoveAt(int index)
		{
			// Negative indexes and any index at or past Count are rejected before the list is
			// touched; with 3 values, only 0 to 2 pass.
			if( index < 0 || index >= items.Count )
			{
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ) ;
			}

			items.RemoveAt(index);
		}

		/// <summary>
		/// Remove a value from the SeriesData.
		/// </summary>
		/// <param name="value">The value to remove from the SeriesData.</param>
		public void Remove(double value)
		{
			// The search starts at the beginning and compares with Equals on the boxed value, so
			// only the first equal value is removed; a value that is not present is ignored
			// without error.
			int index = items.IndexOf( value, 0 ) ;

			if( index != -1 )
			{
				RemoveAt( index ) ;
			}
		}

		/// <summary>
		/// Insert a new value at the specific index.
		/// </summary>
		/// <param name="index">The index at which to insert the value.</param>
		/// <param name="value">The value to insert.</param>
		/// <exception cref="ArgumentOutOfRangeException">If the index is out of bounds.</exception>
		public void Insert(int index, double value)
		{
			// Positions 0 to Count are accepted; inserting at Count appends.
			if( index < 0 || index > items.Count )
			{
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ) ;
			}

			// Shifts the value at index, and everything after it, up by one place.
			items.Insert(index, value) ;
		}

		/// <summary>
        /// Find teh index of the specified value.
		/// </summary>
        /// <param name="value">The value to find the index for.</param>
		/// <returns>Returns the index of the value in the SeriesData.</returns>
        public int IndexOf(double value)
        {
            // Returns -1 when the value is absent. Matching uses the boxed double's Equals, so a
            // boxed int of the same number added through AddRange does not match.
            return items.IndexOf(value, 0) ;
        }
		
		/// <summary>
		/// Remove all values from the SeriesData.
		/// Clears the SeriesData of all values.
		/// </summary>
		public void Clear()
		{
			items.Clear() ;
		}

		/// <summary>
		/// Test if the  SeriesData contains a specific value.
		/// </summary>
		/// <param name="value">The value to find within the SeriesData.</param>
		/// <returns>Returns true if the value is found, otherwise false.</returns>
		public bool Contains( double value )
		{
			// True whenever IndexOf finds a match, so the same equality rule applies.
			return( this.IndexOf(value) == -1 ? false : true ) ;
		}

		/// <summary>
		/// The explicit ICollection copy writes each item into dest from position index onward, one
		/// SetValue at a time, so dest needs room for Count items after index.
		/// </summary>
		void System.Collections.ICollection.CopyTo(Array dest, int index)
		{
			int count = items.Count;

			for(int i=0; i < count; i++)
			{
				dest.SetValue(items[i], (i + index)) ;
			}
		}

        /// <summary>
        /// Returns the maximum data value 
        /// </summary>
        public double Max
        {
            get
            {
                // An empty series reports 0.0 rather than throwing.
                if (Count == 0)
                {
                    return 0.0;
                }
                else
                {
                    ArrayList sorted;
                    // Sorts a shallow copy so the stored order stays untouched, and the largest
                    // value ends up last: 3, 1, 2 sorts to 1, 2, 3, so Max returns 3.
                    sorted = (ArrayList)items.Clone();
                    sorted.Sort();
                    double max;
                    max = (double)sorted[Count - 1];
                    sorted = null;
                    return max;
                }
            }
        }

        /// <summary>
        /// Returns the Minimum data value 
        /// </summary>
        public double Min
        {
            get
            {
                // An empty series reports 0.0 here as well.
                if (Count == 0)
                {
                    return 0.0;
                }
                else
                {
                    ArrayList sorted;
                    // Uses the same copy-and-sort approach as Max but takes the first element; for
                    // 3, 1, 2, Min returns 1.
                    sorted = (ArrayList)items.Clone();
                    sorted.Sort();
                    double min;
                    min = (double)sorted[0];
                    sorted = null;
                    return min;
                }
            }
        }
		/// <summary>
		/// Returns the double value at the specified index.
		/// </summary>
        public double this[int index]
        {
            get
            {
                // Typed access is read-only; an out-of-range index throws before the unboxing
                // cast.
                if (index < 0 || index >= items.Count)
                {
                    throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
                }
                return (double)items[index];
            }

        }

        Object IList.this[int index]
        {
            // Goes through the typed indexer so the range check applies, then boxes the result
            // again.
            get { return (double)this[index]; }
            // The setter unboxes value as a double, so anything other than a boxed double throws;
            // the index is checked only by ArrayList itself.
            set { items[index] = (double)value; }
        }

        /// <summary>
        /// Returns an IEnumerator for this SeriesData
        /// </summary>
        /// <returns>Returns an IEnumerator for this SeriesData</returns>
        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        /// <summary>
        /// 
        /// Returns the number of items in this SeriesData.
        /// 
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// 
        /// Used to copy the items into another array.
        /// 
        /// </summary>
        public void CopyTo(System.Array array, int index)
        {
            items.CopyTo(array, index);
        }

        /// <summary>
        /// 
        /// Indicates whether access to this SeriesData is synchronized (thread-safe).
        /// 
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <summary>
        /// 
        /// Returns a value that can be used to synchronize access to this SeriesData.
        /// 
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object SyncRoot
        {
            // Returns the series itself, so callers that lock on SyncRoot lock this object.
            // IsSynchronized is false because no member takes a lock.
            get { return this; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool IList.IsReadOnly
        {
            get { return false; }
        }

        int IList.Add(object item)
        {
            // Null is refused explicitly before the unboxing cast.
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            // A non-null object that is not a boxed double fails the cast with
            // InvalidCastException.
            return Add((double)item);
        }

        void IList.Clear()
        {
            Clear();
        }

        bool IList.Contains(object item)
        {
            return (item is double) && Contains((double)item);
        }

        int IList.IndexOf(object item)
        {
            // The same null refusal is repeated in IndexOf, Insert and Remove before each cast.
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            return IndexOf((double)item);
        }

        void IList.Insert(int index, object item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            Insert(index, (double)item);
        }

        void IList.Remove(object item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException("item");
            }

            Remove((double)item);
        }

        void IList.RemoveAt(int index)
        {
            RemoveAt(index);
        }
	}
}
