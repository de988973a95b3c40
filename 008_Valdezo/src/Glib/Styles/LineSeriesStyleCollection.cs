/*
 * Presents the owning LineProperties' seriesArrayList as a list of LineSeriesStyle objects. The
 * collection stores nothing itself, so every read and write goes straight to the owner's list, and
 * every collection over the same owner sees the same items. Most changes raise the Changed event
 * through OnChanged. Styles added through the IList.Add route also forward their own ValueChanged
 * into Changed. Subscribers to Changed are combined into changedHandlers with lock-free compare-and-swap loops.
 */
using System;
using System.Drawing.Drawing2D ;
using System.Collections ;

namespace Valdezo.Glib.Styles
{
	/// <summary>
	/// LineSeriesStyle collection class. Contains a collection of LineSeriesStyles.
	/// </summary>
	public class LineSeriesStyleCollection:IList, ICollection, IEnumerable
    {
		/// <summary>
		/// The owner whose seriesArrayList serves as the storage; it must not be null, because
		/// every member reads through it.
		/// </summary>
		private Valdezo.Charts.Line.LineProperties owner;

		/// <summary>
		/// The delegate list behind the Changed event; it is null while nobody is subscribed.
		/// </summary>
		private System.EventHandler changedHandlers;

		internal ArrayList InnerArray
		{
			get{ return this.owner.seriesArrayList ; }
		}

		/// <summary>
		/// Index operator for the LineSeriesStyleCollection.
		/// </summary>
		public LineSeriesStyle this[int index] 
		{ 
			get 
			{ 
				// Valid indexes run from 0 to Count-1; with 3 styles, index 3 throws.
				if( index < 0 || index >= InnerArray.Count )
				{
					throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ) ;
				}
				return (LineSeriesStyle)InnerArray[index]; 
			} 
			
			set 
			{ 
				// Null is refused before the range check, and a successful replacement raises
				// Changed.
				if ( value == null )
				{
					throw new ArgumentNullException("value");
				}
				if( index < 0 || index >= InnerArray.Count )
				{
					throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ) ;
				}
				InnerArray[index] = value; OnChanged() ; 
			}
		}

		/// <summary>
		/// Untyped access casts to LineSeriesStyle, so a setter value of any other type throws
		/// InvalidCastException.
		/// </summary>
		object IList.this[int index] { get { return this[index]; } set { this[index] = (LineSeriesStyle) value; } }
		/// <summary>
		/// Returns the number of LineSeriesStyle objects in the collection.
		/// </summary>
		public int Length { get { return InnerArray.Count; } }

		/// <summary> 
		/// Class constructor specifying the LineProperties that contains this collection.
		/// </summary>
		/// <param name="owner" type="Valdezo.Charts.Line.LineProperties">
		/// The LineProperties that the LineSeriesStyleCollection belongs to. 
		/// </param>
		public LineSeriesStyleCollection( Valdezo.Charts.Line.LineProperties owner ) 
		{
			this.owner = owner ;
		}

		/// <summary>
		/// Adds an array of LineSeriesStyle objects to the collection.
		/// </summary>
		/// <param name="items" type="Valdezo.Glib.Styles.LineSeriesStyle[]">
		/// An array of LineSeriesStyle objects to add.
		/// </param>
		public void AddRange(LineSeriesStyle[] items)
		{
			InnerArray.AddRange(items); OnChanged() ;
		}

		/// <summary>
		/// Adds an array of objects of type LineSeriesStyle.
		/// </summary>
		/// <param name="items">
		/// An array of objects of type LineSeriesStyle to add.
		/// </param>
		public void AddRange(Object[] items)
		{
			// The objects are added without any type check, and Changed is raised once for the
			// whole batch.
			InnerArray.AddRange(items); OnChanged() ;
		}

		/// <summary>
		/// Adds a LineSeriesStyle to the collection.
		/// </summary>
		/// <param name="item" type="Valdezo.Glib.Styles.LineSeriesStyle">
		/// The LineSeriesStyle to add to the collection.
		/// </param>
		/// <returns>
		/// Returns the index of the newly added LineSeriesStyle.
		/// </returns>
		public int Add(LineSeriesStyle item) 
		{
			int i = InnerArray.Add(item) ; OnChanged() ;
			return i;
		}
		
		/// <summary>
		/// Adds an object as a LineSeriesStyle to the collection.
		/// </summary>
		/// <param name="item">The object that will be added as a LineSeriesStyle.</param>
		/// <returns>Returns the index of the newly added object.</returns>
		public int Add(Object item) 
		{
			// Any object is accepted with no type check; the typed indexer casts it only when it
			// is read.
			int i = InnerArray.Add(item) ; OnChanged() ;
			return i;
		}
		
		/// <summary>
		/// Returns an enumerator to use to iterate over the collection.
		/// </summary>
		/// <returns>Returns an enumerator to use to iterate over the collection.</returns>
		public IEnumerator GetEnumerator()
		{
			return InnerArray.GetEnumerator() ;
		}
		
		/// <summary>
		/// Removes the specified LineSeriesStyle from the collection. Specified by its index.
		/// </summary>
		/// <param name="index">
		/// The index of the LineSeriesStyle to remove from the collection.
		/// </param>
		public void RemoveAt(int index)
		{
			if( index < 0 || index >= InnerArray.Count )
			{
				throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ) ;
			}
			InnerArray.RemoveAt(index); OnChanged() ;
		}
		
		/// <summary>
		/// Removes the specified LineSeriesStyle from the collection.
		/// </summary>
		/// <param name="item">
		/// The LineSeriesStyle to remove from the collection.
		/// </param>
		public void Remove( Object item )
		{
			// Only the first occurrence is removed, through RemoveAt so that Changed is raised; an
			// absent item is ignored.
			int index = InnerArray.IndexOf( item, 0 ) ;

			if( index != -1 )
			{
				RemoveAt( index ) ;
			}
		}

		/// <summary>
		/// Inserts a Serie at the specified index of the collection.
		/// </summary>
		/// <param name="index">
		/// The index in the collection to place the Serie.
		/// </param>
		/// <param name="item">
		/// The LineSeriesStyle to place in the collection.
		/// </param>
		public void Insert(int index, Object item)
		{
			if( item == null)
			{ 
				// Null is refused; inserting at Count appends.
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null") ); 
			}
			
			if( index < 0 || index > InnerArray.Count )
			{
				throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ) ;
			}

			Valdezo.Utils.Debug.MDebug.Log( " Addd ");
			InnerArray.Insert(index, item) ; OnChanged() ;
		}
		
		/// <summary>
		/// Returns the index of the LineSeriesStyle in the collection specified.
		/// </summary>
		/// <param name="item">
		/// The LineSeriesStyle to find its index.
		/// </param>
		/// <returns>
		/// The index of the LineSeriesStyle to find. -1 return if not found.
		/// </returns>
		public int IndexOf( Object item )
		{
			if( item == null )
			{
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null") ); 
			}

			// Returns -1 when the item is absent. Because null throws here, Contains(null) throws
			// as well.
			return InnerArray.IndexOf( item, 0 ) ;
		}
		
		/// <summary>
		/// Removes all items in the collection (Clears the collection).
		/// </summary>
		public void Clear()
		{
			InnerArray.Clear() ; OnChanged() ;
		}
		
		/// <summary>
		/// Returns true if the specified LineSeriesStyle is in the collection.
		/// </summary>
		/// <param name="item">
		/// The LineSeriesStyle to find.
		/// </param>
		/// <returns>
		/// True if LineSeriesStyle is found in the collection, otherwise false.
		/// </returns>
		public bool Contains( Object item )
		{
			return(IndexOf(item) == -1 ? false: true);
		}

 
		void ICollection.CopyTo(Array dest, int index)
		{
			int count = InnerArray.Count;

			for(int i=0; i < count; i++)
			{
				// Copies items into dest from position index onward; dest needs room for Count
				// items.
				dest.SetValue(InnerArray[i], (i + index)) ;
			}
		}
 
		int IList.Add(Object item)
		{
			// Only this route hooks the new style's ValueChanged, so later edits to that style's
			// own values also raise Changed.
			int i = InnerArray.Add(item) ; OnChanged() ;
            this[i ].ValueChanged+=new System.EventHandler(ItemStyleChanged);
			return i;

		}

        private void ItemStyleChanged(object sender, System.EventArgs e)
        {
           OnChanged();
        }

		#region OnChanged
		private void OnChanged()
		{
			// Sends the collection itself as the sender, with empty arguments.
			if( changedHandlers != null )
			{
				changedHandlers( this , EventArgs.Empty) ;
			}
		}

        #endregion
 
		/// <summary>
		/// Retrieves the number of LineSeriesStyle objects in the collection.
		/// </summary>
		public int Count { get { return InnerArray.Count; } }
		/// <summary>
		/// Returns true if the collection is read-only. False if not.
		/// </summary>
		public bool IsReadOnly { get { return false; } }
		bool IList.IsFixedSize { get { return false; } }
		bool ICollection.IsSynchronized { get { return false; } }
		object ICollection.SyncRoot { get { return this; } }

		/// <summary>
		/// This event is fired when the collection is changed.
		/// </summary>
		public event System.EventHandler Changed
        { 
			add 
			{
				// Lock-free subscribe: the handler is combined with the delegate last read, and
				// the result is installed only if changedHandlers still holds that delegate. If another thread
				// changed changedHandlers in the meantime, CompareExchange returns the newer value and the loop
				// retries with it.
				System.EventHandler prevHandler;
				System.EventHandler tmpHandler = changedHandlers;
				do 
				{
					prevHandler = tmpHandler;
					System.EventHandler newHandler = (System.EventHandler)System.Delegate.Combine(prevHandler, value);
					tmpHandler = System.Threading.Interlocked.CompareExchange(ref changedHandlers, newHandler ,prevHandler);
				}while(tmpHandler != prevHandler);
			}

			remove 
			{
				// Uses the same compare-and-swap retry as add, with Delegate.Remove; removing a
				// handler that is not subscribed leaves changedHandlers unchanged.
				System.EventHandler prevHandler;
				System.EventHandler tmpHandler = changedHandlers;
				do 
				{
					prevHandler = tmpHandler;
					System.EventHandler newHandler = (System.EventHandler)System.Delegate.Remove(prevHandler, value);
					tmpHandler = System.Threading.Interlocked.CompareExchange(ref changedHandlers, newHandler ,prevHandler);
				}while(tmpHandler != prevHandler);
			}
		}
 	}
}
