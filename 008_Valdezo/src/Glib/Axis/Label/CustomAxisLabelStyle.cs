/*
 * Holds a visibility flag and a lazily created collection of custom axis label items. These are
 * exposed as an expandable property in designers and as an inner property in ASP.NET markup. A
 * change to Visible, or any change the collection reports, raises ValueChanged so the owner can
 * react.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Web.UI;

using Valdezo.Glib.Design.TypeConverters;

namespace Valdezo.Glib.Axis.Label
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public sealed class CustomAxisLabelStyle 
	{
		private bool visible = false;
		private CustomAxisLabelCollection itemsCollection = null;
		
		private EventHandler valueChangedHandlers = null;

		[Browsable(false)]		
		public event EventHandler ValueChanged
		{
			// Handlers are combined in a compare-and-swap loop: if another thread replaced valueChangedHandlers
			// between the read and the exchange, the loop retries with the newer delegate, so no
			// subscription is lost.
			add
			{
				EventHandler evHandler;
				EventHandler prev;

				evHandler = valueChangedHandlers;
				do
				{
					prev = evHandler;
					EventHandler next = (EventHandler) Delegate.Combine( prev, value );
					evHandler = Interlocked.CompareExchange(ref valueChangedHandlers, next, prev);

				}while ( (object)evHandler != (object)prev );
			}
			remove
			{
				EventHandler evHandler;
				EventHandler prev;

				evHandler = valueChangedHandlers;
				do
				{
					prev = evHandler;
					EventHandler next = (EventHandler) Delegate.Remove( prev, value );
					evHandler = Interlocked.CompareExchange(ref valueChangedHandlers, next, prev);

				}while ( (object)evHandler != (object)prev );
			}		
		}
		
		public CustomAxisLabelStyle()
		{
		}

		[	DefaultValue(false), 
			NotifyParentProperty(true), 
			Description("Determines whether visible or hidden")]
		public bool Visible
		{
			get{ return visible;}
			set
			{
				// Assigning the current value raises no event.
				if( visible!= value )
				{
					visible = value;
					OnChanged();
				}
			}
		}		
		
		[
			NotifyParentProperty(true),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Content),			
			PersistenceMode(PersistenceMode.InnerProperty),
			Description("The collection of  the custom axis label items.")
		]
		public CustomAxisLabelCollection Items
		{
			get
			{
				// The collection is created on first read and hooked once to forward its changes;
				// with no setter, this is the only instance ever subscribed.
				if( itemsCollection == null )
				{
					itemsCollection = CreateItemsCollection();
					itemsCollection.InnerStyleChanged +=new EventHandler(ItemsCollectionValueChanged);
				}
				return itemsCollection;
			}
		}

		public override string ToString()
		{
			return "Custom Axis Label Style";
		}
		
		private CustomAxisLabelCollection CreateItemsCollection()
		{
			return new CustomAxisLabelCollection();
		}

		private void ItemsCollectionValueChanged(object sender, System.EventArgs e)
		{
			OnChanged();
		}
	
		private void OnChanged()
		{
			// The null check covers the case of no subscribers.
			if( valueChangedHandlers != null )
				valueChangedHandlers( this, EventArgs.Empty);
		}
	}
}
