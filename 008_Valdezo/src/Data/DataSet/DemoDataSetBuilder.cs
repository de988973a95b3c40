/*
 * Wraps a copy of a System.Data.DataSet in a single or multiple data set, chosen by a type string,
 * and hands it back through GetValdezoDataSet.
 */
using Valdezo.Data.DataSet;
using System.Data;
using System.Data.SqlClient;
using Valdezo.Glib.Drawing.Drawing2D;
using System.Drawing.Text;
using Valdezo.Utils.Debug;


namespace Valdezo.Data.DataSet
{
	public class DemoDataSetBuilder : AbstractDataBuilder
	{
		private ValdezoDataSet bcD;

		public override void BuildValdezoDataSet(string cType, ref object iob)
		{
			// Only the exact string "single" picks the single set; any other value, null included,
			// gives a multi set. iob must hold a System.Data.DataSet or the cast throws.
			if (cType=="single") 
			{
				bcD = new ValdezoSingleDataSet();
				bcD.DataSetBucket = ((System.Data.DataSet) iob).Copy();
			}
			else  // MultipleChartPanel support
			{	//-- create Builder
				bcD = new ValdezoMultiDataSet();
				bcD.DataSetBucket = ((System.Data.DataSet) iob).Copy();
			}
		}

		public override void BuildValdezoDataSet(object typedObject)
		{
			
		}
	

		/// <summary>
		/// Returns null until BuildValdezoDataSet(string, ref object) has run.
		/// </summary>
		public override ValdezoDataSet GetValdezoDataSet()
		{
			return bcD;
		}
	}
}
