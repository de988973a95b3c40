/*
 * Keeps legend items in an ArrayList behind the IList interface and reports changes through one
 * Changed event. Every edit that adds items subscribes Items_Changed to each item's ValueChanged,
 * and edits that remove or replace items unsubscribe it first, so a held LegendItem's own change
 * raises Changed with the collection as sender. Removals, replacements, inserts, AddRange and
 * Clear also raise Changed directly. Attach and Detach accept any object and skip anything that is
 * not a LegendItem.
 */
using System;
using System.Collections;

namespace Valdezo.Elements.Legend
{
    /// <summary>
    /// No serializable collection class which implements a collection of
    /// 'LegendItems' via IList.
    /// </summary>
    public sealed class LegendItemCollection : IList , ICollection , IEnumerable
    {
        private ArrayList arrayListOfItem;
        public event EventHandler Changed;

        public LegendItemCollection()
        {
            arrayListOfItem = new ArrayList();
        }

        /// <summary>
        /// Provides access to the 'ArrayList' that is used to store data.
        /// </summary>
        public ArrayList InnerArray
        {
            get{return arrayListOfItem;}
            // Swapping the list raises no Changed and subscribes or unsubscribes no items; the
            // handlers stay as the earlier edits through this collection left them.
            set{arrayListOfItem = value;}
        }

        /// <summary>
        /// Provides an indexer to access members of this collection.
        /// </summary>
        public LegendItem this[int index]
        {
            get
            {
                if(index<0 || index>= InnerArray.Count)
                    throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

                return (LegendItem)InnerArray[index]; 
            }
            set 
            {
                if(value==null)
                    throw new ArgumentNullException("value");

                if(index<0 || index>= InnerArray.Count)
                    throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));

                // Detach must run before the slot is overwritten, while the old item is still
                // reachable.
                Detach(this.InnerArray[index]);
                this.InnerArray[index]=value;
                Attach(value);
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
                // The cast throws InvalidCastException for other types before anything is
                // replaced.
                this[index] = (LegendItem)value;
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

        /// <summary>
        /// Adds an Item to the collection.
        /// </summary>
        public int Add(LegendItem item)
        {
            // OnAdd subscribes the last list element, which is the item ArrayList.Add has just
            // appended.
            int indexOfItem = this.InnerArray.Add(item);
            this.OnAdd();
            return indexOfItem;
        }

        public void AddRange(LegendItem[] items)
        {
            this.InnerArray.AddRange(items);
            // Items are stored first, then each LegendItem among them is subscribed, and a single
            // Changed follows for the whole range.
            foreach(LegendItem item in items)
                Attach(item);
            this.OnChanged();
        }

        public IEnumerator GetEnumerator()
        {
            return this.InnerArray.GetEnumerator();
        }

        public void RemoveAt(int index)
        {
            if(index<0 || index>= InnerArray.Count)
                throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			
            Detach(InnerArray[index]);
            InnerArray.RemoveAt(index);
            this.OnChanged();
        }

        public void Remove(object item)
        {
            // ArrayList.IndexOf compares with Equals; a missing item is a silent no-op, and a
            // found one goes through RemoveAt so it is unsubscribed.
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

            // An index equal to Count is allowed and appends the item at the end.
            if(index<0 || index> InnerArray.Count)
                throw new ArgumentOutOfRangeException("index", index, String.Format("Invalid Argumnet {0}: {1}", "index", index.ToString()));
			
            this.InnerArray.Insert(index,item);
            Attach(item);
            this.OnChanged();
        }

        public int IndexOf(object item)
        {
            // A null argument throws here, so Contains(null) throws too instead of returning
            // false.
            if(item==null)
                throw new ArgumentNullException(String.Format("Invalid Argument {0}: {1}","value","null"));

            return this.InnerArray.IndexOf(item,0);
        }

        /// <summary>
        /// Deletes all items from the collection.
        /// </summary>
        public void Clear()
        {
            // Every item is unsubscribed before the list is emptied, so cleared items no longer
            // raise Changed.
            foreach(object item in this.InnerArray)
                Detach(item);
            this.InnerArray.Clear();
            this.OnChanged();
        }


        public bool Contains(object item)
        {
            return (this.IndexOf(item)!=-1);
        }

        void ICollection.CopyTo(Array dest, int index)
        {
            int s=InnerArray.Count;
            // Items land at dest[index] onward, so three items with index 2 fill dest[2] to
            // dest[4]; Array.SetValue throws if dest is too short.
            for(int i=0;i<s;i++)
                dest.SetValue(InnerArray[i],i+index);
        }

        int IList.Add(object item)
        {
            int indexOfItem = this.InnerArray.Add(item);
            OnAdd();
            return indexOfItem;
        }

        /// <summary>
        /// Depends on the new item being at the end of the list, so it must run right after an
        /// append and before any other edit.
        /// </summary>
        private void OnAdd()
        {
            ((LegendItem)arrayListOfItem[arrayListOfItem.Count - 1]).ValueChanged +=new EventHandler(Items_Changed);

        }

        private void Attach(object item)
        {
            LegendItem legendItem = item as LegendItem;
            if(legendItem!=null)
                legendItem.ValueChanged +=new EventHandler(Items_Changed);
        }

        private void Detach(object item)
        {
            LegendItem legendItem = item as LegendItem;
            if(legendItem!=null)
                legendItem.ValueChanged -=new EventHandler(Items_Changed);
        }

        /// <summary>
        /// Forwards any held item's ValueChanged as the collection's Changed, with the collection
        /// in place of the item as sender.
        /// </summary>
        private void Items_Changed(object sender,EventArgs e)
        {
            OnChanged();
        }

        /// <summary>
        /// Raises Changed only when a handler is subscribed; with no handlers nothing happens.
        /// </summary>
        private void OnChanged()
        {
            if(Changed!=null)
                Changed(this,EventArgs.Empty);
        }
    }
}
