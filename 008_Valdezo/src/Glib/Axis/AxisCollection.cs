/*
 * Keeps a chart's additional axes in an ArrayList and exposes them through IList. Axes added
 * through IList.Add or AddRange get their style, axis type and position events hooked by
 * BindAxisStyle. Each of those events becomes one internal InnerStyleChanged event with the
 * collection as sender. IList.Add also renames an axis still called "AxisStyle", hides its major
 * grid and sets the far position. The typed Add overloads and Insert only change the list; the
 * removals also unhook those events.
 */
using Valdezo.Glib.Axis.Label;
using System;
using System.ComponentModel;
using System.Collections;

namespace Valdezo.Glib.Axis
{
	/// <summary>
	/// Summary description for AxisCollection.
	/// </summary>
	public class AxisCollection:System.Collections.IList
	{
		private ArrayList items = new ArrayList();

		internal AxisCollection()
		{
		}

		public AdditionalAxis this[int index] 
		{
			get 
			{
				// Valid indexes run from 0 to Count-1; any other index throws
				// ArgumentOutOfRangeException.
				if ((index < 0) || (index >= items.Count)) 
					throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				
				return (AdditionalAxis)items[index];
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
				// The cast rejects values of other types with InvalidCastException before the slot
				// changes.
				items[index] = (AdditionalAxis)value;
			}
		}

		/// <summary>
		/// Both public Add overloads only append; IList.Add, which runs when called through the
		/// interface, is the one that renames, binds and notifies.
		/// </summary>
		public int Add(AdditionalAxis item) 
		{
			return items.Add(item);
		}
		
		public int Add(object item) 
		{
			return items.Add(item);
		}


		public void AddRange(AdditionalAxis[] items) 
		{
			// New items go after the old count, so adding 3 axes to a list of 2 binds indexes 2, 3
			// and 4; no InnerStyleChanged is raised.
			int start = this.items.Count;
			this.items.AddRange(items);
			for(int i = 0; i < items.Length; i++)
			{
				BindAxisStyle(start + i);
			}			
		}

		public void AddRange(object[] items) 
		{
			int start = this.items.Count;
			// Binding reads each element through the typed indexer, so a non-axis element throws
			// there after the whole array has been appended.
			this.items.AddRange(items);
			for(int i = 0; i < items.Length; i++)
			{
				BindAxisStyle(start + i);
			}			
		}


		public IEnumerator GetEnumerator() 
		{
			return items.GetEnumerator();
		}


		public void RemoveAt(int index) 
		{
			if ((index < 0) || (index >= items.Count)) 
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

			UnbindAxisStyle(items[index]);
			items.RemoveAt(index);
		}

		public void Remove(object item) 
		{
			int index = items.IndexOf(item, 0);
			if (index != -1) 
			{
				RemoveAt(index);
			}
		}

		public void Insert(int index, object item) 
		{
			if (item == null) 
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null"));
			
			// The index may equal Count, which appends.
			if ((index < 0) || (index > items.Count)) 
				throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			
			
			items.Insert(index, item);
		}

		public int IndexOf(object item) 
		{
			// Null throws here, so Contains(null) throws too; IList.Contains answers false for
			// null and non-axis objects instead.
			if (item == null) 
				throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null"));
			
			return items.IndexOf(item, 0);
		}

		public void Clear() 
		{
			foreach (object item in items)
			{
				UnbindAxisStyle(item);
			}
			items.Clear();
		}

		public bool Contains(object item) 
		{
			return (IndexOf(item) != -1);
		}

		void ICollection.CopyTo(Array dest, int index) 
		{
			int limit = items.Count;
			for (int i = 0; i < limit; i++) 
			{
				// Copies element by element into dest from index on; this version serves calls
				// through ICollection, while the public CopyTo uses ArrayList.CopyTo.
				dest.SetValue(items[i], i + index);
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Count 
		{
			get 
			{
				return items.Count;
			}
		}

		public void CopyTo(Array array, int index) 
		{
			items.CopyTo(array, index);
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsSynchronized 
		{
			get 
			{
				return false;
			}
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public object SyncRoot 
		{
			get 
			{
				return this;
			}
		}

		bool IList.IsFixedSize 
		{
			get 
			{
				return false;
			}
		}

		bool IList.IsReadOnly 
		{
			get 
			{
				return false;
			}
		}

		int IList.Add(object item) 
		{
			if (item == null) 
				throw new ArgumentNullException("item");
			
			if (!(item is AdditionalAxis)) 
				throw new ArgumentException("item must be a AdditionalAxis");
			
			int index = Add((AdditionalAxis)item);

			// An axis still named "AxisStyle" is named from its position, e.g. index 2 becomes
			// "additionalAxis2".
			if( this[index].Name.Equals("AxisStyle"))
			{
				this[index].Name = "additionalAxis"+index.ToString();
				this[index].MajorGrid.Visible = false;
				this[index].Position = AxisPosition.Far;
			}

			BindAxisStyle(index);
			this.OnStyleChanged(EventArgs.Empty);
			return index;
		}

		void IList.Clear() 
		{
			Clear();
		}

		bool IList.Contains(object item) 
		{
			return (item is AdditionalAxis) && Contains(item as AdditionalAxis);
		}

		int IList.IndexOf(object item) 
		{
			if (item == null) 
				throw new ArgumentNullException("item");
			
			if (!(item is AdditionalAxis))
				throw new ArgumentException("item must be a AdditionalAxis");

			return IndexOf((AdditionalAxis)item);
		}

		void IList.Insert(int index, object item) 
		{
			if (item == null) 
				throw new ArgumentNullException("item");
			
			if (!(item is AdditionalAxis)) 
				throw new ArgumentException("item must be a AdditionalAxis");
			
			Insert(index, (AdditionalAxis)item);
		}

		void IList.Remove(object item) 
		{
			if (item == null) 
				throw new ArgumentNullException("item");
			
			if (!(item is AdditionalAxis)) 
				throw new ArgumentException("item must be a AdditionalAxis");
			
			Remove((AdditionalAxis)item);
		}

		void IList.RemoveAt(int index) 
		{
			RemoveAt(index);
		}



		protected void BindAxisStyle(int index)
		{
			// All three events end in OnStyleChanged, which drops the original arguments and
			// raises InnerStyleChanged with EventArgs.Empty.
			this[index].StyleChanged+=new EventHandler(AxisStyleChanged);
			this[index].AxisTypeChanged+=new EventHandler(AxisStyleAxisTypeChanged);
			this[index].PositionChanged+=new EventHandler(AxisPositionChanged);
		}

		private void UnbindAxisStyle(object item)
		{
			AdditionalAxis axis = item as AdditionalAxis;
			if (axis == null)
				return;
			axis.StyleChanged-=new EventHandler(AxisStyleChanged);
			axis.AxisTypeChanged-=new EventHandler(AxisStyleAxisTypeChanged);
			axis.PositionChanged-=new EventHandler(AxisPositionChanged);
		}

		private void AxisPositionChanged(object sender, EventArgs e)
		{
			OnStyleChanged(e);
		}

		private void AxisStyleChanged(object sender, EventArgs e)
		{
			OnStyleChanged(e);
		}

		private void AxisStyleAxisTypeChanged(object sender, EventArgs e)
		{
			OnStyleChanged(e);
		}

		/// <summary>
		///	On the general case, any change in children will induce an style change in parent.
		/// </summary>
		private void OnStyleChanged(EventArgs e)
		{ 
			if (InnerStyleChanged != null)
			{
				InnerStyleChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Notifies parent style change.
		/// </summary>
		internal event EventHandler InnerStyleChanged;
	}
}
