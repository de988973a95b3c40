/*
 * Keeps pie slices in an ArrayList and exposes them through ICollection plus list-style add,
 * remove, insert and lookup. Add renames default-named slices and subscribes to each slice's
 * StyleChanged. OnItemChanged re-raises that as ItemChanged with the slice as sender, so one chart
 * handler hears every added slice.
 */
using System;
using System.Collections;

namespace Valdezo.Charts.Pie
{
	/// <summary>
	/// Summary description for PiePieceCollection.
	/// </summary>
	public class PiePieceCollection : System.Collections.ICollection
	{
private ArrayList items;

		public PiePieceCollection()
		{
			items = new ArrayList ();
		}

		/// <summary>
		/// Read-only; an index outside 0 to Count-1 throws rather than returning null.
		/// </summary>
		public PiePiece this [int index]
		{
			get
			{
				if(index < 0 || index >= items.Count)
				{
					throw new System.ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}","index",index.ToString()));
				}
				else
				{
					return (PiePiece)items[index];
				}
			}
		}


		public int Add(PiePiece item)
		{
			// Only a slice named exactly "PiePiece" is renamed, taking the current count as
			// suffix; with two slices stored it becomes "PiePiece2".
			if(item.Name == "PiePiece")
			{
				item.Name = "PiePiece" + items.Count.ToString();
			}
			int result = items.Add (item);
			// Sender stays the slice, letting ItemChanged handlers tell which slice changed.
			item.StyleChanged += new EventHandler(this.OnItemChanged);
			return result;
		}

		public void AddRange(ICollection items)
		{
			this.items.AddRange (items);
			foreach(object o in items)
			{
				PiePiece piece = o as PiePiece;
				if(piece != null)
				{
					piece.StyleChanged += new EventHandler(this.OnItemChanged);
				}
			}
		}

		public virtual void Remove (PiePiece obj) 
		{
			items.Remove (obj);
			if(obj != null)
			{
				obj.StyleChanged -= new EventHandler(this.OnItemChanged);
			}
		}
		
		public virtual void RemoveAt(int index) 
		{
			PiePiece piece = items[index] as PiePiece;
			items.RemoveAt (index);
			if(piece != null)
			{
				piece.StyleChanged -= new EventHandler(this.OnItemChanged);
			}
		}

		public void Clear() 
		{ 
			foreach(object o in items)
			{
				PiePiece piece = o as PiePiece;
				if(piece != null)
				{
					piece.StyleChanged -= new EventHandler(this.OnItemChanged);
				}
			}
			items.Clear (); 
		}
    
		public virtual int IndexOf(object value) 
		{ 
			return items.IndexOf (value); }
    
		public virtual void Insert(int index, object value) 
		{ 
			PiePiece piece = value as PiePiece;
			if(value != null && piece == null)
			{
				throw new System.ArgumentException("value must be a PiePiece", "value");
			}
			if(piece != null && piece.Name == "PiePiece")
			{
				piece.Name = "PiePiece" + items.Count.ToString();
			}
			items.Insert (index, value); 
			if(piece != null)
			{
				piece.StyleChanged += new EventHandler(this.OnItemChanged);
			}
		}

		public virtual bool Contains (object item)
		{
			return items.Contains (item);
		}

		public System.Collections.IEnumerator GetEnumerator() 
		{ 
			return items.GetEnumerator(); 
		}

		public event EventHandler ItemChanged;

		#region ICollection Members

		public int Count 
		{
			get 
			{
				return items.Count;
			}
		}

		public bool IsSynchronized 
		{ 
			get 
			{ 
				return items.IsSynchronized; 
			} 
		}
    
		public object SyncRoot 
		{ 
			get { return items.SyncRoot; } 
		}
    
		public void CopyTo(System.Array array, int index) 
		{
			items.CopyTo (array, index); 
		}
    

		#endregion

		private void OnItemChanged(object sender, EventArgs e)
		{
			// Null while no handler is attached, so invoking it unchecked would throw.
			if(ItemChanged != null)
			{
				// raise the ItemChanged event to the chart
				ItemChanged (sender, e);
			}
		}
	}
}
