/*
 * Presents the owning BarProperties' series list as a non-generic IList of BackgroundSeriesStyle
 * items, and keeps no storage of its own. Every change made through the collection (indexer set,
 * Add, AddRange, Insert, RemoveAt, Remove of a found item, Clear) raises Changed once the list has
 * been updated. Add, AddRange and Insert also attach the item's ValueChanged to the delegate that
 * backs Changed, and copy the owner's WebMode onto the item. Items attached that way reach only
 * the Changed subscribers present when they were added, because the delegate is attached as it
 * stands at that moment.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Design;
using System.Drawing.Imaging;
using Valdezo.Charts.Bar;
using Valdezo.Elements.Frame;
using Valdezo.Glib.Styles;
using Valdezo.Glib.Design;
using Valdezo.Glib.Design.UIEditors;
using Valdezo.Utils.Serialization;
namespace Valdezo.Charts.Bar
{
	#region class Style
	[Serializable()]
	public class BarSeriesStyleCollection : System.Collections.IList 
	{
		#region Constructor
		public BarSeriesStyleCollection(BarProperties owner)
		{
			this.owner = owner;
		}
		#endregion

		#region Events
		/// <summary>
		/// Each accessor reads the current delegate, builds the combined or reduced one, and stores
		/// it only if the field still holds what was read. Otherwise it retries, so two threads
		/// subscribing at once cannot overwrite each other.
		/// </summary>
		public event System.EventHandler Changed
		{
			add
			{
				System.EventHandler handler;
				System.EventHandler comparand;
				do 
				{
					comparand = el;
					handler = ( System.EventHandler)(System.Delegate.Combine(comparand,value));
				}
				while(! ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref el,handler,comparand),comparand));
			}
			remove
			{
				System.EventHandler handler;
				System.EventHandler comparand;
				do 
				{
					comparand = el;
					handler = (System.EventHandler)(System.Delegate.Remove(comparand,value));
				}
				while(! ReferenceEquals(System.Threading.Interlocked.CompareExchange(ref el,handler,comparand),comparand));
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Edits made straight to this list skip the Changed event and the ValueChanged and WebMode
		/// setup.
		/// </summary>
		internal System.Collections.ArrayList InnerArray
		{
			get 
			{ 	return owner.seriesArrayList;	}
		}
		#endregion
		#region Indexer
		/// <summary>
		/// Valid indexes run from 0 to Count - 1. A replaced item is stored and Changed is raised,
		/// but its ValueChanged is not attached and WebMode is not copied.
		/// </summary>
		public BackgroundSeriesStyle this [int index]
		{
			get 
			{ 
				if (!(index >=0 && index < InnerArray.Count ))
					throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ); 
				return (BackgroundSeriesStyle)InnerArray[index]; 
			}
			set 
			{  
				if( value == null )
					throw new ArgumentNullException("value");
				if (!(index >=0 && index < InnerArray.Count ))
					throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ); 
				InnerArray[ index ] = value;
				OnChanged();
			}
		}

		/// <summary>
		/// The setter casts, so a value that is not a BackgroundSeriesStyle throws
		/// InvalidCastException.
		/// </summary>
		object System.Collections.IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (BackgroundSeriesStyle)value; }
		}
		#endregion
		#region Methods publics
		/// <summary>
		/// Same value as Count, read from the owner's list.
		/// </summary>
		public int Length
		{
			get{ return InnerArray.Count; }
		}
		
		public int Count
		{
			get { return InnerArray.Count; }
		}
		
		public bool IsReadOnly {get{ return false; }}
		bool System.Collections.IList.IsFixedSize { get{ return false; }}
		bool System.Collections.ICollection.IsSynchronized	{ get{ return false; }}
		/// <summary>
		/// The collection itself is the lock object.
		/// </summary>
		object System.Collections.ICollection.SyncRoot { get{ return this; } }

		/// <summary>
		/// ArrayList.Add appends, so OnAdd can find the new item at Count - 1. The returned index
		/// is that position.
		/// </summary>
		public int Add(BackgroundSeriesStyle item)
		{
			int index = InnerArray.Add(item);
			OnAdd();
			OnChanged();
			return index;
		}
		/// <summary>
		/// The item is stored before OnAdd casts it. A non-style object therefore throws from OnAdd
		/// while it is already in the list, and Changed is not raised.
		/// </summary>
		public int Add(object item)
		{
			int index = InnerArray.Add(item);
			OnAdd();
			OnChanged();
			return index;
		}
		/// <summary>
		/// start marks where the new items begin. For example, with 2 items and 3 added, start is 2
		/// and OnAddRange sets up indexes 2, 3 and 4.
		/// </summary>
		public void AddRange(BackgroundSeriesStyle[] items) 
		{
			int start = InnerArray.Count;
			InnerArray.AddRange(items);
			OnAddRange(start);
			OnChanged();
		}
		public void AddRange(object[] items) 
		{
			int start = InnerArray.Count;
			InnerArray.AddRange(items);
			OnAddRange(start);
			OnChanged();
		}
		public System.Collections.IEnumerator GetEnumerator()
		{
			return InnerArray.GetEnumerator();
		}

		public void RemoveAt(int index)
		{
			if (!(index >=0 && index < InnerArray.Count ))
				throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ); 
			InnerArray.RemoveAt(index);
			OnChanged();
		}

		/// <summary>
		/// Removes only the first item that Equals the argument, searching from index 0. Nothing
		/// happens and no event fires when no item matches.
		/// </summary>
		public void Remove(object item)
		{
			int index = InnerArray.IndexOf(item,0);
			if(index != -1)
				RemoveAt(index);
		}

		/// <summary>
		/// Unlike the indexer, index may equal Count, which appends. The item is then set up at the
		/// position it was inserted into.
		/// </summary>
		public void Insert(int index,object item)
		{
			if(item == null)
				throw new ArgumentNullException( string.Format("Invalid Argument {0}: {1}","value" , "null" ));
			if (!(index >=0 && index <= InnerArray.Count ))
				throw new ArgumentOutOfRangeException("index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()) ); 
							Valdezo.Utils.Debug.MDebug.Log(" Addd "); 
			InnerArray.Insert(index,item);
			this[index].ValueChanged += el;
			((ISupportWebMode)this[index]).WebMode = owner.WebMode;
			OnChanged();
		}
		/// <summary>
		/// Throws for null, so Contains(null) throws as well.
		/// </summary>
		public int IndexOf(object item)
		{
			if(item == null)
				throw new ArgumentNullException( string.Format("Invalid Argument {0}: {1}","value" , "null" ));
			return InnerArray.IndexOf(item,0);
		}
		public void Clear()
		{
			InnerArray.Clear();
			OnChanged();
		}
		public bool Contains(object item)
		{
			return !(IndexOf(item) == -1);
		}
		/// <summary>
		/// Writes the items into dest from dest[index] onwards without checking the length first. A
		/// destination that is too short throws from Array.SetValue.
		/// </summary>
		void System.Collections.ICollection.CopyTo(System.Array dest, int index)
		{
			for(int i = 0, j = InnerArray.Count ; i < j ; i ++)
				dest.SetValue( InnerArray[i] ,i + index);
		}		
		int System.Collections.IList.Add(object item)
		{
			int index = InnerArray.Add(item);
			OnAdd();
			OnChanged();
			return index;
		}

		#endregion
		#region private Methods
		/// <summary>
		/// Relies on the new item being last in the list.
		/// </summary>
		private void OnAdd()
		{
			this[Count-1].ValueChanged += el;
			((ISupportWebMode)this[Count-1]).WebMode = owner.WebMode;
		}
		/// <summary>
		/// Sets up every item from start to the end of the list.
		/// </summary>
		private void OnAddRange(int start)
		{
			for(int i = start,j = Count ; i < j ; i ++)
			{
				this[i].ValueChanged += el;
				((ISupportWebMode)this[i]).WebMode = owner.WebMode;
			}
		}

		/// <summary>
		/// The collection itself is passed as the sender, with empty arguments.
		/// </summary>
		private void OnChanged()
		{
			if(el != null) el.Invoke(this,EventArgs.Empty);
		}
        #endregion
        #region privates
        /// <summary>
        /// Supplies both the backing list and the WebMode given to new items.
        /// </summary>
        private BarProperties owner;
        /// <summary>
        /// Backs Changed and is also attached to each item's ValueChanged, so edits to an item
        /// reach the handlers that were subscribed when it was added.
        /// </summary>
        private System.EventHandler el;
        #endregion
    }
	#endregion

}
