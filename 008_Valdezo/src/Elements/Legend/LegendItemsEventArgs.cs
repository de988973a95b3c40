using System;
using System.Collections;
namespace Valdezo.Elements.Legend
{
	/// <summary>
	/// 提供有關標圖例項目的資訊。
	/// </summary>
	public class LegendItemsEventArgs : EventArgs
	{
		LegendItemCollection items;
		ArrayList innerArray;

		/// <summary>
		///  初始化類別 LegendItemsEventArgs 的新實例。
		/// </summary>
		public LegendItemsEventArgs()
		{
			items = new LegendItemCollection();
			innerArray = new ArrayList();
			items.InnerArray = innerArray;
		}

		/// <summary>
		/// 取得圖例內所有項目的集合。
		/// </summary>
		public LegendItemCollection Items 
		{
			get{return items;}
		}
	}
}
