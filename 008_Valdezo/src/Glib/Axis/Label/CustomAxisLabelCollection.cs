/*
 * Keeps CustomAxisLabelItem objects in an ArrayList and implements IList for designer and
 * serializer use. Add, AddRange and Insert subscribe to the items' ValueChanged events, the
 * removals unsubscribe, and each item change is relayed as InnerStyleChanged, which
 * CustomAxisLabelStyle forwards as its own change.
 * The typed members serve code directly, while the explicit IList members check for null and type
 * before delegating.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;

namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// 
	/// </summary>
	public class CustomAxisLabelCollection : IList, ICollection, IEnumerable
	{
		private ArrayList items = null;		
		/// <summary>
		/// Holds the handlers for InnerStyleChanged, which is internal and uses the same
		/// compare-and-swap subscription as the style class.
		/// </summary>
		private EventHandler innerStyleChangedHandlers = null;
		internal event EventHandler InnerStyleChanged
		{
			add
			{
				EventHandler evEvent;
				EventHandler prev;

				evEvent = innerStyleChangedHandlers;
				do
				{
					prev = evEvent;
					EventHandler next = (EventHandler) Delegate.Combine( prev, value );
					evEvent = Interlocked.CompareExchange(ref innerStyleChangedHandlers, next, prev);

				}while ( (object)evEvent != (object)prev );
			}
			remove
			{
				EventHandler evEvent;
				EventHandler prev;

				evEvent = innerStyleChangedHandlers;
				do
				{
					prev = evEvent;
					EventHandler next = (EventHandler) Delegate.Remove( prev, value );
					evEvent = Interlocked.CompareExchange(ref innerStyleChangedHandlers, next, prev);

				}while ( (object)evEvent != (object)prev );
			}			
		}		
	

		public CustomAxisLabelCollection ()
		{
			items = new ArrayList();
		}

		public void Dispose()
		{
			if( items != null )
				items = null;
		}

		public CustomAxisLabelItem this[int index]
		{
			get
			{
				// Valid indexes run from 0 to Count-1; the typed indexer is read-only, so
				// replacing an item goes only through the IList indexer.
				if( index < 0 || index >= items.Count)
					throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				return (CustomAxisLabelItem)items[index];
			}
		}

		#region IList Members
		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{ 
				items[index] = (CustomAxisLabelItem)value;
			}
		}
		
		public int Add(CustomAxisLabelItem item )
		{ 
			// After the append, the new item sits at Count-1, which is where OnAdd finds it to
			// subscribe.
			int index = items.Add(item);
			OnAdd();
			return index;
		}

		public int Add(object item)
		{
			// OnAdd reaches the new element through the typed indexer, which casts it to
			// CustomAxisLabelItem.
			int index = items.Add(item);
			OnAdd();
			return index;
		}


		public void AddRange( CustomAxisLabelItem[] items )
		{			
			this.items.AddRange(items);
			OnAddRange();
		}

		public void AddRange( object[] items )
		{
			this.items.AddRange(items);
			OnAddRange();
		}


		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		public void RemoveAt(int index)
		{
			if( index < 0 || index >= items.Count)
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

			this[index].ValueChanged -=new EventHandler(OnItemChanged);
			items.RemoveAt(index);
		}

		public void Remove( object item )
		{
			// Removing an item that isn't in the list does nothing; otherwise the bounds-checked
			// RemoveAt does the work.
			int index = items.IndexOf( item );
			if( index!=-1 )
				RemoveAt( index );
		}

		public void Insert( int index, object item )
		{
			if( item == null )
				throw new ArgumentNullException( String.Format("Invalid Argument {0}: {1}","value","null"));

			// Accepted positions are 0 to Count; for example, with 3 items, index 3 appends.
			if( index < 0 || index > items.Count)
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

			items.Insert( index, item );
			this[index].ValueChanged +=new EventHandler(OnItemChanged);
		}

		public int IndexOf( object item )
		{
			if( item == null )
				throw new ArgumentNullException( String.Format("Invalid Argument {0}: {1}","value","null"));
			return items.IndexOf( item, 0);
		}

		public void Clear()
		{
			for( int i = 0; i < items.Count; i++ )
				this[i].ValueChanged -=new EventHandler(OnItemChanged);
			items.Clear();
		}

		public bool Contains( object item )
		{
			// Contains is built on IndexOf, so it throws ArgumentNullException for null just as
			// IndexOf does.
			return ( IndexOf( item ) == -1 )?false:true;
		}

		void ICollection.CopyTo(Array dest, int index)
		{
			// Copies element by element into dest starting at index, so dest needs room for Count
			// elements from that position.
			int arrayCount = items.Count;
			for( int i =0;i<arrayCount; i++)
				dest.SetValue(items[i], i+index);
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public int Count
		{
			get{ return items.Count;}
		}

		public void CopyTo(Array array, int index)
		{
			items.CopyTo( array, index);
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
			public bool IsSynchronized
		{
			// The list itself takes no locks; SyncRoot returns the collection for callers that
			// lock outside it.
			get{ return false; }
		}

		[
			Browsable(false),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
			public object SyncRoot
		{
			get{return this;}
		}

		bool IList.IsFixedSize
		{
			get{return false;}
		}

		bool IList.IsReadOnly
		{
			get{return false;}
		}

		 int IList.Add(object item)
		{
			// Checks for null and type first, so this route stores only label items, and it raises
			// InnerStyleChanged after the add.
			if( item == null )
				throw new ArgumentNullException("item");

			if(!(item is CustomAxisLabelItem) )
				throw new ArgumentException("item must be a Custom Axis Label");
			
			int index = Add( (CustomAxisLabelItem)item );
			OnStyleChanged( EventArgs.Empty );
			return index;
		}

		void IList.Clear()
		{
			Clear();
		}

		bool IList.Contains( object item )
		{
			// A value that isn't a label item, including null, is not contained.
			return (item is CustomAxisLabelItem) && Contains (item as CustomAxisLabelItem );
		}

		int IList.IndexOf( object item )
		{
			if( item == null)
				throw new ArgumentNullException("item");

			if( !(item is CustomAxisLabelItem ))
				throw new ArgumentException("item must be a CustomAxisLabelItem");
			return IndexOf( (CustomAxisLabelItem)item);

		}

		void IList.Insert( int index, object item)
		{
			if( item == null)
				throw new ArgumentNullException("item");

			if( !(item is CustomAxisLabelItem ))
				throw new ArgumentException("item must be a CustomAxisLabelItem");
			Insert( index, (CustomAxisLabelItem)item);
		}

		void IList.Remove( object item )
		{
			if( item == null )
				throw new ArgumentNullException("item");

			if( !(item is CustomAxisLabelItem) )
				throw new ArgumentException("item must be a CustomAxisLabelItem");
			Remove((CustomAxisLabelItem)item);
		}

		void IList.RemoveAt( int index )
		{
			RemoveAt(index);
		}

		#endregion

		/// <summary>
		/// Attaches OnItemChanged to every element currently held; for example, after adding 2
		/// items to a list of 3, it walks all 5.
		/// </summary>
		private void OnAddRange()
		{
			int count = this.Count;
			for(int i= 0 ;i < count ;i ++ )
			{
				this[i].ValueChanged -=new EventHandler(OnItemChanged);
				this[i].ValueChanged +=new EventHandler(OnItemChanged);
			}
		}

		private void OnAdd()
		{
			this[Count-1].ValueChanged +=new EventHandler(OnItemChanged);
		}

		private void OnItemChanged( object sender, EventArgs e)
		{
			OnStyleChanged(e);
		}

		private void OnStyleChanged(EventArgs e)
		{
			// The collection is the sender, and the item's own EventArgs is replaced by
			// EventArgs.Empty.
			if( innerStyleChangedHandlers != null )
				innerStyleChangedHandlers( this, EventArgs.Empty);
		}
	}
}
