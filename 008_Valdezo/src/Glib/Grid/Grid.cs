/*
 * Abstract base for the line appearance of an axis grid: alpha, color, dash style, thickness and
 * visibility. Setters fire only when the value actually changes. Visibility raises VisibleChanged,
 * while every other property raises StyleChanged, so a listener that redraws on any change must
 * handle both. The constructor defaults match the DefaultValue attributes used by the designer.
 */
using System;
using System.Drawing ;
using System.Drawing.Drawing2D ;
using System.ComponentModel ;
using System.Windows.Forms;
using System.Drawing.Design;
using Valdezo.Glib.Design;
using Valdezo.Glib.Design.UIEditors ;


namespace Valdezo.Glib.Grid
{
	/// <summary>
	/// 代表座標軸的格線
	/// </summary>
	[TypeConverter(typeof( ExpandableObjectConverter )),
	DefaultProperty("Visible")]
	[Category("Grid Style"),
	DefaultEvent("StyleChanged")]
	public abstract class Grid
	{	

		#region Property Member
		/// <summary>
		/// Alpha is stored separately from Color; the Color's own alpha channel is kept as given.
		/// </summary>
		byte alpha;
		bool visible;
		Color color;		
		int thickness;
		DashStyle dashStyle;

		#endregion

		#region Event Member
	
		/// <summary>
		/// 發生於顯示為true時。
		/// </summary>
		[Category("Behavior"),
		Description("Occurs when the visible of the axis was changed.")]
		public event EventHandler VisibleChanged;
		
		/// <summary>
		/// 發生於軸線的樣式改變時。
		/// </summary>
		[Category("Behavior"),
		Description("Occurs when type of the Axis Style has changed.")]
		public event EventHandler StyleChanged;
	
		#endregion

		#region Constructor

		/// <summary>
		/// 建構子
		/// </summary>
		protected Grid()
		{	
			// An alpha of 200 out of 255 makes the default grid partly transparent.
			this.alpha = 200 ;
			this.color = Color.DarkGray;		
			this.thickness = 1;
			this.dashStyle = DashStyle.Solid ;
			visible = true;
		}	

			
		#endregion

		#region Bindable Properties
		 
		/// <summary>
		/// 取得或設定Grid認的透明度。
		/// </summary>
		[NotifyParentProperty(true), DefaultValue(typeof(byte),"200"),
		Description("The alpha component value of this Grid Color structure.") ]
		public virtual byte Alpha 
		{
			get{ return this.alpha ;}
			set
			{
				if(this.alpha  != value)
				{
					this.alpha  = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// 取得或設定Grid線的樣式。
		/// </summary>
		[Editor(typeof(DashStyleEditor), typeof(UITypeEditor)), 
		DefaultValue(DashStyle.Solid), NotifyParentProperty(true),
		Description("The style used for dashed lines drawn with this Grid Appearance.")]
		public virtual DashStyle DashStyle
		{
			get{ return this.dashStyle;}
			set
			{
				// DashStyle.Custom is ignored without an event, since this class holds no dash
				// pattern for it.
				if(this.dashStyle != value && value != DashStyle.Custom)
				{
					this.dashStyle = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}
		/// <summary>
		/// 取得或設定Grid線的寬度。
		/// </summary	>
		[DefaultValue(typeof(int),"1"),NotifyParentProperty(true),
		Description("The width of the Grid.")]
		public int Thickness
		{
			get{ return this.thickness  ;}
			set
			{
				// Any int is stored; the value is not range-checked here.
				if(this.thickness != value )
				{
					this.thickness = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		
		/// <summary>
		/// 取得或設定座標軸的顏色
		/// </summary>
		[DefaultValue(typeof(Color),"DarkGray"), NotifyParentProperty(true),
		Description("The color of the Grid.")]
		public virtual Color Color 
		{
			get{ return this.color;}
			set
			{
				if(this.color != value)
				{
					this.color = value;
					OnStyleChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// 設定及獲取格線的顯示與否
		/// </summary	>
		[DefaultValue(true),
		Description("A value indicating whether the grid is displayed."),
		RefreshProperties(RefreshProperties.Repaint), NotifyParentProperty(true)]
		public virtual bool Visible
		{
			get{return this.visible;}
			set
			{
				if(this.visible!=value)
				{
					visible = value;
					// OnVisibleChange is virtual so a subclass can extend it, while OnStyleChanged
					// is not.
					OnVisibleChange(EventArgs.Empty);
				}
			}
		}

		#endregion

		#region Method

	
		/// <summary>
		/// 引發VisibleChanged事件
		/// </summary>
		/// <param name="e">包含事件資料的物件</param>
		protected virtual void OnVisibleChange(EventArgs e)
		{	
			// Raises the event with this grid as the sender; with no subscribers, nothing happens.
			if(this.VisibleChanged !=null)
				VisibleChanged(this,e);		
		}

		/// <summary>
		/// 當Axis Appearance的屬性值有所改變時執行。
		/// </summary>
		/// <param name="e">包含事件資料的物件</param>
		protected void OnStyleChanged( EventArgs e  )
		{
			// Called by the Alpha, DashStyle, Thickness and Color setters after the field is
			// updated, so handlers read the new value.
			if(this.StyleChanged!=null)
				StyleChanged(this , e );  
		}
		#endregion

	}


}
