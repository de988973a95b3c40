/*
 * A list of BackgroundSeriesStyle items that keeps no storage of its own: every read and write
 * goes to the owner's seriesArrayList, so the owner and this collection always see the same items.
 * Each call that changes the list (typed or IList indexer set, Add, AddRange, Insert, RemoveAt,
 * Remove when a match is found, Clear) raises Changed after the change, so subscribers can react.
 * Index checks run before the list is touched and throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections;

namespace Valdezo.Charts.Doughnut
{ 
	[Serializable()]
		public class DoughnutSeriesStyleCollection : IList, ICollection, IEnumerable
	{
		/// <summary>
		/// Every member except the constructor reads through owner, so owner must be set to a
		/// non-null instance before use.
		/// </summary>
		DoughnutProperties owner;

		public DoughnutSeriesStyleCollection(DoughnutProperties owner)
		{
			this.owner = owner;
		}

		internal ArrayList InnerArray{
			get{
				return owner.seriesArrayList;
			}
		}

        public BackgroundSeriesStyle this[int index]{
			get{
				// The valid range is 0 to Count-1: with 3 items, index 3 throws.
				if(index < 0 || index >= this.InnerArray.Count){
					throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				}
                return (BackgroundSeriesStyle)(this.InnerArray[index]);
			}	
			set{
				if(value == null){
					throw new ArgumentNullException("value");
				}
				if(index < 0 || index >= this.InnerArray.Count){
					throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				}
				this.InnerArray[index] = value;
				OnChanged ();
			}
		}

		/// <summary>
		/// A value that is not a BackgroundSeriesStyle fails the cast with InvalidCastException.
		/// Null passes the cast and is then rejected by the typed setter.
		/// </summary>
		object IList.this[int index]{
			get{
				return this[index];
			}
			set{
                this[index] = (BackgroundSeriesStyle)value;
			}
		}

		/// <summary>
		/// Length and Count both report the backing list's count.
		/// </summary>
		public int Length{
			get{
				return this.InnerArray.Count;
			}
		}

		public int Count{
			get{
				return this.InnerArray.Count;
			}
		}
		public bool IsReadOnly{
			get{
				return false;
			}
		}
		bool IList.IsFixedSize{
			get{
				return false;
			}
		}

		bool ICollection.IsSynchronized {
			get{
				return false;
			}
		}

		object ICollection.SyncRoot {
			get{
				return this;
			}
		}

        public void AddRange(BackgroundSeriesStyle[] items)
		{
			this.InnerArray.AddRange(items);
			OnChanged();
		}

		/// <summary>
		/// The object overloads of AddRange and Add store items of any type. The typed getter casts
		/// each item it reads to BackgroundSeriesStyle.
		/// </summary>
		public void AddRange(object[] items)
		{
			this.InnerArray.AddRange(items);
			OnChanged();
		}

		public int Add(BackgroundSeriesStyle item)
		{
            int ret = this.InnerArray.Add(item);
			OnChanged();
			return ret;
		}

		public int Add(object item)
		{
			int ret = this.InnerArray.Add(item);
			OnChanged();
			return ret;
		}
		
		public IEnumerator GetEnumerator()
		{
			return this.InnerArray.GetEnumerator();
		}

		public void RemoveAt(int index)
		{
			if(index <0 || index >= this.InnerArray.Count){
				throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			}
			this.InnerArray.RemoveAt(index);
			OnChanged();
		}

		/// <summary>
		/// Only the first match is removed. An item that is not found is ignored and does not raise
		/// Changed.
		/// </summary>
		public void Remove(object item)
		{
			int index = this.InnerArray.IndexOf(item, 0);
			if(index != -1)
			{
				RemoveAt(index);
			}
		}
		public void Insert(int index, object item)
		{
			if(item == null)
			{
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null"));
			}
			// Index may equal Count here, which appends at the end; the other index checks stop at
			// Count-1.
			if(index <0 || index > this.InnerArray.Count){
				throw new ArgumentOutOfRangeException( "index", index, string.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			}
            
             Valdezo.Utils.Debug.MDebug.Log(" Addd ");
			this.InnerArray.Insert(index, item);
			OnChanged();
		}
		
		/// <summary>
		/// A null item throws here, so Contains(null) throws as well instead of returning false.
		/// </summary>
		public int IndexOf(object item)
		{
			if(item == null)
			{
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null"));
			}
			return this.InnerArray.IndexOf(item,0);
		}
		
		public void Clear()
		{
			this.InnerArray.Clear();
			OnChanged();
		}

		public bool Contains(object item)
		{
			return this.IndexOf(item)!=-1;
		}

		/// <summary>
		/// Copies item by item into dest from position index onward, so dest needs room for Count
		/// elements after that offset.
		/// </summary>
		void ICollection.CopyTo(Array dest, int index)
		{
			for ( int i = 0, count = this.InnerArray.Count; i < count; i++)
				dest.SetValue(this.InnerArray[i], i + index );
		}

		int IList.Add(object item)
		{
			int ret = this.InnerArray.Add(item);
			OnChanged();
			return ret;
		}
		
		/// <summary>
		/// Runs after each mutation; nothing happens when no handler is attached.
		/// </summary>
		private void OnChanged(){
			if(changed!=null){
				changed(this,EventArgs.Empty);
			}
		}
		
		public event EventHandler Changed{
			add{
				changed += value;
			}
			remove{
				changed -= value;
			}
		}
		EventHandler changed;
	}
}
