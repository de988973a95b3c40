/*
 * Base for builders that turn a source object into a ValdezoDataSet. Callers get a builder from
 * GetInstance, call one BuildValdezoDataSet overload, then read the result with
 * GetValdezoDataSet.
 */
using System;

namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// Base class for builders that create a ValdezoDataSet from a data source.
	/// </summary>
	public abstract class AbstractDataBuilder
	{
		protected AbstractDataBuilder()
		{
		}

		public abstract void BuildValdezoDataSet(object typedObject);

		public abstract void BuildValdezoDataSet(string scType, ref object iob);

		public abstract ValdezoDataSet GetValdezoDataSet();

		/// <summary>
		/// Returns the builder for the given data type, or null if the type is unknown.
		/// </summary>
		public static AbstractDataBuilder GetInstance(string dType)
		{
			AbstractDataBuilder builder = null;

			// Uses an exact, case-sensitive match; any other name, including null, returns null.
			if (dType == "Array")
			{
				builder = new ArrayBuilder();
			}
			else if (dType == "DataSet")
			{
				builder = new DataSetBuilder();
			}
			else if (dType == "DemoArray")
			{
				builder = new DemoArrayBuilder();
			}
			else if (dType == "DemoDataSet")
			{
				builder = new DemoDataSetBuilder();
			}

			return builder;
		}

		public virtual void BuildDemoDataSet(string scType)
		{
		}
	}
}
