/*
 * Holds the appearance of an axis title (text, colors, font, alignment and visibility) and raises
 * ValueChanged whenever a setter stores a different value, so an owner can redraw. The constructor
 * defaults match the DefaultValue attributes and the ShouldSerialize methods, which the designer
 * calls by name to decide which properties to persist. Clone copies another instance through the
 * setters, so it raises the same events.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms ;

namespace Valdezo.Glib.Axis.Title
{
	/// <summary>
	/// 代表座標軸標題的樣式
	/// </summary>	
	[DefaultProperty("Text")]
	[TypeConverter(typeof( ExpandableObjectConverter )),
	DefaultEvent("ValueChanged")]
	[Description("Represents the style for a axis title. " ), Category("Title Style")]
	public sealed class TitleStyle
	{		
		#region Property Member
		
		/// <summary>
		/// Backing fields. Each is written only by the constructor or by its property setter, which
		/// keeps ValueChanged in step with every change.
		/// </summary>
		string txt;
		Color backColor,foreColor;
		bool visible;
		Font font;
		ContentAlignment textAlign;		
			
		#endregion

		#region Event Member

		/// <summary>
		/// Hidden from the property grid. Raised once for each property that actually changes, with
		/// EventArgs.Empty.
		/// </summary>
		[Browsable(false)]
		public event EventHandler ValueChanged;  

			
		#endregion


		#region Constructor

		/// <summary>
		/// 建構子。
		/// </summary>
		public TitleStyle()
		{
			this.visible   = true;
			this.backColor = Color.Transparent;
			this.foreColor = Color.FromKnownColor(KnownColor.ControlText);
			this.textAlign = ContentAlignment.MiddleCenter;
			// Tahoma 8 here must match the Font DefaultValue attribute and the comparison in
			// ShouldSerializeFont.
			this.font = new Font("Tahoma",8);
			this.txt = "Axis Title";
		}
		
		#endregion
		
		#region Method

		/// <summary>
		/// Clone Method
		/// </summary>
		/// <param name="source">來源物件</param>
		/// <returns>克隆結果</returns>
		public bool Clone(TitleStyle source)
		{
			// Properties are assigned one at a time. An exception part way through, such as a null
			// source failing on the first read, leaves the earlier copies in place and returns
			// false. Font is copied by reference, so both titles share one Font object.
			try
			{
				Visible = source.Visible;
				TextAlign = source.TextAlign;
				Text = source.Text;
				BackColor = source.BackColor ;
				ForeColor = source.ForeColor;
				Font = source.Font ;
				return true;
			}
			catch
			{
				return false;
			}
		}

		#endregion

		#region Bindable Properties
		/// <summary>
		/// 取得或設定標題是否顯示
		/// </summary>
		[DefaultValue(true),NotifyParentProperty(true), RefreshProperties(RefreshProperties.Repaint),
		Description("Indicating whether the title is displayed.")]
		public bool Visible
		{
			get{return visible;}
			set
			{
				if(visible!=value)
				{
					visible = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}  
					
		/// <summary>
		/// 設定標題的文字
		/// </summary>
		[DefaultValue("Axis Title"),NotifyParentProperty(true),
		Description("The text associated with this title.")]
		public string Text
		{
			get{return this.txt;}
			set
			{
				if(this.txt!=value)
				{
					this.txt = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}
			
		/// <summary>
		/// 設定標題的背景色
		/// </summary>
		[DefaultValue(typeof(Color),"Transparent"),NotifyParentProperty(true),
		Description("The background color for the title.")]
		public Color BackColor
		{
			get{return backColor;}
			set
			{
				if(backColor!=value)
				{
					backColor = value;
					Value_Changed(EventArgs.Empty);
				}
			}

		}
		
		/// <summary>
		/// 設定標題的前景色
		/// </summary>
		[DefaultValue(typeof(Color),"ControlText"),NotifyParentProperty(true),
		Description("The foreground color of the title.")]
		public Color ForeColor
		{
			get{return foreColor;}
			set
			{
				if(foreColor!=value)
				{
					foreColor = value;
					Value_Changed(EventArgs.Empty);
				}
			}

		}								

		/// <summary>
		/// 設定及獲取標題的字型種類為何。
		/// </summary>
		[DefaultValue(typeof(Font),"Tahoma, 8pt"),NotifyParentProperty(true),
		Description("The font of the text displayed by the title.")]
		public Font Font
		{
			get{return font;}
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
		/// 取得或設定由字串的 ContentAlignment 類別描述要執行的對齊方向
		/// </summary>	
		[DefaultValue(ContentAlignment.MiddleCenter),NotifyParentProperty(true),
		Description("The alignment of text in the title.")]
		public ContentAlignment TextAlign
		{
			get{	return textAlign;}
			set
			{

				if(textAlign!=value)
				{
					textAlign = value;
					Value_Changed(EventArgs.Empty);
				}
			}
		}		
		#endregion

		#region Private Method
		
		/// <summary>
		/// 檢查至此屬性是否已打包
		/// </summary>
		/// <returns>
		/// 當為true表示BackColor屬性已打包<br></br>
		/// false 為預設值
		/// </returns>		
		bool ShouldSerializeBackColor()
		{
			// Like the other ShouldSerialize methods, this persists a value only when it differs
			// from the default and only while the title is visible. When the title is hidden, just
			// Visible is written.
			if(backColor != Color.Transparent && visible)
			{return true;}
			else
			{return false;}
		}
		/// <summary>
		/// 檢查至此屬性是否已打包
		/// </summary>
		/// <returns>
		/// 當為true表示ForeColor屬性已打包<br></br>
		/// false 為預設值
		/// </returns>		
		bool ShouldSerializeForeColor()
		{
			if(foreColor != Color.FromKnownColor(KnownColor.ControlText) && visible)
			{return true;}
			else
			{return false;}
		}	
		/// <summary>
		/// 檢查至此屬性是否已打包
		/// </summary>
		/// <returns>
		/// 當為true表示Font屬性已打包<br></br>
		/// false 為預設值
		/// </returns>		
		bool ShouldSerializeFont()
		{
			// A temporary default font is built, compared by value with Equals, and then disposed.
			// The stored font must not be null, or Equals throws.
			Font font_default = new Font("Tahoma",8);
			bool result = !this.font.Equals(font_default);
			font_default.Dispose();
			if(result && visible)
				return true;
			else
				return false;
		}	
		/// <summary>
		/// 檢查至此屬性是否已打包
		/// </summary>
		/// <returns>
		/// 當為true表示TextAlign屬性已打包<br></br>
		/// false 為預設值
		/// </returns>
		bool ShouldSerializeTextAlign()
		{
			if(textAlign != ContentAlignment.MiddleCenter && visible)
			{return true;}
			else
			{return false;}
		}
		/// <summary>
		/// 檢查至此屬性是否已打包
		/// </summary>
		/// <returns>
		/// 當為true表示Visible屬性已打包<br></br>
		/// false 為預設值
		/// </returns>
		bool ShouldSerializeVisible()
		{
			// Visible defaults to true, so it is written out only when it is false.
			if(!visible)
			{return true;}
			else
			{return false;}
		}
		/// <summary>
		/// 檢查至此屬性是否已打包
		/// </summary>
		/// <returns>
		/// 當為true表示Text屬性已打包<br></br>
		/// false 為預設值
		/// </returns>
		bool ShouldSerializeText()
		{
			if(txt != "Axis Title" && visible)
			{return true;}
			else
			{return false;}
		}
		/// <summary>
		/// Shared raiser used by every setter; it does nothing when no handler is attached.
		/// </summary>
		private void Value_Changed(EventArgs e)
		{
			if( ValueChanged !=null )	
				ValueChanged(this,e);		
		}
		
		/// <summary>
		/// 覆寫基底類別的 ToString 方法
		/// </summary>
		public override string ToString()
		{
			// Returns the title text, so the object shows as its text wherever it is converted to
			// a string.
			return txt;
		}
				
		#endregion

		
	}
}
