/*
 * Keeps palette entries in one private ArrayList and exposes them through a typed indexer, typed
 * helpers and an explicit IList implementation. Most members forward to that list. The IList entry
 * points add null checks and casts to CustomPaletteItem before calling the public members. Only
 * IList.Add raises InnerStyleChanged, so calls to the public Add, AddRange, Insert, Remove or
 * Clear send no notification.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;



namespace Valdezo.Glib.Styles
{

	#region public class CustomPaletteCollection

	/// <summary>
	/// A <see cref="CustomPaletteCollection"/> is collection of <see cref="Color"/>.
	/// </summary>
	public class CustomPaletteCollection :  IList
	{
				#region Constructor

		/// <summary>
		/// The constructor is internal, so only code in this assembly can create the collection,
		/// and it always starts empty.
		/// </summary>
		internal CustomPaletteCollection()
		{
			this.items = new ArrayList();
		}

		#endregion Constructor



				#region public CustomPaletteItem[this ...

		public CustomPaletteItem this[int index]
		{
			get
			{
				// Valid indexes run from 0 to Count - 1; with three items, index 3 throws here
				// instead of reaching the list.
				if(index<0 || index >= this.items.Count)
				{
					throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				}
			
				// Every stored element must be a CustomPaletteItem; anything else added through
				// Add(object) throws InvalidCastException here, and likewise in ToArray and
				// ICollection.CopyTo.
				return (CustomPaletteItem) this.items[index];
			}
		}

		#endregion public CustomPaletteItem this[...
		

				#region  interface void IList.this[...

		object IList.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				// The cast rejects values that are not CustomPaletteItem with InvalidCastException
				// before the list is touched, and the ArrayList itself checks the index.
				this.items[index] = (CustomPaletteItem)value;
			}
		}

		#endregion  interface void IList.this[...

			#region public int Add ...
		public int Add(CustomPaletteItem item)
		{
			return this.items.Add(item);
		}

		public int Add(object item)
		{
			// Wraps a Color in a CustomPaletteItem; anything else is stored as given, with no null
			// or type check.
			if (item is Color)
			{
				item = new CustomPaletteItem((Color)item);
			}
			return this.items.Add(item);
		}


		public void AddRange(Color[] items)
		{
			for(int i=0; i<items.Length; i++)
			{
				// Each colour is wrapped in a new CustomPaletteItem, so the list holds items and
				// never raw Color values.
				this.Add(new CustomPaletteItem(items[i]));
			}
		}

		public void AddRange(object[] items)
		{
			for(int i=0; i<items.Length; i++)
			{
				// Each element is unboxed to Color; a non-Color element throws
				// InvalidCastException, and the elements before it stay added.
				this.Add(new CustomPaletteItem((Color)items[i]));
			}
		}

		#endregion public int Add

		#region interface : IEnumerable
		public IEnumerator GetEnumerator()
		{
			return this.items.GetEnumerator();
		}
		#endregion interface : IEnumerable

			#region public void Remove ...

		public void RemoveAt(int index)
		{
			if(index<0 || index >= this.items.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			}
			this.items.RemoveAt(index);
		}

		public void Remove(object item)
		{
			// Matching uses Equals on the stored elements; if the item is not found, the list is
			// left unchanged.
			int index = this.items.IndexOf(item, 0);
			if(index != -1)
			{
				this.RemoveAt(index);
			}
		}
		#endregion public void Remove ...

			#region public void Insert 
		public void Insert(int index, object item)
		{
			if( item == null)
			{
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}","value","null"));
			}
	
			// Unlike RemoveAt, this allows index to equal Count, which appends: with three items,
			// index 3 puts the new item last.
			if(index<0 || index > this.items.Count)
			{
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			}
			if (item is Color)
			{
				item = new CustomPaletteItem((Color)item);
			}
			this.items.Insert(index, item);
		}

		#endregion public void Insert 

		#region public int IndexOf
		public int IndexOf(object item)
		{
			// Because of this check, Contains(null) throws instead of returning false.
			if( item == null)
			{
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}","value","null"));
			}
			return this.items.IndexOf(item, 0);
		}
		#endregion

		#region public void Clear()
		public void Clear()
		{
			this.items.Clear();
		}
		#endregion

		#region public bool Contains
		public bool Contains(object item)
		{
			return (this.IndexOf(item) != -1);
		}
		#endregion

		#region interface : void ICollection.CopyTo(Array dest, int index)
		/// <summary>
		/// Callers through ICollection get Color values here, while the public CopyTo copies the
		/// CustomPaletteItem objects themselves. dest needs room from index through index + Count -
		/// 1.
		/// </summary>
		void System.Collections.ICollection.CopyTo(Array dest, int index)
		{
			int count = this.items.Count;
			for (int i=0; i<count; i++)
			{
				dest.SetValue(this[i].Color,i+index);	
			}
		}

		#endregion interface : void ICollection.CopyTo(Array dest, int index)

		#region public Color[] ToArray()
		/// <summary>
		/// With two items the result has length 2 and holds their colours in list order; it is a
		/// new array, so later changes to the list do not affect it.
		/// </summary>
		public Color[] ToArray()
		{
			int count = this.Count;
			Color[] colors = new Color[count];
			for(int i=0; i<count; i++)
			{
				colors[i] = this[i].Color;
			}
			return colors;
		}
		#endregion public Color[] ToArray()

		#region public int Count
		/// <summary>
		/// Get the count of this <see cref="CustomPaletteCollection"/>
		/// </summary>
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Count
		{
			get
			{
				return items.Count;
			}
		}
		#endregion public int Count

		#region public void CopyTo
		public void CopyTo(Array array, int index)
		{
			items.CopyTo(array,index);
		}
		#endregion public void CopyTo

		#region public bool IsSynchronized
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSynchronized
		{
			get
			{
				return false;
			}
		}
		#endregion public bool IsSynchronized

		#region public object SyncRoot
		[Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot
		{
			get
			{
				// The collection itself serves as the lock object; no member here locks on it.
				return  this;
			}
		}
		#endregion public object SyncRoot
		#region interface : IList

		#region interface : bool IsFixedSize
		bool IList.IsFixedSize
		{
			get
			{
				return false;
			}
		}
		#endregion interface : bool IsFixedSize

		#region interface : bool IsReadOnly
		bool IList.IsReadOnly
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region interface : int Add(object item)
		int IList.Add(object item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
			// The cast throws InvalidCastException for anything but a CustomPaletteItem, and the
			// event is raised only after the item is stored.
			int i = this.Add((CustomPaletteItem) item);
			OnStyleChanged(EventArgs.Empty);
			return i;
		}
		#endregion interface : int Add(object item)

		#region interface : void Clear()
		void IList.Clear()
		{
			this.Clear();
		}
		#endregion interface : void Clear()

		#region interface : bool Contains(object item)
		bool IList.Contains(object item)
		{
			return this.Contains(item);
		}
		#endregion interface : bool Contains(object item)

		#region interafce : int IndexOf(object item)
		int IList.IndexOf(object item)
		{
			if(item == null)
			{
				throw new ArgumentNullException("item");
			}
			return this.IndexOf(item);
		}
		#endregion interafce : int IndexOf(object item)

		#region interafce : void Insert(int index, object item)
		void IList.Insert(int index, object item)
		{
			if(item == null)
			{
				throw new ArgumentNullException("item");
			}
			// The cast only checks the type; the call still goes to Insert(int, object), which
			// does the range check.
			this.Insert(index,(CustomPaletteItem)item);
		}

		#endregion interafce : void Insert(int index, object item)

		#region int : void Remove(object item)
		void IList.Remove(object item)
		{
			if(item == null)
			{
				throw new ArgumentNullException("item");
			}
			// The cast only checks the type before the call goes to the public Remove(object).
			this.Remove((CustomPaletteItem)item);
		}
		#endregion

		#region interface : void RemoveAt(int index)
		void IList.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}
		#endregion interface : void RemoveAt(int index)

		#endregion interface : IList

		internal event EventHandler InnerStyleChanged;
		/// <summary>
		/// The argument e is ignored, so subscribers always receive EventArgs.Empty; with no
		/// subscriber, nothing happens.
		/// </summary>
		private void OnStyleChanged(EventArgs  e)
		{
			if (InnerStyleChanged != null)
				InnerStyleChanged.Invoke(this, EventArgs.Empty);
		}


				#region members
		private ArrayList items;
		#endregion members

	}

	#endregion class CustomPaletteCollection


}
