/*
 * Label collection for value axes. Its widest-label lookup picks the string with the most
 * characters, not the widest rendered text.
 */
namespace Valdezo.Glib.Axis.Label
{
	/// <summary>
	/// AxisLabels 的副類別.
	/// </summary>	
	public class ValueLabels : AxisLabels
	{
		#region Public members 

		/// <summary>
		/// 建構子。
		/// </summary>
		public ValueLabels()
		{		
		}

		/// <summary>
		///  取得目前標籤集合中，最寬的一個字(標籤)。
		/// </summary>
		/// <returns>目前標籤集合中最寬的一個字。</returns>
		public override string GetMaxString()
		{
			string maxStr = string.Empty;
			// The strict comparison keeps the first of equally long strings, and an empty
			// collection returns string.Empty. Each item must be a NumberItem, or the cast throws.
			for(int i = 0;i < this.Count ;i++)
			{
				if(((NumberItem)this[i]).ToString().Length  > maxStr.Length )	
					maxStr = ((NumberItem)this[i]).ToString();
			}
			return maxStr;
		}

		/// <summary>
		///  取得目前標籤集合中，最寬的一個字(標籤)。
		/// </summary>
		/// <returns>目前標籤集合中最寬的一個字。</returns>
		public override string GetMaxString(LabelFormat labelFormat)
		{
			string maxStr = string.Empty;
			for(int i = 0;i < this.Count ;i++)
			{
				if(this[i].ToString(labelFormat).Length  > maxStr.Length )	
					maxStr = this[i].ToString(labelFormat);
			}
			return maxStr;
		}
	
		#endregion
	}
}
