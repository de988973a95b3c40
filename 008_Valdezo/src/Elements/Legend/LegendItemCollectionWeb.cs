using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Web.UI;

namespace Valdezo.Elements.Legend
{
	/// <summary>
	/// The custom legend items of a legend, as the page author lists them. Adding, removing or
	/// changing an item raises InnerStyleChanged; the items are kept in the view state as
	/// symbol, color and text.
	/// </summary>
	public sealed class LegendItemCollectionWeb : IList, IStateManager
	{
		private ArrayList items;
		private bool isTrackingViewState;

		internal event EventHandler InnerStyleChanged;

		public LegendItemCollectionWeb()
		{
			items = new ArrayList();
		}

		public LegendItemWeb this[int index]
		{
			get { return (LegendItemWeb)items[index]; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				items[index] = value;
				value.ValueChanged += new EventHandler(Item_ValueChanged);
				OnStyleChanged();
			}
		}

		object IList.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (LegendItemWeb)value; }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Count
		{
			get { return items.Count; }
		}

		public int Add(LegendItemWeb item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			int i = items.Add(item);
			item.ValueChanged += new EventHandler(Item_ValueChanged);
			OnStyleChanged();
			return i;
		}

		int IList.Add(object item)
		{
			return Add((LegendItemWeb)item);
		}

		public void Insert(int index, LegendItemWeb item)
		{
			if (item == null)
				throw new ArgumentNullException("item");
			items.Insert(index, item);
			item.ValueChanged += new EventHandler(Item_ValueChanged);
			OnStyleChanged();
		}

		void IList.Insert(int index, object item)
		{
			Insert(index, (LegendItemWeb)item);
		}

		public void Remove(LegendItemWeb item)
		{
			int index = items.IndexOf(item);
			if (index != -1)
				RemoveAt(index);
		}

		void IList.Remove(object item)
		{
			Remove(item as LegendItemWeb);
		}

		public void RemoveAt(int index)
		{
			((LegendItemWeb)items[index]).ValueChanged -= new EventHandler(Item_ValueChanged);
			items.RemoveAt(index);
			OnStyleChanged();
		}

		public void Clear()
		{
			foreach (LegendItemWeb item in items)
				item.ValueChanged -= new EventHandler(Item_ValueChanged);
			items.Clear();
			OnStyleChanged();
		}

		public bool Contains(object item)
		{
			return items.Contains(item);
		}

		public int IndexOf(object item)
		{
			return items.IndexOf(item);
		}

		bool IList.IsFixedSize
		{
			get { return false; }
		}

		bool IList.IsReadOnly
		{
			get { return false; }
		}

		public void CopyTo(Array array, int index)
		{
			items.CopyTo(array, index);
		}

		bool ICollection.IsSynchronized
		{
			get { return false; }
		}

		object ICollection.SyncRoot
		{
			get { return this; }
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}

		private void Item_ValueChanged(object sender, EventArgs e)
		{
			OnStyleChanged();
		}

		private void OnStyleChanged()
		{
			if (InnerStyleChanged != null)
				InnerStyleChanged(this, EventArgs.Empty);
		}

		#region IStateManager

		bool IStateManager.IsTrackingViewState
		{
			get { return isTrackingViewState; }
		}

		void IStateManager.TrackViewState()
		{
			isTrackingViewState = true;
		}

		object IStateManager.SaveViewState()
		{
			if (items.Count == 0)
				return null;
			object[] state = new object[items.Count];
			for (int i = 0; i < items.Count; i++)
			{
				LegendItemWeb item = (LegendItemWeb)items[i];
				state[i] = new Triplet(item.Symbol, ColorTranslator.ToHtml(item.SymbolColor), item.Text);
			}
			return state;
		}

		void IStateManager.LoadViewState(object savedState)
		{
			object[] state = savedState as object[];
			if (state == null)
				return;
			Clear();
			foreach (Triplet t in state)
				Add(new LegendItemWeb((LegendSymbol)t.First, ColorTranslator.FromHtml((string)t.Second), (string)t.Third));
		}

		#endregion
	}
}
