using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Web.UI;
using System.Xml;

using Valdezo.Elements.Background;
using Valdezo.Glib.Container.Layout;
using Valdezo.Elements.Legend;
using Valdezo.Utils.Serialization;

namespace Valdezo.Glib.Styles
{
	#region Legend style container

	/// <summary>
	/// Represents the style of container used with legend.
	/// </summary>
	[
	Category("Appearance"),
	ParseChildren(true),
	DefaultProperty("CustomItems")
	]
	public class ValdezoLegendStyleWeb : ElementStyle,IStateManager,IStyleSerializer
	{
		#region Properties
		private Position dockPosition;					// docposition of the legend
		private bool visible;							// Legend Visible
		private StringAlignment alignment;				// Legend config alignment
		private Font font;								// legend config font	
		private Point location;							// legend configuration location
		private Size size;								// legend configuration size
		private LegendBorder border;					// legend configuration border
		private bool customLegend;						// customlegend
		private bool toolTip;
		private BackgroundStyle background;				// legend configuration backgroundObject
		private string name;
		private object[] ignoreNode;
		private LegendItemCollection itemsCollection;
		private LegendItemCollectionWeb customItems;
		private bool isTrackingViewState;
		private StateBag viewState;
		private bool invalidateProperty;
		#endregion

		#region Events

		/// <summary>
		/// This event is Invoked when the <see cref="DockPosition"/> is changed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler DockPositionChanged;

		/// <summary>
		/// This event is Invoked when the <see cref="Location"/> is changed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler LocationChanged;

		/// <summary>
		/// This event is Invoked when the <see cref="Size"/> is changed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler SizeChanged;

		/// <summary>
		/// This event is Invoked when the <see cref="Visible"/> is changed.
		/// </summary>
		[Browsable(false)]
		public event EventHandler VisibleChanged;

		/// <summary>
		/// This event is Invoked when the tooltip state is changed.
		/// </summary>
		[Browsable(false)]
		internal event EventHandler ToolTipActiveChanged;

		#endregion

		#region Public Property

		/// <summary>
		/// Initialize a new instance of <see cref="ValdezoLegendStyleWeb"/>
		/// </summary>
		public ValdezoLegendStyleWeb()
		{
			alignment		= StringAlignment.Center;
			size			= Size.Empty;
			border			= LegendBorder.External;
			font			= new System.Drawing.Font("Tahoma",8);
			location		= Point.Empty;
			this.itemsCollection=new LegendItemCollection();
			
		}
		
		/// <summary>
		/// Gets the custom legend items collection.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Category("Behavior"),
		NotifyParentProperty(true),
		PersistenceMode(System.Web.UI.PersistenceMode.InnerProperty),
		Description("The collection of the custom legend item.")
		]
		public LegendItemCollectionWeb CustomItems
		{
			get
			{
				if(customItems == null)
				{
					customItems = new LegendItemCollectionWeb();
					customItems.InnerStyleChanged += new EventHandler(CustomLegendStyleChanged);
				}

				if(isTrackingViewState)
				{
					((IStateManager) customItems).TrackViewState();
				}

				return customItems;
			}
		}

		/// <summary>
		/// Gets or sets the collection of item legend.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never),
		NotifyParentProperty(true)
		]
		internal LegendItemCollection Items
		{
			get
			{
				return itemsCollection;
			}
			set
			{
				itemsCollection = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the background object of the legend configuration
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		NotifyParentProperty(true),
		Description("The Background Object for this Label."),
		PersistenceMode(PersistenceMode.InnerProperty)
		]
		public override BackgroundStyle BackgroundObject 
		{
			get 
			{
				if(background == null)
				{
					background = new BackgroundStyle();
				}
				return background;
			}
			set 
			{
				background = value;
			}
		}
		
		/// <summary>
		/// Gets or sets true if then legend items are custom, otherwise false.
		/// </summary>
		[
		DefaultValue(false),
		NotifyParentProperty(true),
		Description("The Indicates that used the custom legend items."),
		]
		public bool CustomLegend 
		{
			get 
			{
				return customLegend;
			}
			set 
			{
				if(customLegend != value)
				{
					customLegend = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the configuration legend border style
		/// </summary>
		[
		Description("The border of the legend."),
		DefaultValue(LegendBorder.External),
		NotifyParentProperty(true)
		]
		public LegendBorder Border 
		{
			get 
			{
				return border;
			}
			set 
			{
				if(border != value)
				{
					border = value;
					if(value == LegendBorder.External)
					{
						BackgroundObject.BorderObject.Visible  =true;
					}
					else
						this.BackgroundObject.BorderObject.Visible  =false;
						
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the height and width of the control.
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("The height and width of the control."),
		]
		public Size Size
		{
			get
			{
				return size;
			}
			set
			{
				if(size.Equals(value)==false)
				{
					size = value;

					if(SizeChanged != null)
						SizeChanged(this,EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the point that represents the upper-left corner of the label relative to the upper-left corner of its container.
		/// </summary>
		[
		NotifyParentProperty(true),
		Description("The coordinates of the upper-left corner of the control relative to the upper-left corner of its container."),
		]
		public Point Location 
		{
			get 
			{
				return location;
			}
			set 
			{
				if(location.Equals(value)==false)
				{
					location = value;
					if(LocationChanged != null)
						LocationChanged(this,EventArgs.Empty);
				}
			}
		}


		/// <summary>
		/// Gets or sets the position of the label on the chart.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		NotifyParentProperty(true),
		Description("The docking position of the label")
		]
		public Position DockPosition
		{
			get 
			{
				return dockPosition;
			}
			set 
			{
				if(!dockPosition.Equals(value))
				{
					// 为了能够自适应图表的大小这样处理
					if(this.dockPosition == Position.Bottom || this.dockPosition == Position.Top)
					{
						if(value == Position.Left || value == Position.Right)
						{
							if(Size.Width > this.Size.Height)
							{
								int s = size.Height;
								this.Size = new Size(s,s);
							}
						}
					}
					else if(this.dockPosition == Position.Left || this.dockPosition == Position.Right)
					{
						if(value == Position.Top || value == Position.Bottom)
						{
							if(this.Size.Width < this.Size.Height)
							{
								int s = size.Width;
								this.Size = new Size(s,s);
							}
						}
					}
					this.dockPosition = value;
					if(DockPositionChanged != null)
						DockPositionChanged(this,EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets a value indicating whether the legend is visible.
		/// </summary>
		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		NotifyParentProperty(true),
		Description("Determines whether the label is visible or hidden.")
		]
		public bool Visible 
		{
			get 
			{
				return visible;
			}
			set 
			{
				if(visible != value)
				{
					visible = value;
					if(VisibleChanged != null)
					{
						VisibleChanged(this, EventArgs.Empty);
					}
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the alignment configuration of legend
		/// </summary>
		[
		DefaultValue(StringAlignment.Center),
		NotifyParentProperty(true),
		Description("Determines the position of the text within the label.")
		]
		public StringAlignment Alignment 
		{
			get 
			{
				return alignment;
			}
			set 
			{
				if(alignment != value)
				{
					alignment = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Gets or sets the font property configuration of the legend
		/// </summary>
		[
		DefaultValue(null),
		NotifyParentProperty(true),
		Description("The font used display text in the Label")
		]
		public Font Font 
		{
			get 
			{
				return font;
			}
			set 
			{
				if(font != value)
				{
					font = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}
		
		/// <summary>
		/// Gets or sets value to indicated whether the property has been modified.
		/// </summary>
		[
		NotifyParentProperty(true),
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		internal bool InvalidateProperty 
		{
			get 
			{
				return invalidateProperty;
			}
			set 
			{
				invalidateProperty = value;
			}
		}
	
		/// <summary>
		/// Gets or sets if the legend tooltip is active or not.
		/// </summary>
		[
		DefaultValue(false),
		Description("Determines whether the Legend is show tooltip or disable."),
		NotifyParentProperty(true)
		]
		public bool ToolTip 
		{
			get 
			{
				return toolTip;
			}
			set 
			{
				if(toolTip != value)
				{
					toolTip = value;
					if(ToolTipActiveChanged != null)
					{
						ToolTipActiveChanged(this, EventArgs.Empty);
					}
				}
			}
		}

		#endregion

		#region Serialize methods

		/// <summary>
		/// Determines whether the Background property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		override protected bool ShouldSerializeBackgroundObject()
		{
			return this.Visible;
		}
		
		/// <summary>
		/// Determines whether the size property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeSize()
		{
			return this.Visible;
		}

		/// <summary>
		/// Determines whether the [location] property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeLocation()
		{
			return this.Visible && dockPosition.Equals(Position.Custom);
		}

		/// <summary>
		/// Determines whether the [border] property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeBorder()
		{
			return this.Visible && border != LegendBorder.External;
		}

		/// <summary>
		/// Determines whether the [font] property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeFont()
		{
			return this.Visible;
		}

		/// <summary>
		/// Determines whether the [docposition] property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeDockPosition()
		{
			return this.Visible;
		}

		/// <summary>
		/// Determines whether the [alignment] property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeAlignment()
		{
			return this.Visible && alignment!=StringAlignment.Center;
		}

		/// <summary>
		/// Determines whether the CustomLegend property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeCustomLegend()
		{
			return this.Visible && this.customLegend;
		}

		/// <summary>
		/// Determines whether the CustomItems property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeCustomItems()
		{
			return this.Visible && this.customLegend;
		}

		/// <summary>
		/// Determines whether the ToolTip property should be persisted.
		/// </summary>
		/// <returns>
		/// returns true if this property should be persisted.
		/// </returns>
		private bool ShouldSerializeToolTip()
		{
			return this.Visible && this.toolTip;
		}

		#endregion

		#region Web

		
		/// <summary>
		/// Gets the state of the ValdezoLegendStyleWeb.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		protected StateBag ViewState
		{
			get
			{
				if(viewState == null)
				{
					viewState = new StateBag(false);

					// Track changes if a call was already performed
					if(isTrackingViewState)
					{
						((IStateManager) viewState).TrackViewState();
					}
				}

				return viewState;
			}
		}
		
		/// <summary>
		/// Gets a value indicating whether a call was performed to <see cref="TrackViewState"/> method.
		/// </summary>
		bool IStateManager.IsTrackingViewState
		{
			get
			{
				return isTrackingViewState;
			}
		}
		
		/// <summary>
		/// Loads state information into StateBag.
		/// </summary>
		/// <param name="savedState">State information to be loaded</param>
		void IStateManager.LoadViewState(object savedState)
		{
			if (savedState != null)
			{
				((IStateManager)this.ViewState).LoadViewState(savedState);
			}
		}
		
		/// <summary>
		/// Saves any state information that has been modified in the StateBag.
		/// </summary>
		/// <returns>State information for the StateBag.</returns>
		object IStateManager.SaveViewState()
		{
			if(viewState != null)
			{
				return ((IStateManager) viewState).SaveViewState();
			}
			return null;
		}
		
		/// <summary>
		/// Marks the starting point to begin tracking and saving changes to the control.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			isTrackingViewState = true;

			if(viewState != null)
			{
				((IStateManager) viewState).TrackViewState();
			}
		}

		internal void SetDirty()
		{
			if(this.viewState != null)
			{
				ICollection keys = this.viewState.Keys;

				foreach(string key in keys)
				{
					viewState.SetItemDirty(key, true);
				}
			}
		}

		#endregion

		#region private method
		private void Value_Changed(EventArgs e)
		{
			if(StyleChanged!=null)
			{
				StyleChanged(this,e);
			}
		}
	
		#endregion
		#region Event handles function
		private void LabelStyle_BackgroundChanged(object sender, EventArgs e)
		{
			Value_Changed(e);
		}

		private void CustomLegendStyleChanged(object sender, EventArgs e)
		{
			invalidateProperty = !invalidateProperty;
		}
		#endregion
		#region IStyleSerializer 成员

		public virtual System.Collections.IDictionary GenerateXmlStyle()
		{
			Hashtable ht = new Hashtable();
			ht.Add("Name",XmlName);
			ht.Add("Type",this.GetType());
			ht.Add("Alignment",this.Alignment);
			ht.Add("Border",this.Border);
			ht.Add("DockPosition",this.DockPosition);
			ht.Add("ForeColor",ColorTranslator.ToHtml(this.ForeColor));
			ht.Add("X",this.Location.X);
			ht.Add("Y",this.Location.Y);
			ht.Add("Width",this.Size.Width);
			ht.Add("Height",this.Size.Height);
			ht.Add("ToolTip",this.ToolTip);
			ht.Add("Visible",this.Visible);
			if(this.Font != null)
			{
				ht.Add("Font-Name",this.Font.Name);
				ht.Add("Font-Style",this.Font.Style);
				ht.Add("Font-Size",this.Font.Size);
			}
			return ht;

		}

		public virtual bool RetrieveXmlStyle(XmlNode xmlDoc)
		{
			try
			{
				Alignment			= (StringAlignment)Enum.Parse(typeof(StringAlignment),xmlDoc["Alignment"].InnerXml);
				Border				= (LegendBorder)Enum.Parse(typeof(LegendBorder),xmlDoc["Border"].InnerXml);
				DockPosition		= (Position)Enum.Parse(typeof(Position),xmlDoc["DockPosition"].InnerXml);
				ForeColor			= ColorTranslator.FromHtml(xmlDoc["ForeColor"].InnerXml);
				ToolTip				= bool.Parse(xmlDoc["ToolTip"].InnerXml);
				Visible				= bool.Parse(xmlDoc["Visible"].InnerXml);
				int x	= int.Parse(xmlDoc["X"].InnerXml);
				int y	= int.Parse(xmlDoc["Y"].InnerXml);
				int w	= int.Parse(xmlDoc["Width"].InnerXml);
				int h	= int.Parse(xmlDoc["Height"].InnerXml);
				Location			= new Point(x,y);
				Size				= new Size(w,h);
				if(xmlDoc["Font-Name"].InnerXml.Length > 0)
				{
					string name		= xmlDoc["Font-Name"].InnerXml;
					float size		= float.Parse(xmlDoc["Font-Size"].InnerXml);
					FontStyle style	= (FontStyle)Enum.Parse(typeof(FontStyle),xmlDoc["Font-Style"].InnerXml);
					Font			= new Font(name,size,style);
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string XmlName
		{
			get
			{
				return name;
			}
			set
			{
				name = value;
			}
		}
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object[] IgnoreNode
		{
			get
			{
				return ignoreNode;
			}
			set
			{
				ignoreNode = value;
			}
		}

		#endregion
	}
	#endregion
	
}
