/*
 * A list of area-series styles that stores nothing itself: every member reads and writes the
 * owner's seriesArrayList, so the owner and this list always hold the same items. Mutating members
 * raise Changed after the list is updated. Add, AddRange and Insert also hook each style's ValueChanged to
 * the current Changed handlers and copy the owner's WebMode onto it. The handlers are captured
 * when the hook is made, so a subscriber must attach to Changed before items are added to hear
 * their edits.
 */
using System;
using System.Collections;

using Valdezo.Glib.Design;

namespace Valdezo.Charts.Area
{
	/// <summary>
	/// Summary description for AreaSeriesStyleCollection.
	/// </summary>
	[Serializable]
	public class AreaSeriesStyleCollection : IList
	{
		/// <summary>
		/// The owner supplies the backing seriesArrayList and the WebMode value pushed onto added
		/// styles.
		/// </summary>
		AreaProperties owner;

		public AreaSeriesStyleCollection(AreaProperties owner){
			this.owner = owner;
			
		}
		public event EventHandler Changed;
		
		internal ArrayList InnerArray{
			get { return this.owner.seriesArrayList; }
		}
		
		[System.Runtime.CompilerServices.IndexerName("Item")]
		public BackgroundSeriesStyle this[int index]{
			// The index must name an existing slot, from 0 to Count - 1.
			get{
				if (index < 0 || index >= this.InnerArray.Count )
					throw new ArgumentOutOfRangeException
						("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

				return (BackgroundSeriesStyle) this.InnerArray[index];
			}
			set {
				// Replacing a slot rejects null and raises Changed.
				if (value == null)
					throw new ArgumentNullException("value");

				if (index < 0 || index >= this.InnerArray.Count )
					throw new ArgumentOutOfRangeException
						("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				
				this.InnerArray[index] = value;
				this.OnChanged();
			}
		}
		object IList.this[int index]{ 
			get { return this[index]; }
			set	{ this[index] = (BackgroundSeriesStyle) value; } 
		}
		
		
		public int Length{ get { return this.InnerArray.Count; } }
		public int Count { get { return this.InnerArray.Count; } }
		public bool IsReadOnly { get { return false; } }
		bool IList.IsFixedSize { get{ return false; } }
		bool ICollection.IsSynchronized { get{ return false; } }
		object ICollection.SyncRoot { get{ return this; } }
		
		
		public int Add(BackgroundSeriesStyle item)
		{ 
			int index = this.InnerArray.Add(item); 
			this.OnAdd();
			this.OnChanged();
			return index;
	    }
		/// <summary>
		/// Items must be BackgroundSeriesStyle values that implement ISupportWebMode. The item is
		/// stored first and only then cast in OnAdd, so a wrong type throws InvalidCastException
		/// with the item already in the list and Changed not raised.
		/// </summary>
		public int Add(object item)
		{ 
			int index = this.InnerArray.Add(item); 
			this.OnAdd();
			this.OnChanged();
			return index;
	    }
		public void AddRange(BackgroundSeriesStyle[] items)
		{ 
			int start = this.Count;
			this.InnerArray.AddRange(items); 
			this.OnAddRange(start);
			this.OnChanged();
		}
		public void AddRange(object[] items)
		{ 
			int start = this.Count;
			this.InnerArray.AddRange(items);
			this.OnAddRange(start);
			this.OnChanged();
		}

		public IEnumerator GetEnumerator(){
			return this.InnerArray.GetEnumerator();
		}
		public void RemoveAt(int index)
		{ 
			if (index < 0 || index >= this.InnerArray.Count )
				throw new ArgumentOutOfRangeException
					("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

			this.InnerArray.RemoveAt(index); 
			this.OnChanged();
		}
		/// <summary>
		/// Absent items are ignored, with no exception and no Changed event.
		/// </summary>
		public void Remove(object item)
		{ 
			int index = this.InnerArray.IndexOf(item, 0);
			
			if (index != -1)
				this.RemoveAt(index);
		}
		/// <summary>
		/// As with ArrayList.Insert, an index equal to Count appends.
		/// </summary>
		public void Insert(int index, object item) 
		{ 
			if (item == null)
				throw new ArgumentNullException
					(String.Format("Invalid Argument {0}: {1}", "value","null"));
			
			if (index < 0 || index > this.InnerArray.Count )
				throw new ArgumentOutOfRangeException
					("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

			this.InnerArray.Insert(index, item); 
			this[index].ValueChanged += Changed;
			((ISupportWebMode)this[index]).WebMode = this.owner.WebMode;
			this.OnChanged();
		}
		/// <summary>
		/// Null is rejected, so Contains(null) throws rather than returning false.
		/// </summary>
		public int IndexOf(object item)
		{ 
			if (item == null)
				throw new ArgumentNullException
					(String.Format("Invalid Argument {0}: {1}", "value","null"));

			return this.InnerArray.IndexOf(item, 0);
		}
		public void Clear()
		{
			this.InnerArray.Clear();
			this.OnChanged();
		}
		public bool Contains(object item)
		{
			return (this.IndexOf(item) != -1);
		}
		/// <summary>
		/// Copies the items in order into dest, starting at index; dest must have room for Count
		/// elements from that position.
		/// </summary>
		void ICollection.CopyTo(Array dest, int index)
		{
			for (int i = 0, n = this.InnerArray.Count; i < n; ++i)
				dest.SetValue(this.InnerArray[i], i+index);
		}
		int IList.Add(object item){ 
			int index = this.InnerArray.Add(item); 
			this.OnAdd();
			this.OnChanged();
			return index;
		}
		/// <summary>
		/// Subscribes the newest item to Changed as it stands now; if Changed is null, nothing is
		/// subscribed.
		/// </summary>
		private void OnAdd() 
		{
			this[Count - 1].ValueChanged += Changed;
			((ISupportWebMode)this[Count - 1]).WebMode = this.owner.WebMode;
		}

		/// <summary>
		/// Walks the items from start on, the ones just added.
		/// </summary>
		private void OnAddRange(int start) 
		{
			for(int i = start; i < Count; i++)
			{	
				this[i].ValueChanged += Changed;
				((ISupportWebMode)this[i]).WebMode = this.owner.WebMode;			
			}
		}

		private void OnChanged() 
		{
			if (this.Changed != null)
				this.Changed(this, EventArgs.Empty);
		}
	}
}
