/*
 * Builds a ValdezoDataSet from a System.Data.DataSet by storing a Copy of it, so later edits to
 * the caller's DataSet do not reach the chart data.
 */
using System.Data;

namespace Valdezo.Data.DataSet
{
	public class DataSetBuilder:AbstractDataBuilder
    {
        private ValdezoDataSet valdezoDataSet;

		#region IDataBuilder Members

        public override void BuildValdezoDataSet(string cType, ref object iob)
        {
            // Only "single" selects the single data set; any other string, including null, builds
            // a multi data set. An iob that is not a DataSet throws InvalidCastException.
            if (cType == "single")
            {
                this.valdezoDataSet = new ValdezoSingleDataSet();
                valdezoDataSet.DataSetBucket = ((System.Data.DataSet)iob).Copy();
            }
            else
            {
                this.valdezoDataSet = new ValdezoMultiDataSet();
                valdezoDataSet.DataSetBucket = ((System.Data.DataSet)iob).Copy();
            }
        }

		public override void BuildValdezoDataSet(object typedObject)
		{
			this.valdezoDataSet = new ValdezoMultiDataSet();
			valdezoDataSet.DataSetBucket = ((System.Data.DataSet)typedObject).Copy();
		}	

		public override ValdezoDataSet GetValdezoDataSet()
		{
			return this.valdezoDataSet;
		}

		#endregion

	}
}
