/*
 * Exposes the owning PieProperties' series-style list as an IList of BackgroundSeriesStyle items,
 * so designers and code can edit per-series fills in place. It stores nothing itself: every member
 * reads and writes the owner's seriesArrayList through InnerArray, so two collections built over
 * the same owner see the same items. Members that add, replace, remove or insert raise Changed
 * after the list has changed. Readers and Clear leave Changed unraised.
 */
using System ;
using System.Collections ;
using System.Drawing.Design ;
using System.Web.UI ;

namespace Valdezo.Charts.Pie
{
	[Serializable]
	public class PieSeriesStyleCollection : IList
	{
		/// <summary>
		/// The owner supplies the backing list, and the collection keeps no items of its own.
		/// </summary>
		private PieProperties owner ;

		public PieSeriesStyleCollection(PieProperties owner)
		{
			this.owner = owner ;
		}
		/// <summary>
		/// Every member goes through this property, so edits land directly in
		/// owner.seriesArrayList.
		/// </summary>
		internal ArrayList InnerArray
		{
			get
			{
				return owner.seriesArrayList ;
			}
		}		/// <summary>
		/// event for change notification
		/// </summary>		
		public event EventHandler Changed;
    
		/// <summary>
		/// set/replaces the Range in the collection
		/// </summary>
		public BackgroundSeriesStyle this[int index]
		{
			// Indices outside 0..Count-1 throw before the cast. A stored item that is not a
			// BackgroundSeriesStyle makes the cast throw InvalidCastException.
			get
			{
				if( index < 0 || index >= InnerArray.Count ) 
					throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) );

				return (BackgroundSeriesStyle)InnerArray[index];
			}
			// Null is refused before the range check. A valid replacement raises Changed once.
			set
			{
				if( value == null ) throw new ArgumentNullException( "value" );

				if( index < 0 || index >= InnerArray.Count ) 
					throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) );
		    
				InnerArray[ index ] = value;
				OnChanged();
			}
		}
		/// <summary>
		/// Non-generic access routes through the typed indexer, so the same null and range checks
		/// apply. The setter casts first, so an item of the wrong type throws InvalidCastException.
		/// </summary>
		object IList.this[ int index ]
		{
			get
			{
				return this[ index ];
			}
			set
			{
				this[ index ] = (BackgroundSeriesStyle)value;
			}
		}
        
		/// <summary>
		/// returns the number of elements in the collection
		/// </summary>
		public int Length
		{
			get
			{
				return InnerArray.Count;
			}
		}
		public int Count
		{
			get
			{
				return InnerArray.Count;
			}
		}

		public bool IsReadOnly
		{
			get
			{
				return false;
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return false;
			}
		}

		object ICollection.SyncRoot
		{
			get
			{
				return this;
			}
		}
		public int Add( BackgroundSeriesStyle item )
		{
			int index = InnerArray.Add( item );
			OnChanged();
			return index;

		}
		/// <summary>
		/// Accepts any object without a type check. A later read through the typed indexer casts
		/// it.
		/// </summary>
		public int Add( object item )
		{
			int index = InnerArray.Add( item );
			OnChanged();
			return index;

		}
 
		public void AddRange( BackgroundSeriesStyle[] items )
		{
			InnerArray.AddRange( items );
			OnChanged();
		}
		/// <summary>
		/// One Changed is raised for the whole batch, not one per item.
		/// </summary>
		public void AddRange( object[] items )
		{
			InnerArray.AddRange( items );
			OnChanged();
		}
		public IEnumerator GetEnumerator()
		{
			return InnerArray.GetEnumerator();

		}

		public void RemoveAt( int index )
		{
			if( index < 0 || index >= InnerArray.Count ) 
				throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) );

			InnerArray.RemoveAt( index );
			OnChanged();
		}

		/// <summary>
		/// Removes only the first item that ArrayList matches by Equals. An item that is not
		/// present is ignored and raises nothing.
		/// </summary>
		public void Remove( object item )
		{	
			int index = InnerArray.IndexOf( item, 0 );
			if( index != -1 )
			{
				RemoveAt( index );
			}

		}

		/// <summary>
		/// The index must be a position 0..Count; inserting at Count appends, as Add
		/// does.
		/// </summary>
		public void Insert( int index, object item )
		{
			if( item == null )
			{
				throw new ArgumentNullException( string.Format( "Invalid Argument {0}: {1}", "value", "null" ) );
			}
			if( index < 0 || index > InnerArray.Count ) 
			{
				throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) );
			}
			Valdezo.Utils.Debug.MDebug.Log( " Addd " );
			InnerArray.Insert( index, item );
			OnChanged();

		}

		/// <summary>
		/// Null throws here, so Contains(null) throws rather than returning false.
		/// </summary>
		public int IndexOf( object item )
		{	
			if( item == null )
			{
				throw new ArgumentNullException( string.Format( "Invalid Argument {0}: {1}", "value", "null" ) );
			}
			return InnerArray.IndexOf( item, 0 );
		}

		public void Clear()
		{
			InnerArray.Clear();
			OnChanged();
		}

		public bool Contains( object item )
		{
			return ( IndexOf( item ) != -1 );
		}

		/// <summary>
		/// Copies in list order starting at dest[index]. The destination needs room for Count
		/// elements from index on, or SetValue throws.
		/// </summary>
		void ICollection.CopyTo( Array dest, int index )
		{
			for( int i = 0, count = InnerArray.Count; i < count; i++ )
			{
				dest.SetValue( InnerArray[ i ], i + index);
			}
		}

		/// <summary>
		/// Behaves the same as the public Add(object); IList callers reach it through this explicit
		/// member.
		/// </summary>
		int IList.Add( object item )
		{
			int index = InnerArray.Add( item );
			OnChanged();
			return index;
		}
		/// <summary>
		/// Raises only when at least one handler is attached.
		/// </summary>
		private void OnChanged()
		{
			if( Changed != null )
				Changed( this, EventArgs.Empty );
		}

	}
}
