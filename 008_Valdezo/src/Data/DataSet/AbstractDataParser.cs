namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// The base class of the DataSetParser
	/// </summary>
	public abstract class AbstractDataParser
	{
		/// <summary>
		/// 解析指定的数据类型
		/// </summary>
		internal abstract ValdezoDataSet ParseDataSet(string sName, string cType, object iob);

		/// <summary>
		/// 解析映射对象的DataSet
		/// </summary>
		public abstract ValdezoDataSet ParseDataSet(object dataObject);
	}
}
