/*
 * Holds one custom axis label: a mapping value kept as a string and the text shown for it. Both
 * property setters raise the internal ValueChanged event, but only when the value really changes,
 * so an owner can subscribe and react to edits. GetMapValue turns the stored string into a number
 * and falls back to double.MaxValue when the string cannot be parsed.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using Valdezo.Glib.Design ;
using System.Drawing.Drawing2D;
using Valdezo.Glib.Design.TypeConverters ;
using Valdezo.Glib.Design.UIEditors ;

namespace Valdezo
{
	/// <summary>
	/// Represents a custom LabelItem
	/// </summary>	
	[ 
	TypeConverter(typeof(Valdezo.Glib.Design.TypeConverters.CustomLabelTypeConverter))
	]
	public sealed class CustomAxisLabelItem
	{
		#region Property Member
		string txt;   
		string mappingValue;

		#endregion

		#region Event Member
		
		/// <summary>
		/// Raised by OnChanged after either property setter stores a new value. The constructors
		/// set the fields directly and never raise it.
		/// </summary>
		internal event EventHandler ValueChanged;

		#endregion
		#region Constructor

		/// <summary>
		/// 預設建構子。
		/// </summary>
		public CustomAxisLabelItem():this("Auto",string.Empty )
		{
		}
		/// <summary>
		/// 帶入自組項目的建構子。
		/// </summary>
		/// <param name="value">自組標籤所對應值。</param>
		/// <param name="text">自組標籤所對應文字。</param>
		public CustomAxisLabelItem(string value,string text)
		{
			
			mappingValue = value;			
			txt = text;
		}
		#endregion 

		#region Property

		/// <summary>
		/// 取得或設定自組標籤所對應的值。
		/// </summary>
		[DefaultValue(null)]
		[Category("Custom Label")]
		public string MappingValue
		{
			get{return this.mappingValue;}
			set
			{
				// An empty string is ignored: the old value stays and no event is raised. Null is
				// still accepted when it differs from the current value.
				if(this.mappingValue != value && value != string.Empty)
				{
					this.mappingValue = value; 
					this.OnChanged();
				}
			}
		}

		/// <summary>
		/// 設定及獲取LabelItem的文字
		/// </summary>
		[Category("Custom Label"),
		DefaultValue(null),Description("The text contained in the custom label.")]
		public string Text
		{
			get{return this.txt;}
			set
			{
				if(this.txt !=value)
				{
					this.txt = value; 
					this.OnChanged();
				}
			}
		}		
		
		#endregion

		#region Method

		/// <summary>
		/// 取出自組標籤所對應到的值
		/// </summary>
		/// <returns>
		/// 取出自組標籤所對應到的值。<br>
		/// 轉型失敗時會回傳Double.MaxValue的值。
		/// </br></returns>
		public double  GetMapValue( )
		{
			try
			{
				// double.Parse uses the current culture. The default constructor's "Auto" value
				// fails to parse, so such an item maps to double.MaxValue.
				double returnValue = double.Parse(this.mappingValue);

				return returnValue;
			}
			catch
			{
				return double.MaxValue ;
			}
		}
		#endregion

		#region Private Method

		/// <summary>
		/// 覆寫基底類別的 ToString 方法
		/// </summary>
		public override string ToString()
		{
			return txt;
		}
		private void OnChanged()
		{
			if(this.ValueChanged !=null)
				ValueChanged(this,EventArgs.Empty );
		}

		
		#endregion
		
	}
}
