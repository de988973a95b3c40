/*
 * Presents the owner's series list as an IList of scatter series styles. The collection stores
 * nothing of its own: every member reads or writes owner.seriesArrayList, so the owner and this
 * view always hold the same items. Each successful change (indexer set, Add, AddRange, Insert,
 * RemoveAt, Clear, and Remove when the item is found) raises Changed once, after the list is
 * modified. Out-of-range indexes throw ArgumentOutOfRangeException before anything changes.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel.Design;
using Valdezo.Utils.Debug;
using System.Collections;
using Valdezo.Elements.Background;

namespace Valdezo.Charts.Scatter
{
	[Serializable()]
	public class ScatterSeriesStyleCollection: IList
	{
		private ScatterProperties owner;
		public event EventHandler Changed;

		public ScatterSeriesStyleCollection(ScatterProperties owner)
		{			this.owner = owner;		}
		/// <summary>
		/// The owner's field is fetched on every access, so replacing that list on the owner
		/// changes what this collection shows.
		/// </summary>
		internal ArrayList InnerArray
		{
			get {return owner.seriesArrayList;}
		}
		public ScatterSeriesStyle this [int index]
		{
			get
			{
				if (index < 0 || index >= InnerArray.Count)
					throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				return (ScatterSeriesStyle)InnerArray[index]; 
			}
			set
			{
				// Only this setter rejects null. Add and AddRange accept null or any object, and a
				// non-ScatterSeriesStyle item then throws InvalidCastException when read through
				// the typed indexer.
				if (value == null)
					throw new ArgumentNullException("value");
				if (index < 0 || index >= InnerArray.Count)
					throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				InnerArray[index] = value;	
				OnChanged();
			}
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			// The cast runs before the range check, so a value of the wrong type throws
			// InvalidCastException even for a valid index.
			set{this[index] = (ScatterSeriesStyle)value;}
		}

		
		public int Length
		{
			get{return InnerArray.Count;}
		}
		public int Count
		{
			get{return InnerArray.Count;}
		}
		public bool IsReadOnly
		{
			get{return false;}
		}
		bool IList.IsFixedSize
		{
			get{return false;}
		}
		bool ICollection.IsSynchronized
		{
			get{return false;}		
		}
		object ICollection.SyncRoot
		{
			get{return this;}
		}
		public override string ToString()
		{
			return "Scatter Series Style Collection";
		}

		public void AddRange(ScatterSeriesStyle[] items)
		{
			InnerArray.AddRange(items);
			OnChanged();
		}
		public void AddRange(object[] items)
		{
			InnerArray.AddRange(items);
			OnChanged();
		}

		public int Add(ScatterSeriesStyle item)
		{
			int result = InnerArray.Add(item);
			OnChanged();
			return result;
		}
		public int Add(object item)
		{
			int result = InnerArray.Add(item);
			OnChanged();
			return result;
		}
		public IEnumerator GetEnumerator()
		{
			return InnerArray.GetEnumerator();
		}
		public void RemoveAt(int index)
		{
			if (index < 0 || index >= InnerArray.Count)
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			InnerArray.RemoveAt(index);
			OnChanged();
		}
		public void Remove(object item)
		{
			// Finds the first item equal to the argument. An item that is not present causes no
			// change and no event.
			int index = InnerArray.IndexOf(item,0);
			if (index != -1)
			{
				RemoveAt(index);
			}
		}
		public void Insert(int index, object item)
		{
			if (item == null)
			{
				throw new ArgumentNullException(String.Format("Invalid Argument {0}: {1}", "value","null"));
			}
			// index equal to Count is allowed and appends the item at the end.
			if (index < 0 || index > InnerArray.Count)
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			Valdezo.Utils.Debug.MDebug.Log(" Addd ");
			InnerArray.Insert(index,item);
			OnChanged();
		}
		public int IndexOf(object item)
		{
			// Because null throws here, Contains(null) throws instead of returning false.
			if (item == null)
			{
				throw new ArgumentNullException(String.Format("Invalid Argument {0}: {1}", "value","null"));
			}
			return InnerArray.IndexOf(item,0);
		}
		public void Clear()
		{
			InnerArray.Clear();
			OnChanged();
		}
		public bool Contains(object item)
		{
			return ((IndexOf(item) == -1) == false);
		}
		void ICollection.CopyTo(System.Array dest, int index)
		{
			// Writes Count items starting at dest[index]. If dest is too short, SetValue throws
			// after the earlier items have already been written.
			int count = InnerArray.Count;
			for (int i = 0; i < count; i++)
			{
				dest.SetValue(InnerArray[i],(i+index));
			}
		}
		int IList.Add(object item)
		{
			int result = InnerArray.Add(item);
			OnChanged();
			return result;
		}
	
		private void OnChanged()
		{
			if (Changed != null)
				Changed(this, EventArgs.Empty);
		}

	}
}
