/*
 * Turns caller data into a ValdezoDataSet: one- or two-dimensional arrays, System.Data.DataSet
 * objects, or a named or enumerated demo set. Each path asks AbstractDataBuilder.GetInstance for a
 * builder by key ("Array", "DataSet", "DemoArray"), runs a build method on it, then reads the
 * result back with GetValdezoDataSet. The builder and the result are kept in fields, so each parse
 * replaces them, and the label-setting constructors depend on a parse having run first. Failures
 * are caught inside the parse methods: some log through MDebug, one writes to the console, and the
 * ParseDataSet override taking a name and type returns null.
 */
using System;
 
using Valdezo.Utils;
using Valdezo.Utils.Debug;
using SysDataSet = System.Data.DataSet;
namespace Valdezo.Data.DataSet
{
	/// <summary>
	/// Parser The DataType will be parsed to ValdezoDataSet
	/// </summary>
	public class AutoDataSet : AbstractDataParser
	{
		/// <summary>
		/// The most recent parse result, returned by GetValdezoDataSet and the demo getters. It is
		/// null until a build succeeds, and a call that matches no branch leaves the earlier value
		/// in place.
		/// </summary>
		ValdezoDataSet dataset;
		/// <summary>
		/// The builder from the last GetInstance call; the parse methods read results from it right
		/// after building.
		/// </summary>
		AbstractDataBuilder builder;

		/// <summary>
		/// Initialize a new instance of the AutoDataSet
		/// </summary>
		internal AutoDataSet() { }

		/// <summary>
		/// Initialize a new instance of the AutoDataSet
		/// The Source data type will auto parsed
		/// </summary>
		public AutoDataSet(object data)
		{
			// The returned set is also stored in the dataset field, so this constructor ignores
			// the return value.
			ParseDataSet(data);
		}

		/// <summary>
		/// Initialize a newinstance of the AutoDataSet
		/// The source data type will auto parsed 
		/// </summary>
		public AutoDataSet(string[] SeriesName, object data)
		{
			// Labels can only be set after the parse has filled dataset, because setRowLabel works
			// on that object. SeriesName[i] becomes the label of row i.
			ParseDataSet(data);
			if (dataset is ValdezoSingleArray)
				for (int loop = 0; loop < SeriesName.Length; loop++)
					((ValdezoSingleArray)dataset).setRowLabel(loop, SeriesName[loop]);
			else
				for (int loop = 0; loop < SeriesName.Length; loop++)
					((ValdezoMultiArray)dataset).setRowLabel(loop, SeriesName[loop]);
		}

		/// <summary>
		/// Initialize a newinstance of the AutoDataSet
		/// The source data type will auto parsed 
		/// </summary>
		public AutoDataSet(string[] SeriesName, string[] CategoriesName, object data)
		{
			ParseDataSet(data);

			// The type test only picks the cast. In both branches category names become column
			// labels and series names become row labels, index by index.
			if (dataset is ValdezoSingleArray)
			{
				for (int loop = 0; loop < CategoriesName.Length; loop++)
					((ValdezoSingleArray)dataset).setColumnLabel(loop, CategoriesName[loop]);
				for (int loop = 0; loop < SeriesName.Length; loop++)
					((ValdezoSingleArray)dataset).setRowLabel(loop, SeriesName[loop]);
			}
			else
			{
				for (int loop = 0; loop < CategoriesName.Length; loop++)
					((ValdezoMultiArray)dataset).setColumnLabel(loop, CategoriesName[loop]);

				for (int loop = 0; loop < SeriesName.Length; loop++)
					((ValdezoMultiArray)dataset).setRowLabel(loop, SeriesName[loop]);
			}
		}

		internal ValdezoDataSet GetValdezoDemoDataSet(string ChartType)
		{
			// Goes through the string overload, which passes the chart type name straight to
			// BuildDemoDataSet.
			ParseAutoDataSet("DemoArray", ChartType, null);
			return dataset;
		}

		internal ValdezoDataSet GetValdezoDemoDataSet(DemoDataType dataType)
		{
			// Goes through the enum overload, which turns the enum value into a demo name first.
			ParseAutoDataSet("DemoArray", dataType, null);
			return dataset;
		}

		/// <summary>
		/// get the ValdezoDataSet
		/// @Zh 获取MycosDataSet对象
		/// </summary>
		public ValdezoDataSet GetValdezoDataSet() { return dataset; }

		/// <summary>
		/// set the column name 
		/// @Zh 设置列的名称
		/// </summary>
		private void SetColumnName(string[] ColName)
		{
			for (int loop = 0; loop < ColName.Length; loop++)
				((ValdezoMultiArray)dataset).setColumnLabel(loop, ColName[loop]);
		}

		private void SetColumnName(ref string[] ColName)
		{
			for (int loop = 0; loop < ColName.Length; loop++)
				((ValdezoMultiArray)dataset).setColumnLabel(loop, ColName[loop]);
		}

		private void SetRowName(string[] RowName)
		{
			for (int loop = 0; loop < RowName.Length; loop++)
				((ValdezoMultiArray)dataset).setRowLabel(loop, RowName[loop]);
		}

		private void SetRowName(ref string[] RowName)
		{
			for (int loop = 0; loop < RowName.Length; loop++)
				((ValdezoMultiArray)dataset).setRowLabel(loop, RowName[loop]);
		}

		private string[] GetColumnNameList()
		{
			string[] ColumnNames = new string[10];
			return ColumnNames;
		}

		private string[] GetRowNameList()
		{
			string[] RowNames = new string[10];
			return RowNames;
		}

		/// <summary>
		/// parse the type
		/// @Zh 解析指定的数据类型
		/// </summary>
		internal void ParseAutoDataSet(string sName, DemoDataType cType, object iob)
		{
			try
			{
				// "Array" and "DataSet" build only for Single or Multi. cType.ToString() hands the
				// builder the enum member name, such as "Single".
				if (sName == "Array")
				{
					if (cType == DemoDataType.Single || cType == DemoDataType.Multi)
					{
						builder = AbstractDataBuilder.GetInstance(sName);
						builder.BuildValdezoDataSet(cType.ToString(), ref iob);
						dataset = builder.GetValdezoDataSet();
					}
				}
				else if (sName == "DataSet")
				{
					if (cType == DemoDataType.Single || cType == DemoDataType.Multi)
					{
						builder = AbstractDataBuilder.GetInstance(sName);
						builder.BuildValdezoDataSet(cType.ToString(), ref iob);
						dataset = builder.GetValdezoDataSet();
					}
				}
				else if (sName == "DemoArray")
				{
					builder = AbstractDataBuilder.GetInstance(sName);
					// Each listed enum value selects the demo of the same name. Multi and any
					// value without a case fall through to "Normal".
					switch (cType)
					{
						case DemoDataType.XYZ:
							builder.BuildDemoDataSet("XYZ");
							break;
						case DemoDataType.XY:
							builder.BuildDemoDataSet("XY");
							break;
						case DemoDataType.StackedBar:
							builder.BuildDemoDataSet("StackedBar");
							break;
						case DemoDataType.DateTime:
							builder.BuildDemoDataSet("DateTime");
							break;
						case DemoDataType.Single:
							builder.BuildDemoDataSet("Single");
							break;
						case DemoDataType.Financial:
							builder.BuildDemoDataSet("Financial");
							break;
						case DemoDataType.Scatter:
							builder.BuildDemoDataSet("Scatter");
							break;
						default:
							builder.BuildDemoDataSet("Normal");
							break;
					}
					dataset = builder.GetValdezoDataSet();
				}
				else if (sName == "DemoDataSet")
				{
					if (cType == DemoDataType.Single || cType == DemoDataType.Multi)
					{
						builder = AbstractDataBuilder.GetInstance(sName);
					}
				}
			}
			catch (Exception e)
			{
				// Only the stack trace is logged, and dataset keeps its previous value.
				MDebug.Log("Data Exception:" + e.StackTrace);
			}
		}

		internal void ParseAutoDataSet(string sName, string cType, object iob)
		{
			try
			{
				if (sName == "Array")
				{
					if (cType == "single" || cType == "multi")
					{
						builder = AbstractDataBuilder.GetInstance(sName);
						builder.BuildValdezoDataSet(cType, ref iob);
						dataset = builder.GetValdezoDataSet();
					}
				}
				else if (sName == "DataSet")
				{
					if (cType == "single" || cType == "multi")
					{
						builder = AbstractDataBuilder.GetInstance(sName);
						builder.BuildValdezoDataSet(cType, ref iob);
						dataset = builder.GetValdezoDataSet();
					}
				}
				else if (sName == "DemoArray")
				{
					builder = AbstractDataBuilder.GetInstance(sName);
					// DemoArrayBuilder builds the named demo data, and its Normal data for any other name.
					builder.BuildDemoDataSet(cType);
					dataset = builder.GetValdezoDataSet();
				}
				else if (sName == "DemoDataSet")
				{
					if (cType == "single" || cType == "multi")
					{
						builder = AbstractDataBuilder.GetInstance(sName);
					}
				}
			}
			catch
			{
				// Any exception is swallowed with a console message. As in the enum overload,
				// dataset is left unchanged.
				Console.WriteLine("Debug: Can't Create ValdezoDataSet");
			}
		}

		/// <summary>
		/// Uses the same dispatch as the string ParseAutoDataSet, but returns the field. That is
		/// the earlier result when no branch matches, and null when building throws.
		/// </summary>
		internal override ValdezoDataSet ParseDataSet(string sName, string cType, object iob)
		{
			try
			{
				if (sName == "Array")
				{
					if (cType == "single" || cType == "multi")
					{
						builder = AbstractDataBuilder.GetInstance(sName);
						builder.BuildValdezoDataSet(cType, ref iob);
						dataset = builder.GetValdezoDataSet();
					}
				}
				else if (sName == "DataSet")
				{
					if (cType == "single" || cType == "multi")
					{
						builder = AbstractDataBuilder.GetInstance(sName);
						builder.BuildValdezoDataSet(cType, ref iob);
						dataset = builder.GetValdezoDataSet();
					}
				}
				else if (sName == "DemoArray")
				{
					builder = AbstractDataBuilder.GetInstance(sName);
					// DemoArrayBuilder builds the named demo data, and its Normal data for any other name.
					builder.BuildDemoDataSet(cType);
					dataset = builder.GetValdezoDataSet();
				}
				else if (sName == "DemoDataSet")
				{
					if (cType == "single" || cType == "multi")
					{
						builder = AbstractDataBuilder.GetInstance(sName);
					}
				}
				return dataset;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// parse the specific datasetobject
		/// @zh 解析指定的对象
		/// </summary>
		public override ValdezoDataSet ParseDataSet(Object dataSetObject)
		{
			// dims is declared outside the try so the catch block can tell whether the rank was
			// already found to be above two.
			int dims = 0;
			// GetType runs before the try, so a null dataSetObject throws a NullReferenceException
			// to the caller instead of being logged.
			Type varType = dataSetObject.GetType();
			try
			{
				if (varType.IsArray)
				{
					Array a = (Array)dataSetObject;
					// Rank counts dimensions, not nesting. For example, new int[5] gives 1, new
					// int[3,4] gives 2, and a jagged int[][] also gives 1.
					dims = this.DetectArrayDimensions(a);
					switch (dims)
					{
						case 1:
						case 2:
							// Both ranks use the same "Array" builder, through the overload that
							// takes the Array itself rather than a type name and ref object.
							builder = AbstractDataBuilder.GetInstance("Array");
							builder.BuildValdezoDataSet(a);
							dataset = builder.GetValdezoDataSet();
							break;
						default:
							MDebug.Log("More than two dimensions are not supported");
							break;
					}
					// Array input returns here. For rank three or more nothing is built, so the
					// previous dataset, possibly null, is returned.
					return dataset;
				}
				// IsInstanceOfType also accepts subclasses of System.Data.DataSet. Such input is
				// always built as "multi".
				if (typeof(SysDataSet).IsInstanceOfType(dataSetObject))
				{
					this.builder = AbstractDataBuilder.GetInstance("DataSet");
					this.builder.BuildValdezoDataSet("multi", ref dataSetObject);
					this.dataset = this.builder.GetValdezoDataSet();
				}
			}
			catch (Exception e)
			{
				if (dims > 2)
				{
					MDebug.Log("More than two dimensions are not supported");
				}
				MDebug.Log("Data Exception:" + e.StackTrace);
			}
			// Input that is neither an array nor a DataSet builds nothing and returns whatever
			// dataset already held.
			return dataset;
		}

		private Type DetectType(object o)
		{
			return o.GetType();
		}

		private int DetectArrayDimensions(System.Array array)
		{
			return array.Rank;
		}
	}
}
