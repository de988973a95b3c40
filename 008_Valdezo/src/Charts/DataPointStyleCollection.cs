using System;
using System.Collections;

using Valdezo.Utils.Debug;


namespace Valdezo.Charts
{
	/// <summary>
	/// No serializable collection class which implements a collection of
	/// 'DataPointStyle' via IList.
	/// </summary>
	public class DataPointStyleCollection : IList
	{

		private DataPointLabelStyle owner;
		public event EventHandler Changed;

		public DataPointStyleCollection(DataPointLabelStyle owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Provides access to the 'ArrayList' that is used to store data.
		/// </summary>
		internal ArrayList InnerArray
		{
			get{ return owner.styleItems; }
		}

		/// <summary>
		/// Provides an indexer to access members of this collection.
		/// </summary>
		public DataPointStyle this[int index]
		{
			get
			{
				if(index<0 || index>= InnerArray.Count)
					throw new ArgumentOutOfRangeException("index",String.Format("Invalid Argumnet {0}: {1}","index",index.ToString()));

				return (DataPointStyle)InnerArray[index]; 
			}
			set 
			{
				if(value==null)
					throw new ArgumentNullException("value");

				if(index<0 || index>= InnerArray.Count)
					throw new ArgumentOutOfRangeException("index",String.Format("Invalid Argumnet {0}: {1}","index",index.ToString()));

				DataPointStyle old = this.InnerArray[index] as DataPointStyle;
				if(old!=null)
					old.ValueChanged -= new EventHandler(owner.OnCollectionItemChanged);
				this.InnerArray[index]=value;
				value.ValueChanged += new EventHandler(owner.OnCollectionItemChanged);
				this.OnChanged();
			}
		}

		object IList.this[int index] 
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (DataPointStyle)value;
			}
		}

		/// <summary>
		/// Returns an indication of the number of members in this collection
		/// The user pretty much needs this to traverse the collection.
		/// </summary>
		public int Length
		{
			get{return InnerArray.Count;}
		}

		/// <summary>
		/// Returns an indication of the number of members in this collection
		/// The user pretty much needs this to traverse the collection.
		/// </summary>
		public int Count
		{
			get{return InnerArray.Count;}
		}

		/// <summary>
		/// Boolean value indicating whether this collection is readonly.
		/// a readonly collection does not allow to change it's contents.
		/// </summary>
		public bool IsReadOnly
		{
			get{return false;}
		}

		bool IList.IsFixedSize 
		{
			get 
			{ 
				return false; }
		}

		bool System.Collections.ICollection.IsSynchronized 
		{
			get { return false; }
		}

		object System.Collections.ICollection.SyncRoot 
		{
			get { return this; }
		}

		public override string ToString()
		{
			return "DataPointStyle Collection";
		}


		/// <summary>
		/// Adds an Item to the collection.
		/// </summary>
		public int Add(DataPointStyle item)
		{
			int indexOfItem = this.InnerArray.Add(item);
			item.ValueChanged += new EventHandler(owner.OnCollectionItemChanged);
			this.OnChanged();
			return indexOfItem;
		}

		public int Add(object item)
		{
			int indexOfItem = this.InnerArray.Add(item);
			this.OnChanged();
			return indexOfItem;
		}


		public void AddRange(DataPointStyle[] items)
		{
			this.InnerArray.AddRange(items);
			this.OnChanged();
		}

		public void AddRange(object[] items)
		{
			this.InnerArray.AddRange(items);
			this.OnChanged();
		}

		public IEnumerator GetEnumerator()
		{
			return this.InnerArray.GetEnumerator();
		}

		public void RemoveAt(int index)
		{
			if(index<0 || index>= InnerArray.Count)
				throw new ArgumentOutOfRangeException("index",String.Format("Invalid Argumnet {0}: {1}","index",index.ToString()));
			
			DataPointStyle removed = InnerArray[index] as DataPointStyle;
			if(removed!=null)
				removed.ValueChanged -= new EventHandler(owner.OnCollectionItemChanged);
			InnerArray.RemoveAt(index);
			this.OnChanged();
		}

		public void Remove(object item)
		{
			int index= this.InnerArray.IndexOf(item,0);
			if(index!=-1)
			{
				RemoveAt(index);
			}
		}

		public void Insert(int index, object item)
		{
			if(item==null)
				throw new ArgumentNullException(String.Format("Invalid Argument {0}: {1}","value","null"));

			if(index<0 || index> InnerArray.Count)
				throw new ArgumentOutOfRangeException("index",String.Format("Invalid Argumnet {0}: {1}","index",index.ToString()));
			MDebug.Log(" Addd ");
			this.InnerArray.Insert(index,item);
			((DataPointStyle)item).ValueChanged += new EventHandler(owner.OnCollectionItemChanged);
			this.OnChanged();
		}

		public int IndexOf(object item)
		{
			if(item==null)
				throw new ArgumentNullException(String.Format("Invalid Argument {0}: {1}","value","null"));

			return this.InnerArray.IndexOf(item,0);
		}

		/// <summary>
		/// Deletes all items from the collection.
		/// </summary>
		public void Clear()
		{
			foreach(object o in this.InnerArray)
			{
				DataPointStyle s = o as DataPointStyle;
				if(s!=null)
					s.ValueChanged -= new EventHandler(owner.OnCollectionItemChanged);
			}
			this.InnerArray.Clear();
			this.OnChanged();
		}


		public bool Contains(object item)
		{
			return (this.IndexOf(item)!=-1);
		}

		void System.Collections.ICollection.CopyTo(Array dest, int index)
		{
			int s=InnerArray.Count;
			for(int i=0;i<s;i++)
				dest.SetValue(InnerArray[i],i+index);
		}

		void IList.Remove(object item)
		{
			if(InnerArray.IndexOf(item)==-1)
				return;
			InnerArray.Remove(item);
			if(item!=null)
				((DataPointStyle)item).ValueChanged -= new EventHandler(owner.OnCollectionItemChanged);
			this.OnChanged();
		}

		int IList.Add(object item)
		{
			int indexOfItem = this.InnerArray.Add(item);
			
			this[indexOfItem].ValueChanged += new EventHandler(owner.OnCollectionItemChanged);
			this.OnChanged();
			return indexOfItem;
		}


		private void OnChanged()
		{
			if(Changed!=null)
				Changed(this,EventArgs.Empty);
		}
	}
}
