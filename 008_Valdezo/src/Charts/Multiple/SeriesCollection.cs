/*
 * Keeps an ArrayList of MultipleProperties series and raises the internal Changed event whenever
 * an item is added, replaced or removed. Single adds also raise SeriesChanged. OnAdd works on the
 * last item: it hooks that item's PropertiesChanged so later edits to a series also surface as
 * Changed, pushes the collection's web-mode flag onto its FillStyle, and names it "Series#n" when
 * it has no name. The web-mode flag is fixed at construction and defaults to true.
 */
using System;
using System.Collections;

namespace Valdezo.Charts.Multiple
{
	public sealed class SeriesCollection : IList
	{      
		private ArrayList innerArray;
		/// <summary>
		/// Copied onto each series' FillStyle when the series is added one at a time.
		/// </summary>
		private bool webMode;
	
		public SeriesCollection() : this(true)
		{			
		}      
		
		public SeriesCollection(bool webmode)
		{
			innerArray = new ArrayList();
			webMode = webmode;
		}

		internal ArrayList InnerArray
		{
			get
			{
				return innerArray;
			}
		}
		public MultipleProperties this[int index] 
		{
			get
			{
				if (index < 0 || index >= InnerArray.Count)
				{
					throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				}
				return (MultipleProperties) InnerArray[index];
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("index");
				}
				if (index < 0 || index >= InnerArray.Count)
				{
					throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
				}
				UnhookItem(InnerArray[index]);
				InnerArray[index] = value;

				HookAt(index);
				OnChanged( );
				OnSeriesChanged( EventArgs.Empty );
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
				this[index] = (MultipleProperties) value;
			}
		}
		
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
		
		public override string ToString() 
		{
			return "Series Collection";
		}

		/// <summary>
		/// OnAddRange makes sure every item in the list is subscribed exactly once.
		/// Unlike Add, it sets no name or web mode and raises no SeriesChanged.
		/// </summary>
		public void AddRange(MultipleProperties[] items)
		{			
			InnerArray.AddRange(items);
			OnAddRange();
			OnChanged( );
        }
		public void AddRange(object[] items) 
		{
			InnerArray.AddRange(items);
			OnAddRange();            
            OnChanged( );
        }
		
		
		public int Add (MultipleProperties item)
		{
			int idx = InnerArray.Add(item);
			// Changed is raised inside OnAdd and again on the next line.
			OnAdd( );
			OnChanged( );
			return idx;
		}

		public int Add(object item) 
		{
			int idx = InnerArray.Add(item);
			OnAdd();			
            OnChanged( );
            return idx;
            
        }

		public IEnumerator GetEnumerator() 
		{
			return  InnerArray.GetEnumerator(); 
		}

		
		public void RemoveAt(int index)
		{
            if (index < 0 || index >= InnerArray.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
            }
            UnhookItem(InnerArray[index]);
            InnerArray.RemoveAt(index);
            OnChanged( );
		}

		public void Remove(object item) 
		{
            int index = InnerArray.IndexOf(item, 0);
            if (index != -1) 
            {
                RemoveAt(index);
            }    
            // Changed is raised even when the item was not found.
            OnChanged( );
        }

		
		public void Insert(int index, object item) 
		{
            if (item == null)
            {
                throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null"));
            }
            // Appending at Count is allowed. Inserted items are hooked and named like added ones.
            if (index < 0 || index > InnerArray.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
            }
            InnerArray.Insert(index, item);
            HookAt(index);
            OnChanged( );
		}
		
		public int IndexOf(object item) 
		{
            if (item == null)
            {
                throw new ArgumentNullException(string.Format("Invalid Argument {0}: {1}", "value", "null"));
            }
            return InnerArray.IndexOf(item, 0);
		}

		/// <summary>
		/// Unhooks every series, empties the list and raises Changed.
		/// </summary>
		public void Clear()
		{			
			foreach (object item in InnerArray)
				UnhookItem(item);
			InnerArray.Clear();
			OnChanged( );
		}

		public bool Contains(object item) 
		{
			// A null item throws through IndexOf instead of returning false.
			return IndexOf(item) != -1;
		}

		/// <summary>
		/// Copies into dest starting at position index; dest must have room for Count items past
		/// it.
		/// </summary>
		void ICollection.CopyTo(Array dest, int index)
		{
            int length = InnerArray.Count;
            for (int i = 0; i < length; i ++) 
            {
                    dest.SetValue(InnerArray[i], i + index);
            }
		}

		void IList.RemoveAt(int index)
		{
            if (index < 0 || index >= InnerArray.Count)
            {
                throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
            }
            UnhookItem(InnerArray[index]);
            InnerArray.RemoveAt(index);
            OnChanged( );
        }

		void IList.Remove(object item)
		{
            int index = InnerArray.IndexOf(item, 0);
            if (index != -1) 
            {
                RemoveAt(index);
            }
            OnChanged( );
		}

		/// <summary>
		/// This explicit Add raises Changed only once, through OnAdd.
		/// </summary>
		int IList.Add(object item) 
		{
            int index = InnerArray.Add(item);            
			OnAdd();			
            return index;
        }

		private void OnRemove()
		{			
		}

		/// <summary>
		/// The last item must be non-null and its FillStyle must implement ISupportWebMode, or the
		/// cast throws.
		/// </summary>
		private void OnAdd()
		{
			this[Count-1].PropertiesChanged +=new EventHandler(SeriesPropertiesChanged);
			((Valdezo.Glib.Design.ISupportWebMode)this[Count-1].FillStyle).WebMode = webMode;
			if(this[Count-1].Name==null)
				this[Count-1].Name = "Series#"+ (Count-1).ToString();			
			OnChanged( );
			OnSeriesChanged( EventArgs.Empty );
		}

		private void OnAddRange()		
		{
			for(int i=0;i<Count;i++)
			{
				this[i].PropertiesChanged -=new EventHandler(SeriesPropertiesChanged);
				this[i].PropertiesChanged +=new EventHandler(SeriesPropertiesChanged);
			}
		}

		private void HookAt(int i)
		{
			this[i].PropertiesChanged +=new EventHandler(SeriesPropertiesChanged);
			((Valdezo.Glib.Design.ISupportWebMode)this[i].FillStyle).WebMode = webMode;
			if(this[i].Name==null)
				this[i].Name = "Series#"+ i.ToString();
		}

		private void UnhookItem(object item)
		{
			MultipleProperties series = item as MultipleProperties;
			if (series != null)
				series.PropertiesChanged -=new EventHandler(SeriesPropertiesChanged);
		}

		internal event EventHandler Changed;
		
 		internal event EventHandler SeriesChanged;

		
		private void OnSeriesChanged(EventArgs e)
		{
			if(SeriesChanged != null)
				SeriesChanged ( this, e);		
		}


		private void OnChanged( )
		{
			if(Changed!=null)
				Changed(this, EventArgs.Empty);
			
		
		}

		/// <summary>
		/// Lets an edit inside any hooked series reach the listeners of the collection.
		/// </summary>
		private void SeriesPropertiesChanged(object sender , EventArgs e)
		{			
				OnChanged();
		}		
	}
    
}
